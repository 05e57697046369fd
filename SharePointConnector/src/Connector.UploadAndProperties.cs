/*
 * Talks to SharePoint over its SOAP services and over HTTP PUT. It reads view definitions, content
 * types and the properties of a single file, sets an item's moderation status, and uploads files
 * from a local path or from a byte array. Nearly every public method follows the same pattern. It
 * resolves the site URL, builds a service client, and converts the list name through the shared
 * mstrInternalDocLibName field where needed. It calls the service once and retries once on any
 * exception, then flattens the XML reply with NodeReader. ApproveOrReject depends on
 * GetFileProperties to find the item ID. The upload methods use URLLookUpDictionary to redirect a
 * destination and record where each file really went.
 */
namespace SharePointConnector
{
    using System;
    using System.Data;
    using System.IO;
    using System.Net;
    using System.Xml;

    using Utility;
    /// <summary>
    /// Class containing the apis for working with SharePoint lists and libraries.
    /// </summary>
    /// <remarks>No Remarks.</remarks>
    public partial class Connector
    {
        #region Get View Details
        /// <summary>
        /// Gets view details.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrListName">Name of the pstr list.</param>
        /// <param name="pstrViewName">Name of the pstr view.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static DataTable GetViewDetails(string pstrSiteURL, string pstrListName, string pstrViewName, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            // Returns the first table that NodeReader builds from the view XML. If the reply holds
            // no table it returns the empty DataTable created here, and if anything throws it
            // returns null.
            DataSet loresult = new DataSet();
            DataTable loview = new DataTable();
            DateTime StartDate;
            WSViews.Views lservice = null;
            XmlNode loNode;
            try
            {
                // The START, END and difference log lines give the call's wall-clock duration; the
                // difference is the TimeSpan between the two DateTime.Now readings.
                Helper.WriteToLogFile(pstrSiteURL + " GetViewDetails call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;
                lservice = GetViewServiceClient(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                try
                {
                    // The timeout is raised to Int32.MaxValue and pre-authentication is switched
                    // on before the call. The catch below sets both again and repeats the same
                    // GetView call once, so a second failure goes to the outer catch.
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loNode = lservice.GetView(pstrListName, pstrViewName);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loNode = lservice.GetView(pstrListName, pstrViewName);
                }
                // NodeReader turns the returned XmlNode into a DataSet; only its first table is
                // kept.
                loresult = NodeReader(loNode);

                // The check covers a null DataSet and one with no tables, so loview stays the
                // empty table in those cases.
                if (loresult != null && loresult.Tables.Count > 0)
                {
                    loview = loresult.Tables[0];
                }
                Helper.WriteToLogFile(pstrSiteURL + " GetViewDetails END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetViewDetails difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                // On failure the caller receives null rather than an empty table, which lets it
                // tell an error apart from an empty view.
                loview = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }

            return loview;
        }
        #endregion
        #region Approve Or Reject Content in Moderation
        /// <summary>
        /// Approves the content in moderation.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrItemURL">The pstr item URL.</param>
        /// <param name="pstrApproveOrReject">The pstr approve or reject.</param>
        /// <param name="pstrComments">The pstr comments.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static Nullable<bool> ApproveOrReject(string pstrSiteURL, string pstrItemURL, string pstrApproveOrReject, string pstrComments, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            // lstrReturnValue is first filled with the list name through the out parameter of
            // GetFileProperties, then overwritten with the item's moderation status; it is not
            // returned.
            string lstrID = string.Empty, lstrModerationStatus = string.Empty, lstrReturnValue = string.Empty, lstrListName;
            string lstrStatusValue = string.Empty;
            // Every path below assigns true or false, so callers never actually receive null from
            // this method.
            Nullable<bool> lbResult = null;
            string lstrFolderPath = string.Empty, lstrChanges, lstrItemURL = string.Empty;
            string lstrInnerXML;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrSiteURL = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " ApproveOrReject call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                // GetSiteURL resolves the site URL that is used for the service client, the list
                // name and the property lookup; pstrSiteURL itself is used only in the log lines.
                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                // Maps the status text to the value SharePoint expects. Matching is exact and
                // case-sensitive, so "approved" or any other string leaves lstrStatusValue empty,
                // and the Moderate command is still sent with an empty status.
                switch (pstrApproveOrReject)
                {
                    case "Approved":
                        lstrStatusValue = Constants.APPROVED_VALUE;
                        break;
                    case "Rejected":
                        lstrStatusValue = Constants.REJECTED_VALUE;
                        break;
                    case "Pending":
                        lstrStatusValue = Constants.PENDING_VALUE;
                        break;
                }

                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                lstrListName = GetListNameFromURL(lstrSiteURL, pstrItemURL, out lstrFolderPath);

                // Decodes only encoded spaces, so "Shared%20Documents" becomes "Shared Documents"
                // before the property lookup. Other percent-escapes are left as they are.
                pstrItemURL = pstrItemURL.Replace("%20", " ");
                // This goes the opposite way from the upload methods: it swaps the internal
                // library name back to the list name, and lowercases the whole item URL in the
                // process.
                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(mstrInternalDocLibName.ToLower(), lstrListName.ToLower());
                }

                // The first matching row supplies the item ID. If no row is found, lstrID stays
                // empty and the batch below is sent with an empty ID field.
                DataTable loProperties = GetFileProperties(lstrSiteURL, pstrItemURL, pstrLogin, pstrPassword, pstrDomain, out lstrReturnValue);
                if (loProperties != null && loProperties.Rows.Count > 0)
                {
                    lstrID = loProperties.Rows[0]["ows_ID"].ToString();
                    lstrReturnValue = loProperties.Rows[0]["ows__ModerationStatus"].ToString();
                }

                // With an empty view name, GetListAndView returns a node whose first child's Name
                // attribute is used as the list identifier and whose second child's Name attribute
                // is used as the view identifier. Missing children throw and lead to a false
                // result.
                XmlNode loList = lservice.GetListAndView(lstrListName, string.Empty);
                string lstrListId = loList.ChildNodes[0].Attributes["Name"].Value;
                string lstrViewId = loList.ChildNodes[1].Attributes["Name"].Value;

                XmlDocument loXmlDocument = new XmlDocument();
                // OnError="Continue" makes the service go on past a failing method in the batch
                // and report the error in its reply instead of failing the call.
                XmlElement loBatchElement = loXmlDocument.CreateElement("Batch");
                loBatchElement.SetAttribute("OnError", "Continue");
                loBatchElement.SetAttribute("ListVersion", "1");
                loBatchElement.SetAttribute("ViewName", lstrViewId);

                // Only the comment text is escaped by SecurityElement.Escape, which turns <, >, &,
                // quotes and apostrophes into entities. The ID and status come from SharePoint
                // data and the fixed constants above.
                lstrInnerXML = "<Method ID='1' Cmd='Moderate'>" +
                    "<Field Name='ID'>" + lstrID + "</Field>" +
                    "<Field Name='_ModerationStatus'>" + lstrStatusValue + "</Field>" +
                    "<Field Name='_ModerationComments'>" + System.Security.SecurityElement.Escape(pstrComments) + "</Field>" +
                    "</Method>";

                loBatchElement.InnerXml = lstrInnerXML;
                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    // The batch is sent and retried once on any exception. The returned XML, which
                    // can carry per-item error codes, is kept in lstrChanges but not examined, so
                    // true means only that the call returned.
                    lstrChanges = lservice.UpdateListItems(lstrListId, loBatchElement).OuterXml;
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    lstrChanges = lservice.UpdateListItems(lstrListId, loBatchElement).OuterXml;
                }
                lbResult = true;
                Helper.WriteToLogFile(pstrSiteURL + " ApproveOrReject END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " ApproveOrReject difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
                lbResult = false;
            }

            return lbResult;
        }
        #endregion

        #region Upload File
        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrSourceFile">The pstr source file.</param>
        /// <param name="pstrDestinationURL">The pstr destination URL.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static bool UploadFile(string pstrSiteURL, string pstrSourceFile, string pstrDestinationURL, string pstrLogin, string pstrPassword, string pstrDomain
            , ref string pstrTimeOut
            )
        {
            // Uploads a file from local disk with an HTTP PUT to pstrDestinationURL plus the
            // file's name. It returns true once a PUT has gone through. Otherwise it returns false
            // and writes the exception message to pstrTimeOut.
            string lstrExtension = string.Empty, lstrChangedFileName = string.Empty, lstrFileName = string.Empty, lstrListName;
            string lstrFolderPath = string.Empty;
            bool lbResult = false;
            DateTime StartDate;
            try
            {

                // Each input is logged at the ExceptionOccured level with the password masked as
                // ****.
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrSiteURL = " + pstrSiteURL, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrSourceFile = " + pstrSourceFile, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrLogin = " + pstrLogin, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrPassword = ****", LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrDomain = " + pstrDomain, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile(pstrSiteURL + " UploadFile-1 call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                ExtendedWebClient myWebClient = new ExtendedWebClient();
                // Removes the drive root and keeps the text after the last backslash. For example,
                // "C:\docs\a.b.txt" loses "C:\" and gives the file name "a.b.txt".
                string lstrRelativePath = pstrSourceFile.Replace(Path.GetPathRoot(pstrSourceFile), string.Empty);
                lstrFileName = lstrRelativePath.Substring(lstrRelativePath.LastIndexOf(@"\") + 1);

                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().lstrFileName = " + lstrFileName, LoggingLevel.ExceptionOccured);

                // Splits at the last dot only when it is past the first character. "a.b.txt"
                // splits into "a.b" and ".txt" and is joined back as "a.b.txt". ".profile" has its
                // dot at index 0, so it is kept whole with an empty extension. Either way the
                // final name equals the original name.
                if (lstrFileName.LastIndexOf(".") > 0)
                {
                    lstrExtension = lstrFileName.Substring(lstrFileName.LastIndexOf("."));

                    Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().lstrExtension = " + lstrExtension, LoggingLevel.ExceptionOccured);

                    lstrChangedFileName = lstrFileName.Substring(0, lstrFileName.LastIndexOf("."));

                    Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().lstrChangedFileName = " + lstrChangedFileName, LoggingLevel.ExceptionOccured);
                }
                else
                {
                    lstrChangedFileName = lstrFileName;

                    Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().else.lstrChangedFileName = " + lstrChangedFileName, LoggingLevel.ExceptionOccured);
                }

                lstrChangedFileName += lstrExtension;

                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().lstrChangedFileName = " + lstrChangedFileName, LoggingLevel.ExceptionOccured);

                // The list name from the destination URL drives the library-name swap below; the
                // folder path it returns is not used here.
                lstrListName = GetListNameFromURL(pstrSiteURL, pstrDestinationURL, out lstrFolderPath);

                if (mstrInternalDocLibName != string.Empty)
                {
                    // Lowercases the whole destination and replaces the list name with the
                    // internal library name. With list "Shared Documents" and internal name
                    // "Documents", ".../Shared Documents/Sub" becomes ".../documents/sub".
                    pstrDestinationURL = pstrDestinationURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower());
                    Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().if (mstrInternalDocLibName != string.Empty).pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);
                }

                // The file name keeps its original case because it is appended after the
                // lowercasing.
                pstrDestinationURL += '/' + lstrChangedFileName;
                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);

                string[] ldestinationUrl = { pstrDestinationURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower()) };

                Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().ldestinationUrl = " + ldestinationUrl[0], LoggingLevel.ExceptionOccured);

                // A non-empty login always wins and is sent as Windows-style network credentials.
                // Otherwise the configured sites are scanned, and the first one whose URL appears
                // inside pstrSiteURL decides the outcome.
                if (pstrLogin != string.Empty)
                {
                    myWebClient.Credentials = new NetworkCredential(pstrLogin, pstrPassword, pstrDomain);
                }
                else
                {
                    SharePointSites siteNames = new SharePointSites();

                    foreach (Site site in siteNames.Sites)
                    {
                        if (pstrSiteURL.Contains(site.URL))
                        {
                            // A matching site with an authentication key gets the process's
                            // default credentials plus a cookie container holding the site's
                            // FedAuth cookie. A match without a key breaks out of the loop with no
                            // credentials set.
                            if (site.AuthenticationKey != string.Empty)
                            {
                                myWebClient.Credentials = CredentialCache.DefaultCredentials;
                                CookieContainer cookies = ExtractCookieContainerFromUrl(pstrSiteURL, "FedAuth");
                                myWebClient._container = cookies;
                            }
                            break;
                        }
                    }
                }

                Uri loFile = null;

                {
                    try
                    {
                        // The lookup uses the destination folder, which is everything before the
                        // last '/'. A non-empty result replaces that folder and the request gets
                        // an extra User-Agent header.
                        string lNorvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrDestinationURL.Substring(0, pstrDestinationURL.LastIndexOf('/')));
                        string lOriginalURL = pstrDestinationURL;
                        if (lNorvevikURL != string.Empty)
                        {
                            pstrDestinationURL = lNorvevikURL + '/' + lstrChangedFileName;
                            myWebClient.Headers.Add("User-Agent", "Microsoft Ignite");

                        }

                        // Uri rejects relative or malformed addresses with an exception, which
                        // leads to the retry in the catch below.
                        loFile = new Uri(pstrDestinationURL);

                        // Sends the file body in a single PUT to the final URL.
                        myWebClient.UploadFile(loFile, "PUT", pstrSourceFile);

                        // The mapping from the computed URL to the URL actually used is recorded
                        // only after a successful PUT in this block, so later lookups can find the
                        // file where it really landed.
                        if (lNorvevikURL != string.Empty)
                        {
                            URLLookUpDictionary.AddLookUpURLs(lOriginalURL, pstrDestinationURL);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure above leads to exactly one more PUT with loFile as it stood.
                        // The alternate-URL mapping is not recorded on this path, and if this PUT
                        // throws too, the outer catch returns false.
                        myWebClient.UploadFile(loFile, "PUT", pstrSourceFile);
                        Helper.WriteToLogFile("Connector.UploadFiles(6 parameter)().loFile,pstrSourceFile = " + loFile + "," + pstrSourceFile, LoggingLevel.ExceptionOccured);
                    }

                    lbResult = true;
                    Helper.WriteToLogFile(pstrSiteURL + " UploadFile-1 END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                    DateTime EndDate = DateTime.Now;
                    Helper.WriteToLogFile(pstrSiteURL + " UploadFile-1 difference : " + (EndDate - StartDate), LoggingLevel.Production);
                }

                return lbResult;

            }
            catch (Exception ex)
            {
                lbResult = false;

                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);

                // pstrTimeOut receives the raw exception message, whatever the cause, and not only
                // timeouts.
                pstrTimeOut = ex.Message;
            }
            return lbResult;
        }

        /// <summary>
        /// Writes the bytes to a file under the temporary folder, then uploads that file with a
        /// PUT. On an upload failure it returns false with the text from GetErrorMessage in
        /// pstrtimeout; on any other failure it returns false with the exception message.
        /// </summary>
        public static bool UploadFile(byte[] pabytFileContents, string pstrSiteURL, string pstrSourceFile, string pstrDestinationURL, string pstrLogin, string pstrPassword, string pstrDomain
            , ref string pstrtimeout
            )
        {
            string lstrListName;
            string lstrFolderPath = string.Empty;
            string lstrDestinationFolderName = string.Empty;
            bool lbResult = false;
            DateTime StartDate;
            try
            {
                // The destination entry in localCache is marked dirty before any other step, so it
                // is marked even when the upload later fails.
                localCache.MarkAsDirty(pstrDestinationURL, true);
                Helper.WriteToLogFile(pstrSiteURL + " UploadFile-2 call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrSiteURL = " + pstrSiteURL, LoggingLevel.ExceptionOccured);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrSourceFile = " + pstrSourceFile, LoggingLevel.ExceptionOccured);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrLogin = " + pstrLogin, LoggingLevel.ExceptionOccured);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrPassword = ****", LoggingLevel.ExceptionOccured);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrDomain = " + pstrDomain, LoggingLevel.ExceptionOccured);

                string lstrTempFolder = Helper.GetTempPath();
                // pstrSourceFile is joined to the temporary folder as given, so it may contain
                // subfolders or relative segments; the check below limits where it can resolve.
                string tempPath = lstrTempFolder + "\\" + pstrSourceFile;

                // The joined path must resolve inside the temporary folder. For example, "a.docx"
                // passes, but "..\a.docx" resolves to the parent folder and raises an
                // ArgumentException. The outer catch turns that into a false result with the
                // message in pstrtimeout.
                if (!IsPathWithinFolder(lstrTempFolder + "\\", tempPath))
                {
                    throw new ArgumentException("The source file name must stay inside the temporary folder.", "pstrSourceFile");
                }

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().lstrSourcefile = " + tempPath, LoggingLevel.ExceptionOccured);

                // FileMode.Create overwrites a file of the same name already in the temporary
                // folder. The stream is flushed and closed before the upload reads it.
                FileStream FILE = new FileStream(tempPath, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(FILE);
                writer.Write(pabytFileContents);
                FILE.Flush();
                FILE.Close();

                ExtendedWebClient myWebClient = new ExtendedWebClient();
                lstrListName = GetListNameFromURL(pstrSiteURL, pstrDestinationURL, out lstrFolderPath);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().lstrListName = " + lstrListName, LoggingLevel.ExceptionOccured);
                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);

                // Only the leaf name is appended, so a source of "sub\a.docx" adds "/a.docx" to
                // the destination.
                pstrDestinationURL += '/' + tempPath.Substring(tempPath.LastIndexOf(@"\") + 1);

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);

                if (mstrInternalDocLibName != string.Empty)
                {
                    // The leaf name is saved before lowercasing and then written back over the
                    // lowercased leaf. ".../Shared Documents/Report.DOCX" becomes
                    // ".../documents/report.docx" and finally ".../documents/Report.DOCX".
                    string lTempFileName = pstrDestinationURL.Substring(pstrDestinationURL.LastIndexOf('/') + 1);

                    pstrDestinationURL = pstrDestinationURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower());
                    pstrDestinationURL = pstrDestinationURL.Replace(pstrDestinationURL.Substring(pstrDestinationURL.LastIndexOf('/') + 1), lTempFileName);

                    Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().if (mstrInternalDocLibName != string.Empty).pstrDestinationURL = " + pstrDestinationURL, LoggingLevel.ExceptionOccured);
                }


                // Unlike the path-based overload, this destination is not lowercased a second
                // time.
                string[] ldestinationUrl = { pstrDestinationURL };

                Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().ldestinationUrl = " + ldestinationUrl[0], LoggingLevel.ExceptionOccured);

                // Credentials are chosen exactly as in the path-based overload: an explicit login
                // first, otherwise the first configured site contained in pstrSiteURL.
                if (pstrLogin != string.Empty)
                {
                    myWebClient.Credentials = new NetworkCredential(pstrLogin, pstrPassword, pstrDomain);

                    Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)()if (pstrLogin != string.Empty).pstrLogin,pstrPassword = " + pstrLogin + ",****", LoggingLevel.ExceptionOccured);
                }
                else
                {
                    SharePointSites siteNames = new SharePointSites();

                    foreach (Site site in siteNames.Sites)
                    {
                        if (pstrSiteURL.Contains(site.URL))
                        {
                            if (site.AuthenticationKey != string.Empty)
                            {
                                myWebClient.Credentials = CredentialCache.DefaultCredentials;
                                CookieContainer cookies = ExtractCookieContainerFromUrl(pstrSiteURL, "FedAuth");
                                myWebClient._container = cookies;
                            }
                            break;
                        }

                    }
                }

                // When the destination folder has an alternate URL, the upload goes to that URL
                // plus pstrSourceFile as passed in, not only its leaf name.
                string lNorvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrDestinationURL.Substring(0, pstrDestinationURL.LastIndexOf('/')));
                string lOriginalURL = pstrDestinationURL;

                if (lNorvevikURL != string.Empty)
                    pstrDestinationURL = lNorvevikURL + '/' + pstrSourceFile;

                Uri loFile = new Uri(pstrDestinationURL);

                // Unlike the path-based overload, this upload is not retried. A failure returns
                // false at once, skips the END log lines and records no URL mapping.
                try
                {
                    myWebClient.UploadFile(loFile, "PUT", tempPath);
                    if (lNorvevikURL != string.Empty)
                    {
                        URLLookUpDictionary.AddLookUpURLs(lOriginalURL, pstrDestinationURL);
                    }

                    Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().try.webClient.UploadFile.loFileUri,lstrSourcefile = " + loFile + "," + tempPath, LoggingLevel.ExceptionOccured);
                }
                catch (Exception ex)
                {
                    pstrtimeout = GetErrorMessage(ex);

                    Helper.WriteToLogFile("Connector.UploadFiles(7 parameter)().catch.webClient.UploadFile.loFileUri,lstrSourcefile = " + loFile + "," + tempPath, LoggingLevel.ExceptionOccured);

                    lbResult = false;
                    return lbResult;
                }


                lbResult = true;
                Helper.WriteToLogFile(pstrSiteURL + " UploadFile-2 END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " UploadFile-2 difference : " + (EndDate - StartDate), LoggingLevel.Production);

            }
            catch (Exception ex)
            {
                lbResult = false;
                pstrtimeout = ex.Message;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return lbResult;
        }

        /// <summary>
        /// Expands both paths with Path.GetFullPath, which resolves "..", and ensures the folder
        /// ends with a separator. Without that separator, "C:\Temp2\x" would pass for the folder
        /// "C:\Temp". The match is ordinal and ignores case.
        /// </summary>
        private static bool IsPathWithinFolder(string pstrFolder, string pstrPath)
        {
            string lstrFolder = Path.GetFullPath(pstrFolder);
            if (!lstrFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lstrFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(pstrPath).StartsWith(lstrFolder, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #region Get Managed Metadata Properties
        /// <summary>
        /// Gets the content types.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrItemURL">The pstr item URL.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static DataTable GetContentTypes(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            // Returns the "ContentType" table of the list's content types. It returns the empty
            // DataTable created here when the reply has fewer than two tables or when anything
            // throws; it never returns null.
            string lstrID = string.Empty, lstrListName, lstrChanges, lstrContentTypeId = string.Empty;
            DataTable lodatatable = new DataTable();
            DataSet loresult = new DataSet();
            string lstrFolderPath = string.Empty;
            XmlNode loList;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrSiteURL = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetContentTypes call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;
                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                lstrListName = GetListNameFromURL(lstrSiteURL, pstrItemURL, out lstrFolderPath);

                pstrItemURL = pstrItemURL.Replace("%20", " ");

                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower());
                }

                // The fixed Constants.CONTENT_TYPE_ID is sent as the second argument of
                // GetListContentTypes for every list.
                lstrContentTypeId = Constants.CONTENT_TYPE_ID;

                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListContentTypes(lstrListName, lstrContentTypeId);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListContentTypes(lstrListName, lstrContentTypeId);
                }
                loresult = NodeReader(loList);

                // More than one table is required before the "ContentType" table is read, so a
                // reply holding only its outer element leaves the empty table in place.
                if (loresult != null && loresult.Tables.Count > 1)
                {
                    lodatatable = loresult.Tables["ContentType"];
                }
                Helper.WriteToLogFile(pstrSiteURL + " GetContentTypes END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetContentTypes difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }

            return lodatatable;
        }

        /// <summary>
        /// Gets the properties content type.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrItemURL">The pstr item URL.</param>
        /// <param name="pstrContentTypeID">The pstr content type ID.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static DataSet GetPropertiesContentType(string pstrSiteURL, string pstrItemURL, string pstrContentTypeID, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            // Returns the whole DataSet that NodeReader builds from the content type definition
            // with the given ID. It returns null when anything throws, after the single retry.
            string lstrListName;
            DataTable lodatatable = new DataTable();
            DataSet loresult = new DataSet();
            string lstrFolderPath = string.Empty;
            XmlNode loList;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrSiteURL = string.Empty;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetPropertiesContentType call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;
                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                WSWebs.Webs lwebserice = GetWebsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain, null);
                lstrListName = GetListNameFromURL(lstrSiteURL, pstrItemURL, out lstrFolderPath);

                if (mstrInternalDocLibName != string.Empty)
                {
                    pstrItemURL = pstrItemURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower());
                }

                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    // The list is named by the list name taken from the item URL, not by an ID,
                    // and pstrContentTypeID is passed on unchanged.
                    loList = lservice.GetListContentType(lstrListName, pstrContentTypeID);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListContentType(lstrListName, pstrContentTypeID);
                }
                loresult = NodeReader(loList);
                Helper.WriteToLogFile(pstrSiteURL + " GetPropertiesContentType END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetPropertiesContentType difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                loresult = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return loresult;
        }
        #endregion
        #region Get File Properties
        /// <summary>
        /// Gets the file properties.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrItemURL">The pstr item URL.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <param name="pstrListName">Name of the pstr list.</param>
        /// <returns></returns>
        /// <remarks>No Remarks.</remarks>
        public static DataTable GetFileProperties(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrListName)
        {
            // Finds the list item whose file name matches the last segment of pstrItemURL. It
            // returns the second table of the flattened reply, or null on any failure.
            // pstrListName is set on both paths, and is empty when the failure came before the
            // list name was resolved.
            string lstrQuery = string.Empty, lstrFields = string.Empty, lstrItemID = string.Empty, lstrContentType = string.Empty, lstrRowLimit = string.Empty;
            string lstrQueryOptions = string.Empty;
            DataTable lview = null;
            DataTable lodatatable2 = null;
            DataSet loresult = new DataSet();
            string lstrFolderPath = string.Empty;
            string lstrListName = string.Empty;
            XmlNode loList;
            string lsParentFolder = string.Empty;
            string lstrFolder = string.Empty;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrItem;
            string lstrSiteURL = string.Empty;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetFileProperties call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                // The three CAML nodes start empty and are filled in only when a list name was
                // found; otherwise GetListItems runs with no filter and no folder.
                XmlNode loNodeQuery = CreateNode("Query", lstrQuery);
                XmlNode loNodeViewFields = CreateNode("ViewFields", lstrFields);
                XmlNode loNodeQueryOptions = CreateNode("QueryOptions", lstrQueryOptions);

                lstrListName = GetListNameFromURL(lstrSiteURL, pstrItemURL, out lstrFolderPath);

                //Parsing the URL for Folder and File.
                lstrItem = pstrItemURL.Substring(pstrItemURL.LastIndexOf(@"/") + 1);
                // Takes the text after the last '/'. For ".../Sub/a.docx" this gives "a.docx"; a
                // URL ending in '/' gives an empty string.
                lstrItem = lstrItem.TrimEnd('/');


                if (lstrListName != string.Empty)
                {
                    // When an alternate URL was recorded for this item, the folder and the
                    // FileLeafRef filter are built from that URL; the filter value is the
                    // lowercased file name that ends it.
                    string norvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrItemURL);
                    if (norvevikURL != string.Empty)
                    {
                        // The folder path is taken from the alternate URL; the list name returned
                        // by this call is discarded.
                        GetListNameFromURL(pstrSiteURL, norvevikURL, out lstrFolderPath);
                        lstrFolderPath = lstrFolderPath.Replace("%20", " ");

                        // Removes every occurrence of the lowercased item name and trailing
                        // slashes. A folder path of "Shared Documents/Sub/a.docx" with item
                        // "a.docx" becomes "shared documents/sub".
                        lstrFolderPath = lstrFolderPath.ToLower().Replace(lstrItem.ToLower(), string.Empty).TrimEnd('/');


                        // SecurityElement.Escape keeps <, >, & and quotes in folder or file names
                        // from breaking the CAML markup.
                        loNodeQueryOptions.InnerXml = "<Folder>" + System.Security.SecurityElement.Escape(lstrFolderPath) + "</Folder>";

                        loNodeQuery.InnerXml = "<Where><Eq><FieldRef Name='FileLeafRef' /><Value Type='Text'>" + System.Security.SecurityElement.Escape(norvevikURL.Substring(norvevikURL.LastIndexOf('/') + 1).ToLower()) + "</Value></Eq></Where>";
                    }
                    else
                    {
                        lstrFolderPath = lstrFolderPath.Replace("%20", " ");

                        // The same trimming as above, applied to the folder path derived from
                        // pstrItemURL itself.
                        lstrFolderPath = lstrFolderPath.ToLower().Replace(lstrItem.ToLower(), string.Empty).TrimEnd('/');

                        // When the folder equals the list name, the item sits at the library root
                        // and no Folder option is set. Otherwise the folder is resolved through
                        // GetFolderPath after SetInternalListName, and its outer slashes are
                        // trimmed.
                        if (lstrListName.ToLower() != lstrFolderPath.ToLower())
                        {
                            SetInternalListName(lstrSiteURL, lstrListName, pstrLogin, pstrPassword, pstrDomain);
                            lstrFolderPath = GetFolderPath(lstrListName, lstrFolderPath);

                            string lsParentFolders = lstrFolderPath.TrimStart('/');
                            lstrFolderPath = lsParentFolders.TrimEnd('/');
                            loNodeQueryOptions.InnerXml = "<Folder>" + System.Security.SecurityElement.Escape(lstrFolderPath) + "</Folder>";
                        }

                        // FileLeafRef is compared with the lowercased item name.
                        loNodeQuery.InnerXml = "<Where><Eq><FieldRef Name='FileLeafRef' /><Value Type='Text'>" + System.Security.SecurityElement.Escape(lstrItem.ToLower()) + "</Value></Eq></Where>";
                    }

                    // Appended after any Folder element so that both options sit in the same
                    // QueryOptions node.
                    loNodeQueryOptions.InnerXml += "<DateInUtc> True </DateInUtc>";
                }

                // Same single retry as in the other service calls, using the list name, the filter
                // and the options built above.
                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListItems(lstrListName, lstrContentType, loNodeQuery, loNodeViewFields, lstrRowLimit, loNodeQueryOptions, lsParentFolder);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;

                    loList = lservice.GetListItems(lstrListName, lstrContentType, loNodeQuery, loNodeViewFields, lstrRowLimit, loNodeQueryOptions, lsParentFolder);
                }
                loresult = NodeReader(loList);
                // Both the first and the second table are read, so a reply with fewer than two
                // tables throws here and the method returns null.
                lview = loresult.Tables[0];
                lodatatable2 = loresult.Tables[1];
                Helper.WriteToLogFile(pstrSiteURL + " GetFileProperties END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetFileProperties difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                lodatatable2 = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }

            // Assigned after the try block so the out parameter is set on every path.
            pstrListName = lstrListName;
            return lodatatable2;
        }
        #endregion
    }
}
