using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Utility
{
    #region [ FavoritesConfig ]

    /// <summary>
    /// this class is representing the FavoritesConfig.xml which contains favourites details
    /// </summary>    
    public class FavoritesConfig
    {
       /// <summary>
        /// Constructor of class FavoritesConfig
       /// </summary>
       public FavoritesConfig()
       {
            // Starts with an empty collection so a new configuration has an empty list rather than
            // null.
            this.Favorites = new Favorites();
       }

        /// <summary>
        /// Object of the FavoritesConfig
        /// </summary>
        public Favorites Favorites { get; set; }
    }
    #endregion

    #region [ Favorites ]

    /// <summary>
    /// This class is a collection of the Favorite object
    /// </summary>
    public class Favorites : ICollection
    {
        /// <summary>
        /// Holds only Favorite objects, since Add accepts nothing else; the indexer casts on that
        /// basis.
        /// </summary>
        private ArrayList    malFavorites;       //Collection for the entire Favorite type objects

        /// <summary>
        /// Constructor of the class Favorites
        /// </summary>
        public Favorites()
        {
            malFavorites = new ArrayList();
        }


        /// <summary>
        /// returns whether access to the Favorites is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            // Callers sharing an instance across threads must synchronize on their own object.
            get {return false;}
        }

        /// <summary>
        /// returns the count of the Favorites object
        /// </summary>
        public int Count
        {
            get {return malFavorites.Count;}
        }

        /// <summary>
        /// Copying of the Favorites is not supported; does nothing
        /// </summary>
        /// <param name="array">array</param>
        /// <param name="index">index</param>
        public void CopyTo(Array array, int index)
        {

        }

        /// <summary>
        /// returns the SyncRoot of the Favorites
        /// </summary>
        public object SyncRoot
        {
            get {return null;}
        }

        /// <summary>
        /// return the IEnumerator for a Favorites
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return malFavorites.GetEnumerator();
        }

        /// <summary>
        /// Returns the Favorite object for the given index
        /// </summary>
        public Favorite this[int piIndex]
        {
            // XmlSerializer handles an ICollection through a public int indexer and a public Add
            // of the element type, so these members are needed to write and read the file. An
            // out-of-range index throws ArgumentOutOfRangeException.
            get {return (Favorite) malFavorites[piIndex];}
        }

        /// <summary>
        /// Add a given Favorite object to the arraylist malFavorites
        /// </summary>
        public void Add(Favorite poFavorite)
        {
            malFavorites.Add(poFavorite);
        }

        /// <summary>
        /// Remove a given Favorite object from the arraylist malFavorites
        /// </summary>
        public void Remove(Favorite poFavorite)
        {
            // Removes the first entry equal to the argument; Favorite does not override Equals
            // here, so it must be the same instance. An item not in the list is ignored.
            malFavorites.Remove(poFavorite);
        }
    }
    #endregion

    #region [ Favorite ]

    /// <summary>
    /// This class is for each favorite object
    /// </summary>
    public class Favorite
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        public Favorite()
        {
            // XmlSerializer also calls this constructor; empty strings and items mean members
            // missing from the file stay non-null. LinkUpdateToken is not set and stays null.
            FavoriteName = string.Empty;
            Site = new FavoriteItem();
            SubSite = new FavoriteItem();
            Library = new FavoriteItem();
            Folder = string.Empty;
            // Rank, Recursive and FollowUpdates are written as XML attributes of the favorite
            // element, the other members as child elements; changing either side changes the file
            // format.
            Rank = 0;
            Recursive = false;
            FollowUpdates = false;
            FavoriteNameToolTip = string.Empty;
        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="pstrFavoriteName">pstrFavoriteName</param>
        /// <param name="pobjFavoriteSite">pobjFavoriteSite</param>
        /// <param name="pobjFavoriteSubSite">pobjFavoriteSubSite</param>
        /// <param name="pobjLibrary">pobjLibrary</param>
        /// <param name="pstrFolder">pstrFolder</param>
        /// <param name="pintRank">pintRank</param>
        /// <param name="pblnRecursive">pblnRecursive</param>
        /// <param name="pblnFollowUpdates">pblnFollowUpdates</param>
        /// <param name="pstrLinkUpdateToken">pstrLinkUpdateToken</param>
        /// <param name="pstrFavoriteNameToolTip">pstrFavoriteNameToolTip</param>
        public Favorite(string pstrFavoriteName, FavoriteItem pobjFavoriteSite, FavoriteItem pobjFavoriteSubSite,
            FavoriteItem pobjLibrary, string pstrFolder, int pintRank, bool pblnRecursive, bool pblnFollowUpdates, string pstrLinkUpdateToken, string pstrFavoriteNameToolTip)
        {
            FavoriteName        = pstrFavoriteName;
            FavoriteNameToolTip = pstrFavoriteNameToolTip;
            // The given items are stored by reference, so later changes the caller makes to them
            // show up in this favorite.
            Site                = pobjFavoriteSite;
            SubSite             = pobjFavoriteSubSite;
            Library             = pobjLibrary;
            Folder              = pstrFolder;
            Rank                = pintRank;
            Recursive           = pblnRecursive;
            FollowUpdates       = pblnFollowUpdates;
            LinkUpdateToken     = pstrLinkUpdateToken;
        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="pstrFavoriteName">pstrFavoriteName</param>
        /// <param name="pstrSiteName">pstrSiteName</param>
        /// <param name="pstrSiteURL">pstrSiteURL</param>
        /// <param name="pstrSubSiteName">pstrSubSiteName</param>
        /// <param name="pstrSubSiteURL">pstrSubSiteURL</param>
        /// <param name="pstrLibraryName">pstrLibraryName</param>
        /// <param name="pstrLibraryURL">pstrLibraryURL</param>
        /// <param name="pstrFolder">pstrFolder</param>
        /// <param name="pintRank">pintRank</param>
        /// <param name="pblnRecursive">pblnRecursive</param>
        /// <param name="pblnFollowUpdates">pblnFollowUpdates</param>
        /// <param name="pstrLinkUpdateToken">pstrLinkUpdateToken</param>
        /// <param name="pstrFavoriteNameToolTip">pstrFavoriteNameToolTip</param>
        public Favorite(string pstrFavoriteName, string pstrSiteName, string pstrSiteURL, string pstrSubSiteName, string pstrSubSiteURL,string pstrLibraryName, string pstrLibraryURL, 
            string pstrFolder, int pintRank, bool pblnRecursive, bool pblnFollowUpdates, string pstrLinkUpdateToken, string pstrFavoriteNameToolTip)
        {
            FavoriteName = pstrFavoriteName;
            FavoriteNameToolTip = pstrFavoriteNameToolTip;
            // Builds fresh items from each name and URL pair, so nothing is shared with the
            // caller.
            Site = new FavoriteItem(pstrSiteName, pstrSiteURL);
            SubSite = new FavoriteItem(pstrSubSiteName, pstrSubSiteURL);
            Library = new FavoriteItem(pstrLibraryName, pstrLibraryURL);
            Folder = pstrFolder;
            Rank = pintRank;
            Recursive = pblnRecursive;
            FollowUpdates = pblnFollowUpdates;
            LinkUpdateToken = pstrLinkUpdateToken;
        }

        /// <summary>
        /// Favorite Name tool tip
        /// </summary>
        public string FavoriteNameToolTip { get; set; }

        /// <summary>
        /// Favorite Name
        /// </summary>
        public string FavoriteName { get; set; }

        /// <summary>
        /// Favorite site
        /// </summary>
        public FavoriteItem Site { get; set; }
        
        /// <summary>
        /// Favorite subsite
        /// </summary>
        public FavoriteItem SubSite { get; set; }

        /// <summary>
        /// Favorite library
        /// </summary>
        public FavoriteItem Library { get; set; }

        /// <summary>
        /// Favorite folder
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// LinkUpdateToken
        /// </summary>
        public string LinkUpdateToken { get; set; }

        /// <summary>
        /// Rank
        /// </summary>
        [XmlAttribute]
        public int Rank { get; set; }

        /// <summary>
        /// Recursive
        /// </summary>
        [XmlAttribute]
        public bool Recursive { get; set; }

        /// <summary>
        /// FollowUpdates
        /// </summary>
        [XmlAttribute]
        public bool FollowUpdates { get; set; }
    }
    #endregion

    #region [ FavoriteItem ]

    /// <summary>
    /// This class is for each favorite item
    /// </summary>
    public class FavoriteItem
    {
        /// <summary>
        /// Constructor of FavoriteItem
        /// </summary>
        public FavoriteItem()
        {
            // Empty defaults rather than null keep both values present when an item is serialized,
            // since XmlSerializer leaves out null strings.
            Name = string.Empty;
            URL = string.Empty;
        }

        /// <summary>
        /// Constructor of FavoriteItem
        /// </summary>
        /// <param name="pstrName">pstrName</param>
        /// <param name="pstrURL">pstrURL</param>
        public FavoriteItem(string pstrName, string pstrURL)
        {
            // Values are stored as given; null is not replaced by an empty string here.
            Name = pstrName;
            URL = pstrURL;
        }

        /// <summary>
        /// FavoriteItem Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// FavoriteItem URL
        /// </summary>
        public string URL { get; set; }
    }
    #endregion
}
