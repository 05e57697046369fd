/*
 * Lets the user choose how the connector reaches the network: Windows settings, a direct
 * connection, or manually entered HTTP, SSL and SOCKS proxies with optional credentials. On load
 * the window reads the saved choice from DocumentConfiguration and fills the radio buttons and
 * text boxes. The radio-button handlers switch the manual fields on or off. The OK handler
 * validates the manual entries and writes one "ProxySetting" record back through
 * DocumentConfiguration.Add before closing. The no-proxy host list is built through a separate
 * NonProxyHostNames dialog, whose result is appended to or replaces a semicolon-separated text
 * box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Configures Connector Proxy Settings
    /// </summary>
    public partial class ProxySettings : Window
    {
        #region "Private Variables"
        /// <summary>
        /// Holds the settings returned by GetDocumentDetails on load; the load handler checks it
        /// for null before reading any property.
        /// </summary>
        Document lobjDocument = new Document();
        /// <summary>
        /// Filled from the credential boxes only when authentication is checked on OK; otherwise
        /// they are passed to Add as they stand, empty unless set by an earlier OK click in this
        /// window.
        /// </summary>
        string lstrUserName = string.Empty;
        string lstrPassword = string.Empty;
        public System.Net.WebProxy lobjWebProxy;
        /// <summary>
        /// Reads the saved record on load and writes the new one on OK; each of those handlers
        /// creates its own instance.
        /// </summary>
        DocumentConfiguration mobjDocCogfig;
        #endregion

        #region "Constructor"
        public ProxySettings()
        {
            InitializeComponent();
        }
        #endregion

        #region "Events"

        /// <summary>
        /// This is triggered while the Proxy Setting window is loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Window setting proxy
            rbtWindowSetting.IsChecked = true;
            // Windows setting is the default, and it stays selected when no record is saved, when
            // the saved name matches none of the three modes, or when reading throws.
            rbtDirectSetting.IsChecked = false;
            rbtManualSetting.IsChecked = false;
            //Disables Controls
            DisableControls();
            // Edit and Remove start disabled; txtNoProxyForHost_TextChanged turns them on once the
            // host box holds text, including when a saved manual setting fills it below.
            btnEdit.IsEnabled = false;
            btnRemove.IsEnabled = false;

            mobjDocCogfig = new DocumentConfiguration();

            try
            {
                //Retrives latest proxy settings details
                lobjDocument = mobjDocCogfig.GetDocumentDetails();
                //Displays configuration details in control
                if (lobjDocument != null && lobjDocument.CredentialConfiguration != string.Empty)
                {
                    // The saved mode is matched as an exact, case-sensitive string against the
                    // same three names that btnOk_Click writes.
                    if (lobjDocument.CredentialConfiguration == "WindowsSetting")
                    {
                        rbtWindowSetting.IsChecked = true;
                    }
                    else if (lobjDocument.CredentialConfiguration == "DirectSetting")
                    {
                        rbtDirectSetting.IsChecked = true;
                    }
                    else if (lobjDocument.CredentialConfiguration == "ManualSetting")
                    {
                        rbtManualSetting.IsChecked = true;

                        this.txtHTTPProxy.Text = lobjDocument.HTTPProxy;
                        // Ports are stored as numbers and shown as text, so a saved 0 for an
                        // unused SSL or SOCKS port appears as "0" rather than blank, and that "0"
                        // passes validation and is saved as 0 again on OK.
                        this.txtHTTPProxyPort.Text = lobjDocument.HTTPProxyPort.ToString();
                        this.txtSSLProxy.Text = lobjDocument.SSLProxy;
                        this.txtSSLProxyPort.Text = lobjDocument.SSLProxyPort.ToString();
                        this.txtSocksProxy.Text = lobjDocument.SocksProxy;
                        this.txtSocksProxyPort.Text = lobjDocument.SocksProxyPort.ToString();
                        this.txtNoProxyForHost.Text = lobjDocument.NoProxyHost;

                        // Credentials are shown only when the saved record has authentication
                        // enabled; otherwise the boxes keep the empty text DisableControls set
                        // above.
                        if (lobjDocument.EnableProxyAuth)
                        {
                            this.chkEnableProxyAuth.IsChecked = true;
                            this.txtUserName.Text = lobjDocument.UserName;
                            this.txtPassword.Password = lobjDocument.Password;
                        }
                    }
                }
             }
                catch (Exception ex)
                {
                    // A failed read is logged as recoverable and the window stays usable with the
                    // defaults chosen above.
                    Utility.Helper.WriteToLogFile("Porxysetting.cs.Window_Loaded() : " + ex.Message, LoggingLevel.Recoverable);
                }
            }

        /// <summary>
        /// Disables controls based on the option
        /// </summary>
        private void DisableControls()
        {
            // Authentication is turned off and the user name and password are wiped, so choosing
            // Windows or Direct mode discards any credentials typed earlier.
            this.chkEnableProxyAuth.IsChecked = false;

            this.chkUseProxyForSSL.IsEnabled = false;
            this.lblHttpProxy.IsEnabled = false;
            this.lblHttpProxyPort.IsEnabled = false;

            this.txtUserName.Text = string.Empty;
            this.txtPassword.Password = string.Empty;

            this.txtUserName.IsEnabled = false;
            this.txtPassword.IsEnabled = false;


            // The proxy host and port boxes are disabled but their text is left in place; the
            // no-proxy host box is neither disabled nor cleared here.
            this.txtHTTPProxy.IsEnabled = false;
            this.txtHTTPProxyPort.IsEnabled = false;
            this.txtSSLProxy.IsEnabled = false;
            this.txtSSLProxyPort.IsEnabled = false;
            this.txtSocksProxy.IsEnabled = false;
            this.txtSocksProxyPort.IsEnabled = false;
        }

        /// <summary>
        /// Triggers when Window setting option is selected
        /// </summary>
        private void rbtWindowSetting_Checked(object sender, RoutedEventArgs e)
        {
            //Disables Controls
            DisableControls();

            // Setting all three buttons explicitly leaves exactly one mode checked after this
            // handler.
            this.rbtWindowSetting.IsChecked = true;
            this.rbtDirectSetting.IsChecked = false;
            this.rbtManualSetting.IsChecked = false;
        }

        /// <summary>
        /// Triggers when Direct setting option is selected
        /// </summary>
        private void rbtDirectSetting_Checked(object sender, RoutedEventArgs e)
        {
            //Disables Controls
            DisableControls();

            this.rbtDirectSetting.IsChecked = true;
            this.rbtWindowSetting.IsChecked = false;
            this.rbtManualSetting.IsChecked = false;
        }

        /// <summary>
        /// Triggers when Manual setting option is selected
        /// </summary>
        private void rbtManualSetting_Checked(object sender, RoutedEventArgs e)
        {
            // Unlike the other two mode handlers, this one does not call DisableControls, so the
            // authentication checkbox and credential boxes keep their state; the credential boxes
            // are enabled only through chkEnableProxyAuth_Checked.
            this.rbtWindowSetting.IsChecked = false;
            this.rbtDirectSetting.IsChecked = false;


            this.chkUseProxyForSSL.IsEnabled = true;
            this.lblHttpProxy.IsEnabled = true;
            this.lblHttpProxyPort.IsEnabled = true;

            this.txtHTTPProxy.IsEnabled = true;
            this.txtHTTPProxyPort.IsEnabled = true;
            this.txtSSLProxy.IsEnabled = true;
            this.txtSSLProxyPort.IsEnabled = true;
            this.txtSocksProxy.IsEnabled = true;
            this.txtSocksProxyPort.IsEnabled = true;
            this.txtNoProxyForHost.IsEnabled = true;
        }

        /// <summary>
        /// Triggers when Ok button is clicked
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Only the checked radio button decides what is saved; if none is checked, nothing is
            // written and the window still closes.
            mobjDocCogfig = new DocumentConfiguration();

            try
            {
                // IsChecked is a nullable bool, and == true is false for both false and null, so
                // an unset button falls through to the next branch.
                if (this.rbtWindowSetting.IsChecked == true && this.rbtWindowSetting.IsChecked != null)
                {
                    // Non-manual modes save the mode name with empty hosts and zero ports, so a
                    // later load restores only the radio button.
                    mobjDocCogfig.Add("ProxySetting", false, false, false, false, false, 0, "WindowsSetting", string.Empty, 0, false, string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, string.Empty, string.Empty);
                }
                else if (this.rbtDirectSetting.IsChecked == true && this.rbtDirectSetting.IsChecked != null)
                {
                    mobjDocCogfig.Add("ProxySetting", false, false, false, false, false, 0, "DirectSetting", string.Empty, 0, false, string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, string.Empty, string.Empty);
                }
                else if (this.rbtManualSetting.IsChecked == true && this.rbtManualSetting.IsChecked != null)
                {
                    // HasNonDigit returns true when the text holds any non-digit, so true means
                    // an invalid port. It returns false for an empty string, hence the separate
                    // empty checks: "8080" passes, "80a" and "" are rejected.
                    if (HasNonDigit(txtHTTPProxyPort.Text) || this.txtHTTPProxy.Text == string.Empty || this.txtHTTPProxyPort.Text == string.Empty
                        || HasNonDigit(txtSSLProxyPort.Text) || HasNonDigit(txtSocksProxyPort.Text))
                    {
                        // After the message, return leaves the window open with the user's entries
                        // intact so they can be corrected.
                        ConnectorHelper.ShowMessage("Please enter valid proxy information.", "Proxy Error", "OK", "Exclamation");
                        return;
                    }
                    else
                    {
                        // Set true only when authentication is checked; in that case the typed
                        // user name and password are captured for saving.
                        bool lblnProxyActiveDirectory = false;

                        if (this.chkEnableProxyAuth.IsChecked == true && this.chkEnableProxyAuth.IsChecked != null)
                        {
                            lblnProxyActiveDirectory = true;
                            lstrUserName = this.txtUserName.Text;
                            // The password is read from the PasswordBox as a plain string and
                            // handed to Add with the other values.
                            lstrPassword=this.txtPassword.Password;
                        }

                        string lstrHTTPProxy = this.txtHTTPProxy.Text;
                        // Every port is checked above, and an empty SSL or SOCKS port is saved as
                        // 0. Convert.ToInt32 still throws on digits beyond Int32 range such as
                        // "99999999999"; the catch logs it and Close is not reached, so the
                        // window stays open.
                        int lintHTTPPort = Convert.ToInt32(this.txtHTTPProxyPort.Text);
                        // If chkUseProxyForSSL was checked, these boxes hold the HTTP host and
                        // port as they were copied at that moment.
                        string lstrSSLProxy = this.txtSSLProxy.Text;
                        int lintSSLPort = this.txtSSLProxyPort.Text == string.Empty ? 0 : Convert.ToInt32(this.txtSSLProxyPort.Text);
                        string lstrSOCKSProxy = this.txtSocksProxy.Text;
                        int lintSOCKSPort = this.txtSocksProxyPort.Text == string.Empty ? 0 : Convert.ToInt32(this.txtSocksProxyPort.Text);
                        // The host list is saved exactly as the box holds it, whether typed or
                        // joined with semicolons by btnAdd_Click or btnEdit_Click.
                        string lstrNonProxyForHost = this.txtNoProxyForHost.Text;

                        mobjDocCogfig.Add("ProxySetting", false, false, false, false, false, 0, "ManualSetting", lstrHTTPProxy, lintHTTPPort, lblnProxyActiveDirectory, lstrUserName, lstrPassword, lstrSSLProxy, lintSSLPort, lstrSOCKSProxy, lintSOCKSPort, lstrNonProxyForHost, string.Empty);
                    }
                }
                // Reached after a save without an exception, or when no mode is checked; an
                // exception thrown by Add skips this, and the window stays open.
                this.Close();
            }
            catch (Exception ex)
            {
                // Parsing and saving errors are only logged as recoverable; the user sees no
                // message.
                Helper.WriteToLogFile("Porxysetting.cs.btnOk_Click() : " + ex.Message, LoggingLevel.Recoverable);
            }
        }

        /// <summary>
        /// Checks whether input text holds any character that is not a digit
        /// </summary>
        private static bool HasNonDigit(string str)
        {
            // The pattern matches any single character outside ASCII 0-9, so "8080" gives false
            // while " 80" gives true because of the leading space.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^0-9]");
            return reg.IsMatch(str);
        }

        /// <summary>
        /// Triggers when Cancel button is clicked
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything to DocumentConfiguration.
            this.Close();
        }

       /// <summary>
        /// Triggers when check box to use credentails is checked
       /// </summary>
        private void chkEnableProxyAuth_Checked(object sender, RoutedEventArgs e)
        {
            // This only enables the boxes; btnOk_Click reads their contents only while this
            // checkbox is checked.
            this.txtUserName.IsEnabled = true;
            this.txtPassword.IsEnabled = true;
        }

        /// <summary>
        /// Triggers when check box to use credentails is unchecked
        /// </summary>
        private void chkEnableProxyAuth_Unchecked(object sender, RoutedEventArgs e)
        {
            // Disabling keeps the typed text, but btnOk_Click ignores it while this box is
            // unchecked.
            this.txtUserName.IsEnabled = false;
            this.txtPassword.IsEnabled = false;
        }

        /// <summary>
        /// Triggers when check box to use same proxy is checked
        /// </summary>
        private void chkUseProxyForSSL_Checked(object sender, RoutedEventArgs e)
        {
            // The copy is taken once, when the box is checked; later edits to the HTTP fields are
            // not mirrored into the SSL fields.
            this.txtSSLProxy.Text = this.txtHTTPProxy.Text;
            this.txtSSLProxyPort.Text = this.txtHTTPProxyPort.Text;
            this.txtSSLProxy.IsEnabled = false;
            this.txtSSLProxyPort.IsEnabled = false;
        }

        /// <summary>
        /// Triggers when check box to use same proxy is unchecked
        /// </summary>
        private void chkUseProxyForSSL_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking makes the SSL boxes editable again but leaves the copied values in them.
            this.txtSSLProxy.IsEnabled = true;
            this.txtSSLProxyPort.IsEnabled = true;
        }

        /// <summary>
        /// Triggers when Add button is clicked
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog is modal, so NoProxyForHost is read only after the dialog closes.
            NonProxyHostNames lobj = new NonProxyHostNames();
            lobj.ShowDialog();

            if (lobj.NoProxyForHost != null)
            {
                // Entries are joined with ';': an existing "a.local" plus a new "b.local" gives
                // "a.local;b.local", while an empty box takes the new entry alone with no leading
                // separator.
                if (this.txtNoProxyForHost.Text != string.Empty)
                {
                    this.txtNoProxyForHost.Text = this.txtNoProxyForHost.Text + ";" + lobj.NoProxyForHost;
                }
                else
                {
                    this.txtNoProxyForHost.Text = lobj.NoProxyForHost;
                }
            }
        }

        /// <summary>
        /// Triggers when text is added or changed in Host text box
        /// </summary>
        private void txtNoProxyForHost_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Edit and Remove are enabled when text appears but not disabled when it is cleared;
            // btnRemove_Click disables them itself.
            if (this.txtNoProxyForHost.Text != string.Empty)
            {
                btnEdit.IsEnabled = true;
                btnRemove.IsEnabled = true;
            }
        }

        /// <summary>
        /// Hands the whole semicolon-separated list to NonProxyHostNames in Edit mode and replaces
        /// the box with the result unless the dialog reports Cancel or returns null.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            NonProxyHostNames objNonProxy = new NonProxyHostNames();

            objNonProxy.ButtonStatus = "Edit";
            objNonProxy.NoProxyForHost = txtNoProxyForHost.Text;
            objNonProxy.ShowDialog();

            if (objNonProxy.NoProxyForHost != null && objNonProxy.ButtonStatus != "Cancel")
            {
                this.txtNoProxyForHost.Text = string.Empty;
                this.txtNoProxyForHost.Text = objNonProxy.NoProxyForHost;
            }
        }

        /// <summary>
        /// Clears the whole list rather than a single host, then disables Edit and Remove because
        /// the TextChanged handler does not.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            this.txtNoProxyForHost.Text = string.Empty;
            btnRemove.IsEnabled = false;
            btnEdit.IsEnabled = false;
        }
        #endregion
    }
}
