using System;
using System.Net;
using Utility;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>Adding an account: the site is checked and its title and address read.</summary>
    public class AccountTests : StandInFixture
    {
        [Fact]
        public void ValidateSite_GivesTitleAndResolvedURL()
        {
            string lstrURL, lstrTitle;

            // A page deep inside a library still validates, and the out URL is the web itself
            // rather than the page.
            Assert.True(Connector.ValidateSite(Site + "/Docs/Forms/AllItems.aspx", User, Password, Domain, out lstrURL, out lstrTitle));

            Assert.Equal("Team Site", lstrTitle);
            Assert.Equal(Site, lstrURL);
        }

        [Fact]
        public void ValidateSite_WithWrongPassword_GivesUnauthorizedText()
        {
            string lstrURL, lstrTitle;

            Assert.False(Connector.ValidateSite(Site, User, "wrong", Domain, out lstrURL, out lstrTitle));

            // On failure the URL out parameter carries the error text instead of an address, and
            // the title is empty.
            Assert.Equal("The request failed with HTTP status 401: Unauthorized", lstrURL);
            Assert.Equal(string.Empty, lstrTitle);
        }

        [Fact]
        public void ValidateSite_GoesThroughSavedManualProxy_SaveForNoProxyHosts()
        {
            string lstrURL, lstrTitle;
            int lintDeadPort = FreePort();
            try
            {
                SaveProxy("ManualSetting", lintDeadPort, string.Empty);
                // False here shows the request was really routed through the proxy port, where
                // nothing answers.
                Assert.False(Connector.ValidateSite(Site, User, Password, Domain, out lstrURL, out lstrTitle));

                // The site's host is the second entry of the semicolon-separated list, so the
                // bypass must match any entry, not only the first.
                SaveProxy("ManualSetting", lintDeadPort, "other.invalid;" + new Uri(Site).Host);
                Assert.True(Connector.ValidateSite(Site, User, Password, Domain, out lstrURL, out lstrTitle));
            }
            finally
            {
                SaveProxy("WindowsSetting", 0, string.Empty);
            }
        }

        /// <summary>Saves the proxy choice as the proxy settings window does, with the proxy on this machine.</summary>
        private static void SaveProxy(string pstrSetting, int pintPort, string pstrNoProxyHost)
        {
            // Only the setting name, the loopback address, the port and the no-proxy list vary;
            // the other positional values stay fixed. Add must report true for the test to go on.
            Assert.True(new DocumentConfiguration().Add("ProxySetting", false, false, false, false, false, 0, pstrSetting, IPAddress.Loopback.ToString(), pintPort, false,
                string.Empty, string.Empty, string.Empty, 0, string.Empty, 0, pstrNoProxyHost, string.Empty));
        }

        [Fact]
        public void GetSiteURL_GivesWebOfPage()
        {
            // The page lies in the sub site, so the result is the sub web's URL, built on the
            // server's base URL.
            Assert.Equal(Server.BaseURL + "/team/sub", Connector.GetSiteURL(Site + "/sub/Pages/Home.aspx", User, Password, Domain));
        }
    }
}
