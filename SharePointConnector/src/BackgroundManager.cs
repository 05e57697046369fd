namespace SharePointConnector
{
    #region Using Directives...
    using System;
    using System.Threading;
    using Utility;
    #endregion Using Directives...

    /// <summary>
    /// Refreshes stale cache entries from the server on a background thread, while the connector
    /// keeps serving the cached copy, and reports each refreshed folder through RefreshEvent.
    /// </summary>
    public class BackgroundManager
    {
        /// <summary>
        /// Reports a refreshed folder and the number of items it now holds.
        /// </summary>
        public delegate void NotifyRefreshEvent(object sender, string url, int itemCount);

        /// <summary>
        /// Raised on the background thread once a folder's items have been read again.
        /// </summary>
        public event NotifyRefreshEvent RefreshEvent;

        /// <summary>
        /// Reads a site's sub-sites again. Until it is done the cached copy is not served.
        /// </summary>
        public void AddWebCollectionRequest(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            Connector.localCache.entries[pstrSiteURL].webCollectionState = EntryState.InProgress;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // GetWebCollection stores the reply and marks the entry Complete.
                    Connector.GetWebCollection(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                }
                catch (Exception ex)
                {
                    Helper.WriteToLogFile(pstrSiteURL + " AddWebCollectionRequest : " + ex.Message, LoggingLevel.Error);
                }
            });
        }

        /// <summary>
        /// Reads a folder's items again and raises RefreshEvent with their number. Until it is
        /// done the cached copy is not served.
        /// </summary>
        public void AddListRequest(string pstrSiteURL, string pstrItemURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            Connector.localCache.entries[pstrItemURL].listItemState = EntryState.InProgress;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // GetListItem stores the reply, marks the entry Complete and counts the items.
                    int lintItemCount = Connector.GetListItem(pstrSiteURL, pstrItemURL, pstrLogin, pstrPassword, pstrDomain);
                    if (RefreshEvent != null)
                    {
                        RefreshEvent(this, pstrItemURL, lintItemCount);
                    }
                }
                catch (Exception ex)
                {
                    Helper.WriteToLogFile(pstrItemURL + " AddListRequest : " + ex.Message, LoggingLevel.Error);
                }
            });
        }

        /// <summary>
        /// Reads a site's libraries again. Until it is done (or when it fails) the cached copy is
        /// not served.
        /// </summary>
        public void AddDocLibRequest(string pstrSiteURL, string pstrLogin, string pstrPassword, string pstrDomain)
        {
            Connector.localCache.entries[pstrSiteURL].docLibState = EntryState.InProgress;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // GetDocLibrary stores the reply and marks the entry Complete.
                    Connector.GetDocLibrary(pstrSiteURL, pstrLogin, pstrPassword, pstrDomain);
                }
                catch (Exception ex)
                {
                    Helper.WriteToLogFile(pstrSiteURL + " AddDocLibRequest : " + ex.Message, LoggingLevel.Error);
                }
            });
        }
    }
}
