// Stand-in for Microsoft.Office.Tools.Outlook, the Visual Studio Tools for Office runtime's Outlook
// add-in model: the base class a ThisAddIn derives from, the factory it is created with, and the
// form-region collection base. The host that creates the add-in and starts it is not here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools.Outlook
{
    /// <summary>Creates the runtime objects of an Outlook add-in.</summary>
    public class Factory
    {
        private readonly RibbonFactory mobjRibbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory()
        {
            return mobjRibbonFactory;
        }
    }

    /// <summary>A form region: a custom area of an Outlook form.</summary>
    public interface IFormRegion
    {
    }

    /// <summary>Base of the add-in's generated form-region collection.</summary>
    public abstract class FormRegionCollectionBase : ReadOnlyCollection<IFormRegion>
    {
        public FormRegionCollectionBase(IList<IFormRegion> list)
            : base(list)
        {
        }
    }

    /// <summary>Base class of an Outlook add-in (ThisAddIn).</summary>
    public class OutlookAddInBase
    {
        private readonly CustomTaskPaneCollection mobjCustomTaskPanes = new CustomTaskPaneCollection();

        protected OutlookAddInBase(Factory factory)
        {
            Factory = factory;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        public Factory Factory { get; private set; }

        /// <summary>The Outlook the add-in is loaded into; the host sets it.</summary>
        public Microsoft.Office.Interop.Outlook.Application Application { get; set; }

        public CustomTaskPaneCollection CustomTaskPanes
        {
            get { return mobjCustomTaskPanes; }
        }

        /// <summary>The add-in's form regions; it declares none here.</summary>
        public IList<IFormRegion> GetFormRegions()
        {
            return new List<IFormRegion>();
        }

        /// <summary>Override to give Office ribbon XML and its callbacks.</summary>
        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }
    }
}
