using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SharePointConnector;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for AddFolder.xaml: asks for a name and creates a new folder, or a new
    /// Word document, in the folder the side panel shows.
    /// </summary>
    public partial class AddFolder : Window
    {
        #region Variables
        /// <summary>
        /// True for a new folder, false for a new Word document
        /// </summary>
        private bool mblnIsFolder;
        /// <summary>
        /// Site and folder to create in; when null, the side panel's current ones are used.
        /// </summary>
        private Site mobjSite;
        private string mstrFolderURL;
        #endregion

        #region Properties
        public MainFrame MainFrameControl { get; set; }
        public SidePanel SidePanelControl { get; set; }

        /// <summary>
        /// Name of the created folder or document (with its extension); empty when nothing was
        /// created.
        /// </summary>
        public string FileName { get; set; }
        #endregion

        #region Constructors
        public AddFolder(bool pblnIsFolder, MainFrame pobjMainFrame, SidePanel pobjSidePanel)
        {
            InitializeComponent();
            mblnIsFolder = pblnIsFolder;
            MainFrameControl = pobjMainFrame;
            SidePanelControl = pobjSidePanel;
            FileName = string.Empty;
        }

        public AddFolder(bool pblnIsFolder, Site pobjSite, string pstrFolderURL)
        {
            InitializeComponent();
            mblnIsFolder = pblnIsFolder;
            mobjSite = pobjSite;
            mstrFolderURL = pstrFolderURL;
            FileName = string.Empty;
        }
        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!mblnIsFolder)
            {
                this.Title = "New Document";
                this.lblName.Content = "Document name:";
            }
            if (mobjSite == null)
            {
                mobjSite = SidePanelControl.CurrentSite;
            }
            if (mstrFolderURL == null)
            {
                mstrFolderURL = SidePanelControl.FolderURL;
            }
            txtName.Focus();
        }

        private void txtName_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnOk.IsEnabled = (txtName.Text.Trim() != string.Empty);
        }

        /// <summary>
        /// Creates the item named and closes; a name that SharePoint does not accept keeps the
        /// dialog open.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string lstrName = txtName.Text.Trim();
            bool lblnCreated = false;
            try
            {
                // The characters SharePoint does not allow in a name, as DragNDrop checks them.
                if (new Regex("[~\"#/\\\\%&*:<>?{|}]").IsMatch(lstrName))
                {
                    ConnectorHelper.ShowMessage("The name cannot contain any of the characters ~ \" # % & * : < > ? / \\ { | }.", "Invalid Name", "OK", "Exclamation");
                    txtName.Focus();
                    return;
                }

                this.Cursor = Cursors.Wait;
                if (mblnIsFolder)
                {
                    lblnCreated = CreateFolder(lstrName);
                    if (lblnCreated)
                    {
                        FileName = lstrName;
                        SidePanelControl.RefreshList();
                    }
                    else
                    {
                        ConnectorHelper.ShowMessage("Unable to create the folder '" + lstrName + "'.", "New Folder", "OK", "Error");
                    }
                }
                else
                {
                    lstrName = lstrName + ".docx";
                    // OpenOfficeNonOfficeDocuments saves a blank Word document under the name,
                    // uploads it here, checks it out and opens it.
                    FileUtilities lobjFileUtilities = new FileUtilities(MainFrameControl, SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, mobjSite, mstrFolderURL);
                    lblnCreated = lobjFileUtilities.OpenOfficeNonOfficeDocuments(lstrName, true, string.Empty);
                    if (lblnCreated)
                    {
                        FileName = lstrName;
                    }
                    else
                    {
                        ConnectorHelper.ShowMessage("Unable to create the document '" + lstrName + "'.", "New Document", "OK", "Error");
                    }
                }
                this.Cursor = Cursors.Arrow;
                if (lblnCreated)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                Helper.WriteToLogFile("AddFolder.btnOk_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates the folder by a WebDAV MKCOL on its URL, signed in as FileUtilities.DownloadFile
        /// signs in for a GET.
        /// </summary>
        /// <param name="pstrName">Name of the new folder</param>
        /// <returns>true when the server created it</returns>
        private bool CreateFolder(string pstrName)
        {
            string lstrFolderURL = mstrFolderURL;
            try
            {
                string lstrNorvevikURL = URLLookUpDictionary.GetNorvevikURL(lstrFolderURL);
                if (lstrNorvevikURL != string.Empty)
                {
                    lstrFolderURL = lstrNorvevikURL;
                }
                lstrFolderURL = new FileUtilities().ReplaceInternalNameOfURL(mobjSite, lstrFolderURL) + "/" + pstrName;

                ExtendedWebClient lobjClient = new ExtendedWebClient();
                if (mobjSite.UserID != string.Empty)
                {
                    lobjClient.Credentials = new NetworkCredential(mobjSite.UserID, mobjSite.Password, mobjSite.Domain);
                }
                else
                {
                    lobjClient.Credentials = CredentialCache.DefaultCredentials;
                    if (mobjSite.AuthenticationKey != string.Empty)
                    {
                        lobjClient._container = Connector.ExtractCookieContainerFromUrl(mobjSite.URL, "FedAuth");
                    }
                }
                lobjClient.UploadString(lstrFolderURL, "MKCOL", string.Empty);
                Connector.localCache.MarkAsDirty(mstrFolderURL, true);
                return true;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddFolder.CreateFolder() " + lstrFolderURL + " " + ex.Message, LoggingLevel.Error);
                return false;
            }
        }
        #endregion
    }
}
