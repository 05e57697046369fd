/*
 * Builds the right-click menus for the side panel's document list and carries out the chosen
 * commands against the current site. CreateContextMenu reads the list's bound DataTable, the
 * selected row's kind in its " " column and the URLLookUpDictionary.GetNorvevikURL result, then
 * assembles items through the GetMenuItem overloads and opens the menu at once. Each handler
 * checks SidePanel.NetStatus, then works through FileUtilities, DragNDrop, VersionHistory or
 * Connector.DeleteFile. Check-out, discard and delete run on pool threads via delegate BeginInvoke
 * and post their UI follow-up to the dispatcher. Cut and Paste share
 * SidePanelControl.mblnCutOperation and mdFileIndexPath, and SidePanelControl must be set before
 * any member runs.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SharePointConnector;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.IO;
using DataTable = System.Data.DataTable;
using System.Threading;
using Utility;
using System.Collections;
using System.Windows.Controls.Primitives;


#endregion

namespace ConnectorUI
{/// <summary>
/// This class represents the returned object of the selected context 
/// menu on sidepanel.
/// </summary>
    public class ContextMenu
    {
        #region VARAIABLES DECLARARTION
        /// <summary>
        /// Rebuilt after deletions so CreateFavoriteMenuItems runs against the favorites list that
        /// a folder delete may have just shortened and saved.
        /// </summary>
        UserFavorites mobjUserFavorites;
        /// <summary>
        /// The menu most recently built; each builder replaces it, assigns it to the list's
        /// ContextMenu and opens it, so only one instance is live at a time.
        /// </summary>
        public System.Windows.Controls.ContextMenu mocmContextMenu;
        /// <summary>
        /// Same signature as RoutedEventHandler; GetMenuItem wraps an instance of it in a
        /// RoutedEventHandler before subscribing it to the item's Click event.
        /// </summary>
        public delegate void RoutedEventHandlerDelegate(object sender, RoutedEventArgs e);
        /// <summary>
        /// Parameterless delegate type used in worker_DoWork to hand a lambda to
        /// Dispatcher.BeginInvoke, which needs a concrete delegate type rather than a bare lambda.
        /// </summary>
        public delegate void UpdaterDelegate();
        private ListViewUI loListViewUI;
        /// <summary>
        /// Calling BeginInvoke on a delegate of this type runs CheckoutCheckInDiscardCheckoutFile
        /// on a thread-pool thread; delegate BeginInvoke is available on .NET Framework only and
        /// throws PlatformNotSupportedException on .NET Core and later.
        /// </summary>
        private delegate void CheckoutDelegate(string pstrOperation, string[] lArrSelectedFiles);
        /// <summary>
        /// Lets lmiDeleteMenu_Click start DeleteFiles on a pool thread after the confirmation
        /// dialog has been answered on the UI thread.
        /// </summary>
        private delegate void DeleteDelegate(string[] lArrSelectedFileID, string[] lArrSelectedFiles);
        /// <summary>
        /// Used with Dispatcher.BeginInvoke to post the completion methods
        /// (CheckoutCheckInDiscardCheckoutFileUI, SidePanelRefreshList) back to the UI thread.
        /// </summary>
        private delegate void DoWorkDelegate();
        /// <summary>
        /// Replaced by GetConfigurationDetail with the document details read through
        /// DocumentConfiguration.
        /// </summary>
        private Utility.Document mobjDocument = new Document();
        private Utility.DocumentConfiguration mobjDocCogfig;
        /// <summary>
        /// Written on the pool thread by CheckoutCheckInDiscardCheckoutFile and read on the UI
        /// thread by CheckoutCheckInDiscardCheckoutFileUI; only an exact false produces a failure
        /// message, while true or null produce none.
        /// </summary>
        private bool? mblnOperationResult = false;
        /// <summary>
        /// Set together with mblnOperationResult so the UI step knows which failure message belongs
        /// to the result; it keeps its previous value when the requested operation matches neither
        /// known name.
        /// </summary>
        private string mstrOperation = string.Empty;
        /// <summary>
        /// Static, so it is shared by every ContextMenu instance; DeleteFiles sets it when a delete
        /// returns false, which ends the row scan for that URL, and SidePanelRefreshList reads it
        /// to decide whether to show the permission message.
        /// </summary>
        public static Boolean lblnDeleteFalse;
        /// <summary>
        /// Its DoWork handler is worker_DoWork, which waits two seconds and then performs the whole
        /// confirm-and-delete flow on the main frame's dispatcher.
        /// </summary>
        private BackgroundWorker worker;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// property representing the sidepanel control.
        /// </summary>
        public SidePanel SidePanelControl { get; set; }

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// SidePanelControl is not set here; callers must assign it before building menus or
        /// clicking items, because every member dereferences it without a null check.
        /// </summary>
        public ContextMenu()
        {
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
        }
        #endregion

        /// <summary>
        /// Event fired when clicked on Add New SharePoint Site Doc Lib MenuItem of ContextMenu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddNewIgniteSiteClick_Click(object sender, RoutedEventArgs e)
        {
             // A click is ignored when the main frame has no doclibViewer; SidePanelControl and
             // its MainFrameControl are assumed to exist.
             if (SidePanelControl.MainFrameControl.doclibViewer != null)
                 SidePanelControl.MainFrameControl.doclibViewer.OnAddNewIgniteSiteClick();
        }

        /// <summary>
        /// Event fired when clicked on Add New MOC Site Doc Lib MenuItem of ContextMenu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddNewMOCSiteClick_Click(object sender, RoutedEventArgs e)
        {
            if (SidePanelControl.MainFrameControl.doclibViewer != null)
                SidePanelControl.MainFrameControl.doclibViewer.OnAddNewMOCSiteClick();
        }

        #region METHODS
        /// <summary>
        /// method creates and fills the context menu 
        /// for the side panel control
        /// </summary>
        public void CreateAddNewSiteContextMenu()
        {
            // Empties the previous menu before a new one replaces it, so the old instance, which
            // may still be referenced elsewhere, holds no items.
            if (mocmContextMenu != null)
                mocmContextMenu.Items.Clear();
            mocmContextMenu = new System.Windows.Controls.ContextMenu();

            // The icon path is a relative pack resource URI and "SimpleMenuItem" must be a style
            // key reachable from SidePanelControl; GetMenuItem handles a missing resource.
            mocmContextMenu.Items.Add(GetMenuItem("Add Mangoapps Account", "SimpleMenuItem", "/ConnectorUI;component/Resources/moc/moc_logo.ico", OnAddNewMOCSiteClick_Click));

            Separator separator = new Separator();
            mocmContextMenu.Items.Add(separator);

            mocmContextMenu.Items.Add(GetMenuItem("Add Sharepoint Account", "SimpleMenuItem", "/ConnectorUI;component/Resources/ignite/ignite_logo.ico", OnAddNewIgniteSiteClick_Click));


            // Attaching the menu to the list, setting the side panel as placement target and
            // setting IsOpen shows it immediately instead of waiting for WPF's own right-click
            // routing.
            SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
            mocmContextMenu.PlacementTarget = SidePanelControl;
            mocmContextMenu.IsOpen = true;
        }
        /// <summary>
        /// method creates and fills the context menu 
        /// for the side panel control
        /// </summary>
        public void CreateContextMenu()
        {
            try
            {
                // SelectedIndex is -1 when no row is selected; that case skips the item menus and
                // builds the background menu from SidePanelControl.mstrNavigateURL instead.
                int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                // If DataContext is not a DataTable the cast yields null and the Rows access below
                // throws; the catch at the end logs it and no menu opens.
                DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                if (ltblDataTable.Rows.Count > 0)
                {
                    // Renames the "Type" column to a single space on the shared table; every kind
                    // lookup in this class reads row[" "], and once renamed the Contains check is
                    // false so the rename happens only once per table.
                    if (ltblDataTable.Columns.Contains("Type"))
                        ltblDataTable.Columns["Type"].ColumnName = " ";
                }

                if (ltblDataTable != null && ltblDataTable.Rows.Count > 0)
                {
                    if (mocmContextMenu != null)
                        mocmContextMenu.Items.Clear();
                    string lstrURL = string.Empty;
                    if (SidePanelControl.FolderURL.Contains(SidePanelControl.CurrentSite.URL))
                        lstrURL = SidePanelControl.FolderURL;
                    else
                        lstrURL = SidePanelControl.CurrentSite.URL;
                    // While search results are listed the folder URL contains "~Search", so the
                    // URL is reduced through Helper.GetBaseURL before the lookup.
                    if (SidePanelControl.FolderURL.Contains("~Search"))
                        lstrURL = Helper.GetBaseURL(lstrURL);
                    // An empty lookup result is the test used throughout this method: only then
                    // are Open In Browser, Copy Link, Copy Address and Properties added for
                    // folders, libraries, sites and the background.
                    string lstrMOCURL = URLLookUpDictionary.GetNorvevikURL(lstrURL);

                    if (lintSelectedIndex != -1)
                    {
                        string[] lstrSelectedFiles;
                        // The five-argument DragNDrop is built only to read the current
                        // multi-selection; its length decides between single-item and multi-item
                        // menus.
                        DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL, SidePanelControl, SidePanelControl.MainFrameControl);
                        lstrSelectedFiles = loDargDrop.GetSelection();

                        // The row kind is trimmed and upper-cased, so "Folder" and "FOLDER" match
                        // the same case; any value other than the four named kinds, including an
                        // empty one, is treated as a file by the default branch.
                        switch (ltblDataTable.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper())
                        {
                            // The parent-folder row only offers Open, plus Copy Address when the
                            // lookup result is empty.
                            case "FOLDERUP":
                                mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                mocmContextMenu.Items.Add(GetMenuItem("Open", "SimpleMenuItem", lmiOpenMenu_Click));
                                if (lstrMOCURL == string.Empty)
                                {
                                    Separator separator = new Separator();
                                    mocmContextMenu.Items.Add(separator);
                                    mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyAddressMenu_Click));
                                }
                                SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
                                mocmContextMenu.PlacementTarget = SidePanelControl;
                                mocmContextMenu.IsOpen = true;
                                break;
                            case "FOLDER":
                                mocmContextMenu = new System.Windows.Controls.ContextMenu();

                                // A single selected folder gets Open, Delete and the
                                // lookup-dependent items; several selected folders get only copy
                                // items and Delete.
                                if (lstrSelectedFiles.Length == 1)
                                {
                                    mocmContextMenu.Items.Add(GetMenuItem("Open", "SimpleMenuItem", lmiOpenMenu_Click));
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Open In Browser", "SimpleMenuItem", lmiOpenBrowserMenu_Click));
                                        Separator separator = new Separator();
                                        mocmContextMenu.Items.Add(separator);
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Link", "SimpleMenuItem", lmiCopyLink1Menu_Click));
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyLinkMenu_Click));
                                        Separator separator2 = new Separator();
                                        mocmContextMenu.Items.Add(separator2);
                                    }
                                    else
                                    {
                                        Separator separator = new Separator();
                                        mocmContextMenu.Items.Add(separator);
                                    }

                                    // Delete is offered for a single folder whatever the lookup
                                    // result, with its icon from the Resources folder.
                                    mocmContextMenu.Items.Add(GetMenuItem("Delete", "SimpleMenuItem", "/ConnectorUI;component/Resources/delete.png", lmiDeleteMenu_Click));

                                    if (lstrMOCURL == string.Empty)
                                    {
                                        Separator separator1 = new Separator();
                                        mocmContextMenu.Items.Add(separator1);

                                        mocmContextMenu.Items.Add(GetMenuItem("Properties", "SimpleMenuItem", "/ConnectorUI;component/Resources/propertise.png", lmiPropertyMenu_Click));
                                    }
                                }
                                else
                                {
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Link", "SimpleMenuItem", lmiCopyLink1Menu_Click));
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyLinkMenu_Click));
                                        Separator separator = new Separator();
                                        mocmContextMenu.Items.Add(separator);
                                    }
                                    mocmContextMenu.Items.Add(GetMenuItem("Delete", "SimpleMenuItem", "/ConnectorUI;component/Resources/delete.png", lmiDeleteMenu_Click));
                                }
                                SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
                                mocmContextMenu.PlacementTarget = SidePanelControl;
                                mocmContextMenu.IsOpen = true;
                                break;
                            // Libraries and sites share one menu; with several selected and a
                            // non-empty lookup result no menu is built, so nothing opens.
                            case "DOCLIB":
                            case "SITE":
                                if (lstrSelectedFiles.Length == 1)
                                {
                                    mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                    mocmContextMenu.Items.Add(GetMenuItem("Open", "SimpleMenuItem", lmiOpenMenu_Click));

                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Open In Browser", "SimpleMenuItem", lmiOpenBrowserMenu_Click));
                                        Separator separator = new Separator();
                                        mocmContextMenu.Items.Add(separator);
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyAddressMenu_Click));
                                    }
                                    SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
                                    mocmContextMenu.PlacementTarget = SidePanelControl;
                                    mocmContextMenu.IsOpen = true;
                                }
                                else
                                {
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyAddressMenu_Click));
                                        SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
                                        mocmContextMenu.PlacementTarget = SidePanelControl;
                                        mocmContextMenu.IsOpen = true;
                                    }
                                }
                                break;
                            // Files: a single selection gets the full file menu with check-in
                            // state items, several selections get a reduced menu driven by counts
                            // gathered over the selection.
                            default:
                                mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                if (lstrSelectedFiles.Length == 1)
                                {
                                    mocmContextMenu.Items.Add(GetMenuItem("Open", "SimpleMenuItem", lmiOpenMenu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Open In Browser", "SimpleMenuItem", lmiOpenBrowserMenu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Save As...", "SimpleMenuItem", lmiSaveAsMenu_Click));
                                    Separator separator1 = new Separator();
                                    mocmContextMenu.Items.Add(separator1);

                                    mocmContextMenu.Items.Add(GetMenuItem("Cut", "SimpleMenuItem", lmiCutMenu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Copy File", "SimpleMenuItem", lmiCopyFileMenu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Copy Link", "SimpleMenuItem", lmiCopyLink1Menu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyLinkMenu_Click));

                                    Separator separator11 = new Separator();
                                    mocmContextMenu.Items.Add(separator11);

                                    // Paste appears only while a cut is pending; lmiCutMenu_Click
                                    // sets the flag and lmiPasteMenu_Click clears it once every
                                    // cut original has been deleted.
                                    if (SidePanelControl.mblnCutOperation)
                                        mocmContextMenu.Items.Add(GetMenuItem("Paste", "SimpleMenuItem", lmiPasteMenu_Click));

                                    mocmContextMenu.Items.Add(GetMenuItem("Delete", "SimpleMenuItem", "/ConnectorUI;component/Resources/delete.png", lmiDeleteMenu_Click));
                                    Separator separator2 = new Separator();
                                    mocmContextMenu.Items.Add(separator2);

                                    // The check-out state is read only when the listing carries
                                    // ows_CheckedOutUserId; without that column no CheckIn,
                                    // CheckOut, Discard or Approve/Reject item is added.
                                    if (ltblDataTable.Columns.Contains("ows_CheckedOutUserId"))
                                    {
                                        // Splits the value on '#'; "7#abc" gives {"7","abc"} and
                                        // counts as checked out, "7#" gives {"7",""} and offers
                                        // CheckOut, while "" gives one element and adds no
                                        // check-out item at all.
                                        string[] larrCheckedOut = Regex.Split(ltblDataTable.Rows[lintSelectedIndex]["ows_CheckedOutUserId"].ToString().Trim(), "#");
                                        if (larrCheckedOut.Length > 1)
                                        {
                                            if (larrCheckedOut[1].Trim() != string.Empty)
                                            {
                                                // Only when ows__Level equals 255 are CheckIn and
                                                // Discard CheckOut offered; a non-numeric level
                                                // makes Convert.ToInt32 throw, which the outer catch
                                                // logs and no menu opens.
                                                Int32 lintCheckedOut = Convert.ToInt32(ltblDataTable.Rows[lintSelectedIndex]["ows__Level"].ToString());
                                                if (lintCheckedOut == 255)
                                                {
                                                    mocmContextMenu.Items.Add(GetMenuItem("CheckIn", "SimpleMenuItem", "/ConnectorUI;component/Resources/checkIn.png", lmiCheckInFileMenu_Click));
                                                    mocmContextMenu.Items.Add(GetMenuItem("Discard CheckOut", "SimpleMenuItem", "/ConnectorUI;component/Resources/discardCheckOut.png", lmiDiscardCheckOutFileMenu_Click));
                                                }
                                            }
                                            else
                                                mocmContextMenu.Items.Add(GetMenuItem("CheckOut", "SimpleMenuItem", "/ConnectorUI;component/Resources/checkOut.png", lmiCheckOutFileMenu_Click));
                                        }

                                        // Approve/Reject is added only when the library settings
                                        // allow it and the file is not checked out, using the same
                                        // split as above: fewer than two parts or an empty second
                                        // part.
                                        if (SidePanelControl.loDocLibrarySettings.ApproveReject)
                                        {
                                            if (larrCheckedOut.Length < 2 || larrCheckedOut[1].Trim() == string.Empty)
                                                mocmContextMenu.Items.Add(GetMenuItem("Approve/Reject", "SimpleMenuItem", "/ConnectorUI;component/Resources/approveReject.png", lmiApproveRejectMenu_Click));
                                        }
                                    }

                                    if (lstrSelectedFiles.Length == 1)
                                        mocmContextMenu.Items.Add(GetMenuItem("Version History", "SimpleMenuItem", "/ConnectorUI;component/Resources/revisionHistorySmall.png", lmiVersionHistoryMenu_Click));

                                    // Properties sits after a separator and is added only when the
                                    // lookup result is empty.
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        Separator separator3 = new Separator();
                                        mocmContextMenu.Items.Add(separator3);
                                        mocmContextMenu.Items.Add(GetMenuItem("Properties", "SimpleMenuItem", "/ConnectorUI;component/Resources/propertise.png", lmiPropertyMenu_Click));
                                    }
                                }
                                else
                                {
                                    // For a multi-selection, counts folders, checked-out files and
                                    // not-checked-out files so the items below can require that
                                    // every selected entry qualifies.
                                    string lstrCheckOut = string.Empty;
                                    int lintFoldersCount = 0;
                                    int lintCheckedOut = 0, lintNonCheckedOut = 0;
                                    DataTable ltbloDataTable = new DataTable();
                                    // Sets CaseSensitive on the shared listing table itself, so
                                    // the change persists for other code that uses the same table.
                                    ltblDataTable.CaseSensitive = false;
                                    for (int lintSelectedFilesLength = 0; lintSelectedFilesLength < lstrSelectedFiles.Length; lintSelectedFilesLength++)
                                    {
                                        if (ltblDataTable != null && ltblDataTable.Rows.Count > 0)
                                        {
                                            // The listing stores escaped URLs, so each selected
                                            // path is escaped first; "/Docs/My File.docx" becomes
                                            // "/Docs/My%20File.docx" before the ordinal string
                                            // comparison.
                                            IEnumerable<DataRow> lquery1 = ltblDataTable.AsEnumerable().Where(n => n.Field<string>("URL") == Uri.EscapeUriString(lstrSelectedFiles[lintSelectedFilesLength].Trim()));
                                            // CopyToDataTable throws InvalidOperationException on
                                            // an empty sequence, so a selected URL with no
                                            // matching row ends in the catch and no menu opens.
                                            ltbloDataTable = lquery1.CopyToDataTable();
                                            foreach (DataRow row in ltbloDataTable.Rows)
                                            {
                                                if (row[" "].ToString().Trim().ToUpper() != "FOLDER")
                                                {
                                                    if (ltblDataTable.Columns.Contains("ows_CheckedOutUserId"))
                                                    {
                                                        // Same test as the single-file case, but
                                                        // ElementAtOrDefault tolerates a value without '#':
                                                        // "5" yields a null second part, replaced by empty,
                                                        // and counts as not checked out.
                                                        if ((row["ows_CheckedOutUserId"].ToString().Trim().Split('#').ElementAtOrDefault(1) ?? string.Empty) != string.Empty)
                                                        {
                                                            lintCheckedOut += 1;
                                                        }
                                                        else
                                                        {
                                                            lintNonCheckedOut += 1;
                                                        }
                                                    }
                                                }
                                                else
                                                    lintFoldersCount += 1;
                                            }
                                        }
                                    }

                                    // Cut is offered only when the selection contains no folders.
                                    if (lintFoldersCount == 0)
                                        mocmContextMenu.Items.Add(GetMenuItem("Cut", "SimpleMenuItem", lmiCutMenu_Click));
                                    // The Copy submenu is always offered when the lookup result is
                                    // empty; with a non-empty result it appears only when no
                                    // folder is selected.
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        MenuItem loCopy = GetMenuItem("Copy", "SimpleMenuItem");
                                        loCopy.Items.Add(GetMenuItem("File", "SimpleMenuItem", lmiCopyFileMenu_Click));
                                        loCopy.Items.Add(GetMenuItem("Link", "SimpleMenuItem", lmiCopyLink1Menu_Click));
                                        loCopy.Items.Add(GetMenuItem("Address", "SimpleMenuItem", lmiCopyLinkMenu_Click));
                                        mocmContextMenu.Items.Add(loCopy);

                                        Separator separator11 = new Separator();
                                        mocmContextMenu.Items.Add(separator11);
                                    }
                                    else if (lintFoldersCount == 0)
                                    {
                                        MenuItem loCopy = GetMenuItem("Copy", "SimpleMenuItem");
                                        loCopy.Items.Add(GetMenuItem("File", "SimpleMenuItem", lmiCopyFileMenu_Click));
                                        loCopy.Items.Add(GetMenuItem("Link", "SimpleMenuItem", lmiCopyLink1Menu_Click));
                                        loCopy.Items.Add(GetMenuItem("Address", "SimpleMenuItem", lmiCopyLinkMenu_Click));
                                        mocmContextMenu.Items.Add(loCopy);

                                        Separator separator11 = new Separator();
                                        mocmContextMenu.Items.Add(separator11);
                                    }
                                    if (SidePanelControl.mblnCutOperation)
                                        mocmContextMenu.Items.Add(GetMenuItem("Paste", "SimpleMenuItem", lmiPasteMenu_Click));

                                    mocmContextMenu.Items.Add(GetMenuItem("Delete", "SimpleMenuItem", "/ConnectorUI;component/Resources/delete.png", lmiDeleteMenu_Click));
                                    // With 3 selected files, 3 checked out offers Discard Check
                                    // Out, 0 checked out offers CheckOut, and 2 checked out offers
                                    // neither; any folder in the selection suppresses both.
                                    if (lintFoldersCount == 0)
                                    {
                                        if (lintCheckedOut == lstrSelectedFiles.Length)
                                        {
                                            Separator separator11 = new Separator();
                                            mocmContextMenu.Items.Add(separator11);
                                            mocmContextMenu.Items.Add(GetMenuItem("Discard Check Out", "SimpleMenuItem", "/ConnectorUI;component/Resources/discardCheckOut.png", lmiDiscardCheckOutFileMenu_Click));
                                        }
                                        else if (lintNonCheckedOut == lstrSelectedFiles.Length)
                                        {
                                            Separator separator11 = new Separator();
                                            mocmContextMenu.Items.Add(separator11);
                                            mocmContextMenu.Items.Add(GetMenuItem("CheckOut", "SimpleMenuItem", "/ConnectorUI;component/Resources/checkOut.png", lmiCheckOutFileMenu_Click));
                                        }
                                    }
                                }
                                // The file menu is attached and opened for both single and
                                // multiple selections.
                                SidePanelControl.lstSharePointSiteDocLib.ContextMenu = mocmContextMenu;
                                mocmContextMenu.PlacementTarget = SidePanelControl;
                                mocmContextMenu.IsOpen = true;
                                break;
                        }

                    }
                    else if (SidePanelControl.mstrNavigateURL.Length > 0)
                    {
                        // With nothing selected, the second element of mstrNavigateURL names the
                        // kind of the current location, compared trimmed and upper-cased.
                        switch (SidePanelControl.mstrNavigateURL[1].Trim().ToUpper())
                        {
                            // At site level the background menu offers only browser and address
                            // items, and only for an empty lookup result; it is opened without
                            // being assigned to the list.
                            case "SITE":
                                if (lstrMOCURL == string.Empty)
                                {
                                    mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                    mocmContextMenu.Items.Add(GetMenuItem("Open In Browser", "SimpleMenuItem", lmiOpenBrowserMenu_Click));
                                    mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyAddressMenu_Click));
                                    mocmContextMenu.PlacementTarget = SidePanelControl;
                                    mocmContextMenu.IsOpen = true;
                                }
                                break;
                            default:
                                // Search results get no background menu; elsewhere it offers
                                // sorting, copy address, paste, and new folder or document.
                                if (SidePanelControl.mstrFileType.ToUpper() != "SEARCH")
                                {
                                    mocmContextMenu = new System.Windows.Controls.ContextMenu();
                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Open In Browser", "SimpleMenuItem", lmiOpenBrowserMenu_Click));
                                        Separator separator = new Separator();
                                        mocmContextMenu.Items.Add(separator);
                                    }

                                    MenuItem menuItemSortBy = GetMenuItem("Sort By", "SimpleMenuItem");
                                    mocmContextMenu.Items.Add(menuItemSortBy);

                                    menuItemSortBy.Items.Add(GetMenuItem("Type", "SimpleMenuItem", lmiSortTypeMenu_Click));
                                    menuItemSortBy.Items.Add(GetMenuItem("Name", "SimpleMenuItem", lmiSortNameMenu_Click));
                                    menuItemSortBy.Items.Add(GetMenuItem("Modified", "SimpleMenuItem", lmiSortModifiedMenu_Click));
                                    menuItemSortBy.Items.Add(GetMenuItem("Modified By", "SimpleMenuItem", lmiSortModifiedByMenu_Click));

                                    Separator separator2 = new Separator();
                                    mocmContextMenu.Items.Add(separator2);

                                    if (lstrMOCURL == string.Empty)
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Copy Address", "SimpleMenuItem", lmiCopyAddressMenu_Click));
                                        Separator separator1 = new Separator();
                                        mocmContextMenu.Items.Add(separator1);
                                    }

                                    // Paste is offered when the clipboard holds a file drop list,
                                    // an image, audio, or the shell's FileGroupDescriptor format
                                    // for virtual files, which lmiPasteMenu_Click handles through
                                    // PasteOutlookFile.
                                    IDataObject iData = System.Windows.Clipboard.GetDataObject();
                                    if (Clipboard.ContainsFileDropList() || Clipboard.ContainsImage() || Clipboard.ContainsAudio() || iData.GetDataPresent("FileGroupDescriptor"))
                                    {
                                        mocmContextMenu.Items.Add(GetMenuItem("Paste", "SimpleMenuItem", lmiPasteMenu_Click));
                                        Separator separator22 = new Separator();
                                        mocmContextMenu.Items.Add(separator22);
                                    }

                                    // The New submenu holds Folder and a document entry separated
                                    // by a separator; their handlers open the AddFolder dialog
                                    // with true and false respectively.
                                    MenuItem menuItemNew = GetMenuItem("New", "SimpleMenuItem");
                                    mocmContextMenu.Items.Add(menuItemNew);
                                    menuItemNew.Items.Add(GetMenuItem("Folder", "SimpleMenuItem", "/ConnectorUI;component/Resources/folder.png", lmiNewFolderMenu_Click));

                                    Separator separator3 = new Separator();
                                    menuItemNew.Items.Add(separator3);

                                    menuItemNew.Items.Add(GetMenuItem("Word Document", "SimpleMenuItem", "/ConnectorUI;component/Resources/document.png", lmiNewDocumentMenu_Click));

                                    mocmContextMenu.PlacementTarget = SidePanelControl;
                                    mocmContextMenu.IsOpen = true;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception lobjException)
            {
                // Every failure while building a menu is logged at Debug level under this method's
                // name, and the user sees no menu and no message.
                Helper.WriteToLogFile("ContextMenu.CreateContextMenu_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        ///  method returns a preformated menu items for the 
        /// context menu
        /// </summary>
        /// <param name="pstrHeader">Caption</param>
        /// <param name="pstrResourceName">Resource name</param>
        /// <returns>Preformated menu item.</returns>
        public MenuItem GetMenuItem(string pstrHeader, string pstrResourceName)
        {
            // Builds an item with no icon source and no Click handler, used for submenu parents
            // such as Copy, Sort By and New.
            return GetMenuItem(pstrHeader, pstrResourceName, string.Empty, null);
        }

        /// <summary>
        ///  method returns a preformated menu items for the 
        /// context menu
        /// </summary>
        /// <param name="pstrHeader">Caption</param>
        /// <param name="pstrResourceName">Resource name</param>
        /// <param name="poEventHandlerDelegate">Event</param>
        /// <returns>Preformated menu item.</returns>
        public MenuItem GetMenuItem(string pstrHeader, string pstrResourceName, RoutedEventHandlerDelegate poEventHandlerDelegate)
        {
            return GetMenuItem(pstrHeader, pstrResourceName, string.Empty, poEventHandlerDelegate);
        }

        /// <summary>
        ///  method returns a preformated menu items for the 
        /// context menu
        /// </summary>
        /// <param name="pstrHeader">Caption</param>
        /// <param name="pstrResourceName">Resource name</param>
        /// <param name="pstrImagePath">Image path</param>
        /// <param name="poEventHandlerDelegate">Event</param>
        /// <returns>Preformated menu item.</returns>
        public MenuItem GetMenuItem(string pstrHeader, string pstrResourceName, string pstrImagePath, RoutedEventHandlerDelegate poEventHandlerDelegate)
        {
            // Passes a null name, so the item's Name property is left unset.
            return GetMenuItem(pstrHeader, null, pstrResourceName, pstrImagePath, poEventHandlerDelegate);
        }

        /// <summary>
        ///  method returns a preformated menu items for the 
        /// context menu
        /// </summary>
        /// <param name="pstrHeader">Caption</param>
        /// <param name="pstrName">Name</param>
        /// <param name="pstrResourceName">Resource name</param>
        /// <param name="pstrImagePath">Image path</param>
        /// <param name="poEventHandlerDelegate">Event</param>
        /// <returns>Preformated menu item.</returns>
        public MenuItem GetMenuItem(string pstrHeader, string pstrName, string pstrResourceName, string pstrImagePath, RoutedEventHandlerDelegate poEventHandlerDelegate)
        {
            // The item is created before anything that can throw, so the caller always receives an
            // item, though it may lack style, handler or icon when a later step fails.
            MenuItem lmiMenuItem = null;
            try
            {
                lmiMenuItem = new MenuItem();
                lmiMenuItem.Header = pstrHeader;
                if (pstrName != null)
                    lmiMenuItem.Name = pstrName;
                // FindResource searches SidePanelControl's resources upward to the application and
                // throws when the key is missing; the catch then returns the item with only its
                // header and name.
                lmiMenuItem.Style = (Style)SidePanelControl.FindResource(pstrResourceName);

                // A null handler leaves Click unsubscribed, which submenu parents rely on so
                // clicking them only opens their children.
                if (poEventHandlerDelegate != null)
                    lmiMenuItem.Click += new RoutedEventHandler(poEventHandlerDelegate);

                // Every item gets an 18 by 18 Image, with no source when the path is empty, so
                // captions line up whether or not an icon is shown.
                Image loImage = new Image();
                if (pstrImagePath != string.Empty)
                    loImage.Source = new BitmapImage(new Uri(pstrImagePath, UriKind.Relative));
                loImage.Width = 18;
                loImage.Height = 18;
                lmiMenuItem.Icon = loImage;
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.GetMenuItem_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
            return lmiMenuItem;
        }

        #region EVENT HANDLER
        /// <summary>
        /// method handles the opening of the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiOpenMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every handler in this class starts with the same connectivity check and shows
                // the same connection-error box when it fails, doing nothing else.
                if (SidePanel.NetStatus())
                {
                    // The side panel is told a context menu action is under way before either
                    // navigation or file opening starts.
                    SidePanelControl.mblnContextMenuOpen = true;
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    // Folders, parent folder, sites and libraries are opened by reusing the list's
                    // double-click handler with null arguments; any other kind is treated as a
                    // file.
                    if (ltblDataTable.Rows[lintSelectedIndex][" "].ToString().ToUpper().Trim() == "FOLDER" ||
                        ltblDataTable.Rows[lintSelectedIndex][" "].ToString().ToUpper().Trim() == "FOLDERUP" ||
                        ltblDataTable.Rows[lintSelectedIndex][" "].ToString().ToUpper().Trim() == "SITE" ||
                        ltblDataTable.Rows[lintSelectedIndex][" "].ToString().ToUpper().Trim() == "DOCLIB")
                        SidePanelControl.lstSharePointSiteDocLib_MouseDoubleClick(null, null);
                    else
                    {
                        // The URL is read on the UI thread before the thread starts, so the new
                        // thread only calls OpenFile and never touches the DataTable.
                        string lstrURL = ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString().Trim();
                        FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                           SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                           SidePanelControl.mstrFolderURL);
                        // A dedicated foreground thread keeps the UI responsive while the file
                        // opens; being foreground it keeps the process alive until OpenFile
                        // returns.
                        Thread fileWorker = new Thread(delegate()
                        {
                            loFileUtilities.OpenFile(lstrURL);
                        });
                        // The single-threaded apartment must be set before Start, because
                        // components used from the thread, such as the clipboard or COM objects,
                        // require STA.
                        fileWorker.SetApartmentState(ApartmentState.STA);
                        fileWorker.Start();
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiOpenMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the opening of the file in Browser
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiOpenBrowserMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    string lstrURL = string.Empty;
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;

                    // This FileUtilities overload takes the folder URL and site but no list, since
                    // only URL rewriting is needed here.
                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl, SidePanelControl, SidePanelControl.mstrFolderURL, SidePanelControl.CurrentSite);
                    if (lintSelectedIndex != -1)
                    {
                        DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;
                        lstrURL = Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString());

                        // Special characters are rewritten only when mblnSiteExists is not true,
                        // which covers both false and null.
                        if (SidePanelControl.mblnSiteExists != true)
                            lstrURL = loFileUtilities.ReplaceSpecialCharacterofURL(SidePanelControl.CurrentSite, lstrURL);
                        string lstrType = ListViewUI.GetType(SidePanelControl.CurrentSite.URL, lstrURL.ToString());

                        string lstrPath = lstrURL;
                        string lstrFile;
                        if (lstrType != "FOLDER" && lstrType != "DOCLIB")
                        {
                            lstrFile = lstrPath.Substring(lstrPath.LastIndexOf("/"));
                            lstrPath = lstrPath.Replace(lstrFile, " ");
                        }

                        bool lblnFolderBrowse = true;
                        if (lblnFolderBrowse)
                        {
                            // When the item's URL has a lookup result, the row's ows_FileURL is
                            // opened if the listing has that column, otherwise the lookup URL;
                            // Process.Start on a URL opens the default browser on .NET Framework.
                            string lstrMOCURL = URLLookUpDictionary.GetNorvevikURL(lstrURL);
                            if (lstrMOCURL != string.Empty)
                            {
                                string ViewURL = string.Empty;
                                if (ltblDataTable.Columns.Contains("ows_FileURL"))
                                {
                                    ViewURL = ltblDataTable.Rows[lintSelectedIndex]["ows_FileURL"].ToString();
                                    System.Diagnostics.Process.Start(ViewURL);
                                }
                                else
                                {
                                    ViewURL = lstrMOCURL;
                                    System.Diagnostics.Process.Start(ViewURL);
                                }
                            }
                            else
                            {
                                // Without a lookup result, internal names in the URL are replaced
                                // before the address is handed to the browser.
                                lstrURL = loFileUtilities.ReplaceInternalNameOfURL(SidePanelControl.CurrentSite, lstrURL);
                                System.Diagnostics.Process.Start(lstrURL);
                            }
                        }

                        else
                        {
                            string lstrStringToNotify = lstrURL.Substring(lstrURL.LastIndexOf("/") + 1);
                            ConnectorHelper.ShowMessage(" ( " + lstrStringToNotify + " )  cannot be found at the specified directory level. The directory name may have changed.", "Directory not found", "Ok", "Error");
                        }

                    }
                    else
                    {
                        // With no row selected the current folder is opened, using its lookup URL
                        // after special-character rewriting when one exists, otherwise the folder
                        // URL with both rewrites.
                        string lstrMOCURL = URLLookUpDictionary.GetNorvevikURL(SidePanelControl.mstrFolderURL);
                        if (lstrMOCURL != string.Empty)
                        {
                            string mocURL = loFileUtilities.ReplaceSpecialCharacterofURL(SidePanelControl.CurrentSite, lstrMOCURL);
                            System.Diagnostics.Process.Start(mocURL);
                        }
                        else
                        {
                            lstrURL = loFileUtilities.ReplaceSpecialCharacterofURL(SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL);
                            lstrURL = loFileUtilities.ReplaceInternalNameOfURL(SidePanelControl.CurrentSite, lstrURL);
                            System.Diagnostics.Process.Start(lstrURL);
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiOpenBrowserMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the save as of the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSaveAsMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                        SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                        SidePanelControl.mstrFolderURL);

                    // SaveFile receives the whole table and the selected index and resolves the
                    // item itself.
                    loFileUtilities.SaveFile(ltblDataTable, lintSelectedIndex);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSaveAsMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the cut of the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiCutMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    // The cut flag is raised before copying, so menus built from now on offer
                    // Paste.
                    SidePanelControl.mblnCutOperation = true;
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable lstrSelectedDT = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                        SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                        SidePanelControl.mstrFolderURL);
                    // Makes the same CopyFile(true) call as the Copy File item; the cut differs
                    // only in the flag above and the records kept below.
                    loFileUtilities.CopyFile(true);

                    DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                        SidePanelControl.mstrFolderURL, SidePanelControl, SidePanelControl.MainFrameControl);
                    string[] lstrSelectedFile = loDargDrop.GetSelection();
                    // The previous cut list is discarded so only the current selection is removed
                    // by a later paste.
                    if (SidePanelControl.mdFileIndexPath != null)
                        SidePanelControl.mdFileIndexPath.Clear();
                    foreach (string ls in lstrSelectedFile)
                    {
                        // For each selected URL, finds the row whose unescaped URL matches and
                        // records its ows_ID as an integer under the URL; lmiPasteMenu_Click later
                        // deletes each original with that pair. Duplicate URLs make Dictionary.Add
                        // throw and the catch logs it.
                        for (int i = 0; i < SidePanelControl.mdtSortDirectoryListing.Rows.Count; i++)
                        {
                            if (ls == Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()))
                            {
                                // The static SidePanel.mstrItemId is left holding the ID of the
                                // last matched item.
                                SidePanel.mstrItemId = SidePanelControl.mdtSortDirectoryListing.Rows[i]["ows_ID"].ToString();
                                SidePanelControl.mdFileIndexPath.Add(ls, Convert.ToInt32(SidePanel.mstrItemId));
                                break;
                            }
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCutMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the checkout of the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        public void lmiCheckOutFileMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    // The hourglass appears before the pool thread starts; this method does not
                    // remove it.
                    SidePanelControl.MainFrameControl.ShowHourGlass();

                    // This three-argument DragNDrop is enough to read the selection.
                    DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                        SidePanelControl.mstrFolderURL);
                    string[] lstrSelectedFile = loDargDrop.GetSelection();

                    CheckoutDelegate loCheckoutDelegate = new CheckoutDelegate(CheckoutCheckInDiscardCheckoutFile);
                    // Fire-and-forget: no callback is given and EndInvoke is never called, so
                    // CheckoutCheckInDiscardCheckoutFile must catch its own exceptions, which it
                    // does.
                    loCheckoutDelegate.BeginInvoke("CheckOut", lstrSelectedFile, null, null);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCheckOutFileMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Runs on a pool thread: performs "CheckOut" or "DiscardCheckOut" through FileUtilities,
        /// stores the outcome in mblnOperationResult and mstrOperation, marks the main frame's
        /// operation completed and posts CheckoutCheckInDiscardCheckoutFileUI; any other operation
        /// name performs nothing but still posts the UI step.
        /// </summary>
        public void CheckoutCheckInDiscardCheckoutFile(string pstrOperation, string[] lArrSelectedFiles)
        {
            try
            {
                FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                     SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                     SidePanelControl.mstrFolderURL);
                if (pstrOperation == "CheckOut")
                {
                    mstrOperation = "CheckOut";
                    mblnOperationResult = loFileUtilities.CheckOutfiles(lArrSelectedFiles);
                }
                else if (pstrOperation == "DiscardCheckOut")
                {
                    mstrOperation = "DiscardCheckOut";
                    mblnOperationResult = loFileUtilities.DiscardCheckOutfiles(lArrSelectedFiles);
                }
                // Carries FileUtilities.SelectedItem into the side panel before the list is
                // refreshed.
                SidePanelControl.mstrSelectedItem = loFileUtilities.SelectedItem;

                SidePanelControl.MainFrameControl.OperationCompleted = true;
                // Posting with Dispatcher.BeginInvoke does not wait, so this thread ends as soon
                // as the UI step is queued.
                SidePanelControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DoWorkDelegate(CheckoutCheckInDiscardCheckoutFileUI));
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.CheckoutCheckInDiscardCheckoutFile() " + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Reports a failed check out operation and refreshes the list.
        /// </summary>
        public void CheckoutCheckInDiscardCheckoutFileUI()
        {
            try
            {
                // A cancelled operation only re-enables the list; no message is shown and the list
                // is not refreshed.
                if (SidePanelControl.MainFrameControl.OperationCancelled)
                {
                    SidePanelControl.lstSharePointSiteDocLib.IsEnabled = true;
                    return;
                }
                // Blocks the UI thread for one second before the message and refresh.
                System.Threading.Thread.Sleep(1000);

                // Shows a message only for an exact false: false gives (false??false)==false and a
                // non-null value; null passes the first test but fails the second; true fails the
                // first.
                if ((mblnOperationResult ?? false) == false && mblnOperationResult != null)
                {
                    if (mstrOperation == "CheckOut")
                        ConnectorHelper.ShowMessage("Failed to check out document.", "Checkout Failed", "OK", "Error");
                    else if (mstrOperation == "DiscardCheckOut")
                        ConnectorHelper.ShowMessage("Failed to Discard check out document.", "Checkout Failed", "OK", "Error");
                }

                // The list is refreshed after success or failure alike.
                SidePanelControl.RefreshList();
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.CheckoutCheckInDiscardCheckoutFileUI() " + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the check in of the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        public void lmiCheckInFileMenu_Click(object sender, RoutedEventArgs e)
        {
            string lstrFileName = string.Empty;
            int lintCheckOutValue = 0;
            string lstrLinkCheckOutTitle = string.Empty;
            string lstrCheckInVersionEditor = string.Empty;
            string lstrCheckInResult = string.Empty;
            string lstrItemName = string.Empty;
            try
            {
                if (SidePanel.NetStatus())
                {
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    if (lintSelectedIndex != -1)
                    {
                        // The item name for the message is the last path segment of the unescaped
                        // URL, e.g. "/Docs/My File.docx" gives "My File.docx".
                        lstrFileName = ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString();
                        lstrFileName = Uri.UnescapeDataString(lstrFileName);
                        lstrItemName = lstrFileName.Substring(lstrFileName.LastIndexOf("/") + 1);
                        // The version string and check-in title come from the row; a listing
                        // lacking these columns makes the indexer throw and the catch logs it.
                        lstrCheckInVersionEditor = ltblDataTable.Rows[lintSelectedIndex]["ows__UIVersionString"].ToString();
                        lintCheckOutValue = Convert.ToInt32(ltblDataTable.Rows[lintSelectedIndex]["ows__Level"].ToString());
                        lstrLinkCheckOutTitle = ltblDataTable.Rows[lintSelectedIndex]["ows_LinkCheckedOutTitle"].ToString(); 

                        // Check-in runs only when ows__Level is 255; otherwise the user is told
                        // who holds the document, using ows_LinkCheckedOutTitle.
                        if (lintCheckOutValue == 255)
                        {
                            // This FileUtilities is built with mstrDestinationFolder rather than
                            // the current folder URL used by the other handlers.
                            FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                                SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                                SidePanelControl.mstrDestinationFolder);
                            // Runs synchronously on the UI thread, unlike check-out and discard.
                            loFileUtilities.CheckInfiles(lstrFileName, lstrCheckInVersionEditor);
                            // The list is refreshed only when the check-in dialog was confirmed;
                            // the selected item is carried over either way.
                            if (loFileUtilities.lblnOkClick)
                                SidePanelControl.RefreshList();

                            SidePanelControl.mstrSelectedItem = loFileUtilities.SelectedItem; 
                        }
                        else
                            ConnectorHelper.ShowMessage("This document '" + lstrItemName + "' has been checked out by '" + lstrLinkCheckOutTitle + "'. Check in operation cannot be performed.", "File Locked", "OK", "Error");
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCheckInFileMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Loads document details through a new DocumentConfiguration into mobjDocument, replacing
        /// the instance created at field initialisation.
        /// </summary>
        public void GetConfigurationDetail()
        {
            mobjDocCogfig = new DocumentConfiguration();
            mobjDocument = mobjDocCogfig.GetDocumentDetails();
        }

        /// <summary>
        /// method handles the discard check out of the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiDiscardCheckOutFileMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    if (lintSelectedIndex != -1)
                    {
                        string lstrURL = Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString());
                        string lstrStringToNotify = lstrURL.Substring(lstrURL.LastIndexOf("/") + 1);
                        Int32 lintCheckOutValue = Convert.ToInt32(ltblDataTable.Rows[lintSelectedIndex]["ows__Level"].ToString());
                        string lstrLinkCheckOutTitle = ltblDataTable.Rows[lintSelectedIndex]["ows_LinkCheckedOutTitle"].ToString();

                        // Only the focused row's level is checked; when it is 255 the whole
                        // selection is sent to discard, including other selected rows.
                        if (lintCheckOutValue == 255)
                        {
                            SidePanelControl.MainFrameControl.ShowHourGlass();

                            DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                                SidePanelControl.mstrFolderURL);

                            string[] lstrSelectedFile = loDargDrop.GetSelection();

                            CheckoutDelegate loDiscardDelegate = new CheckoutDelegate(CheckoutCheckInDiscardCheckoutFile);
                            // Reuses the check-out worker with "DiscardCheckOut", so the result
                            // handling and refresh are the same as for check-out.
                            loDiscardDelegate.BeginInvoke("DiscardCheckOut", lstrSelectedFile, null, null);
                        }
                        else
                            ConnectorHelper.ShowMessage("This document '" + lstrStringToNotify + "' has been checked out by '" + lstrLinkCheckOutTitle + "'. Discard check out operation cannot be performed.", "File Locked", "OK", "Error");
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiDiscardCheckOutFileMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the sorting by file size.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSortFileSizeMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    loListViewUI = new ListViewUI();
                    loListViewUI.MainFrameControl = SidePanelControl.MainFrameControl;
                    // GetSortDirection runs first so mSortDescAbbrev holds the direction
                    // RenderSort should apply; the sorted table replaces the list's DataContext,
                    // here by ows_FileSizeDisplay.
                    SidePanelControl.GetSortDirection();
                    SidePanelControl.lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("ows_FileSizeDisplay",
                        SidePanelControl.mdtSortDirectoryListing, SidePanelControl.CurrentSite, SidePanelControl.mSortDescAbbrev,
                        SidePanelControl.mstrFolderURL);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSortFileSizeMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the sorting by Type.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSortTypeMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    loListViewUI = new ListViewUI();
                    loListViewUI.MainFrameControl = SidePanelControl.MainFrameControl;
                    SidePanelControl.GetSortDirection();
                    // Sorts the full listing by ows_DocIcon; the Name, Modified and Modified By
                    // handlers below do the same with Title, ows_Modified and ows_Editor.
                    SidePanelControl.lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("ows_DocIcon",
                        SidePanelControl.mdtSortDirectoryListing, SidePanelControl.CurrentSite, SidePanelControl.mSortDescAbbrev,
                        SidePanelControl.mstrFolderURL);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSortTypeMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the sorting by Name.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSortNameMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    loListViewUI = new ListViewUI();
                    loListViewUI.MainFrameControl = SidePanelControl.MainFrameControl;
                    SidePanelControl.GetSortDirection();
                    SidePanelControl.lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("Title",
                        SidePanelControl.mdtSortDirectoryListing, SidePanelControl.CurrentSite, SidePanelControl.mSortDescAbbrev,
                        SidePanelControl.mstrFolderURL);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSortNameMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the sorting by Modified date.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSortModifiedMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    loListViewUI = new ListViewUI();
                    loListViewUI.MainFrameControl = SidePanelControl.MainFrameControl;
                    SidePanelControl.GetSortDirection();
                    SidePanelControl.lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("ows_Modified",
                        SidePanelControl.mdtSortDirectoryListing, SidePanelControl.CurrentSite, SidePanelControl.mSortDescAbbrev,
                        SidePanelControl.mstrFolderURL);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSortModifiedMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the sorting by Modified By.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiSortModifiedByMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    loListViewUI = new ListViewUI();
                    loListViewUI.MainFrameControl = SidePanelControl.MainFrameControl;
                    SidePanelControl.GetSortDirection();
                    SidePanelControl.lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("ows_Editor",
                        SidePanelControl.mdtSortDirectoryListing, SidePanelControl.CurrentSite, SidePanelControl.mSortDescAbbrev,
                        SidePanelControl.mstrFolderURL);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiSortModifiedbyMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the new document menu item
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiNewDocumentMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    AddFolder loAddFolder = null;
                    // The false flag and the main frame and side panel go to the constructor;
                    // ShowDialog blocks this handler until the dialog closes.
                    loAddFolder = new AddFolder(false, SidePanelControl.MainFrameControl, SidePanelControl);
                    loAddFolder.ShowDialog();
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiNewDocumentMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the new folder menu item
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiNewFolderMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    AddFolder loAddFolder = null;
                    // The constructor gets a null site and a null string here, so the main frame
                    // and side panel are set through properties after construction and before
                    // ShowDialog.
                    loAddFolder = new AddFolder(true, (Utility.Site)null, (string)null);
                    loAddFolder.MainFrameControl = SidePanelControl.MainFrameControl;
                    loAddFolder.SidePanelControl = SidePanelControl;
                    loAddFolder.ShowDialog();
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiNewFolderMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method pastes the file
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiPasteMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clipboard is captured before pasting, so the FileGroupDescriptor test below
                // sees what the clipboard held when Paste was clicked.
                IDataObject lobjData = System.Windows.Clipboard.GetDataObject();

                DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                    SidePanelControl.mstrFolderURL, SidePanelControl, SidePanelControl.MainFrameControl);
                string lstrResult = string.Empty;
                // Pasting happens before the network check and before any original is deleted, so
                // a cut source is removed only after PasteFiles has uploaded its copy.
                loDargDrop.PasteFiles(SidePanelControl.mblnCutOperation);

                // The current site's directory contents are reloaded right after pasting, with an
                // empty second argument.
                SidePanelControl.GetDirectoryContents(SidePanelControl.CurrentSite, string.Empty);

                if (SidePanel.NetStatus())
                {
                    if (lobjData.GetDataPresent("FileGroupDescriptor"))
                    {
                        // Virtual-file content is pasted by PasteOutlookFile and the clipboard is
                        // cleared so it is not pasted again.
                        loDargDrop.PasteOutlookFile();
                        System.Windows.Clipboard.Clear();
                    }
                    // This completes a cut: an original recorded by lmiCutMenu_Click is deleted by
                    // its URL and ows_ID once its copy stands in this folder, at another URL, and
                    // its record goes when the delete succeeds. Only when no record is left are the
                    // clipboard, the cut flag and the static folder path cleared; else the cut
                    // stays pending for the originals that were kept.
                    if (SidePanelControl.mblnCutOperation)
                    {
                        // Iterates a ToList snapshot so entries can be removed from
                        // mdFileIndexPath inside the loop; e.g. "/a/Docs/x.docx" pasted into
                        // "/a/Archive/" compares against "/a/Archive/x.docx", differs, and is
                        // deleted if the copy exists there, while pasting back into "/a/Docs"
                        // skips it.
                        foreach (KeyValuePair<string, int> lkv in SidePanelControl.mdFileIndexPath.ToList())
                        {
                            // The name is everything after the last '/', so the existence check
                            // looks for the same file name in the destination folder.
                            string lstrName = lkv.Key.Substring(lkv.Key.LastIndexOf('/') + 1);
                            // TrimEnd before adding '/' keeps one separator whether or not the
                            // folder URL ends with a slash.
                            if (lkv.Key != Uri.UnescapeDataString(SidePanelControl.mstrFolderURL.TrimEnd('/') + "/" + lstrName)
                                && loDargDrop.IsRemoteFileExesists(SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL, lstrName)
                                && SharePointConnector.Connector.DeleteFile(SidePanelControl.CurrentSite.URL, lkv.Key, lkv.Value.ToString(), SidePanelControl.CurrentSite.UserID,
                              SidePanelControl.CurrentSite.Password, SidePanelControl.CurrentSite.Domain, out lstrResult) == true)
                                SidePanelControl.mdFileIndexPath.Remove(lkv.Key);
                        }
                        if (SidePanelControl.mdFileIndexPath.Count > 0)
                            return;
                        System.Windows.Clipboard.Clear();
                        SidePanelControl.mdFileIndexPath.Clear();
                        SidePanelControl.mblnCutOperation = false;
                        SidePanel.mstrFolderPath = string.Empty;
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiPasteMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method copies the link of the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiCopyLink1Menu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                            SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL);
                    // CopyLinkFile(false) serves both the single-file Copy Link item and the Link
                    // entry of the multi-selection Copy submenu.
                    loFileUtilities.CopyLinkFile(false);

                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCopyLinkMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method copies the link of the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiCopyLinkMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                      SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                      SidePanelControl.mstrFolderURL);
                    // CopyFile(false) backs the Copy Address items for files and folders, while
                    // Copy File and Cut call CopyFile(true).
                    loFileUtilities.CopyFile(false);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCopyLinkMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method copies the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiCopyFileMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    FileUtilities loFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl,
                       SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                       SidePanelControl.mstrFolderURL);
                    loFileUtilities.CopyFile(true);
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCopyFileMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the propety menu item.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        public void lmiPropertyMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;
                    // Shows the Properties tab at automatic width (NaN) and selects it at index 1.
                    SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Visibility = System.Windows.Visibility.Visible;
                    SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Width = Double.NaN;
                    SidePanelControl.MainFrameControl.VersionHistoryWindow.TabControl.SelectedIndex = 1;

                    // A MinHeight of 0 means the details panel is closed: opening it sets 152 and
                    // hides the version tab with zero width; if it is already open with the
                    // version tab visible, that tab's history is reloaded for the new selection.
                    if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight == 0)
                    {
                        SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight = 152;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility = System.Windows.Visibility.Visible;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Visibility = System.Windows.Visibility.Collapsed;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Width = 0;
                    }
                    else if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight != 0 &&
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Visibility == System.Windows.Visibility.Visible)
                    {
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Width = Double.NaN;
                        VersionHistory loVersionHistory = new VersionHistory(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL);
                        loVersionHistory.GetVersionHistory(SidePanelControl.MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
                    }

                    // An empty property filter is replaced with "Show All Properties" before the
                    // properties are filled.
                    if (SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.TypeOfProperty.Trim() == string.Empty)
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.TypeOfProperty = "Show All Properties";

                    // Fills the properties for the selected row's unescaped URL, its kind and its
                    // index; SetImageOpacity below relies on ucProperties after this call.
                    SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.PopulateProperties(
                        Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString().Trim()),
                        ltblDataTable.Rows[lintSelectedIndex][" "].ToString().Trim(), lintSelectedIndex, false);

                    // Folders get disabled, dimmed check-in and check-out icons; files get enabled
                    // icons with the one matching their check-out state.
                    if (ltblDataTable.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper() == "FOLDER")
                    {
                        SetImageOpacity(true);
                    }
                    else
                    {
                        SetImageOpacity(false);
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiPropertyMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Exactly one icon is visible: a checked-out item (true) shows the check-in icon,
        /// otherwise the check-out icon is shown.
        /// </summary>
        public void SetCheckInCheckOutImages(bool pblbnCheckOut)
        {
            if (pblbnCheckOut)
            {
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.Visibility = System.Windows.Visibility.Visible;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.Visibility = System.Windows.Visibility.Collapsed;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// For a folder both icons are disabled at opacity 0.5; for a file both are enabled at full
        /// opacity and then SetCheckInCheckOutImages picks one from ucProperties.mblnCheckOut,
        /// which both callers run after PopulateProperties.
        /// </summary>
        public void SetImageOpacity(bool pblnIsFolder)
        {
            if (pblnIsFolder)
            {
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.IsEnabled = false;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.IsEnabled = false;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.Opacity = 0.5;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.Opacity = 0.5;
            }
            else
            {
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.IsEnabled = true;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.IsEnabled = true;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckOut.Opacity = 1;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.imgCheckIn.Opacity = 1;
                SetCheckInCheckOutImages(SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.mblnCheckOut);
            }
        }

        /// <summary>
        /// method handles the version history menu item.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        public void lmiVersionHistoryMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                VersionHistory loVersionHistory;
                string lstrURL = string.Empty;
                string lstrStringToShow = string.Empty;

                int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                // The URL is read before the connectivity check, so with no selection Rows[-1]
                // throws and the catch logs it.
                lstrURL = Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString().Trim());

                lstrStringToShow = lstrURL.Substring(lstrURL.LastIndexOf("/") + 1);

                if (SidePanel.NetStatus())
                {
                    // If the panel is closed it opens at MinHeight 152 with only the version tab,
                    // selected at index 0, and loads the selection's history.
                    if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight == 0)
                    {
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility = System.Windows.Visibility.Visible;
                        SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight = 152;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Visibility = System.Windows.Visibility.Collapsed;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Width = 0;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabControl.SelectedIndex = 0;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Visibility = System.Windows.Visibility.Visible;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Width = Double.NaN;
                        loVersionHistory = new VersionHistory(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL);
                        loVersionHistory.GetVersionHistory(SidePanelControl.MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
                    }
                    else if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight != 0)
                    {
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Visibility = System.Windows.Visibility.Visible;
                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabVersion.Width = Double.NaN;

                        if (SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Visibility == System.Windows.Visibility.Visible)
                        {
                            SidePanelControl.MainFrameControl.VersionHistoryWindow.TabProperty.Width = Double.NaN;
                            if (SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.TypeOfProperty.Trim() == string.Empty)
                                SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.TypeOfProperty = "Show All Properties";

                            SidePanelControl.MainFrameControl.VersionHistoryWindow.ucProperties.PopulateProperties(
                            Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString().Trim()),
                            ltblDataTable.Rows[lintSelectedIndex][" "].ToString().Trim(), lintSelectedIndex, false);
                            if (ltblDataTable.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper() == "FOLDER")
                            {
                                SetImageOpacity(true);
                            }
                            else
                            {
                                SetImageOpacity(false);
                            }
                        }

                        SidePanelControl.MainFrameControl.VersionHistoryWindow.TabControl.SelectedIndex = 0;
                        loVersionHistory = new VersionHistory(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL);
                        loVersionHistory.GetVersionHistory(SidePanelControl.MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
                    }
                    // Records the item's file name on the side panel after either branch.
                    SidePanelControl.mstrSelectedItem = lstrStringToShow;
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiVersionHistoryMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread, waits two seconds, then posts the whole
        /// confirm-and-delete flow to the main frame's dispatcher, so every dialog, delete and list
        /// change below happens on the UI thread.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(2000);
            SidePanelControl.MainFrameControl.Dispatcher.BeginInvoke(new UpdaterDelegate(() =>
            {
                try
                {
                    Boolean lblnIsFolderDeleted = false;
                    string ltxtItemId = string.Empty;
                    string pstrResult = string.Empty;
                    string[] lArrSelectedFiles;
                    bool? lblnDelete = false;
                    string lstrURL = string.Empty;
                    string lstrType = string.Empty;
                    string lstrTitle = string.Empty;
                    string lstrTitle1 = string.Empty;
                    DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL, SidePanelControl, SidePanelControl.MainFrameControl);
                    lArrSelectedFiles = loDargDrop.GetSelection();
                    SiteFavorites loFavorites = new SiteFavorites();
                    // The static counter is reset and then counts how many selected URLs match
                    // rows in mdtSortDirectoryListing.
                    SidePanel.mintCountSelectedFile = 0;

                    if (SidePanel.NetStatus())
                    {
                        if (lArrSelectedFiles != null)
                        {
                            foreach (string selectedFileURL in lArrSelectedFiles)
                            {
                                lstrTitle = selectedFileURL.Trim();
                                // Each selected URL is compared with every row's unescaped URL;
                                // mblnIsFolder ends up reflecting the kind of the last matching
                                // row.
                                for (int i = 0; i < SidePanelControl.mdtSortDirectoryListing.Rows.Count; i++)
                                {
                                    if (selectedFileURL == Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()))
                                    {
                                        lstrType = SidePanelControl.mdtSortDirectoryListing.Rows[i][" "].ToString().Trim();
                                        lstrTitle1 = SidePanelControl.mdtSortDirectoryListing.Rows[i]["Title"].ToString().Trim();
                                        SidePanel.mintCountSelectedFile++;
                                        if (lstrType.ToUpper() == "FOLDER")
                                            SidePanel.mblnIsFolder = true;
                                        if (lstrType.ToUpper() != "FOLDER")
                                            SidePanel.mblnIsFolder = false;
                                    }
                                }
                            }

                            // Exactly one match gets a single-item message naming the title; any
                            // other count, including zero, gets the list message.
                            if (SidePanel.mintCountSelectedFile == 1)
                            {
                                string lstrDeleteMessage = lstrTitle1;

                                // Titles longer than 55 characters are cut to their first 50 plus
                                // "...": a 60-character title shows 53 characters, a 55-character
                                // one is shown whole.
                                if (lstrDeleteMessage.Length > 55)
                                    lstrDeleteMessage = lstrTitle1.Substring(0, 50) + "...";
                                if (SidePanel.mblnIsFolder == true)
                                {
                                    string lstrFolderDeleteMessage = string.Format("You are about to permanently delete the folder '{0}'." +
                                    "\nThis action is irreversible. Are you sure you want to continue?", lstrDeleteMessage);
                                    ConnectorHelper.ShowMessage(lstrFolderDeleteMessage, "Confirmation", "YesNo", "Question");
                                    // An empty ConnectorHelper.mstrResult after the dialog means
                                    // the user declined: the list is refreshed and the lambda
                                    // returns before HideProgressBar runs.
                                    if (ConnectorHelper.mstrResult == string.Empty)
                                    {
                                        SidePanelControl.RefreshList();
                                        return;
                                    }
                                }
                                else
                                {
                                    string lstrFileDeleteMessage = string.Format("You are about to permanently delete the file '{0}'." +
                                    "\nThis action is irreversible. Are you sure you want to continue?", lstrDeleteMessage);
                                    ConnectorHelper.ShowMessage(lstrFileDeleteMessage, "Confirmation", "YesNo", "Question");
                                    if (ConnectorHelper.mstrResult == string.Empty)
                                    {
                                        SidePanelControl.RefreshList();
                                        return;
                                    }
                                }
                                SidePanel.mblnIsFolder = false;
                                SidePanel.mintCountSelectedFile = 0;
                            }
                            else
                            {
                                // Unlike lmiDeleteMenu_Click, this message lists the full selected
                                // URLs, each on its own line.
                                string lstrSelectedItemsDelete = string.Empty;
                                foreach (string selectedFileName in lArrSelectedFiles)
                                {
                                    lstrSelectedItemsDelete = lstrSelectedItemsDelete + "\n" + selectedFileName;
                                }

                                string lstrFolderDeleteMessage = string.Format("You are about to permanently delete the following items:\n{0} " +
                                   "\n\nThis action is irreversible. Are you sure you want to continue?", lstrSelectedItemsDelete);
                                ConnectorHelper.ShowMessage(lstrFolderDeleteMessage, "Confirmation", "YesNo", "Question");
                                if (ConnectorHelper.mstrResult == string.Empty)
                                {
                                    SidePanelControl.RefreshList();
                                    return;
                                }
                                SidePanel.mblnIsFolder = false;
                                SidePanel.mintCountSelectedFile = 0;
                            }
                            // Deletes each confirmed URL by its row's ows_ID with the current
                            // site's credentials; on success, matching rows of the updates table
                            // are deleted walking backwards so indexes of rows still to be visited
                            // do not shift.
                            foreach (string selectedFileURL in lArrSelectedFiles)
                            {
                                for (int i = 0; i < SidePanelControl.mdtSortDirectoryListing.Rows.Count; i++)
                                {
                                    // The lowercased unescaped URL of the row under test; after
                                    // the match and break it holds the deleted item's URL, used
                                    // for the folder test and favorites matching below.
                                    lstrURL = Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()).ToLower();
                                    if (selectedFileURL == Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()))
                                    {
                                        ltxtItemId = SidePanelControl.mdtSortDirectoryListing.Rows[i]["ows_ID"].ToString();
                                        if (ConnectorHelper.mstrResult.ToUpper() == "YES")
                                        {
                                            lblnIsFolderDeleted = false;
                                            lblnDelete = SharePointConnector.Connector.DeleteFile(SidePanelControl.CurrentSite.URL, selectedFileURL, ltxtItemId,
                                                SidePanelControl.CurrentSite.UserID, SidePanelControl.CurrentSite.Password, SidePanelControl.CurrentSite.Domain, out pstrResult);
                                            if (lblnDelete ?? false)
                                            {
                                                for (int k = SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows.Count - 1; k >= 0; k--)
                                                {
                                                    if (selectedFileURL.ToLower() == SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows[k]["ows_FileRef"].ToString().ToLower())
                                                    {
                                                        SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows[k].Delete();
                                                    }
                                                }
                                            }

                                            // The list is refreshed after every individual delete
                                            // attempt, successful or not.
                                            SidePanelControl.RefreshList();
                                            // The type is derived from the URL after deletion; for
                                            // a deleted folder, every favorite whose "library
                                            // URL/folder", lowercased, contains the folder URL is
                                            // removed and the favorites file saved after each
                                            // removal.
                                            lstrType = ListViewUI.GetType(SidePanelControl.CurrentSite.URL, lstrURL);
                                            if ((lblnDelete ?? false) && lstrType.ToUpper() == "FOLDER")
                                            {
                                                SidePanel.mintCountSelectedFile = 0;
                                                for (int index = 0; index < loFavorites.Favarites.Count; index++)
                                                {
                                                    lstrTitle = loFavorites.Favarites[index].Library.URL + "/" + loFavorites.Favarites[index].Folder;
                                                    lstrTitle = lstrTitle.ToLower();
                                                    if (lstrTitle.Contains(lstrURL))
                                                    {
                                                        loFavorites.Favarites.Remove(loFavorites.Favarites[index]);
                                                        Serializer loSerializer = new Serializer();
                                                        loSerializer.SaveFavoritesConfig(loFavorites.FavoritesConfig, Helper.GetFavoritesConfigFile());
                                                        // Stepping the index back after a removal makes the
                                                        // loop revisit the position now holding the next
                                                        // favorite.
                                                        index--;
                                                    }
                                                }
                                                // The last remaining favorite is tested once more
                                                // and, when removed, the file is saved and the list
                                                // refreshed again.
                                                if (loFavorites.Favarites.Count > 0)
                                                {
                                                    lstrTitle = loFavorites.Favarites[loFavorites.Favarites.Count - 1].Library.URL + "/"
                                                        + loFavorites.Favarites[loFavorites.Favarites.Count - 1].Folder;
                                                    lstrTitle = lstrTitle.ToLower();
                                                    if (lstrTitle.Contains(lstrURL))
                                                    {
                                                        loFavorites.Favarites.Remove(loFavorites.Favarites[loFavorites.Favarites.Count - 1]);
                                                        Serializer loSerializer = new Serializer();
                                                        loSerializer.SaveFavoritesConfig(loFavorites.FavoritesConfig, Helper.GetFavoritesConfigFile());
                                                        SidePanelControl.RefreshList();
                                                    }
                                                }
                                            }
                                            else if (lblnDelete == false && ConnectorHelper.mstrResult.ToUpper() == "YES")
                                            {
                                                lblnIsFolderDeleted = true;
                                                ConnectorHelper.ShowMessage("This operation can not be performed.\nPlease contact administrator regarding user permissions. ", "User Permissions", "Ok", "Error");
                                                SidePanel.mintCountSelectedFile = 0;
                                            }
                                            // Stops scanning rows once the matching row has been
                                            // handled.
                                            break;
                                        }
                                    }
                                }
                                if (lblnIsFolderDeleted)
                                    break;
                            }
                            // Rebuilds the favorites menu items from the current favorites, then
                            // closes the details panel if it is open.
                            mobjUserFavorites = new UserFavorites(SidePanelControl, SidePanelControl.MainFrameControl);
                            mobjUserFavorites.CreateFavoriteMenuItems();
                            if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight == 152 || SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility == System.Windows.Visibility.Visible)
                            {
                                SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight = 0;
                                SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                    else
                        System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                            " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                catch (Exception lobjException)
                {
                    Helper.WriteToLogFile("ContextMenu.lmiDeleteMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
                }
                // Hides the progress bar after the try block completes or a logged exception; the
                // early returns after a declined confirmation do not reach it.
                SidePanelControl.MainFrameControl.HideProgressBar();
            }), null);
        }

        /// <summary>
        /// Runs on a pool thread after lmiDeleteMenu_Click took the confirmation; deletes each
        /// selected URL whose row ID also appears in lArrSelectedFilesIDs, updates the updates
        /// table and favorites as worker_DoWork does, then posts one SidePanelRefreshList instead
        /// of refreshing per item.
        /// </summary>
        public void DeleteFiles(string[] lArrSelectedFilesIDs, string[] lArrSelectedFiles)
        {
            string ltxtItemId = string.Empty;
            bool? lblnDelete = false;
            string lstrTitle = string.Empty;
            string lstrURL = string.Empty;
            string lstrFolderDeleted = string.Empty;
            string lstrType;

            SiteFavorites loFavorites = new SiteFavorites();
            SidePanel.mintCountSelectedFile = 0;
            // Cleared at the start so a failure from an earlier run does not trigger the
            // permission message.
            lblnDeleteFalse = false;
            foreach (string selectedFileURL in lArrSelectedFiles)
            {
                for (int i = 0; i < SidePanelControl.mdtSortDirectoryListing.Rows.Count; i++)
                {
                    lstrURL = Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()).ToLower();
                    if (selectedFileURL == Uri.UnescapeDataString(SidePanelControl.mdtSortDirectoryListing.Rows[i]["URL"].ToString()))
                    {
                        ltxtItemId = SidePanelControl.mdtSortDirectoryListing.Rows[i]["ows_ID"].ToString();
                        foreach (string lFileID in lArrSelectedFilesIDs)
                        {
                            // The row's ows_ID must appear among the IDs taken from the selection,
                            // compared trimmed; without a match the row is skipped and nothing is
                            // deleted for it.
                            if (lFileID.Trim() == ltxtItemId.Trim())
                            {
                                // Deletes happen only when the stored dialog answer is "YES",
                                // compared case-insensitively.
                                if (ConnectorHelper.mstrResult.ToUpper() == "YES")
                                {
                                    lblnDeleteFalse = false;
                                    lblnDelete = SharePointConnector.Connector.DeleteFile(SidePanelControl.CurrentSite.URL, selectedFileURL, ltxtItemId,
                                        SidePanelControl.CurrentSite.UserID, SidePanelControl.CurrentSite.Password, SidePanelControl.CurrentSite.Domain, out lstrFolderDeleted);
                                    if (lblnDelete ?? false)
                                    {
                                        for (int k = SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows.Count - 1; k >= 0; k--)
                                        {
                                            if (selectedFileURL.ToLower() == SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows[k]["ows_FileRef"].ToString().ToLower())
                                            {
                                                SidePanelControl.MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows[k].Delete();
                                            }
                                        }
                                    }

                                    // The type is looked up from the lowercased row URL; only a
                                    // successful folder delete triggers favorites cleanup.
                                    lstrType = ListViewUI.GetType(SidePanelControl.CurrentSite.URL, lstrURL);
                                    if ((lblnDelete ?? false) && lstrType.ToUpper() == "FOLDER")
                                    {
                                        SidePanel.mintCountSelectedFile = 0;
                                        for (int index = 0; index < loFavorites.Favarites.Count; index++)
                                        {
                                            lstrTitle = loFavorites.Favarites[index].Library.URL + "/" + loFavorites.Favarites[index].Folder;
                                            lstrTitle = lstrTitle.ToLower();
                                            // Substring match: a favorite for "…/docs/a/b"
                                            // contains "…/docs/a", so favorites inside a deleted
                                            // folder are removed along with the folder's own
                                            // favorite.
                                            if (lstrTitle.Contains(lstrURL))
                                            {
                                                loFavorites.Favarites.Remove(loFavorites.Favarites[index]);
                                                Serializer loSerializer = new Serializer();
                                                loSerializer.SaveFavoritesConfig(loFavorites.FavoritesConfig, Helper.GetFavoritesConfigFile());
                                                index--;
                                            }
                                        }

                                        if (loFavorites.Favarites.Count > 0)
                                        {
                                            lstrTitle = loFavorites.Favarites[loFavorites.Favarites.Count - 1].Library.URL + "/"
                                                + loFavorites.Favarites[loFavorites.Favarites.Count - 1].Folder;
                                            lstrTitle = lstrTitle.ToLower();
                                            if (lstrTitle.Contains(lstrURL))
                                            {
                                                loFavorites.Favarites.Remove(loFavorites.Favarites[loFavorites.Favarites.Count - 1]);
                                                Serializer loSerializer = new Serializer();
                                                loSerializer.SaveFavoritesConfig(loFavorites.FavoritesConfig, Helper.GetFavoritesConfigFile());
                                            }
                                        }
                                    }
                                    else if (lblnDelete == false && ConnectorHelper.mstrResult.ToUpper() == "YES")
                                    {
                                        // A false result records the failure so
                                        // SidePanelRefreshList shows the permission message, and
                                        // breaks the row scan for this URL.
                                        lblnDeleteFalse = true;
                                        SidePanel.mintCountSelectedFile = 0;
                                    }
                                    // Leaves the ID loop once this row has been handled.
                                    break;
                                }
                            }
                        }
                    }
                    if (lblnDeleteFalse)
                        break;
                }
            }
            // Queues one UI update for the whole batch; this thread does not wait for it.
            SidePanelControl.MainFrameControl.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DoWorkDelegate(SidePanelRefreshList));
        }

        /// <summary>
        /// Runs on the UI thread after DeleteFiles: shows the permission message if a delete
        /// failed, refreshes the list, rebuilds the favorites menu and closes the details panel
        /// when open.
        /// </summary>
        public void SidePanelRefreshList()
        {
            if (lblnDeleteFalse)
            {
                ConnectorHelper.ShowMessage("This operation can not be performed.\nPlease contact administrator regarding user permissions. ", "User Permissions", "Ok", "Error");
            }
            SidePanelControl.RefreshList();
            mobjUserFavorites = new UserFavorites(SidePanelControl, SidePanelControl.MainFrameControl);
            mobjUserFavorites.CreateFavoriteMenuItems();
            // The panel counts as open when its MinHeight is 152 or the window is visible; closing
            // sets both back to the closed state.
            if (SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight == 152 || SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility == System.Windows.Visibility.Visible)
            {
                SidePanelControl.MainFrameControl.R_VersionHistory.MinHeight = 0;
                SidePanelControl.MainFrameControl.VersionHistoryWindow.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        /// <summary>
        /// method handles the delete menu item.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiDeleteMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    string ltxtItemId = string.Empty;
                    string pstrResult = string.Empty;
                    string lstrType = string.Empty;
                    string lstrTitle = string.Empty;
                    string lstrItemName;
                    DragNDrop loDargDrop = new DragNDrop(SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite,
                            SidePanelControl.mstrFolderURL, SidePanelControl, SidePanelControl.MainFrameControl);
                    // Both the URLs and their item IDs are captured on the UI thread; DeleteFiles
                    // uses the IDs to confirm each URL's row before deleting.
                    string[] lArrSelectedFiles = loDargDrop.GetSelection();
                    string[] lArrSelectedFilesIDs = loDargDrop.GetSelectedFileIDs();
                    SiteFavorites loFavorites = new SiteFavorites();
                    SidePanel.mintCountSelectedFile = 0;

                    if (SidePanel.NetStatus())
                    {
                        if (lArrSelectedFiles != null)
                        {
                            // Here the count is simply the selection length, unlike worker_DoWork,
                            // which counts matching rows.
                            SidePanel.mintCountSelectedFile = lArrSelectedFiles.Length;
                            if (SidePanel.mintCountSelectedFile == 1)
                            {
                                // Reads kind and title at the list's SelectedIndex in
                                // mdtSortDirectoryListing, so it relies on that table's rows being
                                // in the same order as the list's items.
                                lstrType = SidePanelControl.mdtSortDirectoryListing.Rows[SidePanelControl.lstSharePointSiteDocLib.SelectedIndex][" "].ToString().Trim();
                                lstrTitle = SidePanelControl.mdtSortDirectoryListing.Rows[SidePanelControl.lstSharePointSiteDocLib.SelectedIndex]["Title"].ToString().Trim();
                                if (lstrType.ToUpper() == "FOLDER")
                                    SidePanel.mblnIsFolder = true;
                                if (lstrType.ToUpper() != "FOLDER")
                                    SidePanel.mblnIsFolder = false;

                                string lstrDeleteMessage = lstrTitle;

                                // Same truncation as in worker_DoWork: over 55 characters becomes
                                // the first 50 plus "...".
                                if (lstrDeleteMessage.Length > 55)
                                    lstrDeleteMessage = lstrTitle.Substring(0, 50) + "...";
                                if (SidePanel.mblnIsFolder == true)
                                {
                                    string lstrFolderDeleteMessage = string.Format("You are about to permanently delete the folder '{0}'." +
                                    "\nThis action is irreversible. Are you sure you want to continue?", lstrDeleteMessage);
                                    ConnectorHelper.ShowMessage(lstrFolderDeleteMessage, "Confirmation", "YesNo", "Question");
                                    // A declined dialog leaves mstrResult empty and returns before
                                    // the hourglass is shown, so nothing is deleted.
                                    if (ConnectorHelper.mstrResult == string.Empty)
                                        return;
                                }
                                else
                                {
                                    string lstrFileDeleteMessage = string.Format("You are about to permanently delete the file '{0}'." +
                                    "\nThis action is irreversible. Are you sure you want to continue?", lstrDeleteMessage);
                                    ConnectorHelper.ShowMessage(lstrFileDeleteMessage, "Confirmation", "YesNo", "Question");
                                    if (ConnectorHelper.mstrResult == string.Empty)
                                        return;
                                }
                                SidePanel.mblnIsFolder = false;
                                SidePanel.mintCountSelectedFile = 0;
                            }
                            else
                            {
                                string lstrSelectedItemsDelete = string.Empty;
                                foreach (string selectedFileName in lArrSelectedFiles)
                                {
                                    // The multi-item message shows only each item's name, the text
                                    // after its last '/'.
                                    lstrItemName = selectedFileName.Substring(selectedFileName.LastIndexOf('/') + 1);
                                    lstrSelectedItemsDelete = lstrSelectedItemsDelete + "\n" + lstrItemName;
                                }

                                string lstrFolderDeleteMessage = string.Format("You are about to permanently delete the following items:\n{0} " +
                                   "\n\nThis action is irreversible. Are you sure you want to continue?", lstrSelectedItemsDelete);
                                ConnectorHelper.ShowMessage(lstrFolderDeleteMessage, "Confirmation", "YesNo", "Question");
                                if (ConnectorHelper.mstrResult == string.Empty)
                                    return;
                                SidePanel.mblnIsFolder = false;
                                SidePanel.mintCountSelectedFile = 0;
                            }
                            // The hourglass is shown only after confirmation, just before deletion
                            // moves to the pool thread.
                            SidePanelControl.MainFrameControl.ShowHourGlass();

                            DeleteDelegate loDeleteDelegate = new DeleteDelegate(DeleteFiles);
                            // Fire-and-forget; DeleteFiles posts its own UI follow-up, and
                            // exceptions thrown inside it are not observed here.
                            loDeleteDelegate.BeginInvoke(lArrSelectedFilesIDs, lArrSelectedFiles, null, null);
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCheckOutFileMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method copies the URL of the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiCopyAddressMenu_Click(object sender, RoutedEventArgs e)
        {
            string lstrTitle = string.Empty;
            // Created with the parameterless constructor, since only URL rewriting is needed.
            FileUtilities loFileUtilities = new FileUtilities();
            try
            {
                if (SidePanel.NetStatus())
                {
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    if (lintSelectedIndex != -1)
                    {
                        // With a row selected, its unescaped URL with internal names replaced is
                        // placed on the clipboard as text.
                        lstrTitle = Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString());
                        lstrTitle = loFileUtilities.ReplaceInternalNameOfURL(SidePanelControl.CurrentSite, lstrTitle);
                        System.Windows.Clipboard.SetText(lstrTitle);
                    }
                    else
                    {
                        // With no row selected, the current folder's address is copied instead.
                        lstrTitle = loFileUtilities.ReplaceSpecialCharacterofURL(SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL);
                        lstrTitle = loFileUtilities.ReplaceInternalNameOfURL(SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL);
                        System.Windows.Clipboard.SetText(lstrTitle);
                    }
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiCopyAddressMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// method handles the approval or rejection of the file.
        /// </summary>
        /// <param name="sender">Menu</param>
        /// <param name="e">args</param>
        private void lmiApproveRejectMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SidePanel.NetStatus())
                {
                    // The URL stays empty when nothing is selected; the dialog is opened with the
                    // current site and that URL either way.
                    ApproveReject loApproveReject;
                    int lintSelectedIndex = SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                    string lstrURL = string.Empty;
                    DataTable ltblDataTable = SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;

                    if (lintSelectedIndex != -1)
                    {
                        lstrURL = Uri.UnescapeDataString(ltblDataTable.Rows[lintSelectedIndex]["URL"].ToString());
                        Int32 lintCheckOutValue = Convert.ToInt32(ltblDataTable.Rows[lintSelectedIndex]["ows__Level"].ToString());
                    }

                    loApproveReject = new ApproveReject(SidePanelControl.CurrentSite, lstrURL);
                    // ShowDialog blocks until the approve/reject dialog closes; the list is not
                    // refreshed afterwards by this handler.
                    loApproveReject.ShowDialog();
                }
                else
                    System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n" +
                        " b. The network connection may be down \n c. The site may be down ", "Server Connection Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception lobjException)
            {
                Helper.WriteToLogFile("ContextMenu.lmiApproveRejectMenu_Click_" + lobjException.Message.ToString(), LoggingLevel.Debug);
            }
        }

        #endregion
        #endregion
    }
}
