/*
 * Checks what GetUpdatesNew reports for a followed library and how its change token moves forward.
 * It also checks three search entry points that share one signature. The updates tests upload
 * files through the fixture, read the update rows, and in the token test pass back the token from
 * the first answer so that the second answer holds only later changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>The updates of a followed folder, and finding a file by name.</summary>
    public class UpdatesAndSearchTests : StandInFixture
    {
        [Fact]
        public void GetUpdatesNew_ReportsChangeAfterTokenAndMovesTokenOn()
        {
            // The favourite points at the site and names the library by its display name. Token is
            // left unset at first, so the first call reports every item.
            FavoriteUpdateTabData lobjFavorite = new FavoriteUpdateTabData
            {
                FavoriteName = "Team docs", FavoriteURL = Site, FolderName = "Docs", SiteURL = Site,
                SiteUserId = User, SitePassword = Password, SiteDomain = Domain, FollowProjDoc = true
            };
            Upload(Site + "/Docs", "old.txt", "old");
            DataTable ldtFirst = Connector.GetUpdatesNew(new List<FavoriteUpdateTabData> { lobjFavorite });
            // Each update row carries a LastUpdatedToken column. The first row's value is kept to
            // pass into the next call.
            string lstrToken = ldtFirst.Rows[0]["LastUpdatedToken"].ToString();

            Upload(Site + "/Docs", "new.txt", "new");
            // With the token set, only changes made after it should come back.
            lobjFavorite.Token = lstrToken;
            DataTable ldtNext = Connector.GetUpdatesNew(new List<FavoriteUpdateTabData> { lobjFavorite });

            // The returned FileRef values have the library segment in lower case, and the seeded
            // Reports folder appears next to the uploaded file.
            Assert.Equal(new[] { Site + "/docs/Reports", Site + "/docs/old.txt" }, ldtFirst.Rows.Cast<DataRow>().Select(r => r["ows_FileRef"]));
            DataRow lrow = ldtNext.Rows.Cast<DataRow>().Single();
            Assert.Equal(Site + "/docs/new.txt", lrow["ows_FileRef"]);
            // Editor holds the uploading user, and the Favorite column carries the favourite's
            // name.
            Assert.Equal(User, lrow["ows_Editor"]);
            Assert.Equal("Team docs", lrow["Favorite"]);
            Assert.NotEqual(lstrToken, lrow["LastUpdatedToken"]);
        }

        [Fact]
        public void GetUpdatesNew_OfLibraryWhoseInternalNameDiffers_GivesURLUnderDisplayName()
        {
            FavoriteUpdateTabData lobjFavorite = new FavoriteUpdateTabData
            {
                FavoriteName = "Shared", FavoriteURL = Site, FolderName = "Documents", SiteURL = Site,
                SiteUserId = User, SitePassword = Password, SiteDomain = Domain, FollowProjDoc = true
            };
            // Documents has the internal URL "Shared Documents", but the update's FileRef is built
            // under the lower-cased display name.
            Upload(Site + "/Documents", "a.txt", "a");

            DataTable ldt = Connector.GetUpdatesNew(new List<FavoriteUpdateTabData> { lobjFavorite });

            Assert.Equal(new[] { Site + "/documents/a.txt" }, ldt.Rows.Cast<DataRow>().Select(r => r["ows_FileRef"]));
        }

        /// <summary>
        /// Pairs each search method with a term. Search_new gets only part of the file name, and
        /// the other two get the whole name. All three take site, term, user, password and domain.
        /// </summary>
        public static TheoryData<string, Func<string, string, string, string, string, DataTable>> Searches()
        {
            return new TheoryData<string, Func<string, string, string, string, string, DataTable>>
            {
                { "budget", Connector.Search },
                { "budg", Connector.Search_new },
                { "budget", Connector.SP10Search },
            };
        }

        [Theory]
        [MemberData(nameof(Searches))]
        public void Search_FindsUploadedFileByName(string pstrTerm, Func<string, string, string, string, string, DataTable> pfnSearch)
        {
            // other.txt is a decoy, so exactly one Path is expected: the full URL of budget.txt in
            // the subfolder.
            Upload(Site + "/Docs/Reports", "budget.txt", "numbers");
            Upload(Site + "/Docs", "other.txt", "text");

            DataTable ldt = pfnSearch(Site, pstrTerm, User, Password, Domain);

            Assert.Equal(new[] { Site + "/Docs/Reports/budget.txt" }, ldt.Rows.Cast<DataRow>().Select(r => r["Path"]));
            // The side panel reads Author as the multi-valued property search returns.
            Assert.Equal(new[] { User }, (string[])ldt.Rows[0]["Author"]);
        }
    }
}
