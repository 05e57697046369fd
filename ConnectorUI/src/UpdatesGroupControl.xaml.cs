/*
 * Each handler responds to a click on one of the labels in an update entry and reads its inputs
 * from the labels' content (file path, site URL, navigation path) and from the details label's
 * Tag. The file and version labels both rely on MainFrameControl being set beforehand, since they
 * reach the side panel and version history window through it. Opening a file runs on a worker
 * thread, while viewing versions drives the main frame's controls directly on the UI thread. Any
 * exception raised inside these two handlers is logged by message only and not rethrown.
 */
namespace ConnectorUI
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml.XPath;
    using System.Windows.Interop;
    using Utility;

    /// <summary>
    /// Interaction logic for UpdatesGroupControl.xaml
    /// </summary>
    public partial class UpdatesGroupControl : UserControl
    {
        /// <summary>
        /// Gets or sets main frame control property
        /// </summary>
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// Initializes a new instance of the UpdatesGroupControl class.
        /// </summary>
        public UpdatesGroupControl()
        {
            this.InitializeComponent();
        }

        private void lblFileName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Site lobjSite = new Site();
            SharePointSites lobjSites = new SharePointSites();
            FileUtilities lobjFileUtilities = new FileUtilities();
            string lstrFilePath = string.Empty;
            Thread lobjActiveThread;
            try
            {
                // Convert.ToString turns null label content into an empty string rather than
                // throwing.
                lstrFilePath = Convert.ToString(this.lblFilePath.Content);
                foreach (Site site in lobjSites.Sites)
                {
                    if (this.lblSiteURL.Content.ToString().Trim().ToUpper().Contains(site.URL.Trim().ToUpper()))
                    {
                        lobjSite = site;
                        lobjSite.URL = this.lblSiteURL.Content.ToString().Trim();
                        break;
                    }
                }

                lobjFileUtilities.SidePanelControl = this.MainFrameControl.SidePanelControl;
                lobjFileUtilities.MainFrameControl = this.MainFrameControl;
                this.MainFrameControl.ShowHourGlass();
                // OpenFile runs on a separate thread so the click handler returns right away while
                // the hourglass is shown.
                lobjActiveThread = new Thread(delegate()
                {
                    lobjFileUtilities.OpenFile(lstrFilePath);
                });
                // The apartment state must be set before Start; setting it after the thread has
                // started throws.
                lobjActiveThread.SetApartmentState(ApartmentState.STA);
                lobjActiveThread.Start();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Derives the item's container path from the file path, tags it with the container's type,
        /// moves the side panel there, then shows only the Version tab of the version history
        /// window for this file.
        /// </summary>
        private void lblViewVersions_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Site lobjSite = new Site();
            SharePointSites lobjSites = new SharePointSites();
            string lstrObjItemType = string.Empty;
            string lstrPageName = string.Empty;
            string lstrDocLibURL = string.Empty;
            string lstrSiteURL = string.Empty;
            string lstrFullPath = this.lblFilePath.Content.ToString();
            string path = string.Empty;
            VersionHistory lobjVersionHistory;
            UserFavorites lobjUserFavouritesUtility = new UserFavorites(this.MainFrameControl.SidePanelControl, MainFrameControl);
            lobjSites = new SharePointSites();
            try
            {
                lstrPageName = lstrFullPath.Substring(lstrFullPath.LastIndexOf("/") + 1);
                lstrFullPath = lstrFullPath.Replace(lstrPageName, string.Empty);
                lstrSiteURL = Convert.ToString(this.lblSiteURL.Content);
                lstrObjItemType = ListViewUI.GetType(lstrSiteURL, lstrFullPath);
                path = lstrFullPath.ToString().Remove(lstrFullPath.ToString().Length - 1, 1);
                // The suffix records what kind of container the path is; an unrecognised type
                // leaves lstrDocLibURL empty.
                switch (lstrObjItemType)
                {
                    case "SITE":
                        lstrDocLibURL = path + "~SITE";
                        break;
                    case "DOCLIB":
                        lstrDocLibURL = path + "~DOCLIB";
                        break;
                    case "FOLDER":
                        lstrDocLibURL = path + "~FOLDER";
                        break;
                    default:
                        break;
                }

                foreach (Site site in lobjSites.Sites)
                {
                    // Case-insensitive match where the label URL only has to contain a known site
                    // URL, so a subsite URL matches its parent; the first match wins.
                    if (lstrSiteURL.Trim().ToUpper().Contains(site.URL.Trim().ToUpper()))
                    {
                        lobjSite = site;
                        lobjSite.URL = this.lblSiteURL.Content.ToString().Trim();
                        break;
                    }
                }

                // The current site index is set before the Up button is simulated, so the button
                // acts on the newly selected location.
                lobjUserFavouritesUtility.SetCurrentSiteIndex(this.lblNevigationPath.Content.ToString(), lstrDocLibURL);
                this.MainFrameControl.btnFilesUp.Button_Click(null, null);
                // A width of 0 hides the Property tab header, and NaN on the Version tab restores
                // WPF auto sizing.
                this.MainFrameControl.VersionHistoryWindow.TabProperty.Visibility = Visibility.Collapsed;
                this.MainFrameControl.VersionHistoryWindow.TabProperty.Width = 0;
                this.MainFrameControl.VersionHistoryWindow.Visibility = Visibility.Visible;
                this.MainFrameControl.VersionHistoryWindow.TabVersion.Visibility = Visibility.Visible;
                this.MainFrameControl.VersionHistoryWindow.TabVersion.Width = double.NaN;
                this.MainFrameControl.VersionHistoryWindow.TabControl.SelectedIndex = 0;
                this.MainFrameControl.R_VersionHistory.MinHeight = 152;
                lobjVersionHistory = new VersionHistory(this.MainFrameControl.SidePanelControl.lstSharePointSiteDocLib, lobjSite, string.Empty);
                // Passes the full, unsplit file path from the label, not the trimmed folder path.
                lobjVersionHistory.GetVersionHistory(this.MainFrameControl.VersionHistoryWindow, "UpdateTab", this.lblFilePath.Content.ToString());
                this.MainFrameControl.SidePanelControl.mstrSelectedItem = lstrPageName;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }

        private void lblViewDetails_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
            // The Tag carries the request's view URL; an empty string means there is nothing to
            // open.
            string lstrViewRequestURL = this.lblViewDetails.Tag.ToString();
            if (lstrViewRequestURL != string.Empty)
            {
                System.Diagnostics.Process.Start(lstrViewRequestURL);

            }

            
        }
    }
}
