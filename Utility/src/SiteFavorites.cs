/*
 * Keeps a list of saved favorites, each a site, sub-site, library and folder location with a name,
 * rank and update settings, loaded once from the favorites configuration file when the object is
 * built. Every lookup and change works on that in-memory FavoritesConfig; Add, Edit, Delete,
 * DeleteWithURL and EditFavoriteRank write the whole configuration back to the same file after a
 * successful change. Favorite names are matched case-insensitively by lowercasing both sides, and
 * most methods catch exceptions, log them and return false, null or an empty value instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Utility
{
    /// <summary>
    /// Class to provide site favorite functions
    /// </summary>
    public class SiteFavorites
    {
        //Config Favorite
        private FavoritesConfig moFavoriteConfig;
        /// <summary>
        /// Get FavoritesConfig
        /// </summary>
        public FavoritesConfig FavoritesConfig
        {
            get { return moFavoriteConfig; }
        }

        /// <summary>
        /// Get Config Favorites
        /// </summary>
        public Favorites Favarites
        {
            // Exposes the live collection, so changes made through it show up in later lookups but
            // reach the file only when one of the saving methods runs.
            get { return moFavoriteConfig.Favorites; }
        }

        private List<string> mstrFavorites = new List<string>();

        /// <summary>
        /// Set in Add to one more than the current favorite count and used as the new favorite's
        /// rank.
        /// </summary>
        private int mintFavoriteMaxRank;

        private DataTable modtFavoriteDetails = new DataTable();

        /// <summary>
        /// Constructor, responsible for create object of this class
        /// </summary>
        public SiteFavorites()
        {
            Serializer loSerializer = new Serializer();

            // Loads the configuration once; changes made to the file afterwards by another
            // instance are not seen by this one.
            moFavoriteConfig = loSerializer.ReadFavoritesConfig(Helper.GetFavoritesConfigFile());
        }

        /// <summary>
        /// Add site to favorites
        /// </summary>
        /// <param name="pstrFavoriteName"></param>
        /// <param name="pstrSiteName"></param>
        /// <param name="pstrSiteURL"></param>
        /// <param name="pstrSubSiteName"></param>
        /// <param name="pstrSubSiteURL"></param>
        /// <param name="pstrLibraryName"></param>
        /// <param name="pstrLibraryURL"></param>
        /// <param name="pstrFolder"></param>
        /// <param name="pintRank"></param>
        /// <param name="pblnRecursive"></param>
        /// <returns></returns>
        public bool Add(string pstrFavoriteName, string pstrSiteName, string pstrSiteURL, string pstrSubSiteName, string pstrSubSiteURL, string pstrLibraryName, string pstrLibraryURL, string pstrFolder, int pintRank, bool pblnRecursive,bool pblnFollowUpdates,string pstrLinkUpdateToken,string pstrFavoriteNameToolTip)
        {
            FavoriteItem loFavoriteItemSite;
            FavoriteItem loFavoriteItemSubSite;
            FavoriteItem loFavoriteItemLibrary;
            loFavoriteItemSite = new FavoriteItem(pstrSiteName, pstrSiteURL);
            loFavoriteItemSubSite = new FavoriteItem(pstrSubSiteName, pstrSubSiteURL);
            loFavoriteItemLibrary = new FavoriteItem(pstrLibraryName, pstrLibraryURL);
            // Wraps each name and URL pair in a FavoriteItem and hands off to the overload below,
            // which does the checks and the save.
            return this.Add(pstrFavoriteName, loFavoriteItemSite, loFavoriteItemSubSite, loFavoriteItemLibrary, pstrFolder, pintRank, pblnRecursive,pblnFollowUpdates,pstrLinkUpdateToken,pstrFavoriteNameToolTip);
        }

        /// <summary>
        /// Add site to favorites
        /// </summary>
        /// <param name="pstrFavoriteName"></param>
        /// <param name="pobjFavoriteSite"></param>
        /// <param name="pobjFavoriteSubSite"></param>
        /// <param name="pobjLibrary"></param>
        /// <param name="pstrFolder"></param>
        /// <param name="pintRank"></param>
        /// <param name="pblnRecursive"></param>
        /// <returns></returns>
        public bool Add(string pstrFavoriteName, FavoriteItem pobjFavoriteSite, FavoriteItem pobjFavoriteSubSite, FavoriteItem pobjLibrary, string pstrFolder, int pintRank, bool pblnRecursive, bool pblnFollowUpdates, string pstrLinkUpdateToken, string pstrFavoriteNameToolTip)
        {
            Favorite loFavorite;
            Serializer loSerializer;

            try
            {
                // A name already in use, in any letter case, rejects the add before any location
                // is compared.
                if (this.Exists(pstrFavoriteName) == true)
                {
                    return false;
                }

                if (this.Exists(pstrFavoriteName, pobjFavoriteSite.Name, pobjFavoriteSite.URL, pobjFavoriteSubSite.Name, pobjFavoriteSubSite.URL, pobjLibrary.Name, pobjLibrary.URL, pstrFolder) == false)
                {
                    // The rank comes from the list size, not from the passed rank: with three
                    // favorites stored, the new one gets rank 4.
                    mintFavoriteMaxRank = moFavoriteConfig.Favorites.Count;
                    mintFavoriteMaxRank += 1;

                    loFavorite = new Favorite(pstrFavoriteName, pobjFavoriteSite, pobjFavoriteSubSite, pobjLibrary, pstrFolder, mintFavoriteMaxRank, pblnRecursive, pblnFollowUpdates, pstrLinkUpdateToken, pstrFavoriteNameToolTip);
                    moFavoriteConfig.Favorites.Add(loFavorite);

                    loSerializer = new Serializer();
                    // The result of the save is what the caller gets, so true means the file was
                    // written, not just that the list changed.
                    return loSerializer.SaveFavoritesConfig(moFavoriteConfig, Helper.GetFavoritesConfigFile());
                }

                // Reached when a favorite with the same name and every location field already
                // exists.
                return false;
            }
            catch (Exception ex)
            {
                // Errors, including a null FavoriteItem argument, are logged and reported as
                // false.
                Helper.WriteToLogFile("SiteFavorites.Add() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Edit configured site favorite
        /// </summary>
        /// <param name="pstrFavoriteNameOld"></param>
        /// <param name="pstrFavoriteNameNew"></param>
        /// <param name="pstrSiteName"></param>
        /// <param name="pstrSiteURL"></param>
        /// <param name="pstrSubSiteName"></param>
        /// <param name="pstrSubSiteURL"></param>
        /// <param name="pstrLibraryName"></param>
        /// <param name="pstrLibraryURL"></param>
        /// <param name="pstrFolder"></param>
        /// <param name="pintRank"></param>
        /// <param name="pblnRecursive"></param>
        /// <returns></returns>
        public bool Edit(string pstrFavoriteNameOld, string pstrFavoriteNameNew, string pstrSiteName, string pstrSiteURL, string pstrSubSiteName, string pstrSubSiteURL, string pstrLibraryName, string pstrLibraryURL, string pstrFolder, int pintRank, bool pblnRecursive,bool pblnFollowUpdates,string pstrLinkUpdateToken)
        {
            FavoriteItem loFavoriteItemSite;
            FavoriteItem loFavoriteItemSubSite;
            FavoriteItem loFavoriteItemLibrary;
            loFavoriteItemSite = new FavoriteItem(pstrSiteName, pstrSiteURL);
            loFavoriteItemSubSite = new FavoriteItem(pstrSubSiteName, pstrSubSiteURL);
            loFavoriteItemLibrary = new FavoriteItem(pstrLibraryName, pstrLibraryURL);
            // Wraps the name and URL pairs in FavoriteItem objects and delegates to the overload
            // below.
            return this.Edit(pstrFavoriteNameOld, pstrFavoriteNameNew, loFavoriteItemSite, loFavoriteItemSubSite, loFavoriteItemLibrary, pstrFolder, pintRank, pblnRecursive, pblnFollowUpdates, pstrLinkUpdateToken);
        }

        /// <summary>
        /// Edit configured site favorite
        /// </summary>
        /// <param name="pstrFavoriteNameOld"></param>
        /// <param name="pstrFavoriteNameNew"></param>
        /// <param name="pobjFavoriteSite"></param>
        /// <param name="pobjFavoriteSubSite"></param>
        /// <param name="pobjLibrary"></param>
        /// <param name="pstrFolder"></param>
        /// <param name="pintRank"></param>
        /// <param name="pblnRecursive"></param>
        /// <returns></returns>
        public bool Edit(string pstrFavoriteNameOld, string pstrFavoriteNameNew, FavoriteItem pobjFavoriteSite, FavoriteItem pobjFavoriteSubSite, FavoriteItem pobjLibrary, string pstrFolder, int pintRank, bool pblnRecursive, bool pblnFollowUpdates, string pstrLinkUpdateToken)
        {
            Favorite loFavorite;
            Serializer loSerializer;

            try
            {
                // The uniqueness check only runs when the name really changes, so renaming "Docs"
                // to "DOCS" is allowed even though "Docs" exists.
                if (!string.Equals(pstrFavoriteNameOld, pstrFavoriteNameNew, StringComparison.OrdinalIgnoreCase))
                {
                    if (this.Exists(pstrFavoriteNameNew) == true)
                    {

                        return false;
                    }
                }

                // GetFavorite returns the stored object itself, so the assignments below change
                // the configuration in place before it is saved.
                loFavorite = GetFavorite(pstrFavoriteNameOld);
                if (loFavorite != null)
                {
                    // An empty token means a full edit that replaces every field with the passed
                    // values, including setting the token to empty.
                    if (pstrLinkUpdateToken == string.Empty)
                    {
                        loFavorite.FavoriteName = pstrFavoriteNameNew;
                        loFavorite.Site = pobjFavoriteSite;
                        loFavorite.SubSite = pobjFavoriteSubSite;
                        loFavorite.Library = pobjLibrary;
                        loFavorite.Folder = pstrFolder;
                        loFavorite.Rank = pintRank;
                        loFavorite.Recursive = pblnRecursive;
                        loFavorite.FollowUpdates = pblnFollowUpdates;
                        loFavorite.LinkUpdateToken = pstrLinkUpdateToken;
                    }
                    else
                    {
                        // A non-empty token only updates the token and leaves name, location, rank
                        // and flags as they were.
                        loFavorite.LinkUpdateToken = pstrLinkUpdateToken;
                    }
                    loSerializer = new Serializer();
                    return loSerializer.SaveFavoritesConfig(moFavoriteConfig, Helper.GetFavoritesConfigFile());
                }

                // The old name was not found, so nothing is saved.
                return false;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.Edit() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Permanently delete the site favorite
        /// </summary>
        /// <param name="pstrFavoriteName"></param>
        /// <returns></returns>
        public bool Delete(string pstrFavoriteName)
        {
            Serializer loSerializer;

            try
            {
                // Removes the first favorite whose name matches case-insensitively.
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    if (loFavorites.FavoriteName.ToLower() == pstrFavoriteName.ToLower())
                    {
                        // The method returns straight after the removal, so the loop never
                        // continues over the changed collection.
                        moFavoriteConfig.Favorites.Remove(loFavorites);

                        loSerializer = new Serializer();
                        return loSerializer.SaveFavoritesConfig(moFavoriteConfig, Helper.GetFavoritesConfigFile());
                    }
                }

                // No favorite has that name; the file is left untouched.
                return false;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.Delete() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Permanently delete the site favorite
        /// </summary>
        /// <param name="pstrFavoriteURL"></param>
        /// <returns></returns>
        public bool DeleteWithURL(string pstrFavoriteURL)
        {
            Serializer loSerializer;
            string lstrLibraryURLComb;
            try
            {
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    // Builds the full location as library URL plus "/" plus folder when a folder
                    // is set: a library URL L with folder "Reports" becomes "L/Reports", and with
                    // no folder just L.
                    lstrLibraryURLComb = loFavorites.Library.URL;
                    if (loFavorites.Folder != string.Empty)
                    {
                        lstrLibraryURLComb = lstrLibraryURLComb + "/" + loFavorites.Folder;
                    }

                    // Compared case-insensitively; only the first matching favorite is removed
                    // before saving.
                    if (lstrLibraryURLComb.ToLower() == pstrFavoriteURL.ToLower())
                    {
                        moFavoriteConfig.Favorites.Remove(loFavorites);

                        loSerializer = new Serializer();
                        return loSerializer.SaveFavoritesConfig(moFavoriteConfig, Helper.GetFavoritesConfigFile());
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // The log message uses the Delete() label here too.
                Helper.WriteToLogFile("SiteFavorites.Delete() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Check to see if site favorite already exists
        /// </summary>
        /// <param name="pstrFavoriteName">favorite name</param>
        /// <returns>true - exists, false - does not exist</returns>
        public bool Exists(string pstrFavoriteName)
        {
            try
            {
                // Returns false rather than throwing when no configuration or list was loaded.
                if (moFavoriteConfig != null && moFavoriteConfig.Favorites != null)
                {
                    foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                    {
                        if (loFavorites.FavoriteName.ToLower() == pstrFavoriteName.ToLower())
                        {
                            //Duplicate name found
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.Exists() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Check to see if site favorite already exists
        /// </summary>
        /// <param name="pstrFavoriteType">type of the favorite</param>
        /// <param name="pstrFavoriteIdentifier">favorite identifier</param>
        /// <returns>true - exists, false - does not exist</returns>
        public bool Exists(string pstrFavoriteType, string pstrFavoriteIdentifier)
        {
            bool bExists = false;
            try
            {
                // The type is compared in uppercase, so "site", "Site" and "SITE" all choose the
                // first case.
                switch (pstrFavoriteType.ToUpper())
                {
                    case "SITE": //Site URL
                        foreach (Favorite favRow in moFavoriteConfig.Favorites)
                        {
                            // A site match counts only when the favorite points at the site
                            // itself, with empty sub-site, library and folder, so a favorite on a
                            // library inside that site does not make the site count as present.
                            if ((favRow.Site.URL.ToLower() == pstrFavoriteIdentifier.ToLower()) && (favRow.SubSite.URL == string.Empty) && (favRow.Library.URL == string.Empty) && (favRow.Folder == string.Empty))
                            {
                                bExists = true; //Duplicate name found
                                break;
                            }
                        }
                        break;

                    case "SUBSITE":// SubSite URL
                        foreach (Favorite favRow in moFavoriteConfig.Favorites)
                        {
                            // A sub-site matches only when no library or folder is set below it;
                            // its site URL is not checked.
                            if ((favRow.SubSite.URL.ToLower() == pstrFavoriteIdentifier.ToLower()) && (favRow.Library.URL == string.Empty) && (favRow.Folder == string.Empty))
                            {
                                bExists = true; //Duplicate name found
                                break;
                            }
                        }
                        break;

                    case "DOCLIB": //Library URL
                        foreach (Favorite favRow in moFavoriteConfig.Favorites)
                        {
                            // A library matches only when no folder is set; the site and sub-site
                            // are not checked.
                            if ((favRow.Library.URL.ToLower() == pstrFavoriteIdentifier.ToLower()) && (favRow.Folder == string.Empty))
                            {
                                bExists = true; //Duplicate name found
                                break;
                            }
                        }
                        break;

                    case "FOLDER": //Folder
                        foreach (Favorite favRow in moFavoriteConfig.Favorites)
                        {
                            // A folder matches on its value alone, whatever site or library holds
                            // it.
                            if (favRow.Folder.ToLower() == pstrFavoriteIdentifier.ToLower())
                            {
                                bExists = true; //Duplicate name found
                                break;
                            }
                        }
                        break;

                    // An unknown type always reports not found.
                    default:
                        bExists = false;
                        break;
                }
                return bExists;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.Exists() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Check to see if site favorite already exists
        /// </summary>
        /// <param name="pstrFavoriteName"></param>
        /// <param name="pstrSiteName"></param>
        /// <param name="pstrSiteURL"></param>
        /// <param name="pstrSubSiteName"></param>
        /// <param name="pstrSubSiteURL"></param>
        /// <param name="pstrLibraryName"></param>
        /// <param name="pstrLibraryURL"></param>
        /// <param name="pstrFolder"></param>
        /// <returns></returns>
        public bool Exists(string pstrFavoriteName, string pstrSiteName, string pstrSiteURL, string pstrSubSiteName, string pstrSubSiteURL, string pstrLibraryName, string pstrLibraryURL, string pstrFolder)
        {
            try
            {
                if (moFavoriteConfig != null && moFavoriteConfig.Favorites != null)
                {
                    // Returns true only when the name and all seven location fields of one stored
                    // favorite equal the passed values.
                    foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                    {
                        if (loFavorites.FavoriteName.ToLower() == pstrFavoriteName.ToLower() &&
                            loFavorites.Site.Name.ToLower() == pstrSiteName.ToLower() && loFavorites.Site.URL.ToLower() == pstrSiteURL.ToLower() &&
                            loFavorites.SubSite.Name.ToLower() == pstrSubSiteName && loFavorites.SubSite.URL.ToLower() == pstrSubSiteURL.ToLower() &&
                            loFavorites.Library.Name.ToLower() == pstrLibraryName && loFavorites.Library.URL.ToLower() == pstrLibraryURL.ToLower() &&
                            loFavorites.Folder.ToLower() == pstrFolder.ToLower())
                        {
                            //Duplicate name found
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.Exists() " + ex.Message, LoggingLevel.Errors);

                return false;
            }
        }

        /// <summary>
        /// Get the favorite from the favorites configuration file
        /// </summary>
        /// <param name="pstrFavoriteName"></param>
        /// <returns></returns>
        public Favorite GetFavorite(string pstrFavoriteName)
        {
            // Returns the first match by name, ignoring case, as a live reference into the
            // configuration.
            try
            {
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    if (loFavorites.FavoriteName.ToLower() == pstrFavoriteName.ToLower())
                    {
                        return loFavorites;
                    }
                }

                // Null means no favorite has that name; Edit and EditFavoriteRank rely on this to
                // skip the change.
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.GetFavorite() " + ex.Message, LoggingLevel.Errors);

                return null;
            }
        }

        /// <summary>
        /// Get the favorite from the favorites configuration file
        /// </summary>
        /// <param name="pobjFavorite">Favorite object</param>
        public void GetFavorite(ref Favorite pobjFavorite)
        {
            try
            {
                // Matches on location alone, ignoring the favorite's name, and replaces the
                // caller's reference with the stored object.
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    if (loFavorites.Site.Name.ToLower() == pobjFavorite.Site.Name.ToLower() && loFavorites.Site.URL.ToLower() == pobjFavorite.Site.URL.ToLower() &&
                        loFavorites.SubSite.Name.ToLower() == pobjFavorite.SubSite.Name.ToLower() && loFavorites.SubSite.URL.ToLower() == pobjFavorite.SubSite.URL.ToLower() &&
                        loFavorites.Library.Name.ToLower() == pobjFavorite.Library.Name.ToLower() && loFavorites.Library.URL.ToLower() == pobjFavorite.Library.URL.ToLower() &&
                        loFavorites.Folder.ToLower() == pobjFavorite.Folder.ToLower())
                    {
                        pobjFavorite = loFavorites;
                        return;
                    }
                }

                // The caller's variable is set to null when nothing matches or an error occurs, so
                // it must be checked after the call.
                pobjFavorite = null;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.GetFavorite() " + ex.Message, LoggingLevel.Errors);

                pobjFavorite = null;
            }
        }

        /// <summary>
        /// Get the favorite name from the favorites configuration file
        /// </summary>
        /// <param name="pobjFavorite">Favorite object</param>
        /// <returns>favorite name</returns>
        public string GetFavoriteName(Favorite pobjFavorite)
        {
            try
            {
                // Finds the stored favorite with the same site, sub-site, library and folder names
                // and URLs, and returns its name.
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    if (loFavorites.Site.Name.ToLower() == pobjFavorite.Site.Name.ToLower() && loFavorites.Site.URL.ToLower() == pobjFavorite.Site.URL.ToLower() &&
                        loFavorites.SubSite.Name.ToLower() == pobjFavorite.SubSite.Name.ToLower() && loFavorites.SubSite.URL.ToLower() == pobjFavorite.SubSite.URL.ToLower() &&
                        loFavorites.Library.Name.ToLower() == pobjFavorite.Library.Name.ToLower() && loFavorites.Library.URL.ToLower() == pobjFavorite.Library.URL.ToLower() &&
                        loFavorites.Folder.ToLower() == pobjFavorite.Folder.ToLower())
                    {
                        return loFavorites.FavoriteName;
                    }
                }

                // An empty string means no favorite has that location.
                return string.Empty;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.GetFavoriteName() " + ex.Message, LoggingLevel.Errors);

                return string.Empty;
            }
        }

        /// <summary>
        /// Get the Favorite Name Tool Tip from the favorites configuration file
        /// </summary>
        /// <param name="pobjFavorite">Favorite object</param>
        /// <returns>favorite name tool tip</returns>
        public string GetFavoriteNameToolTip(Favorite pobjFavorite)
        {
            try
            {
                // Uses the same location match as GetFavoriteName but returns the stored tooltip
                // text.
                foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                {
                    if (loFavorites.Site.Name.ToLower() == pobjFavorite.Site.Name.ToLower() && loFavorites.Site.URL.ToLower() == pobjFavorite.Site.URL.ToLower() &&
                        loFavorites.SubSite.Name.ToLower() == pobjFavorite.SubSite.Name.ToLower() && loFavorites.SubSite.URL.ToLower() == pobjFavorite.SubSite.URL.ToLower() &&
                        loFavorites.Library.Name.ToLower() == pobjFavorite.Library.Name.ToLower() && loFavorites.Library.URL.ToLower() == pobjFavorite.Library.URL.ToLower() &&
                        loFavorites.Folder.ToLower() == pobjFavorite.Folder.ToLower())
                    {
                        return loFavorites.FavoriteNameToolTip;
                    }
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                // The log message uses the GetFavoriteName() label.
                Helper.WriteToLogFile("SiteFavorites.GetFavoriteName() " + ex.Message, LoggingLevel.Errors);

                return string.Empty;
            }
        }

        /// <summary>
        /// Get the favorite details for the corresponding site favorite- multiple sites
        /// </summary>
        /// <param name="plstSiteURL">list of the site url's</param>
        /// <returns>favorite details</returns>
        public List<string> GetFavoriteDetailsByFavoriteURL(List<string> plstSiteURL)
        {
            List<string> lstFavoriteDetails = new List<string>();
           
            try
            {
                // For each URL, every favorite on that site is added, whatever sub-site, library
                // or folder it also names; a URL given twice adds its names twice, and the order
                // follows the input list first.
                foreach (string lstrSiteURL in plstSiteURL)
                {
                    foreach (Favorite loFavorites in moFavoriteConfig.Favorites)
                    {
                        if (lstrSiteURL.ToLower() == loFavorites.Site.URL.ToLower())
                        {
                            lstFavoriteDetails.Add(loFavorites.FavoriteName.ToString());
                        }
                    }
                }

                return lstFavoriteDetails;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SiteFavorites.GetFavoriteDetailsByFavoriteURL() " + ex.Message, LoggingLevel.Errors);

                // On an error, the names collected so far are returned rather than an empty list.
                return lstFavoriteDetails;
            }
        }

        /// <summary>
        /// Edit the rank of the site's favorites
        /// </summary>
        /// <param name="plstrFavoriteName">favorite names in rank order</param>
        /// <returns>true - success, false - failure</returns>
        public bool EditFavoriteRank(List<string> plstrFavoriteName)
        {
            Favorite loFavorite;
            Serializer loSerializer;
            int lintRank;

            // Ranks start at 1 and follow the order of the passed names.
            lintRank = 1;
            try
            {
                foreach (string lstrFavoriteName in plstrFavoriteName)
                {
                    loFavorite = GetFavorite(lstrFavoriteName);
                    // Unknown names are skipped and take no rank number: for ["A", "X", "B"] with
                    // no X, A gets 1 and B gets 2. Favorites left out of the list keep their old
                    // rank.
                    if (loFavorite != null)
                    {
                        loFavorite.Rank = lintRank;
                        lintRank = lintRank + 1;
                    }
                }
                loSerializer = new Serializer();
                loSerializer.SaveFavoritesConfig(moFavoriteConfig, Helper.GetFavoritesConfigFile());
                // Returns true once the save call finishes, whatever the save reports; only an
                // exception gives false, and that is not logged.
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
