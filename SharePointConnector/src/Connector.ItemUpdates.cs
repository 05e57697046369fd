namespace SharePointConnector
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Security;
    using System.Xml;

    using Utility;
    /// <summary>
    /// Class containing the apis for deleting and updating files, reading a library's fields and
    /// settings, the user's checked-out files, followed folders and client updates.
    /// </summary>
    /// <remarks>No Remarks.</remarks>
    public partial class Connector
    {
        #region Delete File
        /// <summary>
        /// Deletes a file or a folder.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrFileURL">The pstr file URL.</param>
        /// <param name="pstrItemID">The item's ows_ID.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <param name="pstrError">The server's error text when it refused the delete.</param>
        /// <returns>True when deleted, false when the server refused, null when the call failed before the server answered.</returns>
        /// <remarks>No Remarks.</remarks>
        public static bool? DeleteFile(string pstrSiteURL, string pstrFileURL, string pstrItemID, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrError)
        {
            bool? lbResult = null;
            DateTime StartDate;

            pstrError = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " DeleteFile call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                // A document or folder is deleted by its ID together with its FileRef.
                pstrError = UpdateItem(pstrSiteURL, pstrFileURL, pstrItemID, "Delete", string.Empty, pstrLogin, pstrPassword, pstrDomain);
                lbResult = pstrError == string.Empty;

                Helper.WriteToLogFile(pstrSiteURL + " DeleteFile END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " DeleteFile difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                pstrError = GetErrorMessage(ex);
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return lbResult;
        }
        #endregion

        #region Get Fields
        /// <summary>
        /// Gets the fields a library shows (DisplayName, InternalName) and its settings.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrItemURL">The URL of the library, a folder or a file in it.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <param name="pblnApproveReject">True when the library requires content approval.</param>
        /// <param name="pblnMajorAndNoVersioning">True when the library keeps major versions only, or no versions.</param>
        /// <param name="pblnMinorVersion">True when the library keeps minor versions.</param>
        /// <param name="pstrDocumentTemplate">The library's document template URL.</param>
        /// <param name="pstrValidationFormula">The library's validation formula.</param>
        /// <param name="pstrValidationMessage">The library's validation message.</param>
        /// <returns>The fields, or an empty table when the call fails.</returns>
        /// <remarks>No Remarks.</remarks>
        public static DataTable GetFields(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain,
            out bool pblnApproveReject, out bool pblnMajorAndNoVersioning, out bool pblnMinorVersion,
            out string pstrDocumentTemplate, out string pstrValidationFormula, out string pstrValidationMessage)
        {
            DataTable ldtFields = new DataTable();
            string lstrListName, lstrFolderPath = string.Empty;
            XmlNode loListAndView;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrSiteURL = string.Empty;

            pblnApproveReject = false;
            pblnMajorAndNoVersioning = true;
            pblnMinorVersion = false;
            pstrDocumentTemplate = string.Empty;
            pstrValidationFormula = string.Empty;
            pstrValidationMessage = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " GetFields call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                lstrListName = GetListNameFromURL(lstrSiteURL, pstrItemURL, out lstrFolderPath);

                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loListAndView = lservice.GetListAndView(lstrListName, string.Empty);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loListAndView = lservice.GetListAndView(lstrListName, string.Empty);
                }

                // GetListAndView returns the list element first; its attributes hold the settings
                // and its Fields element the fields.
                XmlNode loList = loListAndView.ChildNodes[0];
                pblnApproveReject = GetAttributeValue(loList, "EnableModeration").ToUpper() == "TRUE";
                pblnMinorVersion = GetAttributeValue(loList, "EnableMinorVersion").ToUpper() == "TRUE";
                pblnMajorAndNoVersioning = !pblnMinorVersion;
                pstrDocumentTemplate = GetAttributeValue(loList, "DocTemplateUrl");
                if (loList["Validation"] != null)
                {
                    pstrValidationFormula = loList["Validation"].InnerText;
                    pstrValidationMessage = GetAttributeValue(loList["Validation"], "Message");
                }

                DataTable ldtListFields = new DataTable();
                ldtListFields.Columns.Add("DisplayName", typeof(string));
                ldtListFields.Columns.Add("InternalName", typeof(string));
                if (loList["Fields"] != null)
                {
                    foreach (XmlNode loField in loList["Fields"].ChildNodes)
                    {
                        // Hidden fields are left out.
                        if (loField.Name == "Field" && GetAttributeValue(loField, "Hidden").ToUpper() != "TRUE")
                        {
                            ldtListFields.Rows.Add(GetAttributeValue(loField, "DisplayName"), GetAttributeValue(loField, "Name"));
                        }
                    }
                }
                ldtFields = ldtListFields;

                Helper.WriteToLogFile(pstrSiteURL + " GetFields END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " GetFields difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return ldtFields;
        }
        #endregion

        #region Update File
        /// <summary>
        /// Saves the edited properties of a file.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrFileURL">The pstr file URL.</param>
        /// <param name="pstrItemID">The file's ows_ID.</param>
        /// <param name="pdtFields">The property grid: SPActualName, Value and ReadOnly of each property.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <param name="pstrError">Empty when saved; otherwise the server's error text.</param>
        /// <remarks>No Remarks.</remarks>
        public static void UpdateFile(string pstrSiteURL, string pstrFileURL, string pstrItemID, DataTable pdtFields, string pstrLogin, string pstrPassword, string pstrDomain, out string pstrError)
        {
            string lstrFieldsXML = string.Empty;
            DateTime StartDate;

            pstrError = string.Empty;
            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " UpdateFile call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                // Only the properties the user can edit are sent, each under its internal name.
                foreach (DataRow ldrField in pdtFields.Rows)
                {
                    if (ldrField["ReadOnly"].ToString().Trim().ToUpper() != "TRUE" && ldrField["SPActualName"].ToString().Trim() != string.Empty)
                    {
                        lstrFieldsXML += "<Field Name='" + SecurityElement.Escape(ldrField["SPActualName"].ToString().Trim()) + "'>" +
                            SecurityElement.Escape(ldrField["Value"].ToString()) + "</Field>";
                    }
                }
                pstrError = UpdateItem(pstrSiteURL, pstrFileURL, pstrItemID, "Update", lstrFieldsXML, pstrLogin, pstrPassword, pstrDomain);

                Helper.WriteToLogFile(pstrSiteURL + " UpdateFile END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " UpdateFile difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                pstrError = GetErrorMessage(ex);
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
        }
        #endregion

        #region My Checked Out Files
        /// <summary>
        /// Gets the files under a folder that are checked out to the signed-in user.
        /// </summary>
        /// <param name="pstrSiteURL">The pstr site URL.</param>
        /// <param name="pstrFolderURL">The URL of the library or folder.</param>
        /// <param name="pstrLogin">The pstr login.</param>
        /// <param name="pstrPassword">The pstr password.</param>
        /// <param name="pstrDomain">The pstr domain.</param>
        /// <returns>A view of the files with the listing's columns, or null when the call fails.</returns>
        /// <remarks>No Remarks.</remarks>
        public static DataView MyCheckedOutFiles(string pstrSiteURL, string pstrFolderURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            DataView ldvCheckedOutFiles = null;
            DataTable ldtCheckedOutFiles = null;
            DataSet loresult;
            string lstrListName, lstrFolderPath = string.Empty;
            XmlNode loList;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            string lstrSiteURL = string.Empty;

            try
            {
                Helper.WriteToLogFile(pstrSiteURL + " MyCheckedOutFiles call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

                // The server matches CheckoutUser against the user the request signs in as.
                XmlNode loNodeQuery = CreateNode("Query", "<Where><Eq><FieldRef Name='CheckoutUser' LookupId='TRUE'/><Value Type='Integer'><UserID Type='Integer'/></Value></Eq></Where>");
                // The side panel shows these rows in the listing's place, so they carry the listing's fields.
                XmlNode loNodeViewFields = CreateNode("ViewFields", string.Empty);
                XmlNode loNodeQueryOptions = CreateNode("QueryOptions", string.Empty);

                lstrListName = GetListNameFromURL(lstrSiteURL, pstrFolderURL, out lstrFolderPath);
                SetInternalListName(lstrSiteURL, lstrListName, pstrLogin, pstrPassword, pstrDomain);

                lstrFolderPath = lstrFolderPath.Replace("%20", " ");
                // Below the library root the files of the folder and its sub-folders are asked for.
                if (lstrListName != lstrFolderPath)
                {
                    lstrFolderPath = GetFolderPath(lstrListName, lstrFolderPath);
                    string lstrNorvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrFolderURL);
                    if (lstrNorvevikURL != string.Empty)
                    {
                        GetListNameFromURL(lstrSiteURL, lstrNorvevikURL, out lstrFolderPath);
                    }
                    loNodeQueryOptions.InnerXml = "<Folder>" + SecurityElement.Escape(lstrFolderPath) + "</Folder>";
                }
                loNodeQueryOptions.InnerXml += "<ViewAttributes Scope='Recursive'/> <DateInUtc> True </DateInUtc>";

                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListItems(lstrListName, string.Empty, loNodeQuery, loNodeViewFields, "100000", loNodeQueryOptions, string.Empty);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListItems(lstrListName, string.Empty, loNodeQuery, loNodeViewFields, "100000", loNodeQueryOptions, string.Empty);
                }

                loresult = NodeReader(loList);
                // With no file checked out the reply holds no row table.
                if (loresult.Tables.Count > 1)
                {
                    ldtCheckedOutFiles = loresult.Tables[1];
                    SetHeaders(ldtCheckedOutFiles);
                    // The listing names the library by its display name, so the URLs do too.
                    if (mstrInternalDocLibName != string.Empty)
                    {
                        foreach (DataRow ldrFile in ldtCheckedOutFiles.Rows)
                        {
                            ldrFile["URL"] = Uri.EscapeUriString(Uri.UnescapeDataString(ldrFile["URL"].ToString()).Replace("/" + mstrInternalDocLibName + "/", "/" + lstrListName + "/"));
                        }
                    }
                }
                else
                {
                    ldtCheckedOutFiles = new DataTable();
                    ldtCheckedOutFiles.Columns.Add("URL", typeof(string));
                }
                ldvCheckedOutFiles = ldtCheckedOutFiles.DefaultView;

                Helper.WriteToLogFile(pstrSiteURL + " MyCheckedOutFiles END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pstrSiteURL + " MyCheckedOutFiles difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                ldvCheckedOutFiles = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return ldvCheckedOutFiles;
        }
        #endregion

        #region Followed Folders
        /// <summary>
        /// Tells the server which folders the user starts or stops following. The server keeps
        /// them in its list with the empty name, whose changes GetUpdatesNew reads. A site the
        /// server keeps no such list for (no lookup URL) has nothing to be told.
        /// </summary>
        /// <param name="pblnAdd">True to follow the folders, false to stop following them.</param>
        /// <param name="pobjSite">The site the folders are on.</param>
        /// <param name="plstFolderURLs">The folders' URLs.</param>
        /// <returns>True when the server accepted every folder.</returns>
        /// <remarks>No Remarks.</remarks>
        public static bool AddOrRemoveFavoriteFolderToServer(bool pblnAdd, Site pobjSite, List<string> plstFolderURLs)
        {
            bool lbResult = false;
            string lstrInnerXML = string.Empty;
            string lstrFolderURL;
            XmlNode loResults;
            DateTime StartDate;
            WSLists.Lists lservice = null;
            int lintMethodID = 0;

            try
            {
                Helper.WriteToLogFile(pobjSite.URL + " AddOrRemoveFavoriteFolderToServer call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                if (URLLookUpDictionary.GetNorvevikURL(pobjSite.URL) == string.Empty)
                {
                    lbResult = true;
                }
                else
                {
                    lservice = GetListsServiceClient(pobjSite.URL, pobjSite.UserID, pobjSite.Password, pobjSite.Domain);

                    foreach (string lstrURL in plstFolderURLs)
                    {
                        lstrFolderURL = URLLookUpDictionary.GetNorvevikURL(lstrURL);
                        if (lstrFolderURL == string.Empty)
                        {
                            lstrFolderURL = lstrURL;
                        }
                        lintMethodID++;
                        lstrInnerXML += "<Method ID='" + lintMethodID + "' Cmd='" + (pblnAdd ? "New" : "Delete") + "'>" +
                            "<Field Name='FileRef'>" + SecurityElement.Escape(lstrFolderURL) + "</Field>" +
                            "</Method>";
                    }
                    XmlElement loBatchElement = CreateBatch(lstrInnerXML);

                    try
                    {
                        lservice.Timeout = System.Int32.MaxValue;
                        lservice.PreAuthenticate = true;
                        loResults = lservice.UpdateListItems(string.Empty, loBatchElement);
                    }
                    catch
                    {
                        lservice.Timeout = System.Int32.MaxValue;
                        lservice.PreAuthenticate = true;
                        loResults = lservice.UpdateListItems(string.Empty, loBatchElement);
                    }

                    lbResult = GetBatchError(loResults) == string.Empty;
                }

                Helper.WriteToLogFile(pobjSite.URL + " AddOrRemoveFavoriteFolderToServer END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pobjSite.URL + " AddOrRemoveFavoriteFolderToServer difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                lbResult = false;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }

            if (!lbResult)
            {
                DisplayServerError(Constants.ADD_REMOVE_FAV_FAIL_MESSAGE);
            }
            return lbResult;
        }
        #endregion

        #region Check For Client Updates
        /// <summary>
        /// Looks up the latest client release the site offers for an assembly, in its
        /// ClientUpdates list (Title: the assembly name; ClientVersion, ReleaseNote, DownloadURL,
        /// Revision).
        /// </summary>
        /// <param name="pobjSite">The site.</param>
        /// <param name="pstrAssemblyName">The client's assembly name.</param>
        /// <param name="pstrVersion">The client's version.</param>
        /// <returns>Null when there is no newer client; else its version, release note, download URL and revision.</returns>
        /// <remarks>No Remarks.</remarks>
        public static string[] checkForClientUpdates(Site pobjSite, string pstrAssemblyName, string pstrVersion)
        {
            string[] larrUpdate = null;
            DataSet loresult;
            XmlNode loList;
            DateTime StartDate;
            WSLists.Lists lservice = null;

            try
            {
                Helper.WriteToLogFile(pobjSite.URL + " checkForClientUpdates call START : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                StartDate = DateTime.Now;

                lservice = GetListsServiceClient(pobjSite.URL, pobjSite.UserID, pobjSite.Password, pobjSite.Domain);

                // The release added last is the latest.
                XmlNode loNodeQuery = CreateNode("Query", "<Where><Eq><FieldRef Name='Title'/><Value Type='Text'>" + SecurityElement.Escape(pstrAssemblyName) + "</Value></Eq></Where>" +
                    "<OrderBy><FieldRef Name='ID' Ascending='FALSE'/></OrderBy>");
                XmlNode loNodeViewFields = CreateNode("ViewFields", "<FieldRef Name='ClientVersion'/><FieldRef Name='ReleaseNote'/><FieldRef Name='DownloadURL'/><FieldRef Name='Revision'/>");
                XmlNode loNodeQueryOptions = CreateNode("QueryOptions", string.Empty);

                try
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListItems("ClientUpdates", string.Empty, loNodeQuery, loNodeViewFields, "1", loNodeQueryOptions, string.Empty);
                }
                catch
                {
                    lservice.Timeout = System.Int32.MaxValue;
                    lservice.PreAuthenticate = true;
                    loList = lservice.GetListItems("ClientUpdates", string.Empty, loNodeQuery, loNodeViewFields, "1", loNodeQueryOptions, string.Empty);
                }

                loresult = NodeReader(loList);
                if (loresult.Tables.Count > 1 && loresult.Tables[1].Rows.Count > 0)
                {
                    DataRow ldrRelease = loresult.Tables[1].Rows[0];
                    string lstrVersion = GetRowValue(ldrRelease, "ows_ClientVersion");
                    if (IsNewerVersion(lstrVersion, pstrVersion))
                    {
                        larrUpdate = new string[] { lstrVersion, GetRowValue(ldrRelease, "ows_ReleaseNote"), GetRowValue(ldrRelease, "ows_DownloadURL"), GetRowValue(ldrRelease, "ows_Revision") };
                    }
                }

                Helper.WriteToLogFile(pobjSite.URL + " checkForClientUpdates END : " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Production);
                DateTime EndDate = DateTime.Now;
                Helper.WriteToLogFile(pobjSite.URL + " checkForClientUpdates difference : " + (EndDate - StartDate), LoggingLevel.Production);
            }
            catch (Exception ex)
            {
                larrUpdate = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionOccured);
            }
            return larrUpdate;
        }

        /// <summary>
        /// Compares the last word of two version texts part by part ("Client 2.1.3" against
        /// "2.1"); a missing or non-numeric part counts as 0.
        /// </summary>
        private static bool IsNewerVersion(string pstrServerVersion, string pstrClientVersion)
        {
            string[] larrServer = pstrServerVersion.Trim().Split(' ');
            string[] larrClient = (pstrClientVersion ?? string.Empty).Trim().Split(' ');
            larrServer = larrServer[larrServer.Length - 1].Split('.');
            larrClient = larrClient[larrClient.Length - 1].Split('.');
            for (int lintPart = 0; lintPart < 4; lintPart++)
            {
                int lintServer = 0, lintClient = 0;
                if (lintPart < larrServer.Length)
                    int.TryParse(larrServer[lintPart], out lintServer);
                if (lintPart < larrClient.Length)
                    int.TryParse(larrClient[lintPart], out lintClient);
                if (lintServer != lintClient)
                    return lintServer > lintClient;
            }
            return false;
        }
        #endregion

        #region Batch Helpers
        /// <summary>
        /// Sends one method (Delete or Update) for an item of a library, with its ID, its FileRef
        /// and the given fields, and returns the server's error text, empty when it was done. The
        /// file URL is rewritten as the server knows it: the internal library name, then the
        /// norvevik URL where there is one.
        /// </summary>
        private static string UpdateItem(string pstrSiteURL, string pstrFileURL, string pstrItemID, string pstrCmd, string pstrFieldsXML, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            string lstrListName, lstrFolderPath = string.Empty;
            XmlNode loResults;

            string lstrSiteURL = GetSiteURL(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
            WSLists.Lists lservice = GetListsServiceClient(lstrSiteURL, pstrLogin, pstrPassword, pstrDomain);

            pstrFileURL = pstrFileURL.Replace("%20", " ");
            lstrListName = GetListNameFromURL(lstrSiteURL, pstrFileURL, out lstrFolderPath);

            if (mstrInternalDocLibName != string.Empty)
            {
                pstrFileURL = pstrFileURL.ToLower().Replace(lstrListName.ToLower(), mstrInternalDocLibName.ToLower());
            }

            string lstrNorvevikURL = URLLookUpDictionary.GetNorvevikURL(pstrFileURL);
            if (lstrNorvevikURL != string.Empty)
            {
                pstrFileURL = lstrNorvevikURL;
            }

            XmlElement loBatchElement = CreateBatch("<Method ID='1' Cmd='" + pstrCmd + "'>" +
                "<Field Name='ID'>" + SecurityElement.Escape(pstrItemID) + "</Field>" +
                "<Field Name='FileRef'>" + SecurityElement.Escape(pstrFileURL) + "</Field>" +
                pstrFieldsXML + "</Method>");

            try
            {
                lservice.Timeout = System.Int32.MaxValue;
                lservice.PreAuthenticate = true;
                loResults = lservice.UpdateListItems(lstrListName, loBatchElement);
            }
            catch
            {
                lservice.Timeout = System.Int32.MaxValue;
                lservice.PreAuthenticate = true;
                loResults = lservice.UpdateListItems(lstrListName, loBatchElement);
            }
            return GetBatchError(loResults);
        }

        /// <summary>
        /// Creates an UpdateListItems batch that goes on after an error, holding the given methods.
        /// </summary>
        private static XmlElement CreateBatch(string pstrMethods)
        {
            XmlDocument loXmlDocument = new XmlDocument();
            XmlElement loBatchElement = loXmlDocument.CreateElement("Batch");
            loBatchElement.SetAttribute("OnError", "Continue");
            loBatchElement.InnerXml = pstrMethods;
            return loBatchElement;
        }

        /// <summary>
        /// Reads an UpdateListItems answer: empty when every method succeeded (ErrorCode
        /// 0x00000000), else the first failed method's ErrorText (or its code).
        /// </summary>
        private static string GetBatchError(XmlNode pobjResults)
        {
            DataSet loresult = NodeReader(pobjResults);
            DataTable ldtResult = loresult.Tables["Result"];
            foreach (DataRow ldrResult in ldtResult.Rows)
            {
                if (GetRowValue(ldrResult, "ErrorCode") != "0x00000000")
                {
                    return GetRowValue(ldrResult, "ErrorText") != string.Empty ? GetRowValue(ldrResult, "ErrorText") : GetRowValue(ldrResult, "ErrorCode");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A row's value in a column the reply may lack; empty when it does.
        /// </summary>
        private static string GetRowValue(DataRow pdrRow, string pstrColumn)
        {
            return pdrRow.Table.Columns.Contains(pstrColumn) ? pdrRow[pstrColumn].ToString().Trim() : string.Empty;
        }

        /// <summary>
        /// An attribute's value; empty when the node lacks it.
        /// </summary>
        private static string GetAttributeValue(XmlNode pobjNode, string pstrAttribute)
        {
            return pobjNode.Attributes[pstrAttribute] != null ? pobjNode.Attributes[pstrAttribute].Value : string.Empty;
        }
        #endregion
    }
}
