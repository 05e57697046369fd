namespace WelleRen
{
    /// <summary>
    /// The add-in object Outlook's add-in runtime creates with its factory.
    /// </summary>
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        public ThisAddIn(Microsoft.Office.Tools.Outlook.Factory factory)
            : base(factory)
        {
            Globals.Factory = factory;
            this.InternalStartup();
        }
    }

    internal sealed partial class Globals
    {
        private static ThisAddIn _cThisAddIn;

        private static Microsoft.Office.Tools.Outlook.Factory _factory;

        private static ThisFormRegionCollection _ThisFormRegionCollection;
    }

    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }

    internal sealed partial class ThisFormRegionCollection : Microsoft.Office.Tools.Outlook.FormRegionCollectionBase
    {
        public ThisFormRegionCollection(System.Collections.Generic.IList<Microsoft.Office.Tools.Outlook.IFormRegion> list)
            : base(list)
        {
        }
    }
}
