namespace ConnectorUI
{
    /// <summary>
    /// A node of the save-location tree (DemoWindow) and the location SaveToSharePoint keeps in
    /// its combo item's Tag.
    /// </summary>
    public class MyTreeItem
    {
        /// <summary>
        /// Creates a location
        /// </summary>
        /// <param name="pstrType">"SITE", "DOCLIB" or "FOLDER"</param>
        /// <param name="pstrTitle">Text shown for the location</param>
        /// <param name="pstrURL">URL of the location</param>
        /// <param name="pstrSiteURL">URL of the configured site it belongs to</param>
        /// <param name="pintLevel">Depth in the tree, 0 for a configured site</param>
        public MyTreeItem(string pstrType, string pstrTitle, string pstrURL, string pstrSiteURL, int pintLevel)
        {
            Type = pstrType;
            Title = pstrTitle;
            URL = pstrURL;
            strSiteURL = pstrSiteURL;
            Level = pintLevel;
        }

        /// <summary>
        /// "SITE", "DOCLIB" or "FOLDER"; a site cannot be saved to.
        /// </summary>
        public string Type { get; set; }

        public string Title { get; set; }

        public string URL { get; set; }

        /// <summary>
        /// URL of the configured site, whose credentials the upload uses
        /// </summary>
        public string strSiteURL { get; set; }

        /// <summary>
        /// Depth in the tree, 0 for a configured site
        /// </summary>
        public int Level { get; set; }
    }
}
