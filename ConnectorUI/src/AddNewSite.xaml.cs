using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;
using SharePointConnector;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for AddNewSite.xaml: adds an account, or edits one through EditSite
    /// </summary>
    public partial class AddNewSite : Window
    {
        #region Variables
        /// <summary>
        /// Raised after a new site is saved, before the dialog closes. SiteName and SiteURL then
        /// hold the saved site.
        /// </summary>
        public event EventHandler SubmitClicked;

        /// <summary>
        /// While false, closing only hides the window so that it can be shown again. AccountScreen
        /// sets it false for as long as it holds this one instance, and true before its own final
        /// Close; a dialog shown on its own closes for good.
        /// </summary>
        public bool isClosed = true;

        /// <summary>
        /// Set before showing: the account is a FenroDor account rather than a SharePoint one.
        /// </summary>
        public bool isFenroDorSite = false;

        /// <summary>
        /// Set before showing, with SiteName and SiteURL: edit that site instead of adding one.
        /// </summary>
        public bool isEditSite = false;

        /// <summary>
        /// False once the last showing saved a site; true when it was cancelled or closed.
        /// </summary>
        public bool mblnCancel = true;
        #endregion

        #region Properties
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// The site's title, as ValidateSite returns it
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// The site's URL, as saved
        /// </summary>
        public string SiteURL { get; set; }
        #endregion

        #region Constructor
        public AddNewSite(MainFrame pobjMainFrame)
        {
            InitializeComponent();
            MainFrameControl = pobjMainFrame;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the dialog. An edit is done by EditSite, which holds the edit form; its result is
        /// copied back here, SiteURL taking the URL as edited.
        /// </summary>
        /// <returns>The result of the window shown</returns>
        public new bool? ShowDialog()
        {
            if (isEditSite)
            {
                EditSite lobjEditSite = new EditSite();
                lobjEditSite.SiteName = SiteName;
                lobjEditSite.SiteURL = SiteURL;
                mblnCancel = true;
                lobjEditSite.SubmitClicked += delegate
                {
                    mblnCancel = false;
                    SiteName = lobjEditSite.SiteName;
                    SiteURL = lobjEditSite.txtSharePointURL.Text;
                };
                return lobjEditSite.ShowDialog();
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Checks the site with the chosen sign-in mode, as EditSite does. Browser sign-in opens
        /// its own window first and fails when that does not succeed.
        /// </summary>
        /// <param name="pstrSiteName">The site's title when the check succeeds</param>
        /// <returns>true when the site answered</returns>
        private bool ValidateSite(out string pstrSiteName)
        {
            string lstrError = string.Empty;
            pstrSiteName = string.Empty;
            if ((bool)BrowserAuthenticationButton.IsChecked)
            {
                BrowserAuthentication loobjBrowserAuthentication = new BrowserAuthentication(txtSharePointURL.Text.Trim());
                loobjBrowserAuthentication.ShowDialog();
                if (!loobjBrowserAuthentication.isSuccess)
                {
                    return false;
                }
                return Connector.ValidateSite(txtSharePointURL.Text.Trim(), string.Empty, string.Empty, string.Empty, out lstrError, out pstrSiteName, "BrowserAuthentication");
            }
            else if ((bool)radWindowCredentials.IsChecked)
            {
                return Connector.ValidateSite(txtSharePointURL.Text.Trim(), string.Empty, string.Empty, string.Empty, out lstrError, out pstrSiteName, "WindowsCredentials");
            }
            return Connector.ValidateSite(txtSharePointURL.Text.Trim(), txtUserName.Text, txtPassword.Password, string.Empty, out lstrError, out pstrSiteName, null);
        }

        /// <summary>
        /// OK and Test Connection need a URL, and with custom credentials a user name and password.
        /// </summary>
        private void SetButtons()
        {
            bool lblnEnable = txtSharePointURL.Text.Trim() != string.Empty;
            if ((bool)radCustomCredentials.IsChecked)
            {
                lblnEnable = lblnEnable && txtUserName.Text != string.Empty && txtPassword.Password != string.Empty;
            }
            btnOk.IsEnabled = lblnEnable;
            btnTestConn.IsEnabled = lblnEnable;
        }

        #endregion

        #region Events
        /// <summary>
        /// Each time the one instance is shown, the form starts blank, as an add of the kind asked
        /// for.
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">DependencyPropertyChangedEventArgs object</param>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!this.IsVisible)
            {
                return;
            }
            try
            {
                mblnCancel = true;
                if (isFenroDorSite || CurrentAssembly.AssemblyName == "FenroDor")
                {
                    this.Title = "Add FenroDor Account";
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/ConnectorUI;component/Resources/moc/moc_logo.ico", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    this.Title = "Add SharePoint Account";
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/ConnectorUI;component/Resources/ms/sharepoint.png", UriKind.RelativeOrAbsolute));
                }
                txtSharePointURL.Text = string.Empty;
                txtUserName.Text = string.Empty;
                txtPassword.Password = string.Empty;
                radWindowCredentials.IsChecked = true;
                SetButtons();
                txtSharePointURL.Focus();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddNewSite.Window_IsVisibleChanged() " + ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Triggered when Ok button is clicked: checks the site, saves it with the next rank and
        /// raises SubmitClicked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string lstrSiteName = string.Empty;
            string lstrSiteURL = txtSharePointURL.Text.Trim().TrimEnd('/');
            SharePointSites loobjSharePointSites = new SharePointSites();
            try
            {
                if (!lstrSiteURL.ToLower().StartsWith("http://") && !lstrSiteURL.ToLower().StartsWith("https://"))
                {
                    EditSite.ErrorMessage("InvalidSiteURL", txtSharePointURL.Text);
                    txtSharePointURL.Focus();
                    return;
                }

                if (loobjSharePointSites.IsExists(lstrSiteURL, txtUserName.Text))
                {
                    EditSite.ErrorMessage("DuplicateSite", txtSharePointURL.Text);
                    txtSharePointURL.Focus();
                    return;
                }

                this.Cursor = Cursors.Wait;
                if (ValidateSite(out lstrSiteName))
                {
                    // As in EditSite, Windows and custom credentials are saved with an empty
                    // method; only browser sign-in is saved under its name.
                    if ((bool)radCustomCredentials.IsChecked)
                    {
                        loobjSharePointSites.AddSite(lstrSiteName, lstrSiteURL, txtUserName.Text, txtPassword.Password, string.Empty, string.Empty, loobjSharePointSites.GetMaxRank(), true);
                    }
                    else if ((bool)BrowserAuthenticationButton.IsChecked)
                    {
                        loobjSharePointSites.AddSite(lstrSiteName, lstrSiteURL, string.Empty, string.Empty, string.Empty, "BrowserAuthentication", loobjSharePointSites.GetMaxRank(), true);
                    }
                    else
                    {
                        loobjSharePointSites.AddSite(lstrSiteName, lstrSiteURL, string.Empty, string.Empty, string.Empty, string.Empty, loobjSharePointSites.GetMaxRank(), true);
                    }

                    SiteName = lstrSiteName;
                    SiteURL = lstrSiteURL;
                    mblnCancel = false;
                    if (SubmitClicked != null)
                    {
                        SubmitClicked(this, new EventArgs());
                    }
                    this.Cursor = Cursors.Arrow;
                    this.Close();
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    EditSite.ErrorMessage("CREDENTIAL", txtSharePointURL.Text);
                    txtSharePointURL.Focus();
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                Helper.WriteToLogFile("AddNewSite.btnOk_Click() " + ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Triggered when TestConnection button is clicked; saves nothing
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnTestConn_Click(object sender, RoutedEventArgs e)
        {
            string lstrSiteName = string.Empty;
            try
            {
                this.Cursor = Cursors.Wait;
                bool lblnSite = ValidateSite(out lstrSiteName);
                this.Cursor = Cursors.Arrow;
                EditSite.ErrorMessage(lblnSite ? "TestConnection" : "CREDENTIAL", txtSharePointURL.Text);
                txtSharePointURL.Focus();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                Helper.WriteToLogFile("AddNewSite.btnTestConn_Click() " + ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Triggered when Cancel button is clicked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            mblnCancel = true;
            this.Close();
        }

        /// <summary>
        /// Only the credentials mode takes a user name and password; the other two clear them.
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void AuthenticationMode_Checked(object sender, RoutedEventArgs e)
        {
            bool lblnCustom = (bool)radCustomCredentials.IsChecked;
            if (!lblnCustom)
            {
                txtUserName.Text = string.Empty;
                txtPassword.Password = string.Empty;
            }
            txtUserName.IsEnabled = lblnCustom;
            txtPassword.IsEnabled = lblnCustom;
            SetButtons();
        }

        private void txtSharePointURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetButtons();
        }

        private void txtUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetButtons();
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// Keeps the one instance for the next showing: closing only hides it until its owner has
        /// set isClosed.
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">CancelEventArgs object</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!isClosed)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        #endregion
    }
}
