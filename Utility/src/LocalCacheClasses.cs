using System.Xml;

namespace Utility
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Cache entries are keyed by request URL. The whole object is encrypted as one document when
    /// saved.
    /// </summary>
    public class LocalCacheConfig
    {
        public SerializableDictionary<String, CacheEntry> entries { get; set; }

        public LocalCacheConfig()
        {
            this.entries = new SerializableDictionary<string, CacheEntry>();
        }

        /// <summary>
        /// Unknown URLs are ignored silently.
        /// </summary>
        public void MarkAsDirty(String url, Boolean isRefresh = false)
        {
            if (this.entries.ContainsKey(url))
            {
                this.entries[url].MarkAsDirty(isRefresh);
            }
        }

        public void MarkAllAsDirty()
        {
            // Only entry values change during the loop, never the key set, so enumerating Keys
            // stays valid.
            foreach (String url in this.entries.Keys)
            {
                this.MarkAsDirty(url);
            }
        }

        /// <summary>
        /// Matching is by substring, so every URL that contains siteUrl is removed, including
        /// longer sibling site URLs. An empty siteUrl removes all entries.
        /// </summary>
        public void DeleteSiteEntry(String siteUrl)
        {
            // Keys are collected first because removing from the dictionary while enumerating it
            // would throw.
            List<string> toDelete = new List<string>();
            foreach (String url in this.entries.Keys)
            {
                if (url.Contains(siteUrl))
                {
                    toDelete.Add(url);
                }
            }
            foreach (String del in toDelete)
            {
                this.entries.Remove(del);
            }
        }
    }

    public enum EntryState
    {
        None, // No XML Loaded and no refresh required
        GetListItemsOnly, // XML Loaded, but only as XmlDocument
        GetFieldsOnly,
        GetWebCollection,
        GetCategoryOnly,
        Dirty, // Was requested before, but need refresh, will return  the XML even as dirty
        Refresh, // Refresh from Server, will reset WS copy back to XmlDocument and then transform again.
        Transformed, // The transformation to XLST has been made, final state

        // The connector's names for the same states.
        [System.Xml.Serialization.XmlIgnore] Incomplete = Dirty, // served from the cache, refreshed in the background
        [System.Xml.Serialization.XmlIgnore] READ = Dirty,
        [System.Xml.Serialization.XmlIgnore] InProgress = Refresh, // not served from the cache, the server is asked again
        [System.Xml.Serialization.XmlIgnore] READ_FAIL = Refresh,
        [System.Xml.Serialization.XmlIgnore] Complete = Transformed, // read from the server, final state
        [System.Xml.Serialization.XmlIgnore] READ_SUCCESS = Transformed
    }

    public class CacheEntry
    {
        public EntryState listItemState ;
        public EntryState fieldState;
        public EntryState webCollectionState;
        public EntryState docLibState;

        public string AbsoluteURL { get; set; }

        public System.Xml.XmlNode GetListItemsXMLEntry { get; set; }

        public System.Xml.XmlNode GetFieldsXMLEntry { get; set; }

        public System.Xml.XmlNode GetWebCollectionXMLEntry { get; set; }

        public System.Xml.XmlNode GetDocLibrariesXMLEntry { get; set; }

        public Boolean isDirty { get; set; }

        public CacheEntry()
        {
            this.AbsoluteURL = String.Empty;

            this.isDirty = false;
            this.docLibState = EntryState.None;
            this.fieldState = EntryState.None;
            this.listItemState = EntryState.None;
            this.webCollectionState = EntryState.None;
        }

        /// <summary>
        /// Sets all four states together. isRefresh picks Refresh over Dirty. The isDirty property
        /// is not changed.
        /// </summary>
        public void MarkAsDirty(bool isRefresh = false)
        {
            if (isRefresh)
            {
                this.docLibState = EntryState.Refresh;
                this.fieldState = EntryState.Refresh;
                this.listItemState = EntryState.Refresh;
                this.webCollectionState = EntryState.Refresh;
            }
            else
            {
                this.docLibState = EntryState.Dirty;
                this.fieldState = EntryState.Dirty;
                this.listItemState = EntryState.Dirty;
                this.webCollectionState = EntryState.Dirty;
            }
        }
    }
}
