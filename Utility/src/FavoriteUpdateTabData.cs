/*
 * Serializable data holder for one favorite entry: its name, link, folder and rank, plus the site
 * address, sub-site address, domain, user id, password and token tied to it, and two follow flags.
 */
using System;

namespace Utility
{
    [Serializable]
    public class FavoriteUpdateTabData
    {
        public String FavoriteName { get; set; }

        public String FavoriteURL { get; set; }

        public String FolderName { get; set; }

        public String Token { get; set; }

        public String SiteURL { get; set; }

        public String SiteUserId { get; set; }

        public String SitePassword { get; set; }

        public String SiteDomain { get; set; }

        public Boolean FollowProjDoc { get; set; }

        public Boolean FollowSubFolder { get; set; }

        public String SubSiteURL { get; set; }

        public Int32 Rank { get; set; }
    }
}
