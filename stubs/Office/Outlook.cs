// Stand-in for Microsoft.Office.Interop.Outlook, the Outlook object model that an Office install
// provides. Only the members the add-in and the side panel call. Outlook itself (the host that
// fills these objects) does not run here: Application starts with its main window and no open
// item windows, and the item types are interfaces the host implements.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ApplicationEvents_11_ItemLoadEventHandler(object Item);
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    /// <summary>The running Outlook: its main window and its item windows.</summary>
    public class Application
    {
        private readonly Explorer mobjExplorer = new Explorer();
        private readonly Inspectors mobjInspectors = new Inspectors();

        public event ApplicationEvents_11_ItemLoadEventHandler ItemLoad;

        public Inspectors Inspectors
        {
            get { return mobjInspectors; }
        }

        public Explorer ActiveExplorer()
        {
            return mobjExplorer;
        }

        /// <summary>The topmost item window, or null when none is open.</summary>
        public Inspector ActiveInspector()
        {
            return mobjInspectors.Count > 0 ? mobjInspectors.mlstInspectors[mobjInspectors.Count - 1] : null;
        }
    }

    /// <summary>The events of Outlook's main window.</summary>
    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        event ExplorerEvents_10_CloseEventHandler Close;
    }

    /// <summary>Outlook's main window.</summary>
    public class Explorer : ExplorerEvents_10_Event
    {
        private readonly Selection mobjSelection = new Selection();

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_CloseEventHandler Close;

        public Selection Selection
        {
            get { return mobjSelection; }
        }
    }

    /// <summary>The items selected in the main window; a 1-based collection.</summary>
    public class Selection
    {
        private readonly List<object> mlstItems = new List<object>();

        public int Count
        {
            get { return mlstItems.Count; }
        }

        public object this[object Index]
        {
            get { return mlstItems[(int)Index - 1]; }
        }
    }

    /// <summary>The open item windows.</summary>
    public class Inspectors : IEnumerable
    {
        internal readonly List<Inspector> mlstInspectors = new List<Inspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count
        {
            get { return mlstInspectors.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return mlstInspectors.GetEnumerator();
        }
    }

    /// <summary>The events of an item window.</summary>
    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    /// <summary>A window that shows one item.</summary>
    public interface Inspector : InspectorEvents_10_Event
    {
        object CurrentItem { get; }
    }

    public interface MailItem
    {
        Attachments Attachments { get; }

        string HTMLBody { get; set; }

        /// <summary>True once the mail has been sent or received; false while it is composed.</summary>
        bool Sent { get; }
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>The attachments chosen in an attachment context menu.</summary>
    public interface AttachmentSelection : IEnumerable
    {
    }

    public interface Attachment
    {
        /// <summary>The item the attachment belongs to.</summary>
        object Parent { get; }

        string FileName { get; }

        int Size { get; }

        void SaveAsFile(string Path);

        void Delete();
    }

    public interface AppointmentItem { }

    public interface MeetingItem { }

    public interface TaskItem { }

    public interface DistListItem { }

    public interface CalendarModule { }

    public interface JournalItem { }

    public interface MailModule { }

    public interface NoteItem { }

    public interface ContactItem { }
}
