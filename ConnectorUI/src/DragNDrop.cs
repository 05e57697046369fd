/*
 * Moves files between the local machine and the SharePoint folder shown in the list view: it
 * uploads files dropped or pasted from Windows Explorer or Outlook, and pushes selected server
 * files or links out through the clipboard or a drag. Every upload path follows the same order for
 * each file. It checks whether the name already exists in the target folder through a fresh
 * directory listing. A new file is uploaded directly; an existing one is checked out, uploaded and
 * checked in as a minor version. After the loop the side panel's upload flags are set and, for
 * path-based uploads, the UI refresh is queued on the dispatcher.
 */
#region Using Diectives

using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;

using SharePointConnector;
using Utility;
#endregion

namespace ConnectorUI
{
    /// <summary>
    /// Holds the list view, site and server folder that every operation works against; one instance
    /// serves both the upload direction (drop, paste) and the download direction (copy, drag out).
    /// </summary>
    public class DragNDrop
    {
        #region  Member variables
        /// <summary>
        /// Read only by the submit handler below, which copies its two option strings into the
        /// fields further down.
        /// </summary>
        DuplicateFileMessageBox lobjDuplicateFileMessageBox;
        /// <summary>
        /// Replaced with a new instance at the start of each upload or drag-out call, so two
        /// overlapping calls on one instance share whichever was created last.
        /// </summary>
        FileUtilities mobjFileUtilities;
        public MainFrame MainFrameControl { get; set; }

        public SidePanel SidePanelControl { get; set; }

        public string SelectedItem { get; set; }

        /// <summary>
        /// Accumulates failed names across calls and is never reset here: the first failure stores
        /// "\n name", later ones append " \n name".
        /// </summary>
        public string FailedToUploadFiles { get; set; }

        /// <summary>
        /// Source of every selection read; each selected item is expected to be a DataRowView whose
        /// row carries the URL, ows_ID, TITLE and " " columns.
        /// </summary>
        private System.Windows.Controls.ListView mlvDirectoryView;

        /// <summary>
        /// Supplies the URL and credentials for every server call and existence check.
        /// </summary>
        private Site moCurrentSite;
        /// <summary>
        /// Server folder that uploads target and that duplicate checks list; the page URL for
        /// check-out and check-in is this value plus "/" plus the file name.
        /// </summary>
        private string mstrCurrentFolder;

        /// <summary>
        /// Set by the submit handler and cleared at the end of the path-based upload, so each value
        /// lasts for at most one upload batch.
        /// </summary>
        string lstrCheckBoxValue = string.Empty;
        string lstrButtonValue = string.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// Full constructor; the two UI controls it stores are required by the path-based upload
        /// (which reads the side panel's folder and site) and by the paste and Outlook paths that
        /// signal the main frame.
        /// </summary>
        public DragNDrop(System.Windows.Controls.ListView plvDirectoryView, Site poCurrentSite, string pstrCurrentFolder, SidePanel pobjSidePanelControl, MainFrame pobjMainFrameControl)
        {
            mlvDirectoryView = plvDirectoryView;
            moCurrentSite = poCurrentSite;
            mstrCurrentFolder = pstrCurrentFolder;
            SidePanelControl = pobjSidePanelControl;
            MainFrameControl = pobjMainFrameControl;
        }

        /// <summary>
        /// Leaves SidePanelControl and MainFrameControl null unless they are set through the
        /// properties afterwards; with them null, the upload methods fail when they touch them, and
        /// that exception is caught and logged. Selection, clipboard-copy and drag-out methods do
        /// not use them.
        /// </summary>
        public DragNDrop(System.Windows.Controls.ListView plvDirectoryView, Site poCurrentSite, string pstrCurrentFolder)
        {
            mlvDirectoryView = plvDirectoryView;
            moCurrentSite = poCurrentSite;
            mstrCurrentFolder = pstrCurrentFolder;
        }

        #endregion

        #region CopyToClipboard
        /// <summary>
        /// Puts the selected server URLs on the clipboard as a file-drop list and marks whether the
        /// operation is a cut or a copy; nothing is placed when the selection is empty or
        /// unreadable.
        /// </summary>
        public void CopyToClipboard(bool cut)
        {
            try
            {
                // Null both for an empty selection and after a selection error, and either way the
                // clipboard is left untouched.
                string[] paths = GetSelection();

                if (paths != null)
                {
                    // Create a file drop and add the files
                    IDataObject data = new DataObject(DataFormats.FileDrop, paths);

                    // Add the file contents
                    MemoryStream dropEffect = new MemoryStream(4);
                    // Four-byte little-endian integer: a cut writes 2 and a copy writes 5, which
                    // the Windows shell reads from this format to decide between moving and
                    // copying on paste.
                    byte[] dropEffectBytes = new byte[] { (byte)(cut ? 2 : 5), 0, 0, 0 };
                    dropEffect.Write(dropEffectBytes, 0, dropEffectBytes.Length);
                    // The format name must match the shell's registered name exactly, or the paste
                    // target ignores the cut or copy hint.
                    data.SetData("Preferred DropEffect", dropEffect);

                    // Copy the data to the clip board
                    Clipboard.SetDataObject(data);
                }
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.CopyToClipboard_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region IsRemoteFileExesists
        /// <summary>
        /// Reports whether a file, as opposed to a folder, library, up-link or site entry, with
        /// this title exists in the given server folder. Any exception yields false, so a listing
        /// error sends the caller down the new-file upload path.
        /// </summary>
        public bool IsRemoteFileExesists(Site poSite, string pstrFileUrl, string pstrFileName)
        {
            ListViewUI lobjListViewUI = new ListViewUI();
            try
            {
                // Fetches a fresh listing on every call, so each file in a batch costs one
                // directory round trip.
                System.Data.DataTable ldtDirectoryListing = lobjListViewUI.GetDirectoryContents(poSite, pstrFileUrl, string.Empty);

                Helper.WriteToLogFile("DragDrop.IsRemoteFileExesists() .ldtDirectoryListing = " + ldtDirectoryListing.Rows.Count, LoggingLevel.Verbose);

                if (ldtDirectoryListing != null && ldtDirectoryListing.Rows.Count > 0)
                {
                    // The type column arrives named " ", which a Select filter cannot reference,
                    // so it is renamed to "Type". When the listing is empty the rename is skipped;
                    // the Select then either finds nothing or throws, and both outcomes return
                    // false.
                    ldtDirectoryListing.Columns[" "].ColumnName = "Type";
                }


                // DataTable.Select string literals escape a quote by doubling it: "O'Neil.docx"
                // becomes "O''Neil.docx", so the quote does not end the literal early.
                pstrFileName = pstrFileName.Replace("'", "''");

                Helper.WriteToLogFile("DragDrop.IsRemoteFileExesists() .pstrFileName = " + pstrFileName, LoggingLevel.Verbose);
                // The four exclusions keep a folder or container with the same title from counting
                // as an existing file, so only a file-to-file clash triggers the check-out path.
                string lstrFilterCriteria = "Title=" + "'" + pstrFileName + "'" + " " + "AND " + "Type " + "<>" + "'" + "FOLDER" + "'" + " " + "AND " + "Type " + "<>" + "'" + "DOCLIB" + "'" + " " + "AND " + "Type " + "<> " + "'" + "FOLDERUP" + "'" + " " + "AND " + "Type " + "<> " + "'" + "SITE" + "'";

                Helper.WriteToLogFile("DragDrop.IsRemoteFileExesists() .strFilterCriteria = " + lstrFilterCriteria, LoggingLevel.Verbose);
                // Any matching row, even several, returns true.
                System.Data.DataRow[] larrDataRow = ldtDirectoryListing.Select(lstrFilterCriteria);
                if (larrDataRow.Length == 0)
                {
                    return false;
                }
                else
                    return true;



            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.IsRemoteFileExesists_" + exp.Message.ToString(), LoggingLevel.Verbose);
                return false;
            }
        }
        #endregion

        #region DropFiles
        /// <summary>
        /// Handles a drop on the list view. Outlook-style virtual files, detected by the
        /// FileGroupDescriptor format, come with their contents as memory streams. Explorer drops
        /// come as local paths. Each kind goes to its matching UploadFiles overload on the calling
        /// thread.
        /// </summary>
        public void DropFiles(DragEventArgs poDragEventArgs)
        {
            string[] larrstringFiles = null;
            string lstrFileName = string.Empty;
            MemoryStream[] lamstrFileContent = null;

            try
            {
                // check for the custom MemoryStream source data
                if (poDragEventArgs.Data.GetDataPresent("FileGroupDescriptor"))
                {
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from outlook  ", LoggingLevel.Verbose);
                    // Forces the copy effect so the source keeps the dropped item.
                    poDragEventArgs.Effects = DragDropEffects.Copy;

                    // Wraps the drop data to read the descriptor names and the per-file content
                    // streams; the two arrays are paired by index in the stream overload.
                    OutlookDataObject ldataObject = new OutlookDataObject(poDragEventArgs.Data);
                    larrstringFiles = (string[])(ldataObject.GetData("FileGroupDescriptor"));
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from outlook.larrstringFiles =  " + larrstringFiles[0], LoggingLevel.Verbose);
                    lamstrFileContent = (MemoryStream[])(ldataObject.GetData("FileContents"));
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from outlook .lamstrFileContent = " + lamstrFileContent[0], LoggingLevel.Verbose);

                    UploadFiles(larrstringFiles, lamstrFileContent);
                }
                else
                {
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from windows  ", LoggingLevel.Verbose);
                    // This is to upload dragged and dropped files form Windows Explorer.
                    larrstringFiles = (string[])poDragEventArgs.Data.GetData(DataFormats.FileDrop, true);
                    // The autoConvert flag lets a compatible format stand in for FileDrop; if
                    // neither is present the cast yields null and indexing it throws, which the
                    // catch below logs.
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from windows .larrstringFiles = " + larrstringFiles[0], LoggingLevel.Verbose);

                    MessageWindow lobjInfoMessageWindow;

                    foreach (string lstrURl in larrstringFiles)
                    {
                        Helper.WriteToLogFile("DragDrop.DropFiles(). operation from windows .lstrURl = " + lstrURl, LoggingLevel.Verbose);
                        // Each folder gets its own modal error, but the dialog does not remove the
                        // path; the whole list still goes to UploadFiles. IsFolder throws on a
                        // path that no longer exists, which aborts the drop through the catch.
                        if (IsFolder(lstrURl))
                        {
                            lobjInfoMessageWindow = new MessageWindow();
                            lobjInfoMessageWindow.Show("Failed to upload the folder to the site. \nUploading a folder is not allowed. ", "Folder Upload Failed", "OK", "Error");
                            lobjInfoMessageWindow.ShowDialog();
                        }
                    }

                    // The text after the last backslash: "C:\Docs\a.txt" gives "a.txt".
                    // UploadFiles overwrites this value at its end.
                    SelectedItem = larrstringFiles[0].Substring(larrstringFiles[0].LastIndexOf("\\") + 1);
                    Helper.WriteToLogFile("DragDrop.DropFiles(). operation from windows .SelectedItem = " + SelectedItem, LoggingLevel.Verbose);

                    UploadFiles(larrstringFiles);
                }
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.DropFiles_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region PasteFiles
        /// <summary>
        /// Uploads the file-drop list currently on the clipboard into the server folder; returns
        /// silently when the clipboard holds no file drop.
        /// </summary>
        public void PasteFiles(bool pblnWait = false)
        {
            try
            {
                UploadFileDelegate loNewUploadFileDelegate = null;
                IDataObject clpData = Clipboard.GetDataObject();
                // Clipboard access requires an STA thread, so this method must be called from the
                // UI thread even when the upload itself is queued.
                if (!clpData.GetDataPresent(DataFormats.FileDrop))
                {
                    return;
                }

                // Get the clipboard data
                string[] paths = (string[])clpData.GetData(DataFormats.FileDrop);
                // Records the first pasted name so the side panel can select it; UploadFiles
                // replaces it with the last processed name.
                SelectedItem = paths[0].Substring(paths[0].LastIndexOf("\\") + 1);
                // The hourglass is not cleared here; clearing is left to the UI update that
                // UploadFiles queues at its end.
                MainFrameControl.ShowHourGlass();

                // Resolves to the public string-array overload, the only UploadFiles whose
                // signature matches the delegate.
                loNewUploadFileDelegate = new UploadFileDelegate(UploadFiles);
                // The upload runs on a thread-pool thread so the UI stays responsive. UI updates
                // inside UploadFiles are therefore marshalled through the dispatchers. No
                // EndInvoke is called, because the delegate's own catch logs any failure.
                // A paste that completes a cut waits for the upload, as the cut waited for the
                // download, so that its originals are deleted only after their copies are up.
                if (pblnWait)
                    UploadFiles(paths);
                else
                    loNewUploadFileDelegate.BeginInvoke(paths, null, null);
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.PasteFiles_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region PasteOutlookFile
        /// <summary>
        /// Uploads Outlook virtual files from the clipboard through the stream overload,
        /// synchronously on the calling thread; it does nothing when the FileGroupDescriptor format
        /// is absent.
        /// </summary>
        public void PasteOutlookFile()
        {
            try
            {
                IDataObject lNewClipBoardData = Clipboard.GetDataObject();
                string[] larrstringFiles = null;
                MemoryStream[] lamstrFileContent = null;
                if (lNewClipBoardData.GetDataPresent("FileGroupDescriptor"))
                {
                    OutlookDataObject ldataObject = new OutlookDataObject(lNewClipBoardData);
                    larrstringFiles = (string[])(ldataObject.GetData("FileGroupDescriptor"));
                    lamstrFileContent = (MemoryStream[])(ldataObject.GetData("FileContents"));


                    UploadFiles(larrstringFiles, lamstrFileContent);
                }
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.PasteOutlookFile_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }

        }
        #endregion

        /// <summary>
        /// Wraps the parameterless main-frame methods queued onto the side panel's dispatcher.
        /// </summary>
        private delegate void DoWorkDelegate();
        /// <summary>
        /// Lets ShowDuplicateMessage be marshalled through Dispatcher.Invoke with the file name as
        /// its single argument.
        /// </summary>
        private delegate void ShowMessageDelegate(string pstrShowMessage);
        delegate void ThreeArgDelegate(System.Net.WebClient webClient, string Arg1, string Arg2);
        /// <summary>
        /// Signature of the path-based UploadFiles, used by PasteFiles to run it asynchronously.
        /// </summary>
        private delegate void UploadFileDelegate(string[] parrstrFileNames);

        #region  UploadFiles
        /// <summary>
        /// Uploads local files by path into mstrCurrentFolder. Each file is handled in turn:
        /// rejected names stop the whole batch, new names are uploaded, and existing names go
        /// through check-out, upload and check-in. Both UI controls must be set before this is
        /// called.
        /// </summary>
        public void UploadFiles(string[] parrstrFileNames)
        {
            string lstrFileName = string.Empty;
            string lstrCheckInMessage = string.Empty;
            string lstrPageURL = string.Empty;
            string lstrFullFileURL = string.Empty;
            string lstrExtension = string.Empty;
            string lstrFinalFileName = string.Empty;

            string lstrNorvevikURL = string.Empty;
            string lstrControlName = string.Empty;
            string lstrReturnError = string.Empty;
            string lstrWords = string.Empty;
            string lstrFailedFiles = string.Empty;

            // Throws NullReferenceException when the side panel is null; the catch then logs it
            // and nothing is uploaded.
            mobjFileUtilities = new FileUtilities(MainFrameControl, SidePanelControl, SidePanelControl.FolderURL, SidePanelControl.CurrentSite);

            bool lblnUploadStatus = false;

            try
            {
                // lblnUploadStatus is overwritten for each file, so after the loop it reflects
                // only the last file; the single-file branch below relies on that.
                for (int k = 0; k < parrstrFileNames.Length; k++)
                {

                    // Splits on the last dot: "C:\Docs\report.v2.pdf" gives extension ".pdf" and
                    // base "report.v2"; a name with no dot keeps an empty extension.
                    lstrFileName = parrstrFileNames[k].Substring(parrstrFileNames[k].LastIndexOf("\\") + 1);
                    if (lstrFileName.LastIndexOf(".") != -1)
                    {
                        //for getting lstrExtension
                        lstrExtension = lstrFileName.Substring(lstrFileName.LastIndexOf("."));
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).lstrExtension = " + lstrExtension, LoggingLevel.Verbose);
                        // for file name without extension
                        lstrFinalFileName = lstrFileName.Substring(0, lstrFileName.LastIndexOf("."));
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames). if().lstrFinalFileName = " + lstrFinalFileName, LoggingLevel.Verbose);

                    }
                    else
                    {
                        //for getting lstrExtension
                        lstrExtension = string.Empty;
                        // for file name without extension
                        lstrFinalFileName = lstrFileName;
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).else.lstrFinalFileName = " + lstrFinalFileName, LoggingLevel.Verbose);
                    }
                    // Only the base name is checked, so a dot in the base is allowed while any
                    // character from the rejected set empties the result.
                    lstrFileName = ReplaceSpecialCharacters(lstrFinalFileName);
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).After ReplaceSpecialCharacters.lstrFileName = " + lstrFileName, LoggingLevel.Verbose);

                    // The return ends the whole batch at the first rejected name, so later files
                    // are not attempted. The progress bar is hidden here because the normal
                    // end-of-batch UI update is skipped.
                    if (lstrFileName == string.Empty)
                    {
                        MainFrameControl.OperationCompleted = true;
                        SidePanelControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                            new DoWorkDelegate(MainFrameControl.HideProgressBar));
                        MessageBox.Show("Failed to drop the file. The file name '" + lstrFinalFileName + "' contains invalid characters. Please use a different file name. Invalid characters include:~#%&*:<>?{|}/\"", "Invalid Character in Name", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    // Since the check either keeps the base unchanged or rejects it, this rebuilds
                    // the original file name: "report.v2" plus ".pdf".
                    lstrFileName = lstrFileName + lstrExtension;
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).lstrFileName = " + lstrFileName, LoggingLevel.Verbose);


                    // Server-side address of the file, used only to check out and check in an
                    // existing copy.
                    lstrPageURL = mstrCurrentFolder + '/' + lstrFileName;
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).lstrPageURL = " + lstrPageURL, LoggingLevel.Verbose);

                    lstrPageURL = mobjFileUtilities.ReplaceSpecialCharacterofURL(moCurrentSite, lstrPageURL);
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).After ReplaceSpecialCharacterofURL().lstrPageURL = " + lstrPageURL, LoggingLevel.Verbose);

                    // Rebuilds the local path from its directory and the rebuilt name; it is this
                    // local path that is handed to the upload.
                    lstrFullFileURL = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(parrstrFileNames[k]), lstrFileName);
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstrFileNames).lstrFullFileName = " + lstrFullFileURL, LoggingLevel.Verbose);

                    // The duplicate check uses the rebuilt name, so "report.v2.pdf" is compared
                    // with existing titles exactly as spelled.
                    if (!IsRemoteFileExesists(moCurrentSite, mstrCurrentFolder, lstrFileName))
                    {
                        // The upload only proceeds when the local path differs from the folder
                        // string; otherwise the status keeps its previous value.
                        if (lstrFullFileURL != mstrCurrentFolder)
                        {
                            lblnUploadStatus = Connector.UploadFile(
                                                        moCurrentSite.URL, lstrFullFileURL,
                                                        mstrCurrentFolder,
                                                        moCurrentSite.UserID,
                                                        moCurrentSite.Password,
                                                        moCurrentSite.Domain,
                                                        ref lstrReturnError);
                        }
                    }
                    else
                    {
                        if (lstrFullFileURL != mstrCurrentFolder)
                        {
                            if (Application.Current != null)
                            {
                                // Invoke is synchronous, so this upload thread waits until the
                                // user closes the modal duplicate notice before the check-out
                                // starts.
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ShowMessageDelegate(ShowDuplicateMessage), lstrFileName);
                            }
                            else
                            {
                                 String Message = String.Format("File '{0}' already exists. A new version will be created based on server setting.", lstrFileName);
                                MessageBox.Show(Message, "Upload File", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                            // Check-out precedes the upload so that the new content can be written
                            // to the existing item; the returned URL is not used.
                            Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, lstrPageURL, string.Empty, out lstrNorvevikURL);
                            lblnUploadStatus = Connector.UploadFile(
                                                       moCurrentSite.URL, lstrFullFileURL,
                                                       mstrCurrentFolder,
                                                       moCurrentSite.UserID,
                                                       moCurrentSite.Password,
                                                       moCurrentSite.Domain,
                                                       ref lstrReturnError);


                            // Checks the file in as a minor version after the upload, whether or
                            // not the upload reported success.
                            Connector.CheckInFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, lstrPageURL, string.Empty, "Minor", out lstrNorvevikURL);

                        }
                    }

                    // A failure is reported only when the connector also returned error text; a
                    // false status with an empty error counts as neither success nor failure.
                    if ((lblnUploadStatus == false) && (lstrReturnError != string.Empty))
                    {
                        if (FailedToUploadFiles == null)
                        {
                            FailedToUploadFiles = "\n " + parrstrFileNames[k].Substring(parrstrFileNames[k].LastIndexOf("\\") + 1).ToString();
                        }
                        else if (FailedToUploadFiles != null)
                        {
                            FailedToUploadFiles = FailedToUploadFiles + " \n " + parrstrFileNames[k].Substring(parrstrFileNames[k].LastIndexOf("\\") + 1).ToString();

                        }



                        string File_Error_Message = lstrReturnError + ".";
                        MessageBox.Show(File_Error_Message, " Upload File", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                    }

                    // Cleared for each file so one file's error is not reported again for the
                    // next.
                    lstrReturnError = string.Empty;
                } //End of For

                // If only one file is uploaded
                if (parrstrFileNames.Length == 1)
                {
                    // For a single-file batch the panel learns whether that file succeeded; a
                    // multi-file batch sets the multiple flag and always reports not-uploaded.
                    if (lblnUploadStatus == true)
                    {
                        SidePanelControl.mblnFileUploaded = true;
                    }
                    else
                        SidePanelControl.mblnFileUploaded = false;
                    SidePanelControl.mblnMultipleUpload = false;
                    lblnUploadStatus = false;
                }
                // for more than one file is uploaded
                else if (parrstrFileNames.Length > 1)
                {

                    SidePanelControl.mblnMultipleUpload = true;
                    SidePanelControl.mblnFileUploaded = false;
                    lblnUploadStatus = false;
                }

                // The last processed name, with its extension, becomes the item the side panel
                // selects after the refresh.
                SelectedItem = lstrFileName;
                lstrButtonValue = string.Empty;
                lstrCheckBoxValue = string.Empty;
                // Set before queuing the UI update so the main frame sees the operation as
                // finished when FileUploadUpdateUI runs.
                MainFrameControl.OperationCompleted = true;
                SidePanelControl.mstrSelectedItem = SelectedItem;

                // BeginInvoke queues the refresh on the panel's UI thread and returns immediately,
                // so this works from the pool thread that PasteFiles starts.
                SidePanelControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                       new DoWorkDelegate(MainFrameControl.FileUploadUpdateUI));
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.UploadFiles() " + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region ShowDuplicateMessage
        /// <summary>
        /// Shows a modal notice that the file exists and a new version will follow; callers reach
        /// it through a dispatcher so that the window is created on the UI thread.
        /// </summary>
        [STAThread]
        void ShowDuplicateMessage(string pstrFileName)
        {

            MessageWindow lobjInfoMessageWindow = new MessageWindow();
            String Message = String.Format("File '{0}' already exists. A new version will be created based on server setting.", pstrFileName);

            lobjInfoMessageWindow.Show(Message, "  Upload File", "OK", "Exclamation");
            lobjInfoMessageWindow.ShowDialog();
        }
        #endregion

        #region ReplaceSpecialCharacters
        /// <summary>
        /// This method returns an empty name when the file name contains a special character
        /// </summary>
        /// <param name="pstrFileName">specifies the file name</param>
        /// <returns>return the file name, or an empty string</returns>
        string ReplaceSpecialCharacters(string pstrFileName)
        {
            // With the pattern below: "budget" comes back as "budget", while "Q&A" or "50%" come
            // back empty because & and % are in the set.
            string lstrReplacedChar = string.Empty;
            // The C# escaping yields the regex [~"#/\%&*:<>?{|}]; inside the class \% is a literal
            // percent, so a backslash itself is not rejected.
            System.Text.RegularExpressions.Regex lstrRegex = new System.Text.RegularExpressions.Regex("[~\"#/\\%&*:<>?{|}]");

            if (lstrRegex.IsMatch(pstrFileName))
            {
                lstrReplacedChar = string.Empty;
            }
            else
            {
                lstrReplacedChar = pstrFileName;
            }
            return lstrReplacedChar;
        }
        #endregion

        #region OnSubmitClicked
        /// <summary>
        /// Stores the choices made in the duplicate-file box for the current batch; the path-based
        /// upload clears both at its end.
        /// </summary>
        void lobjDuplicateFileMessageBox_SubmitClicked(object sender, EventArgs e)
        {
            lstrCheckBoxValue = lobjDuplicateFileMessageBox.mstrCheckkOption;
            lstrButtonValue = lobjDuplicateFileMessageBox.mstrButtonoption;
        }
        #endregion

        #region UploadFiles
        /// <summary>
        /// Uploads in-memory contents, such as Outlook attachments, by index-paired name and
        /// stream, with the same new-versus-duplicate handling as the path overload. Names are not
        /// checked against the rejected character set, and at the end it updates only the two
        /// side-panel flags.
        /// </summary>
        private void UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)
        {
            int lintTotalSize = 0;
            string lstrFileName = string.Empty;
            byte[] llabytPageContent = null;

            string lstrAbsURLwithGUIDs = string.Empty;
            string lstrReturnError = string.Empty;
            // The parameterless instance is used here because this path only needs
            // ReplaceSpecialCharacterofURL with the site passed in.
            mobjFileUtilities = new FileUtilities();
            string lstrNorvevikURL = string.Empty;
            string lstrWords = string.Empty;
            bool lblnUploadStatus = false;
            try
            {
                for (int k = 0; k < parrstringFiles.Length; k++)
                {
                    // Takes the descriptor name after the last directory separator, keeping its
                    // extension.
                    lstrFileName = Path.GetFileName(parrstringFiles[k]);
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream).lstrFileName = " + lstrFileName, LoggingLevel.Verbose);

                    SelectedItem = lstrFileName.Trim();
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().SelectedItem = " + SelectedItem, LoggingLevel.Verbose);

                    // Convert.ToInt32 throws OverflowException for a stream above int.MaxValue
                    // bytes; the catch then logs it and the rest of the batch is dropped.
                    lintTotalSize = Convert.ToInt32(pamstrMemoryStream[k].Length);
                    Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().intStreamLength = " + lintTotalSize, LoggingLevel.Verbose);
                    //Read the file into byte[]
                    llabytPageContent = new Byte[lintTotalSize];
                    // Reads from the stream's current position, so the buffer is only fully filled
                    // when the stream is at its start.
                    pamstrMemoryStream[k].Read(llabytPageContent, 0, lintTotalSize);


                    if (!IsRemoteFileExesists(moCurrentSite, mstrCurrentFolder, lstrFileName))
                    {

                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().if (!IsRemoteFileExesists(moCurrentSite, mstrCurrentFolder, lstrFileName)).lstrFileName = " + lstrFileName, LoggingLevel.Verbose);

                        lblnUploadStatus = Connector.UploadFile(llabytPageContent,
                                                               moCurrentSite.URL,
                                                               parrstringFiles[k],
                                                               mstrCurrentFolder,
                                                               moCurrentSite.UserID,
                                                               moCurrentSite.Password,
                                                               moCurrentSite.Domain,
                                                               ref lstrReturnError);
                    }
                    else
                    {
                        // Uses the main frame's dispatcher synchronously, so the method waits for
                        // the user to close the notice before checking out.
                        MainFrameControl.Dispatcher.Invoke(DispatcherPriority.Normal, new ShowMessageDelegate(ShowDuplicateMessage), lstrFileName);

                        // Page URL for check-out and check-in, e.g. folder "Docs" and "mail.msg"
                        // give "Docs/mail.msg" before the URL replacement.
                        lstrAbsURLwithGUIDs = mstrCurrentFolder + '/' + lstrFileName;
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().File already exist.lstrPageURL = " + lstrAbsURLwithGUIDs, LoggingLevel.Verbose);

                        lstrAbsURLwithGUIDs = mobjFileUtilities.ReplaceSpecialCharacterofURL(moCurrentSite, lstrAbsURLwithGUIDs);
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().After ReplaceSpecialCharacterofURL.lstrPageURL = " + lstrAbsURLwithGUIDs, LoggingLevel.Verbose);

                        Connector.CheckOutFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, lstrAbsURLwithGUIDs, string.Empty, out lstrNorvevikURL);
                        llabytPageContent = new Byte[lintTotalSize];
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().labytStreamBuffer = " + llabytPageContent, LoggingLevel.Verbose);
                        // Rewinds after the earlier Read, which left the position at the end;
                        // without this the second read would copy nothing and the buffer would
                        // stay zero-filled.
                        pamstrMemoryStream[k].Position = 0;
                        pamstrMemoryStream[k].Read(llabytPageContent, 0, lintTotalSize);
                        Helper.WriteToLogFile("DragDrop.UploadFiles(string[] parrstringFiles, MemoryStream[] pamstrMemoryStream)().pamstrMemoryStream[intFileNameCounter] = " + pamstrMemoryStream[k], LoggingLevel.Verbose);

                        lblnUploadStatus = Connector.UploadFile(llabytPageContent,
                                                                moCurrentSite.URL,
                                                                 parrstringFiles[k],
                                                                 mstrCurrentFolder,
                                                                 moCurrentSite.UserID,
                                                                moCurrentSite.Password,
                                                                moCurrentSite.Domain,
                                                                ref lstrReturnError);

                        // Checked in as a minor version after the upload, regardless of the upload
                        // status.
                        Connector.CheckInFile(moCurrentSite.URL, moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain, lstrAbsURLwithGUIDs, string.Empty, "Minor", out lstrNorvevikURL);
                    }

                    // Same failure rule as the path overload: a false status counts only when
                    // error text came back, which is shown in a modal box.
                    if (((lblnUploadStatus == false) && (lstrReturnError != string.Empty)))
                    {

                        if (FailedToUploadFiles == null)
                        {
                            FailedToUploadFiles = "\n " + parrstringFiles[k].Substring(parrstringFiles[k].LastIndexOf("\\") + 1).ToString();
                        }
                        else if (FailedToUploadFiles != null)
                        {
                            FailedToUploadFiles = FailedToUploadFiles + " \n " + parrstringFiles[k].Substring(parrstringFiles[k].LastIndexOf("\\") + 1).ToString();

                        }

                        string File_Error_Message = lstrReturnError;
                        MessageBox.Show(File_Error_Message, " Upload File", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                    }

                    lstrReturnError = string.Empty;
                }
                // If only one file is uploaded
                if (parrstringFiles.Length == 1)
                {
                    // As in the path overload, the status here is the last file's, which for a
                    // one-item batch is the only file.
                    if (lblnUploadStatus == true)
                    {
                        SidePanelControl.mblnFileUploaded = true;
                    }
                    else
                        SidePanelControl.mblnFileUploaded = false;

                    SidePanelControl.mblnMultipleUpload = false;
                    lblnUploadStatus = false;
                }
                // for more than one file is uploaded

                else if (parrstringFiles.Length > 1)
                {

                    SidePanelControl.mblnMultipleUpload = true;
                    SidePanelControl.mblnFileUploaded = false;
                    lblnUploadStatus = false;
                }

            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.UploadFiles_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region GetSelection
        /// <summary>
        /// Returns the selected items' server URLs, percent-decoded: "Shared%20Docs/a%20b.docx"
        /// becomes "Shared Docs/a b.docx". Null means no selection or a read failure.
        /// </summary>
        public string[] GetSelection()
        {
            int i = 0;
            string[] files;
            try
            {
                // Null rather than an empty array, so callers test for null only.
                if (mlvDirectoryView.SelectedItems.Count == 0)
                {
                    return null;
                }
                files = new string[mlvDirectoryView.SelectedItems.Count];
                foreach (System.Data.DataRowView row in mlvDirectoryView.SelectedItems)
                {
                    // A selected item that is not a DataRowView, or a row without a URL column,
                    // throws here and turns the whole result into null.
                    files[i++] = Uri.UnescapeDataString(row.Row["URL"].ToString());
                }
            }


            catch (Exception exp)
            {
                files = null;
                Helper.WriteToLogFile("DragNDrop.GetSelection" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
            return files;
        }
        #endregion

        #region GetSelectedFileIDs
        /// <summary>
        /// Same walk as GetSelection but collects the ows_ID column, decoded the same way.
        /// </summary>
        public string[] GetSelectedFileIDs()
        {
            int i = 0;
            string[] files;
            try
            {
                if (mlvDirectoryView.SelectedItems.Count == 0)
                {
                    return null;
                }
                files = new string[mlvDirectoryView.SelectedItems.Count];
                foreach (System.Data.DataRowView row in mlvDirectoryView.SelectedItems)
                {
                    files[i++] = Uri.UnescapeDataString(row.Row["ows_ID"].ToString());
                }
            }


            catch (Exception exp)
            {
                files = null;
                Helper.WriteToLogFile("DragNDrop.GetSelection" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
            return files;

        }
        #endregion

        #region CleanFileName
        /// <summary>
        /// Replaces each character that Path rejects in file names with a space: "a:b?.txt" becomes
        /// "a b .txt". Aggregate folds over the invalid set, feeding each result into the next
        /// Replace.
        /// </summary>
        string CleanFileName(string fileName)
        {
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), " "));
        }
        #endregion

        #region IsFolder
        /// <summary>
        /// True when the local path is a directory; File.GetAttributes throws for a missing path,
        /// so callers must expect an exception instead of false.
        /// </summary>
        public bool IsFolder(string path)
        {
            return (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }
        #endregion

        #region GetFileSelectionList
        /// <summary>
        /// Returns the decoded titles of the selected plain files, skipping folder, up-link,
        /// library and site rows; null when nothing is selected or only those rows are.
        /// </summary>
        public string[] GetFileSelectionList()
        {

            string llstrFileSelectionList = "";
            if (mlvDirectoryView.SelectedItems.Count == 0)
            {
                return null;
            }
            foreach (System.Data.DataRowView dataRow in mlvDirectoryView.SelectedItems)
            {
                // The type column is compared trimmed and upper-cased, so " folder " is treated as
                // "FOLDER".
                if (dataRow.Row[" "].ToString().Trim().ToUpper() != "FOLDER" &&
                                dataRow.Row[" "].ToString().Trim().ToUpper() != "FOLDERUP" &&
                                dataRow.Row[" "].ToString().Trim().ToUpper() != "DOCLIB" &&
                                dataRow.Row[" "].ToString().Trim().ToUpper() != "SITE")
                {
                    llstrFileSelectionList = llstrFileSelectionList + Uri.UnescapeDataString(dataRow.Row["TITLE"].ToString()) + ",";
                }
            }

            if (llstrFileSelectionList.Length > 0)
            {
                // Drops the trailing comma before splitting: "a.docx,b.pdf," becomes
                // "a.docx,b.pdf" and then two entries.
                llstrFileSelectionList = llstrFileSelectionList.Substring(0, llstrFileSelectionList.Length - 1);
                return llstrFileSelectionList.Split(',');
            }
            else
                return null;

        }
        #endregion

        #region DragNDropFileFrmMOCtoWindowsExplore

        /// <summary>
        /// Downloads each selected server file into the temp folder, puts the local copies on the
        /// clipboard as a file-drop list, and starts a drag from the list view. Downloads run one
        /// after another on the calling thread before the drag begins.
        /// </summary>
        public void DragNDropFileFrmMOCtoWindowsExplore()
        {
            string[] lstrfilenamearr;
            string lstrfilename = string.Empty;
            string lstrtempname = string.Empty;
            string lstrFullyQualifiedFileUrl = string.Empty;
            // Read before the try, so a selection failure surfaces here only as a null list, which
            // skips the whole operation.
            lstrfilenamearr = GetSelection();
            mobjFileUtilities = new FileUtilities();
            System.Collections.Specialized.StringCollection larrstrCopyFileList = new System.Collections.Specialized.StringCollection();
            try
            {
                if (lstrfilenamearr != null)
                {
                    foreach (string larrListItem in lstrfilenamearr)
                    {
                        // A new client per file, so each download carries its own credentials and
                        // cookies.
                        SharePointConnector.ExtendedWebClient sharePointWebClient = new SharePointConnector.ExtendedWebClient();

                        // The last URL segment becomes the temp file name: "lib/sub/a.docx" gives
                        // "a.docx".
                        lstrfilename = larrListItem.Substring(larrListItem.LastIndexOf("/") + 1);

                        lstrtempname = (Helper.GetTempPath());
                        lstrtempname = lstrtempname + "\\" + lstrfilename;

                        // A user ID selects explicit network credentials; otherwise an
                        // authentication key selects default credentials plus the site's FedAuth
                        // cookie. With neither set, the client sends no credentials.
                        if (moCurrentSite.UserID != string.Empty)
                        {
                            sharePointWebClient.Credentials = new System.Net.NetworkCredential(moCurrentSite.UserID, moCurrentSite.Password, moCurrentSite.Domain);
                        }
                        else if (moCurrentSite.AuthenticationKey != string.Empty)
                        {
                            sharePointWebClient.Credentials = System.Net.CredentialCache.DefaultCredentials;
                            // Set the cookieContainer to the web client object, from the Connector.ExtractCookieContainerFromUrl
                            System.Net.CookieContainer siteCookieContainer = Connector.ExtractCookieContainerFromUrl(moCurrentSite.URL, "FedAuth");

                            sharePointWebClient._container = siteCookieContainer;
                        }

                        // The selection URLs are decoded, so they pass through the site's URL
                        // replacement before being requested.
                        lstrFullyQualifiedFileUrl = mobjFileUtilities.ReplaceSpecialCharacterofURL(moCurrentSite, larrListItem);
                        // True URL replacement
                        string lstrAbsoluteUrlPath = Utility.URLLookUpDictionary.GetNorvevikURL(lstrFullyQualifiedFileUrl);
                        // An empty lookup result keeps the replaced URL; any other value replaces
                        // it entirely.
                        if (lstrAbsoluteUrlPath != string.Empty)
                        {
                            lstrFullyQualifiedFileUrl = lstrAbsoluteUrlPath;
                        }

                        sharePointWebClient.Timeout = Int32.MaxValue;

                        // Blocking download; an existing temp file with the same name is
                        // overwritten. A WebException here ends the loop before the drag, and the
                        // catch below only reads its stack trace.
                        sharePointWebClient.DownloadFile(lstrFullyQualifiedFileUrl, lstrtempname);
                        larrstrCopyFileList.Add(lstrtempname);
                    }


                    // Copy the file drops to the clip board
                    System.Windows.Clipboard.SetFileDropList(larrstrCopyFileList);

                    // Perform a drag and drop of the clip board data
                    System.Windows.IDataObject lnewDataObject = System.Windows.Clipboard.GetDataObject();
                    System.Windows.DragDropEffects effect = System.Windows.DragDropEffects.Copy;
                    // DoDragDrop blocks until the drop completes or is cancelled; the clipboard is
                    // cleared only when a target accepted the drop.
                    if (System.Windows.DragDrop.DoDragDrop(mlvDirectoryView, lnewDataObject, effect) != System.Windows.DragDropEffects.None)
                    {
                        // Copied or moved
                        System.Windows.Clipboard.Clear();
                    }
                }
            }
            catch (System.Net.WebException webEx)
            {
                string lstrErrorMessage = webEx.StackTrace;
            }
            catch (System.NotSupportedException notSuppEx)
            {
                string lstrErrorMessage = notSuppEx.StackTrace;
            }

        }

        #endregion

        #region DragNDropLinkFrmMOCtoWindowsExplore
        /// <summary>
        /// Builds HTML links for the selected server URLs, puts them on the clipboard through
        /// ClipboardHtmlUtility, and starts a drag of that clipboard data from the list view.
        /// </summary>
        public void DragNDropLinkFrmMOCtoWindowsExplore()
        {
            try
            {
                string lstrLinkToFile = string.Empty;
                string lstrLinkText = string.Empty;
                string[] files = GetSelection();
                if (files != null)
                {
                    string returnString = string.Empty;
                    foreach (string file in files)
                    {
                        // Link text is the last URL segment: "lib/a.docx" shows as "a.docx".
                        lstrLinkText = file.Substring(file.LastIndexOf("/") + 1);
                        string html = @"Version:0.9 StartHTML:<<<<<<<1
                                    EndHTML:<<<<<<<2
                                    StartFragment:<<<<<<<3
                                    EndFragment:<<<<<<<4
                                    SourceURL: {0}
                                    <html>
                                    <body>
                                    <!--StartFragment-->
                                    <a href='{0}'>{1}</a>
                                    <!--EndFragment-->
                                    </body>
                                    </html>";
                        html = String.Format(html, file, lstrLinkText);

                        // Appends one anchor plus a non-breaking space per file, e.g. <a
                        // href="lib/a.docx" >a.docx </a>&nbsp;, so several links end up on one
                        // line.
                        returnString = returnString + "<a href=" + "\"" + file + "\"" + " " + ">" + lstrLinkText + " </a>" + "&nbsp;";
                    }
                    //Copy all files from MOC to virtual explorer type
                    ClipboardHtmlUtility.CopyToClipboard(returnString);

                    // Perform a drag and drop of the clip board data
                    Hyperlink hlnkLink = new Hyperlink();
                    // The drag uses whatever the clipboard now holds, so it reflects the markup
                    // just copied only if the HTML copy succeeded.
                    System.Windows.IDataObject lnewDataObject = System.Windows.Clipboard.GetDataObject();
                    System.Windows.DragDropEffects effect = System.Windows.DragDropEffects.Copy;
                    // As with the file drag, the clipboard is cleared only when a target accepted
                    // the drop.
                    if (System.Windows.DragDrop.DoDragDrop(mlvDirectoryView, lnewDataObject, effect) != System.Windows.DragDropEffects.None)
                    {
                        // Copied or moved
                        System.Windows.Clipboard.Clear();
                    }
                }
            }
            catch (Exception exp)
            {
                Helper.WriteToLogFile("DragNDrop.DragNDropLinkFrmMOCtoWindowsExplore_" + exp.Message.ToString(), LoggingLevel.Verbose);
            }
        }
        #endregion

        #region urlShortcutToDesktop

        /// <summary>
        /// Writes an InternetShortcut file for a link and returns its path: linkName "Budget" gives
        /// "&lt;temp&gt;\Budget.url" holding an [InternetShortcut] line and a URL= line.
        /// </summary>
        public string urlShortcutToDesktop(string linkName, string linkUrl)
        {
            // The file is written to the temp folder, not the desktop, in InternetShortcut text
            // format under a .url extension. The full path is returned.
            string desktopDir = System.IO.Path.Combine(Utility.Helper.GetTempPath(), linkName + ".url");
            // This StreamWriter constructor creates the file or overwrites an existing one; the
            // using block closes it before the path is returned, so the file is complete when a
            // caller opens it.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(desktopDir))
            {
                writer.WriteLine("[InternetShortcut]");
                writer.WriteLine("URL=" + linkUrl);
                writer.Flush();
            }
            return desktopDir;
        }
        #endregion
    }


}
