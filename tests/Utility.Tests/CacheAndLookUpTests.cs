/*
 * Exercises the in-memory local cache and the URL lookup dictionary directly, without any files.
 * MarkAsDirty and DeleteSiteEntry change the entries dictionary, and the lookup dictionary is
 * static, so what is added to it stays there for later tests.
 */
using Xunit;

namespace Utility.Tests
{
    public class CacheAndLookUpTests
    {
        /// <summary>
        /// MarkAsDirty on an unknown URL adds no entry. On a known entry, the list item and web
        /// collection states become Incomplete, or InProgress with refresh. The library state
        /// becomes READ, or READ_FAIL with refresh.
        /// </summary>
        [Theory]
        [InlineData(false, EntryState.Incomplete, EntryState.READ)]
        [InlineData(true, EntryState.InProgress, EntryState.READ_FAIL)]
        public void AnEntryTheCacheMarksIsOneTheConnectorActsOn(bool pblnRefresh, EntryState penmListState, EntryState penmDocLibState)
        {
            LocalCacheConfig loCache = new LocalCacheConfig();
            loCache.entries["http://host/a"] = new CacheEntry();
            loCache.MarkAsDirty("http://host/unknown", pblnRefresh);
            loCache.MarkAsDirty("http://host/a", pblnRefresh);

            CacheEntry loEntry = loCache.entries["http://host/a"];
            Assert.Equal((penmListState, penmListState, penmDocLibState), (loEntry.listItemState, loEntry.webCollectionState, loEntry.docLibState));
            Assert.Single(loCache.entries);
        }

        [Fact]
        public void DeletingASiteEntryRemovesEveryURLThatContainsIt()
        {
            LocalCacheConfig loCache = new LocalCacheConfig();
            foreach (string lstrURL in new[] { "http://h/sites/a", "http://h/sites/a/Docs", "http://h/sites/ab", "http://h/sites/b" })
            {
                loCache.entries[lstrURL] = new CacheEntry();
            }
            loCache.DeleteSiteEntry("http://h/sites/a");
            Assert.Equal(new[] { "http://h/sites/b" }, loCache.entries.Keys);
        }

        [Fact]
        public void ListItemsAreLookedUpByTheirURLEscapedOrNot()
        {
            // An item is added under its escaped URL together with its lookup URL and library.
            // Looking it up with spaces instead of %20 still finds it, and an unknown item gives
            // an empty string.
            URLLookUpDictionary.AddLookUpURLs("http://host/sites/x/Shared%20Documents/a.docx", "https://fd.example/app/x/a.docx", "http://host/sites/x/Shared%20Documents");
            Assert.Equal("https://fd.example/app/x/a.docx", URLLookUpDictionary.GetNorvevikURL("http://host/sites/x/Shared Documents/a.docx"));
            Assert.Equal(string.Empty, URLLookUpDictionary.GetNorvevikURL("http://host/sites/x/Shared Documents/b.docx"));
        }
    }
}
