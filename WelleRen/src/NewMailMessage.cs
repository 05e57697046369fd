/*
 * Drives the FenroDor toggle on the compose-mail ribbon. It starts unchecked on load. Each click
 * fetches the window's wrapper from InspectorWrappers, then sets its task pane to 300 wide and
 * shows or hides it to follow the toggle.
 */
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace WelleRen
{
    public partial class NewMailMessage
    {
        private void NewMailMessage_Load(object sender, RibbonUIEventArgs e)
        {
            this.cmdWelleRen.Checked = false;
        }

        private void cmdWelleRen_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Inspector inspector = (Microsoft.Office.Interop.Outlook.Inspector)e.Control.Context;
                // The indexer throws KeyNotFoundException for a window with no wrapper, and the
                // empty catch below turns that into a silent no-op.
                InspectorWrapper inspectorWrapper = Globals.ThisAddIn.InspectorWrappers[inspector];
                Microsoft.Office.Tools.CustomTaskPane moCPanel = inspectorWrapper.TaskPane;
                //set width of the panel
                if (moCPanel != null) moCPanel.Width = 300;

                if (moCPanel != null)
                {
                    // Checked shows the pane, unchecked hides it.
                    moCPanel.Visible = ((RibbonToggleButton)sender).Checked;
                }
            }
            catch (KeyNotFoundException)
            {

            }
        }
    }
}
