/*
 * Connects the add-in's side panel to Outlook windows. CustomThisAddIn.Start creates the main
 * window's panel, hooks explorer, item-load and new-inspector events, and wraps each supported
 * item window in an InspectorWrapper. Each wrapper has its own panel, built from a PanelState that
 * holds the main panel's current site and folder. Wrappers are kept in a dictionary keyed by
 * Inspector and leave it when their window closes. Pane visibility is mirrored into ribbon
 * toggles, and currentMailItem and composeMailItem hold the last selected and the last loaded
 * mail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools;
using System.Drawing;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Utility;
using Exception = System.Exception;
using Keys = System.Windows.Forms.Keys;
using Window = System.Windows.Window;
using WelleRen.ClassLibrary;

namespace WelleRen
{
    #region PanelState

    /// <summary>
    /// Holds the SharePoint site and working folder that an item window's panel starts from.
    /// </summary>
    public class PanelState
    {
        public PanelState()
        {
            // If building the Site throws, the error is logged and both properties stay null.
            try
            {
                SharePointSite = new Site();
                WorkingDirectory = string.Empty;
            }
            catch (Exception e)
            {
                Helper.WriteToLogFile("PanelState.PanelState()-Exception-" + e.Message, LoggingLevel.Exception);
            }
        }

        public PanelState(Site poSharePointSite, string poWorkingDirectory)
        {
            SharePointSite = poSharePointSite;
            WorkingDirectory = poWorkingDirectory;
        }

        public Site SharePointSite { get; set; }
        public string WorkingDirectory { get; set; }
    }

    #endregion

    /// <summary>
    /// Ties one Outlook item window to its own task pane and to the state that pane started from;
    /// CustomThisAddIn keeps one wrapper per Inspector.
    /// </summary>
    public class InspectorWrapper
    {
        #region Variables

        private Inspector mInspector;
        
        private CustomTaskPane moCustomTaskPane;

        private PanelState moPanelState;

        #endregion

        #region Constructors

        /// <summary>
        /// Gives the item window its own side panel, a WindowsHost that starts from poPanelState,
        /// and drops the wrapper again when the window closes.
        /// </summary>
        public InspectorWrapper(Inspector pobjInspector, PanelState poPanelState)
        {
            mInspector = pobjInspector;
            moPanelState = poPanelState;
            ((InspectorEvents_10_Event)mInspector).Close += Inspector_Close;

            WindowsHost loWindowsHost = new WindowsHost(moPanelState);
            // Passing mInspector binds the pane to this item window rather than to the main
            // explorer; the host gets its TaskPane only after Add, because the pane object exists
            // only from then on.
            moCustomTaskPane = Globals.ThisAddIn.addIn.CustomTaskPanes.Add(loWindowsHost, Globals.ThisAddIn.assemblyName, mInspector);
            loWindowsHost.TaskPane = moCustomTaskPane;
            moCustomTaskPane.Width = 300;
            // From now on each show or hide of this pane is copied to the ribbon toggles by
            // TaskPane_VisibleChanged.
            moCustomTaskPane.VisibleChanged += TaskPane_VisibleChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Removes this window's panel and wrapper when the item window closes.
        /// </summary>
        private void Inspector_Close()
        {
            try
            {
                // If any step throws, the steps after it are skipped and only a log line is
                // written.
                Globals.ThisAddIn.addIn.CustomTaskPanes.Remove(moCustomTaskPane);
                Globals.ThisAddIn.InspectorWrappers.Remove(mInspector);
                ((InspectorEvents_10_Event)mInspector).Close -= Inspector_Close;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("InspectorWrapper.Inspector_Close()- Exception-" + ex.Message, LoggingLevel.Exception);
            }
        }

        private void TaskPane_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                Helper.WriteToLogFile("InspectorWrapper.TaskPane_VisibleChanged()- START: " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Verbose);
                // Each ribbon that is non-null for this window gets its toggle set to the pane's
                // visibility, so hiding the pane unchecks, for example, cmdReadMessage on a
                // read-message ribbon.
                if (Globals.Ribbons[mInspector].NewMailMessageRibbon != null) { Globals.Ribbons[mInspector].NewMailMessageRibbon.cmdWelleRen.Checked = moCustomTaskPane.Visible; }
                if (Globals.Ribbons[mInspector].Appointment != null) { Globals.Ribbons[mInspector].Appointment.cmdAppointment.Checked = moCustomTaskPane.Visible; }
                if (Globals.Ribbons[mInspector].Tasks != null) { Globals.Ribbons[mInspector].Tasks.cmdTasks.Checked = moCustomTaskPane.Visible; }
                if (Globals.Ribbons[mInspector].ReadMessage != null) { Globals.Ribbons[mInspector].ReadMessage.cmdReadMessage.Checked = moCustomTaskPane.Visible; }
                Helper.WriteToLogFile("InspectorWrapper.TaskPane_VisibleChanged()- END: " + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff"), LoggingLevel.Verbose);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("InspectorWrapper.TaskPane_VisibleChanged()- Exception-" + ex.Message, LoggingLevel.Exception);
            }
        }

        #endregion

        #region Public Properties

        internal CustomTaskPane TaskPane { get { return moCustomTaskPane; } }

        internal  PanelState PanelState { get {return moPanelState;} }

        #endregion

    }

    public partial class CustomThisAddIn
    {

        #region Private Variables

        /// <summary>
        /// Maps each open item window to its wrapper; Inspectors_NewInspector fills it, and
        /// InspectorWrapper.Inspector_Close removes entries. Adding the same Inspector twice throws
        /// ArgumentException, which Inspectors_NewInspector does not catch.
        /// </summary>
        public Dictionary<Inspector, InspectorWrapper> lobjInspectorWrappersValue = new Dictionary<Inspector, InspectorWrapper>();
        private Inspectors inspectors;

        internal Office.CommandBarButton lcmdStandardToolBar;

        public WindowsHost moWindowsHost;

        public CustomTaskPane moCustomTaskPane;
        #endregion

        #region Public Properties

        internal CustomTaskPane TaskPane { get { return moCustomTaskPane; } }

        #endregion

        #region Public Variables

        private Microsoft.Office.Interop.Outlook.Application OutlookApplication;

        public MailItem currentMailItem;
        public MailItem composeMailItem;
        public int inboxAttachmentCount = 0;

        /// <summary>
        /// Title given to every task pane created here, both the main one and the per-window ones.
        /// </summary>
        public string assemblyName = "FenroDor";
        #endregion

        public Microsoft.Office.Interop.Outlook.Application Application;

        /// <summary>
        /// The explorer that was active when Start ran; its Close and SelectionChange events are
        /// hooked once and are not moved to later explorers.
        /// </summary>
        private Explorer currentExplorer = null;

        internal ThisAddIn addIn;

        /// <summary>
        /// Only stores the add-in and its Application; the panes and event hooks are set up later
        /// by Start.
        /// </summary>
        public CustomThisAddIn(ThisAddIn addIn)
        {
            this.addIn = addIn;
            Application = addIn.Application;
        }

        /// <summary>
        /// Creates the main window's side panel and hooks the Outlook events handled below. Runs
        /// once Globals.ThisAddIn is set, because the WindowsHost constructor reads it.
        /// </summary>
        internal void Start()
        {
            try
            {
                OutlookApplication = Application;
                // The main panel is created without a PanelState, unlike the per-window panels.
                moWindowsHost = new WindowsHost();
                moCustomTaskPane = addIn.CustomTaskPanes.Add(moWindowsHost, assemblyName);
                moWindowsHost.TaskPane = moCustomTaskPane;
                moCustomTaskPane.Width = 300;
                // The pane is shown before the VisibleChanged handler is attached, so this first
                // show does not invalidate the ribbon.
                moCustomTaskPane.Visible = true;
                moCustomTaskPane.VisibleChanged += moCustomTaskPane_VisibleChanged;

                // Outlook returns null here when no explorer is open; the next line then throws,
                // the exception is logged, and the inspector hooks below are never set.
                currentExplorer = Application.ActiveExplorer();
                ((ExplorerEvents_10_Event)currentExplorer).Close += explEvents_Close;
                currentExplorer.SelectionChange += CurrentExplorer_Event;
                OutlookApplication.ItemLoad += OutlookApplication_ItemLoad;

                inspectors = Application.Inspectors;
                inspectors.NewInspector += Inspectors_NewInspector;
                // Windows already open when Start runs get wrappers through the same handler that
                // serves new windows.
                foreach (Inspector lobjInspector in inspectors)
                {
                    Inspectors_NewInspector(lobjInspector);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("CustomThisAddIn.Start()-Exception-" + ex.Message, LoggingLevel.Exception);
            }
        }

        private void explEvents_Close()
        {
            moWindowsHost.mainFrame1.SaveLocalCache();
        }

        private void moCustomTaskPane_VisibleChanged(object sender, EventArgs e)
        {
            // Invalidate makes Office query the ribbon callbacks again, so its controls reflect
            // the new pane visibility; nothing happens while the frame has no ribbon.
            if (moWindowsHost.MainFrameControl.ribbon != null)
            {
                Office.IRibbonUI ribbon = (Office.IRibbonUI)moWindowsHost.MainFrameControl.ribbon;
                ribbon.Invalidate();
            }
        }
      

        #region Application Events

        private void OutlookApplication_ItemLoad(object Item)
        {
            // Any non-mail item that loads sets this to null, so it holds only the most recently
            // loaded item when that item is mail.
            composeMailItem = Item as MailItem;
        }

        private void CurrentExplorer_Event()
        {
            // Selection is 1-based, so index 1 is the first selected item; if nothing is selected
            // or the first item is not mail, currentMailItem keeps its earlier value.
            if (Application.ActiveExplorer().Selection.Count > 0)
            {
                object selObject = Application.ActiveExplorer().Selection[1];

                if (selObject is MailItem)
                {
                    MailItem mail = selObject as MailItem;

                    currentMailItem = mail;
                }
            }
        }
        private void Inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector lobjInspector)
        {
            try
            {
                // Only these kinds of item get a panel; other windows, such as contacts, open
                // without a wrapper.
                if ((lobjInspector.CurrentItem is MailItem) ||
                (lobjInspector.CurrentItem is AppointmentItem) ||
                (lobjInspector.CurrentItem is MeetingItem) ||
                (lobjInspector.CurrentItem is TaskItem) ||
                (lobjInspector.CurrentItem is DistListItem) ||
                (lobjInspector.CurrentItem is CalendarModule) ||
                (lobjInspector.CurrentItem is JournalItem) ||
                (lobjInspector.CurrentItem is MailModule))
                {
                    // The new panel starts from the main panel's site and folder at the moment the
                    // window opens. A null anywhere along this chain throws
                    // NullReferenceException, which is swallowed, and the window opens without a
                    // panel.
                    var panelState = new PanelState(moWindowsHost.MainFrameControl.SidePanelControl.CurrentSite,moWindowsHost.MainFrameControl.SidePanelControl.FolderURL);

                    lobjInspectorWrappersValue.Add(lobjInspector, new InspectorWrapper(lobjInspector, panelState));
            }
            }
            catch (NullReferenceException ex)
            {
            }

           }
        #endregion

        #region Public Members

        /// <summary>
        /// The same dictionary that InspectorWrapper removes itself from when its window closes.
        /// </summary>
        public Dictionary<Inspector, InspectorWrapper> InspectorWrappers
        {
            get { return lobjInspectorWrappersValue; }
        }

        #endregion
        /// <summary>
        /// Toggles the main pane, resets its width to 300 each time, and sets the toolbar button's
        /// pressed state to match.
        /// </summary>
        private void lcmdStandardToolBar_Click(Office.CommandBarButton ctrl, ref bool cancelDefault)
        {
            

            moCustomTaskPane.Visible = !moCustomTaskPane.Visible;
            moCustomTaskPane.Width = 300;
            if (lcmdStandardToolBar != null)
            {
                if (moCustomTaskPane.Visible)
                {
                    lcmdStandardToolBar.State = Office.MsoButtonState.msoButtonDown;
                }
                else
                {
                    lcmdStandardToolBar.State = Office.MsoButtonState.msoButtonUp;
                }
            }
           
        }

        /// <summary>
        /// Flips the main pane's visibility; moCustomTaskPane_VisibleChanged then invalidates the
        /// ribbon if one is set.
        /// </summary>
        public void SetVisibility()
        {
            this.moCustomTaskPane.Visible = !moCustomTaskPane.Visible;
        }

        #region Methods

        /// <summary>
        /// Returns null when the conversion throws, because the exception is discarded.
        /// </summary>
        private stdole.IPictureDisp GetCommandbarButtonImage(Image poCommandbarImage)
        {
            stdole.IPictureDisp lopictImage = null;

            try
            {
                var imageList = new ImageList();
                imageList.Images.Add(poCommandbarImage);
                lopictImage = RibbonContextMenuAttachment.ConvertImage.Convert(poCommandbarImage);
            }
            catch (Exception ex)
            {

            }

            return lopictImage;
        }

        #endregion
    }
}
