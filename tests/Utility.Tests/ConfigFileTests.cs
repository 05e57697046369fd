/*
 * Tests the configuration classes against real files in the folder that ConfigFolder empties
 * before each test. Most tests write through one instance and read back through a new one, so the
 * values checked come from disk. They also check that passwords, lookup accounts and the cache are
 * not stored as plain text, how missing and damaged files are read, and that name and URL checks
 * ignore case.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Utility.Tests
{
    public class ConfigFileTests : ConfigFolder
    {
        private const string TeamURL = "http://host/sites/team";

        [Fact]
        public void SitesAreKeptInTheSitesConfigFileWithPasswordsEncrypted()
        {
            SharePointSites loSites = new SharePointSites();
            // The second site exists only so that Remove can be seen taking it out again.
            Assert.True(loSites.AddSite("Team", TeamURL, "alice", "s3cret", "DOM", "", 1, true));
            Assert.True(loSites.AddSite("Other", "http://host/sites/other", "bob", "pw", "DOM", "", 2, false));
            // EditSite finds the site by its old URL and moves it to TeamURL + "2" with a new name
            // and password.
            Assert.True(loSites.EditSite(TeamURL, TeamURL + "2", "Team 2", "alice", "n3wpass", "DOM", "", 1, true));
            Assert.True(loSites.Remove(new List<string> { "http://host/sites/other" }));

            string lstrFile = File.ReadAllText(Helper.GetSitesConfigFile());
            Assert.DoesNotContain("n3wpass", lstrFile);
            // The new URL starts with the old one, so this check also shows that the site URL is
            // not stored as plain text.
            Assert.DoesNotContain(TeamURL, lstrFile);

            // A new instance reads the file back and gets the password decrypted.
            Site loSite = Assert.Single(new SharePointSites().SiteDetails());
            Assert.Equal(("Team 2", TeamURL + "2", "alice", "n3wpass", "DOM"), (loSite.Name, loSite.URL, loSite.UserID, loSite.Password, loSite.Domain));
        }

        [Fact]
        public void RemovingSitesTakesTheirOwnFavoritesOnly()
        {
            string[] lstrURLs = { TeamURL, "http://host/sites/other", TeamURL + "2" };
            foreach (string lstrURL in lstrURLs)
            {
                Assert.True(new SharePointSites().AddSite(lstrURL, lstrURL, "", "", "", "", 1, true));
            }
            SiteFavorites loFavorites = new SiteFavorites();
            foreach ((string lstrName, string lstrURL) in new[] { ("C", lstrURLs[2]), ("A", lstrURLs[1]), ("B", lstrURLs[1]) })
            {
                Assert.True(loFavorites.Add(lstrName, "", lstrURL, "", "", lstrName, lstrURL + "/" + lstrName, "", 0, false, false, "", ""));
            }

            // Favorite C belongs to TeamURL + "2", which starts with TeamURL. It survives
            // RemoveSites, so favourites are matched by their whole site URL, and the order they
            // were added in is kept.
            Assert.True(new SharePointSites().RemoveSites(new List<string> { TeamURL }));
            Assert.Equal(new[] { "C", "A", "B" }, new SiteFavorites().Favarites.Cast<Favorite>().Select(f => f.FavoriteName));
            // Removing the other two sites with Remove also drops their favourites, which leaves
            // both files empty.
            Assert.True(new SharePointSites().Remove(new List<string> { lstrURLs[1], lstrURLs[2] }));
            Assert.Empty(new SharePointSites().Sites);
            Assert.Empty(new SiteFavorites().Favarites);
        }

        [Fact]
        public void FavoritesAreAddedEditedRenamedRankedAndDeleted()
        {
            SiteFavorites loFavorites = new SiteFavorites();
            Assert.True(loFavorites.Add("Docs", "Team", TeamURL, "", "", "Documents", TeamURL + "/Documents", "", 0, false, false, "", "Team > Documents"));
            Assert.True(loFavorites.Add("Reports", "Team", TeamURL, "", "", "Reports", TeamURL + "/Reports", "", 0, false, true, "", "Team > Reports"));
            // Edit finds the favourite by its old name and renames it, setting the folder, rank
            // and recursive flag.
            Assert.True(loFavorites.Edit("Docs", "Contracts", "Team", TeamURL, "", "", "Documents", TeamURL + "/Documents", "2024", 1, true, false, string.Empty));
            // The rename fails because "reports" matches the existing Reports when case is
            // ignored.
            Assert.False(loFavorites.Edit("Contracts", "reports", "Team", TeamURL, "", "", "Documents", TeamURL + "/Documents", "2024", 1, true, false, string.Empty));
            // Ranks follow each name's position in the list, so Reports becomes 1 and Contracts 2.
            // Favourites are read back in their stored order, not sorted by rank.
            Assert.True(loFavorites.EditFavoriteRank(new List<string> { "Reports", "Contracts" }));

            SiteFavorites loRead = new SiteFavorites();
            Assert.Equal(new[] { ("Contracts", 2, "2024", true), ("Reports", 1, "", false) },
                loRead.Favarites.Cast<Favorite>().Select(f => (f.FavoriteName, f.Rank, f.Folder, f.Recursive)));

            // Delete also finds the favourite by name ignoring case.
            Assert.True(loRead.Delete("reports"));
            Favorite loLeft = Assert.Single(new SiteFavorites().Favarites.Cast<Favorite>());
            Assert.Equal(("Contracts", TeamURL + "/Documents"), (loLeft.FavoriteName, loLeft.Library.URL));
        }

        [Fact]
        public void OptionsAreKeptInTheDocumentConfigFile()
        {
            // With no configuration file yet, there are no document details and the result is
            // null.
            Assert.Null(new DocumentConfiguration().GetDocumentDetails());
            Assert.True(new DocumentConfiguration().Add("ProxySetting", false, false, false, false, false, 0, "ManualSetting", "proxy.local", 8080, true,
                "puser", "ppass", "", 0, "", 0, "localhost", ""));
            Assert.True(new DocumentConfiguration().Add("DocumentPublishing", true, true, false, true, true, 30, "WindowsSetting", "", 0, false, "", "", "", 0, "", 0, "", ""));
            // This overload takes only three flags. The read-back below shows it sets the prompt,
            // new-version and replace-as-link options.
            Assert.True(new DocumentConfiguration().Add(true, true, false));

            Assert.DoesNotContain("ppass", File.ReadAllText(Helper.GetDocumentPublishingConfigFile()));

            // The publishing form changes only its own settings; the proxy settings stay.
            Document loDocument = new DocumentConfiguration().GetDocumentDetails();
            // A single Document holds values from both the proxy row and the publishing row.
            Assert.Equal((true, true, "ManualSetting", "proxy.local", 8080, "puser", "ppass", "localhost"),
                (loDocument.MissingRequiredProperty, loDocument.LibraryValidationRules, loDocument.CredentialConfiguration, loDocument.HTTPProxy,
                 loDocument.HTTPProxyPort, loDocument.UserName, loDocument.Password, loDocument.NoProxyHost));
            Assert.Equal((true, true, false, 0), (loDocument.PromptSaveAttachment, loDocument.AddAsNewVersion, loDocument.ReplaceAttachmentAsLink, loDocument.UpdatesView));
        }

        [Fact]
        public void LookUpAccountsAreSavedEncryptedAndLoadedIntoTheDictionary()
        {
            // As the connector does when a site answers with its FenroDor address
            Serializer loSerializer = new Serializer();
            // Reading a missing lookup file gives a configuration with no accounts.
            LookUpDictConfig loConfig = loSerializer.ReadLookUpDictConfig(Helper.GetLookUpDictConfigFile());
            Assert.DoesNotContain(TeamURL, loConfig.accounts.account);
            loConfig.accounts.Add(new Account { NorvevikURL = "https://fd.example/app/team", AbsoluteURL = TeamURL });
            Assert.True(loSerializer.SaveLookUpDictConfig(loConfig, Helper.GetLookUpDictConfigFile()));

            // The lookup host does not appear in the saved file, so the accounts are encrypted.
            Assert.DoesNotContain("fd.example", File.ReadAllText(Helper.GetLookUpDictConfigFile()));
            LookUpDictConfig loRead = loSerializer.ReadLookUpDictConfig(Helper.GetLookUpDictConfigFile());
            Assert.Contains(TeamURL, loRead.accounts.account);
            Assert.Contains("https://fd.example/app/team", loRead.accounts.account);

            // Loading fills the static lookup dictionary from the file, after which the site URL
            // maps to its stored address.
            LookUpDictConfig.LoadLookUpDictConfig();
            Assert.Equal("https://fd.example/app/team", URLLookUpDictionary.GetNorvevikURL(TeamURL));
        }

        [Fact]
        public void TheLocalCacheIsEncryptedAsAWholeAndReadBack()
        {
            XmlDocument loXml = new XmlDocument();
            loXml.LoadXml("<Lists><List Title='Documents' /></Lists>");
            LocalCacheConfig loCache = new LocalCacheConfig();
            loCache.entries[TeamURL] = new CacheEntry { AbsoluteURL = TeamURL, GetDocLibrariesXMLEntry = loXml.DocumentElement, docLibState = EntryState.READ_SUCCESS };

            Serializer loSerializer = new Serializer();
            Assert.True(loSerializer.SaveLocalCacheConfig(loCache, Helper.GetLocalCacheConfigFile()));
            string lstrFile = File.ReadAllText(Helper.GetLocalCacheConfigFile());
            // Not even a '<' is left, so the whole XML document is encrypted, not just some of its
            // values.
            Assert.DoesNotContain("<", lstrFile);
            Assert.DoesNotContain("Documents", lstrFile);

            CacheEntry loEntry = loSerializer.ReadLocalCacheConfig(Helper.GetLocalCacheConfigFile()).entries[TeamURL];
            // An entry saved as READ_SUCCESS reads back as Complete.
            Assert.Equal(EntryState.Complete, loEntry.docLibState);
            // descendant-or-self finds the List element whether the stored entry is that element
            // or contains it.
            Assert.Equal("Documents", loEntry.GetDocLibrariesXMLEntry.SelectSingleNode("descendant-or-self::List").Attributes["Title"].Value);
        }

        [Fact]
        public void AMissingFileGivesANewEmptyConfigAndADamagedOneIsReported()
        {
            // ConfigFolder deleted the data folder, so this file does not exist and every reader
            // returns a new, empty configuration.
            string lstrFile = Path.Combine(Helper.GetFenroDorDataPath(), "Config.xml");
            Serializer loSerializer = new Serializer();
            Assert.Empty(loSerializer.ReadSitesConfig(lstrFile).Sites);
            Assert.Empty(loSerializer.ReadFavoritesConfig(lstrFile).Favorites);
            Assert.Empty(loSerializer.ReadDocumentsConfig(lstrFile).Documents);
            Assert.Empty(loSerializer.ReadLookUpDictConfig(lstrFile).accounts);
            Assert.Empty(loSerializer.ReadLocalCacheConfig(lstrFile).entries);

            File.WriteAllText(lstrFile, "damaged");
            // With a damaged file, the sites and cache readers return null, while the lookup
            // reader still returns an empty configuration.
            Assert.Null(loSerializer.ReadSitesConfig(lstrFile));
            Assert.Null(loSerializer.ReadLocalCacheConfig(lstrFile));
            Assert.Empty(loSerializer.ReadLookUpDictConfig(lstrFile).accounts);
        }

        [Fact]
        public void ExistsChecksIgnoreCase()
        {
            Assert.True(new SharePointSites().AddSite("Team", TeamURL, "alice", "pw", "", "", 1, true));
            SharePointSites loSites = new SharePointSites();
            // IsExists matches the URL ignoring case whatever the user name. Another URL is not
            // found even with the same user.
            Assert.True(loSites.IsExists("HTTP://Host/Sites/Team", "bob"));
            Assert.False(loSites.IsExists(TeamURL + "2", "alice"));

            SiteFavorites loFavorites = new SiteFavorites();
            Assert.True(loFavorites.Add("Docs", "Team", TeamURL, "", "", "Documents", TeamURL + "/Documents", "", 0, false, false, "", ""));
            Assert.True(loFavorites.Exists("DOCS"));
            // The name check ignores case, so a second favourite named "docs" is refused.
            Assert.False(loFavorites.Add("docs", "Team", TeamURL, "", "", "Reports", TeamURL + "/Reports", "", 0, false, false, "", ""));
            // With the "DocLib" kind, the library URL is compared ignoring case. With the "Site"
            // kind, the favourite's own site URL does not match.
            Assert.True(loFavorites.Exists("DocLib", TeamURL.ToUpper() + "/DOCUMENTS"));
            Assert.False(loFavorites.Exists("Site", TeamURL));
        }

        [Fact]
        public void TheShippedVersionFileGivesTheInstalledVersion()
        {
            // The version file ships with the build, so a new configuration has a non-empty
            // installed version.
            Assert.NotEqual(string.Empty, new MOCVersionConfiguration().moMocVersionConfigOldData.MOCVersion.VersionNumber);
        }

        /// <summary>
        /// A URL under a configured site, or the site URL with "~SITE" appended, gives the site's
        /// URL. A URL under no configured site comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData(TeamURL + "/Shared Documents/Report.docx", TeamURL)]
        [InlineData(TeamURL + "~SITE", TeamURL)]
        [InlineData("http://elsewhere/sites/x/a.docx", "http://elsewhere/sites/x/a.docx")]
        public void TheBaseURLIsTheConfiguredSiteTheURLLiesUnder(string pstrURL, string pstrBaseURL)
        {
            Assert.True(new SharePointSites().AddSite("Team", TeamURL, "alice", "pw", "", "", 1, true));
            Assert.Equal(pstrBaseURL, Helper.GetBaseURL(pstrURL));
        }
    }
}
