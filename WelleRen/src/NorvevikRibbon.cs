/*
 * Runs one shared handler for the toggle buttons that the ribbon places on each Outlook explorer
 * tab, so a click on any of them makes the same add-in visibility call.
 */
using System;
namespace WelleRen
{
    public partial class NorvevikRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private Microsoft.Office.Tools.CustomTaskPane muctrlCustomTaskPane;

        #region Events

        public event EventHandler SubmitClicked;

        #endregion Events


        private void NorvevikRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
        }

        private void cmdFenroDorRibbon_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            // The sender and its Checked state are not read, so every tab's button has the same
            // effect.
            Globals.ThisAddIn.SetVisibility();
        }
    }
}
