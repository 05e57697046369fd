/*
 * Lets the user save the current location as a favorite. A click takes the first entry of the main
 * frame's site list as the top-level site and splits the side panel's current folder URL into
 * subsite, library and folder parts. It then opens the add-favorite dialog with them.
 * MainFrameControl must be set before any click, since both methods read through it.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace ConnectorUI
{
    public partial class UC_M_Favorites : UserControl
    {
        public MainFrame MainFrameControl { get; set; }

        public SiteFavorites SiteFavorites { get; set; }

        public UC_M_Favorites()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks the folder path one segment at a time, growing a URL from the main site and asking
        /// ListViewUI.GetType what each prefix is. A SITE fills the subsite item, and a deeper one
        /// overwrites a shallower one. A DOCLIB fills the library item, and the first FOLDER stores
        /// the remaining path and stops. Example: main site S and path S/sub/Docs/A/B give subsite
        /// sub, library S/sub/Docs and folder A/B. If no FOLDER is met, pstrFolder keeps the value
        /// it was passed.
        /// </summary>
        private void FillFavoriteItems(string pstrSelectedMainSite, string pstrFolderPath, ref FavoriteItem pobjFavoriteItemSubSite, ref FavoriteItem pobjFavoriteItemLibrary, ref string pstrFolder)
        {
            StringBuilder currentUrl = new StringBuilder();
            string itemType = string.Empty;
            string siteUrl = MainFrameControl.SidePanelControl.CurrentSite.URL;
            currentUrl.Append(pstrSelectedMainSite);
            // The prefix test ignores case; a path that is not under the main site is split whole.
            string relativePath = pstrFolderPath.StartsWith(pstrSelectedMainSite, System.StringComparison.OrdinalIgnoreCase) ? pstrFolderPath.Substring(pstrSelectedMainSite.Length).TrimStart(new char[] { '/' }) : pstrFolderPath;
            string[] parts = relativePath.Split(new char[] { '/' });
            if (parts.Length > 0)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    currentUrl.Append("/" + parts[i]);
                    itemType = ListViewUI.GetType(siteUrl, currentUrl.ToString());
                    switch (itemType)
                    {
                        case "SITE":
                            pobjFavoriteItemSubSite.Name = parts[i];
                            pobjFavoriteItemSubSite.URL = currentUrl.ToString();
                            break;
                        case "DOCLIB":
                            pobjFavoriteItemLibrary.Name = parts[i];
                            pobjFavoriteItemLibrary.URL = currentUrl.ToString();
                            // Keeps only the segments after the library, so a later FOLDER reports
                            // its path relative to the library rather than the site.
                            relativePath = string.Join("/", parts, i + 1, parts.Length - i - 1);
                            break;
                        case "FOLDER":
                            pstrFolder = relativePath.TrimStart(new char[] { '/' });
                            return;
                    }
                }
            }
        }

        private void M_Favorites_Click(object sender, RoutedEventArgs e)
        {
            FavoriteItem siteItem = new FavoriteItem();
            FavoriteItem subSiteItem = new FavoriteItem();
            FavoriteItem libraryItem = new FavoriteItem();
            Favorite favorite = new Favorite();
            string folder = string.Empty;
            Site site = MainFrameControl.mstrSites[0];
            siteItem.Name = site.Name;
            siteItem.URL = site.URL;
            FillFavoriteItems(site.URL, MainFrameControl.SidePanelControl.FolderURL, ref subSiteItem, ref libraryItem, ref folder);
            favorite.SubSite = subSiteItem;
            favorite.Site = siteItem;
            favorite.Library = libraryItem;
            favorite.Folder = folder;
            // The dialog opens modally in ADD mode, so the click returns only after it closes.
            AddEditFavorites addEditFavorites = new AddEditFavorites(favorite, "ADD", MainFrameControl);
            addEditFavorites.ShowDialog();
        }
    }
}
