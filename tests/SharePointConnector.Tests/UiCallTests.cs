using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>
    /// The calls the side panel makes to delete files, edit their properties, list the user's
    /// check-outs, follow folders and look for a newer client; each also meets a harmless mistake.
    /// </summary>
    public class UiCallTests : StandInFixture
    {
        /// <summary>
        /// Gets a file's list item ID from the ows_ID column of the first row GetFileProperties
        /// returns, and ignores the list name that comes back. It gives null when the connector
        /// returns no table, which is how the delete test sees that a file is gone.
        /// </summary>
        private string Id(string pstrFileURL)
        {
            string lstrList;
            DataTable ldt = Connector.GetFileProperties(Site, pstrFileURL, User, Password, Domain, out lstrList);
            return ldt == null ? null : ldt.Rows[0]["ows_ID"].ToString();
        }

        [Fact]
        public void DeleteFile_RemovesFile_AndRefusesFileAlreadyGone()
        {
            // DeleteFile takes both the file URL and its item ID. The ID is read once, before the
            // first delete, so the second call fails because the file is missing and not because
            // the ID is.
            string lstrFile = Site + "/Docs/old.txt", lstrError;
            Upload(Site + "/Docs", "old.txt", "old");
            string lstrId = Id(lstrFile);

            Assert.True(Connector.DeleteFile(Site, lstrFile, lstrId, User, Password, Domain, out lstrError));
            Assert.Null(Id(lstrFile));

            // Repeating the delete with the same ID must return false and put the server's "does
            // not exist" text in the error.
            Assert.False(Connector.DeleteFile(Site, lstrFile, lstrId, User, Password, Domain, out lstrError));
            Assert.Contains("does not exist", lstrError);
        }

        [Fact]
        public void GetFields_GivesVisibleFieldsAndSettings_AndEmptyValidationWhereNone()
        {
            bool lblnApproval, lblnMajorOnly, lblnMinor;
            string lstrTemplate, lstrFormula, lstrMessage;

            // The Approvals list is seeded with versioning and moderation but no minor versions,
            // plus one Choice field and a validation formula and message. The expected fields come
            // back in this order: FileLeafRef, Title, then the list's own Status field.
            DataTable ldt = Connector.GetFields(Site, Site + "/Approvals", User, Password, Domain, out lblnApproval, out lblnMajorOnly, out lblnMinor, out lstrTemplate, out lstrFormula, out lstrMessage);

            Assert.Equal(new[] { "FileLeafRef", "Title", "Status" }, ldt.Rows.Cast<DataRow>().Select(r => r["InternalName"]));
            Assert.True(lblnApproval && lblnMajorOnly && !lblnMinor);
            Assert.Equal("=[Status]<>\"\"", lstrFormula);
            Assert.Equal("Choose a status", lstrMessage);

            // A folder URL is accepted and gives the settings of its library. Docs is seeded with
            // minor versions and no moderation or validation. Because the two strings are joined
            // before the check, it passes whether the formula and message are empty or null.
            Connector.GetFields(Site, Site + "/Docs/Reports", User, Password, Domain, out lblnApproval, out lblnMajorOnly, out lblnMinor, out lstrTemplate, out lstrFormula, out lstrMessage);
            Assert.True(!lblnApproval && !lblnMajorOnly && lblnMinor);
            Assert.Equal(string.Empty, lstrFormula + lstrMessage);
        }

        [Fact]
        public void UpdateFile_SavesEditableProperties_AndLeavesReadOnlyOnes()
        {
            string lstrFile = Site + "/Approvals/form.txt", lstrError, lstrList;
            Upload(Site + "/Approvals", "form.txt", "form");
            // The grid has the three columns the property grid hands over. A row whose ReadOnly
            // column is "TRUE" is expected to be skipped when saving.
            DataTable ldtGrid = new DataTable();
            ldtGrid.Columns.Add("SPActualName");
            ldtGrid.Columns.Add("Value");
            ldtGrid.Columns.Add("ReadOnly");
            ldtGrid.Rows.Add("Status", "Final", "FALSE");
            ldtGrid.Rows.Add("FileLeafRef", "renamed.txt", "TRUE");

            // On success the error comes back as an empty string, not null.
            Connector.UpdateFile(Site, lstrFile, Id(lstrFile), ldtGrid, User, Password, Domain, out lstrError);

            Assert.Equal(string.Empty, lstrError);
            DataRow lrow = Connector.GetFileProperties(Site, lstrFile, User, Password, Domain, out lstrList).Rows[0];
            Assert.Equal("Final", lrow["ows_Status"]);
            // The file keeps its name, so the read-only FileLeafRef row was not applied as a
            // rename.
            Assert.Equal("form.txt", lrow["ows_LinkFilename"]);
        }

        [Fact]
        public void MyCheckedOutFiles_ListsUsersCheckOutsBelowFolder_AndNoneWhereNothingIsOut()
        {
            string lstrMessage;
            // free.txt stays checked in. b.txt sits in a subfolder, which shows that the check-out
            // listing looks below the folder it is given.
            Upload(Site + "/Docs", "a.txt", "a");
            Upload(Site + "/Docs", "free.txt", "free");
            Upload(Site + "/Docs/Reports", "b.txt", "b");
            Connector.CheckOutFile(Site, User, Password, Domain, Site + "/Docs/a.txt", string.Empty, out lstrMessage);
            Connector.CheckOutFile(Site, User, Password, Domain, Site + "/Docs/Reports/b.txt", string.Empty, out lstrMessage);

            // The result is a DataView with a URL column. The order of its rows is not fixed, so
            // the URLs are sorted before they are compared.
            DataView ldv = Connector.MyCheckedOutFiles(Site, Site + "/Docs", User, Password, Domain);

            Assert.Equal(new[] { Site + "/Docs/a.txt", Site + "/Docs/Reports/b.txt" }, ldv.Cast<DataRowView>().Select(r => r["URL"]).OrderBy(u => u));
            // Nothing is checked out in Approvals, so the view comes back with no rows.
            Assert.Equal(0, Connector.MyCheckedOutFiles(Site, Site + "/Approvals", User, Password, Domain).Count);
            // The side panel shows the listing's rows in a copy of this view's columns, and reads the
            // check-out titles ("id;#name") of the listing's rows before a check-in or discard.
            DataTable ldtListing = Connector.GetListItems(Site, Site + "/Docs", User, Password, Domain);
            // Every column of the plain listing except "Internal URL" must also exist in the
            // view's table, because the side panel copies the view's columns to show the listing's
            // rows.
            Assert.Empty(ldtListing.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Except(new[] { "Internal URL" }).Where(c => !ldv.Table.Columns.Contains(c)));
            // Folder rows are skipped using the " " column. Both check-out titles have the form
            // "id;#name", so the text after '#' is the user name for a checked-out file and empty
            // for a free one. That gives "a.txt:user:user" and "free.txt::".
            Assert.Equal(new[] { "a.txt:" + User + ":" + User, "free.txt::" }, ldtListing.Rows.Cast<DataRow>().Where(r => r[" "].ToString() != "Folder")
                .Select(r => r["Title"] + ":" + r["ows_CheckedOutTitle"].ToString().Split('#')[1] + ":" + r["ows_LinkCheckedOutTitle"].ToString().Split('#')[1]).OrderBy(t => t));
        }

        [Fact]
        public void AddOrRemoveFavoriteFolderToServer_DecidesWhatUpdatesReport_AndPlainSiteNeedsNoCall()
        {
            // The portal web is seeded with its own address attribute, unlike the team site. The
            // test validates it and lists its library before following a folder there.
            string lstrPortal = Server.BaseURL + "/portal", lstrURL, lstrTitle;
            Assert.True(Connector.ValidateSite(lstrPortal, User, Password, Domain, out lstrURL, out lstrTitle));
            Connector.GetListItems(lstrPortal, lstrPortal + "/Docs", User, Password, Domain);
            Site lobjPortal = new Site { URL = lstrPortal, UserID = User, Password = Password, Domain = Domain };
            List<string> lstFolder = new List<string> { lstrPortal + "/Docs/Reports" };
            FavoriteUpdateTabData lobjFavorite = new FavoriteUpdateTabData
            {
                FavoriteName = "Reports", FavoriteURL = lstrPortal + "/Docs", FolderName = "Reports", SiteURL = lstrPortal,
                SiteUserId = User, SitePassword = Password, SiteDomain = Domain, FollowProjDoc = true
            };

            // Passing true follows the folder on the server. After that, an upload into Reports is
            // reported as an update, and an upload into the library root is not, because the
            // favourite names only the Reports folder.
            Assert.True(Connector.AddOrRemoveFavoriteFolderToServer(true, lobjPortal, lstFolder));
            Upload(lstrPortal + "/Docs/Reports", "seen.txt", "seen");
            Upload(lstrPortal + "/Docs", "elsewhere.txt", "elsewhere");
            DataTable ldtFollowed = Connector.GetUpdatesNew(new List<FavoriteUpdateTabData> { lobjFavorite });
            // Passing false unfollows the folder, so a later upload into Reports produces no
            // update rows.
            Assert.True(Connector.AddOrRemoveFavoriteFolderToServer(false, lobjPortal, lstFolder));
            Upload(lstrPortal + "/Docs/Reports", "unseen.txt", "unseen");
            DataTable ldtUnfollowed = Connector.GetUpdatesNew(new List<FavoriteUpdateTabData> { lobjFavorite });

            Assert.Equal(new[] { lstrPortal + "/Docs/Reports/seen.txt" }, ldtFollowed.Rows.Cast<DataRow>().Select(r => r["ows_FileRef"]));
            Assert.Equal(0, ldtUnfollowed.Rows.Count);
            // The team site has no portal address attribute, and following a library there still
            // returns true.
            Assert.True(Connector.AddOrRemoveFavoriteFolderToServer(true, new Site { URL = Site, UserID = User, Password = Password, Domain = Domain }, new List<string> { Site + "/Docs" }));
        }

        /// <summary>
        /// Only items whose title is the client's name count, so the "Other" item's higher version
        /// is ignored. "2.0" is older than 2.1.0, so the newest item's version, release note,
        /// download URL and revision come back. A version string with the client name in front that
        /// equals 2.1.0 gives null.
        /// </summary>
        [Theory]
        [InlineData("2.0", new[] { "2.1.0", "Faster sync", "http://example.invalid/setup.exe", "7" })]
        [InlineData("FenroDor 2.1.0", null)]
        public void CheckForClientUpdates_OffersOnlyNewerRelease(string pstrVersion, string[] parrExpected)
        {
            Site lobjSite = new Site { URL = Site, UserID = User, Password = Password, Domain = Domain };

            Assert.Equal(parrExpected, Connector.checkForClientUpdates(lobjSite, "FenroDor", pstrVersion));
        }
    }
}
