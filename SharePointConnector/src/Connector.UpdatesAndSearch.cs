/*
 * Collects recent document changes from SharePoint list change queries, runs document searches
 * against two query web services, parses list names and site URLs, and uploads local files through
 * the Copy service. GetUpdatesNew walks the favorite entries, builds a CAML query and options per
 * entry, calls GetListItemChangesSinceToken and reshapes each returned row into display columns
 * merged into one table. Search and Search_new fall back to SP10Search whenever they throw, and
 * all three build placeholder rows when nothing is found. State shared across calls lives in
 * static fields such as allUpdatesToken, mstrInternalDocLibName, firstTimeLaunch and
 * mblnIsOkClick. Most web service calls are tried twice, and the second failure reaches the
 * method's outer catch.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;
using System.Data;
using System.Text;
using System.Net;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using SharePointConnector.WSSearch;
using SharePointConnector.WSLists;
using SharePointConnector.WSCopy;
using SharePointConnector.WSVersions;
using SharePointConnector.WSWebs;
using SharePointConnector.WSSP10Search;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Utility;


namespace SharePointConnector
{
    public partial class Connector
    {

        /// <summary>
        /// Returns one merged table of changed items for every favorite entry, with extra columns
        /// for site, favorite, change token, follow flags and a typed ModifiedDate. When isFiltered
        /// is false the caller's list is extended in place and stored tokens are honoured. Any
        /// exception is logged and the rows merged so far are returned, so a failure on one
        /// favorite drops that favorite and all later ones.
        /// </summary>
        public static DataTable GetUpdatesNew(List<FavoriteUpdateTabData> lstFavoriteUpdateTabData,bool isFiltered = false)
        {            
            string strDocLibName = string.Empty;
            string strFavoriteNorvevikURL = string.Empty;
            string strViewFields = string.Empty;
            string strsubString = string.Empty;
            string strQuery = string.Empty;
            string strQueryOptions = string.Empty;
            string strSTRFileURL = string.Empty;            
            string strSiteURL = string.Empty;
            string strURL = string.Empty;
            string listName = string.Empty;
            DataSet lobjds = null;
            DataTable lobjdt = null;
            DataTable dtUpdatesAll = new DataTable();
            DateTime dtStart, dtEnd;
            XmlNode lobjXMLNode;
            string strEditor = string.Empty;
            string strToken = string.Empty;
            string lstrUserName = string.Empty;
            string lstrPassword = string.Empty;
            string lstrDomain = string.Empty;
            string strTempToken = string.Empty;
            string strFavoriteURL = string.Empty;
            bool? lblnFollowProjDoc = null;
            bool? lblnFollowSubFolder = null;
            string subSiteURL = string.Empty;
            Lists lwsLists = null;

            try
            {
                dtStart = DateTime.Now;
                CreateNode("ViewFields", strViewFields);
                CreateNode("Contains", strsubString);
                // Only the Query and QueryOptions nodes are kept; both are reused and overwritten
                // for each favorite in the loop below.
                XmlNode lobjXMLQuery = CreateNode("Query", strQuery);
                XmlNode lobjXMLQueryOptions = CreateNode("QueryOptions", strQueryOptions);

                lobjXMLQuery.InnerXml = "";
                string lstrCondition = string.Empty;                
                // Base URLs already queried in this call, so each base URL from the lookup
                // dictionary is queried only once.
                List<string> site = new List<string>();
                SharePointSites lobjSharePointSites = new SharePointSites();
                SiteFavorites lobjSiteFavorites = new SiteFavorites();
                List<Site> lstSites = lobjSharePointSites.SiteDetails();

                // Unfiltered runs also cover configured sites that have a lookup URL but no saved
                // favorite, by adding an entry that carries only the site URL and credentials.
                if (!isFiltered)
                {
                    foreach (Site lobjSite in lstSites)
                    {
                        string lstrNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(lobjSite.URL);
                        if (lstrNorvevikURL != string.Empty)
                        {
                            List<string> lstFavoriteURLs = new List<string>();
                            lstFavoriteURLs.Add(lobjSite.URL);
                            lstFavoriteURLs = lobjSiteFavorites.GetFavoriteDetailsByFavoriteURL(lstFavoriteURLs);
                            if (lstFavoriteURLs.Count == 0)
                            {
                                FavoriteUpdateTabData lobjUpdateTabData = new FavoriteUpdateTabData();
                                lobjUpdateTabData.SiteURL = lobjSite.URL;
                                lobjUpdateTabData.SiteUserId = lobjSite.UserID;
                                lobjUpdateTabData.SitePassword = lobjSite.Password;
                                lobjUpdateTabData.SiteDomain = lobjSite.Domain;
                                // This adds to the list passed in by the caller, so the caller
                                // sees the extra entries after the call returns.
                                lstFavoriteUpdateTabData.Add(lobjUpdateTabData);
                            }
                        }
                    }
                }

                foreach (var row in lstFavoriteUpdateTabData)
                {
                    // Cleared for each entry so that a token from an earlier favorite never
                    // carries into the next query.
                    strToken = string.Empty;

                    if (!isFiltered)
                    {
                        string url = Utility.URLLookUpDictionary.GetNorvevikURL(row.SiteURL);
                        if (url != string.Empty)
                        {
                            url = Helper.GetBaseURL(url);
                            // Later entries whose site maps to the same base URL are skipped
                            // entirely.
                            if (site.Contains(url))
                                continue;
                            site.Add(url);
                        }
                    }                   
                    strFavoriteURL = row.FavoriteURL + "/" + row.FolderName;                    
                    lstrUserName = row.SiteUserId;
                    lstrPassword = row.SitePassword;
                    lstrDomain = row.SiteDomain;                                        

                    // Filtered runs never use the stored token, so they always ask for changes
                    // with no token.
                    if (!isFiltered && row.Token != null)
                    {
                        strToken = row.Token;
                    }

                    lblnFollowProjDoc = row.FollowProjDoc;
                    lblnFollowSubFolder = row.FollowSubFolder;
                    strSiteURL = row.SiteURL;
                    subSiteURL = row.SubSiteURL;
                    strURL = strFavoriteURL;
                    strURL = strURL.ToLower();
                    // A non-empty sub-site URL replaces the site URL for the service client, the
                    // list lookup and the rebuilt file URLs below.
                    if (subSiteURL != null && subSiteURL != string.Empty)
                    {
                        strSiteURL = subSiteURL;
                    }
                    lwsLists = GetListsServiceClient(strSiteURL, lstrUserName, lstrPassword, lstrDomain);                    
                    // GetListNameFromURL returns the library name and, through the out parameter,
                    // the folder path that feeds the FileRef filter and the Folder option.
                    strDocLibName = GetListNameFromURL(strSiteURL, strURL, out strSTRFileURL);
                    // This runs before mstrInternalDocLibName is read below, and that static field
                    // is shared by every call in the class.
                    SetInternalListName(strSiteURL, strDocLibName, lstrUserName, lstrPassword, lstrDomain);                    
                    strSTRFileURL = strSTRFileURL.TrimEnd('/');
                    if (mstrInternalDocLibName != string.Empty)
                    {
                        // The whole path is lowered, and the display library name is swapped for
                        // the internal name.
                        strSTRFileURL = strSTRFileURL.ToLower().Replace(strDocLibName.ToLower(), mstrInternalDocLibName.ToLower());
                    }

                    // A favorite with a lookup URL takes its token from the shared allUpdatesToken
                    // instead of the entry, and only when that token is non-empty and the run is
                    // unfiltered.
                    strFavoriteNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(strURL);
                    if (strFavoriteNorvevikURL != string.Empty)
                    {
                        GetListNameFromURL(strSiteURL, strFavoriteNorvevikURL, out strSTRFileURL);
                        if (allUpdatesToken == string.Empty)
                        {
                            strToken = string.Empty;
                        }
                        else if(!isFiltered)
                        {
                            strToken = allUpdatesToken;
                        }
                    }

                    // Unmapped or filtered entries filter on the folder path; a mapped unfiltered
                    // entry gets an empty Contains value.
                    if (strFavoriteNorvevikURL == string.Empty || isFiltered)
                        lstrCondition = lstrCondition + "<Contains><FieldRef Name='FileRef'/><Value Type='Note'>" + strSTRFileURL + "</Value></Contains>";
                    else
                        lstrCondition = lstrCondition + "<Contains><FieldRef Name='FileRef'/><Value Type='Note'>" + string.Empty + "</Value></Contains>";

                    string lstrWhere = lstrCondition;
                    // Reset so conditions never pile up across loop passes; only the current
                    // entry's clause reaches the query.
                    lstrCondition = string.Empty;
                    // Only unmapped favorites send a Where clause; for mapped favorites the query
                    // is emptied even when filtered.
                    if (lstrWhere != string.Empty && strFavoriteNorvevikURL == string.Empty)
                    {
                        lstrWhere = "<Where>" + lstrWhere + "</Where>";
                        lobjXMLQuery.InnerXml = lstrWhere;
                    }
                    else
                    {
                        lobjXMLQuery.InnerXml = string.Empty;
                    }

                    if (strFavoriteNorvevikURL == string.Empty || isFiltered)
                    {
                        // RecursiveAll returns items in every subfolder of the folder; None limits
                        // results to the folder itself.
                        if (lblnFollowSubFolder == true)
                            lobjXMLQueryOptions.InnerXml = "<Folder>" + strSTRFileURL + "</Folder><ViewAttributes Scope='RecursiveAll'/>";
                        else
                            lobjXMLQueryOptions.InnerXml = "<Folder>" + strSTRFileURL + "</Folder><ViewAttributes Scope='None'/>";
                        lobjXMLQueryOptions.InnerXml += "<DateInUtc> True </DateInUtc>";
                    }
                    else
                    {
                        // Mapped unfiltered entries query with an empty list name and no Folder or
                        // Where restriction.
                        strDocLibName = string.Empty;
                        lobjXMLQueryOptions.InnerXml = "<DateInUtc> True </DateInUtc>";
                    }

                    // Both branches send a row limit of 100 and retry the same call once after any
                    // exception; a second failure goes to the outer catch.
                    if (strToken.Length > 0)
                    {
                        try
                        {
                            lwsLists.Timeout = int.MaxValue;
                            lwsLists.PreAuthenticate = true;
                            lobjXMLNode = lwsLists.GetListItemChangesSinceToken(strDocLibName, null, lobjXMLQuery, null, "100", lobjXMLQueryOptions, strToken, null);
                        }
                        catch
                        {
                            lwsLists.Timeout = int.MaxValue;
                            lwsLists.PreAuthenticate = true;
                            lobjXMLNode = lwsLists.GetListItemChangesSinceToken(strDocLibName, null, lobjXMLQuery, null, "100", lobjXMLQueryOptions, strToken, null);
                        }
                    }
                    else
                    {
                        try
                        {
                            lwsLists.Timeout = int.MaxValue;
                            lwsLists.PreAuthenticate = true;
                            lobjXMLNode = lwsLists.GetListItemChangesSinceToken(strDocLibName, null, lobjXMLQuery, null, "100", lobjXMLQueryOptions, null, null);
                        }
                        catch
                        {
                            lwsLists.Timeout = int.MaxValue;
                            lwsLists.PreAuthenticate = true;
                            lobjXMLNode = lwsLists.GetListItemChangesSinceToken(strDocLibName, null, lobjXMLQuery, null, "100", lobjXMLQueryOptions, null, null);
                        }
                    }

                    // The code expects the change token attribute on the second child node and the
                    // row data on the fourth child node of the response.
                    if (lobjXMLNode.ChildNodes[1].Attributes != null)
                    {
                        strTempToken = lobjXMLNode.ChildNodes[1].Attributes["LastChangeToken"].Value;
                        XmlNode lobjXNode = lobjXMLNode.ChildNodes[3];
                        lobjds = NodeReader(lobjXNode);
                        DataTable lobjdt1 = lobjds.Tables["row"];
                        lobjdt = new DataTable();
                        if (lobjdt1 != null)
                        {
                            // A copy is used for the output so that the new columns and edited
                            // values below don't touch the table handed to
                            // PopulateLookUpDictionary.
                            lobjdt = lobjdt1.Copy();
                            PopulateLookUpDictionary(lobjdt1);
                        }
                        else
                        {
                            lobjdt = null;
                        }
                    }

                    if (lobjdt != null && lobjdt.Rows.Count > 0)
                    {
                        // The seven extra columns are added to the copy only, and they appear in
                        // the merged result.
                        DataColumn dcSiteURL = new DataColumn();
                        dcSiteURL.DataType = System.Type.GetType("System.String");
                        dcSiteURL.ColumnName = "SiteURL";
                        lobjdt.Columns.Add(dcSiteURL);

                        DataColumn dcFav = new DataColumn();
                        dcFav.DataType = System.Type.GetType("System.String");
                        dcFav.ColumnName = "Favorite";
                        lobjdt.Columns.Add(dcFav);

                        DataColumn dcFavURL = new DataColumn();
                        dcFavURL.DataType = System.Type.GetType("System.String");
                        dcFavURL.ColumnName = "Favorite URL";
                        lobjdt.Columns.Add(dcFavURL);

                        DataColumn dcToken = new DataColumn();
                        dcToken.DataType = System.Type.GetType("System.String");
                        dcToken.ColumnName = "LastUpdatedToken";
                        lobjdt.Columns.Add(dcToken);

                        DataColumn dcFollowUpdate = new DataColumn();
                        dcFollowUpdate.DataType = System.Type.GetType("System.String");
                        dcFollowUpdate.ColumnName = "FollowUpdate";
                        lobjdt.Columns.Add(dcFollowUpdate);

                        DataColumn dcFollowSubFolder = new DataColumn();
                        dcFollowSubFolder.DataType = System.Type.GetType("System.String");
                        dcFollowSubFolder.ColumnName = "FollowSubFolder";
                        lobjdt.Columns.Add(dcFollowSubFolder);

                        DataColumn dcmodifiedDate = new DataColumn();
                        dcmodifiedDate.DataType = System.Type.GetType("System.DateTime");
                        dcmodifiedDate.ColumnName = "ModifiedDate";
                        lobjdt.Columns.Add(dcmodifiedDate);

                        // These first values are placeholders; dt and localTime are overwritten
                        // for every row below.
                        DateTime dt = System.DateTime.Now;
                        TimeZone zone = TimeZone.CurrentTimeZone;
                        DateTime localTime = zone.ToLocalTime(dt);

                        foreach (DataRow lobjdr in lobjdt.Rows)
                        {
                            strSTRFileURL = lobjdr["ows_FileRef"].ToString();
                            if (!lobjdr.Table.Columns.Contains("ows_EncodedAbsUrl"))
                            {
                                strSTRFileURL = strSTRFileURL.Replace(strSTRFileURL.Substring(0, strSTRFileURL.IndexOf("#") + 1), string.Empty);
                                Uri lobjFavUri = new Uri(strSiteURL);                                
                                // If the internal name is empty, IndexOf returns 0, the prefix is
                                // empty and nothing is removed.
                                int index = strSTRFileURL.ToLower().IndexOf(mstrInternalDocLibName.ToLower());
                                string subStr = strSTRFileURL.Substring(0, index);
                                if (subStr != string.Empty)
                                {
                                    strSTRFileURL = strSTRFileURL.Replace(subStr, string.Empty);
                                }
                                strSTRFileURL = (strSiteURL.TrimEnd('/')) + "/" + strSTRFileURL;

                                if (mstrInternalDocLibName != string.Empty)
                                {
                                    // This takes the library name as it is cased inside the URL so
                                    // that the case-sensitive Replace below finds it and puts the
                                    // display name strDocLibName in its place.
                                    string subStr1 = strSTRFileURL.Substring(strSTRFileURL.IndexOf(mstrInternalDocLibName, StringComparison.OrdinalIgnoreCase), mstrInternalDocLibName.Length);
                                    string subStr2 = subStr1.TrimStart('/');
                                    listName = subStr2.TrimEnd('/');
                                    strSTRFileURL = strSTRFileURL.Replace(listName, strDocLibName);
                                }
                            }
                            else
                            {
                                // With an absolute URL column the encoded absolute URL is used as
                                // is, and Login is cleared when it equals Editor.
                                strSTRFileURL = lobjdr["ows_EncodedAbsUrl"].ToString();
                                if (lobjdr["ows_Editor"].ToString() == lobjdr["ows_Login"].ToString())
                                    lobjdr["ows_Login"] = String.Empty;
                            }
                            lobjdr["ows_FileRef"] = strSTRFileURL;

                            // Editor values look like "7;#Name,#more": text after the first '#' is
                            // kept and cut at the first comma, giving "Name".
                            strEditor = lobjdr["ows_Editor"].ToString().Substring(lobjdr["ows_Editor"].ToString().IndexOf("#") + 1);
                            if (strEditor.Contains(","))
                                strEditor = strEditor.ToString().Substring(0, strEditor.ToString().IndexOf(","));

                            lobjdr["ows_Editor"] = strEditor;

                            // ModifiedDate keeps the sortable DateTime, while ows_Modified is
                            // turned into display text.
                            lobjdr["ModifiedDate"] = Convert.ToDateTime(lobjdr["ows_Modified"]);
                            dt = Convert.ToDateTime(lobjdr["ows_Modified"]);
                            localTime = zone.ToLocalTime(dt);                            
                            // The local time is written as in "3/4/21 2:05 PM"; dashes are swapped
                            // for slashes because some cultures use '-' as the date separator.
                            string strmodifiedDate = localTime.ToString("M/d/yy h:mm tt");
                            lobjdr["ows_Modified"] = strmodifiedDate.Replace('-', '/');                            

                            // Removes the "id;#" style prefix so only the value after the first
                            // '#' remains.
                            lobjdr["ows_FSObjType"] = lobjdr["ows_FSObjType"].ToString().Replace(lobjdr["ows_FSObjType"].ToString().Substring(0, lobjdr["ows_FSObjType"].ToString().IndexOf("#") + 1), string.Empty);
                            if (lobjdr.Table.Columns.Contains("ows_EncodedAbsUrl"))
                            {
                                string URL = lobjdr["ows_EncodedAbsUrl"].ToString();
                                URL = URL.Substring(0, URL.LastIndexOf("/"));                                
                                
                                lobjdr["Favorite URL"] = URL;
                                foreach (var siteItem in lstSites)
                                {
                                    if (URL.Contains(siteItem.URL))
                                    {
                                        URL = URL.Replace(siteItem.URL, siteItem.Name);
                                        break;
                                    }
                                }
                                URL = URL.Replace("/", " > ");
                                lobjdr["Favorite"] = URL;
                            }
                            else
                            {
                                // Rows that came from FileRef take the favorite's own URL and
                                // name.
                                lobjdr["Favorite URL"] = strFavoriteURL;
                                lobjdr["Favorite"] = row.FavoriteName;                             
                            }
                            // The shared token advances only for mapped favorites in unfiltered
                            // runs, and only when the query returned rows, so the next unfiltered
                            // call asks only for later changes.
                            if (!isFiltered && strFavoriteNorvevikURL != string.Empty)
                            {
                                allUpdatesToken = strTempToken;
                            }

                            lobjdr["LastUpdatedToken"] = strTempToken;
                            lobjdr["SiteURL"] = strSiteURL;
                            lobjdr["FollowUpdate"] = lblnFollowProjDoc;
                            lobjdr["FollowSubFolder"] = lblnFollowSubFolder;

                        }
                        // Merge adds the seven extra columns to the combined table when the first
                        // favorite's rows arrive; later favorites merge into that schema.
                        dtUpdatesAll.Merge(lobjdt);
                    }
                }
                // Cleared after the first run through the loop, and not cleared when an exception
                // skips this point.
                if (firstTimeLaunch)
                {
                    firstTimeLaunch = false;
                }               
                // strSiteURL is whatever the last processed entry set, so the log line names only
                // that site.
                Helper.WriteToLogFile(strSiteURL + " GetUpdates END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);

                dtEnd = DateTime.Now;
                Helper.WriteToLogFile(strSiteURL + " GetUpdates difference : " + (dtEnd - dtStart).ToString(), LoggingLevel.Debug);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return dtUpdatesAll;            
        }

        #region GET LIST NAME
        public static string GetListName(string pstrSiteURL, string pstrFileURL)
        {
            string strListName = string.Empty;
            string lstrFileURL = string.Empty;
            string listSeperator = "/";
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetListName call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                DateTime startWatch = DateTime.Now;
                if (pstrFileURL.Length > 0 && pstrFileURL.Contains(listSeperator))
                {
                    lstrFileURL = pstrFileURL;
                    lstrFileURL = lstrFileURL.ToLower();
                    pstrSiteURL = pstrSiteURL.ToLower();
                    // Both URLs are lowered before the site part is removed, so the match ignores
                    // case and the result is always lowercase.
                    lstrFileURL = lstrFileURL.ToLower().Replace(pstrSiteURL.ToLower(), string.Empty);
                    // Drops the '/' left after the site URL; if nothing is left, Remove throws and
                    // the catch returns an empty name.
                    lstrFileURL = lstrFileURL.Remove(0, 1);
                    if (lstrFileURL.Contains("/"))
                    {
                        strListName = lstrFileURL.Substring(0, lstrFileURL.IndexOf(listSeperator));
                    }
                    else
                    {
                        strListName = lstrFileURL;
                    }
                    // Only %20 is decoded; other percent escapes stay in the name.
                    strListName = strListName.Replace("%20", " ");
                }
                Helper.WriteToLogFile(pstrSiteURL + " GetListName END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                DateTime endWatch = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetListName difference : " + (endWatch - startWatch).ToString(), LoggingLevel.Debug);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return strListName;
        }
        #endregion
    
        /// <summary>
        /// Runs an MSSQLFT full-text query limited to the 'All Sites' scope, the given site and
        /// document library items, and returns the first result table. An empty result gets one
        /// message row in TITLE. Any exception is logged and the result of SP10Search is returned
        /// instead.
        /// </summary>
        public static DataTable Search(string pstrSiteURL, string pstrSearch, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataSet dsSearch = new System.Data.DataSet();
            DataTable dtSearch = new DataTable();
            string strQuery = string.Empty;
            DateTime dtStart, dtEnd;
            WSSearch.QueryService queryService = null;
            StringBuilder lstrxmlQuery = null;            

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " Search call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtStart = DateTime.Now;
                lstrxmlQuery = new StringBuilder();               
                queryService = GetSearchServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                // Spaces become %20 before the term goes into CONTAINS, and single quotes are
                // doubled so the term stays inside its quoted literal.
                pstrSearch = pstrSearch.Replace(" ", "%20");
                strQuery = "Select Rank,Title,FileName,Author,Size,Path,Write,SiteName,FileExtension,IsDocument,Url FROM Scope() WHERE \"scope\"='All Sites' AND \"site\"='" + pstrSiteURL + "' AND CONTAINS('" + pstrSearch.Replace("'", "''") + "')  AND ContentClass='STS_ListItem_DocumentLibrary' ORDER BY Rank DESC";
                // BuildQueryString escapes the whole query text for XML, so the quotes and angle
                // brackets in it survive inside the query packet.
                lstrxmlQuery = BuildQueryString(strQuery);

                dsSearch = null;
                dsSearch = new System.Data.DataSet();
                try
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    // One retry after any exception; a second failure goes to the catch that falls
                    // back to SP10Search.
                    dsSearch = queryService.QueryEx(lstrxmlQuery.ToString());
                }
                catch
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    dsSearch = queryService.QueryEx(lstrxmlQuery.ToString());
                }
                dtSearch = new DataTable();
                dtSearch = dsSearch.Tables[0];

                Helper.WriteToLogFile(pstrSiteURL + " Search END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtEnd = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " Search difference : " + (dtEnd - dtStart).ToString(), LoggingLevel.Debug);

                if (dtSearch != null && dtSearch.Rows.Count == 0)
                {
                    DataRow row = dtSearch.NewRow();
                    string lstrNoResultsMessage = null;
                    string lstrSiteNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrSiteURL);
                    // The message depends on whether the site has an entry in the lookup
                    // dictionary.
                    if (lstrSiteNorvevikURL != string.Empty)
                    {
                        lstrNoResultsMessage = "No search results found for the keyword entered.";
                    }
                    else
                    {
                        lstrNoResultsMessage = string.Format("No results. Please ensure {0} Indexing is turned on and has been run recently.", "SharePoint");
                    }
                    row["TITLE"] = lstrNoResultsMessage;
                    dtSearch.Rows.Add(row);
                }
                

                // In DataTable expressions '?' is a literal, so this selects rows whose
                // FileExtension starts with "ASPX?ID=" and removes them, which keeps page links
                // out of the results.
                DataRow[] rows = dtSearch.Select("FileExtension LIKE 'ASPX?ID=%'");
                foreach (DataRow dr in rows)
                {
                    dtSearch.Rows.Remove(dr);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                // If pstrSearch was already reassigned above, the fallback receives the term with
                // spaces as %20.
                dtSearch = SP10Search(pstrSiteURL, pstrSearch, pstrLogin, pstrPassword, pstrDomain);
            }            
            return dtSearch;
        }

        /// <summary>
        /// Runs a keyword query for documents and returns up to 250 hits. Terms from the first
        /// table are passed to PopulateLookUpDictionary. It uses the same empty-result message and
        /// the same SP10Search fallback as Search.
        /// </summary>
        public static DataTable Search_new(string pstrSiteURL, string pstrSearch, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataSet dsSearch = new System.Data.DataSet();
            DataTable dtSearch = new DataTable();
            string strQuery = string.Empty;
            DateTime dtStart, dtEnd;
            WSSearch.QueryService queryService = null;
            StringBuilder lstrxmlQuery = null;           

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " Search call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtStart = DateTime.Now;
                lstrxmlQuery = new StringBuilder();
                queryService = GetSearchServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
            

                pstrSearch = pstrSearch.Replace(" ", "%20");
                strQuery = pstrSearch;
                // The term is XML-escaped, followed by '*' for prefix matching and the
                // IsDocument:1 restriction; for "report" the query text is "report* IsDocument:1".
                string query = "<QueryPacket><Query><Context><QueryText type='STRING'>" + SecurityElement.Escape(strQuery) + "* IsDocument:1</QueryText></Context><EnableStemming>false</EnableStemming><Range><Count>250</Count></Range></Query></QueryPacket>";
                
                dsSearch = null;
                dsSearch = new System.Data.DataSet();
                try
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    dsSearch = queryService.QueryEx(query);
                }
                catch
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    dsSearch = queryService.QueryEx(query);
                }
                dtSearch = new DataTable();

                if (dsSearch != null && dsSearch.Tables.Count >= 1)
                {
                    dtSearch = dsSearch.Tables[0];
                    PopulateLookUpDictionary(dtSearch);
                }
                else
                {
                    // With no table in the response, a two-column table is built so that the
                    // message row and the IsDocument filter below still work.
                    DataColumn newColumn = new DataColumn("Title");
                    dtSearch.Columns.Add(newColumn);
					newColumn = new DataColumn("IsDocument");
                    dtSearch.Columns.Add(newColumn);
                }

                Helper.WriteToLogFile(pstrSiteURL + " Search END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtEnd = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " Search difference : " + (dtEnd - dtStart).ToString(), LoggingLevel.Debug);

                if (dtSearch != null && dtSearch.Rows.Count == 0)
                {
                    DataRow lobjdr = dtSearch.NewRow();
                    string lstrNoResultsMessage = null;
                    string lstrSiteNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrSiteURL);
                    if (lstrSiteNorvevikURL != string.Empty)
                    {
                        lstrNoResultsMessage = "No search results found for the keyword entered.";
                    }
                    else
                    {
                        lstrNoResultsMessage = string.Format("No results. Please ensure {0} Indexing is turned on and has been run recently.", "SharePoint");
                    }
                    // The row indexer falls back to a case-insensitive match, so "TITLE" fills the
                    // Title column of the table built above.
                    lobjdr["TITLE"] = lstrNoResultsMessage;
                    dtSearch.Rows.Add(lobjdr);
                }                
                
                // Rows with a null IsDocument, such as the message row, don't match "IsDocument =
                // False" and are kept.
                DataRow[] rows = dtSearch.Select("IsDocument = False");
                foreach (DataRow dr in rows)
                {
                    dtSearch.Rows.Remove(dr);
                }
            }
            catch (Exception ex)
            {                
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                dtSearch = SP10Search(pstrSiteURL, pstrSearch, pstrLogin, pstrPassword, pstrDomain);
            }
            return dtSearch;
        }

        /// <summary>
        /// Fallback search through the second query service, with the same MSSQLFT query minus the
        /// scope condition. It always returns a table: on any exception it logs and returns a new
        /// table holding only the message row.
        /// </summary>
        public static DataTable SP10Search(string pstrSiteURL, string pstrSearch, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataSet dsSearch = new System.Data.DataSet();
            DataTable dtSearch;
            string strQuery = string.Empty;
            DateTime dtStart, dtEnd;
            WSSP10Search.QueryService queryService = null;
            StringBuilder lstrxmlQuery;            
            DataRow[] rows;            

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " Search call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtStart = DateTime.Now;
                lstrxmlQuery = new StringBuilder();

                queryService = GetSP10SearchServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                pstrSearch = pstrSearch.Replace(" ", "%20");
                // The term is encoded as in Search, and the text ends with "--".
                strQuery = "Select Rank,Title,FileName,Author,Size,Path,Write,SiteName,FileExtension,IsDocument,Url FROM Scope() WHERE site = '" + pstrSiteURL + "' AND CONTAINS('" + pstrSearch.Replace("'", "''") + "')  AND ContentClass='STS_ListItem_DocumentLibrary' ORDER BY Rank DESC --";
                lstrxmlQuery = BuildQueryString(strQuery);

                dsSearch = null;
                dsSearch = new System.Data.DataSet();
                try
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    dsSearch = queryService.QueryEx(lstrxmlQuery.ToString());
                }
                catch
                {
                    queryService.Timeout = int.MaxValue;
                    queryService.PreAuthenticate = true;
                    dsSearch = queryService.QueryEx(lstrxmlQuery.ToString());
                }
                dtSearch = new DataTable();                
                dtSearch = dsSearch.Tables[0];
                                
                Helper.WriteToLogFile(pstrSiteURL + " Search END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtEnd = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " Search difference : " + (dtEnd - dtStart).ToString(), LoggingLevel.Debug);                

                if (dtSearch != null && dtSearch.Rows.Count == 0)
                {
                    DataRow row = dtSearch.NewRow();
                    row["TITLE"] = string.Format("No results. Please ensure {0} Indexing is turned on and has been run recently.", "SharePoint");
                    dtSearch.Rows.Add(row);
                }

                // Removes rows whose FileExtension starts with "ASPX?ID=", the same filter as in
                // Search.
                rows = dtSearch.Select("FileExtension LIKE 'ASPX?ID=%'");
                foreach (DataRow dr in rows)
                {
                    dtSearch.Rows.Remove(dr);
                }
            }
            catch (Exception ex)
            {
                dtSearch = null;
                if (dtSearch == null)
                {
                    dtSearch = new DataTable();
                    // The built table has both TITLE and Title columns; the row indexer takes the
                    // exact-case match, so the message lands in TITLE.
                    AddNewColumn(dtSearch);

                    DataRow drw = dtSearch.NewRow();
                    drw["TITLE"] = string.Format("No results. Please ensure {0} Indexing is turned on and has been run recently.", "SharePoint");
                    dtSearch.Rows.Add(drw);
                }
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return dtSearch;
        }

        /// <summary>
        /// Adds seven columns to the table; with no DataType given, each one holds strings.
        /// </summary>
        private static void AddNewColumn(DataTable pdtQueryResult)
        {
            DataColumn dcFileSize = new DataColumn("File_Size");
            pdtQueryResult.Columns.Add(dcFileSize);

            DataColumn dcType = new DataColumn("Type");
            pdtQueryResult.Columns.Add(dcType);

            DataColumn dcTitleUpper = new DataColumn("TITLE");
            pdtQueryResult.Columns.Add(dcTitleUpper);

            DataColumn dcTitle = new DataColumn("Title");
            pdtQueryResult.Columns.Add(dcTitle);

            DataColumn dcModified = new DataColumn("Modified");
            pdtQueryResult.Columns.Add(dcModified);

            DataColumn dcModifiedBy = new DataColumn("Modified By");
            pdtQueryResult.Columns.Add(dcModifiedBy);

            DataColumn dcURL = new DataColumn("URL");
            pdtQueryResult.Columns.Add(dcURL);
        }

        /// <summary>
        /// Wraps the query text in a QueryPacket for QueryEx, asking for up to 5000 document
        /// results with stemming and implicit AND off and duplicate trimming on.
        /// </summary>
        private static StringBuilder BuildQueryString(string pstrQuery)
        {
            StringBuilder lstrxmlQuery = null;

            try
            {
                lstrxmlQuery = new StringBuilder();

                lstrxmlQuery.Append("<QueryPacket Revision='1000'>");
                lstrxmlQuery.Append("<Query>");
                lstrxmlQuery.Append("<DateInUtc> True </DateInUtc>");
                lstrxmlQuery.Append("<Context>");
                // SecurityElement.Escape turns characters such as <, >, & and quotes into XML
                // entities, so the SQL-like text can't break the packet.
                lstrxmlQuery.Append("<QueryText language='en-US' type='MSSQLFT'>" + SecurityElement.Escape(pstrQuery) + "</QueryText>");
                lstrxmlQuery.Append("</Context>");
                lstrxmlQuery.Append("<Range><Count>5000</Count></Range>");
                lstrxmlQuery.Append("</Query>");
                lstrxmlQuery.Append("<SupportedFormats Format='urn:Microsoft.Search.Response.Document.Document' />");
                lstrxmlQuery.Append("<ResultProvider>SharepointSearch</ResultProvider>");
                lstrxmlQuery.Append("<EnableStemming>false</EnableStemming>");
                lstrxmlQuery.Append("<EnableSpellCheck>Suggest</EnableSpellCheck>");
                lstrxmlQuery.Append("<IncludeSpecialTermsResults>false</IncludeSpecialTermsResults>");
                lstrxmlQuery.Append("<IncludeRelevantResults>true</IncludeRelevantResults>");
                lstrxmlQuery.Append("<ImplicitAndBehavior>false</ImplicitAndBehavior>");
                lstrxmlQuery.Append("<TrimDuplicates>true</TrimDuplicates>");
                // Only these eight properties are named for the response, while the SELECT list
                // asks for others.
                lstrxmlQuery.Append("<Properties>");
                lstrxmlQuery.Append("<Property name='Rank'/>");
                lstrxmlQuery.Append("<Property name='Title'/>");
                lstrxmlQuery.Append("<Property name='Author'/>");
                lstrxmlQuery.Append("<Property name='Size'/>");
                lstrxmlQuery.Append("<Property name='Path'/>");
                lstrxmlQuery.Append("<Property name='Write'/>");
                lstrxmlQuery.Append("<Property name='HitHighlightedSummary'/>");
                lstrxmlQuery.Append("<Property name='HitHighlightedProperties'/>");
                lstrxmlQuery.Append("</Properties>");
                lstrxmlQuery.Append("</QueryPacket>");
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return lstrxmlQuery;
        }

        /// <summary>
        /// Asks the Webs service which site URL contains the given URL, and retries once on
        /// failure. It returns empty on a second failure and then also clears mblnIsOkClick.
        /// </summary>
        public static string GetSiteURL(string pstrURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            string lstrSiteURL = string.Empty;            
            DateTime dtStart, dtEnd;
            Webs wsWebs = null;
            try
            {
                Helper.WriteToLogFile(pstrURL + " GetSiteURL call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtStart = DateTime.Now;
                wsWebs = GetWebsServiceClient(pstrURL, pstrLogin, pstrPassword, pstrDomain, null);
                pstrURL = pstrURL.TrimEnd(new char[] { '/' }) + "/";
                try
                {
                    wsWebs.Timeout = int.MaxValue;
                    wsWebs.PreAuthenticate = true;
                    lstrSiteURL = wsWebs.WebUrlFromPageUrl(pstrURL);
                }
                catch (Exception)
                {
                    wsWebs.Timeout = int.MaxValue;
                    wsWebs.PreAuthenticate = true;
                    lstrSiteURL = wsWebs.WebUrlFromPageUrl(pstrURL);
                }                                

                Helper.WriteToLogFile(pstrURL + " GetSiteURL call END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Debug);
                dtEnd = DateTime.Now;
                Helper.WriteToLogFile(pstrURL + " Search difference : " + (dtEnd - dtStart).ToString(), LoggingLevel.Debug);
            }
            catch (Exception)
            {
                if (mblnIsOkClick)
                {
                    mblnIsOkClick = false;
                }
            }
            return lstrSiteURL;
        }

        private static void setCertificateValidationCallback()
        {
            // Adds a handler that accepts a server certificate only when no SSL policy errors were
            // found. Because of +=, each call adds another handler instead of replacing the
            // earlier one.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };
        }

        /// <summary>
        /// Returns false when the file read or both copy attempts throw, or when the service reports
        /// an error for the item. norvevikURL is filled
        /// only by a successful first attempt, so a successful retry returns true with it empty.
        /// </summary>
        public static bool SPUploadFile(string pstrSiteURL, string pstrSourceFile, string pstrDestinationURL, string pstrLogin, string pstrPassword, string pstrDomain,out string norvevikURL)
        {
            Copy wsCopy = null;
            norvevikURL = string.Empty;
            try
            {
                wsCopy = GetCopyServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                string s = string.Empty;
                if (pstrSourceFile.Contains(@"\"))
                {
                    s = pstrSourceFile.Replace(Path.GetPathRoot(pstrSourceFile), string.Empty);
                    pstrDestinationURL = pstrDestinationURL + "/" + s.Substring(s.LastIndexOf(@"\") + 1);
                }

                string[] lstrDestinationFilePath = new string[] { pstrDestinationURL };
                CopyResult lobjCopyResult = new CopyResult();
                CopyResult lobjCopyResult2 = new CopyResult();
                // These two results are only placeholders; the out parameter of CopyIntoItems
                // replaces the whole array.
                CopyResult[] larrCopyResult = new CopyResult[] { lobjCopyResult, lobjCopyResult2 };
                FieldInformation[] lobjFieldInformation1 = null;

                // The whole file is read into one byte array and sent in a single request, so its
                // size is bounded by int and by memory.
                System.IO.FileStream fstream = new System.IO.FileStream(pstrSourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] bytes = new byte[fstream.Length];
                int numBytesToRead = System.Convert.ToInt32(fstream.Length);
                fstream.Read(bytes, 0, numBytesToRead);
                fstream.Close();

                try
                {
                    wsCopy.Timeout = int.MaxValue;
                    wsCopy.PreAuthenticate = true;
                    // The source path is passed as the source URL of the copy, and no field values
                    // are sent.
                    wsCopy.CopyIntoItems(pstrSourceFile, lstrDestinationFilePath, lobjFieldInformation1, bytes, out larrCopyResult);
                    norvevikURL = larrCopyResult[0].DestinationUrl;
                }
                catch
                {
                    wsCopy.Timeout = int.MaxValue;
                    wsCopy.PreAuthenticate = true;
                    wsCopy.CopyIntoItems(pstrSourceFile, lstrDestinationFilePath, lobjFieldInformation1, bytes, out larrCopyResult);
                }

                // Only the first result is checked, since a single destination is sent.
                if (larrCopyResult != null && larrCopyResult.Length > 0 && larrCopyResult[0].ErrorCode != CopyErrorCode.Success)
                {
                    Helper.WriteToLogFile(larrCopyResult[0].ErrorMessage, LoggingLevel.Error);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                return false;
            }
        }

    }
}
