/*
 * Wraps SharePointConnector calls for reading, restoring and deleting versions of one document.
 * GetVersionHistory takes the document path either from the caller (update tab) or from the first
 * selected item in the directory list view. It then looks up that document's site credentials and
 * pushes the resulting version table into the version-history window. RestoreVersion and
 * DeleteVersion ask the user to confirm through ConnectorHelper, call the connector with the site
 * given to the constructor, and report the boolean outcome in a message. Failures in these three
 * operations are logged as recoverable rather than rethrown.
 */
using System;
using System.Data;
using System.Windows.Controls;
using Utility;
using System.Windows;

namespace ConnectorUI
{
    /// <summary>
    /// To view Version History for the document.
    /// This is done when user selects individual documents and click Version History button.
    /// </summary>
    public class VersionHistory
    {
        #region "Private Variable"
        /// <summary>
        /// Restore and delete use this site's URL and credentials, while GetVersionHistory looks up
        /// a site from the document URL instead.
        /// </summary>
        private Site moCurrentSite;
        private string mstrCurrentFolder;
        /// <summary>
        /// Stores document version details
        /// </summary>
        private DataTable mdtVersionHistory = new DataTable();
        /// <summary>
        /// Read only to get the current selection when the history is not requested for the update
        /// tab.
        /// </summary>
        private ListView mlvDirectoryView;
        #endregion

        /// <summary>
        /// Constructor - initiallises the variables required for the class
        /// </summary>
        public VersionHistory(ListView plvDirectoryView, Site pstrCurrentSite, string pstrCurrentFolder)
        {
            mlvDirectoryView = plvDirectoryView;
            moCurrentSite = pstrCurrentSite;
            mstrCurrentFolder = pstrCurrentFolder;
        }

        /// <summary>
        /// Get Version history for a specific document
        /// </summary>
        public void GetVersionHistory(VersionHistoryWindowControl pobjVersionHistory, string pstrTabName, string pstrFullPath)
        {
            string lstrDocFullPath = string.Empty;

            try
            {


                // Only the exact name "UpdateTab" uses the given path; any other tab name takes
                // the first selected item, and the path argument is ignored.
                if (pstrTabName == "UpdateTab")
                {
                    lstrDocFullPath = pstrFullPath;
                }
                else
                {
                    DragNDrop lobjDragNDropUpdate = new DragNDrop(mlvDirectoryView, moCurrentSite, mstrCurrentFolder);
                    string[] arrSelectedItems = lobjDragNDropUpdate.GetSelection();
                    // Only the first selected item is used, even when several are selected.
                    lstrDocFullPath = arrSelectedItems[0].ToString();
                }

                //Get Credentials
                SharePointSites lobjSharePointSite = new SharePointSites();
                // Credentials come from the site matching the document's URL, not from the
                // constructor's site, so a document from the update tab uses its own site.
                Site lobjSite = lobjSharePointSite.GetSiteFromItemURL(lstrDocFullPath);
                //Get document version history
                mdtVersionHistory = SharePointConnector.Connector.GetVersions(lobjSite.URL, lstrDocFullPath, lobjSite.UserID, lobjSite.Password, lobjSite.Domain);
                    // The window receives the table and path, and the main frame stores the path
                    // in selectedFileVersion.
                    pobjVersionHistory.SetversionHistoryDetails(mdtVersionHistory, lstrDocFullPath);
                    pobjVersionHistory.MainFrameControl.selectedFileVersion = lstrDocFullPath;
            }

            catch (Exception ex)
            {
                Helper.WriteToLogFile("VersionHistory.cs.GetVersionHistory()" + ex.Message, LoggingLevel.Recoverable);
            }
        }

        /// <summary>
        /// Restores a specific version
        /// </summary>
        public void RestoreVersion(string pstrFileFullPath, string pstrFileVersion)
        {
            bool lblnRestoreVeresion = false;
            try
            {
                // The answer is read from ConnectorHelper.mstrResult after ShowMessage returns;
                // upper-casing it lets both "Yes" and "yes" count as confirmation.
                ConnectorHelper.ShowMessage("Are you sure you want to replace current version with selected version? ", "Save Documents", "YesNo", "Question");
                if (ConnectorHelper.mstrResult.ToUpper() == "YES")
                {
                    lblnRestoreVeresion = SharePointConnector.Connector.RestoreVersion(moCurrentSite.URL, pstrFileFullPath, pstrFileVersion, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain);
                }
                else
                {
                    // Declining returns before any connector call, so no result message appears.
                    return;
                }
                // A false result from the connector is reported as a permission problem, whatever
                // its cause.
                if (lblnRestoreVeresion == true)
                {
                    ConnectorHelper.ShowMessage("Restore version succeeded.", "Restore Version", "OK", "GreenCheckMark");
                   
                }
                else
                {
                    ConnectorHelper.ShowMessage("This operation cannot be performed.\nPlease contact administrator regarding user permissions.", "User Permission", "OK", "Error");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("VersionHistory.cs.RestoreVersion()" + ex.Message, LoggingLevel.Recoverable);
            }
        }

        /// <summary>
        /// Follows the same confirm, call and report flow as RestoreVersion, but calls the
        /// connector's DeleteVersion for the given file and version string with the constructor
        /// site's credentials.
        /// </summary>
        public void DeleteVersion(string pstrFileFullPath, string pstrFileVersion)
        {
            bool lblnDeleteVersion = false;
            try
            {
                ConnectorHelper.ShowMessage("Are you sure you want delete selected version?", "Delete Version", "YesNo", "Question");
                if (ConnectorHelper.mstrResult.ToUpper() == "YES")
                {
                    lblnDeleteVersion = SharePointConnector.Connector.DeleteVersion(moCurrentSite.URL, pstrFileFullPath, pstrFileVersion, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain);
                }
                else
                {
                    return;
                }
                if (lblnDeleteVersion == true)
                {                    
                    ConnectorHelper.ShowMessage("The selected version deleted successfully.", "Delete Version", "OK", "GreenCheckMark");

                }
                else
                {
                    ConnectorHelper.ShowMessage("This operation cannot be performed.\nPlease contact administrator regarding user permissions.","User Permission", "YesNo", "Error");
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the method name as a prefix, and the user sees no
                // message.
                Helper.WriteToLogFile("VersionHistory.cs.DeleteVersion()" + ex.Message, LoggingLevel.Recoverable);
            }
        }
 
    }
}
