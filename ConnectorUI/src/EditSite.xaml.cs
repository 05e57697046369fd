/*
 * Lets the user change the URL and authentication mode of one saved SharePoint site. The opener
 * sets SiteName and SiteURL and subscribes to SubmitClicked. On load the stored site is fetched by
 * SiteURL, its rank is kept, and one of three modes (custom credentials, browser sign-in, Windows
 * credentials) is preselected from the stored values. Test Connection and OK both check the typed
 * URL through Connector.ValidateSite for the chosen mode, with browser mode first running a
 * BrowserAuthentication dialog. Only OK then saves through SharePointSites.EditSite, raises
 * SubmitClicked and closes, while change, check and Enter-key handlers keep the two buttons in
 * step with the filled fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;
using SharePointConnector;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for EditSite.xaml
    /// </summary>
    public partial class EditSite : Window
    {
        public EditSite()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Raised after a successful save and before the window closes. btnOk_Click does nothing at
        /// all while no handler is attached, so the opener has to subscribe before the user can
        /// save.
        /// </summary>
        public event EventHandler SubmitClicked;

        /// <summary>
        /// Set by the opener and shown read-only on load. OK replaces it with the name ValidateSite
        /// reports, and that value is what gets saved.
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// SiteURL Property
        /// </summary>
        public string SiteURL { get; set; }

        /// <summary>
        /// Rank of the stored site, read on load and handed back unchanged to every EditSite call,
        /// so an edit keeps the rank as stored. It stays 0 if loading fails before it is read.
        /// </summary>
        private int lintSiteRank = 0;
     
        /// <summary>
        /// Triggered when EditSite window is loaded
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            Site loobjSite = new Site();
            
            try
            {
                // The stored record is looked up by the URL the window was opened with, not by the
                // text box, which the user may later change.
                SharePointSites loobjSPSite = new SharePointSites();
                loobjSite = loobjSPSite.GetSite(SiteURL);
                this.lblTitleReadonly.Content = SiteName;

                // Both buttons start disabled, but filling the URL box and checking a radio button
                // below run this class's change handlers, which can enable them again. For
                // example, a non-empty stored URL re-enables both through
                // txtSharePointURL_TextChanged.
                btnOk.IsEnabled = false;
                btnTestConn.IsEnabled = false;

                txtSharePointURL.Text = SiteURL;

                lintSiteRank = loobjSite.Rank;

                // A stored name and password that are both non-empty select custom credentials.
                // Otherwise a non-empty authentication key selects browser sign-in, and anything
                // else selects Windows credentials. A null field compares unequal to string.Empty,
                // so it counts as filled here.
                if (loobjSite.Name != string.Empty && loobjSite.Password != string.Empty)
                {
                    this.radCustomCredentials.IsChecked = true;
                    this.txtUserName.Text = loobjSite.UserID;
                    this.txtPassword.Password = loobjSite.Password;
                }
                else if (loobjSite.AuthenticationKey != string.Empty)
                {
                    // Browser and Windows modes send an empty user name and password to
                    // ValidateSite and EditSite, so the credential boxes are locked.
                    this.BrowserAuthenticationButton.IsChecked = true;
                    this.txtUserName.IsEnabled = false;
                    this.txtPassword.IsEnabled = false;
                }
                else
                {
                    this.radWindowCredentials.IsChecked = true;
                    this.txtUserName.IsEnabled = false;
                    this.txtPassword.IsEnabled = false;
                }

                txtSharePointURL.Focus();
            }
            catch (Exception ex)
            {
                // Load failures are only logged, and the window stays open with whatever fields
                // were filled before the exception.
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Triggered when Ok button is clicked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string lstrSiteName = string.Empty;
            string lstrAuthentication = string.Empty;
            string lstrMySiteUrl = string.Empty;
            string lstrError = string.Empty;
            SharePointSites loobjSharePointSites;

            try
            {
                if (SubmitClicked != null)
                {
                    
                    bool blnSites = false;
                    loobjSharePointSites = new SharePointSites();


                    // Browser mode first shows the sign-in dialog for the typed URL modally. If it
                    // reports no success, the method shows an error, resets the cursor and returns
                    // without validating or saving.
                    if ((bool)BrowserAuthenticationButton.IsChecked)
                    {
                        BrowserAuthentication loobjBrowserAuthentication = new BrowserAuthentication(txtSharePointURL.Text);
                        loobjBrowserAuthentication.ShowDialog();
                        blnSites = loobjBrowserAuthentication.isSuccess;
                        if (!blnSites)
                            {
                                ConnectorHelper.ShowMessage("Unable to connect to site " + txtSharePointURL.Text + ".", "Test Connection", "OK", "Error");
                                this.Cursor = Cursors.Arrow;
                                return;
                            }

                        loobjSharePointSites.EditSite(SiteURL, txtSharePointURL.Text, SiteName, string.Empty, string.Empty, string.Empty, "BrowserAuthentication", lintSiteRank, pblnStatus: true);
                    }

                    // Validation uses the typed URL and the selected mode. Browser and Windows
                    // modes pass empty credentials with a mode string, while custom mode passes
                    // the typed user name and password with a null mode. lstrSiteName receives the
                    // site name the check reports.
                    if ((bool)BrowserAuthenticationButton.IsChecked)
                    {
                        blnSites = Connector.ValidateSite(this.txtSharePointURL.Text, string.Empty, string.Empty, string.Empty, out lstrError, out lstrSiteName, "BrowserAuthentication");
                    }
                    else if ((bool)this.radWindowCredentials.IsChecked)
                    {
                        blnSites = Connector.ValidateSite(this.txtSharePointURL.Text, string.Empty, string.Empty, string.Empty, out lstrError, out lstrSiteName, "WindowsCredentials");
                    }
                    else
                    {
                        blnSites = Connector.ValidateSite(this.txtSharePointURL.Text, this.txtUserName.Text, this.txtPassword.Password, string.Empty, out lstrError, out lstrSiteName, null);
                    }

                        SiteName = lstrSiteName;
                        if (txtSharePointURL.Text != string.Empty)
                        {
                            // In custom-credential mode, an empty user name, or an empty password
                            // while the URL box accepts focus, forces the result to failure and
                            // disables both buttons before anything is saved.
                            if ((bool)this.radCustomCredentials.IsChecked)
                            {
                                if (txtUserName.Text == string.Empty || txtPassword.Password == string.Empty && txtSharePointURL.Focus())
                                {
                                    btnTestConn.IsEnabled = false;
                                    btnOk.IsEnabled = false;
                                    blnSites = false;
                                }
                            }
                        }

                   
                    this.Cursor = Cursors.Wait;

                    //if the site is valid then save the site
                    if (blnSites)
                    {
                        // Each save passes the URL the window was opened with, then the typed URL,
                        // the validated name and the kept rank. Only custom mode passes the typed
                        // user name and password, and only browser mode passes the
                        // "BrowserAuthentication" string.
                        if ((bool)BrowserAuthenticationButton.IsChecked)
                        {
                            loobjSharePointSites.EditSite(SiteURL, txtSharePointURL.Text, SiteName, string.Empty, string.Empty, string.Empty, "BrowserAuthentication", lintSiteRank, pblnStatus: true);
                        }
                        else
                        {
                            if ((bool)this.radWindowCredentials.IsChecked)
                                loobjSharePointSites.EditSite(SiteURL, txtSharePointURL.Text, SiteName, string.Empty, string.Empty, string.Empty, string.Empty, lintSiteRank, pblnStatus: true);
                            else
                                loobjSharePointSites.EditSite(SiteURL, txtSharePointURL.Text, SiteName, this.txtUserName.Text, this.txtPassword.Password, string.Empty, string.Empty, lintSiteRank, pblnStatus: true);

                        }
                        //Invoke site updated
                        SubmitClicked(this, new EventArgs());
                        // Handlers of SubmitClicked run before the window closes, and the success
                        // message is shown only after it has closed.
                        this.Close();

                        ConnectorHelper.ShowMessage("Site information edited successfully.", "Edit Complete", "OK", "GreenCheckMark");
                    }
                    else
                    {
                        // On failure nothing is saved, and the window stays open with focus back
                        // on the URL for correction.
                        ConnectorHelper.ShowMessage("Unable to connect to the site. ", "Unable to Connect", "OK", "Error");
                        txtSharePointURL.Focus();
                    }

                    this.Cursor = Cursors.Arrow;

                }
            }
            catch (Exception ex)
            {
                // Errors, including any from EditSite or a SubmitClicked handler, are only logged
                // and nothing is shown to the user.
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Triggered when Cancel button is clicked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving and without raising SubmitClicked.
            this.Close();
        }

        /// <summary>
        /// Triggered when TestConnection button is clicked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void btnTestConn_Click(object sender, RoutedEventArgs e)
        {
            string lstrSiteName = string.Empty;
            string lstrError = string.Empty;
            try
            {
                // Runs the same browser sign-in and ValidateSite checks as OK, but never saves and
                // never changes SiteName.
                this.Cursor = Cursors.Wait;
                bool blnSites = false;
                if ((bool)BrowserAuthenticationButton.IsChecked)
                {
                    BrowserAuthentication loobjBrowserAuthentication = new BrowserAuthentication(txtSharePointURL.Text);
                    loobjBrowserAuthentication.ShowDialog();
                    blnSites = loobjBrowserAuthentication.isSuccess;
                    if (!blnSites)
                        {
                            ConnectorHelper.ShowMessage("Unable to connect to site " + txtSharePointURL.Text + ".", "Test Connection", "OK", "Error");
                            this.Cursor = Cursors.Arrow;
                            return;
                        }
                }
                if ((bool)this.BrowserAuthenticationButton.IsChecked)
                {
                    blnSites = Connector.ValidateSite(txtSharePointURL.Text, string.Empty, string.Empty, string.Empty, out lstrError, out lstrSiteName, "BrowserAuthentication");
                }
                else if ((bool)this.radWindowCredentials.IsChecked)
                {
                    blnSites = Connector.ValidateSite(txtSharePointURL.Text, string.Empty, string.Empty, string.Empty, out lstrError, out lstrSiteName, "WindowsCredentials");
                }
                else
                {
                    blnSites = Connector.ValidateSite(txtSharePointURL.Text, this.txtUserName.Text, this.txtPassword.Password, string.Empty, out lstrError, out lstrSiteName, null);
                }
                // Either outcome enables all three buttons, so after a failed test the user can
                // still press OK, which validates again on its own.
                if (blnSites)
                {
                    txtSharePointURL.Focus();
                    // The "TestConnection" key shows the success message.
                    ErrorMessage("TestConnection", txtSharePointURL.Text);
                    this.btnOk.IsEnabled = true;
                    this.btnCancel.IsEnabled = true;
                    this.btnTestConn.IsEnabled = true;

                }
                else
                {
                    // "CREDENTIAL" shows a checklist naming the typed URL.
                    ErrorMessage("CREDENTIAL", txtSharePointURL.Text);
                    txtSharePointURL.Focus();
                    this.btnCancel.IsEnabled = true;
                    this.btnTestConn.IsEnabled = true;
                    this.btnOk.IsEnabled = true;
                }

                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Show Message Box as per 'Symbol'
        /// </summary>
        /// <param name="pstrMessageAsPerAction">Receives value from 'Symbol' on each MessageBox</param>
        /// <param name="pstrSiteURL">The site URL the CREDENTIAL message names</param>
        internal static void ErrorMessage(string pstrMessageAsPerAction, string pstrSiteURL)
        {
            // Keys are compared exactly and case-sensitively, and an unknown key shows nothing.
            // This window passes only "TestConnection" and "CREDENTIAL"; AddNewSite also uses it.
            try
            {
                // The checks are separate ifs, but the keys all differ, so one call shows at most
                // one message.
                if (pstrMessageAsPerAction == "MissingSiteURL")
                {
                    ConnectorHelper.ShowMessage("Please enter a valid site URL.", "Missing Site URL", "OK", "Exclamation");
                }

                if (pstrMessageAsPerAction == "TestConnection")
                {
                    ConnectorHelper.ShowMessage("The test connection was successful.", "Test Connection", "OK", "GreenCheckMark");
                }

                if (pstrMessageAsPerAction == "DuplicateSite")
                {
                    ConnectorHelper.ShowMessage("This site already exists.", "Duplicate Site", "OK", "Error");
                }

                if (pstrMessageAsPerAction == "InvalidSiteURL")
                {
                    ConnectorHelper.ShowMessage("Please enter a valid site URL.", "Invalid Site URL", "OK", "Error");
                }

                if (pstrMessageAsPerAction == "CREDENTIAL")
                {
                    ConnectorHelper.ShowMessage(String.Format("Unable to connect to site '{0}'. ", pstrSiteURL) + "\nPlease check:\n  a. The URL for the site is correct. \n  b. The appropriate authentication method is chosen. \n  c. Your username and password are correct (and Caps Lock is off).", "Unable to Connect", "OK", "Error");
                }

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddNewSite.ErrorMessage" + ex.Message, LoggingLevel.ExceptionLog);
            }
        }

        /// <summary>
        /// Looks only at the URL, so typing a URL enables OK even in custom mode with empty
        /// credentials. OK itself then turns an empty user name into a failure.
        /// </summary>
        private void txtSharePointURL_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtSharePointURL.Text != string.Empty)
            {
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
            }
            else
            {
                btnTestConn.IsEnabled = false;
                btnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// Triggered when Radio button is checked
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void radWindowCredentials_Checked(object sender, RoutedEventArgs e)
        {
            // Windows mode needs no typed credentials, so the boxes are locked. When a URL is
            // present, any typed user name and password are cleared, meaning a switch back to
            // custom mode needs them typed again, and both buttons are enabled.
            this.txtUserName.IsEnabled = false;
            this.txtPassword.IsEnabled = false;
          
            if (txtSharePointURL.Text != string.Empty)
            {
               
                this.txtUserName.IsEnabled = false;
                this.txtPassword.IsEnabled = false;
                this.txtUserName.Text = string.Empty;
                this.txtPassword.Password = string.Empty;
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
                txtSharePointURL.Focus();
            }
            else if (this.txtSharePointURL.Text != string.Empty && Keyboard.IsKeyDown(Key.Return))
            {
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
                btnOk_Click(sender, e);
            }
            
           
        }

        /// <summary>
        /// Unlocks the credential boxes. Both buttons stay disabled until the user name and
        /// password are both filled; otherwise focus moves to the password box.
        /// </summary>
        private void radCustomCredentials_Checked(object sender, RoutedEventArgs e)
        {
            this.txtUserName.IsEnabled = true;
            this.txtPassword.IsEnabled = true;
            if (this.txtUserName.Text == string.Empty || this.txtPassword.Password == string.Empty)
            {
                btnTestConn.IsEnabled = false;
                btnOk.IsEnabled = false;
            }
            else if (this.txtUserName.Text != string.Empty || this.txtPassword.Password != string.Empty)
            {
                this.txtUserName.IsEnabled = true;
                this.txtPassword.IsEnabled = true;
                txtPassword.Focus();
            }
        }

        /// <summary>
        /// Enter in the URL box runs the full OK path, validation and save included, once the URL
        /// is non-empty. The key event arguments are passed on as RoutedEventArgs, which they
        /// derive from.
        /// </summary>
        private void txtSharePointURL_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSharePointURL.Text != string.Empty)
            {
                if (e.Key == Key.Return)
                {
                    btnTestConn.IsEnabled = true;
                    btnOk.IsEnabled = true;
                    btnOk_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Enter in the password box saves the same way, but only when both the URL and the
        /// password are filled.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSharePointURL.Text != string.Empty && txtPassword.Password != string.Empty)
            {
                if (e.Key == Key.Return)
                {
                    btnTestConn.IsEnabled = true;
                    btnOk.IsEnabled = true;
                    btnOk_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Password changed
        /// </summary>
        /// <param name="sender">Password Control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Ignores the user name. This handler and txtUserName_TextChanged each set both
            // buttons from their own field plus the URL, so whichever ran last decides. For
            // example, with URL and password filled and the user name then cleared, both buttons
            // end up disabled.
            if (txtPassword.Password != string.Empty && txtSharePointURL.Text != string.Empty)
            {
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
            }
            else
            {
                btnTestConn.IsEnabled = false;
                btnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// Enter in the user-name box requires a URL and a user name, not a password.
        /// </summary>
        private void txtUserName_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSharePointURL.Text != string.Empty && txtUserName.Text != string.Empty)
            {
                if (e.Key == Key.Return)
                {
                    btnTestConn.IsEnabled = true;
                    btnOk.IsEnabled = true;
                    btnOk_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Same rule as the password handler, applied to the user name.
        /// </summary>
        private void txtUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtUserName.Text != string.Empty && txtSharePointURL.Text != string.Empty)
            {
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
            }
            else
            {
                btnTestConn.IsEnabled = false;
                btnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same locking and clearing as Windows mode, applied to browser sign-in.
        /// </summary>
        private void BrowserAuthenticationButton_Checked(object sender, RoutedEventArgs e)
        {
            this.txtUserName.IsEnabled = false;
            this.txtPassword.IsEnabled = false;
            if (txtSharePointURL.Text != string.Empty)
            {
                this.txtUserName.IsEnabled = false;
                this.txtPassword.IsEnabled = false;
                this.txtUserName.Text = string.Empty;
                this.txtPassword.Password = string.Empty;
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
                txtSharePointURL.Focus();
            }
            else if (this.txtSharePointURL.Text != string.Empty && Keyboard.IsKeyDown(Key.Return))
            {
                btnTestConn.IsEnabled = true;
                btnOk.IsEnabled = true;
                btnOk_Click(sender, e);
            }


        }
    }
   }
