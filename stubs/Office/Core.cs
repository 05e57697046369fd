// Stand-in for Microsoft.Office.Core (office.dll), the types Office shares between its programs:
// the ribbon callbacks' interfaces, command bar buttons and the enumerations the code names.
namespace Microsoft.Office.Core
{
    /// <summary>The loaded ribbon, handed to the ribbon XML's onLoad callback.</summary>
    public interface IRibbonUI
    {
        void Invalidate();
    }

    /// <summary>The ribbon control a callback is made for; Context is its window.</summary>
    public interface IRibbonControl
    {
        object Context { get; }
    }

    /// <summary>Implemented by an add-in that gives Office ribbon XML.</summary>
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }

    public enum MsoButtonState
    {
        msoButtonUp = 0,
        msoButtonDown = -1
    }

    public enum MsoTriState
    {
        msoTrue = -1,
        msoTriStateMixed = -2
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    /// <summary>A button on a command bar (tool bar).</summary>
    public class CommandBarButton
    {
        public MsoButtonState State { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;
    }
}
