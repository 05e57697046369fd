/*
 * Drives the FenroDor toggle on the read-mail window's ribbon. It starts unchecked on load. Each
 * click finds the window's wrapper in InspectorWrappers, then sets its task pane to 300 wide and
 * shows or hides it per the toggle.
 */
using Microsoft.Office.Tools.Ribbon;

namespace WelleRen
{
    public partial class ReadMessage
    {
        private void ReadMessage_Load(object sender, RibbonUIEventArgs e)
        {
            this.cmdReadMessage.Checked = false;
        }

        private void cmdReadMessage_Click(object sender, RibbonControlEventArgs e)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector = (Microsoft.Office.Interop.Outlook.Inspector)e.Control.Context;
            InspectorWrapper inspectorWrapper;
            // Without a wrapper entry the click returns early and leaves the pane untouched.
            if (!Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
            {
                return;
            }
            Microsoft.Office.Tools.CustomTaskPane moCPanel = inspectorWrapper.TaskPane;
            //set width of the panel
            if (moCPanel != null) moCPanel.Width = 300;

            if (moCPanel != null)
            {
                // The toggle's checked state decides visibility.
                moCPanel.Visible = ((RibbonToggleButton)sender).Checked;
            }
        }
    }
}
