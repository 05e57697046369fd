namespace ConnectorUI
{
    /// <summary>
    /// Settings of the document library the side panel shows; SidePanel.DocLibrarySetting fills
    /// them once per library and the context menu and check-in dialog read them.
    /// </summary>
    public class DocLibrarySettings
    {
        /// <summary>
        /// Name of the library the settings belong to.
        /// </summary>
        public string DocLibrary { get; set; }

        /// <summary>
        /// True when the library requires content approval.
        /// </summary>
        public bool ApproveReject { get; set; }

        /// <summary>
        /// True when the library keeps major versions only, or no versions.
        /// </summary>
        public bool MajorAndNoVersioning { get; set; }

        /// <summary>
        /// True when the library keeps minor (draft) versions.
        /// </summary>
        public bool MinorVersion { get; set; }

        /// <summary>
        /// The library's validation formula.
        /// </summary>
        public string ValidationFormula { get; set; }

        /// <summary>
        /// The message shown when the validation formula fails.
        /// </summary>
        public string ValidationMessage { get; set; }
    }
}
