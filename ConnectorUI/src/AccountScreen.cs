/*
 * Shows the configured accounts (sites) in a list and lets the user add, edit and remove them
 * through one shared AddNewSite dialog, and saves a few advanced options. On load the window sets
 * its branding, then FillListView reads the stored sites in rank order into AccountDetails rows
 * bound to lstSiteDetails, and CheckAdvanced copies the saved options into the checkboxes and the
 * refresh combo. Submit, Edit, Remove and OK all end in btnApply_Click. For every active MainFrame
 * it purges data for the URLs queued in mstRemoveURL, rewrites site ranks when not editing, saves
 * the options and resets the frame's view when no site is left. mstRemoveURL is the state these
 * handlers share, and btnApply_Click clears it when it finishes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using SharePointConnector;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for AccountScreen.xaml
    /// </summary>
    public partial class AccountScreen : Window
    {
        #region Variables
        /// <summary>
        /// Key under which btnApply_Click saves the options through DocumentConfiguration.Add.
        /// </summary>
        public const string mstrFormName = "AdvancedOptions";
        /// <summary>
        /// Account URLs rebuilt in on-screen order during apply and passed to EditRank, so the list
        /// order becomes the stored rank order.
        /// </summary>
        public List<string> mstSiteURL = new List<string>();
        /// <summary>
        /// URLs queued for removal by Remove_Click or Edit_Click; btnApply_Click reads them and
        /// always clears the list at its end.
        /// </summary>
        public List<string> mstRemoveURL = new List<string>();
        /// <summary>
        /// Sites as last read by FillListView, sorted ascending by Rank.
        /// </summary>
        public List<Site> mstrSites = new List<Site>();
        public MainFrame MainFrameControl { get; set; }
        public SidePanel SidePanelControl { get; set; }
        DataTable mdtSiteDetails = new DataTable();
        /// <summary>
        /// Backing list for the rows bound to lstSiteDetails; Remove_Click edits it directly before
        /// rebinding.
        /// </summary>
        List<AccountDetails> accountList = new List<AccountDetails>();
        /// <summary>
        /// Refresh interval parsed from the selected cmbRefreshUpdates item and saved by
        /// btnApply_Click.
        /// </summary>
        public int mintUpdateRefresh = 0;
        private DocumentConfiguration mobjDocCogfig;
        /// <summary>
        /// Copies of the two checkbox states, taken during apply just before saving.
        /// </summary>
        public bool mblnDocLinkToOutlookCheckValue;
        public bool mblnchkPromptAttachmentCheckValue;
        public bool blnCheckDeleteSite = false;
        /// <summary>
        /// Single dialog instance reused for adding and editing; its flags (isFenroDorSite,
        /// isEditSite) are set before each ShowDialog call.
        /// </summary>
        private AddNewSite mobjAdnewsite;
        /// <summary>
        /// True only while the apply started by Edit_Click runs, so that apply purges cached data
        /// but does not remove sites or rewrite ranks.
        /// </summary>
        private bool isSiteEdited = false;
        /// <summary>
        /// Row model for one list entry; every property starts as an empty string, so bindings
        /// never get null.
        /// </summary>
        public class AccountDetails
        {
            public string imagePath { get; set; }
            public string title { get; set; }
            public string userName { get; set; }
            public string siteURL { get; set; }
            public AccountDetails()
            {
                imagePath = string.Empty;
                title = string.Empty;
                userName = string.Empty;
                siteURL = string.Empty;
            }
        }
        /// <summary>
        /// Start time read from the saved options, or the current time when none exist; it is
        /// passed back unchanged on every save.
        /// </summary>
        string mappStartTime = string.Empty;
        #endregion
        #region Methods

        /// <summary>
        /// Takes the frame explicitly and hooks the dialog's SubmitClicked, so a submit from the
        /// dialog refreshes this list and applies the change.
        /// </summary>
        public AccountScreen(MainFrame MainFrameControl, AddNewSite mobjAdnewsite)
        {
            InitializeComponent();
            this.DataContext = this;
            this.MainFrameControl = MainFrameControl;
            this.mobjAdnewsite = mobjAdnewsite;
            mobjAdnewsite.isClosed = false;     
            mobjAdnewsite.SubmitClicked += new EventHandler(adnewsite_SubmitClicked);
        }

        /// <summary>
        /// Same set-up as the other constructor, except that the frame is taken from the dialog's
        /// own MainFrameControl.
        /// </summary>
        public AccountScreen(AddNewSite mobjAdnewsite)
        {
            InitializeComponent();
            this.DataContext = this;
            this.MainFrameControl = mobjAdnewsite.MainFrameControl;
            this.mobjAdnewsite = mobjAdnewsite;
            this.mobjAdnewsite.isClosed = false;
            this.mobjAdnewsite.SubmitClicked += new EventHandler(adnewsite_SubmitClicked);
        }

        /// <summary>
        /// To fill the listview with the site data
        /// </summary>
        public void FillListView()
        {
            Site ldsSiteDetails = new Site();
            string lstrServer = string.Empty;
            SharePointSites lobjSite = new SharePointSites();
            // Reads the stored sites again on every call, so the list always reflects storage
            // rather than earlier edits.
            mstrSites = lobjSite.SiteDetails();
           
            //--- Ranking
            mstrSites = mstrSites.OrderBy(site => site.Rank).ToList(); 
            // Rows are rebuilt from scratch; when no site is stored the list is emptied but not
            // rebound.
            accountList.Clear();
            if (mstrSites.Count > 0)
            {
                for (int i = 0; i < mstrSites.Count; i++)
                {
                    AccountDetails accountDetails = new AccountDetails();
                    accountDetails.siteURL = mstrSites[i].URL;
                    accountDetails.title = mstrSites[i].Name;

                    // The lookup result only chooses the icon; the row keeps the stored URL.
                    string imgpath = URLLookUpDictionary.GetNorvevikURL(accountDetails.siteURL);
                    // An empty lookup result means the URL is not a known FenroDor address, so the
                    // SharePoint icon is shown.
                    if (imgpath == string.Empty)
                    {
                        accountDetails.imagePath = "/ConnectorUI;component/Resources/ms/sharepoint.png";
                    }
                    else
                    {
                        accountDetails.imagePath = "/ConnectorUI;component/Resources/moc/moc_logo.ico";
                    }

                    // The user ID is shown after the name, so a site "Docs" with user "user1"
                    // appears as "Docs (user1)".
                    if (mstrSites[i].UserID != string.Empty)
                    {
                        accountDetails.title = accountDetails.title + " (" + mstrSites[i].UserID + ")";
                    }
                    accountList.Add(accountDetails);
                }
                // The same list instance is reassigned, so DataContext is nulled first to force
                // the binding to refresh.
                lstSiteDetails.DataContext = null;
                lstSiteDetails.DataContext = accountList;
            }
        }

        private void AccountScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // Branding depends on the assembly name. The FenroDor build cannot add SharePoint
            // accounts, so that button is hidden.
            if (CurrentAssembly.AssemblyName == "FenroDor")
            {
                Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/ConnectorUI;component/Resources/moc/moc_logo.ico", UriKind.RelativeOrAbsolute));
                HelpHeading.Text = "FenroDor for Outlook is a plugin that allows you to access FenroDor documents from inside Microsoft Outlook.";
                HelpBody1.Text = "Find documents stored in FenroDor.";
                HelpBody2.Text = "Drag & drop documents stored in FenroDor into your email.";
                HelpBody3.Text = "Store attachments received in email to FenroDor.";
                SharepointButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/ConnectorUI;component/Resources/ignite/ignite_logo.ico", UriKind.RelativeOrAbsolute));
                HelpHeading.Text = "Ignite is a plugin that allows you to access SharePoint & FenroDor documents from inside Microsoft Outlook.";
                HelpBody1.Text = "Drag & drop documents stored in SharePoint or FenroDor into your email.";
                HelpBody2.Text = "Store attachments received in email to SharePoint or FenroDor.";
                HelpBody3.Text = "Store attachments received in email to SharePoint or FenroDor.";
            }
            // The list is filled before CheckAdvanced, which only touches the options controls.
            FillListView();
            CheckAdvanced();
        }

        /// <summary>
        /// Opens the shared dialog in FenroDor mode; the list is reread after the modal dialog
        /// returns, so a new site shows at once.
        /// </summary>
        private void FenroDorButton_Click(object sender, RoutedEventArgs e)
        {
            mobjAdnewsite.isFenroDorSite = true;
            mobjAdnewsite.ShowDialog();
            FillListView();
        }

        /// <summary>
        /// Opens the same dialog in SharePoint mode and then rereads the list in the same way.
        /// </summary>
        private void SharepointButton_Click(object sender, RoutedEventArgs e)
        {
            mobjAdnewsite.isFenroDorSite = false;
            mobjAdnewsite.ShowDialog();
            FillListView();
        }

        /// <summary>
        /// Called when the Add button in the addnewsite window is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adnewsite_SubmitClicked(object sender, EventArgs e)
        {
            // Submitting the add dialog applies the changes at once, with no separate Apply step.
            // The dialog is still open here, so the list is refilled from the saved sites first.
            FillListView();
            // mstRemoveURL is empty here, because every apply clears it, so this apply only saves
            // the options and refreshes the open frames.
            btnApply_Click(null, null);
        }

        /// <summary>
        /// Called when the Check for Updates link is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckforUpdates_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hlnk = sender as Hyperlink;
            if(hlnk != null)
            {
                // The static flag is cleared before the frame's update-check handler runs.
                MainFrame.isAutoCheckForUpgade = false;
                MainFrameControl.mnuCheckForUpdates_Click(null, null);
            }
        }       

        /// <summary>
        /// To edit the Site
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hlnk = sender as Hyperlink;
            if (hlnk != null)
            {                
                SharePointSites lobjsite = new SharePointSites();
                // The link's DataContext string is the row's site URL; Remove_Click matches it
                // against siteURL in the same way.
                Site ldsSite = lobjsite.GetSite(hlnk.DataContext.ToString());
                mobjAdnewsite.isEditSite = true;
                mobjAdnewsite.MainFrameControl = MainFrameControl;
                mobjAdnewsite.SiteName = ldsSite.Name;
                mobjAdnewsite.SiteURL = ldsSite.URL;                
                mobjAdnewsite.ShowDialog();
                // The frame reference is set only for the length of the dialog and dropped
                // afterwards.
                mobjAdnewsite.MainFrameControl = null;
                // On a confirmed edit the URL now held by the dialog is queued, and apply runs
                // with isSiteEdited set, so that site's updates, cache entry and history are
                // purged while the stored site list and ranks stay as they are.
                if (mobjAdnewsite.mblnCancel == false)
                {
                    isSiteEdited = true;
                    mstRemoveURL.Clear();
                    mstRemoveURL.Add(mobjAdnewsite.SiteURL);
                    btnApply_Click(null, null);
                    isSiteEdited = false;
                }
                // The edit flag is reset whatever the outcome, so the next Add opens the dialog in
                // add mode.
                mobjAdnewsite.isEditSite = false;
                FillListView();
            }
        }
       
        /// <summary>
        /// To remove the site from the listview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // The answer is left in the static ConnectorHelper.mstrResult and compared without
            // regard to case.
            ConnectorHelper.ShowMessage("Are you sure you want to remove this account? ", "Remove Account?", "YesNo", "Question");
            if (ConnectorHelper.mstrResult.ToUpper() == "YES")
            {
                Hyperlink hlnk = sender as Hyperlink;
                // The URL is queued before the row is dropped; apply then removes it from storage
                // and re-ranks the remaining rows.
                mstRemoveURL.Add(hlnk.DataContext.ToString());
                blnCheckDeleteSite = true;
                for (int i = 0; i < lstSiteDetails.Items.Count; i++)
                {
                    AccountDetails detail = lstSiteDetails.Items[i] as AccountDetails;
                    if (detail.siteURL == hlnk.DataContext.ToString())
                    {
                        // The row is removed from accountList and the list rebound before apply
                        // runs, because apply rebuilds the ranking from lstSiteDetails.Items.
                        accountList.Remove(detail);
                        lstSiteDetails.DataContext = null;
                        lstSiteDetails.DataContext = accountList;                        

                        btnApply_Click(null, null);
                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// To apply the changes and close the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Edits and removals were applied when they happened; this apply mainly saves the
            // current checkbox and refresh values before closing.
            btnApply_Click(null, null);  
            Close();            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without applying, so only unsaved option changes are lost; removals and edits
            // were already stored.
            Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            UserFavorites lobjUserFavorites = null;
            SiteFavorites lobjSiteFav = new SiteFavorites();
            List<string> sfavoriteURLResult = new List<string>();
            SharePointSites objSite = new SharePointSites();
            mobjDocCogfig = new DocumentConfiguration();
            string sguid = string.Empty;
            MainFrame lobjMainFrame = null;
            // Every step below runs once for each active MainFrame, including the site removal and
            // re-ranking.
            for (int i = 0; i < MainFrame.lstActiveMainFrame.Count; i++)
            {
                lobjMainFrame = MainFrame.lstActiveMainFrame.ElementAt(i);
                if (mstRemoveURL.Count > 0)
                {
                    // Updates and the cache entry are deleted for the first queued URL only;
                    // navigation history is cleared for each queued URL.
                    lobjMainFrame.UpdatesScreen.DeleteUpdatesForSite(mstRemoveURL[0]);
                    sfavoriteURLResult = lobjSiteFav.GetFavoriteDetailsByFavoriteURL(mstRemoveURL);
                    lobjMainFrame.UpdatesScreen.DeleteRowsSiteRemove(sfavoriteURLResult);
                    Connector.localCache.DeleteSiteEntry(mstRemoveURL[0]);
                    for (int j = 0; j < mstRemoveURL.Count; j++)
                    {
                        DeleteNavigationHistory(mstRemoveURL[j].ToString());
                    }
                    if (isSiteEdited == false)
                    {
                        objSite.RemoveSites(mstRemoveURL);
                        mstSiteURL.Clear();
                        // Rebuilds the rank list from the rows still on screen; sguid ends up
                        // holding the URL of the last row and is used further down to choose the
                        // current site.
                        for (int iSiteCount = 0; iSiteCount < lstSiteDetails.Items.Count; iSiteCount++)
                        {
                            AccountDetails accountDetails = lstSiteDetails.Items[iSiteCount] as AccountDetails;
                            mstSiteURL.Add(accountDetails.siteURL);
                            sguid = accountDetails.siteURL;
                        }
                        objSite.EditRank(mstSiteURL);
                    }
                }
                // With no stored site left, the frame switches from the file list to the welcome
                // and info screens and keeps only the first breadcrumb child.
                if (objSite.Sites.Count == 0)
                {
                    lobjMainFrame.btnFilesUp.Button_Click(null, null);
                    lobjMainFrame.mnuMainMenu.Visibility = Visibility.Hidden;
                    lobjMainFrame.GridListView.Visibility = Visibility.Hidden;
                    lobjMainFrame.WelcomeMsg.Visibility = Visibility.Visible;
                    lobjMainFrame.Infoscreen.Visibility = Visibility.Visible;
                    // TrimStart turns the padded text into "Add Account" for the tooltip; the
                    // combo item added in SetPropertyForNoSite keeps the padding.
                    lobjMainFrame.cmbSiteName.ToolTip = ("         Add Account".TrimStart());

                    lobjMainFrame.BreadCrumbs_Area.Children.RemoveRange(1, lobjMainFrame.BreadCrumbs_Area.Children.Count);
                    lobjMainFrame.BreadCrumbs_AreaWrap.Children.RemoveRange(1, lobjMainFrame.BreadCrumbs_AreaWrap.Children.Count);
                }
                if (chkDocumentLinktoOutlook.IsChecked == true)
                {
                    mblnDocLinkToOutlookCheckValue = true;
                }
                else
                {
                    mblnDocLinkToOutlookCheckValue = false;
                }
                if (chkPromtForAttachment.IsChecked == true)
                {
                    mblnchkPromptAttachmentCheckValue = true;
                }
                else
                {
                    mblnchkPromptAttachmentCheckValue = false;
                }
                // Only the two checkbox flags, the refresh interval and the start time vary; every
                // other argument is a fixed default.
                mobjDocCogfig.Add(mstrFormName, false, false, false, mblnDocLinkToOutlookCheckValue, mblnchkPromptAttachmentCheckValue, mintUpdateRefresh, string.Empty, string.Empty, 0, false, string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, string.Empty, mappStartTime);

                // With accounts left the frame's timer is restarted, and after a removal its site
                // combo is reloaded.
                if (lstSiteDetails.Items.Count != 0)
                {
                    lobjMainFrame.SetTimer();
                    if (mstRemoveURL.Count > 0)
                    {
                        lobjMainFrame.cmbSiteName_Loaded(null, null);
                    }
                }
                lobjUserFavorites = new UserFavorites(lobjMainFrame.SidePanelControl, lobjMainFrame);
                // An empty list puts the frame into the no-account state and rebuilds the
                // favorites menu; otherwise, after a removal, the current site is set to sguid
                // plus "~SITE".
                if (lstSiteDetails.Items.Count == 0)
                {
                    SetPropertyForNoSite(lobjMainFrame);
                    lobjUserFavorites.CreateFavoriteMenuItems();
                }
                else
                {
                    if (mstRemoveURL.Count > 0)
                    {
                        lobjUserFavorites.SetCurrentSiteIndex(sguid + "~SITE");
                    }
                    blnCheckDeleteSite = true;
                }
                // If the frame's down button for updates is showing, its up button's handler is
                // called.
                if (lobjMainFrame.btnUpdatesDown.Visibility == Visibility.Visible)
                {
                    lobjMainFrame.btnUpdatesUp.Button_Click(null, null);
                }
            }
            // Clearing here means the next apply starts with nothing queued.
            mstRemoveURL.Clear();
        }

        /// <summary>
        /// To set properties when delete last site
        /// </summary>
        public void SetPropertyForNoSite(MainFrame pobjMainFrame)
        {
            // Any exception is logged and the rest of the reset is skipped.
            try
            {
                // The site combo is emptied; an "Add Account" item and an AddNewSiteListItem entry
                // are added back further down.
                pobjMainFrame.cmbSiteName.Items.Clear();
                AddNewSiteList.AddNewSiteListItem lobjAccount = new AddNewSiteList.AddNewSiteListItem();

                pobjMainFrame.SidePanelControl.lstSharePointSiteDocLib.DataContext = null;
                pobjMainFrame.SidePanelControl.mdtSortDirectoryListing = null;
                DataTable dtFiles = new DataTable();
                // An empty DataTable replaces the side panel's listing, so no stale files stay
                // visible.
                pobjMainFrame.SidePanelControl.lstSharePointSiteDocLib.DataContext = dtFiles;
                pobjMainFrame.SidePanelControl.FolderURL = string.Empty;
                pobjMainFrame.lintItemCount = 0;
                pobjMainFrame.BreadCrumbs_Area.Children.RemoveRange(1, 100);
                pobjMainFrame.BreadCrumb_BorderWrap.Children.RemoveRange(1, 100);

                // The breadcrumb and version-history rows are collapsed to zero height, not
                // hidden.
                pobjMainFrame.BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                pobjMainFrame.BreadCrumbRowDef.MinHeight = 0;
                pobjMainFrame.R_VersionHistory.MinHeight = 0;
                pobjMainFrame.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
                pobjMainFrame.btnPrev.IsEnabled = false;
                pobjMainFrame.btnNext.IsEnabled = false;
                pobjMainFrame.btnRefresh.IsEnabled = false;
                // The shared navigation history is cleared, so Back and Next have nothing to
                // return to.
                BreadCrumb.mArrNavigationHistoryFolderPath.Clear();
                pobjMainFrame.SetMenuItems(false, false);
                pobjMainFrame.mnuFav.IsEnabled = false;
                // FindResource looks up this window's resources, not the frame's.
                pobjMainFrame.mnuFav.Style = (Style)FindResource("mFavOff");
                System.Windows.Controls.ComboBoxItem lobjcmbitem = new System.Windows.Controls.ComboBoxItem();
                lobjcmbitem.Height = 22;
                lobjcmbitem.Content =  "         Add Account";
                pobjMainFrame.cmbSiteName.Items.Add(lobjcmbitem);
                pobjMainFrame.cmbSiteName.SelectedIndex = 0;
                pobjMainFrame.btnPrev.IsEnabled = false;
                pobjMainFrame.btnRefresh.IsEnabled = false;
                pobjMainFrame.btnNext.IsEnabled = false;
                System.Windows.Controls.ComboBoxItem lobjcm = new System.Windows.Controls.ComboBoxItem();
                lobjcm.Content = lobjAccount;
                pobjMainFrame.cmbSiteName.Items.Add(lobjcm);
                pobjMainFrame.UpdatesScreen.CreateFavoriteMenu();
                blnCheckDeleteSite = true;
                // The combo is hidden only when the updates view is showing and the files view is
                // not.
                if (pobjMainFrame.btnUpdatesDown.Visibility == Visibility.Visible && pobjMainFrame.btnFilesDown.Visibility == Visibility.Hidden)
                {
                    pobjMainFrame.cmbSiteName.Visibility = Visibility.Hidden;
                }
                else
                {
                    pobjMainFrame.cmbSiteName.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Options.SetPropertyForNoSite() " + ex.Message, LoggingLevel.error);
            }
        }

        public void DeleteSiteData(System.Collections.Generic.List<string> pstrDeletePath)
        {
        }


        /// <summary>
        /// Removes every history entry whose site part contains the given URL, ignoring case.
        /// </summary>
        public void DeleteNavigationHistory(string pstrDeletePath)
        {
            int i = 0;
            while (i < BreadCrumb.mArrNavigationHistoryFolderPath.Count)
            {
                string[] lstrFolderNames = BreadCrumb.mArrNavigationHistoryFolderPath[i].ToString().Split('\\');
                string[] lstrFolderName = lstrFolderNames[1].Split('~');
                if (lstrFolderName[0].ToString().ToLower().Contains(pstrDeletePath.ToLower()))
                {
                    // The index is not advanced after RemoveAt, because the following entry shifts
                    // into position i.
                    BreadCrumb.mArrNavigationHistoryFolderPath.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// To display window to configuring proxy settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProxySetting_Click(object sender, RoutedEventArgs e)
        {
            ProxySettings ProxySetting = new ProxySettings();
            ProxySetting.ShowDialog();
        }

        /// <summary>
        /// The selected item's content must be a numeric string; "15" sets the interval to 15.
        /// </summary>
        private void cmbRefreshUpdates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem datacontext = (ComboBoxItem)cmbRefreshUpdates.SelectedValue;
            mintUpdateRefresh = Convert.ToInt32(datacontext.Content);           
        }

        /// <summary>
        /// Loads saved options into the controls; any exception is logged and leaves the controls
        /// as they were.
        /// </summary>
        public void CheckAdvanced()
        {
            DocumentConfiguration objDocument = new DocumentConfiguration();
            try
            {
                Document objDoc = objDocument.GetDocumentDetails();
                if (objDoc != null)
                {
                    // Checkboxes are only ever set to checked here, never unchecked, so their XAML
                    // defaults apply when the saved value is false.
                    if (objDoc.DocumentLinkToOutlook)
                    {
                        chkDocumentLinktoOutlook.IsChecked = true;
                    }
                    if (objDoc.PromptSaveAttachment)
                    {
                        chkPromtForAttachment.IsChecked = true;
                    }
                    //Refresh Updates With in Sync setting            
                    int luserviewShort = objDoc.UpdatesView;

                    // Finds the combo item equal to the saved interval: with items 5, 10, 15 and a
                    // saved 10, index 1 is selected. With no match nothing is selected and
                    // mintUpdateRefresh is left at the last item's value.
                    for (int i = 0; i < cmbRefreshUpdates.Items.Count; i++)
                    {
                        ComboBoxItem item = (ComboBoxItem)cmbRefreshUpdates.Items[i];
                        mintUpdateRefresh = Convert.ToInt32(item.Content);
                        if (luserviewShort == mintUpdateRefresh)
                        {
                            // Changing SelectedIndex raises SelectionChanged, which parses the
                            // same value into mintUpdateRefresh again.
                            cmbRefreshUpdates.SelectedIndex = i;
                            break;
                        }
                    }
                    mappStartTime = objDoc.appTimeStarted;
                }
                else
                {
                    // With no saved options the third combo item is selected and the start time is
                    // taken from now.
                    cmbRefreshUpdates.SelectedIndex = 2;
                    mappStartTime = DateTime.Now.ToString();
                }

            }
            catch (Exception ex)
            { 
                Helper.WriteToLogFile("Options.CheckAdvanced() " + ex.Message, LoggingLevel.error);
            }
            
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is passed to Process.Start, and marking the event handled
            // stops further routing.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The shared dialog is marked closed and closed together with this window, since
            // nothing else here ends its lifetime.
            mobjAdnewsite.isClosed = true;
            mobjAdnewsite.Close();
        }
    }
}
