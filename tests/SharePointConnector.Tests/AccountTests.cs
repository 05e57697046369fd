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

            Assert.True(Connector.ValidateSite(Site + "/Docs/Forms/AllItems.aspx", User, Password, Domain, out lstrURL, out lstrTitle));

            Assert.Equal("Team Site", lstrTitle);
            Assert.Equal(Site, lstrURL);
        }

        [Fact]
        public void ValidateSite_WithWrongPassword_GivesUnauthorizedText()
        {
            string lstrURL, lstrTitle;

            Assert.False(Connector.ValidateSite(Site, User, "wrong", Domain, out lstrURL, out lstrTitle));

            Assert.Equal("The request failed with HTTP status 401: Unauthorized", lstrURL);
            Assert.Equal(string.Empty, lstrTitle);
        }

        [Fact]
        public void GetSiteURL_GivesWebOfPage()
        {
            Assert.Equal(Server.BaseURL + "/team/sub", Connector.GetSiteURL(Site + "/sub/Pages/Home.aspx", User, Password, Domain));
        }
    }
}
