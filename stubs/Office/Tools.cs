// Stand-in for Microsoft.Office.Tools, the part of the Visual Studio Tools for Office runtime that
// gives an add-in its task panes. A pane holds a WinForms control; Office would dock it beside a
// window, here it is only kept in its collection.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
    /// <summary>A task pane: a user control shown beside an Office window.</summary>
    public class CustomTaskPane
    {
        private readonly UserControl mctlControl;
        private bool mblnVisible;

        internal CustomTaskPane(UserControl pctlControl)
        {
            mctlControl = pctlControl;
        }

        public event EventHandler VisibleChanged;

        public UserControl Control
        {
            get { return mctlControl; }
        }

        public int Width { get; set; }

        /// <summary>Raises VisibleChanged when the value changes.</summary>
        public bool Visible
        {
            get { return mblnVisible; }
            set
            {
                if (mblnVisible == value)
                    return;
                mblnVisible = value;
                if (VisibleChanged != null)
                    VisibleChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The add-in's task panes.</summary>
    public class CustomTaskPaneCollection
    {
        private readonly List<CustomTaskPane> mlstPanes = new List<CustomTaskPane>();

        internal CustomTaskPaneCollection()
        {
        }

        /// <summary>Adds a pane for Outlook's main window.</summary>
        public CustomTaskPane Add(UserControl control, string title)
        {
            return Add(control, title, null);
        }

        /// <summary>Adds a pane for the given window (an Inspector or Explorer).</summary>
        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            CustomTaskPane lobjPane = new CustomTaskPane(control);
            mlstPanes.Add(lobjPane);
            return lobjPane;
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            return mlstPanes.Remove(customTaskPane);
        }
    }
}
