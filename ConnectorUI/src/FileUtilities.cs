/*
 * Runs the file actions of a remote document-library browser: check-out, check-in through a
 * version dialog, discarding a check-out, URL checks, opening, downloading, saving, and copying
 * files or links to the clipboard. Check-out, check-in and discard go through static Connector
 * calls using the credentials in moCurrentSite, while the Site property is reassigned by
 * DownloadFile and copied into moCurrentSite by OpenOfficeNonOfficeDocuments, so which constructor
 * ran and which method ran last decide the credentials used. Opening ends in
 * OpenOfficeNonOfficeDocuments: Word, Excel and PowerPoint types are started in their executable
 * with the server URL, and other types go to the Windows shell. A new file is first created empty
 * in the temp folder, uploaded through DragNDrop and checked out. When a started Office process
 * exits, the exit handler marks its folder in the connector cache and, on the UI dispatcher,
 * refreshes the list if that folder is the one on screen.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;
using System.Diagnostics;
using System.Windows.Controls;

using Utility;
using System.Drawing;
using System.Windows.Threading;
using SharePointConnector;

namespace ConnectorUI
{
    public class FileUtilities
    {
        #region Members

        /// <summary>
        /// Signature of the parameterless callbacks queued on a Dispatcher with BeginInvoke, such
        /// as HideProgressBar in OpenFile and the refresh work in myProcess_Exited.
        /// </summary>
        public  delegate void UpdaterDelegate();
        private delegate void ShowCheckInDelegate(string pstrFileURL);
        private delegate void ShowMessageDelegate(string pstrShowMessage);
        /// <summary>
        /// List view whose selection DragNDrop reads in SaveFile, CopyLinkFile and CopyFile, and
        /// which it receives for new-file uploads; only the first constructor sets it.
        /// </summary>
        private ListView mlvDirectoryView;
        /// <summary>
        /// Site whose URL, user ID, password and domain go to the check-out, check-in and discard
        /// calls; the first constructor sets it, OpenFile with a search, update or version-history
        /// tab replaces it, and OpenOfficeNonOfficeDocuments copies Site into it.
        /// </summary>
        private Site moCurrentSite = null;
        private string mstrCurrentFolder;
        /// <summary>
        /// Check-in dialog, built new on each CheckInfiles call; its SubmitClicked handler copies
        /// the user's choices into the fields below.
        /// </summary>
        public  CheckInVersion moChkInVersion;
        /// <summary>
        /// CheckInfiles rounds this value to a whole number and adds one to get the major version
        /// offered in the dialog.
        /// </summary>
        private double mdblCurrentVersion;
        private double mdblMajorVersion;
        /// <summary>
        /// These fields are written by moChkInVersion_SubmitClicked while the modal dialog is open
        /// and read by CheckInfiles after ShowDialog returns; nothing resets them between calls, so
        /// an earlier submit's values remain if a later dialog closes without raising
        /// SubmitClicked.
        /// </summary>
        private double ldSelectedVersion;
        public  bool lblnOkClick;
        private bool lblnKeepCheckOut;
        private string lstrVersionComment = string.Empty;
        private string lstrVersionType = string.Empty;


        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Sets moCurrentSite and Site to the same site, so the connector calls and the URL
        /// rewriting both start from one set of credentials.
        /// </summary>
        public FileUtilities(MainFrame pobjMainfrme, SidePanel pobjSidePanel, ListView plvDirectoryView, Site poCurrentSite, string pstrCurrentFolder)
        {
            this.MainFrameControl = pobjMainfrme;
            this.SidePanelControl = pobjSidePanel;
            this.mlvDirectoryView = plvDirectoryView;
            this.moCurrentSite = poCurrentSite;
            this.mstrCurrentFolder = pstrCurrentFolder;
            this.CurrentFolder = pstrCurrentFolder;
            this.Site = poCurrentSite;

        }

        /// <summary>
        /// Leaves every control and site reference null, so only members that touch none of them
        /// work until the properties are assigned.
        /// </summary>
        public FileUtilities()
        {
        }

        /// <summary>
        /// Sets Site but not moCurrentSite or the list view; OpenOfficeNonOfficeDocuments copies
        /// Site into moCurrentSite before its own connector calls, but CheckOutfiles, CheckInfiles
        /// and DiscardCheckOutfiles read moCurrentSite as it stands.
        /// </summary>
        public FileUtilities(MainFrame pobjMainfrme, SidePanel pobjSidePanel, string pstrCurrentFolder, Site pobjSite)
        {
            this.MainFrameControl = pobjMainfrme;
            this.SidePanelControl = pobjSidePanel;
            this.CurrentFolder = pstrCurrentFolder;
            this.Site = pobjSite;
        }

        #endregion

        #region Properties

        public MainFrame MainFrameControl { get; set; }
        public SidePanel SidePanelControl { get; set; }
        public string SelectedItem { get; set; }
        public Site Site { get; set; }
        /// <summary>
        /// The backing field is also the folder that every DragNDrop here is built with, so
        /// assigning this property changes the folder used by later selection reads and uploads.
        /// </summary>
        public string CurrentFolder
        {
            get
            {
                return this.mstrCurrentFolder;
            }
            set
            {
                this.mstrCurrentFolder = value;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Checks out each URL in turn and returns only the last call's result: with three files
        /// where the first fails and the last succeeds it returns true, and lstrErrorMessage
        /// likewise holds only the last message. Any exception, for example from a null
        /// moCurrentSite, is logged and gives false.
        /// </summary>
        [STAThread]
        public bool? CheckOutfiles(string[] lArrSelectedFiles)
        {
            string lstrErrorMessage = string.Empty;
            bool? lblnResult = false;

            try
            {
                SelectedItem = lArrSelectedFiles[0].Substring((lArrSelectedFiles[0].LastIndexOf("/") + 1));

                if (lArrSelectedFiles != null)
                {
                    foreach (string s in lArrSelectedFiles)
                    {
                        lblnResult = Connector.CheckOutFile(moCurrentSite.URL , 
                                                                moCurrentSite.UserID , 
                                                                moCurrentSite.Password , 
                                                                moCurrentSite.Domain , 
                                                                s, 
                                                                string.Empty,
                                                                out lstrErrorMessage);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message,LoggingLevel.Error);
                lblnResult = false;
            }
            return lblnResult;
        }

        /// <summary>
        /// Shows the modal version dialog, then checks the file in as a major or minor version
        /// according to the user's choice, and afterwards either shows a lock message or checks the
        /// file out again when keep-checked-out was chosen. An empty file name or version skips
        /// everything, and any exception is logged without being rethrown.
        /// </summary>
        public void CheckInfiles(string lstrFileName, string lstrVersion)
        {
            string lstrErrorMessage = string.Empty;
            
            Document lobjDocument = new Document();

            bool? lblnIsFileCheckin = false;

            try
            {
                // if the file doesn't exist, the action window must not appear showing check in check out options with an undefined version number

                //check that we have some input to work with before we show the Check In Check Out dialog

                if (lstrFileName != string.Empty && lstrVersion != string.Empty)
                {
                    // Convert.ToInt32 rounds to the nearest whole number, with ties going to the
                    // even one: a current version of 1.6 gives 2 and a major version of 3.0, 1.4
                    // gives 2.0, and 2.5 rounds to 2 and gives 3.0.
                    mdblMajorVersion = Convert.ToDouble( Convert.ToInt32( mdblCurrentVersion) + 1 );

                    moChkInVersion = new CheckInVersion();
                    moChkInVersion.MinorVersion = Convert.ToDouble( lstrVersion) ;
                    moChkInVersion.MajorVersion = mdblMajorVersion;
                    moChkInVersion.SidePanelControl = this.SidePanelControl;
                    moChkInVersion.SelectedFileURL = lstrFileName;
                    // The handler runs while ShowDialog blocks, so the version type, comment and
                    // flags are already set when ShowDialog returns to the checks below.
                    moChkInVersion.SubmitClicked += new EventHandler(moChkInVersion_SubmitClicked);
                    moChkInVersion.ShowDialog();

                    // Only the exact strings "Major" and "Minor" lead to a check-in; any other
                    // value skips it and leaves the result false.
                    if (lstrVersionType == "Major")
                    {
                        lblnIsFileCheckin = Connector.CheckInFile(moCurrentSite.URL , 
                                                                  moCurrentSite.UserID , 
                                                                  moCurrentSite.Password , 
                                                                  moCurrentSite.Domain , 
                                                                  lstrFileName, 
                                                                  lstrVersionComment, 
                                                                  "Major", 
                                                                  out lstrErrorMessage);

                    } 
                    else if (lstrVersionType == "Minor")
                    {
                        lblnIsFileCheckin = Connector.CheckInFile(moCurrentSite.URL , 
                                                                  moCurrentSite.UserID , 
                                                                  moCurrentSite.Password , 
                                                                  moCurrentSite.Domain , 
                                                                  lstrFileName, 
                                                                  lstrVersionComment, 
                                                                  "Minor",out lstrErrorMessage);

                    }

                    // The result is a bool?, so a null from CheckInFile does not equal false and
                    // goes on to the keep-checked-out test instead of the lock message.
                    if (lblnIsFileCheckin == false && lblnOkClick)
                    {
                        if (true)
                        {
                            MessageWindow moMsgWindow = new MessageWindow();
                            moMsgWindow.Show("This document is already checked out by another user. Check in operation cannot be performed.", "File Locked", "OK", "Error");
                            moMsgWindow.ShowDialog();
                        }
                    }
                    else if (lblnKeepCheckOut)
                    {
                        // Checking the file out again straight after a successful check-in leaves
                        // it checked out once the new version is stored; the new result replaces
                        // the check-in result.
                        lblnIsFileCheckin = Connector.CheckOutFile(moCurrentSite.URL , 
                                                                   moCurrentSite.UserID , 
                                                                   moCurrentSite.Password , 
                                                                   moCurrentSite.Domain , 
                                                                   lstrFileName , 
                                                                   string.Empty,
                                                                     out lstrErrorMessage);

                    }

                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("FileUtilities.CheckInfiles()  " + ex.Message, LoggingLevel.Error);
            }
        }



        /// <summary>
        /// Uses the same pattern as CheckOutfiles: each URL is discarded in turn, only the last
        /// call's result is returned, and an exception is logged and gives false.
        /// </summary>
        public bool? DiscardCheckOutfiles(string[] lArrSelectedFiles)
        {
            string lstrErrorMessage = string.Empty;
            bool? lblnResult = false;
            
            try
            {
                SelectedItem = lArrSelectedFiles[0].Substring((lArrSelectedFiles[0].LastIndexOf("/") + 1));
                
                if (lArrSelectedFiles != null)
                {
                    foreach (string s in lArrSelectedFiles)
                    {
                        lblnResult = Connector.DiscardheckOutFile(   moCurrentSite.URL,
                                                                            moCurrentSite.UserID ,
                                                                            moCurrentSite.Password,
                                                                            moCurrentSite.Domain, s, out lstrErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                lblnResult = false;
            }
            return lblnResult;
        }

        /// <summary>
        /// Returns true when the requests below succeed or when no request is made, and false on
        /// any exception. When the side panel site's user ID and password are both non-empty, the
        /// URL is fetched with those credentials trimmed. Otherwise the first saved site whose URL
        /// occurs inside pstrUrl is used, and only when that site has an authentication key are the
        /// Lists.asmx service and the URL requested with FedAuth cookies. A URL that matches no
        /// saved site, or matches one without a key, returns true with no request at all.
        /// </summary>
        public bool IsValidURLWebClient(string pstrUrl)
        {
            using (ExtendedWebClient request = new ExtendedWebClient())
            {
                try
                {
                    if (this.SidePanelControl.CurrentSite.UserID != "" && this.SidePanelControl.CurrentSite.Password != "")
                    {
                        request.Credentials = new NetworkCredential(this.SidePanelControl.CurrentSite.UserID.Trim(), this.SidePanelControl.CurrentSite.Password.Trim());
                        request.DownloadString(pstrUrl);
                    }
                    else
                    {
                        SharePointSites oSPD = new SharePointSites();

                        foreach (Site objSite in oSPD.Sites)
                        {
                            if (pstrUrl.Contains(objSite.URL))
                            {
                                if (objSite.AuthenticationKey != string.Empty)
                                {
                                    request.Credentials = CredentialCache.DefaultCredentials;
                                    CookieContainer cookieContainer = Connector.ExtractCookieContainerFromUrl(pstrUrl, "FedAuth");
                                    request._container = cookieContainer;
                                    request.DownloadString(pstrUrl + "/_vti_bin/Lists.asmx");
                                    request.DownloadString(pstrUrl);
                                    
                                }
                                break;
                            }
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Every exception gives false, whether or not its message mentions 404.
                    if (ex.Message.Contains("404"))
                    {
                        return false;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Works like the single-argument overload but with the caller's credentials, which are not
        /// trimmed. In the credential branch the Lists.asmx service is requested before the URL
        /// itself, so a server that fails that request also fails the check.
        /// </summary>
        public bool IsValidURLWebClient(string pstrUrl, string pstrUserID, string pstrPassword)
        {
            using (ExtendedWebClient request = new ExtendedWebClient())
            {
                try
                {
                    if (pstrUserID != "" && pstrPassword != "")
                    {
                        request.Credentials = new NetworkCredential(pstrUserID, pstrPassword);
                        request.DownloadString(pstrUrl + "/_vti_bin/Lists.asmx");
                        request.DownloadString(pstrUrl); // request.DownloadString ALWAYS succeeds if the host exists so try to download some existing file within the server
                    }
                    else
                    {
                        SharePointSites oSPD = new SharePointSites();

                        foreach (Site objSite in oSPD.Sites)
                        {
                            if (pstrUrl.Contains(objSite.URL))
                            {
                                if (objSite.AuthenticationKey != string.Empty)
                                {
                                    request.Credentials = CredentialCache.DefaultCredentials;
                                    CookieContainer cookieContainer = Connector.ExtractCookieContainerFromUrl(pstrUrl, "FedAuth");
                                    request._container = cookieContainer;
                                    request.DownloadString(pstrUrl + "/_vti_bin/Lists.asmx");
                                    request.DownloadString(pstrUrl);
                                    
                                }
                                break;
                            }
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("404"))
                    {
                        return false;
                    }
                    return false;
                }
            }
            
        }

        /// <summary>
        /// Opens a file chosen by its URL. Types other than Word, Excel, CSV and PowerPoint are
        /// downloaded to the temp folder and opened from there under the "DOWNLOADED_FILE" tab.
        /// Office types, and files whose download fails, are passed on by their server URL with an
        /// empty tab. The progress bar is hidden at the end on every path.
        /// </summary>
        public void OpenFile(string pstrFileURL)
        {
            String strTempLocation = string.Empty;
            String strFileNamefinal = string.Empty;
            String strFileName = string.Empty;
            String strFileExtn = string.Empty;
            Boolean blnDownload = false;

            strTempLocation = Helper.GetTempPath();

            try
            {
                strFileName = pstrFileURL;

                bool lblnFileExists = true;

                if (lblnFileExists)
                {
                    string strTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(strFileName);
                    strFileNamefinal = strFileName.Substring(strFileName.LastIndexOf("/") + 1);
                    strFileExtn = strFileName.Substring(strFileName.LastIndexOf(".") + 1);
                    strTempLocation = strTempLocation + "\\" + strFileNamefinal;

                    // The test ignores case through ToUpper; CSV counts among the Office types and
                    // is opened by URL instead of being downloaded.
                    if ((strFileExtn.ToUpper() != "DOC") && (strFileExtn.ToUpper() != "DOCX") && (strFileExtn.ToUpper() != "XLS") && (strFileExtn.ToUpper() != "XLSX") && (strFileExtn.ToUpper() != "PPT") && (strFileExtn.ToUpper() != "PPTX") && (strFileExtn.ToUpper() != "CSV"))
                    {
                        // A non-empty Norvevik URL for the file is used as the download source;
                        // otherwise the plain URL is used.
                        if (strTempNorvevikURL != string.Empty)
                        {
                            blnDownload = DownloadFile(strTempNorvevikURL, strTempLocation);
                        }
                        else
                        {
                            blnDownload = DownloadFile(strFileName, strTempLocation);
                        }

                    }

                    // DownloadFile also puts the downloaded file on the clipboard as a file drop,
                    // so opening a non-Office file this way replaces the clipboard contents.
                    if (blnDownload)
                    {
                        strFileNamefinal = strTempLocation;
                        OpenOfficeNonOfficeDocuments(strFileNamefinal, false, "DOWNLOADED_FILE");
                    }
                    else
                    {
                        strFileNamefinal = strFileName;
                        OpenOfficeNonOfficeDocuments(strFileNamefinal, false, string.Empty);
                    }
                }
                else
                {
                    string strfile = "";
                    strFileNamefinal = strFileName.Substring(strFileName.LastIndexOf("/") + 1);
                    if (strFileNamefinal.Contains("%20"))
                    {
                        strfile = strFileNamefinal.Replace("%20", " ");
                    }

                    ConnectorHelper.ShowMessage("( " + strfile.Trim() + " ) cannot be found at the specified directory level. The directory name may have changed.", "Directory not found", "Ok", "Error");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message , LoggingLevel.Error);
            }
            // These lines run after success and after a logged exception alike; BeginInvoke queues
            // the hide on the main frame's UI thread, which works whichever thread runs this
            // method.
            MainFrameControl.OperationCompleted = true;
            MainFrameControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
           new UpdaterDelegate(MainFrameControl.HideProgressBar));

        }
        
        /// <summary>
        /// Used by views that pass a full URL and a site. For the update, search and
        /// version-history tabs the URL is kept whole and moCurrentSite is replaced by the given
        /// site. For any other tab only the last URL segment is passed on and stored in
        /// SelectedItem, and OpenOfficeNonOfficeDocuments then treats that name as the file URL
        /// after ReplaceSpecialCharacterofURL.
        /// </summary>
        public void OpenFile(string pstrSourcePath, Site posite, string pstrTab)
        {
            string strFileName = string.Empty;
            string strTempLocation = string.Empty;
            String strFileExtn = string.Empty;

            try
            {
                // the Search tab, Update tab and Version History view pass the file URL and site directly
                Helper.GetBelveTecApplicationDataPath();

                if (pstrTab == "UPDATETAB" || pstrTab == "SEARCHTAB" || pstrTab == "VERSIONHISTORY")
                {
                    moCurrentSite = posite;
                    strFileName = pstrSourcePath;
                }
                else
                {
                    strFileName = pstrSourcePath.Substring(pstrSourcePath.LastIndexOf("/") + 1);
                    SelectedItem = strFileName;
                }

                OpenOfficeNonOfficeDocuments(strFileName, false, pstrTab);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }




        /// <summary>
        /// Opens a document by its extension, or, when pblnIsNewFile is true, first creates an
        /// empty one in the temp folder, uploads it into the side panel's FolderURL and checks it
        /// out. DOC and DOCX go to WINWORD.EXE, CSV, XLS and XLSX to EXCEL.EXE, and PPT and PPTX to
        /// POWERPNT.EXE, each with the server URL; other types go to the shell. It returns false
        /// when a new-file upload reports failures, on a Word or Excel COM error, or on any other
        /// exception after showing an unsupported-type message, and true otherwise.
        /// </summary>
        public bool OpenOfficeNonOfficeDocuments(string pstrFileName, bool pblnIsNewFile, string pstrTab)
        {
            Word.Application lobjWordApp = null;
            Word.Document lobjWordDoc = null;
            string lstrHTMLContent = string.Empty;
            string lstrFileExtn = string.Empty;
            string lstrFilePath = string.Empty;
            string lstrFileName = string.Empty;
            Int32 lintIndex = -1;
            object lobjFileURL = null;
            object lobjFalsevalue = false;
            object lobjMissingValue1 = System.Reflection.Missing.Value;
            try
            {
                // to set the site details when opened from Nintex workflow tab and Version History Dialog
                if (Site != null)
                {
                    moCurrentSite = Site;
                }
                else if (this.MainFrameControl != null)
                {
                    this.Site = this.MainFrameControl.mobjSite;
                }

                if (pstrTab != "DOWNLOADED_FILE" && pstrTab != "UPDATETAB" && pstrTab != "SEARCHTAB" && pstrTab != "VERSIONHISTORY")
                {
                    lstrFileName = pstrFileName;

                    if (pblnIsNewFile)
                    {
                        lstrFileName = SidePanelControl.FolderURL + "/" + pstrFileName;
                    }

                    lstrFileName = ReplaceSpecialCharacterofURL(Site, lstrFileName);

                    lobjFileURL = lstrFileName;

                    moCurrentSite = Site;
                }
                else
                {
                    // URLs from the download, update, search and version-history paths are
                    // rewritten only when they contain moCurrentSite's URL; a local temp path from
                    // OpenFile does not, and is used as given.
                    if (pstrFileName.Contains(moCurrentSite.URL))
                    {
                        pstrFileName = ReplaceSpecialCharacterofURL(moCurrentSite, pstrFileName);
                    }
                    lobjFileURL = pstrFileName;
                }

                lintIndex = pstrFileName.LastIndexOf(".");

                // A name with no dot, or one ending in a dot, leaves the extension empty, so it
                // reaches the default case.
                if (lintIndex != -1) // to avoid the failure of such file name as avvxcf.
                {
                    lstrFileExtn = pstrFileName.Substring(lintIndex + 1);
                }
                else
                {
                    lstrFileExtn = string.Empty;
                }
                // The temp file takes pstrFileName as given; for a new file this is the bare name,
                // so "Notes.docx" is created as "<temp>\Notes.docx" and lVarFiles is the one-item
                // list handed to the upload.
                object strTempLocation = Helper.GetTempPath() + "\\" + pstrFileName;
                string[] lVarFiles = new string[1] { Helper.GetTempPath() + "\\" + pstrFileName };
                // DragNDrop is built with this object's list view, moCurrentSite and folder, and
                // the main frame and side panel are copied onto it before any upload.
                DragNDrop lobjDragNDrop = new DragNDrop(this.mlvDirectoryView, moCurrentSite, this.mstrCurrentFolder);
                lobjDragNDrop.MainFrameControl = MainFrameControl;
                lobjDragNDrop.SidePanelControl = SidePanelControl;

                // A non-empty Norvevik URL replaces the file URL and is escaped with
                // Uri.EscapeUriString, so a space becomes %20 before the URL is used as a
                // command-line argument.
                string lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(lobjFileURL.ToString());

                if (lstrTempNorvevikURL != string.Empty)
                {
                    lobjFileURL = Uri.EscapeUriString(lstrTempNorvevikURL);
                }

                if (pblnIsNewFile)
                {
                    lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(SidePanelControl.FolderURL) + "/" + pstrFileName;
                }

                // Empty case labels share the code of the label below them, so DOC runs the DOCX
                // code, CSV and XLS run the XLSX code, and PPT runs the PPTX code.
                switch (lstrFileExtn.ToUpper())
                {
                    case "DOC":

                    case "DOCX":

                        try
                        {
                            if (pblnIsNewFile)
                            {
                                lobjWordApp = new Word.Application();
                                // The four Missing values let Word use its defaults for the
                                // template, new-template flag, document type and visibility.
                                lobjWordDoc = lobjWordApp.Documents.Add(ref lobjMissingValue1, ref lobjMissingValue1, ref lobjMissingValue1, ref lobjMissingValue1);

                                lobjWordDoc.SaveAs(ref strTempLocation,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjFalsevalue,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1,
                                           ref lobjMissingValue1);

                                // Closing the document and quitting Word before the upload
                                // releases Word's hold on the temp file, which is then uploaded
                                // and deleted.
                                lobjWordDoc.Close(ref lobjMissingValue1, ref lobjMissingValue1, ref lobjMissingValue1);
                                lobjWordApp.Quit(ref lobjMissingValue1, ref lobjMissingValue1, ref lobjMissingValue1);


                                // UploadFiles reports failures through FailedToUploadFiles; the
                                // temp copy is deleted before that check, and a non-empty failure
                                // list returns false before any check-out.
                                lobjDragNDrop.UploadFiles(lVarFiles);

                                File.Delete(strTempLocation.ToString());
                                if (!string.IsNullOrEmpty(lobjDragNDrop.FailedToUploadFiles))
                                {
                                    return false;
                                }
                                string ErrorMessage = string.Empty;

                                // The uploaded file is checked out under the folder URL plus name
                                // and the list is refreshed; the result and error text of the
                                // check-out are not examined, and the Norvevik lookup is then
                                // repeated for the file URL.
                                Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, SidePanelControl.FolderURL + "/" + pstrFileName, string.Empty,out ErrorMessage);
                                SidePanelControl.RefreshList();
                                lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(lobjFileURL.ToString());
                                if (lstrTempNorvevikURL != string.Empty)
                                {
                                    lobjFileURL = Uri.EscapeUriString(lstrTempNorvevikURL);
                                }
                            }
                            // LaunchFile gets the server URL, not the temp path, so Word opens the
                            // copy stored on the server.
                            LaunchFile("WINWORD.EXE", lobjFileURL.ToString(), pstrFileName);
                        }
                        catch (COMException ex)
                        {
                            Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                            return false;
                        }

                        break;

                    case "CSV":
                    case "XLS":
                    case "XLSX":

                        try
                        {
                            if (pblnIsNewFile)
                            {
                                // Excel follows the same create, save, close, quit, upload and
                                // check-out order as the Word case; the workbook is saved to the
                                // temp path with exclusive access mode.
                                Excel.Application lobjExcelApp = new Excel.Application();
                                Excel.Workbook lobjExcelWD = lobjExcelApp.Workbooks.Add(lobjMissingValue1);

                                lobjExcelWD.SaveAs(strTempLocation,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1,
                                                   lobjFalsevalue,
                                                   lobjMissingValue1,
                                                   Excel.XlSaveAsAccessMode.xlExclusive,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1,
                                                   lobjMissingValue1);

                                lobjExcelWD.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);

                                lobjExcelApp.Quit();

                                lobjDragNDrop.UploadFiles(lVarFiles);

                                File.Delete(strTempLocation.ToString());
                                if (!string.IsNullOrEmpty(lobjDragNDrop.FailedToUploadFiles))
                                {
                                    return false;
                                }
                                string ErrorMessage = string.Empty;

                                Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, SidePanelControl.FolderURL + "/" + pstrFileName, string.Empty, out ErrorMessage);

                                SidePanelControl.RefreshList();
                                lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(lobjFileURL.ToString());
                                // Unlike the Word case, this Norvevik URL is not passed through
                                // EscapeUriString here; LaunchFile still escapes it when it
                                // contains a space.
                                if (lstrTempNorvevikURL != string.Empty)
                                {
                                    lobjFileURL = lstrTempNorvevikURL;
                                }
                            }


                            LaunchFile("EXCEL.EXE", lobjFileURL.ToString(), pstrFileName);
                        }
                        catch (COMException ex)
                        {
                            Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                            return false;
                        }

                        break;

                    case "PPT":

                    case "PPTX":

                        try
                        {
                            if (pblnIsNewFile)
                            {
                                PowerPoint.Application lobjPPTApp = new PowerPoint.Application();
                                // msoTrue asks PowerPoint to give the new presentation a window.
                                PowerPoint.Presentation lobjslide = lobjPPTApp.Presentations.Add(Microsoft.Office.Core.MsoTriState.msoTrue);

                                // Saved in PowerPoint's default format; the third argument is the
                                // embed-fonts flag, given as msoTriStateMixed.
                                lobjslide.SaveAs(strTempLocation.ToString(),
                                    PowerPoint.PpSaveAsFileType.ppSaveAsDefault,
                                    Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                                lobjslide.Close();
                                lobjPPTApp.Quit();

                                lobjDragNDrop.UploadFiles(lVarFiles);

                                // Here the failure check comes before File.Delete, so after a
                                // failed upload the temp copy stays on disk.
                                if (!string.IsNullOrEmpty(lobjDragNDrop.FailedToUploadFiles))
                                {
                                    return false;
                                }

                                File.Delete(strTempLocation.ToString());
                                string ErrorMessage = string.Empty;

                                Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, SidePanelControl.FolderURL + "/" + pstrFileName, string.Empty,out ErrorMessage);

                                SidePanelControl.RefreshList();
                                lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(lobjFileURL.ToString());
                                if (lstrTempNorvevikURL != string.Empty)
                                {
                                    lobjFileURL = lstrTempNorvevikURL;
                                }
                            }

                            LaunchFile("POWERPNT.EXE", lobjFileURL.ToString(), pstrFileName);
                        }
                        catch (COMException ex)
                        {
                            // A COM error in this case is only logged; control reaches the break
                            // and the method returns true.
                            Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                        }

                        break;

                    // For a new file of any other type, a one-space file is written to the temp
                    // path (Append mode creates it when missing and adds to it when present), then
                    // uploaded and checked out, and the local copy is opened and not deleted. An
                    // existing file is passed to the shell by its URL.
                    default:

                        if (pblnIsNewFile)
                        {
                            moCurrentSite = Site;

                            StreamWriter lobjStreamWriter = null;
                            lobjStreamWriter = new StreamWriter(new FileStream(strTempLocation.ToString(), System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));
                            lobjStreamWriter.Write(" ");
                            lobjStreamWriter.Flush();
                            lobjStreamWriter.Close();

                            lobjDragNDrop.UploadFiles(lVarFiles);

                            if (!string.IsNullOrEmpty(lobjDragNDrop.FailedToUploadFiles))
                            {
                                return false;
                            }

                            string ErrorMessage1 = string.Empty;
                        
                            Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, SidePanelControl.FolderURL + "/" + pstrFileName, string.Empty, out ErrorMessage1);

                            SidePanelControl.RefreshList();
                            StartProcess(strTempLocation.ToString());
                        }
                        else
                        {
                            moCurrentSite = Site;
                            StartProcess(lobjFileURL.ToString());
                        }

                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception not caught inside a case, including failures from the site lookups
                // or connector calls, ends here and is shown to the user as an unsupported file
                // type.
                MessageWindow moMsgWindow = new MessageWindow();
                moMsgWindow.Show("Failed to open document.\nThere is no application associated with the specified file type.", "Unsupported File Type", "OK", "Error");
                moMsgWindow.ShowDialog();

                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
                return false;
            }
            finally
            {
                // Runs on every exit path; waiting for finalizers and forcing a collection lets
                // the runtime release the COM wrappers of the Office objects created above, which
                // are out of reach by then.
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }

        }


        private void LaunchFile(string executableName, string fileURL, string pstrFileName)
        {
            if (fileURL.Contains(' '))
            {
                fileURL = Uri.EscapeUriString(fileURL);
            }
            
            Process process = new Process();
            process.StartInfo.FileName = executableName;
            process.StartInfo.Arguments = fileURL;
            process.EnableRaisingEvents = true;
            process.Exited += new EventHandler(myProcess_Exited);
            process.Start();
        }

        // Handled the associated application on closing
        private void myProcess_Exited(object sender, System.EventArgs e)
        {
            // Exited is raised on a thread-pool thread, so the work that touches the navigation
            // service and the list is queued on the main frame's dispatcher.
            Process myProcess = sender as Process;

            if (myProcess != null)
            {
                this.SidePanelControl.MainFrameControl.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                {
                    string strFileIdentity = myProcess.StartInfo.Arguments.Substring(0, myProcess.StartInfo.Arguments.LastIndexOf("/"));

                    strFileIdentity = Uri.UnescapeDataString(strFileIdentity);

                    // The displayed folder is taken as the navigation content's text up to its
                    // last "~", so that text must contain a "~" for Substring to succeed.
                    string strCurrentLocation = SidePanelControl._mainFrame.NavigationService.Content.ToString().Substring(0,SidePanelControl._mainFrame.NavigationService.Content.ToString().LastIndexOf("~"));

                    // The folder is marked in the cache on every exit, before and apart from the
                    // on-screen comparison.
                    Connector.localCache.MarkAsDirty(strFileIdentity, true);
                    string lstrTempNorvevikURL = URLLookUpDictionary.GetNorvevikURL(strCurrentLocation);
                    if (lstrTempNorvevikURL != string.Empty)
                    {
                        strCurrentLocation = lstrTempNorvevikURL;
                    }

                    // this condition is to exclude the corner case where the opened file may not be in the same directory as the currently displayed list view
                    if (strCurrentLocation == strFileIdentity)
                    {
                        SidePanelControl.RefreshList();
                    }
                }));

                // Unsubscribing runs on the exit thread right after the delegate is queued; the
                // delegate still holds myProcess, so its StartInfo can still be read when it runs.
                myProcess.Exited -= new EventHandler(myProcess_Exited);
            }
        }


        /// <summary>
        /// Shows the Windows Open With dialog for a file through ShellExecuteEx with the "openas"
        /// verb. Size must hold the structure's marshalled size for the call to accept it, and a
        /// false return throws a Win32Exception, which picks up the error code that SetLastError =
        /// true keeps.
        /// </summary>
        static void OpenAs(string file)
        {
            ShellExecuteInfo info = new ShellExecuteInfo();
            info.Size = Marshal.SizeOf(info);
            info.Verb = "openas";
            info.File = file;
            info.Show = SW_NORMAL;

            if (!ShellExecuteEx(ref info))
            {
                throw new System.ComponentModel.Win32Exception();
            }
        }

        /// <summary>
        /// Show-window value passed in ShellExecuteInfo.Show so the dialog opens in a normal
        /// window.
        /// </summary>
        public const uint SW_NORMAL = 1;

        [DllImport("shell32.dll", SetLastError = true)]
        public extern static bool ShellExecuteEx(ref ShellExecuteInfo lpExecInfo);

        /// <summary>
        /// A string containing a dot is opened through its shell association (UseShellExecute), so
        /// a URL goes to the default handler; a string with no dot gets the Open With dialog. The
        /// test covers the whole string, so "C:\Users\a.b\Temp\notes" counts as having a dot and
        /// takes the first branch.
        /// </summary>
        private void StartProcess(string pstrFileName)
        {
            int lintIndex = pstrFileName.LastIndexOf(".");
            if (lintIndex != -1)
            {
                Process process = new Process();
                process.StartInfo.FileName = pstrFileName;
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
            else
            {
                OpenAs(pstrFileName);
            }
        }




        /// <summary>
        /// Downloads a server file to a local path, then puts that path on the clipboard as a file
        /// drop. It returns true only after both the write and the clipboard step; a null
        /// destination returns false, a WebException is logged and returns false, and any other
        /// exception returns false without logging.
        /// </summary>
        public bool DownloadFile(string lstrSourceFile, string lstrFullDestinationFilePath)
        {

            byte[] bytes;

            SharePointSites objSiteDictionary = new SharePointSites();

            // The saved site matching the URL's base replaces the Site property, which later calls
            // on this object such as OpenOfficeNonOfficeDocuments also read.
            Site objSite = objSiteDictionary.GetSite(Helper.GetBaseURL(lstrSourceFile));
            Site = objSite;

            string lstrTempNorvevikURL1 = URLLookUpDictionary.GetNorvevikURL(lstrSourceFile);
            if (lstrTempNorvevikURL1 != string.Empty)
            {
                lstrSourceFile = lstrTempNorvevikURL1;
            }

            // Called before the try; ReplaceSpecialCharacterofURL logs its own errors and returns
            // the URL as far as it was rewritten.
            lstrSourceFile = ReplaceSpecialCharacterofURL(Site, lstrSourceFile);

            try
            {
                if (lstrFullDestinationFilePath != null)
                {
                    ExtendedWebClient client = new ExtendedWebClient();
                    NetworkCredential objNetworkCredential = new NetworkCredential();

                    // Credentials are chosen in this order: a stored user ID gives explicit
                    // credentials with the domain; otherwise an authentication key gives the
                    // current Windows credentials plus FedAuth cookies; with neither, the request
                    // is sent without credentials.
                    if (Site.UserID != string.Empty)
                    {
                        client.Credentials = new NetworkCredential(Site.UserID, Site.Password, Site.Domain);

                        Uri lobjSourceUri;
                        // Over HTTPS the user ID and password are also sent up front in a Basic
                        // header, so "u" and "p" become "Basic dTpw"; ASCIIEncoding turns any
                        // non-ASCII character into "?".
                        if (Uri.TryCreate(lstrSourceFile, UriKind.Absolute, out lobjSourceUri) && lobjSourceUri.Scheme == Uri.UriSchemeHttps)
                        {
                            string lstrUserName = Site.UserID + ":" + Site.Password;

                            client.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(new ASCIIEncoding().GetBytes(lstrUserName)));
                        }

                        client.Headers.Add("UserAgent", "Microsoft Ignite");
                    }
                    else if (Site.AuthenticationKey != string.Empty)
                    {
                        client.Credentials = CredentialCache.DefaultCredentials;
                        CookieContainer cookieContainer = Connector.ExtractCookieContainerFromUrl(Site.URL, "FedAuth");
                        client._container = cookieContainer;
                    }
                    bool is_zip = false;

                    // DownloadData holds the whole file in memory before it is written, and
                    // WriteAllBytes overwrites any file already at the destination.
                    bytes = client.DownloadData(lstrSourceFile);

                    File.WriteAllBytes(lstrFullDestinationFilePath, bytes);

                    // The file drop carries the local path, and the four-byte "Preferred
                    // DropEffect" value, chosen by is_zip, which is false here, tells paste
                    // targets which drop effect to apply.
                    IDataObject dataObject = new DataObject(DataFormats.FileDrop, lstrFullDestinationFilePath);
                    var stream = new MemoryStream(4);

                    bytes = new byte[4] { (byte)(is_zip ? 2 : 5), 0, 0, 0 };
                    stream.Write(bytes, 0, bytes.Length);

                    dataObject.SetData("Preferred DropEffect", stream);
                    System.Windows.Clipboard.SetDataObject(dataObject);
                    return true;
                }

            }
            catch (WebException webEx)
            {

                Console.WriteLine("The following error occured : {0}", webEx.Status);

                Helper.WriteToLogFile(webEx.Message, LoggingLevel.Error);
            }
            catch (Exception ex)
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Offers a Save As dialog with the chosen row's Title as the suggested name and downloads
        /// the selected file to the path the user picks; cancelling returns at once. DownloadFile
        /// also places the saved file on the clipboard, and SelectedItem is set to the local path.
        /// An index outside the table's rows throws and is logged.
        /// </summary>
        public void SaveFile(DataTable pdtSharePointSiteDocLib, int pdtintIndex)
        {

            Microsoft.Win32.SaveFileDialog SaveFileDialog1 = new Microsoft.Win32.SaveFileDialog();

            SaveFileDialog1.Filter = "All files (*.*)|*.*";
            SaveFileDialog1.FilterIndex = 1;
            string[] SelectedItems;
            string lstrFileURL = string.Empty;
            string lstrLocalSavePath = string.Empty;
            string lstrSampleSaveTile = string.Empty;

            try
            {
                if (pdtSharePointSiteDocLib != null && (pdtSharePointSiteDocLib.Rows.Count > 0))
                {
                    lstrSampleSaveTile = pdtSharePointSiteDocLib.Rows[pdtintIndex]["Title"].ToString();

                    SaveFileDialog1.FileName = lstrSampleSaveTile;
                    if (SaveFileDialog1.ShowDialog() != true)
                    {
                        return;
                    }
                    DragNDrop objDragNDrop = new DragNDrop(mlvDirectoryView, moCurrentSite, this.mstrCurrentFolder);


                    SelectedItems = objDragNDrop.GetSelection();
                    // The source URL comes from the list view's first selected item, not from the
                    // table row that supplied the suggested name, so the two must point at the
                    // same file.
                    lstrFileURL = SelectedItems[0].ToString();
                    lstrLocalSavePath = SaveFileDialog1.FileName;
                    DownloadFile(lstrFileURL, lstrLocalSavePath);
                    SelectedItem = SaveFileDialog1.FileName;
                }

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }


        /// <summary>
        /// Puts one HTML anchor per selected item on the clipboard through ClipboardHtmlUtility:
        /// the link text is the last URL segment and the target is the Norvevik URL when one
        /// exists. Two files give "&lt;a href=\"u1\" &gt;a.docx &lt;/a&gt;&lt;a href=\"u2\"
        /// &gt;b.pdf &lt;/a&gt;"; a null selection copies nothing.
        /// </summary>
        public void CopyLinkFile(bool fileoption)
        {
            string lstrFileName = null;
            string[] arrSelectedFiles;
            string lstrFilePath = String.Empty;
            String strCopyLink = String.Empty;

            DragNDrop lobjDragNDrop = new DragNDrop(this.mlvDirectoryView, moCurrentSite, this.mstrCurrentFolder);

            arrSelectedFiles = lobjDragNDrop.GetSelection();

            if (arrSelectedFiles != null)
            {
                string strFinalLink = string.Empty;

                foreach (string str in arrSelectedFiles)
                {
                    lstrFilePath = str;

                    lstrFileName = lstrFilePath.Substring(lstrFilePath.LastIndexOf("/") + 1);

                    String hyperlink = null;

                    hyperlink = String.Format(html,
                        str,
                        lstrFileName
                        );

                    String lstrNorvevikURL = URLLookUpDictionary.GetNorvevikURL(str);

                    if (lstrNorvevikURL != string.Empty)
                    {
                        strFinalLink = strFinalLink + "<a href=\"" + lstrNorvevikURL + "\" >" + lstrFileName + " </a>";
                    }
                    else
                    {
                        strFinalLink = strFinalLink + "<a href=\"" + str + "\" >" + lstrFileName + " </a>";
                    }
                }

                ClipboardHtmlUtility.CopyToClipboard(strFinalLink);

            }

        }

        /// <summary>
        /// HTML clipboard template in which {0} is the file URL, used both as the source URL and as
        /// the link target, and {1} is the file name shown as the link text.
        /// </summary>
        const string html = "Version:0.9 StartHTML:<<<<<<<1\r\n" +
                                    "EndHTML:<<<<<<<2\r\n" +
                                    "StartFragment:<<<<<<<3\r\n" +
                                    "EndFragment:<<<<<<<4\r\n" +
                                    "SourceURL: {0}\r\n" +
                                    "<html>\r\n" +
                                    "<body>\r\n" +
                                    "<!--StartFragment-->\r\n" +
                                    "<a href='{0}'>{1}</a>\r\n" +
                                    "<!--EndFragment-->\r\n" +
                                    "</body>\r\n" +
                                    "</html>";

        /// <summary>
        /// Copies the selected items to the clipboard either as files or as text. With fileoption
        /// true, each item is downloaded to the temp folder under its last URL segment, and the
        /// paths that downloaded successfully become a file-drop list. With fileoption false, the
        /// unescaped and rewritten URLs are joined into plain text, and a Norvevik URL replaces
        /// that text when one exists for it.
        /// </summary>
        public void CopyFile(bool fileoption)
        {

            string[] arrSelectedFiles;
            string lstrFilePath = String.Empty;
            String tempLocalFileCopyFolderPath = String.Empty;
            string lstrFileName = null;
            string lstrFilePath1 = null;
            string lstrFilePath2 = null;
            string lstrFilePath3 = null;
            string clipBoardText = string.Empty;
            string lFinalclipBoardText = null;
            string strCopyLink = null;

            DragNDrop lobjDragNDrop = new DragNDrop(this.mlvDirectoryView, moCurrentSite, this.mstrCurrentFolder);
            arrSelectedFiles = lobjDragNDrop.GetSelection();
            // The selection must contain at least one item; a null or empty selection throws here,
            // outside any try.
            String strFile = arrSelectedFiles[0].ToString();

            StringCollection files;
            files = new StringCollection();
            bool res;
            foreach (string str in arrSelectedFiles)
            {

                tempLocalFileCopyFolderPath = Helper.GetTempPath();

                // Each DownloadFile call also puts its own file on the clipboard, and the final
                // SetFileDropList below replaces those with the full list.
                if (fileoption == true)
                {
                    lstrFileName = str.Substring(str.LastIndexOf("/") + 1);
                    tempLocalFileCopyFolderPath = tempLocalFileCopyFolderPath + "\\" + lstrFileName;
                    res = DownloadFile(str, tempLocalFileCopyFolderPath);
                    if (res)
                    {
                        files.Add(tempLocalFileCopyFolderPath);
                    }
                }
                else
                {

                    // Unescaping turns "%20" into spaces before ReplaceSpecialCharacterofURL
                    // rewrites the list name with the side panel's current site.
                    string lstrSelectedFilePath = System.Uri.UnescapeDataString(str);
                    lstrSelectedFilePath = ReplaceSpecialCharacterofURL(SidePanelControl.CurrentSite, lstrSelectedFilePath);

                    if (arrSelectedFiles.Length == 1)
                    {
                        clipBoardText = lstrSelectedFilePath;
                    }
                    else if (clipBoardText == string.Empty)
                    {
                        clipBoardText = lstrSelectedFilePath;
                    }
                    else
                    {
                        clipBoardText = clipBoardText + ",  " + lstrSelectedFilePath;
                    }

                    if (str.LastIndexOf(".") == -1)
                    {
                        lstrFileName = str.Substring(str.LastIndexOf("/") + 1);

                        String hyperlink = null;

                        hyperlink = String.Format(html,
                            str,
                            lstrFileName
                            );

                        lstrFilePath2 = "<p><a href=\"" + str + "\" >" + lstrFileName + "</a><p>";
                        strCopyLink = strCopyLink + lstrFilePath2;

                        files.Add(strCopyLink);
                    }
                    else
                    {
                        lstrFileName = str.Substring(str.LastIndexOf("/") + 1);

                        String hyperlink = null;

                        hyperlink = String.Format(html,
                            str,
                            lstrFileName
                            );

                        lstrFilePath3 = "<p><a href=\"" + str + "\" >" + lstrFileName + "</a><p>";
                        strCopyLink = strCopyLink + lstrFilePath3;
                    }


                }

            }
            if (fileoption == true)
            {
                // When no download succeeded, SetFileDropList is not called and the clipboard
                // keeps whatever was there before.
                if (files.Count > 0)
                {
                    System.Windows.Clipboard.SetFileDropList(files);
                }
            }
            else
            {
                // The lookup is done on the whole joined text, so with several items it is the
                // combined string that gets looked up, not each URL.
                string lstrNorvevikURL = URLLookUpDictionary.GetNorvevikURL(clipBoardText);
                if (lstrNorvevikURL != string.Empty)
                {
                    System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, lstrNorvevikURL);
                }
                else
                {
                    System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, clipBoardText);
                }
            }



        }


        /// <summary>
        /// Copies the dialog's results into this object's fields; a failure while reading them is
        /// logged and leaves the earlier values in place.
        /// </summary>
        private void moChkInVersion_SubmitClicked(object sender, EventArgs e)
        {
            try
            {
                ldSelectedVersion = moChkInVersion.ldblSelectedVersion;
                lstrVersionComment = moChkInVersion.VersionComment;
                lstrVersionType = moChkInVersion.VersionType;
                lblnOkClick = moChkInVersion.ButtonClick;
                lblnKeepCheckOut = moChkInVersion.KeepCheckOut;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }

        }

        public string ReplaceInternalNameOfURL(Site poSite, string pstrFileURL)
        {
            string lstrListName = string.Empty;
            string lstrInternalListName = string.Empty;
            string lstrFileURL = string.Empty;
            string lstrFileName = string.Empty;
            lstrFileURL = pstrFileURL;
            lstrListName = Connector.GetListNameFromURL(poSite.URL, pstrFileURL, out lstrFileName);

            lstrInternalListName = Connector.GetInternalListName(poSite.URL, lstrListName, poSite.UserID, poSite.Password, poSite.Domain);
            if ((lstrInternalListName != string.Empty) && (lstrInternalListName != lstrListName))
            {
                lstrFileURL = pstrFileURL.ToLower().Replace(lstrListName.ToLower(), lstrInternalListName.ToLower());
            }
            return lstrFileURL;
        }

        public string ReplaceSpecialCharacterofURL(Site poSite, string pstrFileURL)
        {
            string lstrFileURL = pstrFileURL;
            string lstrListName = string.Empty;
            string lstrInternalListName = string.Empty;
            string lstrRealFileName = string.Empty;
            string lstrFileName = string.Empty;
            try
            {
                lstrFileName = pstrFileURL.Substring(pstrFileURL.LastIndexOf("/") + 1);

                lstrListName = Connector.GetListNameFromURL(poSite.URL, pstrFileURL, out lstrRealFileName);

                lstrInternalListName = Connector.GetInternalListName(poSite.URL, lstrListName, poSite.UserID, poSite.Password, poSite.Domain);
                if ((lstrInternalListName != string.Empty) && (lstrInternalListName != lstrListName))
                {
                    lstrFileURL = pstrFileURL.ToLower().Replace(lstrListName.ToLower(), lstrInternalListName.ToLower());
                }

                // Replace changes every occurrence of the lowercased last segment, so the same
                // text appearing earlier in the path is also swapped for the original file name.
                lstrFileURL = lstrFileURL.Replace(lstrFileURL.Substring(lstrFileURL.LastIndexOf("/") + 1), lstrFileName);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }

            return lstrFileURL;

        }

        /// <summary>
        /// Reports whether a URL can be opened for reading, using the stored user, password and
        /// domain when a user ID is set and the current Windows credentials otherwise. The URL is
        /// unescaped first, so "%20" becomes a space before the request; any exception is logged
        /// and gives false.
        /// </summary>
        private bool RemoteFileExists(string url)
        {
            bool lblnStatus = false;
            string lstrFileUrl = string.Empty;
            NetworkCredential objNetworkCredential = new NetworkCredential();
            using (WebClient wc = new WebClient())
            {
                try
                {

                    lstrFileUrl = Uri.UnescapeDataString(url.ToString());

                    if (moCurrentSite.UserID != string.Empty)
                    {
                        wc.Credentials = new NetworkCredential(moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain);
                    }
                    else
                    {
                        wc.Credentials = CredentialCache.DefaultCredentials;
                    }

                    Stream objStream = wc.OpenRead(lstrFileUrl);

                    if (objStream != null)
                    {
                        lblnStatus = true;
                    }
                    else
                    {
                        lblnStatus = false;
                    }
                }
                catch (Exception ex)
                {
                    Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);

                    lblnStatus = false;
                }
            }
            return lblnStatus;
        }
        #endregion
    }
}
