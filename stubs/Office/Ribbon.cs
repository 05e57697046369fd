// Stand-in for Microsoft.Office.Tools.Ribbon, the Visual Studio Tools for Office runtime's ribbon
// designer model: a ribbon class built from tabs, groups, boxes and toggle buttons made by a
// factory, and the generated collection that finds the ribbons. Office, which loads the ribbons
// into its windows and raises their events, is not here.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control)
        {
            Control = control;
        }

        public RibbonControl Control { get; private set; }
    }

    public enum RibbonControlIdType
    {
        Custom,
        Office
    }

    /// <summary>Names the built-in Office tab a designer tab stands for.</summary>
    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }

        public string OfficeId { get; set; }
    }

    /// <summary>Anything placed on a ribbon.</summary>
    public abstract class RibbonComponent
    {
        public string Name { get; set; }

        public object Tag { get; set; }

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public class RibbonComponentCollection<T> : Collection<T> where T : RibbonComponent
    {
    }

    /// <summary>A control in a group or box; Context is the window it is shown in.</summary>
    public abstract class RibbonControl : RibbonComponent
    {
        public object Context { get; private set; }
    }

    public class RibbonTab : RibbonComponent
    {
        private readonly RibbonControlId mobjControlId = new RibbonControlId();
        private readonly RibbonComponentCollection<RibbonGroup> mcolGroups = new RibbonComponentCollection<RibbonGroup>();

        internal RibbonTab()
        {
        }

        public RibbonControlId ControlId
        {
            get { return mobjControlId; }
        }

        public RibbonComponentCollection<RibbonGroup> Groups
        {
            get { return mcolGroups; }
        }

        public string Label { get; set; }
    }

    public class RibbonGroup : RibbonComponent
    {
        private readonly RibbonComponentCollection<RibbonControl> mcolItems = new RibbonComponentCollection<RibbonControl>();

        internal RibbonGroup()
        {
        }

        public RibbonComponentCollection<RibbonControl> Items
        {
            get { return mcolItems; }
        }

        public string Label { get; set; }
    }

    public class RibbonBox : RibbonControl
    {
        private readonly RibbonComponentCollection<RibbonControl> mcolItems = new RibbonComponentCollection<RibbonControl>();

        internal RibbonBox()
        {
        }

        public RibbonComponentCollection<RibbonControl> Items
        {
            get { return mcolItems; }
        }
    }

    public class RibbonToggleButton : RibbonControl
    {
        internal RibbonToggleButton()
        {
        }

        public event RibbonControlEventHandler Click;

        public bool Checked { get; set; }

        public RibbonControlSize ControlSize { get; set; }

        public Image Image { get; set; }

        public string Label { get; set; }

        public bool ShowImage { get; set; }
    }

    /// <summary>Creates the parts of a designer ribbon.</summary>
    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab()
        {
            return new RibbonTab();
        }

        public RibbonGroup CreateRibbonGroup()
        {
            return new RibbonGroup();
        }

        public RibbonBox CreateRibbonBox()
        {
            return new RibbonBox();
        }

        public RibbonToggleButton CreateRibbonToggleButton()
        {
            return new RibbonToggleButton();
        }
    }

    /// <summary>Base of a designer ribbon. RibbonType names the Office windows it is shown in.</summary>
    public class RibbonBase : Component
    {
        private readonly RibbonFactory mobjFactory = new RibbonFactory();
        private readonly RibbonComponentCollection<RibbonTab> mcolTabs = new RibbonComponentCollection<RibbonTab>();

        public event RibbonUIEventHandler Load;

        public RibbonFactory Factory
        {
            get { return mobjFactory; }
        }

        public string Name { get; set; }

        public string RibbonType { get; set; }

        public RibbonComponentCollection<RibbonTab> Tabs
        {
            get { return mcolTabs; }
        }
    }

    /// <summary>Base of the add-in's generated ThisRibbonCollection.</summary>
    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }

        /// <summary>
        /// The loaded ribbon of type T. Office loads the designer ribbons into its windows; it does
        /// not run here, so none is loaded.
        /// </summary>
        protected T GetRibbon<T>() where T : RibbonBase
        {
            return null;
        }

        /// <summary>
        /// The ribbons of one Office window. No window loads its own ribbons here, so every window
        /// shares this collection.
        /// </summary>
        protected T GetRibbonContextCollection<T>(object contextWindow) where T : RibbonCollectionBase
        {
            return (T)this;
        }
    }
}
