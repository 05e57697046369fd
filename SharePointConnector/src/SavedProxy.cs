namespace SharePointConnector
{
    #region Using Directives...
    using System;
    using System.Linq;
    using System.Net;
    using Utility;
    #endregion Using Directives...

    /// <summary>
    /// The proxy chosen in the proxy settings ("ProxySetting" in the document configuration), for
    /// the web-service clients and ExtendedWebClient.
    /// </summary>
    public class SavedProxy : IWebProxy
    {
        /// <summary>
        /// The proxy's address; null goes direct.
        /// </summary>
        private Uri mobjAddress;

        /// <summary>
        /// The hosts reached without the proxy.
        /// </summary>
        private string[] marrNoProxyHosts = new string[0];

        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Gets the saved proxy: null for the Windows setting (the system's proxy stays), none for
        /// the direct setting, and for the manual one its host and port, passing by the hosts in
        /// NoProxyHost (";"-joined) and signing in to the proxy when EnableProxyAuth is set.
        /// </summary>
        public static IWebProxy Get()
        {
            Document lobjDocument = new DocumentConfiguration().GetDocumentDetails();
            string lstrSetting = lobjDocument == null ? string.Empty : lobjDocument.CredentialConfiguration;
            if (lstrSetting == "DirectSetting")
            {
                return new SavedProxy();
            }
            if (lstrSetting != "ManualSetting")
            {
                return null;
            }
            SavedProxy lobjProxy = new SavedProxy();
            lobjProxy.mobjAddress = new UriBuilder(Uri.UriSchemeHttp, lobjDocument.HTTPProxy, lobjDocument.HTTPProxyPort).Uri;
            lobjProxy.marrNoProxyHosts = (lobjDocument.NoProxyHost ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(h => h.Trim()).ToArray();
            if (lobjDocument.EnableProxyAuth)
            {
                lobjProxy.Credentials = new NetworkCredential(lobjDocument.UserName, lobjDocument.Password);
            }
            return lobjProxy;
        }

        public Uri GetProxy(Uri destination)
        {
            return IsBypassed(destination) ? destination : mobjAddress;
        }

        public bool IsBypassed(Uri host)
        {
            return mobjAddress == null || marrNoProxyHosts.Any(h => h.Equals(host.Host, StringComparison.OrdinalIgnoreCase) || h.Equals(host.Authority, StringComparison.OrdinalIgnoreCase));
        }
    }
}
