/*
 * Drives the FenroDor toggle on the appointment window's ribbon. It starts unchecked on load. Each
 * click finds that window's wrapper in InspectorWrappers, then sets its task pane to 300 wide and
 * shows or hides it to match the toggle.
 */
using Microsoft.Office.Tools.Ribbon;

namespace WelleRen
{
    public partial class Appointment
    {
        private void Appointment_Load(object sender, RibbonUIEventArgs e)
        {
            this.cmdAppointment.Checked = false;
        }

        private void cmdAppointment_Click(object sender, RibbonControlEventArgs e)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector = (Microsoft.Office.Interop.Outlook.Inspector)e.Control.Context;
            InspectorWrapper inspectorWrapper;
            // A window with no wrapper entry is ignored, so the pane stays as it was.
            if (!Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
            {
                return;
            }
            Microsoft.Office.Tools.CustomTaskPane moCPanel = inspectorWrapper.TaskPane;

            //set width of the panel
            if (moCPanel != null) moCPanel.Width = 300;

            if (moCPanel != null)
            {
                // The sender is the toggle itself, so a checked button shows the pane.
                moCPanel.Visible = ((RibbonToggleButton)sender).Checked;
            }

        }
    }
}
