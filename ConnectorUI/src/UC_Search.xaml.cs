using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UC_Search.xaml: the search box of the files view. A search navigates
    /// the side panel to "folder/Documents search for 'term'~Search", the form that
    /// SidePanel.GetSearchData reads back.
    /// </summary>
    public partial class UC_Search : UserControl
    {
        /// <summary>
        /// Must be set by the owner before the first click.
        /// </summary>
        public MainFrame MainframeControl { get; set; }

        public UC_Search()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With no term typed, a click opens the box over the site combo for typing. With a term,
        /// searches the current site from the folder shown.
        /// </summary>
        /// <param name="sender">Sender control object, null when called from code</param>
        /// <param name="e">MouseButtonEventArgs object, null when called from code</param>
        public void btnSearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string lstrSearchText = string.Empty;
            string lstrFolderURL = string.Empty;
            try
            {
                lstrSearchText = txtSearch.Text.Trim();
                if (lstrSearchText == string.Empty)
                {
                    // Only a click opens the box; a call from code with no term does nothing.
                    // The box widens into the place of the site combo, as
                    // SidePanel.UpdateSearchUI does for a shown result.
                    if (sender != null)
                    {
                        this.HorizontalAlignment = HorizontalAlignment.Stretch;
                        MainframeControl.cmbSiteName.Visibility = Visibility.Hidden;
                        txtSearch.Background = Brushes.White;
                        txtSearch.Margin = new Thickness(2, 0, 47, 2);
                        btnSearch.Margin = new Thickness(0, 2, 23, 1);
                        txtSearch.Focus();
                    }
                    return;
                }

                if (SidePanel.NetStatus())
                {
                    lstrFolderURL = GetFolderURL();
                    // The apostrophes delimit the term; GetSearchData takes the text between the
                    // first pair.
                    MainframeControl.SidePanelControl.SetNavigationPath(lstrFolderURL + "/Documents search for '" + lstrSearchText + "'~Search");
                }
                else
                {
                    MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ",
                                    "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Search.btnSearch_MouseLeftButtonUp() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Closes the search: empties the box and gives its place back to the site combo. A click
        /// also takes the side panel from a shown result back to the folder that was searched;
        /// a call from code (no sender) only closes the box.
        /// </summary>
        /// <param name="sender">Sender control object, null when called from code</param>
        /// <param name="e">MouseButtonEventArgs object, null when called from code</param>
        public void btnCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string lstrFolderURL = string.Empty;
            try
            {
                txtSearch.Text = string.Empty;
                txtSearch.Background = Brushes.Transparent;
                txtSearch.Margin = new Thickness(2, 0, 32, 2);
                btnSearch.Margin = new Thickness(0, 2, 0, 1);
                lblSearchText.Visibility = Visibility.Visible;
                this.HorizontalAlignment = HorizontalAlignment.Right;
                MainframeControl.cmbSiteName.Visibility = Visibility.Visible;

                if (sender != null && MainframeControl.SidePanelControl.FolderURL != null
                    && MainframeControl.SidePanelControl.FolderURL.ToUpper().EndsWith("~SEARCH"))
                {
                    lstrFolderURL = GetFolderURL();
                    MainframeControl.SidePanelControl.SetNavigationPath(lstrFolderURL + "~" + ListViewUI.GetType(MainframeControl.SidePanelControl.CurrentSite.URL, lstrFolderURL));
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_Search.btnCancel_MouseLeftButtonUp() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// The folder shown, or for a shown result the folder that was searched
        /// </summary>
        /// <returns>Folder URL without a search segment or kind</returns>
        private string GetFolderURL()
        {
            string lstrFolderURL = MainframeControl.SidePanelControl.FolderURL;
            if (lstrFolderURL.Contains("~"))
            {
                lstrFolderURL = MainframeControl.SidePanelControl.GetCurrentDocLibrary(lstrFolderURL.Substring(0, lstrFolderURL.IndexOf("~")));
            }
            return lstrFolderURL.TrimEnd('/');
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnSearch_MouseLeftButtonUp(null, null);
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The grey "Search" label shows through the empty box only.
            lblSearchText.Visibility = (txtSearch.Text == string.Empty) ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
