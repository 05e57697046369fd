/*
 * Check-in dialog that collects a version choice, a comment and whether to keep the document
 * checked out. On load it reads the side panel's document library settings and either offers both
 * the minor and major candidate versions or hides them behind a server-setting label. OK copies
 * the radio buttons, checkbox and comment text into public properties, sets ButtonClick, raises
 * SubmitClicked and closes. Cancel only clears ButtonClick and closes, without raising the event.
 * SidePanelControl, MinorVersion and MajorVersion must be set before the window loads, because the
 * Loaded handler reads all three.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using SharePointConnector;
using Utility;


namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for CheckInVersion.xaml
    /// </summary>
    public partial class CheckInVersion : Window
    {
        #region Fields

        /// <summary>
        /// Raised by OK only after every result property is filled in, so handlers can read the
        /// choice from the sender.
        /// </summary>
        public event EventHandler SubmitClicked;
        /// <summary>
        /// Version number chosen on OK, either MinorVersion or MajorVersion; stays 0.0 until OK
        /// completes.
        /// </summary>
        public double ldblSelectedVersion = 0.0;

        #endregion

        #region Properties

        /// <summary>
        /// To call parent method.
        /// </summary>
        public SidePanel SidePanelControl { get; set; }

        /// <summary>
        /// Get or set the Minor Version
        /// </summary>
        public double MinorVersion { get; set; }

        /// <summary>
        /// Get or set the Major Version
        /// </summary>
        public double MajorVersion { get; set; }

        /// <summary>
        /// Get or set the Current Version
        /// </summary>
        public double CurrentVersion { get; set; }

        /// <summary>
        /// Get or set the version comment
        /// </summary>
        public string VersionComment { get; set; }
        /// <summary>
        /// Set by OK to "Minor" or "Major"; null until then.
        /// </summary>
        public string VersionType { get; set; }

        /// <summary>
        /// Get or set whether OK was clicked
        /// </summary>
        public bool ButtonClick { get; set; }

        /// <summary>
        /// Get or set whether the document stays checked out
        /// </summary>
        public bool KeepCheckOut { get; set; }

        /// <summary>
        /// Selected FileURL
        /// </summary>
        public string SelectedFileURL { get; set; }

        #endregion

        #region Constructor & Destructor

        public CheckInVersion()
        {
            InitializeComponent();            
        }

        #endregion

        #region Control Events

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no SubmitClicked handler attached, OK does nothing: no property is set and
                // the window stays open.
                if (SubmitClicked != null)
                {
                    // IsChecked is a nullable bool, so the comparison with true already excludes
                    // null.
                    if (radMinorVersion.IsChecked == true && radMinorVersion.IsChecked != null)
                    {
                        ldblSelectedVersion = MinorVersion;
                        VersionType = "Minor";                        
                    }
                    else if (radMajorVersion.IsChecked == true && radMajorVersion.IsChecked != null)
                    {
                        ldblSelectedVersion = MajorVersion;
                        VersionType = "Major";
                    }
                    else
                    {
                        // Reached when neither radio is checked. The Loaded handler does that when
                        // the library has no minor versions: it hides both radios and checks
                        // neither, so OK records MajorVersion as "Major".
                        ldblSelectedVersion = MajorVersion;
                        VersionType = "Major";
                    }

                    if (lchkCheckOut.IsChecked == true && lchkCheckOut.IsChecked != null)
                    {
                        KeepCheckOut = true;
                    }
                    else
                    {
                        KeepCheckOut = false;
                    }

                    VersionComment = txtVersionComments.Text;
                    ButtonClick = true;
                    // The event fires before Close, so handlers run while the dialog is still
                    // open.
                    SubmitClicked(this, new EventArgs());
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the handlers are logged and swallowed; if one is thrown before
                // Close, the window stays open.
                Utility.Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }

        private void CheckIn_Loaded(object sender, RoutedEventArgs e)
        {
            // A null SidePanelControl throws here, and the Loaded handler has no catch.
            if (SidePanelControl.loDocLibrarySettings.MinorVersion)
            {
                lblServerSetting.Visibility = System.Windows.Visibility.Collapsed;
                radMinorVersion.Visibility = System.Windows.Visibility.Visible;
                radMajorVersion.Visibility = System.Windows.Visibility.Visible;
                lblMinorVersionText.Visibility = System.Windows.Visibility.Visible;
                lblMajorVersionText.Visibility = System.Windows.Visibility.Visible;
                lblMinorVersion.Visibility = System.Windows.Visibility.Visible;
                lblMajorVersion.Visibility = System.Windows.Visibility.Visible;
                lblVersionKind.Visibility = System.Windows.Visibility.Visible;
                // When both choices are offered, minor is preselected.
                radMinorVersion.IsChecked = true;
            }
            else
            {
                lblMinorVersionText.Visibility = System.Windows.Visibility.Collapsed;
                lblMajorVersionText.Visibility = System.Windows.Visibility.Collapsed;
                lblMinorVersionText.Visibility = System.Windows.Visibility.Collapsed;
                lblMajorVersionText.Visibility = System.Windows.Visibility.Collapsed;
                lblMinorVersion.Visibility = System.Windows.Visibility.Collapsed;
                lblMajorVersion.Visibility = System.Windows.Visibility.Collapsed;
                lblVersionType.Visibility = System.Windows.Visibility.Collapsed;
                lblServerSetting.Visibility = System.Windows.Visibility.Visible;                
                radMinorVersion.Visibility = System.Windows.Visibility.Collapsed;
                radMajorVersion.Visibility = System.Windows.Visibility.Collapsed;                
            }

            // The format keeps one decimal place, so a version of 2 shows as "2.0".
            lblMinorVersion.Content = MinorVersion.ToString("0.0");
            lblMajorVersion.Content = MajorVersion.ToString("0.0");            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Callers tell cancel from OK through ButtonClick, because SubmitClicked is not raised
            // here.
            ButtonClick = false;
            this.Close();
        }
        #endregion                
    }
}
