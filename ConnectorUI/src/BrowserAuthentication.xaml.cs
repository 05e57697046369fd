using System;
using System.Windows;
using System.Windows.Navigation;
using SharePointConnector;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for BrowserAuthentication.xaml. Signs in to a site in a browser so that
    /// the session cookies the connector sends are stored for the site's URL.
    /// </summary>
    public partial class BrowserAuthentication : Window
    {
        /// <summary>
        /// Site to sign in to
        /// </summary>
        private string mstrSiteURL = string.Empty;

        /// <summary>
        /// True once a sign-in cookie exists for the site; read after ShowDialog returns.
        /// </summary>
        public bool isSuccess = false;

        public BrowserAuthentication(string pstrSiteURL)
        {
            InitializeComponent();
            mstrSiteURL = pstrSiteURL;
        }

        /// <summary>
        /// Opens the site in the browser
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                wbSignIn.Navigate(new Uri(mstrSiteURL));
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("BrowserAuthentication.Window_Loaded() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// After each page the browser reaches, checks for the session cookies MainFrame looks for
        /// and closes the window once one is there.
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">NavigationEventArgs object</param>
        private void wbSignIn_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                if (Connector.ExtractCookieContainerFromUrl(mstrSiteURL, "WSS_KeepSessionAuthenticated") != null
                    || Connector.ExtractCookieContainerFromUrl(mstrSiteURL, "FedAuth") != null)
                {
                    isSuccess = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("BrowserAuthentication.wbSignIn_Navigated() " + ex.Message, LoggingLevel.Error);
            }
        }
    }
}
