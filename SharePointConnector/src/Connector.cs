/*
 * Wraps the SharePoint Webs and Lists web service proxies to check a site, list its subsites and
 * libraries, and load list items into ADO.NET tables. Each fetch method except ValidateSite builds
 * a service client, sets its timeout and PreAuthenticate, retries the call once after any
 * exception, and converts the XML reply with NodeReader. Replies are kept per URL in the shared
 * localCache, and entries marked Incomplete cause a request to be queued with backgroundManager.
 * Tables passed to PopulateLookUpDictionary feed URLLookUpDictionary. GetListItems relies on
 * SetInternalListName running first, because the static internal library name it sets drives both
 * the Folder query option and the rewriting of returned URLs.
 */
namespace SharePointConnector
{
    #region Using Directives...
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;
    using SharePointConnector.WSWebs;
    using SharePointConnector.WSLists;
    using System.Xml;
    using System.Data;
    using System.Net.Security;
    using System.Xml.Serialization;
    using SharePointConnector.WSLite;
    using Utility;
    using System.Runtime.InteropServices;
    #endregion Using Directives...

    public partial class Connector
    {
        /// <summary>
        /// this is to allow cookies on IE webbrowser
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cookieName"></param>
        /// <param name="cookieData"></param>
        /// <param name="size"></param>
        /// <param name="flags"></param>
        /// <param name="pReserved"></param>
        /// <returns></returns>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetCookieEx(
         string url,
         string cookieName,
         StringBuilder cookieData,
         ref int size,
         Int32 flags,
         IntPtr pReserved);

        /// <summary>
        /// Flag for the flags argument of InternetGetCookieEx that lets the call also return
        /// cookies marked HttpOnly.
        /// </summary>
        private const int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        #region Variables
            
        static DataTable mdtSiteDocLib;

        #endregion

        #region Public Methods

        /// <summary>
        /// Does no work and always returns true.
        /// </summary>
        public bool Connect()
         {
             return true;
         } 

        #region Static Methods

        /// <summary>
        /// Validates the site.
        /// </summary>
        /// <param name="pstrSiteURL">The PSTR collection URL.</param>
        /// <param name="pstrLogin">The PSTR login.</param>
        /// <param name="pstrPassword">The PSTR password.</param>
        /// <param name="pstrDomain">The PSTR domain.</param>
        /// <param name="pstrValidSiteURL">The PSTR valid site URL.</param>
        /// <param name="pstrSiteTitle">The PSTR site title.</param>
        /// <param name="authorizationKey">The authorization key.</param>
        /// <returns>
        /// </returns>
        public static bool ValidateSite(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrValidSiteURL, out string pstrSiteTitle, string authorizationKey = null)
        {
            string lstrSitename = string.Empty; // Variable to store the site name.
            string lstrNotfoundError = string.Empty; // Not found error message
            string lstrWebURL = string.Empty;        //Variable to get the web url
            XmlNode lXmlNode = null; // XMLNode for reading XML data from WSWeb object
            DateTime MeFrom;        //Local variable to store the current time to calculate time diff
            DateTime MeTo;          // Local variable to get the time once GetWeb gets the succefull valueReturn        
            Webs _webService = null;        //Web Service Object

            //Validation of the parameter
            pstrValidSiteURL = string.Empty;
            pstrSiteTitle = string.Empty;
            bool retvalue = false; // Final Return value 

            try
            {
                // Everything below runs inside this try. Any exception not handled by an inner
                // catch ends in the outer catch, which returns false with both outputs empty.
                Helper.WriteToLogFile(pstrSiteURL + " ValidateSite START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                MeFrom = DateTime.Now;
                //Validate the passed in site URl and gets the Norvevik URL
                lstrWebURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                string jsonNorvevikURLsConfig;
                Serializer _serializer;
                LookUpDictConfig _codeSiteURLsConfig;
                Account _acct;

                // When this test fails, the else branch reports the 401 message even though
                // GetSiteURL returned nothing.
                if (!lstrWebURL.Equals(string.Empty))
                {
                    if (lstrWebURL != "The request failed with HTTP status 401: Unauthorized")
                    {
                        if (!lstrWebURL.Equals(string.Empty))
                            pstrSiteURL = lstrWebURL;

                        //GEt the Webs service curriently running on the server

                        _webService = GetWebsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain, authorizationKey);

                        try
                        {
                            // Int32.MaxValue milliseconds is about 24.8 days, so the call is in
                            // effect never cut short. PreAuthenticate sends credentials with the
                            // first request instead of waiting for a challenge.
                            _webService.Timeout = Int32.MaxValue;
                            _webService.PreAuthenticate = true;
                            lXmlNode = _webService.GetWeb(pstrSiteURL);
            
                        }
                        catch (Exception)
                        {
                        }
                        // If GetWeb threw, the empty catch above leaves lXmlNode null. Reading
                        // Title then throws and control goes to the outer catch, which returns
                        // false.
                        lstrSitename = lXmlNode.Attributes["Title"].Value;

                        // A site with an empty Title still passes, because the title is then taken
                        // from the URL text after its scheme, or from the whole URL when there is
                        // no scheme.
                        if (lstrSitename == string.Empty)
                        {
                            if (pstrSiteURL.Contains("https:"))
                            {
                                lstrSitename = pstrSiteURL.Substring(pstrSiteURL.IndexOf("https://") + 9);
                            }
                            else if (pstrSiteURL.Contains("http:"))
                            {
                                lstrSitename = pstrSiteURL.Substring(pstrSiteURL.IndexOf("http://") + 8);
                            }
                            else
                            {
                                lstrSitename = pstrSiteURL;
                            }
                        }

                        //dict
                        try
                        {
                            // ows_norvevikURL is optional. When it is present and not empty, the
                            // pair is added to the in-memory lookup and written to the lookup
                            // config file. The empty catch keeps a lookup or file failure from
                            // failing the validation.
                            if (lXmlNode.Attributes["ows_norvevikURL"] != null)
                            {
                                string norvevikURL = lXmlNode.Attributes["ows_norvevikURL"].Value;
                                if (norvevikURL != string.Empty)
                                {
                                    URLLookUpDictionary.AddLookUpURLs(pstrSiteURL, norvevikURL);
                                    Serializer ser = new Serializer();
                                    LookUpDictConfig config = ser.ReadLookUpDictConfig(Helper.GetLookUpDictConfigFile());
                                    // A new Account is saved only when neither URL is already
                                    // listed, so validating the same site again does not add
                                    // duplicate entries.
                                    if (!config.accounts.account.Contains(norvevikURL) && !config.accounts.account.Contains(pstrSiteURL))
                                    {
                                        Account acct = new Account();
                                        acct.NorvevikURL = norvevikURL;
                                        acct.AbsoluteURL = pstrSiteURL;
                                        config.accounts.Add(acct);
                                        ser.SaveLookUpDictConfig(config, Helper.GetLookUpDictConfigFile());

                                    }
                                }
                            }
                        }
                        catch { }
                        Helper.WriteToLogFile(pstrSiteURL + " ValidateSite END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                        MeTo = DateTime.Now;
                        Helper.WriteToLogFile(pstrSiteURL + " ValidateSite difference : " + (MeTo - MeFrom).ToString(), LoggingLevel.Info);
                        // Check whether the XML contains anything and send out the string
                        if (lstrSitename.Trim() == string.Empty)
                        {
                            pstrSiteTitle = string.Empty;
                            pstrValidSiteURL = string.Empty;
                            retvalue = false;
                        }
                        else
                        {
                            pstrSiteTitle = lstrSitename.Trim();
                            pstrValidSiteURL = lstrWebURL.Trim();
                            retvalue = true;
                        }
                    }
                }
                else
                {
                    // Callers can tell this case apart only by comparing pstrValidSiteURL with the
                    // 401 message text.
                    pstrValidSiteURL = "The request failed with HTTP status 401: Unauthorized";
                    pstrSiteTitle = string.Empty;
                    retvalue = false;
                }
            }
            catch (Exception e)
            {
                // Every failure inside the try ends here. The error is logged and the method
                // returns false with empty outputs.
                lstrSitename = string.Empty;
                pstrValidSiteURL = string.Empty;
                pstrSiteTitle = string.Empty;
                Helper.WriteToLogFile(e.Message, LoggingLevel.Error);
                retvalue = false;
            }

            return retvalue;
        }

        /// <summary>
        /// Get the Webs Object of all Sites in server with each web's GUID,Location,Url and Name.
        /// </summary>
        /// <param name="pstrSiteURL">Site Collection URL</param>
        /// <returns>DataSet</returns>
        public static DataSet GetWebCollection(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataSet ldsSites = new DataSet();
            
            XmlNode returnNode = null;
            Webs _webService = null;

            try
            {
                // The first failure of any kind leads to one retry with the same settings. This
                // method has no outer handler, so a second failure reaches the caller.
                _webService = GetWebsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain, null);
                _webService.Timeout = Int32.MaxValue;
                _webService.PreAuthenticate = true;
                returnNode = _webService.GetWebCollection();

            }
            catch 
            {
                _webService.Timeout = Int32.MaxValue;
                _webService.PreAuthenticate = true;
                returnNode = _webService.GetWebCollection();
            }

            // Table 0 holds one row per web, and PopulateLookUpDictionary only acts on it when it
            // has the three ows_ columns it looks for.
            ldsSites = NodeReader(returnNode);
            if (ldsSites != null)
            {
                if (ldsSites.Tables.Count > 0)
                {
                    DataTable subsDT = ldsSites.Tables[0];
                    PopulateLookUpDictionary(subsDT);
                }
                // This only refreshes a cache entry that already exists and marks it Complete.
                // Unlike GetSites, it never creates an entry.
                if (localCache.entries.ContainsKey(pstrSiteURL))
                {
                    localCache.entries[pstrSiteURL].GetWebCollectionXMLEntry = returnNode;
                    localCache.entries[pstrSiteURL].webCollectionState = EntryState.Complete;
                }
                
            }
            return ldsSites;
        }

        /// <summary>
        /// Get the Webs Object of all Sites in server with each web's GUID,Location,Url and Name.
        /// </summary>
        /// <param name="pstrSiteURL">Site Collection URL</param>
        /// <returns>DataSet</returns>
        private static DataSet GetSites(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrErrorMessage)
        {
            string lstrErrorMessage = string.Empty;
            DataSet ldsSites = new DataSet();
            XmlNode returnNode = null;
            string ParentWebUrl = string.Empty;     //#fc
            DateTime MeFrom, MeTo;
            Webs webService = null;
            bool isWebCollectionCached = false;
            bool isWebCollectionCachedRead = false;

            pstrErrorMessage = string.Empty;

            try
            {

                // isWebCollectionCached means an entry exists for the site.
                // isWebCollectionCachedRead means that entry already holds a web collection reply
                // that can be used.
                if (localCache.entries.ContainsKey(pstrSiteURL))
                {
                    isWebCollectionCached = true;
                    if (localCache.entries[pstrSiteURL].GetWebCollectionXMLEntry != null)
                        isWebCollectionCachedRead = true;
                }

                Helper.WriteToLogFile(pstrSiteURL + " GetSites START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                MeFrom = DateTime.Now;

                // An Incomplete entry queues a background refresh but still serves the cached XML
                // now. An InProgress entry is ignored and the collection is fetched live. Any
                // other state serves the cache.
                if (isWebCollectionCachedRead)
                {
                    if (localCache.entries[pstrSiteURL].webCollectionState == EntryState.Incomplete)
                        backgroundManager.AddWebCollectionRequest(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                    else if 
                       (localCache.entries[pstrSiteURL].webCollectionState == EntryState.InProgress)
                        isWebCollectionCachedRead = false;
                }




                // A live fetch retries once on any exception. The second failure goes to the outer
                // catch.
                if (isWebCollectionCachedRead == false)
                {
                    webService = GetWebsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain, null);
                    try
                    {
                        webService.Timeout = Int32.MaxValue;
                        webService.PreAuthenticate = true;
                        
                        returnNode = webService.GetWebCollection();
                    }
                    catch
                    {
                        webService.Timeout = Int32.MaxValue;
                        webService.PreAuthenticate = true;
                        returnNode = webService.GetWebCollection();
                    }
                }
                else
                {
                    returnNode = localCache.entries[pstrSiteURL].GetWebCollectionXMLEntry;
                }
                // Cached and live replies go through the same NodeReader and lookup steps, so
                // callers cannot tell which one they received.
                ldsSites = NodeReader(returnNode);
               
               
                if (ldsSites != null)
                {
                    if (ldsSites.Tables.Count > 0)
                    {
                        DataTable subsDT = ldsSites.Tables[0];
                        PopulateLookUpDictionary(subsDT);
                    }
                }
                // Only live replies are stored. A newly created entry gets just the URL and the
                // XML, and its webCollectionState is not set here.
                if (isWebCollectionCachedRead == false && returnNode != null)
                {
                    if (isWebCollectionCached == false)
                    {
                        CacheEntry newEntry = new CacheEntry();
                        newEntry.AbsoluteURL = pstrSiteURL;
                        newEntry.GetWebCollectionXMLEntry = returnNode;
                        localCache.entries[pstrSiteURL] = newEntry;
                    }
                    else
                    {
                        localCache.entries[pstrSiteURL].GetWebCollectionXMLEntry = returnNode;
                        localCache.entries[pstrSiteURL].webCollectionState = EntryState.Complete;
                    }
                    
                }

                Helper.WriteToLogFile(pstrSiteURL + " GetSites END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                MeTo = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetSites difference : " + (MeTo - MeFrom).ToString(), LoggingLevel.Info);
            }
            catch (Exception e)
            {
                // The message is shown through DisplayServerError and also returned through
                // pstrErrorMessage. The DataSet returned is whatever was assigned before the
                // failure, which is the empty initial one if the fetch itself failed.
                pstrErrorMessage = GetErrorMessage(e);
                DisplayServerError(pstrErrorMessage);
                Helper.WriteToLogFile(e.Message, LoggingLevel.Error);
            }
            return ldsSites;
        }

        /// <summary>
        /// Reads values from XMLNode to DataSet.
        /// </summary>
        /// <returns>DataSet</returns>
        public static DataSet NodeReader(XmlNode returnNode)
        {
            // DataSet.ReadXml infers a schema from the reply. Repeating or attribute-bearing
            // elements become tables and their attributes become columns. Callers therefore pick
            // tables by position, such as Tables[0] or Tables[1].
            XmlNodeReader reader = new XmlNodeReader(returnNode);
            DataSet ldsChild = new DataSet();
            ldsChild.ReadXml(reader);
            
            reader.Close();
            return ldsChild;
        }
        

        /// <summary>
        /// Get the Web Information such as GUID,Name and URL.
        /// </summary>
        /// <param name="pstrSiteURL">Site Collection URL</param>
        /// <param name="pstrItemURL">DocLibrary Or Lists URL</param>
        /// <returns>
        /// listname
        /// </returns>
        public static string GetListNameFromURL(string pstrSiteURL, string pstrItemURL, out string pstrFolder)
        {
            string lstrDocLibname = string.Empty;
            string[] urlTokens;
            string lstrURL = string.Empty;
            string lstrSiteURL = string.Empty;

            try
            {
                // An empty item URL, or one without '/', skips all parsing. The method then
                // returns an empty list name and an empty folder.
                if (pstrItemURL.Length > 0 && pstrItemURL.Contains("/"))
                {
                    lstrURL = pstrItemURL.ToLower();
                    lstrSiteURL = pstrSiteURL.ToLower();

                    //Sharepoint dev server at work will give pstrItemURL with https: not http: as the pstrSiteURL is.
                    //so replace this accordingly
                    if (!lstrURL.Contains(lstrSiteURL))
                    {
                        if (lstrSiteURL.Contains("https://"))
                            lstrSiteURL = lstrSiteURL.Replace("https://", "http://");
                        else if (lstrSiteURL.Contains("http://"))
                            lstrSiteURL = lstrSiteURL.Replace("http://", "https://");
                    }

                    lstrURL = (lstrURL.ToLower().Replace(lstrSiteURL.ToLower(), string.Empty));
                    // The check runs twice so that a double slash left after removing the site URL
                    // is also stripped.
                    if (lstrURL.IndexOf("/").Equals(0))
                        lstrURL = lstrURL.Remove(0, 1);
                    if (lstrURL.IndexOf("/").Equals(0))
                        lstrURL = lstrURL.Remove(0, 1);

                    urlTokens = lstrURL.Split('/');
                    // Version-history URLs put two segments before the library name, so the third
                    // token is used there. For example, "_vti_history/512/Docs/a.doc" gives
                    // "Docs".
                    if (lstrURL.Contains("_vti_history"))
                        lstrDocLibname = urlTokens[2];
                    else
                        lstrDocLibname = urlTokens[0];

                    // The token was found in lowercased text, so the same span is cut from the
                    // original item URL to give back its casing, for example "Shared%20Documents".
                    lstrDocLibname = pstrItemURL.Substring(pstrItemURL.ToLower().IndexOf(lstrDocLibname), lstrDocLibname.Length);
                }
            }
            catch (Exception _excep)
            {
                Helper.WriteToLogFile(_excep.Message, LoggingLevel.Error);
            }

            // If the remaining path is just the library name, the folder equals the name.
            // Otherwise the folder runs from the library name to the end of the item URL, for
            // example "Shared%20Documents/Folder/a.doc".
            if (lstrDocLibname.ToLower() == lstrURL.ToLower())
                lstrURL = lstrDocLibname;
            else
                lstrURL = pstrItemURL.Substring(pstrItemURL.ToLower().IndexOf(lstrDocLibname.ToLower()));


                pstrFolder = lstrURL;
            return lstrDocLibname;
        }

        public static DataTable GetListItems(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            // This is the plain case: no recursion, and pblnDocLibrary is false, so a Folder
            // option is added whenever the URL points below the library root.
            return GetListItems(pstrSiteURL, pstrItemURL, false, false, pstrLogin, pstrPassword, pstrDomain);
        }

        /// <summary>
        /// Issues the same list query as GetListItems but returns only the row count. It reads no
        /// cache and builds no InternalURL column.
        /// </summary>
        public static int GetListItem(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            SharePointConnector.WSLists.Lists ListWS = null;
            string lsDocLibraryName = string.Empty;
            // The Lists service takes the row limit as text. 100000 is the most rows a single call
            // returns.
            string lsRowLimit = "100000";
            
            string lsfolderpath = string.Empty;
            
            string ViewName = string.Empty;

            string temp = string.Empty;

            string spDateStr = string.Empty;

            XmlNode rtnNode = null;

            DataTable ldtListItems = null;

            DataSet ds = new DataSet();

            bool folderonly = false;

            bool zerofolders = false;


            XmlNode linkNode = CreateNode("Query", temp);
            XmlNode rNode = CreateNode("ViewFields", "");
            XmlNode queryOptionsNode = CreateNode("QueryOptions", "");
            //#fc mod lsfolderpath and remove file name
            lsDocLibraryName = GetListNameFromURL(pstrSiteURL, pstrItemURL, out lsfolderpath); 
            if (lsDocLibraryName != string.Empty && lsfolderpath != null)
            {
                lsfolderpath = lsfolderpath.Replace("%20", " ");
                // This must run before GetFolderPath, which prefixes the folder with the internal
                // list name that this call sets.
                SetInternalListName(pstrSiteURL, lsDocLibraryName, pstrLogin, pstrPassword, pstrDomain);
                // When the folder equals the library name, the URL names the library itself, so no
                // Folder option is added.
                if (lsDocLibraryName != lsfolderpath)
                    lsfolderpath = GetFolderPath(lsDocLibraryName, lsfolderpath);
                else
                     folderonly = true;

                // When the item URL has a mapped norvevik URL, the folder is taken from that URL
                // as returned, without the %20 replacement or the internal-name prefix applied
                // above.
                string norvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                if (norvevikURL != string.Empty)
                {
                    GetListNameFromURL(pstrSiteURL, norvevikURL, out lsfolderpath);
                }

                if (!folderonly)
                {
                    queryOptionsNode.InnerXml = "<Folder>" + lsfolderpath + "</Folder>";
                }
                // zerofolders is false in this method, so the query asks for Scope='None'.
                // DateInUtc asks the service for UTC dates.
                if (zerofolders)
                {
                    queryOptionsNode.InnerXml += "<ViewAttributes Scope='RecursiveAll'/> <DateInUtc> True </DateInUtc>";
                }
                else
                {
                    queryOptionsNode.InnerXml += "<ViewAttributes Scope='None'/> <DateInUtc> True </DateInUtc>";
                }
            }
            // The query is sent whenever a list name was found, even if the folder options above
            // were skipped. One retry follows any first failure.
            if (lsDocLibraryName != string.Empty)
                {
                    try
                    {
                        ListWS = GetListsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                        ListWS.Timeout = Int32.MaxValue;
                        ListWS.PreAuthenticate = true;
                        rtnNode = ListWS.GetListItems(lsDocLibraryName, ViewName, linkNode, rNode, lsRowLimit, queryOptionsNode, spDateStr);
                        
                    }
                    catch
                    {
                        ListWS.Timeout = Int32.MaxValue;
                        ListWS.PreAuthenticate = true;
                        rtnNode = ListWS.GetListItems(lsDocLibraryName, ViewName, linkNode, rNode, lsRowLimit, queryOptionsNode, spDateStr);
                    }
                }
            if (rtnNode != null)
            {
                ds = NodeReader(rtnNode);
                // The items are the second inferred table, so a reply with fewer than two tables
                // counts as zero.
                if (ds != null && ds.Tables.Count > 1)
                {
                    DataTable listDT = ds.Tables[0];
                    ldtListItems = ds.Tables[1];

                   
                }
                PopulateLookUpDictionary(ldtListItems);
                // Like GetWebCollection, this only refreshes an existing cache entry keyed by the
                // item URL and marks it Complete.
                if (localCache.entries.ContainsKey(pstrItemURL))
                {
                    localCache.entries[pstrItemURL].GetListItemsXMLEntry = rtnNode;
                    localCache.entries[pstrItemURL].listItemState = EntryState.Complete;
                }
            }
            // ldtListItems stays null when no reply came back or the reply had fewer than two
            // tables, so the count is then zero.
            return ldtListItems != null ? ldtListItems.Rows.Count : 0; 
        }
        /// <summary>
        /// Get the Data in DocLibrary.
        /// </summary>
        /// <param name="pstrSiteURL">Site Collection URL</param>
        /// <param name="pstrItemURL">DocLibrary Or Lists URL</param>
        /// <returns>DataTable</returns>
        public static DataTable GetListItems(string pstrSiteURL, string pstrItemURL, bool pblnDocLibrary, bool pblnRecursive, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            string lstrDocLibraryName = string.Empty;
            string lstrQueryNodeXML = string.Empty;
            string lstrViewFields = string.Empty;
            string lstrRowLimit = string.Empty;
            string lstrQueryOptions = string.Empty;
            string lstrGUID = string.Empty;
            string lstrFildePath = string.Empty;
            DataTable ldtListItems = null;


            XmlNode lXmlNode = null;
            DataSet ldsMain = new DataSet();
            string spDateStr;
            string lstrFolderPath;
            SharePointConnector.WSLists.Lists ListWS = null;
            DateTime MeFrom;
            DateTime MeTo;

            DataColumn dcIntenalColumn;
            string strInternalURL = string.Empty;
            string modifiedDateString = string.Empty;

            bool isWebCollectionCached = false;
            bool isWebCollectionCachedRead = false;


            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetListItems call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                MeFrom = DateTime.Now;
                // The extra column is made now and attached after the reply is parsed. Its name is
                // changed to "Internal URL" by SetHeaders.
                dcIntenalColumn = new DataColumn("InternalURL");
                dcIntenalColumn.DataType = System.Type.GetType("System.String");
                // Recursive requests never read the cache, and never write to it further down, so
                // cached entries always hold single-level replies.
                if (localCache.entries.ContainsKey(pstrItemURL) && pblnRecursive == false)
                {
                    isWebCollectionCached = true;
                    if (localCache.entries[pstrItemURL].GetListItemsXMLEntry != null)
                        isWebCollectionCachedRead = true;
                }

                // The cache states mean the same as in GetSites: Incomplete serves the cache and
                // queues a background refresh, and InProgress forces a live query.
                if (isWebCollectionCachedRead)
                {
                    if (localCache.entries[pstrItemURL].listItemState == EntryState.Incomplete)
                        backgroundManager.AddListRequest(pstrSiteURL, pstrItemURL, pstrLogin, pstrPassword, pstrDomain);
                    else if
                       (localCache.entries[pstrItemURL].listItemState == EntryState.InProgress)
                        isWebCollectionCachedRead = false;
                }
                if (isWebCollectionCachedRead == false)
                {
                    
                    ListWS = GetListsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                    XmlNode linkNode = CreateNode("Query", lstrQueryNodeXML);
                    XmlNode rNode = CreateNode("ViewFields", lstrViewFields);
                    XmlNode queryOptionsNode = CreateNode("QueryOptions", lstrQueryOptions);

                    // The row limit is passed as text. 100000 is the most items returned by one
                    // call.
                    lstrRowLimit = "100000";    //#fc max row limit

                  

                    string inputURL = string.Empty;

                    // The library name and folder come from the item URL. The same parsing runs in
                    // the cached branch below, so later steps see the same state.
                    lstrDocLibraryName = GetListNameFromURL(pstrSiteURL, pstrItemURL, out lstrFolderPath);
                    if (lstrDocLibraryName != string.Empty)
                    {
                        // SetInternalListName sets the static mstrInternalDocLibName. Both
                        // GetFolderPath and the URL rewriting loop below depend on it.
                        SetInternalListName(pstrSiteURL, lstrDocLibraryName, pstrLogin, pstrPassword, pstrDomain);

                        if (lstrFolderPath != null)
                        {
                            //#fc 'remove %20 trailing...'
                            lstrFolderPath = lstrFolderPath.Replace("%20", " ");
                            // An item URL equal to the library name sets pblnDocLibrary, so no
                            // Folder option is sent and the library root is listed.
                            if (lstrDocLibraryName != lstrFolderPath)
                                lstrFolderPath = GetFolderPath(lstrDocLibraryName, lstrFolderPath);
                            else
                                pblnDocLibrary = true;

                            // A mapped norvevik URL replaces the folder with the path parsed from
                            // it, skipping the %20 replacement and the internal-name prefix.
                            string norvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                            if (norvevikURL != string.Empty)
                            {
                                GetListNameFromURL(pstrSiteURL, norvevikURL, out lstrFolderPath);
                            }
                            if (!pblnDocLibrary)
                            {
                                queryOptionsNode.InnerXml = "<Folder>" + lstrFolderPath + "</Folder>";
                            }
                            // RecursiveAll returns items from all subfolders. None keeps the query
                            // to the one folder. DateInUtc makes the service return UTC dates,
                            // which the loop below converts to local time.
                            if (pblnRecursive)
                            {
                                queryOptionsNode.InnerXml += "<ViewAttributes Scope='RecursiveAll'/> <DateInUtc> True </DateInUtc>";
                            }
                            else
                            {
                                queryOptionsNode.InnerXml += "<ViewAttributes Scope='None'/> <DateInUtc> True </DateInUtc>";
                            }
                        }
                    }
                    if (lstrDocLibraryName != string.Empty)
                    {
                        try
                        {
                            // This is the same single-retry pattern used elsewhere. A second
                            // failure goes to the outer catch, which returns null.
                            ListWS.Timeout = Int32.MaxValue;
                            ListWS.PreAuthenticate = true;
                            lXmlNode = ListWS.GetListItems(lstrDocLibraryName, lstrGUID, linkNode, rNode, lstrRowLimit, queryOptionsNode, lstrFildePath);
                        }
                        catch
                        {
                            ListWS.Timeout = Int32.MaxValue;
                            ListWS.PreAuthenticate = true;
                            lXmlNode = ListWS.GetListItems(lstrDocLibraryName, lstrGUID, linkNode, rNode, lstrRowLimit, queryOptionsNode, lstrFildePath);
                        }
                    }
                    else
                    {
                        ldtListItems = null;
                    }
                }
                else
                {
                    
                    // The cached branch still parses the URL and sets the internal list name, so
                    // the rewriting loop has mstrInternalDocLibName and lstrDocLibraryName for
                    // this library.
                    lXmlNode = localCache.entries[pstrItemURL].GetListItemsXMLEntry;
                    lstrDocLibraryName = GetListNameFromURL(pstrSiteURL, pstrItemURL, out lstrFolderPath);
                    SetInternalListName(pstrSiteURL, lstrDocLibraryName, pstrLogin, pstrPassword, pstrDomain);
                    
                }
                if (lXmlNode != null)
                {
                    ldsMain = NodeReader(lXmlNode);
                    // Tables[0] is the outer data element and Tables[1] holds one row per item.
                    // With fewer tables, ldtListItems stays null until the fallback below.
                    if (ldsMain != null && ldsMain.Tables.Count > 1)
                    {
                        DataTable listDT = ldsMain.Tables[0];
                        ldtListItems = ldsMain.Tables[1];


                    }
                    // A live, non-recursive reply creates the entry or refreshes it. As in
                    // GetSites, a new entry has no listItemState set.
                    if (isWebCollectionCachedRead == false && pblnRecursive == false && lXmlNode != null)
                    {
                        if (isWebCollectionCached == false)
                        {
                            CacheEntry newEntry = new CacheEntry();
                            newEntry.AbsoluteURL = pstrItemURL;
                            newEntry.GetListItemsXMLEntry = lXmlNode;
                            localCache.entries[pstrItemURL] = newEntry;
                        }
                        else
                        {
                            localCache.entries[pstrItemURL].GetListItemsXMLEntry = lXmlNode;
                            localCache.entries[pstrItemURL].listItemState = EntryState.Complete;
                        }

                    }
                    // The InternalURL column is added before SetHeaders renames it to "Internal
                    // URL". The row loop writes to that final name. If the reply had fewer than
                    // two tables, an empty table is used.
                    if (ldtListItems == null)
                        ldtListItems = new DataTable();
                    ldtListItems.Columns.Add(dcIntenalColumn);
                    // This must run before SetHeaders, because PopulateLookUpDictionary reads the
                    // ows_EncodedAbsUrl name that SetHeaders renames to URL.
                    PopulateLookUpDictionary(ldtListItems);
                    SetHeaders(ldtListItems);
                    
                }
                string norvevikURLroot = URLLookUpDictionary.GetNorvevikURL(pstrSiteURL);
                // The loop only runs when there are rows. In that case SetHeaders has renamed the
                // columns, so "URL" and "Internal URL" exist. A missing column throws and the
                // method returns null.
                if (ldtListItems != null && ldtListItems.Rows.Count > 0)
                {
                    DateTime tm1;
                    DateTime modified;
                    TimeZone local;
                    DateTime localmodified;
                    tm1 = DateTime.Now;
                    local = TimeZone.CurrentTimeZone;
                    localmodified = local.ToLocalTime(tm1);
                    foreach (DataRow dr in ldtListItems.Rows)
                    {
                        // "Internal URL" keeps the unescaped server URL. If unescaping throws, the
                        // raw text is kept instead.
                        strInternalURL = dr["URL"].ToString();
                        try
                        {
                            dr["Internal URL"] = Uri.UnescapeDataString(strInternalURL);
                        }catch
                        {
                            dr["Internal URL"] = strInternalURL;
                        }
                        
                        string replacementURLLocalTree;
                        //the below is to deal with default list and their internal names...

                        try
                        {
                            replacementURLLocalTree = Uri.UnescapeDataString(strInternalURL);
                        }
                        catch
                        {
                            replacementURLLocalTree = strInternalURL;
                        }

                        // The rewrite only happens when an internal name is known and appears in
                        // the unescaped URL.
                        if (mstrInternalDocLibName != String.Empty && replacementURLLocalTree.Contains(mstrInternalDocLibName))
                        {
                            {
                                // Replaces the internal list-name segment with the display library
                                // name so that the URL matches the local tree. The length used is
                                // that of the internal name.
                                string cleanPath = replacementURLLocalTree.Substring(replacementURLLocalTree.IndexOf(mstrInternalDocLibName),
                                    mstrInternalDocLibName.Length).TrimStart(new char[] { '/' });

                                string trailingSlash = cleanPath.TrimEnd(new char[] { '/' });
                                if (trailingSlash != String.Empty)
                                {
                                    replacementURLLocalTree = replacementURLLocalTree.Replace(trailingSlash, lstrDocLibraryName);
                                }
                            }
                        }

                       // The rewritten URL is escaped again, so "URL" holds escaped text while
                       // "Internal URL" holds unescaped text.
                       dr["URL"] = Uri.EscapeUriString(replacementURLLocalTree);

                        
                        #region Date Modify for Arb Cache
                        // ows_Modified is always converted. A missing or unparseable value throws,
                        // and the whole call returns null.
                        tm1 = Convert.ToDateTime(dr["ows_Modified"]);
                        localmodified = local.ToLocalTime(tm1);
                        // The pattern gives month, day, two-digit year, 12-hour time and AM/PM.
                        // The '/' in a .NET format means the culture's date separator, so dashes
                        // are changed back to '/' to give one form for every culture.
                        modifiedDateString = localmodified.ToString("M/d/yy h:mm tt");
                        modifiedDateString = modifiedDateString.Replace('-', '/');
                        dr["ows_Modified"] = modifiedDateString;
                        // ows_Created is converted only when its text is not the literal word
                        // "null".
                        if (dr["ows_Created"].ToString() != "null")
                        {
                            tm1 = Convert.ToDateTime(dr["ows_Created"]);
                            localmodified = local.ToLocalTime(tm1);
                            modifiedDateString = localmodified.ToString("M/d/yy h:mm tt");
                            modifiedDateString = modifiedDateString.Replace('-', '/');
                            dr["ows_Created"] = modifiedDateString;
                        }
                        #endregion
                    }
                }


                Helper.WriteToLogFile(pstrSiteURL + " GetListItems call END : " + DateTime.Now.ToString("M-d-yyyy hh:mm:ss.fff"), LoggingLevel.Info);
                MeTo = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetListItems difference : " + (MeTo - MeFrom).ToString(), LoggingLevel.Info);
            }
            catch (Exception e)
            {
                // Any failure shows the server error, logs it and returns null, so callers must
                // handle a null table.
                DisplayServerError(e);
                ldtListItems = null;
                Helper.WriteToLogFile(pstrSiteURL + " GetListItems call FAILURE : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Error);
                Helper.WriteToLogFile(e.Message, LoggingLevel.Error);
            }
            finally
            {
                // Only the live-query path creates ListWS, so a cache-served call has nothing to
                // dispose.
                if (ListWS != null)
                {
                    ListWS.Dispose();
                }
            }
            return ldtListItems;
        }

        /// <summary>
        /// Populates the lookup dictionary.
        /// </summary>
        /// <param name="table">The table.</param>
        private static void PopulateLookUpDictionary(DataTable table)
        {
            // A null table is ignored. Every caller can pass the result of a reply that lacked the
            // expected table.
            if (table != null)
            {
                bool urlExisted = false;
                if (table.Columns.Contains("Url"))
                {
                    urlExisted = true;
                }

                // All three ows_ columns must be present, otherwise nothing is recorded. Each row
                // registers its encoded URL, its norvevik URL and its parent URL.
                if (table.Columns.Contains("ows_norvevikURL") && table.Columns.Contains("ows_EncodedAbsUrl") && table.Columns.Contains("ows_parentURL"))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        URLLookUpDictionary.AddLookUpURLs(row["ows_EncodedAbsUrl"].ToString(), row["ows_norvevikURL"].ToString(), row["ows_parentURL"].ToString());
                        // Where the table has a Url column, each row's Url is replaced with the
                        // encoded absolute URL, so that later lookups use the same key form.
                        if (urlExisted)
                        {
                            row["Url"] = row["ows_EncodedAbsUrl"];
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Sets the headers.
        /// </summary>
        /// <param name="pdtListItems">The PDT list items.</param>
        private static void SetHeaders(DataTable pdtListItems)
        {
            try
            {
                // An empty table keeps its ows_ names. The row loop in GetListItems does not run
                // for an empty table, so it never needs the new names.
                if (pdtListItems != null && pdtListItems.Rows.Count > 0)
                {
                    // If a target name already exists in the table, renaming throws. The catch
                    // logs it, and the renames after that point are skipped.
                    if (pdtListItems.Columns["ows_ContentType"] != null)
                        pdtListItems.Columns["ows_ContentType"].ColumnName = " ";

                    if (pdtListItems.Columns["ows_EncodedAbsUrl"] != null)
                        pdtListItems.Columns["ows_EncodedAbsUrl"].ColumnName = "URL";

                    if (pdtListItems.Columns["ows_LinkFilename"] != null)
                        pdtListItems.Columns["ows_LinkFilename"].ColumnName = "Title";

                    if (pdtListItems.Columns["ows_File Size"] != null)
                        pdtListItems.Columns["ows_File Size"].ColumnName = "File_Size";

                    if (pdtListItems.Columns["InternalURL"] != null)
                        pdtListItems.Columns["InternalURL"].ColumnName = "Internal URL";
                }
            }
            catch (Exception exception)
            {
                Helper.WriteToLogFile(exception.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Sets the name of the internal list.
        /// </summary>
        /// <param name="pstrListName">The PSTR list name.</param>
        /// <param name="pstrLogin">The PSTR login.</param>
        /// <param name="pstrPassword">The PSTR password.</param>
        /// <param name="pstrDomain">The PSTR domain.</param>
        private static void SetInternalListName(string pstrSiteURL, string pstrListName, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            try
            {
                // The internal name is looked up only when the library name changes, and both
                // names are static fields. Calls for the same library reuse the earlier result,
                // and a call for another library changes what every later caller sees.
                if (mstrDocLibName != pstrListName)
                {
                    mstrDocLibName = pstrListName;
                    mstrInternalDocLibName = GetInternalListName(pstrSiteURL, pstrListName, pstrLogin, pstrPassword, pstrDomain);
                }
            }
            catch (Exception _exception)
            {
                Helper.WriteToLogFile(_exception.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Gets the folder path.
        /// </summary>
        /// <param name="pstrListName">Name of the PSTR list.</param>
        /// <param name="pstrFolderPath">The PSTR folder path.</param>
        /// <returns>
        /// </returns>
        private static string GetFolderPath(string pstrListName, string pstrFolderPath)
        {
            try
            {
                // Example: list "Docs", folder "Docs/Sub/a.doc" and internal name "DocLib". The
                // folder is lowercased to "docs/sub/a.doc", loses "docs" to give "/sub/a.doc", is
                // trimmed to "sub/a.doc", and becomes "DocLib/sub/a.doc". With no internal name,
                // the folder is returned unchanged.
                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrFolderPath = (pstrFolderPath.ToLower().Replace(pstrListName.ToLower(), string.Empty)).TrimStart(new char[] { '/' });
                    pstrFolderPath = mstrInternalDocLibName + '/' + pstrFolderPath;
                }

            }
            catch (Exception _exception)
            {
                Helper.WriteToLogFile(_exception.Message, LoggingLevel.Error);
            }
            return pstrFolderPath;
        }
        #endregion

        public static DataView GetDocLibrary(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataView docLibs = new DataView();
            XmlNode returnNode;
            SharePointConnector.WSLists.Lists webService = null;

                // The retry also turns on EnableDecompression. There is no outer handler, so a
                // second failure reaches the caller.
                try
                {
                    webService = GetListsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                    webService.Timeout = Int32.MaxValue;
                    webService.PreAuthenticate = true;
                    returnNode = webService.GetListCollection();
                }
                catch (Exception)
                {
                    webService.Timeout = Int32.MaxValue;
                    webService.PreAuthenticate = true;
                    webService.EnableDecompression = true;
                    returnNode = webService.GetListCollection();
                }
                
                // Table 0 holds one row per list in the site. Without it, the empty DataView
                // created above is returned.
                DataSet ldsChild = NodeReader(returnNode);
                if (ldsChild != null && ldsChild.Tables.Count > 0)
                {
                    DataTable docDT = ldsChild.Tables[0];
                    PopulateLookUpDictionary(docDT);
                    docLibs = (DataView)docDT.DefaultView;
                    // Only an existing cache entry for the site is refreshed and marked Complete.
                    // No entry is created here.
                    if (localCache.entries.ContainsKey(pstrSiteURL))
                    {
                        localCache.entries[pstrSiteURL].GetDocLibrariesXMLEntry = returnNode;
                        localCache.entries[pstrSiteURL].docLibState = EntryState.Complete;
                    }
                }
                
            return docLibs;
        }
        
        #endregion Public Methods
    }
}
