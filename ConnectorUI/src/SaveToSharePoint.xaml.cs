/*
 * Asks whether to upload a mail item's attachments to a chosen SharePoint location, and then
 * uploads them. Window_Loaded lists each attachment as a checkbox and restores the saved options.
 * cmbSiteURL_Loaded fills the location combo from the last saved folder path or from the side
 * panel's current navigation. OnYesButtonClick copies the checked attachments to the temp folder,
 * checks the location, saves the options and starts the BackgroundWorker. worker_DoWork uploads
 * through Connector, can replace uploaded attachments with an HTML block of links in the mail
 * body, and deletes the temp copies. MainFrameControl's isinFileUploadprocess and
 * OperationCancelled flags, shared with cancelUploadProcess, stop the uploads and the status
 * pop-ups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Office.Interop.Outlook;
using SharePointConnector;
using Utility;
using System.IO;
using System.ComponentModel;
using System.Reflection;



namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for SaveToSharePoint.xaml
    /// </summary>
    public partial class SaveToSharePoint : System.Windows.Window
    {
        /// <summary>
        /// Holds a Outlook MailItem instance reference.
        /// </summary>
        private MailItem mailItem;

        /// <summary>
        /// Holds a boolean value.
        /// </summary>

        public bool isOutGoingMailItem;

        /// <summary>
        /// Indicates whether the URL was selected from the Documents Viewer.
        /// </summary>

        public bool isURLSelectedFromDocumetViewer;

        /// <summary>
        /// Holds SiteURL Value.
        /// </summary>
        public string siteURL { get; set; }

        /// <summary>
        /// Trimmed text of CheckInCommentsBox, read when Yes is clicked and passed to
        /// Connector.CheckInFile when an existing file is replaced as a new version.
        /// </summary>
        private string checkInComments = string.Empty;
        /// <summary>
        /// Runs worker_DoWork off the UI thread; cancellation is enabled so cancelUploadProcess can
        /// call CancelAsync.
        /// </summary>
        private BackgroundWorker bgWorker;

        /// <summary>
        /// 0 for Cancel, 1 for No or when no account is configured, 2 as soon as Yes is clicked,
        /// even if validation then returns early.
        /// </summary>
        public int retMailStatus; // Mail Dialog box return mail status

        /// <summary>
        /// Mainframe Control Property
        /// </summary>
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// Target folder URL, replaced from the selected combo item's lblLastFolderPath on Yes;
        /// cmbSiteURL_Loaded also uses it for the side panel's navigation path with its ~SITE,
        /// ~DOCLIB or ~Folder marker.
        /// </summary>
        private string folderPath;
        /// <summary>
        /// Names passed by the attachment-click constructor; it stays null for the toolbar
        /// constructor, so Window_Loaded then checks every listed attachment.
        /// </summary>
        private List<string> selectedFileNames;
        /// <summary>
        /// Temp-folder copies of the checked attachments, filled by ReteriveFilesToUpload and
        /// removed by DeleteFiles at the end of worker_DoWork.
        /// </summary>
        private List<string> filesPath;
        private List<string> sharePointLinks;
        /// <summary>
        /// HTML built by CreateSharePointLinks and inserted into the mail body by SetHTMLBody.
        /// </summary>
        private string sharePointLinksText;
        /// <summary>
        /// Snapshot of ReplacewithLinksCheckbox taken on the UI thread before the worker starts,
        /// because WPF controls may only be read on the thread that owns them.
        /// </summary>
        private bool isReplacewithLinks;
        /// <summary>
        /// Name and folder segment of the file being uploaded; the delayed status callback reads
        /// these fields when it fires, so it shows whichever file is current at that moment.
        /// </summary>
        private string fileName;
        private string fileLocation;
        /// <summary>
        /// Holds only the most recently started status pop-up thread; cancelUploadProcess aborts
        /// just this one.
        /// </summary>
        private Thread thread;
        public List<Utility.Site> mstrSites = new List<Utility.Site>();
        /// <summary>
        /// Passed by ref to Connector.UploadFile, and its text is appended to the failure message
        /// shown for a file.
        /// </summary>
        string lstrTimeOut = string.Empty;
        /// <summary>
        /// Constructor for save items to SharePoint from Attachment click.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="outGoingMailItem"></param>
        /// <param name="fileName"></param>
        /// 
        public SaveToSharePoint(MailItem item, bool outGoingMailItem, List<string> fileName)
        {
            InitializeComponent();
            this.mailItem = item;
            this.isOutGoingMailItem = outGoingMailItem;
            // siteURL and folderPath are only starting values; OnYesButtonClick overwrites both
            // from the selected combo item before the upload.
            this.siteURL = "http://sharepoint.portal.example";
            folderPath = "http://sharepoint.portal.example/8 Dec";
            bgWorker = new BackgroundWorker();
            // DoWork runs on a pool thread, while RunWorkerCompleted is raised back on the UI
            // thread because the worker is created there.
            this.bgWorker.DoWork += worker_DoWork;
            this.bgWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.bgWorker.WorkerSupportsCancellation = true;
            // Stored as given; a null list makes every attachment start checked in Window_Loaded.
            selectedFileNames = fileName;
        }

        /// <summary>
        /// Constructor for save items to SharePoint from toolbar button.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="outGoingMailItem"></param>
        public SaveToSharePoint(MailItem item, bool outGoingMailItem)
        {
            // Leaves selectedFileNames null, so every listed attachment starts checked.
            InitializeComponent();
            this.mailItem = item;
            this.isOutGoingMailItem = outGoingMailItem;
            this.siteURL = "http://sharepoint.portal.example";
            this.folderPath = "http://sharepoint.portal.example/8 Dec";
            bgWorker = new BackgroundWorker();
            this.bgWorker.DoWork += worker_DoWork;
            this.bgWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.bgWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Window Loaded event to load initial data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          // The assembly name picks one of two sets of title, prompt text and window icon pack
          // URI.
          if (CurrentAssembly.AssemblyName == "FenroDor")
            {
                this.Title = "Save to FenroDor";
                this.SaveLable.Content = "Do you want to save to FenroDor?";
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/ConnectorUI;component/Resources/moc/moc_logo.ico", UriKind.RelativeOrAbsolute));
            }
            else
            {
                this.Title = "Save to Ignite";
                this.SaveLable.Content = "Do you want to save to Ignite?";
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/ConnectorUI;component/Resources/ignite/ignite_logo.ico", UriKind.RelativeOrAbsolute));
            }

            if (mailItem.Attachments.Count > 0)
            {
                bool isMandatoryAdding = false;
                StackPanel AttachmentStackPanel;
                System.Windows.Controls.Image titleImage;
                TextBlock titleText;
                CheckBox checkbox;
                foreach (Attachment attachment in mailItem.Attachments)
                {
                    // Text after the last dot; with no dot LastIndexOf gives -1 and the whole name
                    // is kept, so "a.tar.gz" gives "gz" and "README" gives "README".
                    string extension = attachment.FileName.Substring(attachment.FileName.LastIndexOf(".") + 1);
                    // An attachment is listed when it is 4000 bytes or larger, or when it is not a
                    // PNG (the test ignores case). A 3000-byte "logo.png" is skipped, while a
                    // 5000-byte PNG or a .docx of any size is shown.
                    if (attachment.Size >= 4000 || (!extension.ToUpper().Equals("PNG")))
                    {
                        AttachmentStackPanel = new StackPanel();
                        AttachmentStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;

                        titleImage = new System.Windows.Controls.Image();
                        titleImage.Width = 18;
                        titleImage.Height = 18;
                        // The icon file name comes from Helper.GetFileIconFromExtension and is
                        // loaded from the assembly's Resources folder.
                        titleImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ConnectorUI;component/Resources/" + Helper.GetFileIconFromExtension(extension), UriKind.RelativeOrAbsolute));
                        AttachmentStackPanel.Children.Add(titleImage);

                        titleText = new TextBlock();
                        // ReteriveFilesToUpload later reads Children[1] of this panel to match the
                        // checkbox back to its attachment, so the panel must keep the order image
                        // first, then text.
                        titleText.Text = attachment.FileName;
                        titleText.Margin = new System.Windows.Thickness(1, 0, 0, 0);
                        titleText.VerticalAlignment = VerticalAlignment.Center;
                        AttachmentStackPanel.Children.Add(titleText);

                        checkbox = new CheckBox();
                        checkbox.Content = AttachmentStackPanel;
                        // With a name list given, only the attachments named in it start checked;
                        // the match is exact and case-sensitive.
                        if (selectedFileNames != null)
                        {
                            if (selectedFileNames.Contains(attachment.FileName))
                                checkbox.IsChecked = true;
                            else
                                checkbox.IsChecked = false;
                        }
                        else
                            checkbox.IsChecked = true;
                        checkbox.Margin = new System.Windows.Thickness(0, 5, 0, 0);
                        UploadItemsPanel.Children.Add(checkbox);

                        // Only the first name longer than 55 characters adds 20 to Height, however
                        // many long names there are.
                        if(!isMandatoryAdding)
                            if (attachment.FileName.Length > 55)
                            {
                                isMandatoryAdding = true;
                                Height = Height + 20;
                            }
                    }
                }
            }

            // Height grows with the number of listed attachments: 2 adds 25, 3 adds 47, 4 adds 70,
            // and 5 or more add a fixed 80. Zero or one adds nothing.
            if (UploadItemsPanel.Children.Count >1)
            {
                if (UploadItemsPanel.Children.Count == 2)
                    Height = Height + 25;
                else if (UploadItemsPanel.Children.Count == 3)
                    Height = Height + 47;
                else if (UploadItemsPanel.Children.Count == 4)
                    Height = Height + 70;
                else
                    Height = Height + 80;
            }

            // load from config
            DocumentConfiguration docConfig = new DocumentConfiguration();
            {
                // The checkbox defaults come from the stored Document settings; setting
                // AddAsNewCheckbox here raises its Checked handler, which also adds the check-in
                // panel's height.
                Document document = docConfig.GetDocumentDetails();
                if (document.PromptSaveAttachment)
                    AlwaysPromptCheckbox.IsChecked = true;
                if (document.AddAsNewVersion)
                    AddAsNewCheckbox.IsChecked = true;
                // Replacing attachments with links applies only to outgoing mail; for other mail
                // the checkbox is hidden and the window shrinks by 20.
                if (isOutGoingMailItem)
                {
                    if (document.ReplaceAttachmentAsLink)
                        ReplacewithLinksCheckbox.IsChecked = true;
                }
                else
                {
                    ReplacewithLinksCheckbox.Visibility = Visibility.Collapsed;
                    Height = Height - 20;
                }

                // MainFrameControl is assigned by the caller after construction; when it is null,
                // no dialog is registered.
                if (MainFrameControl != null)
                    MainFrameControl.saveDialogWindow = this;
            }
        }

        /// <summary>
        /// More Options button click to show / hide extra check controls.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMoreOptionsButtonClick(object sender, RoutedEventArgs e)
        {
            // The toggle compares the button text to the exact label, leading spaces included, so
            // the XAML content must match these strings.
            var strText = MoreOptionsbutton.Content as string;
            if (strText == "  More Options >>")
            {
                MoreOptionsbutton.Content = "  << Less Options";
                // Shows the always-prompt option and grows the window by 24; the other branch
                // hides it and takes the same 24 back.
                AlwaysPromptCheckbox.Visibility = Visibility.Visible;
                if (ReplacewithLinksCheckbox.Visibility == Visibility.Collapsed)
                {
                    this.Height += 24;
                }
                else
                {
                    this.Height += 24;
                }
            }
            else
            {
                MoreOptionsbutton.Content = "  More Options >>";
                AlwaysPromptCheckbox.Visibility = Visibility.Collapsed;
                if (ReplacewithLinksCheckbox.Visibility == Visibility.Collapsed)
                {
                    this.Height -= 24;
                }
                else
                {
                    this.Height -= 24;
                }
            }
        }

        /// <summary>
        /// Handle Cancel button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel reports 0 to the caller reading retMailStatus.
            this.retMailStatus = 0;
            this.Close();
        }

        /// <summary>
        /// Handle No button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNoButtonClick(object sender, RoutedEventArgs e)
        {
            // No reports 1 to the caller reading retMailStatus.
            this.retMailStatus = 1;
            this.Close();
        }
        
        /// <summary>
        /// Handle OK button click.
        /// Upload the mail item attachments to the 
        /// siteURL/location URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnYesButtonClick(object sender, RoutedEventArgs e)
        {
            // Reset per click so that a second Yes after a failed validation starts from empty
            // lists.
            this.retMailStatus = 2;
            filesPath = new List<string>();
            sharePointLinks = new List<string>();
            sharePointLinksText = string.Empty;
            // Writes each checked attachment to the temp folder and fills filesPath before any of
            // the location checks below.
            ReteriveFilesToUpload(filesPath);
            string lstrCaption = string.Empty;
            if (CurrentAssembly.AssemblyName == "FenroDor")
            {
                lstrCaption = "FenroDor for Outlook";
            }
            else
            {
                lstrCaption = "Ignite";
            }
            // Nothing checked, or no checked name matched an attachment with a usable cached path.
            if (filesPath.Count == 0)
            {
                System.Windows.MessageBox.Show("Select file to upload.", lstrCaption);
                return;
            }

            // Both checks reject the "Select Location..." entries, whose content is not an
            // AddNewContentItem or whose Tag is empty.
            if (cmbSiteURL.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select correct folder path.", lstrCaption);
                return;
            }

            ComboBoxItem lComboBoxItem = cmbSiteURL.SelectedItem as ComboBoxItem;
            if (!(lComboBoxItem.Content is AddNewSiteList.AddNewContentItem) || lComboBoxItem.Tag == null)
            {
                System.Windows.MessageBox.Show("Please select correct folder path.", lstrCaption);
                return;
            }

            AddNewSiteList.AddNewContentItem lNewContentItem = lComboBoxItem.Content as AddNewSiteList.AddNewContentItem;
            MyTreeItem myTreeItem = (MyTreeItem)lComboBoxItem.Tag;

            // A SITE item is not a folder, so the location picker opens modally and the method
            // returns; the user must click Yes again after choosing.
            if (myTreeItem != null && myTreeItem.Type.ToUpper().Equals("SITE"))
            {
                System.Windows.MessageBox.Show("Please select correct folder path.", lstrCaption);
                MainFrameControl.doclibViewer = new DemoWindow(MainFrameControl.SidePanelControl.CurrentSite,this);
                MainFrameControl.doclibViewer.ShowDialog();
                return;
            }
            // These values are copied into fields because the worker thread cannot read the
            // controls.
            this.siteURL = myTreeItem.strSiteURL;
            checkInComments = CheckInCommentsBox.Text.Trim();
            this.folderPath = lNewContentItem.lblLastFolderPath.Content.ToString();
            // Must run while the checkboxes can still be read on the UI thread; it saves the
            // options only when they differ from the stored ones.
            SaveAttachmentSettings();
            isReplacewithLinks = ReplacewithLinksCheckbox.IsChecked.Value;
            // UploadFiles stops its loop when this flag is cleared, and the delayed status
            // callbacks do nothing when it is false.
            MainFrameControl.isinFileUploadprocess = true;
            // Show HorGlass..
            MainFrameControl.ShowHourGlass();
            // For incoming mail the dialog closes at once and the upload goes on in the
            // background; for outgoing mail the buttons are disabled and worker_RunWorkerCompleted
            // closes the window.
            if (!isOutGoingMailItem)
            {
                Close(); // Close the current dialog
            }
            else
            {
                btnCancel.IsEnabled = false;
                btnNo.IsEnabled = false;
                btnYes.IsEnabled = false;
            }
            // Saves the location as four fields joined by "~!": type, site name label, URL and
            // site URL. cmbSiteURL_Loaded splits this string and passes the fields in the same
            // order to the MyTreeItem constructor.
            SharePointConnector.Connector.mstrLastFoldetPath = myTreeItem.Type + "~!" + lNewContentItem.lblContentSiteName.Content + "~!" + myTreeItem.URL + "~!" + myTreeItem.strSiteURL;
            // Throws if the worker is still busy; the disabled buttons for outgoing mail and the
            // closed dialog for incoming mail prevent a second start from this window.
            bgWorker.RunWorkerAsync();
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Returns early when the main frame reports a cancelled operation; the temp files are
            // not deleted on this path.
            if (MainFrameControl.OperationCancelled)
            {
                return;
            }
            System.Threading.Thread.Sleep(1000);
            List<String> uploadedFilesPath = new List<string>();
            // uploadedFilesPath collects only the temp paths whose upload, and check-in when
            // needed, succeeded.
            UploadFiles(filesPath, siteURL, folderPath, uploadedFilesPath,checkInComments);
            // Links are built only when at least one file uploaded and the option was on when Yes
            // was clicked.
            if (uploadedFilesPath.Count > 0 && isReplacewithLinks)
            {
                sharePointLinksText = CreateSharePointLinks(uploadedFilesPath, folderPath);
                SetHTMLBody(sharePointLinksText);
                // Each pass of the outer loop deletes the first attachment whose cached path is in
                // the uploaded list, then breaks. The break restarts the enumeration after the
                // collection changes. With N uploaded files, up to N attachments are removed.
                foreach (string uploadedFile in uploadedFilesPath)
                {
                    foreach (Attachment attachment in mailItem.Attachments)
                    {
                        string cachedFilePath = GetCachedFilePath(attachment);
                        if (cachedFilePath != null && uploadedFilesPath.Contains(cachedFilePath))
                        {
                            attachment.Delete();
                            break;
                        }
                    }
                }
            }
            // The temp copies are removed whether or not the upload succeeded.
            DeleteFiles(filesPath);
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error; it is logged and shown, and
            // the code below still runs.
            if (e.Error != null)
            {
                Helper.WriteToLogFile("SaveToSharePoint.worker_RunWorkerCompleted() " + e.Error.Message, LoggingLevel.Error);
                System.Windows.MessageBox.Show("Files could not be uploaded.\n" + e.Error.Message, "Upload failed.");
            }
            // e.Cancelled is true only when DoWork sets e.Cancel, which worker_DoWork does not do,
            // so this block runs after every completion.
            if (!e.Cancelled)
            {
                if (isOutGoingMailItem) // Close window only for outgoing..
                {
                    Close(); // Close the current dialog
                }

                // Refreshes the side panel list only when its frame is showing a page, so the list
                // shows the newly uploaded files.
                if (MainFrameControl.SidePanelControl._mainFrame.NavigationService.Content != null)
                    MainFrameControl.SidePanelControl.RefreshList();
            }
        }
        
        /// <summary>
        /// Upload files
        /// </summary>
        /// <param name="filesPath"></param>
        /// <returns></returns>
        public bool UploadFiles(List<string> filesPath, string siteURL, string location, List<string> filesUploaded, string checkInComments)
        {
            // Returns false at once if the main frame reports a cancelled operation.
            if (MainFrameControl.OperationCancelled)
            {
                return false;
            }
            // get login information..
            Site site = new Utility.Site();
            SharePointSites objSharePointSites = new Utility.SharePointSites();
            // Credentials are found by the site's base URL; a null site skips the whole loop, and
            // the method then returns false.
            site = objSharePointSites.GetSite(Helper.GetBaseURL(siteURL));

            // Upload files
            bool? isUploaded = false;
            if (site != null)
            {
                foreach (string fullFilePath in filesPath)
                {
                    // Set to false by cancelUploadProcess, which stops the upload before the next
                    // file.
                    if (!MainFrameControl.isinFileUploadprocess)
                        break;

                    string checkOutToken = string.Empty;
                    fileName = fullFilePath.Substring(fullFilePath.LastIndexOf("\\") + 1);
                    fileLocation = location.Substring(location.LastIndexOf("/") + 1);
                    bool isAlreadyExist = false;

                    // if add as new version option enabled 
                    // check file already exists
                     DocumentConfiguration docConfig = new DocumentConfiguration();
                     // The settings are read again for each file, so the AddAsNewVersion value
                     // saved on Yes takes effect here.
                     Document document = docConfig.GetDocumentDetails();
                     if (document.AddAsNewVersion)
                     {
                         // Check file name already exists in this folder..
                         DataTable fileProperties = Connector.GetFileProperties(siteURL, location + "/" + fileName, site.UserID, site.Password, site.Domain, out checkOutToken);
                         // A non-empty properties table means the file already exists in the
                         // folder, so it goes through the check-out and check-in path.
                         if (fileProperties != null && fileProperties.Rows.Count > 0)
                             isAlreadyExist = true;
                     }

                    // Each file starts a thread that waits 10 seconds and then posts
                    // triggerUploadStatus to the UI thread. The status appears only if an upload
                    // is still in progress by then, and it reads fileName and fileLocation at that
                    // moment.
                    thread = new Thread(new ThreadStart(() =>
                    {
                        System.Threading.Thread.Sleep(10000);
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            if (!MainFrameControl.isinFileUploadprocess)
                                return;
                            MainFrameControl.triggerUploadStatus(true, fileName, fileLocation);
                        }));
                    }
                    ));
                    thread.Start();
                    
                    // A file that is not found, or any file when AddAsNewVersion is off, is
                    // uploaded directly.
                    if (!isAlreadyExist) // Normal upload
                    {
                        isUploaded = Connector.UploadFile(siteURL, fullFilePath, location, site.UserID, site.Password, site.Domain,ref lstrTimeOut);

                        // A failed file is reported with the lstrTimeOut text but is not added to
                        // filesUploaded, so it gets no link and its attachment stays in the mail.
                        if (false == isUploaded)
                        {
                            var message = string.Format("File \"{0}\" could not be uploaded.", fileName);
                            message += "\n" +lstrTimeOut +".";
                            System.Windows.MessageBox.Show(message, "Upload failed.");
                        }
                        else
                            filesUploaded.Add(fullFilePath);
                    }
                    else // Like Upload but needs to be checked out and in..
                    {
                        // An existing file is checked out, uploaded over, and then checked in as a
                        // minor version with the user's comments.
                        isUploaded = Connector.CheckOutFile(siteURL, site.UserID, site.Password, site.Domain, location + "/" + fileName, string.Empty, out checkOutToken);
                        
                        isUploaded = Connector.UploadFile(siteURL, fullFilePath, location, site.UserID, site.Password, site.Domain,ref lstrTimeOut);

                        if (false == isUploaded)
                        {
                            var message = string.Format("File \"{0}\" could not be uploaded.", fileName);
                            message += "\n" + lstrTimeOut + ".";
                            System.Windows.MessageBox.Show(message, "Upload failed.");
                        }
                        else
                        {
                            // The file counts as uploaded only when this check-in also succeeds.
                            isUploaded = Connector.CheckInFile(siteURL, site.UserID, site.Password, site.Domain, location + "/" + fileName, checkInComments, "Minor", out checkOutToken);
                            
                            if (false == isUploaded)
                            {
                                var message = string.Format("File \"{0}\" could not be checked in.", fileName);
                                System.Windows.MessageBox.Show(message, "Checkin failed.");
                            }
                            else
                                filesUploaded.Add(fullFilePath);
                        }
                    }
                }
                
                // trigger upload status false and close pop up windos
                thread = new Thread(new ThreadStart(() =>
                {
                    // After the loop, one more thread waits 10 seconds and then calls
                    // triggerUploadStatus(false, ...) to close the status pop-up, unless the
                    // upload flag was cleared.
                    System.Threading.Thread.Sleep(10000);
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        if (!MainFrameControl.isinFileUploadprocess)
                            return;
                        MainFrameControl.triggerUploadStatus(false, null, null);
                    }));
                }));
                thread.Start();
            }
            // Reflects only the last operation: if the first of two files fails and the second
            // succeeds, it returns true. With no files, or with no site found, it returns false.
            return isUploaded.Value;
        }

        /// <summary>
        /// Save More Options Checked property to Store/configuration.
        /// </summary>
        private void SaveAttachmentSettings()
        {
            // IsChecked is a nullable bool; comparing with == true treats an unset state as false.
            bool alwaysPromptAttachments = false;
            bool addAsNewVersion = false;
            bool replaceAttachmentAsLink = false;

            if (AlwaysPromptCheckbox.IsChecked == true)
                alwaysPromptAttachments = true;

            if (AddAsNewCheckbox.IsChecked == true)
                addAsNewVersion = true;

            if (ReplacewithLinksCheckbox.IsChecked == true)
                replaceAttachmentAsLink = true;

            // load from config
            DocumentConfiguration docConfig = new DocumentConfiguration();
            Document document = docConfig.GetDocumentDetails();
            if (document != null)
            {
                // When the replace-with-links checkbox is hidden for incoming mail, the stored
                // value is kept instead of being overwritten with false.
                if (ReplacewithLinksCheckbox.Visibility == Visibility.Collapsed)
                    replaceAttachmentAsLink = document.ReplaceAttachmentAsLink;

                // Change the document details only if any of this are changed..
                if (document.ReplaceAttachmentAsLink != replaceAttachmentAsLink ||
                    document.AddAsNewVersion != addAsNewVersion ||
                    document.PromptSaveAttachment != alwaysPromptAttachments)
                {
                    // Writes all three options together, and only when at least one differs from
                    // the stored settings.
                    docConfig.Add(alwaysPromptAttachments, addAsNewVersion, replaceAttachmentAsLink);
                }
            }
        }

        /// <summary>
        /// Retrieve the selections which files need to upload
        /// Store the full file paths into the List.
        /// </summary>
        /// <param name="filesPath"></param>
        private void ReteriveFilesToUpload(List<string> filesPath)
        {
            // Walks the checkboxes built in Window_Loaded; Children[1] of each content panel is
            // the TextBlock holding the attachment file name.
            for (int index = 0; index < UploadItemsPanel.Children.Count; index++)
            {
                CheckBox checkbox = UploadItemsPanel.Children[index] as CheckBox;
                if (checkbox != null && checkbox.IsChecked == true)
                {
                    StackPanel panel = checkbox.Content as StackPanel;
                    if (panel != null)
                    {
                        System.Windows.Controls.TextBlock block = panel.Children[1] as TextBlock;
                        if (block != null)
                        {
                            string file = block.Text;
                            foreach (Attachment attachment in mailItem.Attachments)
                            {
                                // Matches names ignoring case and uses only the first match; if
                                // its cached path is null, the file is skipped.
                                if (file.ToUpper().Equals(attachment.FileName.ToUpper()))
                                {
                                    string cachedFilePath = GetCachedFilePath(attachment);
                                    if (cachedFilePath == null)
                                        break;
                                    // Save Attachment to local cache first and upload.
                                    attachment.SaveAsFile(cachedFilePath);
                                    // The stored path is the temp copy, not the attachment name;
                                    // later steps match attachments back by GetCachedFilePath.
                                    filesPath.Add(cachedFilePath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the local cache path of an attachment from the file name part of its name.
        /// Returns null when the name does not denote a file inside the temp folder.
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        private static string GetCachedFilePath(Attachment attachment)
        {
            // Path.GetFileName drops any directory part, so "..\\x.txt" becomes "x.txt" and the
            // result stays directly in the temp folder. It throws ArgumentException for names with
            // invalid path characters, and those return null. Names that are empty or made only of
            // dots and spaces, such as "..", also return null. "report.pdf" maps to the temp path
            // plus "\\report.pdf", and two attachments with the same name map to the same path.
            string name;
            try
            {
                name = Path.GetFileName(attachment.FileName);
            }
            catch (ArgumentException)
            {
                return null;
            }
            if (string.IsNullOrEmpty(name) || name.TrimEnd('.', ' ').Length == 0)
                return null;
            return Helper.GetTempPath() + "\\" + name;
        }

        /// <summary>
        /// Delete temp files
        /// </summary>
        private void DeleteFiles(List<string> filesPath)
        {
            // Deletes each temp copy in filesPath.
            foreach (string filePath in filesPath)
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Create SharePoint Links message
        /// </summary>
        /// <param name="filesPath"></param>
        private string CreateSharePointLinks(List<string> filesPath, string siteURL)
        {
            // The header text depends on whether URLLookUpDictionary.GetNorvevikURL returns a
            // non-empty value for the folder URL. The parameter named siteURL receives folderPath
            // from worker_DoWork. All links go into a single table row, with two cells per file.
            string stringTable = string.Empty;
            if (Utility.URLLookUpDictionary.GetNorvevikURL(siteURL) != string.Empty)
                stringTable = "<font size=\"4\" color=\"blue\">FenroDor document links:</font><br/><hr width=\"100%\" color=\"blue\" size=\"1\" /><table ><tr>";
            else
                stringTable = "<font size=\"4\" color=\"blue\">SharePoint document links:</font><br/><hr width=\"100%\" color=\"blue\" size=\"1\" /><table ><tr>";
            for (int iCount = 0; iCount < filesPath.Count; iCount++)
            {
                // Each uploaded temp path is matched, ignoring case, to the attachment whose
                // cached path equals it; paths with no match add no cells.
                string filePath = filesPath.ElementAt(iCount).ToString().Trim();
                foreach (Attachment attachment in mailItem.Attachments)
                {
                    string cachedFilePath = GetCachedFilePath(attachment);
                    if (cachedFilePath != null && filePath.ToUpper().Equals(cachedFilePath.ToUpper()))
                    {
                        string link = siteURL +"/"+ attachment.FileName;
                        string extension = attachment.FileName.Substring(attachment.FileName.LastIndexOf(".") + 1);
                        string tempIconFilePath = Helper.GetTempPath() + "\\" + Helper.GetFileIconFromExtension(extension);
                        // The icon is copied once from the assembly resources into the temp folder
                        // and reused; the img src points at that local file.
                        if (!Helper.IsFileExists(tempIconFilePath))
                        {
                            System.Windows.Resources.StreamResourceInfo streamInfo = System.Windows.Application.GetResourceStream(new Uri("/ConnectorUI;component/Resources/" + Helper.GetFileIconFromExtension(extension), UriKind.RelativeOrAbsolute));
                            using (FileStream fs = new FileStream(tempIconFilePath, FileMode.Create))
                            {
                                streamInfo.Stream.CopyTo(fs);
                                fs.Flush();
                                fs.Close();
                            }
                        }

                        // A non-empty lookup result replaces the plain SharePoint link.
                        string norvevikLink = Utility.URLLookUpDictionary.GetNorvevikURL(link);
                        if(norvevikLink!= string.Empty)
                        {
                            link = norvevikLink;
                        }

                        // Shows the name with a readable size from Helper.FileSizeToWords, as
                        // "report.pdf (" + size words + ")".
                        string displayText = attachment.FileName + " (" + Helper.FileSizeToWords(attachment.Size) + ")";
                        stringTable = stringTable + "<td style=\"vertical-align:top\"><img width=\"18\" height=\"18\" style=\"vertical-align:top\" src=\"" + tempIconFilePath + "\" /></td>";
                        stringTable = stringTable + "<td ><a href=\"" + link + "\">" + displayText + "</a>&nbsp;&nbsp;</td>";
                        break;
                    }
                }
            }
            // Closes the row and table and adds a closing rule; with no matches the result is just
            // the header and an empty table.
            stringTable = stringTable + "</tr></table><hr width=\"100%\" color=\"blue\" size=\"1\" /><br>";
            return stringTable;
        }

        /// <summary>
        /// Converts Image to Byte array.
        /// </summary>
        /// <param name="imageC"></param>
        /// <returns></returns>
        public byte[] getPNGFromImageControl(System.Windows.Media.Imaging.BitmapImage imageC)
        {
            // Encodes the bitmap as one PNG frame into memory and returns the stream's buffer.
            MemoryStream memStream = new MemoryStream();

            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(imageC));
            encoder.Save(memStream);
            return memStream.GetBuffer();
        }

        

        /// <summary>
        /// Set the SharePoint links HTML message to the body of source mail item.
        /// </summary>
        /// <param name="filesPath"></param>
        private void SetHTMLBody(string sharePointHeader)
        {
            // Inserts the links just after the first "class=MsoNormal>" marker; 16 is the marker's
            // length, so the block starts inside the first paragraph. If the marker is missing (or
            // found at position 0), the body is left unchanged.
            int pos = mailItem.HTMLBody.IndexOf("class=MsoNormal>");
            if (pos > 0)
                mailItem.HTMLBody = mailItem.HTMLBody.Insert(pos + 16, sharePointHeader);
        }
        
        /// <summary>
        /// Fills the location combo with one selectable target and a "Select Location..." entry;
        /// OnYesButtonClick later reads the selected item's Tag and labels.
        /// </summary>
        public void cmbSiteURL_Loaded(object sender, RoutedEventArgs e)
        {
            AddNewSiteList.AddNewSiteListItem lAddNewSiteListItem = null;
            ComboBoxItem lBoxItem = null;
            AddNewSiteList.AddNewContentItem lAddNewContentItem = null;
            ComboBoxItem lLastUploadLoc = null;

            try
            {
                cmbSiteURL.Items.Clear();
                string lSiteName = null;
                string lSiteURL = null;
                MyTreeItem lastMyTreeItem = null;
                // Check any sites is available..
                if (MainFrameControl.SitesCollection.Count == 0)
                {
                    // With no account, the add-account dialog opens; if there is still no account
                    // afterwards, the window closes with status 1, as if No were clicked.
                    System.Windows.MessageBox.Show("No account configured. Add account to save documents.", "Add Account");
                    SharePointConnector.Connector.mstrLastFoldetPath = null;
                    MainFrameControl.ShowAddNewSiteDialog();
                    if (MainFrameControl.SitesCollection.Count == 0)
                    {
                        this.retMailStatus = 1;
                        this.Close();
                        return;
                    }
                }
               
                // The saved path needs at least four "~!" fields; fewer would throw an index
                // exception, which the catch below logs.
                if (SharePointConnector.Connector.mstrLastFoldetPath != null && SharePointConnector.Connector.mstrLastFoldetPath != string.Empty)
                {
                    string[] strArray = System.Text.RegularExpressions.Regex.Split(SharePointConnector.Connector.mstrLastFoldetPath, "~!");
                    lastMyTreeItem = new MyTreeItem(strArray[0], strArray[1], strArray[2], strArray[3], 0);
                }
                if (lastMyTreeItem == null)
                {
                    // Default selection will be current site location...
                    lSiteName = MainFrameControl.SidePanelControl.CurrentSite.Name;
                    lSiteURL = MainFrameControl.SidePanelControl.CurrentSite.URL;
                    lBoxItem = new ComboBoxItem();
                    lAddNewContentItem = new AddNewSiteList.AddNewContentItem();

                    // The side panel's path carries a ~SITE, ~DOCLIB or ~Folder marker; when it is
                    // null, the current site URL with "~SITE" is used.
                    folderPath = MainFrameControl.SidePanelControl.NavigationPath;
                    if (folderPath == null)
                        folderPath = MainFrameControl.SidePanelControl.CurrentSite.URL + "~SITE";
                    // Append sitename with current page folder path
                    string lStype = null;
                    if (folderPath.IndexOf("~SITE") > 0)
                        lSiteName = MainFrameControl.SidePanelControl.CurrentSite.Name;
                    if (folderPath.IndexOf("~SITE") > 0 || folderPath.IndexOf("~DOCLIB") > 0 || folderPath.IndexOf("~Folder") > 0)
                    {
                        string baseURL = Helper.GetBaseURL(folderPath);
                        int startIndex = folderPath.IndexOf(baseURL) + baseURL.Length;
                        int endIndex = -1;
                        if (folderPath.Contains("~SITE"))
                        {
                            lStype = "SITE";
                            endIndex = folderPath.IndexOf("~SITE");
                            if (endIndex + 5 != startIndex)
                                lSiteURL = folderPath.Substring(0, folderPath.IndexOf("~SITE"));
                        }
                        if (folderPath.Contains("~DOCLIB"))
                        {
                            lStype = "DOCLIB";
                            endIndex = folderPath.IndexOf("~DOCLIB");
                            lSiteURL = folderPath.Substring(0, folderPath.IndexOf("~DOCLIB"));
                        }
                        if (folderPath.Contains("~Folder"))
                        {
                            lStype = "FOLDER";
                            endIndex = folderPath.IndexOf("~Folder");
                            lSiteURL = folderPath.Substring(0, folderPath.IndexOf("~Folder"));
                        }
                        if (endIndex + 5 != startIndex)
                            lSiteName += folderPath.Substring(startIndex, endIndex - startIndex);
                    }
                    // Slashes become " > ", so "Team/team/Docs" reads "Team > team > Docs".
                    lSiteName = lSiteName.Replace("/", " > ");
                    // Names over 65 characters keep the text before the first ">" and after the
                    // last, so a long "Team > a > b > c > Report" becomes "Team > ... > Report".
                    if (lSiteName.Length > 65)
                    {
                        int firstIndexOfGreaterThanChar = lSiteName.IndexOf(">");
                        int lastIndexOfGreaterThanChar = lSiteName.LastIndexOf(">");
                        lSiteName = lSiteName.Substring(0, firstIndexOfGreaterThanChar - 1) + " > ... >" +
                            lSiteName.Substring(lastIndexOfGreaterThanChar + 1);
                    }
                    cmbSiteURL.ToolTip = lSiteURL;
                    lAddNewContentItem.lblContentSiteName.Content = lSiteName;
                    lAddNewContentItem.lblLastFolderPath.Content = lSiteURL;
                    lBoxItem.Content = lAddNewContentItem;
                    // Store both paths in Tag..
                    lBoxItem.Tag = new MyTreeItem(lStype, lSiteName, lSiteURL, MainFrameControl.SidePanelControl.CurrentSite.URL,0);
                    cmbSiteURL.Items.Add(lBoxItem);
                }
                else
                {
                    // Reuses the last uploaded location, showing its Title and URL.
                    lBoxItem = new ComboBoxItem();
                    lAddNewContentItem = new AddNewSiteList.AddNewContentItem();

                    lAddNewContentItem.lblContentSiteName.Content = lastMyTreeItem.Title;
                    lAddNewContentItem.lblLastFolderPath.Content = lastMyTreeItem.URL;
                    lBoxItem.Content = lAddNewContentItem;
                    lBoxItem.Tag = lastMyTreeItem;
                    cmbSiteURL.Items.Add(lBoxItem);
                }
                // The first entry, the default or last location, is preselected.
                cmbSiteURL.SelectedIndex = 0;

                lAddNewSiteListItem = new AddNewSiteList.AddNewSiteListItem();
                lAddNewSiteListItem.lblAddSite.Content = " Select Location...";
                // When the current site has a URL, one "Select Location..." picker entry is added.
                // Otherwise a plain text entry is added and selected, followed by the picker
                // entry; the plain entry fails the checks on Yes.
                if (MainFrameControl.SidePanelControl.CurrentSite != null && MainFrameControl.SidePanelControl.CurrentSite.URL != string.Empty)
                {
                    lLastUploadLoc = new ComboBoxItem();
                    lLastUploadLoc.Content = lAddNewSiteListItem;
                    cmbSiteURL.Items.Add(lLastUploadLoc);
                }
                else
                {
                    lBoxItem = new ComboBoxItem();
                    lBoxItem.Height = 22;
                    lBoxItem.Content = " Select Location...";
                    cmbSiteURL.Items.Add(lBoxItem);
                    cmbSiteURL.SelectedIndex = 0;

                    lLastUploadLoc = new ComboBoxItem();
                    lLastUploadLoc.Content = lAddNewSiteListItem;
                    cmbSiteURL.Items.Add(lLastUploadLoc);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is only logged, so the combo may be left partly filled.
                Helper.WriteToLogFile("Mainframe.cmbSiteName_Loaded() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Hides the check-in comment panel and clears its text so that no comment is sent, taking
        /// back the 105 added when the box was checked.
        /// </summary>
        private void AddAsNewCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            ExpandCheckInTip();
            CheckInCommentPanel.Visibility =Visibility.Collapsed;
            CheckInCommentsBox.Text = string.Empty;
            this.Height -= 105;
        }

        /// <summary>
        /// Shows the comment panel used for check-ins and grows the window by 105.
        /// </summary>
        private void AddAsNewCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            CollapseCheckInTip();
            CheckInCommentPanel.Visibility = Visibility.Visible;
            this.Height += 105;
        }

        private void CollapseCheckInTip()
        {
 
        }

        private void ExpandCheckInTip()
        {

        }

        /// <summary>
        /// CancelAsync only sets the worker's CancellationPending flag. Aborting the last status
        /// thread and clearing isinFileUploadprocess stops the upload loop before its next file and
        /// makes pending status callbacks return.
        /// </summary>
        public void cancelUploadProcess()
        {
            bgWorker.CancelAsync();
            if (thread != null)
            {
                thread.Abort();
            }
            MainFrameControl.isinFileUploadprocess = false;
        }
        
        /// <summary>
        /// Choosing "Select Location..." opens the location picker modally. Choosing a location
        /// entry shows its folder URL as the tooltip and resets siteURL to the current site, unless
        /// a URL was picked in the document viewer.
        /// </summary>
        private void cmbSiteURL_DropDownClosed(object sender, EventArgs e)
        {
            string text = string.Empty; 
            ComboBoxItem comboboxItem = (ComboBoxItem)cmbSiteURL.SelectedValue;
            if (comboboxItem.Content != null)
            {
                if (comboboxItem.Content is AddNewSiteList.AddNewSiteListItem)
                {
                    AddNewSiteList.AddNewSiteListItem addNewSite = (AddNewSiteList.AddNewSiteListItem)comboboxItem.Content;
                    text = addNewSite.lblAddSite.Content.ToString();
                    if (text == " Select Location...")
                    {
                        try 
                        { 
                            MainFrameControl.doclibViewer = new DemoWindow(MainFrameControl.SidePanelControl.CurrentSite, this);
                            MainFrameControl.doclibViewer.ShowDialog();
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show("Error in opening the form::" + ex.ToString());
                        }
                    }
                }
                else if (comboboxItem.Content is AddNewSiteList.AddNewContentItem)
                {
                    AddNewSiteList.AddNewContentItem addNewSiteAdded = (comboboxItem.Content as AddNewSiteList.AddNewContentItem);
                    cmbSiteURL.ToolTip = addNewSiteAdded.lblLastFolderPath.Content.ToString();
                    if(!isURLSelectedFromDocumetViewer)
                        this.siteURL = MainFrameControl.SidePanelControl.CurrentSite.URL;
                }
            }
        }

        private delegate void DoWorkDelegate();

    }
}
