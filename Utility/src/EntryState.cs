namespace Utility
{
    /// <summary>
    /// Specifies the status of a cached entry (data).
    /// </summary>
    public enum EntryState
    {
        /// <summary>
        /// Specifies that the respective cahce entry is dirty.
        /// </summary>
        Dirty,


        /// <summary>
        /// Specifies that the respective cache entry needs to be refreshed.
        /// </summary>
        Refresh,


        /// <summary>
        /// Specifies that there is no status assigned to the respective cache entry.
        /// </summary>
        None
    }
}
