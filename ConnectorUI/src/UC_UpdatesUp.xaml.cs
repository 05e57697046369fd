/*
 * Switches the host window from the files view to the updates view when this control's button is
 * clicked. It does so by directly setting visibility, enabled state and grid row heights on the
 * main frame's elements, then loads either all updates or the updates of one favorite.
 * MainFrameControl must be assigned before any click; otherwise the first access throws, and the
 * exception is only logged. Changes made before an exception are not undone, so a half-switched
 * layout can remain.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UC_UpdatesUp.xaml
    /// </summary>
    public partial class UC_UpdatesUp : UserControl
    {
        // Defension object for UI
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// Constructor for UC_Updates Screen
        /// </summary>
        public UC_UpdatesUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Button click event handler for Updates button
        /// </summary>       
        public void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //If Welcome screen is visible return - As Updates screen is not accessible in UI.
                if (MainFrameControl.WelcomeMsg.Visibility == Visibility.Visible)
                {
                    // Leaving early keeps the whole layout unchanged while the welcome message is
                    // showing.
                    return;
                }

                // close the search screen, open the updates up screen 
                if (MainFrameControl.cmbSiteName.Visibility == Visibility.Hidden)
                {
                    // A Hidden (not Collapsed) site-name combo is taken as the sign that the
                    // search screen is open. The cancel handler is called with null sender and
                    // event args, so it must not read them.
                    MainFrameControl.ucSearch.btnCancel_MouseLeftButtonUp(null, null);
                }

                // Collapsing the "up" updates button and showing the "down" one marks the updates
                // tab as active, while the files tab gets the opposite pair.
                MainFrameControl.borderDown.Visibility = Visibility.Visible;
                MainFrameControl.borderUP.Visibility = Visibility.Visible;
                MainFrameControl.btnFilesDown.Visibility = Visibility.Collapsed;
                MainFrameControl.btnFilesUp.Visibility = Visibility.Visible;
                MainFrameControl.btnUpdatesDown.Visibility = Visibility.Visible;
                MainFrameControl.btnUpdatesUp.Visibility = Visibility.Collapsed;
                MainFrameControl.mnuMainMenu.Visibility = Visibility.Visible;
                MainFrameControl.mnuUpdateFavorites.Visibility = Visibility.Visible;

                MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Visible;
                MainFrameControl.lblUpdateFavoriteName.Visibility = Visibility.Visible;
                // Files-view navigation and refresh are disabled because they do not apply while
                // updates are shown.
                MainFrameControl.btnNext.IsEnabled = false;
                MainFrameControl.btnPrev.IsEnabled = false;
                MainFrameControl.btnRefresh.IsEnabled = false;
                MainFrameControl.ucUpdateSearch.Visibility = Visibility.Visible;
                // Collapsing rather than hiding the combo means a later click will not take the
                // search-cancel branch above, which tests for Hidden.
                MainFrameControl.cmbSiteName.Visibility = Visibility.Collapsed;

                MainFrameControl.mnuNew.Visibility = Visibility.Collapsed;
                MainFrameControl.mnuUpload.Visibility = Visibility.Collapsed;
                MainFrameControl.mnuFav.Visibility = Visibility.Collapsed;
                MainFrameControl.mnuViews.Visibility = Visibility.Collapsed;
                MainFrameControl.FileViewControl.Visibility = Visibility.Collapsed;
                MainFrameControl.GridMenu.Visibility = Visibility.Visible;
                MainFrameControl.WelcomeMsg.Visibility = Visibility.Collapsed;
                MainFrameControl.ListSplitter.Visibility = Visibility.Collapsed;
                MainFrameControl.Infoscreen.Visibility = Visibility.Collapsed;

                // A zero pixel height hides the version-history row. MinHeight is also reset,
                // because a nonzero minimum would keep the row visible.
                MainFrameControl.R_VersionHistory.Height = new System.Windows.GridLength(0,
                    System.Windows.GridUnitType.Pixel);
                MainFrameControl.R_VersionHistory.MinHeight = 0;
                // The breadcrumb row is collapsed the same way, height and minimum both set to
                // zero.
                MainFrameControl.BreadCrumbRowDef.Height = new System.Windows.GridLength(0,
                    System.Windows.GridUnitType.Pixel);
                MainFrameControl.BreadCrumbRowDef.MinHeight = 0;

                MainFrameControl.btnNewUpdatesAlert.Visibility = Visibility.Collapsed;
                MainFrameControl.UpdateTabStackPanel.Visibility = Visibility.Visible;

                MainFrameControl.UpdatesScreen.Visibility = Visibility.Visible;
                // The favorites menu is rebuilt before the header is checked, so the choice below
                // uses current favorites.
                MainFrameControl.UpdatesScreen.CreateFavoriteMenu();

                MainFrameControl.mnuUpdateMainMenu.Cursor = Cursors.Arrow;
                MainFrameControl.lblUpdateFavoriteName.Content = string.Empty;

                MainFrameControl.btnRefresh.IsEnabled = false;
                // An empty header falls back to "All Updates", so the first visit lists every
                // update.
                if (MainFrameControl.UpdatesScreen.MenuHeader == string.Empty)
                {
                    MainFrameControl.UpdatesScreen.MenuHeader = "All Updates";
                }

                if (MainFrameControl.UpdatesScreen.MenuHeader == "All Updates")
                {
                    // Only the all-updates listing keeps the updates refresh button enabled and
                    // visible.
                    MainFrameControl.UpdatesScreen.Show(false);
                    MainFrameControl.btnRefreshUpdates.IsEnabled = true;
                    MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Visible;
                }
                else
                {
                    // Any other header is treated as a favorite's name, and that favorite's
                    // updates are fetched. Refresh is hidden for this case.
                    MainFrameControl.UpdatesScreen.GetUpdateDetailsByFavorites(MainFrameControl.UpdatesScreen.MenuHeader);
                    MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Hidden;
                }

                MainFrameControl.GridblockNoUpdates.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is swallowed, so a failed click never
                // reaches the caller.
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }

        #region Delegation

        private delegate void FetchUpdateDelegate();

        private delegate void GetUpdateOneArgDelegate(string pstrMenuHeader);

        #endregion Delegation methods and members
    }
}
