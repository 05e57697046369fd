/*
 * Hosts the connector's main pane: a site combo box, breadcrumb bar, menus, progress indicators
 * and update alerts around the SidePanel (FileViewControl), whose NavigationService is driven with
 * strings of the form "url~TYPE". Loading fills the combo through workerOnLoad, whose work is
 * posted back to the UI thread. Selecting an item runs workerOnSiteSelectionChanged, which may
 * demand a browser login and then calls UpdateComboIndexAndNavigate to open the site or its stored
 * last folder. The combos built here end with the add-account item, and new accounts are inserted
 * just before it in every frame in the static lstActiveMainFrame list. Dispatcher timers poll the
 * update count, mark the shared local cache dirty hourly and schedule daily upgrade checks, while
 * a cancel flag and a one-shot timer govern the hourglass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Utility;
using sp = SharePointConnector;

namespace ConnectorUI
{
    public partial class MainFrame : UserControl
    {
        /// <summary>
        /// Account screen initialisation
        /// </summary>
        public static AddNewSite mobjAdnewsite;
        #pragma warning disable 169 // never used 
        public Site mobjSite;
        public int mintItemCount;
        private bool mblnAddSiteClick = false;
        /// <summary>
        /// Static, so all frames share one counter; CreateBreadCrumb hands it to
        /// BreadCrumb.CreateBreadCrumb and stores the value that call returns, starting from 1.
        /// </summary>
        private static int mintChildItemCount = 1;
        /// <summary>
        /// Index of the site item last navigated to in cmbSiteName; UpdateComboIndexAndNavigate
        /// puts the selection back here when the add-account dialog closes with the add item still
        /// selected. Read and written through SelectedMainSiteIndex.
        /// </summary>
        private int lintComboIndex = 0;
        /// <summary>
        /// Sites in Rank order, rebuilt by both workers in the same order as the combo's site
        /// items, so the selection worker can index it with the combo's SelectedIndex.
        /// </summary>
        public List<Site> mstrSites = new List<Site>();
        public string mstrBasepath = "";
        /// <summary>
        /// Comma-separated history of site URLs; NavigateToSite and NavigateInNewOutlookWindow
        /// always append, NevigateToLastFolderPath appends only URLs not already covered by an
        /// entry.
        /// </summary>
        public string mstrPreviousMainSite = string.Empty;
        private string mstrCurrentURLType = string.Empty;
        public string mstrFavoriteSite = string.Empty;
        private UserFavorites mobjUserFavorites;
        public bool mblnFavouriteClicked = false;
        private bool mblnShowCheckedOut = false;
        private DataTable mdtCheckedOutData;
        private DragNDrop moDragNDrop;
        public SaveToSharePoint saveDialogWindow;
        private DispatcherTimer mobjTimer;
        public String lstrRedirectPath = string.Empty; 
        private Document mobjDocument = new Document();
        public string mstrCurrentSiteName = string.Empty;
        /// <summary>
        /// Static and created by the first SetTimer call only, so every frame shares one hourly
        /// cache-invalidation timer.
        /// </summary>
        private static DispatcherTimer mobjCacheUpdateTimer = null;
        /// <summary>
        /// Static daily timer for the silent upgrade check, created once by
        /// UpdateComboIndexAndNavigate and reset to 24 hours on each tick.
        /// </summary>
        public static DispatcherTimer mobjClientUpgradeTimer = null;

        private int lintUpdateCount = 0;
        /// <summary>
        /// Raised by the cancel button and cleared by ShowHourGlass; while raised,
        /// triggerUploadingStatus and triggerUploadStatus return at once.
        /// </summary>
        private bool mblnOperationCancelled = false;
        private DocumentConfiguration mobjDocCogfig;
        private bool mblnFollowLibraryUpdates = false;
        public string lstrFormName = "MainFrame";
        public int lintItemCount = 0;
        /// <summary>
        /// Starts at -1 and is returned unchanged by ReteriveInboxAttachmentCount.
        /// </summary>
        public int inboxAttachmentCount = -1;
        public string selectedFileVersion = string.Empty;
        private SiteFavorites mobjSiteFavorites;

        private bool mblnSpliterClicked = false;

        public static string lcmbStatus = "Load";

        /// <summary>
        /// Frames that adnewsite_SubmitClicked updates, so an account added from one frame appears
        /// in the combo of every registered frame.
        /// </summary>
        public static List<MainFrame> lstActiveMainFrame = new List<MainFrame>();
        #pragma warning restore 169 // never used
        /// <summary>
        /// Read by cmdCancelOperation_Click; only while it is true does cancelling also call
        /// cancelUploadProcess on saveDialogWindow.
        /// </summary>
        public bool isinFileUploadprocess = false;

        /// <summary>
        /// Created in UserControl_Loaded with only a DoWork handler each; neither worker touches
        /// controls directly, both post their UI work to the Dispatcher.
        /// </summary>
        private BackgroundWorker workerOnLoad;
        private BackgroundWorker workerOnSiteSelectionChanged;
        /// <summary>
        /// Raised when the add-account dialog closes with the add item still selected. A selection
        /// worker run that finds it raised clears it and mblnAddSiteClick and returns without
        /// navigating.
        /// </summary>
        private bool isAddSiteCancelClick = false;
        public DemoWindow doclibViewer;
        /// <summary>
        /// Raised in UserControl_Loaded and cleared by the first UpdateComboIndexAndNavigate call
        /// that sees it, so the stored-date upgrade check runs once after a load.
        /// </summary>
        public static bool ischeckForUpgrade = false;
        /// <summary>
        /// While true, mnuCheckForUpdates_Click shows no "no updates" box; the timer and startup
        /// paths raise it before calling that handler.
        /// </summary>
        public static bool isAutoCheckForUpgade = false;

        public bool OperationCancelled
        {
            get { return mblnOperationCancelled; }
        }

        private bool mblnOperationCompleted = false;
        /// <summary>
        /// One-shot delay before the running progress bar appears; ShowHourGlass starts it and its
        /// tick stops it.
        /// </summary>
        private DispatcherTimer mobjProgressBarTimer;
        public bool OperationCompleted
        {
            get { return mblnOperationCompleted; }
            set { mblnOperationCompleted = value; }
        }
        public Microsoft.Office.Core.IRibbonUI ribbon;

        public Sites SitesCollection
        {
            get;
           set;
        }

        public bool ShowCheckedOut
        {
            get { return mblnShowCheckedOut; }
            set { mblnShowCheckedOut = value; }
        }

        public bool FollowLibraryUpdate
        {
            get { return mblnFollowLibraryUpdates; }
            set { mblnFollowLibraryUpdates = value; }
        }

        public SidePanel SidePanelControl
        {
            get { return this.FileViewControl; }
        }

        public System.Windows.Forms.UserControl WindowsHostControl
        {
            get;
            set;
        }

        /// <summary>
        /// Maps a folder path, used as a menu item's DataContext and passed to
        /// NavigateFromBreadCrumb (which drops its last character), to the text shown for that
        /// folder in the folder menus.
        /// </summary>
        public Dictionary<string, string> currentFoldersPathList;

        public Dispatcher ThreadDispatcher
        {
            get { return this.Dispatcher; }
        }

        public string CurrentURLType
        {
            get { return mstrCurrentURLType; }
            set { mstrCurrentURLType = value; }
        }
        /// <summary>
        /// Combo index captured on mouse down; -1 means nothing captured, otherwise
        /// cmbSiteName_DropDownOpened reapplies it.
        /// </summary>
        private int cmbSiteIndex = -1;

        /// <summary>
        /// Generic update for mainframe view
        /// </summary>
        public delegate void UpdaterDelegate();

        /// <summary>
        /// Lets mnuUpload_Click run DragNDrop.UploadFiles off the UI thread through the delegate's
        /// BeginInvoke.
        /// </summary>
        private delegate void UploadFileDelegate(string[] parrstrFileNames);

        /// <summary>
        /// Subscribes to the connector's background refresh event, which Mainframe_Unloaded removes
        /// again, and prepares the progress timer and folder map; a failure here is logged rather
        /// than thrown.
        /// </summary>
        public MainFrame()
        {
            try
            {
                InitializeComponent();
                sp.Connector.backgroundManager.RefreshEvent += new SharePointConnector.BackgroundManager.NotifyRefreshEvent(backgroundManager_RefreshEvent);
                mobjProgressBarTimer = new DispatcherTimer();
                mobjProgressBarTimer.Tick += new EventHandler(mobjProgressBarTimer_Tick);
                // StartTimer sets the interval to one second before every start, so this value is
                // replaced before the timer runs.
                mobjProgressBarTimer.Interval = TimeSpan.FromSeconds(5);
                currentFoldersPathList = new Dictionary<string, string>();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("MainFrame.MainFrame()-Exception-" + ex.Message,LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// The check runs through Dispatcher.BeginInvoke so the side panel is read on the UI
        /// thread. The navigation content is a "url~TYPE" string and the part before its last '~'
        /// is compared with url; only the same folder with a different item count is refreshed.
        /// Example: content "lib/f~FOLDER", url "lib/f", itemCount 12 while the panel counts 10, so
        /// Refresh runs; with 10 reported, nothing happens.
        /// </summary>
        private void backgroundManager_RefreshEvent(object sender, string url, int itemCount)
        {
            this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
            {
                string folderurl = string.Empty;
                if (SidePanelControl._mainFrame.NavigationService != null && SidePanelControl._mainFrame.NavigationService.Content != null)
                {
                    folderurl = SidePanelControl._mainFrame.NavigationService.Content.ToString().Substring(0, SidePanelControl._mainFrame.NavigationService.Content.ToString().LastIndexOf("~"));
                }
                else
                {
                    // With no navigation content yet, folderurl equals url, so the folder test
                    // always passes and the item count alone decides.
                    folderurl = url;
                }
                if (folderurl == url)
                {
                    if (SidePanelControl.currentFolderItemCount() != itemCount)
                    {
                        SidePanelControl._mainFrame.Refresh();
                    }
                }
            }), new object[] { });
        }

        /// <summary>
        /// Property to set, get combo index to be selected
        /// </summary>
        public int SelectedMainSiteIndex
        {
            get
            {
                return this.lintComboIndex;
            }
            set
            {
                this.lintComboIndex = value;
            }
        }

        #region BreadCrumb functionality
        /// <summary>
        /// To create breadcrumb level based on every subfolder level
        /// </summary>
        /// <param name="pstrSiteURL"></param>
        /// <param name="pstrFolderURL"></param>
        /// <param name="pintItemsCount"></param>
        public void CreateBreadCrumb(string pstrSiteURL, string pstrFolderURL, int pintItemsCount)
        {
            BreadCrumb loBreadCrumb = new BreadCrumb();
            // The shared counter goes in and the value BreadCrumb.CreateBreadCrumb returns
            // replaces it.
            MainFrame.mintChildItemCount = loBreadCrumb.CreateBreadCrumb(this, this.BreadCrumbs_Area, this.BreadCrumbs_AreaWrap, pstrSiteURL, pstrFolderURL, pintItemsCount, MainFrame.mintChildItemCount);
            scrollviewerBreadcrumb.ScrollToBottom();

            try
            {
                // More than two levels uses the *Wrap breadcrumb elements through
                // StackPanelBreadcrumb; two or fewer uses the plain elements through
                // WrapPanelBreadcrumb.
                if (lintItemCount > 2)
                    StackPanelBreadcrumb();
                else
                {
                    WrapPanelBreadcrumb();
                    // Repeats the row sizing because WrapPanelBreadcrumb leaves MinHeight
                    // unchanged in its 35-pixel case; here both Height and MinHeight are set, 0
                    // while the updates tab is shown and 35 otherwise.
                    if (UpdateTabStackPanel.Visibility == Visibility.Visible)
                    {
                        BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                        BreadCrumbRowDef.MinHeight = 0;
                    }
                    else
                    {
                        BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
                        BreadCrumbRowDef.MinHeight = 35;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.CreateBreadCrumb() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// To set breadcrumb levels in stackpanel
        /// </summary>
        public void StackPanelBreadcrumb()
        {
            // Hides the plain breadcrumb elements and shows the *Wrap ones, the reverse of what
            // the name suggests; the row is 0 pixels high while the updates tab is shown and 35
            // otherwise.
            this.Border_BreadCrumb.Visibility = Visibility.Hidden;
            this.BreadCrumb_Border.Visibility = Visibility.Hidden;
            this.BreadCrumbs_Area.Visibility = Visibility.Hidden;
            if (this.UpdateTabStackPanel.Visibility == Visibility.Visible)
            {
                BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                BreadCrumbRowDef.MinHeight = 0;
            }
            else
            {
                BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
                BreadCrumbRowDef.MinHeight = 35;
            }
            this.Border_BreadCrumbWrap.Visibility = Visibility.Visible;
            this.BreadCrumb_BorderWrap.Visibility = Visibility.Visible;
            this.BreadCrumbs_AreaWrap.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the plain breadcrumb elements and hides the *Wrap ones. An empty site list returns
        /// before any change, keeping the no-account layout with its zero-height row, while a null
        /// list carries on; the 35-pixel case sets Height but not MinHeight.
        /// </summary>
        public void WrapPanelBreadcrumb()
        {
            if (mstrSites != null && mstrSites.Count == 0)
                return;
            this.Border_BreadCrumb.Visibility = Visibility.Visible;
            this.BreadCrumb_Border.Visibility = Visibility.Visible;
            this.BreadCrumbs_Area.Visibility = Visibility.Visible;

            if (this.UpdateTabStackPanel.Visibility == Visibility.Visible)
            {
                BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                BreadCrumbRowDef.MinHeight = 0;
            }
            else
            {
                BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
            }
            this.Border_BreadCrumbWrap.Visibility = Visibility.Hidden;
            this.BreadCrumb_BorderWrap.Visibility = Visibility.Hidden;
            this.BreadCrumbs_AreaWrap.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// To handle click event for breadcrumb control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BreadcrumbTextBlock_MouseLeftButtonDown(object sender, System.EventArgs e)
        {
            try
            {
                if (NetStatus())
                {
                    // The sender's DataContext holds the folder path with one extra last
                    // character, which NavigateFromBreadCrumb removes.
                    UC_BreadcrumbActiveLink lobjBreadCrumbActiveLink = (UC_BreadcrumbActiveLink)sender;
                    // Clears the side panel's selected item before the folder changes.
                    SidePanelControl.mstrSelectedItem = string.Empty;
                    string lstrPath = Convert.ToString(lobjBreadCrumbActiveLink.DataContext);
                    this.NavigateFromBreadCrumb(lstrPath);
                }
                else
                {
                    MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                     "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.BreadcrumbTextBlock_MouseLeftButtonDown() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// Only asks whether any network interface is up; the site itself is not contacted, so the
        /// error box callers show covers only the offline case.
        /// </summary>
        public static bool NetStatus()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// To handle click event for breadcrumb dot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BredcrumbDotClicked_MouseLeftButtonDown(object sender, System.EventArgs e)
        {
            // Same route as BreadcrumbTextBlock_MouseLeftButtonDown; the dot's DataContext is
            // treated exactly like a link's.
            try
            {
                if (NetStatus())
                {
                    UC_BreadcrumbActiveLink lobjBreadCrumbActiveLink = (UC_BreadcrumbActiveLink)sender;
                    SidePanelControl.mstrSelectedItem = string.Empty;
                    string lstrPath = Convert.ToString(lobjBreadCrumbActiveLink.DataContext);
                    this.NavigateFromBreadCrumb(lstrPath);
                }
                else
                {
                    MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                     "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.BredcrumbDotClicked_MouseLeftButtonDown() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// To handle route of navigation based on breadcrumb link / dot
        /// </summary>
        /// <param name="pstrFolderPath"></param>
        public void NavigateFromBreadCrumb(string pstrFolderPath)
        {
            try
            {
                // Drops the last character, the same step CreateFolderPathMenuItem takes before
                // typing a path; a null or empty path throws here and only a log entry results.
                string lstrFolderPathNew = pstrFolderPath.Remove(pstrFolderPath.Length - 1, 1);
                string lstrBaseURL = Helper.GetBaseURL(lstrFolderPathNew);
                // If the base URL has a lookup entry but the folder itself has none, the base site
                // is opened as a "~SITE" target instead of the folder. When the base has no entry,
                // or both have one, the folder is typed and opened below.
                string norvevikURL = URLLookUpDictionary.GetNorvevikURL(lstrBaseURL);
                if (norvevikURL != string.Empty)
                {
                    norvevikURL = URLLookUpDictionary.GetNorvevikURL(lstrFolderPathNew);
                    if (norvevikURL == string.Empty)
                    {
                        SidePanelControl.SetNavigationPath(lstrBaseURL + "~SITE");
                        return;
                    }
                }

                // ListViewUI.GetType classifies the folder against the current site's URL, and
                // appending "~" plus that type builds the "url~TYPE" string the side panel
                // navigates with; DOCLIB targets also raise mblnDocLibForward.
                string urlType = ListViewUI.GetType(this.mobjSite.URL, lstrFolderPathNew);
                lstrFolderPathNew = lstrFolderPathNew + "~" + urlType;
                if (urlType.Trim().ToUpper() == "DOCLIB")
                    FileViewControl.mblnDocLibForward = true;
                FileViewControl._mainFrame.NavigationService.Navigate(lstrFolderPathNew);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.NavigateFromBreadCrumb() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// Click event for spliter 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BredcrumbDotClicked(object sender, System.EventArgs e)
        {
            // Applies the layout for the level count, then opens the row to 95 pixels and marks
            // the splitter as clicked, so the next lost capture or double-click lays out again and
            // clears the mark.
            if (lintItemCount > 2)
                StackPanelBreadcrumb();
            else
                WrapPanelBreadcrumb();
            mblnSpliterClicked = true;
            BreadCrumbRowDef.Height = new GridLength(95, GridUnitType.Pixel);

        }

        /// <summary>
        /// To handle height of breadcrum, based on spliter level
        /// </summary>
        /// <returns></returns>
        public string GetBreadcrumbPanelHeight()
        {
            // Returns GridLength's text, for example "35" for a 35-pixel row or "Auto" for an
            // automatic one.
            return BreadCrumbRowDef.Height.ToString();
        }

        private void GridSplitter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A row left at exactly 35 pixels after dragging gets the layout for the level count;
            // any other height, such as 95 or 35.5, shows the plain elements and marks the
            // splitter clicked.
            if (BreadCrumbRowDef.Height.ToString() == "35")
            {
                if (lintItemCount > 2)
                    StackPanelBreadcrumb();
                else
                    WrapPanelBreadcrumb();
            }
            else
            {
                SetBreadCrumbVisibility();
            }
        }

        /// <summary>
        /// To handle visiblity of breadcrumb area
        /// </summary>
        private void SetBreadCrumbVisibility()
        {
            this.Border_BreadCrumb.Visibility = Visibility.Visible;
            BreadCrumb_Border.Visibility = Visibility.Visible;
            BreadCrumbs_Area.Visibility = Visibility.Visible;
            Border_BreadCrumbWrap.Visibility = Visibility.Hidden;
            BreadCrumb_BorderWrap.Visibility = Visibility.Hidden;
            BreadCrumbs_AreaWrap.Visibility = Visibility.Hidden;
            mblnSpliterClicked = true;
        }

        private void GridSplitter_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Alternates: with the mark clear it shows the plain elements and sets the mark; with
            // it set it applies the level-count layout and clears it.
            if (!mblnSpliterClicked)
            {
                SetBreadCrumbVisibility();
            }
            else
            {
                if (lintItemCount > 2)
                    StackPanelBreadcrumb();
                else
                    WrapPanelBreadcrumb();
                mblnSpliterClicked = false;
            }
        }

        private void GridSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The first double-click applies the layout, opens the row to 95 pixels and sets the
            // mark; the next applies the layout without resizing and clears it. The inner test
            // repeats the else condition, so it always holds.
            if (!mblnSpliterClicked)
            {
                if (lintItemCount > 2)
                    StackPanelBreadcrumb();
                else
                    WrapPanelBreadcrumb();
                BreadCrumbRowDef.Height = new GridLength(95, GridUnitType.Pixel);
                mblnSpliterClicked = true;
            }
            else
            {
                if (mblnSpliterClicked)
                {
                    if (lintItemCount > 2)
                        StackPanelBreadcrumb();
                    else
                        WrapPanelBreadcrumb();
                    mblnSpliterClicked = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Breadcrumb favourite - Norvevik Feature
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgFavInactive_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows each folder entry's display text in its own message box, one after another; an
            // empty map shows nothing.
            if (this.currentFoldersPathList.Count > 0)
            {
                foreach (string folderPath in this.currentFoldersPathList.Keys)
                {
                    MessageBox.Show(currentFoldersPathList[folderPath]);
                }
            }
        }

        /// <summary>
        /// To validate current version no
        /// </summary>
        public void UpgradePopup()
        {
            try
            {
                // Passes this frame and PopupVersionNo to MOCVersion.VersionChecking; txtNotnow
                // and btnUpgrade close that popup. Errors are logged.
                MOCVersion mobjMocVersion = new MOCVersion();
                mobjMocVersion.VersionChecking(this, PopupVersionNo);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.UpgradePopup() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        private void txtNotnow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PopupVersionNo.IsOpen = false;
        }

        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            // Opens lstrRedirectPath through the shell, so the system's handler for that path or
            // address runs, then closes the popup.
            Process SalesForce = new Process();
            SalesForce.StartInfo.FileName = lstrRedirectPath;
            SalesForce.StartInfo.UseShellExecute = true;
            SalesForce.Start();
            PopupVersionNo.IsOpen = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The About menu style and the web menu's header depend on the running assembly's
                // name.
                if (CurrentAssembly.AssemblyName == "FenroDor")
                {
                    this.mnuAbout.Style = (Style)FindResource("AboutMenuItemMOCStyle");
                    this.ConnectToWeb.Header = "FenroDor on the Web";
                }
                else
                {
                    this.mnuAbout.Style = (Style)FindResource("AboutMenuItemStyle");
                    this.ConnectToWeb.Header = "Ignite on the Web";
                }
                // Neither worker observes completion or errors; each DoWork handler posts its
                // control work to the Dispatcher itself.
                workerOnLoad = new BackgroundWorker();
                workerOnLoad.DoWork += new DoWorkEventHandler(worker_DoWork);

                workerOnSiteSelectionChanged = new BackgroundWorker();
                workerOnSiteSelectionChanged.DoWork += new DoWorkEventHandler(workerOnSiteSelectionChanged_DoWork);
                // Only a loaded frame is registered, and only once, as Loaded fires again when the
                // pane is shown again. WindowsHost_Disposed removes it.
                if (!lstActiveMainFrame.Contains(this))
                    lstActiveMainFrame.Add(this);

                // Back and forward start disabled on every load.
                this.btnPrev.IsEnabled = false;
                this.btnNext.IsEnabled = false;

                // Gives child controls references back to this frame and to the side panel; this
                // repeats each time Loaded fires.
                FileViewControl.MainFrameControl = this;
                btnRefresh.SidePanelControl = FileViewControl;
                btnPrev.SidePanelControl = FileViewControl;
                this.btnPrev.MainFrameControl = this;
                this.btnNext.SidePanelControl = FileViewControl;
                this.btnNext.MainFrameControl = this;
                this.btnRefresh.MainFrameControl = this;
                this.btnRefreshUpdates.MainFrameControl = this;
                this.VersionHistoryWindow.MainFrameControl = this;
                this.Infoscreen.MainFrameControl = this;
                this.btnUpdatesDown.MainFrameControl = this;
                this.btnUpdatesUp.MainFrameControl = this;
                this.btnFilesDown.MainFrameControl = this;
                this.btnFilesUp.MainFrameControl = this;
                VersionHistoryWindow.ucProperties.MainframeControl = this;
                UpdatesScreen.MainFrameControl = this;
                ucSearch.MainframeControl = this;
                ucUpdateSearch.MainframeControl = this;
                ucMinApp.MainFrameControl = this;
                btnNewUpdatesAlert.MainFramControl = this;

                mobjDocCogfig = new DocumentConfiguration();
                mobjDocument = mobjDocCogfig.GetDocumentDetails();
                // With no stored configuration, defaults are saved: the seventh value, 15, sits
                // where UpdatesView is stored, which SetTimer reads back as minutes, and the last
                // value, the current time, sits where UpdateComboIndexAndNavigate later stores its
                // upgrade-check time.
                if (mobjDocument == null)
                {
                    mobjDocCogfig.Add(lstrFormName, true, false, false, false, true, 15, string.Empty, string.Empty, 0, false, string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, string.Empty, DateTime.Now.ToString());
                }

                // SetTimer reads back the configuration saved above, and ischeckForUpgrade arms
                // the once-only upgrade date check in UpdateComboIndexAndNavigate.
                SetTimer();
                UpgradePopup();
                sp.Connector.firstTimeLaunch = true;
                ischeckForUpgrade = true;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.UserControl_Loaded() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        private void workerOnSiteSelectionChanged_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread: reloads the sites, reads the combo selection on the UI
            // thread, and decides whether the selected site needs a browser login before
            // UpdateComboIndexAndNavigate runs. Every control access goes through
            // Dispatcher.BeginInvoke, and this thread waits for the first posted delegate by
            // polling siteName.
            string lstrItemURL = string.Empty;
            string lstrSiteNavigationPath = string.Empty;
            string lstrFolderPath = string.Empty;
            SharePointSites lobjSharePointSites = new SharePointSites();
            try
            {
                // Offline, only the error box is posted and the selection is not acted on.
                if (SidePanel.NetStatus())
                {
                    // In the combo's Rank order, as the combo index below looks it up.
                    this.mstrSites = lobjSharePointSites.FillSiteCombo().OrderBy(site => site.Rank).ToList();
                    SidePanelControl.mstrSelectedItem = string.Empty;
                    SitesCollection = lobjSharePointSites.Sites;
                    // A run that finds the add-account cancel mark stops here, clearing both
                    // add-site flags, so the restored selection does not navigate again.
                    if (this.isAddSiteCancelClick)
                    {
                        this.isAddSiteCancelClick = false; mblnAddSiteClick = false;
                        return;
                    }

                    int currentSelectedIndex = 0;
                    string siteName = string.Empty;
                    // siteName doubles as a completion signal: the delegate always leaves it
                    // non-empty, either the add item's label or "Error", which ends the polling
                    // below. A selected site item also yields "Error", because only an add item's
                    // label is read; an index of -1 becomes 0.
                    this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                        {
                            currentSelectedIndex = this.cmbSiteName.SelectedIndex;
                            if (currentSelectedIndex != -1)
                            {
                                if (lobjSharePointSites.Sites.Count > 0)
                                {
                                    ComboBoxItem lboxItem = (ComboBoxItem)(cmbSiteName.SelectedValue);
                                    if (lboxItem.Content != null && lboxItem.Content is AddNewSiteList.AddNewSiteListItem)
                                    {
                                        AddNewSiteList.AddNewSiteListItem objAddNewSiteItem = (AddNewSiteList.AddNewSiteListItem)lboxItem.Content;
                                        siteName = objAddNewSiteItem.lblAddSite.Content.ToString();
                                    }
                                }
                                if (siteName == string.Empty)
                                    siteName = "Error";
                            }
                            else//Select the first item in the Combo box
                            {
                                currentSelectedIndex = 0;
                                if (siteName == string.Empty)
                                    siteName = "Error";
                            }
                        }), new object[] { });
                    // Blocks this worker thread in 100 ms steps until the dispatcher has run the
                    // delegate above, so currentSelectedIndex below is the value read there.
                    while(siteName==string.Empty)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // Login checks apply only when sites exist, the add item is not selected and
                    // the index lies inside mstrSites; mstrSites shares the combo's Rank order, so
                    // the index picks the matching site.
                    if (lobjSharePointSites.Sites.Count > 0 && siteName != "Add Account" && currentSelectedIndex < this.mstrSites.Count)
                    {
                        Site lobjSiteList = this.mstrSites[currentSelectedIndex];
                        // Session key exists for OFBA authentication
                        if (lobjSiteList.AuthenticationKey != string.Empty)
                        {
                            //Check if Session cookie already exists for this site
                            CookieContainer cookies = sp.Connector.ExtractCookieContainerFromUrl(lobjSiteList.URL, "WSS_KeepSessionAuthenticated");
                            if (cookies == null)
                            {
                                //Check if federated authentication cookie exists
                                cookies = sp.Connector.ExtractCookieContainerFromUrl(lobjSiteList.URL, "FedAuth");

                                // A site with an AuthenticationKey needs a
                                // WSS_KeepSessionAuthenticated or FedAuth cookie for its URL. With
                                // neither, the login window is shown modally on the UI thread,
                                // navigation and styling follow once it closes, and this run
                                // returns so the general navigation below is not posted as well.
                                if (cookies == null)
                                {
                                    // Session cookie for this site
                                    this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                                    {
                                        ShowHourGlass();

                                        BrowserAuthentication authenticationWindow = new BrowserAuthentication(lobjSiteList.URL);
                                        authenticationWindow.ShowDialog();
                                        UpdateComboIndexAndNavigate();
                                        SetMainframeControlsStyle();

                                        // The placeholder's text is padded with leading spaces and
                                        // must match exactly; it narrows the combo's right margin
                                        // and hides the More button row and the favourites menu.
                                        if (((ComboBoxItem) (cmbSiteName.SelectedItem)).Content.ToString() ==
                                            "         Add Account")
                                        {
                                            cmbSiteName.Visibility = Visibility.Visible;
                                            cmbSiteName.Margin = new Thickness(71, 3, 1, 3);
                                            SidePanelControl.R_MoreButton.Height = new GridLength(0, GridUnitType.Pixel);
                                            mnuFav.IsEnabled = false;
                                        }
                                        else if (SidePanelControl.mblnIsDirectory)
                                        {
                                            cmbSiteName.Margin = new Thickness(71, 3, 20, 3);
                                            mnuFav.IsEnabled = true;
                                        }
                                    }), new object[] { });
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Sites without an AuthenticationKey show the hourglass before
                            // navigating; a site whose session cookie was found navigates without
                            // it.
                            this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                            {
                                ShowHourGlass();
                            }), new object[] { });
                        }
                    }

                    // Reached when no login was needed and also when no site item was checked; the
                    // null test covers a combo with nothing selected.
                    this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                    {
                        UpdateComboIndexAndNavigate();
                        SetMainframeControlsStyle();
                        if (((ComboBoxItem)(cmbSiteName.SelectedItem)) != null)
                        {
                            if (((ComboBoxItem)(cmbSiteName.SelectedItem)).Content.ToString() == "         Add Account")
                            {
                                cmbSiteName.Visibility = Visibility.Visible;
                                cmbSiteName.Margin = new Thickness(71, 3, 1, 3);
                                SidePanelControl.R_MoreButton.Height = new GridLength(0, GridUnitType.Pixel);
                                mnuFav.IsEnabled = false;
                            }
                            else if (SidePanelControl.mblnIsDirectory)
                            {
                                cmbSiteName.Margin = new Thickness(71, 3, 20, 3);
                                mnuFav.IsEnabled = true;
                            }
                        }
                    }), new object[] { });
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
                    {
                        MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                     "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }), new object[] { });
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.cmbSiteName_SelectionChanged() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        public bool isNewWindow=false;

        /// <summary>
        /// To Refresh Sites
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only the first run on a frame waits two seconds on the worker thread; later runs
            // find isNewWindow set. Everything after the wait is posted to the UI thread, since it
            // rebuilds cmbSiteName.
            if (!isNewWindow)
            {
                System.Threading.Thread.Sleep(2000);
                isNewWindow = true;
            }
            this.Dispatcher.BeginInvoke(new UpdaterDelegate(delegate
            {
                string lstrURL = string.Empty;
                SharePointSites lobjSharePointSites = new SharePointSites();
                string currentNavigateURL = string.Empty;
                int currentSitePosition = -1;
                AddNewSiteList.AddNewSiteListItem lobjAddNewSiteItem = null;
                ComboBoxItem lboxItem = null;
                AddNewSiteList.AddNewContentItem lobjContentSiteItem = null;
                ComboBoxItem lboxContentSiteItem = null;
                try
                {
                    this.mstrSites = lobjSharePointSites.FillSiteCombo();
                    this.mstrSites = mstrSites.OrderBy(site => site.Rank).ToList();
                    Button btnShare = new Button();
                    SiteFavorites lobjSiteFavorites = new SiteFavorites();

                    this.cmbSiteName.Items.Clear();
                    if (SidePanelControl.CurrentSite != null && SidePanelControl.CurrentSite.URL != string.Empty)
                    {
                        currentNavigateURL = SidePanelControl.CurrentSite.URL;
                    }

                    lobjAddNewSiteItem = new AddNewSiteList.AddNewSiteListItem();

                    // Each site becomes a content item showing name, last folder path and URL, in
                    // mstrSites order. currentSitePosition ends as the last site whose trimmed
                    // lower-case URL is contained in the current site's URL; with sites "a/x" and
                    // "a/x/y" and current URL "a/x/y/z", both match and index 1 wins.
                    for (int i = 0; i < this.mstrSites.Count; i++)
                    {
                        lboxItem = new ComboBoxItem();
                        lobjContentSiteItem = new AddNewSiteList.AddNewContentItem();
                        lobjContentSiteItem.lblContentSiteName.Content = this.mstrSites[i].Name;
                        lobjContentSiteItem.lblLastFolderPath.Content = this.mstrSites[i].CurrentSiteNavigationPath;
                        lobjContentSiteItem.lblUrlPath.Content = this.mstrSites[i].URL;
                        lboxItem.Content = lobjContentSiteItem;
                        cmbSiteName.Items.Add(lboxItem);
                        if (currentNavigateURL.ToLower().Trim().Contains(mstrSites[i].URL.ToLower().Trim()))
                            currentSitePosition = i;
                    }
                    // With sites or an open current site, the matched site (or the first) is
                    // selected and the add item is appended last; an open current site with no
                    // match also falls back to index 0.
                    if (this.mstrSites.Count > 0 || (SidePanelControl.CurrentSite != null && SidePanelControl.CurrentSite.URL != string.Empty))
                    {
                        if (btnUpdatesDown.Visibility != Visibility.Visible)
                            ManipulateMainframeControlsForValidURL();
                        if (currentSitePosition == -1)
                            currentSitePosition = 0;
                        if (SidePanelControl.CurrentSite != null && SidePanelControl.CurrentSite.URL != string.Empty)
                        {
                            cmbSiteName.SelectedIndex = currentSitePosition;
                        }
                        else if (this.mstrSites.Count > 0)
                        {
                            cmbSiteName.SelectedIndex = 0;
                        }

                        lboxItem = new ComboBoxItem();
                        lboxItem.Content = lobjAddNewSiteItem;
                        cmbSiteName.Items.Add(lboxItem);
                    }
                    else
                    {
                        // With no site and nothing open, the padded "Add Account" text item goes
                        // first and is selected, then the add item follows;
                        // cmbSiteName_PreviewMouseLeftButtonDown recognises this two-item layout.
                        ManipulateMainframeControlsForNoSite();

                        lboxItem = new ComboBoxItem();
                        lboxItem.Height = 22;
                        lboxItem.Content = "         Add Account";
                        cmbSiteName.Items.Add(lboxItem);
                        cmbSiteName.SelectedIndex = 0;

                        lboxItem = new ComboBoxItem();
                        lboxItem.Content = lobjAddNewSiteItem;
                        cmbSiteName.Items.Add(lboxItem);
                    }
                    // The favourites menu is rebuilt from a new UserFavorites after each refill.
                    mobjUserFavorites = new UserFavorites(SidePanelControl, this);
                    mobjUserFavorites.CreateFavoriteMenuItems();
                }
                catch (Exception ex)
                {
                    Helper.WriteToLogFile("Mainframe.cmbSiteName_Loaded() " + ex.Message, LoggingLevel.Fatal);
                }
                // cmbSiteName_Loaded collapses the cancel button before starting this worker; it
                // becomes visible again here even if filling failed.
                this.cmdCancelOperation.Visibility = Visibility.Visible;
            }), new object[] { });
        }

        /// <summary>
        /// To handle version no update timer
        /// </summary>
        public void SetTimer()
        {
            // Each call builds a new update-count timer whose interval is the stored UpdatesView
            // in minutes, or 15 without a stored configuration; the hourly cache timer is created
            // only by the first call across all frames.
            mobjDocCogfig = new DocumentConfiguration();
            try
            {
                mobjTimer = new DispatcherTimer();
                mobjTimer.Tick += new EventHandler(mobjTimer_Tick);
                mobjDocument = mobjDocCogfig.GetDocumentDetails();
                if (mobjDocument != null)
                {
                    int lintTimeInterval = mobjDocument.UpdatesView;
                    mobjTimer.Interval = TimeSpan.FromMinutes(mobjDocument.UpdatesView);
                }
                else
                {
                    mobjTimer.Interval = TimeSpan.FromMinutes(15);
                }
                mobjTimer.Start();
                if (mobjCacheUpdateTimer == null)
                {
                    mobjCacheUpdateTimer = new DispatcherTimer();
                    mobjCacheUpdateTimer.Interval = TimeSpan.FromHours(1);
                    mobjCacheUpdateTimer.Tick +=new EventHandler(mobjCacheUpdateTimer_Tick);
                    mobjCacheUpdateTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.SetTimer() " + ex.Message,LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// Click event for timer - to update counts
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mobjTimer_Tick(object sender, EventArgs e)
        {
            // Stopping and restarting makes the next interval count from the end of this tick. The
            // alert is only shown here; ManipulateMainframeControlsForValidURL hides it.
            mobjTimer.Stop();

            UpdatesScreen.GetUpdateCount();
            
            if (UpdatesScreen.UpdateRecordCount > 0)
                btnNewUpdatesAlert.Visibility = Visibility.Visible;

            mobjTimer.Start();
        }

        private void mobjClientUpgradeTimer_Tick(object sender, EventArgs e)
        {
            // Runs the check silently, then switches to 24 hours, because the first interval set
            // in UpdateComboIndexAndNavigate may be shorter.
            isAutoCheckForUpgade = true;
            mobjClientUpgradeTimer.Stop();
            mnuCheckForUpdates_Click(null,null);
            mobjClientUpgradeTimer.Interval = TimeSpan.FromHours(24);
            mobjClientUpgradeTimer.Start();
        }

        private void mobjCacheUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Marks every entry of the shared local cache dirty once an hour.
            mobjCacheUpdateTimer.Stop();
            sp.Connector.localCache.MarkAllAsDirty();
            mobjCacheUpdateTimer.Start();
        }

        /// <summary>
        /// To update combo box by adding new site from Account screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void adnewsite_SubmitClicked(object sender, EventArgs e)
        {
            // Adds the account held by the static mobjAdnewsite to every registered frame,
            // inserting at Count - 1 so the add item stays last: two sites plus the add item (3
            // items) puts the new site at index 2. No last folder path is set, so selecting it
            // later goes through NavigateToSite by name.
            for (int i = 0; i < MainFrame.lstActiveMainFrame.Count; i++)
            {
                MainFrame mfMainFrame = MainFrame.lstActiveMainFrame.ElementAt(i);
                AddNewSiteList.AddNewContentItem lobjContentSiteItem = new AddNewSiteList.AddNewContentItem();
                ComboBoxItem lboxContentSiteItem = new ComboBoxItem();
                lobjContentSiteItem.lblContentSiteName.Content = mobjAdnewsite.SiteName;
                lobjContentSiteItem.lblUrlPath.Content = mobjAdnewsite.SiteURL;
                // The visibility test reads this frame's updates button, while the layout change
                // is applied to each frame in turn.
                if (btnUpdatesDown.Visibility != Visibility.Visible)
                    mfMainFrame.SetMainFrameControlsVisibility();
                lboxContentSiteItem.Content = lobjContentSiteItem;
                int index = mfMainFrame.cmbSiteName.Items.Count;
                mfMainFrame.cmbSiteName.Items.Insert(index - 1, lboxContentSiteItem); 
            }
        }

        private void SetMainFrameControlsVisibility()
        {
            // A non-empty SiteName switches to the account layout and removes the padded "Add
            // Account" placeholder from index 0 if it is there; an empty one shows the no-account
            // layout. The views menu is hidden for a folder with a lookup entry.
            GridListView.Visibility = Visibility.Visible;
            GridProgressBar.Visibility = Visibility.Hidden;
            R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
            R_VersionHistory.MinHeight = 0;
            UpdateTabStackPanel.Visibility = Visibility.Hidden;
            UpdatesScreen.Visibility = Visibility.Hidden;

            if (mobjAdnewsite.SiteName != "")
            {
                GridMenu.Visibility = Visibility.Visible;
                mnuNew.Visibility = Visibility.Visible;
                mnuUpload.Visibility = Visibility.Visible;
                mnuFav.Visibility = Visibility.Visible;
                string norvevikURL = URLLookUpDictionary.GetNorvevikURL(SidePanelControl.FolderURL);
                if (norvevikURL != string.Empty)
                    mnuViews.Visibility = Visibility.Hidden;
                else
                    mnuViews.Visibility = Visibility.Visible;
                FileViewControl.Visibility = Visibility.Visible;
                Infoscreen.Visibility = Visibility.Hidden;
                mnuMainMenu.Visibility = Visibility.Visible;
                WelcomeMsg.Visibility = Visibility.Hidden;
                BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
                BreadCrumbRowDef.MinHeight = 35;
                ComboBoxItem lboxItem = (ComboBoxItem)cmbSiteName.Items.GetItemAt(0);
                object lobjContent = lboxItem.Content;
                if (lobjContent is string && (string)lobjContent == "         Add Account")
                {
                    cmbSiteName.Items.RemoveAt(0);
                }
            }
            else
            {
                GridMenu.Visibility = Visibility.Hidden;
                ListSplitter.Visibility = Visibility.Hidden;
                Infoscreen.Visibility = Visibility.Visible;
                cmbSiteName.ToolTip = "         Add Account".TrimStart();
                mnuMainMenu.Visibility = Visibility.Hidden;
                WelcomeMsg.Visibility = Visibility.Visible;
                UpdateTabStackPanel.Visibility = Visibility.Hidden;
                mnuUpdateMainMenu.Visibility = Visibility.Hidden;
                ListAreaBorder.Visibility = Visibility.Hidden;
                BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                BreadCrumbRowDef.MinHeight = 0;
            }
        }

        /// <summary>
        /// To handle item selection in combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cmbSiteName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Ignored while the updates screen is shown (btnUpdatesDown visible). A change
                // arriving while the worker is busy is dropped, not queued, and exceptions are
                // discarded without logging.
                if (btnUpdatesDown.Visibility == Visibility.Visible)//if updates screen is displayed
                    return;

                if (!workerOnSiteSelectionChanged.IsBusy)
                    workerOnSiteSelectionChanged.RunWorkerAsync();
            }
            catch (Exception) { 

            }
        }

        /// <summary>
        /// To update combo box and to navigate based on selection
        /// </summary>
        private void UpdateComboIndexAndNavigate()
        {
            // Runs on the UI thread after the selection worker. An add item opens the account
            // dialog, a site item navigates, and afterwards the once-per-load upgrade date check
            // may run.
            string strContent = string.Empty;
            if (cmbSiteName.SelectedIndex == -1)
                return;
            ComboBoxItem lboxItem = (ComboBoxItem)cmbSiteName.Items[cmbSiteName.SelectedIndex];
            try
            {
                if (lboxItem != null)
                {
                    if (lboxItem.Content != null)
                    {
                        if (lboxItem.Content is AddNewSiteList.AddNewSiteListItem)
                        {
                            AddNewSiteList.AddNewSiteListItem loAddNewSiteItem = (AddNewSiteList.AddNewSiteListItem)lboxItem.Content;
                            strContent = loAddNewSiteItem.lblAddSite.Content.ToString();
                            cmbSiteName.ToolTip = strContent;

                            // Each dialog is modal and chosen by assembly name. If the add item is
                            // still selected when it closes, the previous site index is restored
                            // and isAddSiteCancelClick raised, so the worker started by that
                            // change returns without navigating.
                            if (strContent == "Add Account")
                            {
                                mobjAdnewsite = new AddNewSite(this);
                                mblnAddSiteClick = true;

                                mobjAdnewsite.SubmitClicked += new EventHandler(adnewsite_SubmitClicked);
                                if (CurrentAssembly.AssemblyName == "FenroDor")
                                    mobjAdnewsite.ShowDialog();
                                else
                                {
                                    AccountScreen obj = new AccountScreen(mobjAdnewsite);
                                    obj.ShowDialog();
                                }

                                if (cmbSiteName.SelectedIndex == cmbSiteName.Items.Count - 1)
                                {
                                    cmbSiteName.SelectedIndex = lintComboIndex;
                                    isAddSiteCancelClick = true;
                                }
                            }
                        }
                        else
                        {
                            btnRefresh.IsEnabled = true;
                            if (lboxItem.Content is AddNewSiteList.AddNewContentItem)
                            {
                                AddNewSiteList.AddNewContentItem loContentSiteItem = (AddNewSiteList.AddNewContentItem)lboxItem.Content;
                                // The display name is the text before the first '~'.
                                strContent = loContentSiteItem.lblContentSiteName.Content.ToString().Split('~')[0];
                                cmbSiteName.ToolTip = strContent;
                                // A stored last folder path takes precedence. Otherwise, when the
                                // selected name is the current site's and a folder is open, the
                                // same URL reopens that folder and a different URL opens the
                                // selected site's root; any other name is resolved by
                                // NavigateToSite by name.
                                if (loContentSiteItem.lblLastFolderPath.Content != null && loContentSiteItem.lblLastFolderPath.Content.ToString() != "")
                                {
                                    NevigateToLastFolderPath(loContentSiteItem);
                                }
                                else
                                {
                                    if (SidePanelControl.CurrentSite.Name.ToLower() == strContent.ToLower() && SidePanelControl.FolderURL != null && SidePanelControl.FolderURL != string.Empty)
                                    {
                                        if (SidePanelControl.CurrentSite.URL.ToLower() == loContentSiteItem.lblUrlPath.Content.ToString().ToLower())
                                            NavigateInNewOutlookWindow();
                                        else
                                            NavigateToSite(string.Empty, loContentSiteItem.lblUrlPath.Content.ToString());
                                    }
                                    else
                                        NavigateToSite(strContent);
                                    this.lintComboIndex = cmbSiteName.SelectedIndex;
                                }
                             }
                        }
                    }
                    // Runs only the first time after a load. A stored start time a day or more old
                    // triggers a silent check and is reset to now; with none stored, now is saved.
                    // The static daily timer is then created once.
                    if (ischeckForUpgrade)
                    {
                        ischeckForUpgrade = false;
                        mobjDocCogfig = new DocumentConfiguration();
                        mobjDocument = mobjDocCogfig.GetDocumentDetails();
                        if (mobjDocument != null)
                        {
                            if (mobjDocument.appTimeStarted != null &&  mobjDocument.appTimeStarted!=string.Empty)
                            {
                                DateTime lastcheckedTile =Convert.ToDateTime( mobjDocument.appTimeStarted);
                                // Example: stored time 5 h 40 min ago gives Days 0, so no check
                                // now, and Hours 5, so the first tick comes after 24 - 5 = 19
                                // hours; after a check the first interval is 24 hours.
                                TimeSpan timeSpan = new TimeSpan(DateTime.Now.Ticks - lastcheckedTile.Ticks);
                                bool lblnChecked = false;
                                if (timeSpan.Days>=1 )
                                {
                                    isAutoCheckForUpgade = true;
                                    mnuCheckForUpdates_Click(null, null);
                                    // Saves every stored setting unchanged except the last value,
                                    // which becomes the current time.
                                    mobjDocCogfig.Add(lstrFormName, mobjDocument.MissingRequiredProperty, mobjDocument.LibraryValidationRules, mobjDocument.OpenPropertyWindow, mobjDocument.DocumentLinkToOutlook, mobjDocument.PromptSaveAttachment, mobjDocument.UpdatesView, mobjDocument.CredentialConfiguration, mobjDocument.HTTPProxy, mobjDocument.HTTPProxyPort, mobjDocument.EnableProxyAuth, mobjDocument.UserName, mobjDocument.Password, mobjDocument.SSLProxy, mobjDocument.SSLProxyPort, mobjDocument.SocksProxy, mobjDocument.SocksProxyPort, mobjDocument.NoProxyHost, DateTime.Now.ToString());
                                    lblnChecked = true;
                                }
                                if (mobjClientUpgradeTimer == null)
                                {
                                    mobjClientUpgradeTimer = new DispatcherTimer();
                                    if (!lblnChecked)
                                    {
                                        mobjClientUpgradeTimer.Interval = TimeSpan.FromHours(24 - timeSpan.Hours);
                                    }
                                    else
                                        mobjClientUpgradeTimer.Interval = TimeSpan.FromHours(24);
                                    mobjClientUpgradeTimer.Tick += new EventHandler(mobjClientUpgradeTimer_Tick);
                                    mobjClientUpgradeTimer.Start();
                                }
                            }
                            else
                            {
                                mobjDocCogfig.Add(lstrFormName, mobjDocument.MissingRequiredProperty, mobjDocument.LibraryValidationRules, mobjDocument.OpenPropertyWindow, mobjDocument.DocumentLinkToOutlook, mobjDocument.PromptSaveAttachment, mobjDocument.UpdatesView, mobjDocument.CredentialConfiguration, mobjDocument.HTTPProxy, mobjDocument.HTTPProxyPort, mobjDocument.EnableProxyAuth, mobjDocument.UserName, mobjDocument.Password, mobjDocument.SSLProxy, mobjDocument.SSLProxyPort, mobjDocument.SocksProxy, mobjDocument.SocksProxyPort, mobjDocument.NoProxyHost, DateTime.Now.ToString());
                                if (mobjClientUpgradeTimer == null)
                                {
                                    mobjClientUpgradeTimer = new DispatcherTimer();
                                        mobjClientUpgradeTimer.Interval = TimeSpan.FromHours(24);
                                    mobjClientUpgradeTimer.Tick += new EventHandler(mobjClientUpgradeTimer_Tick);
                                    mobjClientUpgradeTimer.Start();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.UpdateComboIndexAndNavigate() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        /// <summary>
        /// To naviagte through sites
        /// </summary>
        /// <param name="pstrSiteName"></param>
        private void NavigateToSite(string pstrSiteName, string pstrSiteUrl = null)
        {
            // A non-empty name wins over the URL; with both empty, mobjSite keeps its previous
            // value. The site URL is then appended to the history and opened as a "url~SITE"
            // target.
            SharePointSites lobjSharePointSites = new SharePointSites();
            try
            {
                if (pstrSiteName != null && !string.IsNullOrEmpty(pstrSiteName))
                    this.mobjSite = lobjSharePointSites.GetSiteURLdetails(pstrSiteName);
                else if (pstrSiteUrl != null && !string.IsNullOrEmpty(pstrSiteUrl))
                    this.mobjSite = lobjSharePointSites.GetSite(pstrSiteUrl);


                if (mstrPreviousMainSite == string.Empty)
                    mstrPreviousMainSite = mobjSite.URL;
                else
                    mstrPreviousMainSite = mstrPreviousMainSite + "," + mobjSite.URL;
                FileViewControl._mainFrame.NavigationService.Navigate(mobjSite.URL + "~SITE");
                FileViewControl.setCurrentSite(mobjSite);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.NavigateToSite() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        private void NavigateInNewOutlookWindow()
        {
            // Reopens the side panel's current folder: the first configured site whose URL is
            // contained in the current site's URL becomes mobjSite and is given the current URL;
            // with no match, mobjSite keeps its previous value. Navigation is skipped while the
            // side panel reports mblnSiteChanged.
            SharePointSites lobjSharePointSites ;
            try
            {
                string urlType = string.Empty;
                lobjSharePointSites = new SharePointSites();
                foreach (Site siteItem in lobjSharePointSites.Sites)
                {
                    if (SidePanelControl.CurrentSite.URL.Trim().ToLower().Contains(siteItem.URL.Trim().ToLower()))
                    {
                        this.mobjSite = siteItem;
                        mobjSite.URL = SidePanelControl.CurrentSite.URL;
                        break;
                    }
                }
                if (mstrPreviousMainSite == string.Empty)
                    mstrPreviousMainSite = mobjSite.URL;
                else
                    mstrPreviousMainSite = mstrPreviousMainSite + "," + mobjSite.URL;
                urlType = ListViewUI.GetType(this.mobjSite.URL, SidePanelControl.FolderURL);
                // The "~TYPE" suffix is added only when FolderURL has no '~' yet, so a path
                // already in "url~TYPE" form is left as it is.
                if (!SidePanelControl.FolderURL.Trim().Contains("~"))
                    SidePanelControl.FolderURL = SidePanelControl.FolderURL.Trim() + "~" + urlType;
                if (urlType.Trim().ToUpper() == "DOCLIB")
                    SidePanelControl.mblnDocLibForward = true;
                if (!FileViewControl.mblnSiteChanged)
                {
                    FileViewControl._mainFrame.NavigationService.Navigate(SidePanelControl.FolderURL);
                    FileViewControl.setCurrentSite(mobjSite);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.NavigateInNewOutlookWindow() " + ex.Message, LoggingLevel.Fatal);
            }
        }

        private void NevigateToLastFolderPath(AddNewSiteList.AddNewContentItem pobjContentSiteItem)
        {
            int cnt = 0;
            // The site is looked up from the stored path's text before its first '~', trimmed and
            // lower-cased, and is made the side panel's current site before navigating.
            string lstrSiteURL = pobjContentSiteItem.lblLastFolderPath.Content.ToString().Trim().ToLower().Split('~')[0];
            try
            {
                SharePointSites lobjSharePointSites = new SharePointSites();
                this.mobjSite = lobjSharePointSites.GetSiteFromItemURL(lstrSiteURL);
                SidePanelControl.CurrentSite = mobjSite;
                this.SidePanelControl.setCurrentSite(mobjSite);
                this.lintComboIndex = cmbSiteName.SelectedIndex;

                // The URL is appended only when no history entry is contained in it, ignoring
                // case: with history "s1,s2", the URL "s1/sub" contains "s1" and is not added,
                // while "s3" is.
                if (mstrPreviousMainSite == string.Empty)
                    mstrPreviousMainSite = mobjSite.URL;
                else
                {
                    string[] strPrevSite = mstrPreviousMainSite.Trim().Split(',');
                    if (strPrevSite.Length > 0)
                    {
                        for (int i = 0; i < strPrevSite.Length; i++)
                        {
                            if (mobjSite.URL.Trim().ToUpper().Contains(strPrevSite[i].Trim().ToUpper()))
                                cnt++;
                        }
                    }
                    if (cnt == 0)
                        mstrPreviousMainSite = mstrPreviousMainSite + "," + mobjSite.URL;
                }
                // Navigates with the stored path as it is, including its "~TYPE" part.
                SidePanelControl._mainFrame.NavigationService.Navigate(pobjContentSiteItem.lblLastFolderPath.Content.ToString());
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("Mainframe.NevigateToLastFolderPath() " + ex.Message, LoggingLevel.Fatal);
            }
        }
        /// <summary>
        /// To reset control's visibility
        /// </summary>
        private void SetMainframeControlsStyle()
        {
            // Returns the search box to its empty state and puts focus on the refresh button; the
            // selection worker calls it after each navigation.
            SidePanelControl.mstrSelectedItem = string.Empty;
            ucSearch.txtSearch.Background = System.Windows.Media.Brushes.Transparent;
            ucSearch.lblSearchText.Visibility = Visibility.Visible;
            ucSearch.btnSearch.Visibility = Visibility.Visible;
            ucSearch.btnCancel.Visibility = Visibility.Visible;
            ucSearch.txtSearch.Text = string.Empty;
            btnRefresh.Focus();
            ucSearch.txtSearch.Margin = new Thickness(2, 0, 32, 2);
            ucSearch.btnSearch.Margin = new Thickness(0, 2, 0, 1);
        }

        /// <summary>
        /// To connect current user to default account or account selected by user from OLK accout screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cmbSiteName_Loaded(object sender, RoutedEventArgs e)
        {
            // A non-null sender, as from the real Loaded event, reloads the shared local cache
            // from its config file and marks it all dirty; a null sender keeps the cache. The
            // lookup dictionary is loaded in both cases.
            SharePointSites lobjSharePointSites = new SharePointSites();
            if(sender!=null)
            {
         
                SharePointConnector.Connector.localCache = new Serializer().ReadLocalCacheConfig(Helper.GetLocalCacheConfigFile());
                SharePointConnector.Connector.localCache.MarkAllAsDirty();
            }

            LookUpDictConfig.LoadLookUpDictConfig();

            // With accounts, the hourglass shows with the cancel button collapsed unless the
            // updates screen is up, and workerOnLoad fills the combo; worker_DoWork makes the
            // cancel button visible again.
            if (lobjSharePointSites.Sites.Count > 0)
            {
                if (btnUpdatesDown.Visibility != Visibility.Visible)
                {
                    this.ShowHourGlass();
                    this.cmdCancelOperation.Visibility = Visibility.Collapsed;
                }
                workerOnLoad.RunWorkerAsync();
            }
            else
            {
                // Without accounts, the same two-item placeholder layout worker_DoWork builds is
                // created here directly.
                ManipulateMainframeControlsForNoSite();
                AddNewSiteList.AddNewSiteListItem lobjAddNewSiteItem = new AddNewSiteList.AddNewSiteListItem();

                ComboBoxItem lboxItem = new ComboBoxItem();
                lboxItem.Height = 22;
                lboxItem.Content = "         Add Account";
                cmbSiteName.Items.Add(lboxItem);
                cmbSiteName.SelectedIndex = 0;

                lboxItem = new ComboBoxItem();
                lboxItem.Content = lobjAddNewSiteItem;
                cmbSiteName.Items.Add(lboxItem);
            }
        }

        /// <summary>
        /// In case of account not configured, controls
        /// </summary>
        private void ManipulateMainframeControlsForNoSite()
        {
            // Hides lists, menus and the breadcrumb row and shows the welcome message plus the
            // info screen's add image; the tooltip is the placeholder text without its padding.
            GridMenu.Visibility = Visibility.Hidden;
            GridListView.Visibility = Visibility.Hidden;
            ListSplitter.Visibility = Visibility.Hidden;
            GridProgressBar.Visibility = Visibility.Hidden;
            R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
            R_VersionHistory.MinHeight = 0;
            UpdateTabStackPanel.Visibility = Visibility.Hidden;
            UpdatesScreen.Visibility = Visibility.Hidden;
            Infoscreen.Visibility = Visibility.Visible;
            Infoscreen.AddSharepointImage.Visibility = Visibility.Visible;
            cmbSiteName.ToolTip = "         Add Account".TrimStart();
            WelcomeMsg.Visibility = Visibility.Visible;
            mnuMainMenu.Visibility = Visibility.Hidden;
            BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
            BreadCrumbRowDef.MinHeight = 0;
        }

        /// <summary>
        /// In case of account configured, controls
        /// </summary>
        private void ManipulateMainframeControlsForValidURL()
        {
            // Shows the site-list layout and collapses the updates-tab controls. The views menu is
            // hidden for a folder with a lookup entry, but only while the updates screen is not
            // shown; GridProgressBar ends hidden and the breadcrumb row is 35 pixels.
            GridMenu.Visibility = Visibility.Visible;
            GridListView.Visibility = Visibility.Visible;
            mnuMainMenu.Visibility = Visibility.Visible;
            btnRefresh.IsEnabled = true;
            this.mnuUpdateFavorites.Visibility = Visibility.Collapsed;
            btnRefreshUpdates.Visibility = Visibility.Collapsed;
            lblUpdateFavoriteName.Visibility = Visibility.Collapsed;
            ucUpdateSearch.Visibility = Visibility.Collapsed;
            UpdatesScreen.Visibility = Visibility.Hidden;
            cmbSiteName.Visibility = Visibility.Visible;
            mnuNew.Visibility = Visibility.Visible;
            mnuUpload.Visibility = Visibility.Visible;
            mnuFav.Visibility = Visibility.Visible;
            string norvevikURL = URLLookUpDictionary.GetNorvevikURL(SidePanelControl.FolderURL);
            if (btnUpdatesDown.Visibility != Visibility.Visible)
            {
                if (norvevikURL != string.Empty)
                    mnuViews.Visibility = Visibility.Hidden;
                else
                    mnuViews.Visibility = Visibility.Visible;
            }
            FileViewControl.Visibility = Visibility.Visible;
            btnNewUpdatesAlert.Visibility = Visibility.Hidden;
            GridProgressBar.Visibility = Visibility.Visible;
            GridVersionHistory.Visibility = Visibility.Visible;
            R_Search.Height = new GridLength(30, GridUnitType.Pixel);
            GridProgressBar.Visibility = Visibility.Hidden;
            R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
            R_VersionHistory.MinHeight = 0;
            BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
            BreadCrumbRowDef.MinHeight = 35;
            WelcomeMsg.Visibility = Visibility.Hidden;
            Infoscreen.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Validated changes is combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSiteName_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Captures the selection before the drop-down opens, for cmbSiteName_DropDownOpened to
            // reapply. In the two-item placeholder layout a click opens the add-account dialog at
            // once; offline only the error box shows and nothing is captured.
            ComboBox cmb = (ComboBox)sender;
            if (SidePanel.NetStatus())
            {
                cmbSiteIndex = cmb.SelectedIndex;
                if (cmb.Items.Count == 2)
                {
                    ComboBoxItem lboxItem = (ComboBoxItem)cmb.Items.GetItemAt(0);
                    if (lboxItem.Content is string && lboxItem.Content.ToString().Trim().ToUpper() == "         Add Account".Trim().ToUpper())
                    {
                        ShowAddNewSiteDialog();
                    }
                }
            }
            else
            {
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                          "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// To call acount screen to add new site
        /// </summary>
        public void ShowAddNewSiteDialog()
        {
            // Replaces the static mobjAdnewsite on each call and hooks adnewsite_SubmitClicked to
            // it, so a submitted account reaches every registered frame.
            mobjAdnewsite = new AddNewSite(this);
            mblnAddSiteClick = true;
            mobjAdnewsite.SubmitClicked += new EventHandler(adnewsite_SubmitClicked);

            if (CurrentAssembly.AssemblyName == "FenroDor")
                mobjAdnewsite.ShowDialog();
            else
            {
                AccountScreen obj = new AccountScreen(mobjAdnewsite);
                obj.ShowDialog();
            }
        }

        /// <summary>
        /// Test case
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSiteName_KeyUp(object sender, KeyEventArgs e)
        {
            // Leaves Up and Down marked unhandled so they keep routing; other keys are not
            // touched.
            if (e.Key == Key.Up || e.Key == Key.Down)
                e.Handled = false;
        }
        /// <summary>
        /// Invokes drag and drop upload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuUpload_Click(object sender, RoutedEventArgs e)
        {
            if (SidePanel.NetStatus())
            {
                // Uploads are refused at site level, that is when the open FolderURL equals the
                // site URL ignoring case. The dialog's result is not checked: a cancelled dialog
                // yields an empty FileNames array, so nothing is uploaded.
                if (SidePanelControl.moConnectorSite.URL.ToLower() != SidePanelControl.FolderURL.ToLower())
                {
                    //External upload using Open file dialog
                    Microsoft.Win32.OpenFileDialog loOfd = new Microsoft.Win32.OpenFileDialog();
                    loOfd.Title = "Upload File(s)";
                    loOfd.Multiselect = true;
                    loOfd.ShowDialog();
                    if (loOfd.FileNames.Length > 0)
                    {
                        moDragNDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.moConnectorSite, SidePanelControl.FolderURL, SidePanelControl, this);
                        UploadFileDelegate uploadFileDelegate = new UploadFileDelegate(moDragNDrop.UploadFiles);
                        // BeginInvoke runs UploadFiles on a thread-pool thread, so this handler
                        // returns at once and the hourglass is shown while the upload proceeds.
                        uploadFileDelegate.BeginInvoke(loOfd.FileNames, null, null);
                        {
                            ShowHourGlass();
                        }
                    }
                }
                else
                {
                    ConnectorHelper.ShowMessage("File upload at site or subsite level is not allowed.", " Upload Not Allowed",
                        "Ok", "Error");
                }
            }
            else
            {
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// To call navigtion method after upload is complete
        /// </summary>
        public void FileUploadUpdateUI()
        {
            SidePanelControl.RefreshList();
        }

        private void mnuCheckedOutItems_Click(object sender, RoutedEventArgs e)
        {
            // Sets the view flag read by ShowCheckedOut and re-navigates to the same folder and
            // type so the list reloads with it; offline the flag still changes but no navigation
            // follows.
            string lstrURLType = ListViewUI.GetType(this.mobjSite.URL, SidePanelControl.FolderURL);
            mblnShowCheckedOut = true;
            if (SidePanel.NetStatus())
            {
                mnuAllItems.Style = (Style)FindResource("SubMenuItem");
                mnuCheckedOutItems.Style = (Style)FindResource("SubMenuItemSelectedView");
                SidePanelControl._mainFrame.NavigationService.Navigate(SidePanelControl.FolderURL + "~" + lstrURLType);
            }
            else
            {
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                          "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void mnuAllItems_Click(object sender, RoutedEventArgs e)
        {
            // Same as mnuCheckedOutItems_Click with the flag cleared and the menu styles swapped.
            string lstrURLType = ListViewUI.GetType(this.mobjSite.URL, SidePanelControl.FolderURL);
            mblnShowCheckedOut = false;
            if (SidePanel.NetStatus())
            {
                mnuAllItems.Style = (Style)FindResource("SubMenuItemSelectedView");
                mnuCheckedOutItems.Style = (Style)FindResource("SubMenuItem");
                SidePanelControl._mainFrame.NavigationService.Navigate(SidePanelControl.FolderURL + "~" + lstrURLType);
            }
            else
            {
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                          "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        public void mnuOptions_Click(object sender, RoutedEventArgs e)
        { 
            // The dialogs are created before the network check but shown only when a network is
            // available.
            mobjAdnewsite = new AddNewSite(this);
            mobjAdnewsite.SubmitClicked += new EventHandler(adnewsite_SubmitClicked);
            AccountScreen obj = new AccountScreen(this,mobjAdnewsite);
            if (SidePanel.NetStatus())
            {
                obj.ShowDialog();
            }
            else
            {
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                          "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void mnuCheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            spProgressBar.Visibility = Visibility.Hidden;

            string[] updates = null;
            // The first four entries of updates are read as version, release note, URL and
            // revision; null means no update information and leads to the no-updates path.
            updates = SharePointConnector.Connector.checkForClientUpdates(SidePanelControl.CurrentSite, CurrentAssembly.AssemblyName,MOCVersion.mstrNewVersionNo);
            if (updates == null)
            {
                // A silent check shows nothing. Showing the box raises the flag, so later checks
                // stay silent until a newer-version box clears it again.
                if (!isAutoCheckForUpgade)
                {
                    MessageBox.Show("There are no updates available.", "Check For Updates", MessageBoxButton.OK, MessageBoxImage.Information);
                    isAutoCheckForUpgade = true;
                }
            }
            else
            {
                string strCurrentVersionNo = updates[0];
                string strReleaseNote = updates[1];
            
                string strURL = updates[2];
                string strRevision = updates[3];
                bool IsNewerVersion = false;
                int pos = 0;
                if (MOCVersion.mstrNewVersionNo != string.Empty && strCurrentVersionNo != string.Empty)
                {
                    while (true)
                    {
                        // Stops after four parts, or once both versions have run out of parts.
                        if (pos >= 4 || (pos >= (MOCVersion.mstrNewVersionNo.Split(' ')[MOCVersion.mstrNewVersionNo.Split(' ').Length - 1].Split('.')).Length &&
                            pos >= (strCurrentVersionNo.Split(' ')[strCurrentVersionNo.Split(' ').Length - 1].Split('.')).Length))
                            break;

                        int currentValue = 0;
                        if (pos < (MOCVersion.mstrNewVersionNo.Split(' ')[MOCVersion.mstrNewVersionNo.Split(' ').Length - 1].Split('.')).Length)
                        {
                            currentValue = ConvertStringToInteger((MOCVersion.mstrNewVersionNo.Split(' ')[MOCVersion.mstrNewVersionNo.Split(' ').Length - 1].Split('.')[pos]));
                        }
                        else
                            currentValue = 0;


                        int newValue = 0;
                        if (pos < (strCurrentVersionNo.Split(' ')[strCurrentVersionNo.Split(' ').Length - 1].Split('.')).Length)
                        {
                            newValue = (ConvertStringToInteger(strCurrentVersionNo.Split(' ')[strCurrentVersionNo.Split(' ').Length - 1].Split('.')[pos]));
                        }
                        else
                            newValue = 0;

                        // The loop stops at the first part where the server's value differs.
                        // Parts that are equal let it carry on to the next part.
                        IsNewerVersion = CheckingValue(currentValue, newValue);
                        
                        if (IsNewerVersion || currentValue > newValue)
                            break;
                        pos++;
                    }
                }

                // Check to see if server is returning a newer version...
                string lstrMessage = string.Empty;
                // A newer version offers a Yes/No box; Yes opens the URL only if IsWebAddress
                // accepts it, otherwise the URL is logged. The auto flag is cleared after the box
                // is answered.
                if (IsNewerVersion)
                {
                    //set title to Norvevik Update or Other assembly update
                    string title = string.Empty;
                    if (CurrentAssembly.AssemblyName == "FenroDor")
                    {
                        title = String.Format(" {0} Update", "FenroDor for Outlook");
                        lstrMessage = string.Format("A new version of {0} is available.  Click \"Yes\" to update your version to {1} or \"No\" to update later.", "FenroDor for Outlook", strCurrentVersionNo);
                    }
                    else
                    {
                        title = String.Format(" {0} Update", CurrentAssembly.AssemblyName);
                        lstrMessage = string.Format("A new version of {0} is available.  Click \"Yes\" to update your version to {1} or \"No\" to update later.", CurrentAssembly.AssemblyName, strCurrentVersionNo);
                    }
                    MessageBoxResult loResult = MessageBox.Show(lstrMessage, title, MessageBoxButton.YesNo, MessageBoxImage.Information);
                    isAutoCheckForUpgade = false;
                    if (loResult == MessageBoxResult.Yes)
                    {
                        if (IsWebAddress(strURL))
                            Process.Start(strURL);
                        else
                            Helper.WriteToLogFile("Mainframe.mnuCheckForUpdates_Click() Update URL is not an http or https address: " + strURL, LoggingLevel.Fatal);
                    }
                }
                else
                {
                    if (!isAutoCheckForUpgade)
                    {
                        MessageBox.Show("There are no updates available.", "Check For Updates", MessageBoxButton.OK, MessageBoxImage.Information);
                        isAutoCheckForUpgade = true;
                    }
                }
            }

        }

        /// <summary>
        /// True only for an absolute URI whose scheme is http or https; relative paths, file paths
        /// and other schemes give false.
        /// </summary>
        private static bool IsWebAddress(string pstrURL)
        {
            Uri lobjUri;
            return Uri.TryCreate(pstrURL, UriKind.Absolute, out lobjUri)
                && (lobjUri.Scheme == Uri.UriSchemeHttp || lobjUri.Scheme == Uri.UriSchemeHttps);
        }

        private void ConnectToWeb_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/");
        }
        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutFenroDor objAbout = new AboutFenroDor();
            objAbout.ShowDialog();
        }

        private void cmdCancelOperation_Click(object sender, RoutedEventArgs e)
        {
            // Raises the flag read through OperationCancelled, restores the arrow cursor and hides
            // every progress bar; an upload running through saveDialogWindow is also told to
            // cancel.
            mblnOperationCancelled = true;
            this.Cursor = Cursors.Arrow;
            HideProgressBar();

            if (isinFileUploadprocess)
            {
                if (saveDialogWindow != null)
                    saveDialogWindow.cancelUploadProcess();
            }
        }

        private void mobjProgressBarTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: stops after its first tick, showing the running bar only if
            // OperationCompleted is still false, that is when the operation has lasted at least
            // the one-second interval.
            if (!mblnOperationCompleted)
            {
                ShowRunningProgressBar();
            }
            mobjProgressBarTimer.Stop();
        }

        private void StartTimer()
        {
            mobjProgressBarTimer.Interval = TimeSpan.FromSeconds(1);
            mobjProgressBarTimer.Start();
        }

        public void ShowHourGlass()
        {
            // Starts a new operation: clears the cancelled and completed flags, shows the progress
            // grid with both bars hidden and starts the one-second timer; setting
            // OperationCompleted before the tick keeps the running bar away.
            mblnOperationCancelled = false;
            mblnOperationCompleted = false;
            HideProgressBar();
            spProgressBar.Visibility = Visibility.Hidden;
            GridProgressBar.Visibility = Visibility.Visible;
            StartTimer();
        }

        public void ShowRunningProgressBar()
        {
            RunningProgressBar1.Visibility = Visibility.Visible;
            RunningProgressBarGrid.Visibility = Visibility.Visible;
            GridProgressBar.Visibility = Visibility.Visible;
        }

        public void HideProgressBar()
        {
            spProgressBar.Visibility = Visibility.Hidden;
            RunningProgressBar1.Visibility = Visibility.Hidden;
            RunningProgressBarGrid.Visibility = Visibility.Hidden;
            GridProgressBar.Visibility = Visibility.Hidden;
        }

        public void SetMenuItems(bool pblnStatus, bool pblnIsSearch)
        {
            // Builds a new UserFavorites on each call and lets it set the main menu items' access.
            mobjUserFavorites = new UserFavorites(SidePanelControl, this);
            mobjUserFavorites.SetMainMenuItemsAccess(pblnStatus, pblnIsSearch);
        }

        private void Gridblock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on the overlay with either button hides it, restores the arrow cursor and
            // clears the list selection.
            Mainframe.Gridblock.Visibility = Visibility.Hidden;
            this.Cursor = Cursors.Arrow;
            SidePanelControl.lstSharePointSiteDocLib.UnselectAll();
        }

        private void Gridblock_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mainframe.Gridblock.Visibility = Visibility.Hidden;
            this.Cursor = Cursors.Arrow;
            SidePanelControl.lstSharePointSiteDocLib.UnselectAll();
        }

        public void triggerUploadingStatus(bool isshow, string location)
        {
            // Does nothing once cancelled. A location over 55 characters is cut to its first 52
            // plus "..", 54 in all, and shown in quotes; a null location leaves the label as it
            // was.
            if (this.OperationCancelled) return;

            if (isshow)
            {
                if (location != null)
                {
                    if (location.Length > 55)
                    {
                        location = location.Substring(0, 52) + "..";
                    }
                    lblDestination1.Content = "'" + location + "'";
                }
                stackUploadingStatus.Visibility = Visibility.Visible;
            }
            else
                stackUploadingStatus.Visibility = Visibility.Hidden;
            
        }


        public void triggerUploadStatus(bool isshow, string fileName, string location)
        {
            // Does nothing once cancelled. Names over 16 characters become 14 plus ".." (16);
            // locations over 11 become 11 plus ".." (13), so "Shared Documents" shows as "Shared
            // Docu..". A null leaves its label as it was.
            if (this.OperationCancelled) return;

            if (isshow)
            {
                if (fileName != null)
                {
                    if (fileName.Length > 16)
                    {
                        fileName = fileName.Substring(0, 14) + "..";
                    }
                    lblFileName.Content = "'" + fileName + "'";
                }
                if (location != null)
                {
                    if (location.Length > 11)
                    {
                        location = location.Substring(0, 11) + "..";
                    }
                    lblDestination.Content = "'" + location + "'";
                }
                stackUploadStatus.Visibility = Visibility.Visible;
            }
            else
                stackUploadStatus.Visibility = Visibility.Hidden;
            
        }

        public int ReteriveInboxAttachmentCount()
        {
            return this.inboxAttachmentCount;
        }

        public void UpdateNavigationMenuItemList()
        {
            // Rebuilds the folder menu from currentFoldersPathList in the dictionary's enumeration
            // order; an empty map gives the disabled arrow icon, a disabled menu and the arrow
            // cursor.
            this.FolderMenuItems.Items.Clear();
            MenuItem folderItem;
            foreach (string folderUrl in this.currentFoldersPathList.Keys)
            {
                folderItem = CreateFolderPathMenuItem(currentFoldersPathList[folderUrl], folderUrl);
                this.FolderMenuItems.Items.Add(folderItem);
            }
            if (this.currentFoldersPathList.Count > 0)
            {
                this.FolderMenuItems.Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/arrow_breadcrumb.png", UriKind.Relative))
                };
                this.FolderMenuItems.IsEnabled = true;
                this.FolderMenuItems.Cursor = Cursors.Hand;
            }
            else
            {
                this.FolderMenuItems.Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/arrow_disabled.png", UriKind.Relative))
                };
                this.FolderMenuItems.IsEnabled = false;
                this.FolderMenuItems.Cursor = Cursors.Arrow;
            }
        }

        public void UpdateWrapNavigationMenuItemList()
        {
            // Builds the same items for the wrap menu without touching its icon, enabled state or
            // cursor.
            this.FolderWrapMenuItems.Items.Clear();
            MenuItem folderItem;
            foreach (string folderUrl in this.currentFoldersPathList.Keys)
            {
                folderItem = CreateFolderPathMenuItem(currentFoldersPathList[folderUrl], folderUrl);
                this.FolderWrapMenuItems.Items.Add(folderItem);
            }
        }

        private MenuItem CreateFolderPathMenuItem(string text, string dataContext)
        {
            // Keeps the full path as DataContext for FolderItemClick; the icon follows the type of
            // the path without its last character: FOLDER, DOCLIB, or anything else shown as a
            // site. Reads mobjSite, so a site must already be open.
            MenuItem folderItem = new MenuItem();
            folderItem.Height = 22;
            folderItem.Header = text;
            folderItem.Click += new RoutedEventHandler(FolderItemClick);
            folderItem.DataContext = dataContext;
            folderItem.Style = (Style)this.SidePanelControl.FindResource("SimpleMenuItem");

            string folderPath = dataContext.Remove(dataContext.Length - 1, 1);
            string urlType = ListViewUI.GetType(this.mobjSite.URL, folderPath);
            if (urlType == "FOLDER")
                folderItem.Icon = new Image() { Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/folder_menu.png", UriKind.Relative)), Width = 18, Height = 18 };
            else if (urlType == "DOCLIB")
                folderItem.Icon = new Image() { Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/ITDL.png", UriKind.Relative)), Width = 18, Height = 18 };
            else
                folderItem.Icon = new Image() { Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/site_18.png", UriKind.Relative)), Width = 18, Height = 18 };
            return folderItem;
        }

        private void FolderItemClick(object sender, RoutedEventArgs e)
        {
            // A sender that is not a MenuItem is ignored; the path goes to NavigateFromBreadCrumb
            // unchanged, which drops its last character itself.
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                NavigateFromBreadCrumb(item.DataContext as string);
            }
        }

        private void cmbSiteName_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            // Reapplies the index captured on mouse down; skipped while none was captured (-1).
            if (cmb != null && cmbSiteIndex != -1)
            {
                cmb.SelectedIndex = cmbSiteIndex;
            }
        }

        public void SaveLocalCache()
        {
            // Writes the shared cache to the same file cmbSiteName_Loaded reads it from.
            new Serializer().SaveLocalCacheConfig(SharePointConnector.Connector.localCache, Helper.GetLocalCacheConfigFile());
        }

        /// <summary>
        /// Unload x:name 
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mainframe_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate for the same method and instance equals the one added in the
            // constructor, so this removes that subscription.
            sp.Connector.backgroundManager.RefreshEvent -= new SharePointConnector.BackgroundManager.NotifyRefreshEvent(backgroundManager_RefreshEvent);
        }

        

        private void WelcomeMsg_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The main screen and the welcome message alternate: hiding or collapsing the welcome
            // message shows the main screen and the info screen's add image.
            if (WelcomeMsg.Visibility == Visibility.Collapsed || WelcomeMsg.Visibility == Visibility.Hidden)
            {
                MainFrameScreen.Visibility = Visibility.Visible;
                this.Infoscreen.AddSharepointImage.Visibility = Visibility.Visible;
            }
            else
                MainFrameScreen.Visibility = Visibility.Collapsed;
        }
        public bool CheckingValue(int pintOlderValue, int pintNewValue)
        {
            // True only when the server's part is strictly greater; equal parts return false so
            // the comparison loop moves on to the next part.
            if (pintNewValue > pintOlderValue)
                return true;
            else
                return false;
        }

        public int ConvertStringToInteger(string pstrVersionNo)
        {
            try
            {
                int lintConvertedValue = 0;
                // TryParse leaves 0 for empty, non-numeric or out-of-range text, so "3b" gives 0
                // and parse failures never reach the catch.
                int.TryParse(pstrVersionNo, out lintConvertedValue);
                return lintConvertedValue;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
    
}
