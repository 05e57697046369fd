/*
 * Exercises the connector's file operations against a site set up by the base fixture. Each test
 * uploads content, calls Connector methods in a fixed order, and checks the outcome through list
 * rows, file property rows and the raw file body. Download reads content over HTTP apart from the
 * connector. Properties narrows GetFileProperties to its first row. Several tests depend on call
 * order: check-out before check-in or discard, restore before delete, and listing before the
 * alternate-URL property lookup.
 */
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>Working with files: upload, check-out and check-in, versions, approval, properties and views.</summary>
    public class FileTests : StandInFixture
    {
        /// <summary>
        /// Fetches the file body as a string with WebClient, using only the fixture's User and
        /// Password, so each content check is independent of the connector's own reads.
        /// </summary>
        private string Download(string pstrURL)
        {
            return new WebClient { Credentials = new NetworkCredential(User, Password) }.DownloadString(pstrURL);
        }

        /// <summary>
        /// Returns row 0 of the property table and discards the list name from the out parameter;
        /// an empty table makes the row indexer throw.
        /// </summary>
        private DataRow Properties(string pstrFileURL)
        {
            string lstrList;
            return Connector.GetFileProperties(Site, pstrFileURL, User, Password, Domain, out lstrList).Rows[0];
        }

        [Fact]
        public void UploadFile_ThenListingShowsFileWithItsFields()
        {
            Upload(Site + "/Docs", "notes.txt", "hello");

            // Single fails the test if the filter matches no row or more than one.
            DataRow lrow = Connector.GetListItems(Site, Site + "/Docs", User, Password, Domain).Select("Title = 'notes.txt'").Single();
            Assert.Equal("txt", lrow["ows_DocIcon"]);
            // The size field holds a '#'-separated value whose second part is the byte count, here
            // 5 for "hello".
            Assert.Equal("5", lrow["File_Size"].ToString().Split('#')[1]);
            // The editor is a lookup value, an id then the user name joined by ";#".
            Assert.Equal("1;#" + User, lrow["ows_Editor"]);
            // A first upload with no check-in yields minor version 0.1.
            Assert.Equal("0.1", lrow["ows__UIVersionString"]);
            Assert.Equal("hello", Download(Site + "/Docs/notes.txt"));
        }

        [Fact]
        public void SPUploadFile_CopiesIntoFolder()
        {
            string lstrURL;

            Assert.True(Connector.SPUploadFile(Site, LocalFile("copy.txt", "copied"), Site + "/Docs/Reports", User, Password, Domain, out lstrURL));

            // The returned URL is the target folder plus the source file name.
            Assert.Equal(Site + "/Docs/Reports/copy.txt", lstrURL);
            // The Reports folder lists exactly one item after the copy.
            Assert.Equal(new[] { "copy.txt" }, Connector.GetListItems(Site, Site + "/Docs/Reports", User, Password, Domain).Rows.Cast<DataRow>().Select(r => r["Title"]));
            Assert.Equal("copied", Download(lstrURL));
        }

        [Fact]
        public void CheckOutAndCheckIn_MakeMinorThenMajorVersionWithComment()
        {
            string lstrFile = Site + "/Docs/draft.txt", lstrMessage;
            Upload(Site + "/Docs", "draft.txt", "one");

            Assert.True(Connector.CheckOutFile(Site, User, Password, Domain, lstrFile, string.Empty, out lstrMessage));
            // The checked-out id after '#' is "1", the same id that appears in the editor lookup.
            Assert.Equal("1", Properties(lstrFile)["ows_CheckedOutUserId"].ToString().Split('#')[1]);
            // A "Minor" check-in moves 0.1 to 0.2, and the later "Major" one moves it to 1.0.
            Assert.True(Connector.CheckInFile(Site, User, Password, Domain, lstrFile, "second draft", "Minor", out lstrMessage));
            Assert.Equal("0.2", Properties(lstrFile)["ows__UIVersionString"]);
            Assert.True(Connector.CheckOutFile(Site, User, Password, Domain, lstrFile, string.Empty, out lstrMessage));
            Assert.True(Connector.CheckInFile(Site, User, Password, Domain, lstrFile, "published", "Major", out lstrMessage));

            DataRow lrow = Properties(lstrFile);
            Assert.Equal("1.0", lrow["ows__UIVersionString"]);
            // Once checked in, the part after '#' is empty, so no user holds the file.
            Assert.Equal(string.Empty, lrow["ows_CheckedOutUserId"].ToString().Split('#')[1]);
            // Row 0 is the newest version, so its comment is the one from the last check-in.
            Assert.Equal("published", Connector.GetVersions(Site, lstrFile, User, Password, Domain).Rows[0]["comments"]);
        }

        [Fact]
        public void DiscardheckOutFile_PutsBackContentAndReleasesFile()
        {
            string lstrFile = Site + "/Docs/draft.txt", lstrMessage;
            Upload(Site + "/Docs", "draft.txt", "kept");
            Assert.True(Connector.CheckOutFile(Site, User, Password, Domain, lstrFile, string.Empty, out lstrMessage));
            // This second upload goes into the checked-out copy, and discarding the check-out
            // drops it, so the body reads "kept" again.
            Upload(Site + "/Docs", "draft.txt", "dropped");

            Assert.True(Connector.DiscardheckOutFile(Site, User, Password, Domain, lstrFile, out lstrMessage));

            Assert.Equal("kept", Download(lstrFile));
            Assert.Equal(string.Empty, Properties(lstrFile)["ows_CheckedOutUserId"].ToString().Split('#')[1]);
        }

        [Fact]
        public void Versions_ListRestoreDeleteAndDeleteAll()
        {
            string lstrFile = Site + "/Docs/plan.txt";
            Upload(Site + "/Docs", "plan.txt", "first");
            Upload(Site + "/Docs", "plan.txt", "second");

            DataTable ldt = Connector.GetVersions(Site, lstrFile, User, Password, Domain);
            // Versions come newest first, and the current one is marked with '@'. Two uploads give
            // @0.2 then 0.1.
            Assert.Equal(new[] { "@0.2", "0.1" }, ldt.Rows.Cast<DataRow>().Select(r => r["version"]));
            // The url of an older version serves that version's content.
            Assert.Equal("first", Download(ldt.Rows[1]["url"].ToString()));

            // A restore adds a new current version with the old content. That is why, after 0.2 is
            // deleted, the list reads @0.3 and 0.1.
            Assert.True(Connector.RestoreVersion(Site, lstrFile, "0.1", User, Password, Domain));
            Assert.Equal("first", Download(lstrFile));
            Assert.True(Connector.DeleteVersion(Site, lstrFile, "0.2", User, Password, Domain));
            Assert.Equal(new[] { "@0.3", "0.1" }, Connector.GetVersions(Site, lstrFile, User, Password, Domain).Rows.Cast<DataRow>().Select(r => r["version"]));

            Assert.True(Connector.DeleteAllVersions(Site, lstrFile, User, Password, Domain));
            // Deleting all versions may show up late, so this polls up to 100 times, 100 ms apart
            // (about 10 s), until only the current version remains.
            for (int i = 0; i < 100 && Connector.GetVersions(Site, lstrFile, User, Password, Domain).Rows.Count > 1; i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "@0.3" }, Connector.GetVersions(Site, lstrFile, User, Password, Domain).Rows.Cast<DataRow>().Select(r => r["version"]));
        }

        [Theory]
        [InlineData("Approved", "0")]
        [InlineData("Rejected", "1")]
        public void ApproveOrReject_SetsApprovalStatusAndComment(string pstrDecision, string pstrStatus)
        {
            string lstrFile = Site + "/Approvals/contract.txt";
            Upload(Site + "/Approvals", "contract.txt", "terms");
            // Before any decision, an upload to Approvals reads moderation status "2".
            Assert.Equal("2", Properties(lstrFile)["ows__ModerationStatus"]);

            // The comment holds angle brackets so the check below shows it is stored and returned
            // unchanged.
            Assert.True(Connector.ApproveOrReject(Site, lstrFile, pstrDecision, "checked <ok>", User, Password, Domain));

            DataRow lrow = Properties(lstrFile);
            Assert.Equal(pstrStatus, lrow["ows__ModerationStatus"]);
            Assert.Equal("checked <ok>", lrow["ows__ModerationComments"]);
        }

        [Fact]
        public void Properties_ContentTypesAndTheirFields()
        {
            string lstrFile = Site + "/Approvals/form.txt", lstrList;
            Upload(Site + "/Approvals", "form.txt", "form");

            DataTable ldtFile = Connector.GetFileProperties(Site, lstrFile, User, Password, Domain, out lstrList);
            DataTable ldtTypes = Connector.GetContentTypes(Site, lstrFile, User, Password, Domain);
            // Matches the file's content type name against the type table to get its ID, which
            // GetPropertiesContentType needs.
            string lstrTypeId = ldtTypes.Select("Name = '" + ldtFile.Rows[0]["ows_ContentType"] + "'").Single()["ID"].ToString();
            DataSet lds = Connector.GetPropertiesContentType(Site, lstrFile, lstrTypeId, User, Password, Domain);

            Assert.Equal("Approvals", lstrList);
            Assert.Equal("form.txt", ldtFile.Rows[0]["ows_LinkFileName"]);
            Assert.StartsWith("0x0101", lstrTypeId);
            // The returned DataSet holds a Field table in the content type's field order and a
            // Choice table of the Status options.
            Assert.Equal(new[] { "FileLeafRef", "Title", "Status" }, lds.Tables["Field"].Rows.Cast<DataRow>().Select(r => r["Name"]));
            Assert.Equal(new[] { "Draft", "Final" }, lds.Tables["Choice"].Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void Properties_OfItemWithAlternateURL_FoundByItsFileName()
        {
            string lstrPortal = Server.BaseURL + "/portal", lstrURL, lstrTitle, lstrList;
            // The portal site is validated before anything is uploaded there. Its out URL and
            // title go unused.
            Assert.True(Connector.ValidateSite(lstrPortal, User, Password, Domain, out lstrURL, out lstrTitle));
            Upload(lstrPortal + "/Docs", "alt.txt", "alt");
            // Listing records each item's alternate URL, which GetFileProperties then filters by.
            Connector.GetListItems(lstrPortal, lstrPortal + "/Docs", User, Password, Domain);

            DataTable ldtFile = Connector.GetFileProperties(lstrPortal, lstrPortal + "/Docs/alt.txt", User, Password, Domain, out lstrList);

            Assert.Equal("alt.txt", ldtFile.Rows.Cast<DataRow>().Single()["ows_LinkFileName"]);
        }

        [Fact]
        public void Views_ListedAndReadByName()
        {
            DataTable ldtViews = Connector.GetAllViews(Site, "Docs", User, Password, Domain);
            // Views are found by DisplayName, but GetViewDetails takes the view's Name.
            string lstrMine = ldtViews.Select("DisplayName = 'Mine'").Single()["Name"].ToString();

            DataTable ldtView = Connector.GetViewDetails(Site, "Docs", lstrMine, User, Password, Domain);

            // The view table keeps the list's order: the default view first, then "Mine".
            Assert.Equal(new[] { "All Documents", "Mine" }, ldtViews.Rows.Cast<DataRow>().Select(r => r["DisplayName"]));
            Assert.Equal("Mine", ldtView.Rows[0]["DisplayName"]);
        }
    }
}
