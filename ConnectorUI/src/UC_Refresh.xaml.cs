/*
 * Refresh button for the main screen. A click rebuilds the favorites menu, shows the progress grid
 * and disables the site and library list. It then either redraws the updates screen or reloads the
 * side panel's list, and re-enables the list at the end. The hover handlers swap the button image,
 * finding the element named Image1 in the visual tree each time. SidePanelControl and
 * MainFrameControl must be assigned before a click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ConnectorUI
{
    public partial class UC_Refresh : UserControl
    {
        public SidePanel SidePanelControl { get; set; }

        public MainFrame MainFrameControl { get; set; }

        public UC_Refresh()
        {
            InitializeComponent();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // While the welcome message is showing, nothing is refreshed and the progress and list
            // state stay as they are.
            if (MainFrameControl.WelcomeMsg.Visibility == Visibility.Visible)
            {
                return;
            }

            UserFavorites userFavorites = new UserFavorites(SidePanelControl, MainFrameControl);
            userFavorites.ManipulateFavoriteMenuItems();
            SidePanelControl.mblnRefrishClickrd = false;
            MainFrameControl.spProgressBar.Visibility = Visibility.Hidden;
            MainFrameControl.GridProgressBar.Visibility = Visibility.Visible;
            SidePanelControl.lstSharePointSiteDocLib.IsEnabled = false;
            try
            {
                // The updates view counts as active when its down button is visible and the files
                // one is hidden; in every other case the files view is refreshed.
                if (MainFrameControl.btnUpdatesDown.Visibility == Visibility.Visible && MainFrameControl.btnFilesDown.Visibility == Visibility.Hidden)
                {
                    if (MainFrameControl.UpdatesScreen.Visibility == Visibility.Visible)
                    {
                        // A non-empty search box means the screen holds search results, so it is
                        // not reshown; breadcrumbs and paging are turned off either way.
                        if (MainFrameControl.ucUpdateSearch.txtSearch.Text == string.Empty)
                        {
                            MainFrameControl.UpdatesScreen.Show(false);
                        }
                        MainFrameControl.BreadCrumbs_Area.Visibility = Visibility.Collapsed;
                        MainFrameControl.btnPrev.IsEnabled = false;
                        MainFrameControl.btnNext.IsEnabled = false;
                    }
                }
                else
                {
                    // The list is reloaded only once the frame has navigated to some content.
                    if (SidePanelControl._mainFrame.NavigationService.Content != null)
                    {
                        SidePanelControl.RefreshList();
                    }
                    userFavorites.CreateFavoriteMenuItems();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after success or any exception, so a refresh never leaves the list
                // disabled.
                SidePanelControl.lstSharePointSiteDocLib.IsEnabled = true;
            }
        }

        private void Refresh_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        public void OnMouseEnter(object sender, EventArgs e)
        {
            // The image is searched for on every hover rather than held in a field.
            Image image = FindElementOfName<Image>(this, "Image1");
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("/ConnectorUI;component/Resources/ms/imgRefreshBG.png", UriKind.Relative);
            bitmap.EndInit();
            image.Source = bitmap;
        }

        public void OnMouseLeave(object sender, EventArgs e)
        {
            Image image = FindElementOfName<Image>(this, "Image1");
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("/ConnectorUI;component/Resources/ms/refresh.png", UriKind.Relative);
            bitmap.EndInit();
            image.Source = bitmap;
        }

        /// <summary>
        /// Depth-first search that tests the element itself and then each visual child in order. It
        /// returns the first element that is a T and a FrameworkElement with the given name, or
        /// null when nothing matches.
        /// </summary>
        private static T FindElementOfName<T>(DependencyObject element, string name) where T : DependencyObject
        {
            T match = element as T;
            if (match != null && match is FrameworkElement && (match as FrameworkElement).Name == name)
            {
                return match;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                match = FindElementOfName<T>(VisualTreeHelper.GetChild(element, i), name);
                if (match != null)
                {
                    return match;
                }
            }
            return default(T);
        }
    }
}
