namespace SharePointConnector
{
    #region Using Directives...
    using System;
    using System.Net;
    using System.Text;
    using System.Web.Services.Protocols;
    using System.Windows.Forms;
    using Utility;
    #endregion Using Directives...

    /// <summary>
    /// The connector's shared state, its web-service clients and its error reporting.
    /// </summary>
    public partial class Connector
    {
        #region Variables

        /// <summary>
        /// The cached service replies, keyed by site or item URL.
        /// </summary>
        public static LocalCacheConfig localCache = new LocalCacheConfig();

        /// <summary>
        /// Refreshes stale cache entries in the background.
        /// </summary>
        public static BackgroundManager backgroundManager = new BackgroundManager();

        /// <summary>
        /// The internal (URL) name of the library last named in mstrDocLibName.
        /// </summary>
        static string mstrInternalDocLibName = string.Empty;

        /// <summary>
        /// The display name of the library whose internal name is held in mstrInternalDocLibName.
        /// </summary>
        static string mstrDocLibName = string.Empty;

        /// <summary>
        /// The change token shared by the favourites that have a lookup URL.
        /// </summary>
        static string allUpdatesToken = string.Empty;

        /// <summary>
        /// Set by the UI when the updates are to be read afresh; cleared after a pass.
        /// </summary>
        public static bool firstTimeLaunch = true;

        /// <summary>
        /// Set once the user has clicked OK on a server error, so that the same failure is not
        /// shown again; a failed GetSiteURL clears it.
        /// </summary>
        public static bool mblnIsOkClick = false;

        /// <summary>
        /// The folder last chosen in the save dialog, as "type~!site name~!URL~!site URL".
        /// </summary>
        public static string mstrLastFoldetPath;

        #endregion

        #region Service Clients

        /// <summary>
        /// Gets the Lists web service client of a site.
        /// </summary>
        /// <param name="pstrSiteURL">The PSTR site URL.</param>
        /// <param name="pstrLogin">The PSTR login.</param>
        /// <param name="pstrPassword">The PSTR password.</param>
        /// <param name="pstrDomain">The PSTR domain.</param>
        /// <returns></returns>
        private static WSLists.Lists GetListsServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSLists.Lists lservice = new WSLists.Lists();
            SetServiceClient(lservice, pstrSiteURL, "Lists.asmx", Constants.LIST_TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the Webs web service client of a site.
        /// </summary>
        /// <param name="pstrSiteURL">The PSTR site URL.</param>
        /// <param name="pstrLogin">The PSTR login.</param>
        /// <param name="pstrPassword">The PSTR password.</param>
        /// <param name="pstrDomain">The PSTR domain.</param>
        /// <param name="authorizationKey">The sign-in mode of a site not yet saved, or null; with no login the browser's cookie goes along whenever it is held, whatever the mode.</param>
        /// <returns></returns>
        private static WSWebs.Webs GetWebsServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain, string authorizationKey)
        {
            WSWebs.Webs lservice = new WSWebs.Webs();
            SetServiceClient(lservice, pstrSiteURL, "Webs.asmx", Constants.TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the Versions web service client of a site.
        /// </summary>
        private static WSVersions.Versions GetVersionsServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSVersions.Versions lservice = new WSVersions.Versions();
            SetServiceClient(lservice, pstrSiteURL, "Versions.asmx", Constants.TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the Views web service client of a site.
        /// </summary>
        private static WSViews.Views GetViewServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSViews.Views lservice = new WSViews.Views();
            SetServiceClient(lservice, pstrSiteURL, "Views.asmx", Constants.TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the Copy web service client of a site.
        /// </summary>
        private static WSCopy.Copy GetCopyServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSCopy.Copy lservice = new WSCopy.Copy();
            SetServiceClient(lservice, pstrSiteURL, "Copy.asmx", Constants.COPY_TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the search web service client of a site (search.asmx).
        /// </summary>
        private static WSSearch.QueryService GetSearchServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSSearch.QueryService lservice = new WSSearch.QueryService();
            SetServiceClient(lservice, pstrSiteURL, "search.asmx", Constants.TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Gets the older search web service client of a site (spsearch.asmx).
        /// </summary>
        private static WSSP10Search.QueryService GetSP10SearchServiceClient(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            WSSP10Search.QueryService lservice = new WSSP10Search.QueryService();
            SetServiceClient(lservice, pstrSiteURL, "spsearch.asmx", Constants.TIME_OUT, pstrLogin, pstrPassword, pstrDomain);
            return lservice;
        }

        /// <summary>
        /// Points a client at the site's _vti_bin service, through the saved proxy, and signs it in:
        /// a login gives network credentials; otherwise the Windows credentials, with the browser's
        /// FedAuth cookie whenever the browser holds one for the URL, so that a site signing in
        /// through the browser is reached the same way before and after it is saved.
        /// </summary>
        private static void SetServiceClient(SoapHttpClientProtocol pobjService, string pstrSiteURL, string pstrServiceName, int pintTimeOut, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            pobjService.Url = pstrSiteURL.TrimEnd('/') + "/_vti_bin/" + pstrServiceName;
            pobjService.Timeout = pintTimeOut;
            IWebProxy lobjProxy = SavedProxy.Get();
            if (lobjProxy != null)
            {
                pobjService.Proxy = lobjProxy;
            }

            if (!string.IsNullOrEmpty(pstrLogin))
            {
                pobjService.Credentials = new NetworkCredential(pstrLogin, pstrPassword, pstrDomain);
            }
            else
            {
                pobjService.Credentials = CredentialCache.DefaultCredentials;
                CookieContainer lobjCookies = ExtractCookieContainerFromUrl(pstrSiteURL, Constants.FedAuthCookie);
                if (lobjCookies != null)
                {
                    pobjService.CookieContainer = lobjCookies;
                }
            }
        }

        /// <summary>
        /// Reads a cookie the signed-in browser holds for a URL, HttpOnly ones included.
        /// </summary>
        /// <param name="url">The URL the cookie belongs to.</param>
        /// <param name="cookieName">The cookie name, e.g. "FedAuth".</param>
        /// <returns>A container holding the cookie, or null when there is no such cookie.</returns>
        public static CookieContainer ExtractCookieContainerFromUrl(string url, string cookieName)
        {
            CookieContainer lobjCookieContainer = null;
            try
            {
                int lintSize = 0;
                // The first call only reports the size the cookie text needs.
                if (InternetGetCookieEx(url, cookieName, null, ref lintSize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) && lintSize > 0)
                {
                    StringBuilder lstrCookieData = new StringBuilder(lintSize);
                    if (InternetGetCookieEx(url, cookieName, lstrCookieData, ref lintSize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) && lstrCookieData.Length > 0)
                    {
                        lobjCookieContainer = new CookieContainer();
                        // The browser hands back "name=value; name2=value2"; SetCookies takes them comma separated.
                        lobjCookieContainer.SetCookies(new Uri(url), lstrCookieData.ToString().Replace(';', ','));
                    }
                }
            }
            catch (Exception ex)
            {
                lobjCookieContainer = null;
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return lobjCookieContainer;
        }

        #endregion

        #region Server Errors

        /// <summary>
        /// Gets the message to show for a failed server call: SharePoint's own text for its SOAP
        /// faults, one text for every refused sign-in, and the first line only of messages that
        /// carry the server's whole HTML page.
        /// </summary>
        /// <param name="pobjException">The exception of the failed call.</param>
        /// <returns></returns>
        public static string GetErrorMessage(Exception pobjException)
        {
            string lstrErrorMessage = string.Empty;
            try
            {
                lstrErrorMessage = pobjException.Message;

                if (pobjException is SoapException && lstrErrorMessage.Contains(Constants.SHAREPOINT_SOAPSERVER_EXCEPTION))
                {
                    // SharePoint names only its exception type in the message; its errorstring is in the fault detail.
                    SoapException lobjSoapException = (SoapException)pobjException;
                    if (lobjSoapException.Detail != null && lobjSoapException.Detail.InnerText.Trim() != string.Empty)
                    {
                        lstrErrorMessage = lobjSoapException.Detail.InnerText.Trim();
                    }
                }
                else if (lstrErrorMessage.Contains(Constants.UNAUTHORIZED) || lstrErrorMessage.Contains(Constants.ACCESS_DENIED))
                {
                    lstrErrorMessage = Constants.UNAUTHORIZED;
                }
                else if (lstrErrorMessage.Contains(Constants.PAGE_NOT_FOUND) || lstrErrorMessage.Contains(Constants.REMOTENAMECOULDNOTRESOLVED)
                    || lstrErrorMessage.Contains(Constants.CLIENT_FOUND_RESPONSE_CONTENT_TYPE) || lstrErrorMessage.Contains(Constants.REQUEST_FAILED))
                {
                    // These messages go on with the page the server sent instead of a SOAP reply.
                    lstrErrorMessage = lstrErrorMessage.Split(new char[] { '\r', '\n' })[0].Trim();
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
            return lstrErrorMessage;
        }

        /// <summary>
        /// Shows a server error to the user, once until a failed GetSiteURL clears mblnIsOkClick.
        /// </summary>
        /// <param name="pstrErrorMessage">The message to show.</param>
        public static void DisplayServerError(string pstrErrorMessage)
        {
            try
            {
                Helper.WriteToLogFile(pstrErrorMessage, LoggingLevel.Error);
                if (!mblnIsOkClick)
                {
                    MessageBox.Show(pstrErrorMessage, Constants.ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mblnIsOkClick = true;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Shows the message of a failed server call to the user.
        /// </summary>
        /// <param name="pobjException">The exception of the failed call.</param>
        public static void DisplayServerError(Exception pobjException)
        {
            DisplayServerError(GetErrorMessage(pobjException));
        }

        #endregion
    }
}
