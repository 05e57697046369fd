namespace ConnectorUI {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Utility;

    /// <summary>
    /// This Module is used for Next Navigation
    /// </summary>
    public partial class UC_Next : UserControl {

        #region Variable Declaration

        private static int mintChileElementCount;
        private string mstrURLPath = string.Empty;
        private DateTime mdtmousePressed;
        public Site mobjSite;
        private int mintcountforApplyingstyle;
        private int mintcount;
        private DispatcherTimer mobjdispatcherTimer;
        private NavigationHistory mobjNavigationHistory;

        #endregion
            
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the UC_Next class
        /// </summary>
        public UC_Next() {
            InitializeComponent();
            // The history helper is built here, before any caller has set SidePanelControl,
            // MainFrameControl or UC_Previous, so it receives whatever those properties hold at
            // construction time.
            mobjNavigationHistory = new NavigationHistory(SidePanelControl, MainFrameControl, UC_Previous, this);
        }

        /// <summary>
        /// Get or set property of Sidepannel control
        /// </summary>
        public SidePanel SidePanelControl { get; set; }

        /// <summary>
        /// Get or set property of Previous navigation control
        /// </summary>
        public UC_Previous UC_Previous { get; set; }

        /// <summary>
        /// Get or set property of Frame control
        /// </summary>
        public MainFrame MainFrameControl { get; set; }
        
        #endregion

        #region Event Handler
        
        #region Button Event
        /// <summary>
        /// Handles the Click event of the Next Navigation.
        /// Occures when the navigation clicks
        /// </summary>
        public void Next_Click() {
            //// Handles the application progress bar visibility
            MainFrameControl.spProgressBar.Visibility = Visibility.Collapsed;
            MainFrameControl.mblnFavouriteClicked = false;
            MainFrameControl.GridProgressBar.Visibility = Visibility.Visible;

            //// Handles the site document library is enabled functionality
            SidePanelControl.lstSharePointSiteDocLib.IsEnabled = false;
            //// Set the Selected site is non type. 
            SidePanelControl.mstrSelectedItem = string.Empty;
            // The progress bar and the library list are reset in the finally block, so they come
            // back even when navigation throws.
            try {
                if (SidePanelControl._mainFrame.NavigationService.CanGoForward) {
                    SidePanelControl._mainFrame.NavigationService.GoForward();
                    SidePanelControl.mblnRefrishClickrd = false;
                    MainFrameControl.btnPrev.IsEnabled = true;
                }
                else {
                    MainFrameControl.btnNext.IsEnabled = false;
                }

                // Checked again after GoForward so the Next button turns off as soon as the last
                // forward entry has been reached.
                if (!SidePanelControl._mainFrame.NavigationService.CanGoForward) {
                    MainFrameControl.btnNext.IsEnabled = false;
                }
            }
            catch (Exception exception) {
                Helper.WriteToLogFile("UC_Next.Next_Click() " + exception.Message, LoggingLevel.ERROR);
            }
            finally {
                MainFrameControl.spProgressBar.Visibility = Visibility.Collapsed;
                MainFrameControl.GridProgressBar.Visibility = Visibility.Collapsed;
                SidePanelControl.lstSharePointSiteDocLib.IsEnabled = true;
            }
        }

        /// <summary>
        /// Event triggered, when the mouse click down for Next navigation.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.Input.MouseButtonEventArgs instance
        /// containing the event data.</param>
        private void Next_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The press time is kept so the mouse-up handler can tell a short click from a hold.
            mdtmousePressed = DateTime.Now;
            try {
                // The tick count restarts on every press; the history popup appears only after
                // more than four ticks of a held button.
                mintcount = 0;
                mobjdispatcherTimer = new DispatcherTimer();
                mobjdispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                // A one-millisecond interval is requested, but the real tick rate depends on the
                // dispatcher, so the hold delay before the popup is not a fixed time.
                mobjdispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);

                // mintcount was just set to zero, so this branch always starts the timer.
                if (mintcount <= 4) {
                    mobjdispatcherTimer.Start();
                }
                else {
                    mobjdispatcherTimer.Stop();
                }
            }
            catch (Exception exception) {
                Helper.WriteToLogFile("UC_Next.Next_PreviewMouseLeftButtonDown() " + exception.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Event triggered, when the mouse release after Next navigation.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.Input.MouseButtonEventArgs instance
        /// containing the event data.</param>
        private void Next_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // A release within half a second counts as a click: the timer is stopped and the frame
            // moves forward. A longer hold leaves the timer and popup as they are, so the list
            // stays open for picking.
            if ((DateTime.Now - mdtmousePressed).TotalSeconds < 0.5) {
                // mobjdispatcherTimer is only created in the mouse-down handler, so this relies on
                // a press on the same button having come first.
                mobjdispatcherTimer.Stop();
                Next_Click();
                historyPopup.IsOpen = false;
            }
            else {
                return;
            }
        }
        #endregion

        #region Popup Event
        /// <summary>
        /// Handles the MouseLeave event of the historyPopup.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.Input.MouseEventArgs instance
        /// containing the event data.</param>
        private void historyPopup_MouseLeave(object sender, MouseEventArgs e) {
            historyPopup.IsOpen = false;            
        }
        #endregion

        #region List Event
        /// <summary>
        /// Selection changed event of list box to chage in the main frame view.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.Input.SelectionChangedEventArgs instance
        /// containing the event data.</param>
        private void lbNextHistoryList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                ListBox clickedListBox = (ListBox)sender;
                ListBoxItem listBoxItem = null;
                listBoxItem = (ListBoxItem)clickedListBox.SelectedItem;
                // Each history item carries its target URL as a string in DataContext.
                string strSelectedItem = (string)listBoxItem.DataContext;
                SidePanelControl.mblnRefrishClickrd = false;

                // URLs under the current site navigate the frame directly; any other URL goes
                // through UserFavorites, which switches the current site first. The comparison
                // ignores case.
                if (strSelectedItem.ToUpper().Contains(SidePanelControl.CurrentSite.URL.ToUpper())) {
                    SidePanelControl._mainFrame.NavigationService.Navigate(strSelectedItem);
                }
                else {
                    // Handles the access of file it is fovorite list or the 
                    // list or document library.
                    UserFavorites objUserFavorites = null;
                    objUserFavorites = new UserFavorites(MainFrameControl.SidePanelControl, MainFrameControl);
                    objUserFavorites.SetCurrentSiteIndex(strSelectedItem);
                }

                historyPopup.IsOpen = false;
            }
            catch (Exception exception) {
                Helper.WriteToLogFile("UC_Next.lbNextHistoryList_SelectionChanged() " + exception.Message, LoggingLevel.ERROR);
            }
        }
        #endregion

        /// <summary>
        /// Event triggered on each timer tick while the mouse is held; shows the history list after a few ticks.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.EventArgs instance containing the event data.</param>
        private void DispatcherTimer_Tick(object sender, EventArgs e) {
            // Counted before the check, so the popup is built on the fifth tick.
            mintcount++;
            try {
                if (mintcount <= 4) {
                    mobjdispatcherTimer.Start();
                }
                else {
                    // Clear empties the whole list on the first pass, so the loop count only
                    // matters when it is zero, which leaves a new list to grow onto the old one.
                    for (int i = 0; i < mintChileElementCount; i++) {
                        lbNextHistoryList.Items.Clear();
                    }

                    mintcountforApplyingstyle = 0;
                    string pstrcurrent = SidePanelControl.CurrentSite.URL.ToString().ToLower();
                    // This call is expected to refill BreadCrumb.mArrNavigationHistoryFolderPath,
                    // which the loop below reads.
                    mobjNavigationHistory.GetParentSiteURL(pstrcurrent);

                    foreach (string pstritem in BreadCrumb.mArrNavigationHistoryFolderPath) {
                        mintChileElementCount++;
                        // Each entry has the form "url\folderPath"; an entry with no backslash
                        // makes strArray[1] throw, which is logged and leaves the popup closed.
                        string[] strArray = pstritem.Split('\\');
                        ListBoxItem listboxItem = CreateListBoxItem(strArray[0], strArray[1]);
                        lbNextHistoryList.Items.Add(listboxItem);
                    }
                    // The timer is stopped before the popup opens so the list is built only once
                    // per hold.
                    mobjdispatcherTimer.Stop();
                    historyPopup.IsOpen = true;
                }
            }
            catch (Exception exception) {
                Helper.WriteToLogFile("UC_Next.DispatcherTimer_Tick() " + exception.Message, LoggingLevel.ERROR);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Create new list box item and assign the image and text
        /// </summary>
        /// <param name="pobjUrl">Site url.</param>
        /// <param name="pstrFolderPath">Folder Path</param>
        /// <returns>List Box Item</returns>
        private ListBoxItem CreateListBoxItem(Object pobjUrl, string pstrFolderPath) {
            ListBoxItem item = null;
            try {
                if (pobjUrl != null) {
                    item = new ListBoxItem();
                    // The empty ListBoxItem made above is replaced by the helper's result; the
                    // "NEXT" tag marks the item as coming from forward history.
                    item = mobjNavigationHistory.CreateListBoxItem(pobjUrl, pstrFolderPath, SidePanelControl, mintcountforApplyingstyle, "NEXT");
                }
                return item;
            }
            catch (Exception exception) {
                Helper.WriteToLogFile("UC_Next.CreateListBoxItem() " + exception.Message, LoggingLevel.ERROR);
            }
            // Reached only after an exception, so callers can get null and add it to the list.
            return null;
        }
        #endregion
    }
}
