using System.Data;
using System.Linq;
using System.Threading;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>Browsing a site: its sub-sites and libraries, and a folder's files, with the local cache.</summary>
    public class BrowseTests : StandInFixture
    {
        /// <summary>
        /// Reads the column from every row as a string, keeping row order, so a whole column can be
        /// compared with one Assert.Equal.
        /// </summary>
        private static string[] Column(DataTable pdt, string pstrColumn)
        {
            return pdt.Rows.Cast<DataRow>().Select(r => r[pstrColumn].ToString()).ToArray();
        }

        [Fact]
        public void GetWebCollection_ListsSubSites()
        {
            DataTable ldt = Connector.GetWebCollection(Site, User, Password, Domain).Tables[0];

            Assert.Equal(new[] { "Sub Site" }, Column(ldt, "Title"));
            Assert.Equal(new[] { Site + "/sub" }, Column(ldt, "Url"));
        }

        [Fact]
        public void SiteDocLibraries_ListsSubSitesThenLibraries_WithInternalNames()
        {
            DataTable ldt = Connector.SiteDocLibraries(Site, User, Password, Domain);

            // The column named by a single space holds the row kind: SITE for sub sites, then
            // DOCLIB for each library.
            Assert.Equal(new[] { "SITE", "DOCLIB", "DOCLIB", "DOCLIB" }, Column(ldt, " "));
            Assert.Equal(new[] { "Sub Site", "Docs", "Documents", "Approvals" }, Column(ldt, "Title"));
            // Row 2 is the library titled Documents, whose internal address uses the folder name
            // Shared Documents.
            Assert.Equal(Site + "/Shared Documents", ldt.Rows[2]["InternalURL"]);
            Assert.Equal("Shared Documents", Connector.GetInternalListName(Site, "Documents", User, Password, Domain));
        }

        [Fact]
        public void GetDocLibraries_ServesCache_AndRefreshesDirtyEntryInBackground()
        {
            string lstrError;
            // The request count is read first, because earlier calls may already have reached the
            // server; the unchanged count after the first call shows it was answered from the
            // cache.
            int lintCalls = Server.Requests.Count(r => r == "lists.GetListCollection");

            Assert.Equal(3, Connector.GetDocLibraries(Site, User, Password, Domain, out lstrError).Count);
            Assert.Equal(lintCalls, Server.Requests.Count(r => r == "lists.GetListCollection"));

            Connector.localCache.MarkAsDirty(Site);
            Assert.Equal(3, Connector.GetDocLibraries(Site, User, Password, Domain, out lstrError).Count);
            // The refresh runs on another thread, so this polls the entry state up to 100 times at
            // 100 ms, about ten seconds, before asserting it is Complete and that exactly one more
            // GetListCollection request was made.
            for (int i = 0; i < 100 && Connector.localCache.entries[Site].docLibState != Utility.EntryState.Complete; i++)
                Thread.Sleep(100);

            Assert.Equal(Utility.EntryState.Complete, Connector.localCache.entries[Site].docLibState);
            Assert.Equal(lintCalls + 1, Server.Requests.Count(r => r == "lists.GetListCollection"));
            Assert.Equal(string.Empty, lstrError);
        }

        [Fact]
        public void GetDocLibrary_ListsEveryList()
        {
            DataView ldv = Connector.GetDocLibrary(Site, User, Password, Domain);

            // GetDocLibrary gives all six lists, including ones that GetDocLibraries leaves out of
            // its three.
            Assert.Equal(new[] { "Docs", "Documents", "Approvals", "Style Library", "Tasks", "ClientUpdates" }, ldv.Cast<DataRowView>().Select(r => r["Title"].ToString()));
        }

        [Fact]
        public void GetListItems_ListsFolder_AndRefreshesDirtyCacheInBackground()
        {
            string lstrFolder = Site + "/Docs";
            Upload(lstrFolder, "plan.txt", "plan");

            DataTable ldt = Connector.GetListItems(Site, lstrFolder, User, Password, Domain);
            // The folder Reports comes before the file, and the kind column tells Folder from
            // Document.
            Assert.Equal(new[] { "Reports", "plan.txt" }, Column(ldt, "Title"));
            Assert.Equal(new[] { "Folder", "Document" }, Column(ldt, " "));
            Assert.Equal(Site + "/Docs/plan.txt", ldt.Rows[1]["Internal URL"]);

            // A file added on the server shows only once the cached listing is marked dirty and refreshed.
            Upload(lstrFolder, "memo.txt", "memo");
            Assert.Equal(2, Connector.GetListItems(Site, lstrFolder, User, Password, Domain).Rows.Count);
            // The handler reacts only to refreshes of this folder, records the row count they
            // report and releases the wait.
            int lintRefreshed = -1;
            ManualResetEvent lobjDone = new ManualResetEvent(false);
            BackgroundManager.NotifyRefreshEvent lobjHandler = (s, url, count) => { if (url == lstrFolder) { lintRefreshed = count; lobjDone.Set(); } };
            // backgroundManager is reached through Connector itself, so the handler is removed in
            // finally to keep it from firing in other tests.
            Connector.backgroundManager.RefreshEvent += lobjHandler;
            try
            {
                Connector.localCache.MarkAsDirty(lstrFolder);
                // Still two rows: the dirty entry is served as it is while the refresh runs.
                Assert.Equal(2, Connector.GetListItems(Site, lstrFolder, User, Password, Domain).Rows.Count);
                Assert.True(lobjDone.WaitOne(10000));
            }
            finally
            {
                Connector.backgroundManager.RefreshEvent -= lobjHandler;
            }
            // Three rows after the refresh: Reports, plan.txt and memo.txt.
            Assert.Equal(3, lintRefreshed);
            Assert.Equal(3, Connector.GetListItems(Site, lstrFolder, User, Password, Domain).Rows.Count);
        }

        [Fact]
        public void GetListItemsRecursive_AndGetListItem_SeeSubfolder()
        {
            Upload(Site + "/Docs/Reports", "q1.txt", "q1");
            Upload(Site + "/Docs", "top.txt", "top");

            // With these flags the listing reaches into Reports, so q1.txt appears; the titles are
            // sorted ordinally before comparing, so the order the listing gives them in is not
            // tested.
            DataTable ldt = Connector.GetListItems(Site, Site + "/Docs", true, true, User, Password, Domain);

            Assert.Equal(new[] { "Reports", "q1.txt", "top.txt" }, Column(ldt, "Title").OrderBy(t => t, System.StringComparer.Ordinal));
            // One item, the single file uploaded into Reports.
            Assert.Equal(1, Connector.GetListItem(Site, Site + "/Docs/Reports", User, Password, Domain));
        }

        [Fact]
        public void GetListItems_AndGetListItem_OfEmptyLibrary_GiveNoRows()
        {
            // The Documents library holds nothing yet, so both calls give zero rather than
            // failing.
            Assert.Equal(0, Connector.GetListItems(Site, Site + "/Documents", User, Password, Domain).Rows.Count);
            Assert.Equal(0, Connector.GetListItem(Site, Site + "/Documents", User, Password, Domain));
        }

        [Fact]
        public void GetListItems_OfLibraryWhoseInternalNameDiffers_GivesURLUnderDisplayName()
        {
            Upload(Site + "/Documents", "a.txt", "a");

            DataTable ldt = Connector.GetListItems(Site, Site + "/Documents", User, Password, Domain);

            // The item URL is built under the display name Documents, not under the internal
            // folder name Shared Documents.
            Assert.Equal(new[] { Site + "/Documents/a.txt" }, Column(ldt, "URL"));
        }
    }
}
