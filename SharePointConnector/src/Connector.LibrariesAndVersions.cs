/*
 * Lists a SharePoint site's sub-sites and document libraries, checks files in and out, and reads,
 * deletes and restores file versions through the Lists, Versions and Views web service clients.
 * GetDocLibraries serves the list collection from the per-site localCache or from the Lists
 * service, and SiteDocLibraries merges sub-sites and libraries into one table whose copy is kept
 * in the shared mdtSiteDocLib that GetInternalListName later searches. The file and version
 * methods follow one sequence: resolve the site URL, build a client, decode %20, locate the
 * library name in the item URL, swap in mstrInternalDocLibName when that shared field is
 * non-empty, then call the service and repeat the call once if it throws. Errors are logged and
 * turned into empty, null or false results instead of being rethrown. CheckInFiles is the one
 * method that talks to the user, through a message box per file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using Utility;
using SharePointConnector.WSVersions;
using System.Windows.Forms;
using System.Threading;

namespace SharePointConnector
{
    public partial class Connector
    {
        /// <summary>
        /// Returns a view over the first table parsed from the site's list collection, filtered to
        /// document and picture libraries. The XML comes from localCache when an entry for
        /// pstrSiteURL already holds it, otherwise from a live GetListCollection call whose result
        /// is then cached. On any exception pstrErrorMessage is filled, the error is shown through
        /// DisplayServerError and logged, and the view built so far is returned, which is an empty
        /// DataView when the failure came before parsing.
        /// </summary>
        public static DataView GetDocLibraries(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrErrorMessage)
        {
            string strUrl = string.Empty;
            string strDocLibID = string.Empty;
            string strDocLibInternalName = string.Empty;
            string strParentWeb = string.Empty;
            string strDefaultViewPath = string.Empty;
            string strDefaultViewUrl = string.Empty;
            string strDocumentTemplateUrl = string.Empty;
            string strViewUrl = string.Empty;
            string strMobileDefaultViewUrl = string.Empty;

            DataView dv = new DataView();

            DateTime diffEnd;
            DateTime diffStart;

            SharePointConnector.WSLists.Lists objDocLib = null;
            DataSet docLibSet;
            XmlNode result;
            bool bFlag = false, bCacheFilled = false;


            pstrErrorMessage = string.Empty;
            try
            {
               

                // bFlag records only that an entry exists for the site, so the cache write further
                // down knows whether to create a new CacheEntry or update the existing one;
                // bCacheFilled additionally requires cached list XML.
                if (localCache.entries.ContainsKey(pstrSiteURL))
                {
                    bFlag = true;
                    if (localCache.entries[pstrSiteURL].GetDocLibrariesXMLEntry != null)
                    {
                        bCacheFilled = true;

                    }

                }

                Helper.WriteToLogFile(pstrSiteURL + " GetDocLibraries START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;


                // A cached entry in state READ is served as is while a refresh is queued with the
                // background manager, so the caller gets stale data at once. READ_FAIL turns the
                // hit into a miss and forces a live fetch. Any other state simply serves the
                // cached XML.
                if (bCacheFilled == true)
                {
                    if (localCache.entries[pstrSiteURL].docLibState == EntryState.READ)
                    {
                        backgroundManager.AddDocLibRequest(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                    }
                    else if (localCache.entries[pstrSiteURL].docLibState == EntryState.READ_FAIL)
                    {
                        bCacheFilled = false;
                    }
                }




                if (bCacheFilled == false)
                {
                    // The first call uses an unlimited timeout with pre-authentication; if it
                    // throws, the call is repeated once with response decompression switched on. A
                    // second exception escapes to the outer catch.
                    objDocLib = GetListsServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                    try
                    {
                        objDocLib.Timeout = int.MaxValue;
                        objDocLib.PreAuthenticate = true;
                        result = objDocLib.GetListCollection();
                    }
                    catch (Exception ex)
                    {
                        objDocLib.Timeout = int.MaxValue;
                        objDocLib.PreAuthenticate = true;
                        objDocLib.EnableDecompression = true;
                        result = objDocLib.GetListCollection();
                    }
                }
                else
                    result = localCache.entries[pstrSiteURL].GetDocLibrariesXMLEntry;
                docLibSet = NodeReader(result);


                // When parsing yields no table, dv stays the empty view created at the top and
                // nothing is written to the cache.
                if (docLibSet != null && docLibSet.Tables.Count > 0)
                {
                    DataTable dt = docLibSet.Tables[0];
                    // The lookup dictionary is filled from the whole table, before the row filter
                    // below narrows the view, so it also sees lists that are not libraries.
                    PopulateLookUpDictionary(dt);
                    dv = dt.DefaultView;

                    // Only freshly fetched XML is stored; XML read from the cache is never written
                    // back. A new CacheEntry keeps its default state, whereas an existing entry is
                    // marked READ_SUCCESS.
                    if (bCacheFilled == false && result != null)
                    {
                        if (bFlag == false)
                        {
                            CacheEntry c = new CacheEntry();
                            c.AbsoluteURL = pstrSiteURL;
                            c.GetDocLibrariesXMLEntry = result;
                            localCache.entries[pstrSiteURL] = c;
                        }
                        else
                        {
                            localCache.entries[pstrSiteURL].GetDocLibrariesXMLEntry = result;
                            localCache.entries[pstrSiteURL].docLibState = EntryState.READ_SUCCESS;
                        }
                    }
                    // DataView filters bind AND tighter than OR, so this reads (Title <> 'Style
                    // Library' AND ServerTemplate = document library) OR ServerTemplate = picture
                    // library; the title exclusion applies only to the first clause.
                    dv.RowFilter = "Title <> 'Style Library' and ServerTemplate = " + Constants.DOC_LIB_VALUE + " or ServerTemplate = " + Constants.PIC_LIB_VALUE;

                }
                Helper.WriteToLogFile(pstrSiteURL + " GetDocLibraries END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetDocLibraries difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);

            }

            catch (Exception ex)
            {
                // The message from GetErrorMessage is both returned through the out parameter and
                // shown, so callers such as SiteDocLibraries test it against string.Empty to
                // detect failure.
                pstrErrorMessage = GetErrorMessage(ex);
                DisplayServerError(pstrErrorMessage);
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return dv;
        }

        /// <summary>
        /// Builds the empty six-column schema that SiteDocLibraries fills. The first column is
        /// named with a single space and holds the row kind, "SITE" or "DOCLIB"; the Image column
        /// is typed as a byte array and is not filled in this file. If column creation throws, the
        /// table is returned with whatever columns were added before the failure.
        /// </summary>
        private static DataTable GetSitesDocLibrariesTable()
        {
            DataTable dt = new DataTable();
            try
            {
                DataColumn dtType = new DataColumn(" ");
                dtType.DataType = System.Type.GetType("System.String");
                DataColumn dtIcon = new DataColumn("Image");
                dtIcon.DataType = System.Type.GetType("System.Byte[]");
                DataColumn dtTitle = new DataColumn("Title");
                dtTitle.DataType = System.Type.GetType("System.String");
                DataColumn dtURL = new DataColumn("URL");
                dtURL.DataType = System.Type.GetType("System.String");
                DataColumn dtInternalListName = new DataColumn("InternalListName");
                dtInternalListName.DataType = System.Type.GetType("System.String");
                DataColumn dtInternalURL = new DataColumn("InternalURL");
                dtInternalURL.DataType = System.Type.GetType("System.String");

                dt.Columns.Add(dtType);
                dt.Columns.Add(dtIcon);
                dt.Columns.Add(dtTitle);
                dt.Columns.Add(dtURL);
                dt.Columns.Add(dtInternalListName);
                dt.Columns.Add(dtInternalURL);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return dt;
        }

        /// <summary>
        /// Maps a library's display title to its internal list name using mdtSiteDocLib, so
        /// SiteDocLibraries must have filled that table first. When GetNorvevikURL returns a value for
        /// the site, the name is returned unchanged.
        /// </summary>
        public static string GetInternalListName(string pstrSiteURL, string pstrListName, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            #region Local Variable Declaration
            String strInternalListName = String.Empty;
            String strNorvevikURL;
            DataRow[] drSiteDocLib;
            #endregion


            try
            {
                // When GetNorvevikURL knows the site, the caller's name is handed back without
                // consulting mdtSiteDocLib at all.
                strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrSiteURL);
                if (strNorvevikURL != String.Empty)
                {
                    return pstrListName;
                }
                else
                {
                    // Single quotes are doubled so the title stays a valid DataTable.Select
                    // literal; for example Team's Files becomes the filter Title = 'Team''s
                    // Files'. If mdtSiteDocLib is null, Select throws, the exception is logged and
                    // an empty string is returned.
                    pstrListName = pstrListName.Replace("%20", " ");
                    drSiteDocLib = mdtSiteDocLib.Select("Title = '" + pstrListName.Replace("'", "''") + "'");
                    // Only the first matching row is used, so when two rows share a title the
                    // earlier one wins; sub-site rows have no InternalListName and yield an empty
                    // string.
                    foreach (DataRow foundRow in drSiteDocLib)
                    {
                        /*Compare Title of the doc library and Title column value of the data table (which has been fetched by the call GetSites
                Method of Connector class*/
                        strInternalListName = foundRow["InternalListName"].ToString();

                        break;
                    }
                    // No match leaves strInternalListName empty, and the empty string is what the
                    // caller receives, both here and after a logged exception.
                    if (strInternalListName == String.Empty)
                    {
                        return strInternalListName;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
            return strInternalListName;
        }
        /// <summary>
        /// Builds one table with every sub-site first, then every filtered library, and leaves a
        /// copy of it in mdtSiteDocLib for GetInternalListName. If GetSites reports an error, the
        /// returned table has no columns at all; if GetDocLibraries reports one, the table holds
        /// only the sub-site rows. Every exit path refreshes mdtSiteDocLib, and because a copy is
        /// stored, later edits to the returned table do not reach it.
        /// </summary>
        public static DataTable SiteDocLibraries(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataTable dt = new DataTable();
            DateTime diffEnd;
            DateTime diffStart;
            string strDocLibTempURL = string.Empty;


            int iRowCount = 0;

            // mdtSiteDocLib is cleared first so a lookup made while this method runs cannot see
            // the previous site's rows.
            mdtSiteDocLib = null;


            string strErrorMessage = string.Empty;

            string strNorvevikURL;

            try
            {
                Utility.Helper.WriteToLogFile(pstrSiteURL + " SiteDocLibraries call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;

                mdtSiteDocLib = new DataTable();

                DataSet siteSet = null;

                strNorvevikURL = string.Empty;
                strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrSiteURL);


                // Sub-sites are read from the URL that GetNorvevikURL returns when it returns one.
                // Libraries are always read from pstrSiteURL.
                if (strNorvevikURL != string.Empty)
                {
                    siteSet = GetSites(strNorvevikURL, pstrLogin, pstrPassword, pstrDomain, out strErrorMessage);
                }
                else
                {
                    siteSet = GetSites(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain, out strErrorMessage);
                }

                // This early return happens before GetSitesDocLibrariesTable runs, so the table
                // returned here is empty and has no columns.
                if (strErrorMessage != string.Empty)
                {
                    mdtSiteDocLib = dt.Copy();
                    return dt;

                }
                dt = GetSitesDocLibrariesTable();

                if (siteSet != null && siteSet.Tables.Count > 0)
                {
                    DataTable dtSite = siteSet.Tables[0];


                    // Row index i matches the row just added only because the table is empty
                    // before this loop; iRowCount counts the rows so the library loop can continue
                    // from the next index.
                    for (int i = 0; i < dtSite.Rows.Count; i++)
                    {
                        dt.Rows.Add();
                        dt.Rows[i][" "] = "SITE";
                        dt.Rows[i]["Title"] = dtSite.Rows[i]["Title"].ToString();
                        dt.Rows[i]["URL"] = dtSite.Rows[i]["URL"].ToString();

                        iRowCount = iRowCount + 1;
                    }
                }

                // Libraries are always read from pstrSiteURL, even when sub-sites were read from
                // the URL GetNorvevikURL returned.
                DataView dvDocLib = GetDocLibraries(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain, out strErrorMessage);

                if (strErrorMessage != string.Empty)
                {
                    mdtSiteDocLib = dt.Copy();
                    return dt;
                }



                // dvDocLib enumerates only the rows that pass GetDocLibraries' row filter, so the
                // table gets one DOCLIB row per visible library.
                for (int j = 0; j < dvDocLib.Count; j++)
                {
                    dt.Rows.Add();
                    dt.Rows[iRowCount][" "] = "DOCLIB";
                    dt.Rows[iRowCount]["Title"] = dvDocLib[j]["Title"].ToString();
                    // The internal name is the last path segment of the library's default view
                    // URL. Example: "/sites/team/Shared Documents/Forms/AllItems.aspx" loses
                    // "/Forms/AllItems.aspx", becomes "/sites/team/Shared Documents", and yields
                    // "Shared Documents". Only that exact view page suffix is stripped; with any
                    // other default view page the last segment is the page file name.
                    strDocLibTempURL = dvDocLib[j]["DefaultViewURL"].ToString();
                    strDocLibTempURL = strDocLibTempURL.Replace("/Forms/AllItems.aspx", String.Empty);
                    strDocLibTempURL = strDocLibTempURL.Substring(strDocLibTempURL.LastIndexOf("/") + 1);
                    // URL is built from the display title while InternalURL is built from the
                    // folder segment, so the two differ whenever a library was renamed after it
                    // was created.
                    dt.Rows[iRowCount]["URL"] = pstrSiteURL + '/' + dvDocLib[j]["Title"].ToString();
                    dt.Rows[iRowCount]["InternalListName"] = strDocLibTempURL;
                    dt.Rows[iRowCount]["InternalURL"] = pstrSiteURL + '/' + strDocLibTempURL;
                    iRowCount = iRowCount + 1;


                }
                Utility.Helper.WriteToLogFile(pstrSiteURL + " SiteDocLibraries call END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                Utility.Helper.WriteToLogFile(pstrSiteURL + " SiteDocLibraries END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Utility.Helper.WriteToLogFile(pstrSiteURL + " SiteDocLibraries difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile(pstrSiteURL + " SiteDocLibraries call FAILURE : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
            // The copy is taken after the catch, so mdtSiteDocLib also receives a partly filled
            // table when an exception stopped the loops.
            mdtSiteDocLib = dt.Copy();
            return dt;
        }

        /// <summary>
        /// Creates an element owned by a new, separate XmlDocument and parses innerXml into it; a
        /// malformed fragment makes InnerXml throw an XmlException. To be placed in another
        /// document the node must first be imported there.
        /// </summary>
        private static XmlNode CreateNode(string name, string innerXml)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode xmlNode = doc.CreateElement(name);
            xmlNode.InnerXml = innerXml;
            return xmlNode;
        }






        /// <summary>
        /// Checks in each file as a minor version without comments, using the saved credentials for
        /// siteURL. A message box is shown after every file, stating whether its check-in succeeded.
        /// </summary>
        public static void CheckInFiles(List<string> files, string siteURL)
        {

            Utility.Site site = new Site();
            Utility.SharePointSites sites = new SharePointSites();
            site = sites.GetSite(siteURL);

            string message;
            foreach (string url in files)
            {
                message = string.Empty;
                bool? checkedIn = Connector.CheckInFile(site.URL, site.UserID, site.Password, site.Domain,url, string.Empty, "Minor", out message);
                // CheckInFile always leaves its message empty, so the composed text is what gets
                // shown; a null result, which CheckInFile returns after an exception, counts as a
                // failed check-in.
                if (message == string.Empty)
                {
                    message = (checkedIn == true ? "Checked in: " : "Check-in failed: ") + url;
                }
                MessageBox.Show(message);
            }
        }


        /// <summary>
        /// Checks in one file through the Lists service and returns its result, or null when any
        /// step throws, the repeated call included. pstrCheckInType must be exactly "Minor" or
        /// "Major"; any other value sends an empty check-in type. pstrMessage is always returned
        /// empty.
        /// </summary>
        public static bool? CheckInFile(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain, string pstrItemURL,
                       string pstrComments, string pstrCheckInType, out string pstrMessage)
        {
            string strCheckInBit = string.Empty;
            bool? boolCheckIn = null;

            pstrMessage = string.Empty;
            string strErrorMessage = string.Empty;

            DateTime diffEnd;
            DateTime diffStart;
            string strLeafName = string.Empty;
            string FileDirRef = string.Empty;
            SharePointConnector.WSLists.Lists objDocLib = null;
            string strSiteURL = string.Empty;

            try
            {
                // The service client is bound to the URL GetSiteURL resolves, not to pstrSiteURL
                // itself; the log lines below still name pstrSiteURL.
                strSiteURL=GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                objDocLib = GetListsServiceClient(strSiteURL, pstrLogin, pstrPassword, pstrDomain);

                Helper.WriteToLogFile(pstrSiteURL + " CheckInFile call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;

                if (pstrCheckInType == "Minor")
                {
                    strCheckInBit = Constants.MINOR_CHECKIN_VALUE;
                }
                else if (pstrCheckInType == "Major")
                {
                    strCheckInBit = Constants.MAJOR_CHECKIN_VALUE;
                }

                pstrItemURL = pstrItemURL.Replace("%20", " ");

                // FileDirRef is the library name as it appears in the item URL; it is the text
                // that gets swapped for the internal name below.
                FileDirRef = GetListNameFromURL(strSiteURL, pstrItemURL, out strLeafName);



                // The whole URL is lower-cased and every occurrence of the library name is
                // replaced. Example: ".../Team Docs/Plan.docx" with FileDirRef "Team Docs" and
                // internal name "TeamDocs" becomes ".../teamdocs/plan.docx", file name included.
                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(FileDirRef.ToLower(), mstrInternalDocLibName.ToLower());
                }

                Helper.WriteToLogFile("Connector.CheckInFile().pstrItemURL = " + pstrItemURL, LoggingLevel.ERROR);

                // A URL returned by GetNorvevikURL takes precedence over the rewritten item URL.
                string strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                if (strNorvevikURL != string.Empty)
                {
                    pstrItemURL = strNorvevikURL;
                }

                // The repeated call changes nothing about the client; if it throws too, the outer
                // catch logs the error and null is returned.
                try
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckIn = objDocLib.CheckInFile(pstrItemURL, pstrComments, strCheckInBit);
                }
                catch
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckIn = objDocLib.CheckInFile(pstrItemURL, pstrComments, strCheckInBit);
                }

                Helper.WriteToLogFile(pstrSiteURL + " CheckInFile END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " CheckInFile difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);

            }
            catch (Exception ex)
            {

                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
            return boolCheckIn;
        }

        /// <summary>
        /// Checks out one file through the Lists service without a local copy and without a
        /// last-modified check, passing "false" and an empty string. The result starts as false, so
        /// false rather than null comes back when anything throws. The URL rewrite matches
        /// CheckInFile's, except that the file name keeps its original case.
        /// </summary>
        public static bool? CheckOutFile(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain,
                      string pstrItemURL, string pstrComments, out string pstrMessage)
        {
            string strCheckInBit = string.Empty;

            bool? boolCheckout = false;

            pstrMessage = string.Empty;

            string strErrorMessage = string.Empty;

            DateTime diffEnd;
            DateTime diffStart;
            string strLeafName = string.Empty;
            string FileDirRef = string.Empty;

            SharePointConnector.WSLists.Lists objDocLib = null;
            string surl = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " CheckOutFile call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
                surl=GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                objDocLib = GetListsServiceClient(surl, pstrLogin, pstrPassword, pstrDomain);

                pstrItemURL = pstrItemURL.Replace("%20", " ");

                FileDirRef = GetListNameFromURL(surl, pstrItemURL, out strLeafName);



                if (mstrInternalDocLibName != string.Empty)
                {
                    // The original-case file name is saved before lower-casing and put back
                    // afterwards. Example: ".../Team Docs/Report.DOCX" becomes
                    // ".../teamdocs/report.docx", then "report.docx" is replaced by "Report.DOCX".
                    // Replace swaps every occurrence, so an earlier path segment equal to the
                    // lower-cased file name changes as well.
                    string str = pstrItemURL.Substring(pstrItemURL.LastIndexOf('/') + 1);
                    pstrItemURL = pstrItemURL.ToLower().Replace(FileDirRef.ToLower(), mstrInternalDocLibName.ToLower());
                    pstrItemURL = pstrItemURL.Replace(pstrItemURL.Substring(pstrItemURL.LastIndexOf('/') + 1), str);
                }

                Helper.WriteToLogFile("Connector.CheckOutFile().pstrItemURL = " + pstrItemURL, LoggingLevel.ERROR);
                string strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                if (strNorvevikURL != string.Empty)
                {
                    pstrItemURL = strNorvevikURL;
                }
                try
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckout = objDocLib.CheckOutFile(pstrItemURL, "false", string.Empty);

                }
                catch
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckout = objDocLib.CheckOutFile(pstrItemURL, "false", string.Empty);
                }

                Helper.WriteToLogFile(pstrSiteURL + " CheckOutFile END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " CheckOutFile difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                // pstrMessage is still empty at this point, so the log line is the exception
                // message preceded by a space.
                Utility.Helper.WriteToLogFile(pstrMessage + " " + ex.Message, LoggingLevel.ERROR);
            }
            return boolCheckout;
        }




        /// <summary>
        /// Discards a checkout through the Lists UndoCheckOut call, with the same library-name
        /// rewrite and GetNorvevikURL override as CheckInFile. Any exception, including one from
        /// the repeated call, makes the result false.
        /// </summary>
        public static bool? DiscardheckOutFile(string pstrSiteURL, string pstrLogin, string pstrPassword,
             string pstrDomain, string pstrItemURL, out string pstrMessage)
        {
            bool? boolCheckout = null;

            pstrMessage = string.Empty;

            string strErrorMessage = string.Empty;

            DateTime diffEnd;
            DateTime diffStart;
            string strLeafName = string.Empty;
            string FileDirRef = string.Empty;
            SharePointConnector.WSLists.Lists objDocLib = null;
            string surl = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " DiscardheckOutFile call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
                surl = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                objDocLib = GetListsServiceClient(surl, pstrLogin, pstrPassword, pstrDomain);

                pstrItemURL = pstrItemURL.Replace("%20", " ");

                FileDirRef = GetListNameFromURL(surl, pstrItemURL, out strLeafName);



                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(FileDirRef.ToLower(), mstrInternalDocLibName.ToLower());
                }

                string strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                if (strNorvevikURL != string.Empty)
                {
                    pstrItemURL = strNorvevikURL;
                }

                try
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckout = objDocLib.UndoCheckOut(pstrItemURL);
                }
                catch
                {
                    objDocLib.Timeout = int.MaxValue;
                    objDocLib.PreAuthenticate = true;
                    boolCheckout = objDocLib.UndoCheckOut(pstrItemURL);


                }

                Helper.WriteToLogFile(pstrSiteURL + " DiscardheckOutFile END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " DiscardheckOutFile difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                boolCheckout = false;
                Utility.Helper.WriteToLogFile(pstrMessage + " " + ex.Message, LoggingLevel.ERROR);
            }
            return boolCheckout;

        }

        /// <summary>
        /// Returns the version rows of one file, or null when any step fails, including a parse
        /// result with fewer than four tables. The site is resolved from pstrItemURL rather than
        /// from pstrSiteURL, and that resolved value overwrites pstrSiteURL, so the log lines name
        /// the resolved site.
        /// </summary>
        public static DataTable GetVersions(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataSet dsVersion = new DataSet();
            DataTable dt = new DataTable();
            string strErrorMessage = string.Empty;
            DateTime diffEnd;
            DateTime diffStart;
            XmlNode result;
            string fileDirRef = string.Empty;
            string strLeafName = string.Empty;
            string strNorvevikURL;
            SharePointConnector.WSVersions.Versions objVersions = null;
            string strSiteURL=string.Empty;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetVersions call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
               
                pstrSiteURL = strSiteURL = GetSiteURL(pstrItemURL, pstrLogin, pstrPassword, pstrDomain);
                objVersions = GetVersionsServiceClient(strSiteURL, pstrLogin, pstrPassword, pstrDomain);
                
                pstrItemURL = pstrItemURL.Replace("%20", " ");
                fileDirRef = GetListNameFromURL(strSiteURL, pstrItemURL, out strLeafName);
                // The GetNorvevikURL lookup uses the URL before the library name is rewritten. Its
                // value, if any, replaces the rewritten URL.
                strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrItemURL);

                // The URL is lower-cased only when a library name is swapped; otherwise it keeps
                // its case unless GetNorvevikURL supplies a replacement.
                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(fileDirRef.ToLower(), mstrInternalDocLibName.ToLower());
                }
                if (strNorvevikURL != string.Empty)
                {
                    pstrItemURL = strNorvevikURL;
                }
                try
                {

                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    result = objVersions.GetVersions(pstrItemURL);
                }
                catch
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    result = objVersions.GetVersions(pstrItemURL);
                }

                dsVersion = NodeReader(result);
                // The fourth table of the parsed response is taken as the version list; it must
                // contain a url column or the loop below throws and null is returned.
                dt = dsVersion.Tables[3];

                // Each version URL is mapped back from the internal name to the library name seen
                // in the caller's URL, so callers get URLs in the form they passed in,
                // lower-cased. Example: ".../TeamDocs/plan.docx" with FileDirRef "Team Docs"
                // becomes ".../team docs/plan.docx".
                foreach (DataRow row in dt.Rows)
                {
                    if (mstrInternalDocLibName != string.Empty)
                    {
                        row["url"] = row["url"].ToString().ToLower().Replace(mstrInternalDocLibName.ToLower(), fileDirRef.ToLower());
                    }


                }
                Helper.WriteToLogFile(pstrSiteURL + " GetVersions END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetVersions difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);

            }
            catch (Exception ex)
            {
                dt = null;
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
            return dt;
        }


        /// <summary>
        /// Requests deletion of every version of one file through the Versions service. The result
        /// is true as soon as the request has been started without throwing; it is false only when
        /// resolving the site, building the client or starting the request throws.
        /// </summary>
        public static bool DeleteAllVersions(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {

            bool boolDeleteAllVersions = false;
            string strErrorMessage = string.Empty;
            DateTime diffEnd;
            DateTime diffStart;
            string fileDirRef = string.Empty;
            string strLeafName = string.Empty;

            SharePointConnector.WSVersions.Versions objVersions = null;
            string strSiteURL=string.Empty;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " DeleteAllVersions call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
                strSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                objVersions = GetVersionsServiceClient(strSiteURL, pstrLogin, pstrPassword, pstrDomain);
                pstrItemURL = pstrItemURL.Replace("%20", " ");
                fileDirRef = GetListNameFromURL(strSiteURL, pstrItemURL, out strLeafName);

                if (mstrInternalDocLibName != string.Empty)
                {
                    // This method, DeleteVersion and RestoreVersion replace mstrDocLibName rather
                    // than the library name found in the URL, and they skip the GetNorvevikURL
                    // lookup.
                    pstrItemURL = pstrItemURL.ToLower().Replace(mstrDocLibName.ToLower(), mstrInternalDocLibName.ToLower());
                }

                try
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    // The asynchronous proxy call returns without waiting for the server, so the
                    // retry only covers exceptions raised while starting the request; a failure
                    // reported by the server later never reaches this method.
                    objVersions.DeleteAllVersionsAsync(pstrItemURL);
                }
                catch
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    objVersions.DeleteAllVersionsAsync(pstrItemURL);
                }

                boolDeleteAllVersions = true;
                Helper.WriteToLogFile(pstrSiteURL + " DeleteAllVersions END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " DeleteAllVersions difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                boolDeleteAllVersions = false;
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
            return boolDeleteAllVersions;
        }


        /// <summary>
        /// Deletes one version, identified by pstrVersionNumber and passed on unchanged, and
        /// returns true when the service answers with any non-null node. The content of that node
        /// is not examined, and any exception, including one from the repeated call, gives false.
        /// </summary>
        public static bool DeleteVersion(string pstrSiteURL, string pstrItemURL, string pstrVersionNumber, string pstrLogin,
            string pstrPassword, string pstrDomain)
        {

            bool boolDeleteVersion = false;

            string strErrorMessage = string.Empty;
            DateTime diffEnd;
            DateTime diffStart;
            string fileDirRef = string.Empty;
            string strLeafName = string.Empty;
            SharePointConnector.WSVersions.Versions objVersions = null;
            string strSiteURL = string.Empty;
            try
            {

                Helper.WriteToLogFile(pstrSiteURL + " DeleteVersion call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
                strSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                objVersions = GetVersionsServiceClient(strSiteURL, pstrLogin, pstrPassword, pstrDomain);
                pstrItemURL = pstrItemURL.Replace("%20", " ");
                fileDirRef = GetListNameFromURL(strSiteURL, pstrItemURL, out strLeafName);

                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(mstrDocLibName.ToLower(), mstrInternalDocLibName.ToLower());
                }

                XmlNode response;
                try
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    response = objVersions.DeleteVersion(pstrItemURL, pstrVersionNumber);
                }
                catch
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    response = objVersions.DeleteVersion(pstrItemURL, pstrVersionNumber);
                }

                if (response != null)
                {
                    boolDeleteVersion = true;
                }

                Helper.WriteToLogFile(pstrSiteURL + " DeleteVersion END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " DeleteVersion difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                boolDeleteVersion = false;
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return boolDeleteVersion;
        }
        /// <summary>
        /// Restores one version of a file through the Versions service using the same URL rewrite
        /// as DeleteVersion. A non-null response node counts as success without inspecting it, and
        /// any exception gives false.
        /// </summary>
        public static bool RestoreVersion(string pstrSiteURL, string pstrItemURL, string pstrVersionNumber, string pstrLogin,
            string pstrPassword, string pstrDomain)
        {

            bool boolReStoreVersion = false;

            string strErrorMessage = string.Empty;
            DateTime diffEnd;
            DateTime diffStart;
            string fileDirRef = string.Empty;
            string strLeafName = string.Empty;
            SharePointConnector.WSVersions.Versions objVersions = null;
            string strSiteURL = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " RestoreVersion call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;
                strSiteURL=GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                objVersions = GetVersionsServiceClient(strSiteURL, pstrLogin, pstrPassword, pstrDomain);
                pstrItemURL = pstrItemURL.Replace("%20", " ");
                fileDirRef = GetListNameFromURL(strSiteURL, pstrItemURL, out strLeafName);

                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(mstrDocLibName.ToLower(), mstrInternalDocLibName.ToLower());
                }

                XmlNode response;
                try
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    response = objVersions.RestoreVersion(pstrItemURL, pstrVersionNumber);
                }
                catch
                {
                    objVersions.Timeout = int.MaxValue;
                    objVersions.PreAuthenticate = true;
                    response = objVersions.RestoreVersion(pstrItemURL, pstrVersionNumber);
                }

                if (response != null)
                {
                    boolReStoreVersion = true;
                }

                Helper.WriteToLogFile(pstrSiteURL + " RestoreVersion END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " RestoreVersion difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                boolReStoreVersion = false;
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return boolReStoreVersion;
        }


        /// <summary>
        /// Returns the first table parsed from the Views service's view collection for
        /// pstrListName. Unlike the file methods, the client is bound to pstrSiteURL as given,
        /// without GetSiteURL, and the list name is not mapped to an internal name. The result is
        /// an empty table when parsing yields none and null when anything throws.
        /// </summary>
        public static DataTable GetAllViews(string pstrSiteURL, string pstrListName, string pstrLogin, string pstrPassword,
            string pstrDomain)
        {
            DataSet dsViews = new DataSet();
            DataTable dtViews = new DataTable();
            DateTime diffEnd;
            DateTime diffStart;
            XmlNode result;
            SharePointConnector.WSViews.Views objView = null;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetAllViews call START : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffStart = System.DateTime.Now;

                objView = GetViewServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                try
                {
                    objView.Timeout = int.MaxValue;
                    objView.PreAuthenticate = true;
                    // The repeated call below has the same settings as this one, so it only helps
                    // when the failure was transient.
                    result = objView.GetViewCollection(pstrListName);

                }
                catch
                {
                    objView.Timeout = int.MaxValue;
                    objView.PreAuthenticate = true;
                    result = objView.GetViewCollection(pstrListName);
                }
                dsViews = NodeReader(result);
                if (dsViews != null && dsViews.Tables.Count > 0)
                {
                    dtViews = dsViews.Tables[0];
                }
                Helper.WriteToLogFile(pstrSiteURL + " GetAllViews END : " + System.DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.DEBUG);
                diffEnd = System.DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetAllViews difference : " + (diffEnd - diffStart).ToString(), LoggingLevel.DEBUG);
            }
            catch (Exception ex)
            {
                dtViews = null;
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return dtViews;
        }

    }
}
