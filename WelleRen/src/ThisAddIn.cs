using System;
using Office = Microsoft.Office.Core;

namespace WelleRen
{
    /// <summary>
    /// The add-in Outlook loads. It hands the work to CustomThisAddIn, which creates the side
    /// panels and hooks Outlook's events.
    /// </summary>
    public partial class ThisAddIn
    {
        /// <summary>
        /// Globals.ThisAddIn is set before CustomThisAddIn starts, because the WindowsHost it
        /// creates reads it.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Globals.ThisAddIn = new CustomThisAddIn(this);
            Globals.ThisAddIn.Start();
        }

        /// <summary>
        /// Office takes one ribbon object from an add-in: the XML ribbon, whose buttons toggle the
        /// side panels and save to SharePoint.
        /// </summary>
        protected override Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new RibbonContextMenuAttachment();
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }

        #endregion
    }
}
