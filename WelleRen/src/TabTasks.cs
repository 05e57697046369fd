/*
 * Controls the toggle on Outlook's task inspector ribbon. A click finds the add-in's wrapper for
 * that inspector window and shows or hides the wrapper's task pane to match the toggle.
 */
namespace WelleRen
{
    public partial class TabTasks : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private void Tasks_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {
            // Each time the ribbon loads, the toggle starts unchecked.
            cmdTasks.Checked = false;
        }

        private void cmdTasks_Click(object sender, Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs e)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector = (Microsoft.Office.Interop.Outlook.Inspector)e.Control.Context;
            InspectorWrapper wrapper;
            // Inspectors that have no wrapper are left alone.
            if (!Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out wrapper))
            {
                return;
            }

            Microsoft.Office.Tools.CustomTaskPane pane = wrapper.TaskPane;
            // The width is reset to 300 on every click, before the visibility changes.
            if (pane != null) pane.Width = 300;
        
            if (pane != null)
            {
                pane.Visible = ((Microsoft.Office.Tools.Ribbon.RibbonToggleButton)sender).Checked;
            }
        }


    }
}
