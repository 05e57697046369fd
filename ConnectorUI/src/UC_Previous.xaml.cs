/*
 * Implements the Previous button: a quick click steps the side panel's main frame back one page,
 * and holding the button opens a popup that lists earlier locations. A left press records the time
 * and starts a new DispatcherTimer. On the fifth tick the timer rebuilds the history list from
 * BreadCrumb.mArrNavigationHistoryFolderPath and opens the popup. A release within half a second
 * stops the timer and runs Previous_Click instead. Choosing a popup entry either navigates inside
 * the current site or switches site through UserFavorites, so SidePanelControl and
 * MainFrameControl must be assigned before the button is used.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// UC_Previous is user control class which contains all properties and functions to perform and handle previous buttons events
    /// </summary>
    public partial class UC_Previous
    {
        /// <summary>
        /// Variable for handle mouse pressed operating
        /// </summary>
        private DateTime mousePressed;
        /// <summary>
        /// Variable for count of chile element
        /// </summary>
        private static int mintChileElementCount;
        /// <summary>
        /// Site object
        /// </summary>
        public Site mobjSite;
        /// <summary>
        /// Add variable for counting purpose
        /// </summary>
        private int mintcountforApplyingstyle;
        /// <summary>
        /// int count
        /// </summary>
        private int mintcount;
        /// <summary>
        /// DispatcherTimer instance
        /// </summary>
        private DispatcherTimer mobjdispatcherTimer;
        /// <summary>
        /// NavigationHistory instance
        /// </summary>
        private NavigationHistory mobjNavigationHistory;
        /// <summary>
        /// Gets or sets SidePanelControl instance
        /// </summary>
        public SidePanel SidePanelControl
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets MainFrameControl instance
        /// </summary>
        public MainFrame MainFrameControl
        {
            get;
            set;
        }
        /// <summary>
        /// string Variable for adding 
        /// </summary>
        private string mstrURLPath = string.Empty;
        /// <summary>
        /// Constructor of UC_Previous
        /// </summary>
        public UC_Previous()
        {
            InitializeComponent();
            // One history helper is created here and reused for every popup rebuild and every list
            // item built by CreateListBoxItem.
            this.mobjNavigationHistory = new NavigationHistory(this.SidePanelControl,this.MainFrameControl,this,null);
        }
        /// <summary>
        /// Function for previous button clicked and perform necessary action on the basis of condition
        /// </summary>
        public void Previous_Click()
        {
            // Before navigating, the progress bar is hidden, the favourite flag is cleared and the
            // document library list is disabled with its selected item emptied; the finally block
            // re-enables that list even if navigation throws.
            MainFrameControl.spProgressBar.Visibility = Visibility.Hidden;
            MainFrameControl.mblnFavouriteClicked = false;
            this.SidePanelControl.lstSharePointSiteDocLib.IsEnabled = false;
            this.SidePanelControl.mstrSelectedItem = string.Empty;
            try
            {
                // Going back re-enables Next because a forward entry now exists; with no back
                // entry, Prev is disabled and the frame does not move.
                if (SidePanelControl._mainFrame.NavigationService.CanGoBack)
                {
                    SidePanelControl._mainFrame.NavigationService.GoBack();
                   
                    MainFrameControl.btnNext.IsEnabled = true;
                    SidePanelControl.mblnRefrishClickrd = false;
                }
                else
                    MainFrameControl.btnPrev.IsEnabled = false;
                // This is checked again after GoBack so Prev greys out as soon as the first
                // journal page is reached; with two pages, the first click goes back and disables
                // the button.
                if (SidePanelControl._mainFrame.NavigationService.CanGoBack == false)
                    MainFrameControl.btnPrev.IsEnabled = false;

            }
            catch (Exception ex)
            {
               Helper.WriteToLogFile("UC_Previous.Previous_Click() " + ex.Message, LoggingLevel.Error);
                
            }
            finally
            {
                MainFrameControl.spProgressBar.Visibility = Visibility.Hidden;
                this.SidePanelControl.lstSharePointSiteDocLib.IsEnabled = true;
                    
            }





        }
        /// <summary>
        /// timer event creating popup
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The counter is reset to zero on each press, so ticks 1 to 4 only restart the timer.
            // The fifth tick builds and shows the popup, unless mouse-up has already stopped the
            // timer.
            mintcount++;
                try
                {
                    if (mintcount <= 4)
                    {
                        mobjdispatcherTimer.Start();
                    }
                    else
                    {
                        // The list is emptied before refilling so entries from an earlier hold do
                        // not pile up.
                        for (int i = 0; i < mintChileElementCount; i++)
                        {
                            this.lbPrevHistoryList.Items.Clear();
                        }
                        // The style counter restarts at zero for each rebuild and is handed to
                        // every item created in the loop below.
                        mintcountforApplyingstyle = 0;
                        string strCurrentSiteURL = this.SidePanelControl.CurrentSite.URL.ToString().ToLower();
                       // GetParentSiteURL is called with the lower-cased current site URL before
                       // the loop reads the breadcrumb history array.
                       mobjNavigationHistory.GetParentSiteURL(strCurrentSiteURL);
                        foreach (string strNavigationHistory in BreadCrumb.mArrNavigationHistoryFolderPath)
                        {
                            mintChileElementCount++;
                            // Each entry is expected as a URL, a backslash, then a folder path. An
                            // entry without a backslash makes strArray[1] throw; the catch logs it
                            // before Stop is reached, so the timer keeps ticking and the popup
                            // stays closed.
                            string[] strArray = strNavigationHistory.Split('\\');
                            ListBoxItem item = CreateListBoxItem(strArray[0], strArray[1]);
                            this.lbPrevHistoryList.Items.Add(item);
                        }

                        // The timer is stopped first so no further tick rebuilds the list while
                        // the popup is open.
                        mobjdispatcherTimer.Stop();
                        this.historyPopup.IsOpen = true;
                    } 
                
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Previous.DispatcherTimer_Tick() " + ex.Message, LoggingLevel.Error);
            }
        }
        /// <summary>
        /// event for creating popup
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void Previous_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The press time lets mouse-up tell a click from a hold, and a new timer with a
                // fresh handler is made on each press.
                mousePressed = DateTime.Now;
                mintcount = 0;
                this.mobjdispatcherTimer = new DispatcherTimer();
                this.mobjdispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                // TimeSpan(10000) is 10000 ticks of 100 ns, an interval of one millisecond.
                this.mobjdispatcherTimer.Interval = new TimeSpan(10000);
                // mintcount was just set to 0, so the Start branch is the one taken.
                if (mintcount <= 4)
                {
                    this.mobjdispatcherTimer.Start();
                }
                else
                {
                    this.mobjdispatcherTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Previous.Previous_PreviewMouseLeftButtonDown() " + ex.Message, LoggingLevel.Error);
            }
        }
        /// <summary>
        /// event jump to same path as shown in popup
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void Previous_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            
                // A release less than 0.5 seconds after the press counts as a click: the hold
                // timer is stopped, one step back is taken and the popup is closed. A longer hold
                // leaves the popup open so an entry can be picked.
                if ((DateTime.Now - mousePressed).TotalSeconds < .5)
                {
                    this.mobjdispatcherTimer.Stop();
                    Previous_Click();
                    this.historyPopup.IsOpen = false;
                    return;
                }
            
        }
        /// <summary>
        /// creating complete item for listbox component
        /// </summary>
        /// <param name="pobjUrl">url</param>
        /// <param name="pstrFolderPath">FolderPath</param>
        /// <returns>list box item</returns>
        private ListBoxItem CreateListBoxItem(object pobjUrl, string pstrFolderPath)
        {
            try
            {
                // A null URL gives a null result. Otherwise the item is built by NavigationHistory
                // with the "PREVIOUS" tag and the current mintcountforApplyingstyle value. Any
                // exception is logged and null is returned.
                if (pobjUrl != null)
                {
                    ListBoxItem itemToAdd = null;
                    if (pobjUrl != null)
                    {
                        itemToAdd = new ListBoxItem();
                        itemToAdd = mobjNavigationHistory.CreateListBoxItem(pobjUrl, pstrFolderPath, this.SidePanelControl, mintcountforApplyingstyle, "PREVIOUS");
                    }
                    return itemToAdd;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Previous.CreateListBoxItem() " + ex.Message, LoggingLevel.Error);
            }
            return null;
        }
        /// <summary>
        /// Method for comntaining functionality for dipicting controls on main frame
        /// </summary>
        /// <param name="sender">Object instance</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void lbPrevHistoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selected item's DataContext holds the target URL as a string. A null
                // selection, as when the list is cleared, throws inside the try and is only
                // logged.
                ListBox itemList = (ListBox)sender;
                ListBoxItem selectedItem = (ListBoxItem)itemList.SelectedItem;
                string strSelectedURL = (string)selectedItem.DataContext;
                SidePanelControl.mblnRefrishClickrd = false;
                // Both URLs are upper-cased, so the match ignores case. A URL that contains the
                // current site URL, such as a folder under it, opens in the same frame; any other
                // URL switches the current site through UserFavorites.SetCurrentSiteIndex.
                if (strSelectedURL.ToUpper().Contains(SidePanelControl.CurrentSite.URL.ToUpper()))
                    SidePanelControl._mainFrame.NavigationService.Navigate(strSelectedURL);
                else
                {
                    UserFavorites mobjuserFavourite = null;
                    mobjuserFavourite = new UserFavorites(MainFrameControl.SidePanelControl, MainFrameControl);
                  mobjuserFavourite.SetCurrentSiteIndex(strSelectedURL);
                  
                }
                // The popup closes after either path, but stays open if an exception skipped this
                // line.
                this.historyPopup.IsOpen = false;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Previous.lbPrevHistoryList_SelectionChanged() " + ex.Message, LoggingLevel.Error);
            }
        }
        /// <summary>
        /// event for closing popup
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void historyPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            // Moving the mouse off the popup closes it without choosing an entry.
            this.historyPopup.IsOpen = false;
        }
    }
}
