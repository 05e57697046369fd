/*
 * Shows the contents of SharePoint sites, document libraries and folders, plus search results, in
 * one WPF list, and handles opening, sorting, tooltips, paging and drag-and-drop for that list.
 * Navigation is driven by a string of the form "URL~TYPE". SetNavigationPath hands that string to
 * the _mainFrame navigation service, and _mainFrame_Navigated splits it into mstrNavigateURL and
 * starts GetSearchData or GetData on a background delegate. Those workers fill mdtSearch or
 * mdtDirectoryListing and then queue UpdateSearchUI or UpdateUI on the dispatcher, which bind the
 * list and rebuild the breadcrumb. The bound table is also kept in mdtSortDirectoryListing, and
 * column-header sorts and later refreshes start from it. In list tables, the column named " "
 * holds the row kind, such as SITE, DOCLIB, FOLDER, FOLDERUP or a document type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using SharePointConnector;
using Utility;
using Microsoft.Win32;
using System.Reflection;
using System.Linq;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for SidePanel.xaml
    /// </summary>
    public partial class SidePanel : System.Windows.Controls.UserControl
    {
        #region variable initilization

        /// <summary>
        /// Signature for the parameterless UI updates (UpdateUI, UpdateSearchUI, UpdateUIDragDrop)
        /// that the background workers queue on the dispatcher once their data is ready.
        /// </summary>
        private delegate void DoWorkDelegate();
        /// <summary>
        /// Signature for GetData and GetSearchData, which take the full navigation string and are
        /// started with BeginInvoke so that the SharePoint calls run off the UI thread.
        /// </summary>
        private delegate void DoWorkOneArgDelegate(string pstrURL);
        /// <summary>
        /// Signature for DropFiles. It carries the drag arguments together with the navigation
        /// string, which Drop reads on the UI thread before the worker starts.
        /// </summary>
        private delegate void DragDropDelegate(DragEventArgs pobjDragEventArgs, string pstrFolder);
        /// <summary>
        /// Header text of the last clicked column. SortSearchList and GetSortedDataTable read it to
        /// pick the sort field again after new data arrives. It stays empty until the first header
        /// click.
        /// </summary>
        private string mstrlastColumnSorted = string.Empty;
        /// <summary>
        /// Starts at "Descending", so the first call to GetSortDirection flips it to "Ascending"
        /// and the first header click sorts ascending.
        /// </summary>
        private string mSortdirection = "Descending";
        /// <summary>
        /// Either "asc" or "desc", as passed to RenderSort. It stays empty until GetSortDirection
        /// runs on the first header click.
        /// </summary>
        public string mSortDescAbbrev = string.Empty;
        private string mstrPath;
        private ListViewUI loListViewUI;
        public string mstrDestinationFolder;
        public string mstrSelectedItem = string.Empty;
        public Dictionary<string, int> mdFileIndexPath = new Dictionary<string, int>();
        private string mstrDocumentTemplate = string.Empty;
        /// <summary>
        /// Field definitions for the current library. GetFields only queries the server while this
        /// table has zero rows, and GetData replaces it with a new empty table when it navigates to
        /// a configured site root, so the next library fetches its fields again.
        /// </summary>
        public DataTable mdtPropertyFields = new DataTable();
        public string mstrBreadCrumbURL = string.Empty;
        /// <summary>
        /// UpdateSearchUI sets this to true after it first binds a result set, and UpdateUI clears
        /// it. A second search update that arrives while it is true, with the same row count as
        /// mdtAllSearchData, is shown through ShowUpdate instead of a full rebind.
        /// </summary>
        public bool mblnRefrishClickrd = false;
        /// <summary>
        /// The column that currently carries the sort-arrow header template. While it is null no
        /// header has been clicked, and both sort helpers fall back to their default order.
        /// </summary>
        private GridViewColumn mgvlastColumnSorted = null;
        public static int mintIndexCounter;
        public static string mstrFilePath;
        /// <summary>
        /// Set by upload code when several files were dropped. SetSelectedItem then selects nothing
        /// and clears this flag at the end of every call.
        /// </summary>
        public bool mblnMultipleUpload = false;
        /// <summary>
        /// When true, SetSelectedItem opens the properties pane for the matched item through
        /// OpenPropertyOnConfigSettings. The flag is cleared at the end of SetSelectedItem.
        /// </summary>
        public bool mblnFileUploaded = false;
        /// <summary>
        /// The no-results text of the last search. If a table's single row has this as its TITLE,
        /// the row is treated as a placeholder rather than a real result, both in UpdateSearchUI
        /// and in IsSearchResultFound.
        /// </summary>
        private string mstrSearchMessage = string.Empty;
        private Document mobjDocument = new Document();
        private AddNewSiteList.AddNewContentItem mobjItemContentSite = new AddNewSiteList.AddNewContentItem();
        /// <summary>
        /// Created in UserControl_Loaded and linked back to this panel. CreateNewMenu_Items,
        /// SetSelectedItem and the right-click handler all call through it, so they need the
        /// control to be loaded first.
        /// </summary>
        public ContextMenu moContextMenu = null;
        /// <summary>
        /// Window-relative position stored on PreviewMouseLeftButtonDown. MouseMove compares the
        /// current position against it to decide whether the pointer has moved far enough to start
        /// a drag.
        /// </summary>
        private System.Windows.Point mptStartPoint;
        /// <summary>
        /// True while the list is hidden and textBlock1 shows the no-results message. UpdateUI
        /// clears it and makes the list visible again.
        /// </summary>
        public bool mbshowNOSEARCHRESULT = false;
        /// <summary>
        /// setCurrentSite assigns this the same Site instance as moSite. The drag, drop, copy and
        /// paste helpers are built with this reference.
        /// </summary>
        public Site moConnectorSite;
        /// <summary>
        /// Search results mapped into the list's column layout by GetSearchData on the worker
        /// thread, and read by UpdateSearchUI on the UI thread.
        /// </summary>
        private DataTable mdtSearch;
        /// <summary>
        /// The full search result set from the last complete bind. btnMore_Click pages through it,
        /// and UpdateSearchUI compares its row count to decide between rebinding and ShowUpdate.
        /// </summary>
        public DataTable mdtAllSearchData = null;
        /// <summary>
        /// The table most recently bound to the list, or about to be bound. Column-header clicks
        /// sort from this table, and ShowUpdate replaces it with the cropped and sorted copy.
        /// </summary>
        public DataTable mdtSortDirectoryListing = null;
        /// <summary>
        /// Gets one entry, the navigation content, for each SetNavigationPath call.
        /// </summary>
        public ArrayList mArrNavigationHistory = new ArrayList();
        /// <summary>
        /// Set by the Enter key handler before it calls the double-click handler with null
        /// arguments. While it is true, that handler skips the column-header test that would read
        /// the event arguments.
        /// </summary>
        private Boolean mblnEnterKey = false;
        /// <summary>
        /// Like mblnEnterKey, this makes the double-click handler open the selected row directly
        /// without examining the mouse event.
        /// </summary>
        public Boolean mblnContextMenuOpen = false;
        /// <summary>
        /// Held true only while SetComboBoxAsPerURL changes cmbSiteName.SelectedIndex itself, and
        /// set back to false right after, so a selection made by code can be told apart from one
        /// made by the user.
        /// </summary>
        public bool mblnSiteChanged = false;
        /// <summary>
        /// Settings of the library last applied by DocLibrarySetting. They are overwritten only
        /// when the library name changes.
        /// </summary>
        public DocLibrarySettings loDocLibrarySettings = new DocLibrarySettings();
        /// <summary>
        /// Library URL used by the list-item lookup in GetSearchData. It is derived from the
        /// breadcrumb path through GetCurrentDocLibrary when empty, cleared when navigating to a
        /// SITE, and set when opening a library forward.
        /// </summary>
        public string mstrCurrentDocLibrary = string.Empty;
        public static string mstrFolderName = string.Empty;
        public static string mstrFileName = string.Empty;
        public static bool mblnIsFolder = false;
        public bool mblnCutOperation = false;
        public static string mstrFolderPath;
        public static string mstrItemId;
        /// <summary>
        /// Configuration loader kept by GetConfigurationDetail; it is recreated on every call.
        /// </summary>
        private DocumentConfiguration mobjDocCogfig;
        /// <summary>
        /// Names of files the last drop could not upload, copied from DragNDrop.FailedToUploadFiles
        /// after each drop.
        /// </summary>
        private string mstrFailedToUploadFiles = string.Empty;

        #endregion
        #region Properties

        /// <summary>
        /// Passed to GetSubSitesDocumentLibraries. A SITE double-click sets it to true, and
        /// OnMouseDoubleClick and several GetData branches reset it to false before a listing.
        /// </summary>
        public bool mblnDoubleClicked = false;
        /// <summary>
        /// Set by a DOCLIB double-click. For a DOCLIB navigation, GetData lists the library's
        /// contents and fields when this is true, and otherwise lists the site's sub sites and
        /// libraries.
        /// </summary>
        public bool mblnDocLibForward = false;
        /// <summary>
        /// Consumed once by SetSelectedItem. While it is true, the version-history refresh for the
        /// matched item is skipped and the flag is cleared.
        /// </summary>
        public bool mblnApplyBtn = false;
        public static int mintCountSelectedFile = 0;
        /// <summary>
        /// Keyword taken from the quoted part of the search breadcrumb segment. UpdateSearchUI
        /// writes it back into the search box.
        /// </summary>
        private string mstrSearchValue = string.Empty;
        /// <summary>
        /// True after GetFields when the library reported a non-empty document template.
        /// </summary>
        private bool mblnIsNewDocVisible = false;
        private Site moSite;
        /// <summary>
        /// Setting this property also sets moConnectorSite through setCurrentSite, so both fields
        /// keep pointing at the same Site object.
        /// </summary>
        public Site CurrentSite
        {
            set
            {
                moSite = value;
                setCurrentSite(moSite);
            }
            get
            {
                return moSite;
            }
        }
        /// <summary>
        /// URL of the folder or library being listed or searched. GetDirectoryContents,
        /// GetSubSitesDocLibraries and GetSearchData overwrite it, and the sorting code compares it
        /// with moSite.URL to choose the type column.
        /// </summary>
        public string mstrFolderURL;

        private MainFrame mobjMainFrameControl;
        /// <summary>
        /// Cursor built from embedded resource bytes in UserControl_Loaded and shown during
        /// outbound drags.
        /// </summary>
        private Cursor DragDropCursor;

        /// <summary>
        /// True after GetDirectoryContents and false after GetSubSitesDocLibraries. UpdateUI uses
        /// it to choose the row count, menu items, visible columns and frame layout.
        /// </summary>
        public bool mblnIsDirectory;
        /// <summary>
        /// Raw listing from the last directory or site fetch. SetSelectedItem also reassigns it to
        /// the bound table so that row indexes match the list.
        /// </summary>
        private DataTable mdtDirectoryListing;
        public UC_Previous ucprev { get; set; }
        /// <summary>
        /// The current navigation content split on '~': element 0 is the URL and element 1, when
        /// present, is the kind, such as SITE, DOCLIB, FOLDER or Search. _mainFrame_Navigated
        /// writes it on the UI thread and the background workers read it.
        /// </summary>
        public string[] mstrNavigateURL;
        public bool mblnSiteExists;
        /// <summary>
        /// List indexes saved while more than one row is selected. SelectionChanged restores them
        /// when the selection collapses to a single row.
        /// </summary>
        private ArrayList mobjSelectedIndexes;
        private IList mobjSelectedItems;
        public string FolderURL
        {
            get { return mstrFolderURL; }
            set { mstrFolderURL = value; }
        }

        public MainFrame MainFrameControl
        {
            get { return mobjMainFrameControl; }
            set
            {
                mobjMainFrameControl = value; ;
            }
        }

        /// <summary>
        /// Rows of mdtAllSearchData not yet shown. ShowUpdate sets it to the total minus the rows
        /// shown, and btnMore_Click shows everything once it is 20 or less.
        /// </summary>
        private int mintRowCount;
        /// <summary>
        /// Number of search rows currently shown. btnMore_Click increases it by 20 per click.
        /// </summary>
        private int mintFinalRowCount;

        public string mstrFileType = string.Empty;

        // App Favorite Class
        private UserFavorites lobjManipulateFavorites;

        /// <summary>
        /// The navigation content as last processed by UpdateUI, with "%20" replaced by spaces and
        /// the "~TYPE" suffix kept.
        /// </summary>
        public string NavigationPath
        {
            get { return mstrPath; }
            set
            {
                mstrPath = value;
            }
        }

        #endregion

        #region METHODS
        /// <summary>
        /// Creates a default Site so that CurrentSite and moSite are never null before a site is
        /// assigned, and sets the folder URL to empty.
        /// </summary>
        public SidePanel()
        {
            InitializeComponent();
            moSite = new Site();
            mstrFolderURL = string.Empty;
        }

        #region Set Site and Retrieve Contents of the Particular sites and folders

        /// <summary>
        /// This method will set the site
        /// </summary>
        /// <param name="site"></param>
        public void setCurrentSite(Site site)
        {
            // Assigns the same instance to both site fields. Changes through either field are
            // therefore seen through the other, as long as the object itself is not replaced.
            moSite = site;
            moConnectorSite = site;
        }

        /// <summary>
        /// This method gets the contents available in the specified directory using the CAML query
        /// </summary>
        /// <returns></returns>
        public Int32 GetDirectoryContents(Site poSite, string pstrFileUrl)
        {
            // The folder URL is set before the fetch, so it reflects the requested folder even if
            // the fetch fails.
            mstrFolderURL = pstrFileUrl;
            Int32 lintRowCount = 0;

            try
            {
                mblnIsDirectory = true;
                loListViewUI = new ListViewUI();
                loListViewUI.MainFrameControl = MainFrameControl;
                // The listing is stored in mdtDirectoryListing rather than returned. UpdateUI
                // reads it later on the UI thread.
                mdtDirectoryListing = loListViewUI.GetDirectoryContents(poSite, pstrFileUrl, string.Empty);

                // to check whether current item is directory or document
                ListViewUI.GetType(poSite.URL, pstrFileUrl);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown. If the fetch throws, mdtDirectoryListing
                // keeps whatever it held before, and the following UpdateUI binds that table.
                Helper.WriteToLogFile("SidePanel.GetDirectoryContent_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return lintRowCount;
        }

        /// <summary>
        /// This method create the New Menu Item in Breadcrumb Control
        /// </summary>
        public void CreateNewMenu_Items()
        {
            // Builds the New drop-down: a Word document item and a folder item separated by a
            // styled separator. Both items share lobjNewMenuItem_Click, which tells them apart by
            // their Name.
            try
            {
                Separator lseparator = null;
                // The menu is cleared first, so calling this method again rebuilds the items
                // instead of adding duplicates.
                MainFrameControl.mnuNew.Items.Clear();
                // moContextMenu must already exist, since UserControl_Loaded creates it. If it is
                // null, the exception is caught and logged and the menu stays empty.
                MainFrameControl.mnuNew.Items.Add(moContextMenu.GetMenuItem(
                                                "New Word Document",
                                                "mnuDocuments",
                                                "SubMenuItem",
                                                "/ConnectorUI;component/Resources/document.png",
                                                lobjNewMenuItem_Click));

                lseparator = new Separator();
                lseparator.Style = (Style)FindResource("MenuSeparatorStyle");
                lseparator.Margin = new System.Windows.Thickness(0);
                lseparator.Padding = new System.Windows.Thickness(0);
                MainFrameControl.mnuNew.Items.Add(lseparator);
                MainFrameControl.mnuNew.Items.Add(moContextMenu.GetMenuItem("New Folder",
                                                "mnuFolder",
                                                "SubMenuItem",
                                                "/ConnectorUI;component/Resources/Folder.png",
                                                lobjNewMenuItem_Click));
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.CreateNewMenu_Items_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Call to function to open the AddNewFolder window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lobjNewMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The item's Name decides the dialog mode: "mnuFolder" opens AddFolder in folder
                // mode (true), and any other item opens it in document mode (false).
                MenuItem lobjCurrentMenuItem = sender as MenuItem;
                AddFolder lobjAddNewFolder = null;
                // To Check the Net Connection is avaliable or not.
                if (NetStatus())
                {
                    if (lobjCurrentMenuItem.Name.ToUpper() == "MNUFOLDER")
                    {
                        lobjAddNewFolder = new AddFolder(true, MainFrameControl, this);
                    }
                    else
                    {
                        lobjAddNewFolder = new AddFolder(false, MainFrameControl, this);
                    }
                    // ShowDialog blocks until the dialog closes. The name it reports is then
                    // stored so that SetSelectedItem can select the new item after the list
                    // reloads.
                    lobjAddNewFolder.ShowDialog();
                    mstrSelectedItem = lobjAddNewFolder.FileName;
                }
                else
                {
                    // show messge because Net connection is  not avaliable and selected item is Site.
                    MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ", "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lobjNewMenuItem_Click_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This method gets the contents available in the specified directory using the CAML query
        /// </summary>
        /// <returns></returns>
        public Int32 GetSubSitesDocLibraries(Site poSite, string pstrFileUrl)
        {
            // Counterpart of GetDirectoryContents for site-level views. It marks the listing as
            // not a directory and asks for sub sites and libraries, passing the current
            // double-click flag along.
            Int32 lintRowCount = 0;
            mstrFolderURL = pstrFileUrl;

            try
            {
                mblnIsDirectory = false;
                loListViewUI = new ListViewUI();
                loListViewUI.MainFrameControl = MainFrameControl;
                // The result is kept in mdtDirectoryListing for UpdateUI. On failure the previous
                // listing remains there.
                mdtDirectoryListing = loListViewUI.GetSubSitesDocumentLibraries(poSite, pstrFileUrl, string.Empty, mblnDoubleClicked);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.GetSubSitesDocLibraries_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return lintRowCount;
        }

        #endregion

        #region DataGrid Row Click,Selection changed and MenuItem Selection

        /// <summary>
        /// On Menu item selection dispaly the following properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            int lintSelectedIndex = lstSharePointSiteDocLib.SelectedIndex;
        }

        /// <summary>
        /// This Method is Mouse Double click event which navigates to a different page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        public void lstSharePointSiteDocLib_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Does nothing while the list only shows the no-results placeholder. Without a network
            // interface, it shows the connection error instead of navigating.
            try
            {
                if (NetStatus())
                {

                    if (IsSearchResultFound())
                    {
                        // The Enter key and the context menu call this handler with no real mouse
                        // event, so they go straight to OnMouseDoubleClick without touching e.
                        if (mblnEnterKey == true || mblnContextMenuOpen == true)
                        {
                            OnMouseDoubleClick();
                        }
                        else
                        {
                            // A double-click that lands on a column header is marked handled and
                            // ignored, so rapid header clicks for sorting do not open the selected
                            // row.
                            if (TryFindParent<GridViewColumnHeader>(e.OriginalSource as DependencyObject) != null)
                            {
                                e.Handled = true;
                            }
                            else
                            {
                                OnMouseDoubleClick();
                            }
                        }
                    }
                }
                else
                {
                    // show messge because Net connection is  not avaliable and selected item is Site.
                    MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ", "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_MouseDoubleClick_" + ex.Message.ToString(), LoggingLevel.Error);
            }

        }


        /// <summary>
        /// On Mouse Double Click on Datagrid
        /// </summary>
        public void OnMouseDoubleClick()
        {
            // Opens the selected row. A parent-folder row resolves its target type from the
            // breadcrumb history or the server, and every other row is dispatched by its type
            // through SetNavigationValues.
            string lstrSelectedItemURL = string.Empty;
            string lstrType = string.Empty;
            // The wait cursor is set here. UpdateUI restores it after a navigation, and
            // SetNavigationValues restores it when a file is opened instead.
            MainFrameControl.Cursor = Cursors.Wait;
            try
            {
                string lstrWebBaseURL = string.Empty;

                int lintSelectedIndex = lstSharePointSiteDocLib.SelectedIndex;
                // The list's data context is expected to be a DataTable. A null context makes the
                // row access below throw, and the exception is logged.
                System.Data.DataTable locdtSharePointSiteDocLib = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                if (locdtSharePointSiteDocLib.Rows.Count > 0)
                {
                    // Search tables store the row kind in "Type". Renaming that column to " " lets
                    // the lookups below use the same column as directory listings. Once renamed,
                    // later calls find no "Type" column and leave the table as it is.
                    if (locdtSharePointSiteDocLib.Columns.Contains("Type"))
                    {
                        locdtSharePointSiteDocLib.Columns["Type"].ColumnName = " ";
                    }
                }

                // set to default value.
                mblnDoubleClicked = false;
                // A double-click on the list's scrollbar is ignored, so fast scrolling does not
                // open whatever row happens to be selected.
                if (!IsMouseOverScrollbar)
                {
                    // SelectedIndex is -1 when nothing is selected, and in that case nothing
                    // happens.
                    if (lintSelectedIndex != -1)
                    {
                        ComboBoxItem selectedItem = MainFrameControl.cmbSiteName.SelectedItem as ComboBoxItem;
                        // Refreshes the content item of the combo box's current site, because
                        // SetNavigationPath writes the new path into that item's label.
                        mobjItemContentSite = selectedItem.Content as AddNewSiteList.AddNewContentItem;

                        // Only row 0 can be the parent-folder row, so other rows skip that check.
                        if (lintSelectedIndex == 0)
                        {
                            /// Check whether the first row is Goto parent folder row
                            if (locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                            {
                                mstrSelectedItem = string.Empty;
                                // The URL is unescaped so that it matches the unescaped paths
                                // stored in the breadcrumb history and used by the URL lookups.
                                lstrSelectedItemURL = Uri.UnescapeDataString(locdtSharePointSiteDocLib.Rows[lintSelectedIndex]["URL"].ToString());

                                //GetWeb Base URL
                                lstrWebBaseURL = Helper.GetBaseURL(lstrSelectedItemURL);
                                //To Check whether it is NORVEVIK URL or not.
                                string lstrNorvevikApplicationName = URLLookUpDictionary.GetNorvevikURL(lstrWebBaseURL);
                                // When GetNorvevikURL maps the parent's base URL but not the parent
                                // URL itself, going up leaves the mapped area, so navigation goes
                                // to the site instead.
                                if (lstrNorvevikApplicationName != string.Empty)
                                {
                                    // To Check whether it is NORVEVIK URL or not.
                                    lstrNorvevikApplicationName = URLLookUpDictionary.GetNorvevikURL(lstrSelectedItemURL);
                                    if (lstrNorvevikApplicationName == string.Empty)
                                    {
                                        // Navigate to Site URL.
                                        SetNavigationPath(lstrWebBaseURL + "~" + "SITE");
                                        return;
                                    }
                                }
                                // move foreward or backword between other parent folders except for Site level. 
                                foreach (string lstrItem in BreadCrumb.mArrNavigationHistoryFolderPath)
                                {
                                    if(lstrItem.Contains(lstrSelectedItemURL + "~" + "Folder"))
                                    {
                                        lstrType = "FOLDER";
                                        break;
                                    }
                                    if (lstrItem.Contains(lstrSelectedItemURL + "~" + "DOCLIB"))
                                    {
                                        lstrType = "DOCLIB";
                                        break;
                                    }
                                    if (lstrItem.Contains(lstrSelectedItemURL + "~" + "SITE"))
                                    {
                                        lstrType = "SITE";
                                        break;
                                    }
                                }
                                // If no history entry matched, the type is asked for from the
                                // server using the current site.
                                if (lstrType == string.Empty)
                                {
                                    lstrType = ListViewUI.GetType(moSite, lstrSelectedItemURL);
                                }
                                // An empty type means the target could not be resolved, so no
                                // navigation happens and the wait cursor stays until something
                                // else resets it.
                                if (lstrType != string.Empty)
                                {
                                    SetNavigationPath(lstrSelectedItemURL + "~" + lstrType);
                                }
                            }
                            else
                            {
                                lstrSelectedItemURL = Uri.UnescapeDataString(locdtSharePointSiteDocLib.Rows[lintSelectedIndex]["URL"].ToString());
                                // Normal rows are sent on by their uppercased type from the " "
                                // column, together with the unescaped row URL.
                                SetNavigationValues(locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper(),
                                    lstrSelectedItemURL, locdtSharePointSiteDocLib, lintSelectedIndex);
                            }
                        }
                        else
                        {
                            lstrSelectedItemURL = Uri.UnescapeDataString(locdtSharePointSiteDocLib.Rows[lintSelectedIndex]["URL"].ToString());
                            SetNavigationValues(locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper(),
                                lstrSelectedItemURL, locdtSharePointSiteDocLib, lintSelectedIndex);
                        }
                        // Going back becomes possible after any accepted selection.
                        MainFrameControl.btnPrev.IsEnabled = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.OnMouseDoubleClick_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Set The Navigation URL based on the Navigation type,Site - Navigates to all the subfolders,doclibs and files, Doclibs - Navigates to all the folders, files available in the specified doclibs,
        /// Folder - navigates to specific folder, File - Opens the file if associated application exists on local user machine.
        /// </summary>
        /// <param name="pstrURLType"></param>
        /// <param name="pstrURL"></param>
        /// <param name="pdtSharePointSiteDocLib"></param>
        /// <param name="pintRowIndex"></param>
        public void SetNavigationValues(string pstrURLType, string pstrURL, DataTable pdtSharePointSiteDocLib, int pintRowIndex)
        {
            try
            {
                // The type decides what the navigation string carries. For example, the row type
                // "Site" with the URL "a/sites/x" sends "a/sites/x~Site". The suffix keeps the
                // row's original case, and GetData compares it in uppercase.
                switch (pstrURLType)
                {
                    case "SITE":
                        mstrSelectedItem = string.Empty;
                        // Changing moSite.URL also changes moConnectorSite, since both fields hold
                        // the same object.
                        moSite.URL = pstrURL;
                        mblnDoubleClicked = true;
                        SetNavigationPath(pstrURL + "~" + pdtSharePointSiteDocLib.Rows[pintRowIndex][" "].ToString());
                        break;

                    case "DOCLIB":
                        mstrSelectedItem = string.Empty;
                        // Makes GetData list this library's contents and fields, instead of the
                        // site's library list.
                        mblnDocLibForward = true;
                        SetNavigationPath(pstrURL + "~" + pdtSharePointSiteDocLib.Rows[pintRowIndex][" "].ToString());
                        break;

                    case "FOLDER":
                        mstrSelectedItem = string.Empty;
                        // Recorded before navigating, so that file operations started during the
                        // load already see the target folder.
                        mstrFolderURL = pstrURL;
                        SetNavigationPath(pstrURL + "~" + pdtSharePointSiteDocLib.Rows[pintRowIndex][" "].ToString());
                        break;

                    // Any other type is treated as a file. It is opened in place and the cursor is
                    // reset here, because no navigation, and so no UpdateUI, follows.
                    default:
                        OpenFiles(pdtSharePointSiteDocLib, pintRowIndex);
                        MainFrameControl.Cursor = Cursors.Arrow;
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.SetNavigationValues_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This method opens the selected file in the data grid.
        /// </summary>
        /// <param name="pdtSharePointSiteDocLib"></param>
        /// <param name="pintRowIndex"></param>
        public void OpenFiles(DataTable pdtSharePointSiteDocLib, int pintRowIndex)
        {
            try
            {
                // Opens the file on a new single-threaded-apartment thread, so the UI thread stays
                // responsive while the file is fetched and handed to its application. The
                // hourglass is shown before the thread starts.
                Thread lthdThread;
                FileUtilities loFileUtilities = new FileUtilities(MainFrameControl, this, lstSharePointSiteDocLib, moSite, mstrFolderURL);
                MainFrameControl.ShowHourGlass();
                lthdThread = new Thread(new ThreadStart(delegate()
                {
                    // The row URL is read inside the worker when it runs, so the table and index
                    // passed in must still describe the same row at that time.
                    loFileUtilities.OpenFile(pdtSharePointSiteDocLib.Rows[pintRowIndex]["URL"].ToString().Trim());
                }));

                lthdThread.SetApartmentState(ApartmentState.STA);
                lthdThread.Start();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                ConnectorHelper.ShowMessage("This file type is not supported .", "Unsupported File Type", "Ok", "Error");
            }

        }

        /// <summary>
        /// Set the navigation URL in the text block, it will be used to navigate to the inner page.
        /// </summary>
        /// <param name="pstrNavigationURL"></param>
        public void SetNavigationPath(string pstrNavigationURL)
        {
            // Starts a navigation. The label on the current site's combo item shows the new path,
            // the navigation service receives the "URL~TYPE" string, and the frame's Navigated
            // event then leads to _mainFrame_Navigated, which parses that string and loads the
            // data.
            MainFrameControl.ShowHourGlass();
            mobjItemContentSite.lblLastFolderPath.Content = pstrNavigationURL;
            _mainFrame.NavigationService.Content = pstrNavigationURL;
            _mainFrame.NavigationService.Navigate(pstrNavigationURL);
            // Records the content after the Navigate call, so the history holds the string that
            // was navigated to.
            mArrNavigationHistory.Add(_mainFrame.NavigationService.Content);
        }

        /// <summary>
        /// Get the Parent container
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="current"></param>
        /// <returns></returns>
        public static T TryFindParent<T>(DependencyObject current)
            where T : class
        {
            // Walks up the visual tree one parent at a time and returns the first ancestor of type
            // T, or null after passing the root. The starting element itself is never tested.
            DependencyObject parent = VisualTreeHelper.GetParent(current);
            if (parent == null)
            {
                return null;
            }
            //Check if the parent matches the type we're looking for 
            if (parent is T)
            {
                return (parent as T);
            }

            return TryFindParent<T>(parent);
        }

        /// <summary>
        /// Checks whether the selected item is a scrollbar or not
        /// </summary>
        public Boolean IsMouseOverScrollbar
        {
            // Hit-tests the list at the current mouse position. It returns true when the element
            // under the mouse or any of its ancestors is a ScrollBar.
            get
            {
                var lobjPosition = MouseUtilities.GetMousePosition(lstSharePointSiteDocLib);
                HitTestResult lobjResult = VisualTreeHelper.HitTest(lstSharePointSiteDocLib, lobjPosition);
                if (lobjResult == null)
                {
                    // No hit means the mouse is outside the list's visual content, so it counts as
                    // not over a scrollbar.
                    return false;
                }

                DependencyObject lDepObj = lobjResult.VisualHit;
                while (lDepObj != null)
                {
                    if (lDepObj is ScrollBar) return true;
                    // Visual and 3D elements are walked through the visual tree. Other elements,
                    // such as text content, have no visual parent and are walked through the
                    // logical tree instead.
                    if (lDepObj is Visual || lDepObj is Visual3D)
                    {
                        lDepObj = VisualTreeHelper.GetParent(lDepObj);
                    }
                    else
                    {
                        lDepObj = LogicalTreeHelper.GetParent(lDepObj);
                    }
                }
                return false;
            }
        }
        #endregion

        #region Set Navigation Value when NavigationService.Content is changed

        /// <summary>
        /// This Method navigates User to selected tree navigation..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void _mainFrame_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                // An empty navigation service content means there is nothing to parse, so nothing
                // loads.
                if (_mainFrame.NavigationService.Content != null)
                {
                    MainFrameControl.ShowHourGlass();
                    // Stored for the background workers. For example, "a/Docs/Documents search for
                    // 'budget'~Search" gives element 0 "a/Docs/Documents search for 'budget'" and
                    // element 1 "~Search" without the tilde, "Search".
                    mstrNavigateURL = Regex.Split(_mainFrame.NavigationService.Content.ToString().Trim(), "~");
                    string[] mstrNavigateURLSearch = Regex.Split(_mainFrame.NavigationService.Content.ToString().Trim(), "~");
                    if (mstrNavigateURLSearch.Length > 1)
                    {
                        // A "Search" suffix runs the search worker. Any other suffix, or none at
                        // all, is handled as a list navigation.
                        if (mstrNavigateURLSearch[1].Trim().ToUpper() == "SEARCH")
                        {
                            SidePanel.DoWorkOneArgDelegate worker = new SidePanel.DoWorkOneArgDelegate(GetSearchData);
                            //'Invoke an asynchronous action
                            worker.BeginInvoke(_mainFrame.NavigationService.Content.ToString().Trim(), null, null);
                        }
                        else
                        {
                            SetListNavigationPath(_mainFrame.NavigationService.Content.ToString().Trim());
                        }
                    }
                    else
                    {
                        SetListNavigationPath(_mainFrame.NavigationService.Content.ToString().Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel._mainFrame_Navigated_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Sets the list path such as Site/DocLib/Folder/File
        /// </summary>
        /// <param name="pstrListNavigationPath"></param>
        public void SetListNavigationPath(string pstrListNavigationPath)
        {
            // Syncs the site combo box with the URL on the UI thread first, then loads the listing
            // in the background through GetData. GetData queues UpdateUI when it is done.
            try
            {
                // To Set The Combo Box as per the current URL
                SetComboBoxAsPerURL(pstrListNavigationPath.Trim().Split('~')[0]);
                ComboBoxItem selectedItem = MainFrameControl.cmbSiteName.SelectedItem as ComboBoxItem;
                // The combo's selected item, which may have just changed, supplies the label that
                // records the last folder path.
                mobjItemContentSite = selectedItem.Content as AddNewSiteList.AddNewContentItem;
                mobjItemContentSite.lblLastFolderPath.Content = pstrListNavigationPath;
                // Background thread to retrieve data when the current Site URL is from Site Collection in Combo Drop Down
                SidePanel.DoWorkOneArgDelegate worker = new SidePanel.DoWorkOneArgDelegate(GetData);
                //'Invoke an asynchronous action
                worker.BeginInvoke(pstrListNavigationPath, null, null);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.SetListNavigationPath_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Set the Combo Box as per the Current Url
        /// </summary>
        /// <param name="pstrNavigationURL">Navigation URL</param>
        public void SetComboBoxAsPerURL(string pstrNavigationURL)
        {
            // Selects the configured site in cmbSiteName that the navigated URL belongs to, and
            // rewrites CurrentSite.URL to that URL's site. This is skipped while a favourite is
            // being opened.
            try
            {
                if (MainFrameControl.mblnFavouriteClicked == false)
                {//This condition is used for  to set the combobox item to details site.
                    string lstrPreviousBasePath = string.Empty;
                    string lstrRecentBasePath = string.Empty;
                    string lstrConbinedSiteUrl = string.Empty;
                    string lstrCurrentFolder = string.Empty;

                    // To  Check the Access Denined by SharePoint By passing decoding as True
                    try
                    {
                        // The uppercased and unescaped URL is compared with the current site's
                        // URL. If unescaping throws, the raw uppercased text is used instead.
                        lstrCurrentFolder = Uri.UnescapeDataString(pstrNavigationURL.Trim().ToUpper());
                    }
                    catch
                    {
                        lstrCurrentFolder = pstrNavigationURL.Trim().ToUpper();
                    }

                    //Check Whether the selected item is under Allow Site Collection or Not
                    if (!CurrentSite.URL.Trim().ToUpper().Contains(lstrCurrentFolder))
                    {
                        SharePointSites lobjSharePointSites = new SharePointSites();
                        // Get the  Previous Base URL
                        lstrPreviousBasePath = GetPreviousBasePathURL(lobjSharePointSites);

                        // To  Check the Access Denined by SharePoint By passing decoding as True
                        try
                        {
                            // Unescaped again, but with the original casing kept, because this
                            // value is passed on to GetSiteURL and compared without case later.
                            lstrCurrentFolder = Uri.UnescapeDataString(pstrNavigationURL.Trim());
                        }
                        catch
                        {
                            lstrCurrentFolder = pstrNavigationURL.Trim();
                        }

                        lstrRecentBasePath = GetRecentBasePathURL(lstrCurrentFolder, lobjSharePointSites);
                        // To Check whether two  Paths are same or not
                        if (lstrPreviousBasePath.Trim().ToUpper() != lstrRecentBasePath.Trim().ToUpper())
                        {
                            // Resolves the actual site URL for the target, which may be a sub site
                            // below the configured base.
                            lstrConbinedSiteUrl = SharePointConnector.Connector.GetSiteURL(lstrCurrentFolder, string.Empty, string.Empty, string.Empty);

                            foreach (Site loSharePointSite in lobjSharePointSites.Sites)
                            {
                                if (lstrRecentBasePath.Trim().ToUpper() == loSharePointSite.URL.Trim().ToUpper())
                                {
                                    mblnSiteChanged = true;
                                    // Set the comboBox to  current value
                                    MainFrameControl.cmbSiteName.SelectedIndex = loSharePointSite.Rank - 1;
                                    mblnSiteChanged = false;
                                    // Updates the shared site object and publishes it to the main
                                    // frame, so later server calls use the resolved site.
                                    CurrentSite.URL = lstrConbinedSiteUrl.Trim();
                                    MainFrameControl.mobjSite = CurrentSite;
                                    break;
                                }
                            }
                        }
                        else
                        { mblnSiteChanged = false; }
                    }
                    else
                    { mblnSiteChanged = false; }
                }
                else
                { mblnSiteChanged = false; }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.SetComboBoxAsPerURL_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }
        /// <summary>
        /// Get Previous Base Path 
        /// </summary>
        /// <param name="poSharePointSites"></param>
        /// <returns></returns>
        public string GetPreviousBasePathURL(SharePointSites poSharePointSites)
        {
            // Returns the first configured site URL that occurs, without case, anywhere in the
            // current site URL, or an empty string if none does. Because the first match wins, the
            // order of the configured sites matters when one configured URL is a prefix of
            // another.
            string lstrPreviousBasePath = string.Empty;
            foreach (Site loSharePointSite in poSharePointSites.Sites)
            {
                if (CurrentSite.URL.ToLower().Contains(loSharePointSite.URL.ToLower()))
                {
                    lstrPreviousBasePath = loSharePointSite.URL;
                    break;
                }
            }
            return lstrPreviousBasePath;
        }

        /// <summary>
        /// Get Recent Base URL
        /// </summary>
        /// <param name="pstrSiteURL">Site URL to be navigated</param>
        /// <param name="poSharePointSites">SharePoint Site Structure</param>
        /// <returns></returns>
        public string GetRecentBasePathURL(string pstrSiteURL, SharePointSites poSharePointSites)
        {
            // Same rule as GetPreviousBasePathURL, but applied to the given URL: the first
            // configured URL contained in it, without case, or an empty string.
            string lstrRecentBasePath = string.Empty;
            foreach (Site loSharePointSite in poSharePointSites.Sites)
            {
                if (pstrSiteURL.ToLower().Contains(loSharePointSite.URL.ToLower()))
                {
                    lstrRecentBasePath = loSharePointSite.URL;
                    break;
                }
            }
            return lstrRecentBasePath;

        }

        /// <summary>
        /// To Get Current Document Library
        /// </summary>
        /// <param name="pstrItemURL"></param>
        /// <returns></returns>
        public string GetCurrentDocLibrary(string pstrItemURL)
        {
            string lstrCurrentDocLibrary = string.Empty;
            try
            {
                string[] lstrNavigationURLSearch = Regex.Split(pstrItemURL.Trim(), "/");

                if (lstrNavigationURLSearch.Length > 0)
                {
                    for (int lintLocalIndex = 0; lintLocalIndex < lstrNavigationURLSearch.Length; lintLocalIndex++)
                    {
                        if (lstrNavigationURLSearch[lintLocalIndex].Trim().ToUpper().StartsWith("DOCUMENTS SEARCH FOR")
                            || lstrNavigationURLSearch[lintLocalIndex].Trim().ToUpper().StartsWith("RECENT 250 MATCHING RESULTS"))
                        {
                            break;
                        }
                        else if (lstrNavigationURLSearch[lintLocalIndex].Trim() != string.Empty)
                        {

                            // The first segment is followed by "/". Because the empty segment that
                            // follows it is skipped, the next segment is joined with one more "/",
                            // which restores the "//" after the scheme.
                            if (lstrCurrentDocLibrary.Trim() == string.Empty)
                            {
                                lstrCurrentDocLibrary = lstrCurrentDocLibrary + lstrNavigationURLSearch[lintLocalIndex].Trim() + "/";
                            }
                            else
                            {
                                lstrCurrentDocLibrary = lstrCurrentDocLibrary + "/" + lstrNavigationURLSearch[lintLocalIndex].Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.SetComboBoxAsPerURL_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return lstrCurrentDocLibrary;
        }

        /// <summary>
        /// Get The data From SharePOint for selected Navigation Path
        /// </summary>
        /// <param name="pstrSearchURL"></param>
        private void GetSearchData(string pstrSearchURL)
        {
            // Runs on a worker thread. It runs the keyword search against the current site, maps
            // each hit into the list's column layout in mdtSearch, and queues UpdateSearchUI.
            try
            {
                string[] mstrNavigateSearch = null;
                DataTable ldtSearch = null;
                // The search navigation string becomes the folder URL, so the type-column choice
                // in sorting compares against it.
                mstrFolderURL = pstrSearchURL;
                // The worker reads the shared mstrNavigateURL field, set by _mainFrame_Navigated
                // before the worker was started, rather than its argument.
                if (mstrNavigateURL.Length > 1)
                {
                    if (mstrNavigateURL[1].Trim().ToUpper() == "SEARCH")
                    {
                        string[] mstrNavigateURLSearch = Regex.Split(mstrNavigateURL[0].Trim(), "/");

                        if (mstrNavigateURLSearch.Length > 0)
                        {
                            // Finds the segment that holds the search label. If more than one
                            // segment matches, the last one is used.
                            for (int lintLocalIndex = 0; lintLocalIndex < mstrNavigateURLSearch.Length; lintLocalIndex++)
                            {
                                if (mstrNavigateURLSearch[lintLocalIndex].Trim().ToUpper().StartsWith("DOCUMENTS SEARCH FOR")
                                    || mstrNavigateURLSearch[lintLocalIndex].Trim().ToUpper().StartsWith("RECENT 250 MATCHING RESULTS"))
                                {
                                    // Splitting on the single quote puts the keyword at index 1.
                                    // For example, "Documents search for 'budget'" gives
                                    // "Documents search for ", "budget" and "".
                                    mstrNavigateSearch = Regex.Split(mstrNavigateURLSearch[lintLocalIndex].Trim(), "'");
                                }
                            }
                        }

                        if (mstrNavigateSearch.Length > 0)
                        {
                            mstrSearchValue = mstrNavigateSearch[1].Trim();
                            string lstrSearchMessage = null;
                            string lstrNorvevikApplicationName = null;
                            DateTime ltDate;
                            TimeZone lzTime = System.TimeZone.CurrentTimeZone;
                            DateTime ltTime;
                            // A non-empty name from GetNorvevikURL selects Search_new; an empty one
                            // selects Search plus the list-item join.
                            lstrNorvevikApplicationName = URLLookUpDictionary.GetNorvevikURL(CurrentSite.URL);
                            if (lstrNorvevikApplicationName != string.Empty)
                            {
                                // text shown when nothing is found.
                                lstrSearchMessage = "No search results found for the keyword entered.";
                                // This path takes results in the Search_new column layout and maps
                                // them one by one. It skips the list-item join that the other path
                                // needs.
                                ldtSearch = SharePointConnector.Connector.Search_new(CurrentSite.URL, mstrNavigateSearch[1].Trim(), CurrentSite.UserID, CurrentSite.Password, CurrentSite.Domain);
                                if (ldtSearch != null)
                                {
                                    // Adds any missing target columns before Clone, so that
                                    // mdtSearch has both the raw columns and the display columns.
                                    AddNewColumn_new(ldtSearch);
                                    // Clone copies only the schema. Rows are added one at a time
                                    // below.
                                    mdtSearch = ldtSearch.Clone();
                                    if (mstrCurrentDocLibrary.Trim() == string.Empty)
                                    {
                                        mstrCurrentDocLibrary = GetCurrentDocLibrary(mstrNavigateURL[0].Trim());
                                    }

                                    // A first row whose TITLE equals the no-results text is a
                                    // placeholder returned by the server. In that case the whole
                                    // table is copied as it is, and the message is remembered for
                                    // UpdateSearchUI.
                                    if (ldtSearch.Rows.Count > 0)
                                    {
                                        if (ldtSearch.Rows[0]["TITLE"].ToString().Trim().ToUpper() != lstrSearchMessage.ToUpper())
                                        {
                                            mstrSearchMessage = string.Empty;
                                            loListViewUI = new ListViewUI();
                                            for (int lintSRIndex = 0; lintSRIndex < ldtSearch.Rows.Count; lintSRIndex++)
                                            {
                                                DataRow locrowSearch = mdtSearch.NewRow();
                                                locrowSearch.ItemArray = ldtSearch.Rows[lintSRIndex].ItemArray;
                                                locrowSearch["File_Size"] = ldtSearch.Rows[lintSRIndex]["Size"];
                                                // The raw size is read as a whole number and
                                                // formatted for display. A size that cannot be
                                                // converted throws, and the outer catch then ends
                                                // the search before UpdateSearchUI is queued.
                                                locrowSearch["File_Size"] = loListViewUI.GetFileSize(Convert.ToInt64(locrowSearch["File_Size"].ToString().Trim()));
                                                locrowSearch["Type"] = "DOCUMENT";

                                                locrowSearch["ows_Modified"] = ldtSearch.Rows[lintSRIndex]["Write"];
                                                // The write time is converted from universal to
                                                // local time before it is formatted as "M/d/yy h:mm
                                                // tt", so an afternoon time shows as, for example,
                                                // "2:05 PM".
                                                ltDate = Convert.ToDateTime(locrowSearch["ows_Modified"]);
                                                ltTime = lzTime.ToLocalTime(ltDate);
                                                locrowSearch["ows_Modified"] = ltTime.ToString("M/d/yy h:mm tt");

                                                //Get Author value from the string
                                                string[] author = (string[])ldtSearch.Rows[lintSRIndex]["Author"];
                                                locrowSearch["ows_Editor"] = author[0];
                                                locrowSearch["Title"] = ldtSearch.Rows[lintSRIndex]["Title"];
                                                locrowSearch["URL"] = ldtSearch.Rows[lintSRIndex]["Path"];
                                                string lstrDocIcon = ldtSearch.Rows[lintSRIndex]["Path"].ToString();
                                                // The extension is the text after the last '.', for
                                                // example "docx" for "a/Docs/plan.docx". A path with
                                                // no '.' gives the whole path, because LastIndexOf
                                                // returns -1.
                                                locrowSearch["ows_DocIcon"] = lstrDocIcon.Substring(lstrDocIcon.LastIndexOf('.') + 1).Trim();
                                                // The icon bytes are chosen by extension, with the
                                                // checked-out flag off.
                                                locrowSearch["Image"] = loListViewUI.GetBinaryDataFromImage(locrowSearch["ows_DocIcon"].ToString(), false);
                                                locrowSearch["ows_ID"] = ldtSearch.Rows[lintSRIndex]["WorkId"];
                                                mdtSearch.Rows.Add(locrowSearch);
                                            }
                                        }
                                        else
                                        {
                                            mstrSearchMessage = lstrSearchMessage;
                                            mdtSearch = ldtSearch.Copy();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // text shown when nothing is found.
                                lstrSearchMessage = string.Format("No results. Please ensure {0} Indexing is turned on and has been run recently.", "SharePoint");
                                // This path takes results in the older search layout. Its columns
                                // are renamed to the list layout, and each hit is then joined with
                                // the library's list items.
                                ldtSearch = SharePointConnector.Connector.Search(CurrentSite.URL, mstrNavigateSearch[1].Trim(), CurrentSite.UserID, CurrentSite.Password, CurrentSite.Domain);
                                if (ldtSearch != null)
                                {
                                    AddNewColumn(ldtSearch);
                                    // DataTable column lookups fall back to a case-insensitive
                                    // match, so these renames work whatever casing the server used
                                    // for the column names.
                                    if (ldtSearch.Columns.Contains("SIZE"))
                                    {
                                        ldtSearch.Columns["SIZE"].ColumnName = "ows_FileSizeDisplay";
                                    }

                                    if (ldtSearch.Columns.Contains("FILENAME"))
                                    {
                                        ldtSearch.Columns["FILENAME"].ColumnName = "Title";
                                    }

                                    // PATH is renamed to URL only when no URL column exists. This
                                    // also means the join below compares the Internal URL against
                                    // whichever URL column is present.
                                    if (!ldtSearch.Columns.Contains("URL"))
                                    {
                                        ldtSearch.Columns["PATH"].ColumnName = "URL";
                                    }

                                    if (ldtSearch.Columns.Contains("WRITE"))
                                    {
                                        ldtSearch.Columns["WRITE"].ColumnName = "ows_Modified";
                                    }

                                    if (ldtSearch.Columns.Contains("FILEEXTENSION"))
                                    {
                                        ldtSearch.Columns["FILEEXTENSION"].ColumnName = "Type";
                                    }

                                    // Cloned after the renames, so mdtSearch carries the renamed
                                    // columns together with the columns added by AddNewColumn.
                                    mdtSearch = ldtSearch.Clone();
                                    if (mstrCurrentDocLibrary.Trim() == string.Empty)
                                    {
                                        mstrCurrentDocLibrary = GetCurrentDocLibrary(mstrNavigateURL[0].Trim());
                                    }

                                    // Fetches every item of the current library once. Each hit is
                                    // then matched against this table by its Internal URL, so a
                                    // hit outside that library finds no match and is dropped.
                                    DataTable dtShrpData = SharePointConnector.Connector.GetListItems(CurrentSite.URL, mstrCurrentDocLibrary, true, true, CurrentSite.UserID, CurrentSite.Password, CurrentSite.Domain);
                                    if (ldtSearch.Rows.Count > 0 && dtShrpData != null)
                                    {
                                        if (ldtSearch.Rows[0]["TITLE"].ToString().Trim().ToUpper() != lstrSearchMessage.ToUpper())
                                        {
                                            mstrSearchMessage = string.Empty;
                                            loListViewUI = new ListViewUI();
                                            for (int lintSRIndex = 0; lintSRIndex < ldtSearch.Rows.Count; lintSRIndex++)
                                            {
                                                // A linear scan of the list items for each hit, so
                                                // the work grows with hits times items.
                                                var lstrSearchResultTitle =
                                                         from row in dtShrpData.AsEnumerable()
                                                         where row.Field<string>("Internal URL") == ldtSearch.Rows[lintSRIndex]["URL"].ToString().Trim()
                                                         select row;

                                                DataRow[] larrSearchResultRows = lstrSearchResultTitle.Select(row => row).ToArray();

                                                if (larrSearchResultRows.Length > 0)
                                                {
                                                    // Only the first matching list item is used.
                                                    DataRow ldrRowSearch = larrSearchResultRows[0];
                                                    DataRow locrowSearch = mdtSearch.NewRow();
                                                    locrowSearch.ItemArray = ldtSearch.Rows[lintSRIndex].ItemArray;

                                                    locrowSearch["ows_ID"] = ldrRowSearch["ows_ID"];
                                                    locrowSearch["ows__Level"] = ldrRowSearch["ows__Level"];
                                                    locrowSearch["ows__UIVersionString"] = ldrRowSearch["ows__UIVersionString"];
                                                    // The URL shown and opened comes from the list item
                                                    // rather than from the search index.
                                                    locrowSearch["URL"] = ldrRowSearch["URL"];
                                                    string[] lstrAuthorValues = (string[])ldtSearch.Rows[lintSRIndex]["Author"];
                                                    // Reduces a value of the form "id;#name" to the
                                                    // name. For example, "7;#Admin" gives "Admin".
                                                    locrowSearch["ows_Author"] = getNameFromFormattedString(lstrAuthorValues[0].Trim(), "#");
                                                    locrowSearch["ows_Editor"] = getNameFromFormattedString(ldrRowSearch["ows_Editor"].ToString().Trim(), "#");

                                                    // Unlike the other search path, these dates are
                                                    // formatted exactly as the list returns them, with
                                                    // no time-zone conversion.
                                                    ltDate = Convert.ToDateTime(ldrRowSearch["ows_Modified"]);
                                                    locrowSearch["ows_Modified"] = ltDate.ToString("M/d/yy h:mm tt");

                                                    ltDate = Convert.ToDateTime(ldrRowSearch["ows_Created"]);
                                                    locrowSearch["ows_Created"] = ltDate.ToString("M/d/yy h:mm tt");

                                                    locrowSearch["File_Size"] = locrowSearch["ows_FileSizeDisplay"];
                                                    // An empty extension marks the hit as a folder,
                                                    // which gets the folder icon and no size or document
                                                    // icon.
                                                    if (locrowSearch["Type"].ToString().Trim() == "")
                                                    {
                                                        locrowSearch["Type"] = "Folder";
                                                        locrowSearch["Image"] = loListViewUI.GetBinaryDataFromImage(locrowSearch["Type"].ToString(), false);
                                                        locrowSearch["File_Size"] = "";
                                                        locrowSearch["ows_DocIcon"] = "";
                                                    }
                                                    else
                                                    {
                                                        locrowSearch["ows_DocIcon"] = locrowSearch["Type"];

                                                        // When the list has no check-out column, a fixed
                                                        // value with nothing after '#' is used instead,
                                                        // which always leads to the not-checked-out icon
                                                        // below.
                                                        if (dtShrpData.Columns.Contains("ows_CheckedOutUserId"))
                                                        { locrowSearch["ows_CheckedOutUserId"] = ldrRowSearch["ows_CheckedOutUserId"].ToString().Trim(); }
                                                        else
                                                        { locrowSearch["ows_CheckedOutUserId"] = "83;#"; }

                                                        // A value with text after '#' means the item is
                                                        // checked out to someone, and the checked-out icon
                                                        // variant is used. "5;#Admin" gives the checked-out
                                                        // icon, while a value ending in '#' gives the plain
                                                        // one.
                                                        string[] larrCheckedOut = Regex.Split(locrowSearch["ows_CheckedOutUserId"].ToString().Trim(), "#");
                                                        if (larrCheckedOut.Length > 1)
                                                        {
                                                            if (larrCheckedOut[1].Trim() != string.Empty)
                                                            { locrowSearch["Image"] = loListViewUI.GetBinaryDataFromImage(locrowSearch["Type"].ToString(), true); }
                                                            else
                                                            { locrowSearch["Image"] = loListViewUI.GetBinaryDataFromImage(locrowSearch["Type"].ToString(), false); }
                                                        }
                                                        else
                                                        {
                                                            locrowSearch["Image"] = loListViewUI.GetBinaryDataFromImage(locrowSearch["Type"].ToString(), false);
                                                        }
                                                        // The display size copied from ows_FileSizeDisplay
                                                        // must be a whole number here. Otherwise the
                                                        // conversion throws and the whole search update is
                                                        // dropped.
                                                        locrowSearch["File_Size"] = loListViewUI.GetFileSize(Convert.ToInt64(locrowSearch["File_Size"].ToString().Trim()));
                                                    }
                                                    mdtSearch.Rows.Add(locrowSearch);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            mstrSearchMessage = lstrSearchMessage;
                                            mdtSearch = ldtSearch.Copy();
                                        }
                                    }
                                    // If nothing survived the join, or the list items could not be
                                    // fetched, a single placeholder row carrying the no-results
                                    // message is added, which UpdateSearchUI turns into the
                                    // message display.
                                    if ((mdtSearch != null && mdtSearch.Rows.Count == 0) || dtShrpData == null)
                                    {
                                        DataRow locrowSearch = mdtSearch.NewRow();
                                        mstrSearchMessage = lstrSearchMessage;
                                        locrowSearch["TITLE"] = lstrSearchMessage;
                                        mdtSearch.Rows.Add(locrowSearch);
                                    }
                                }
                            }
                            // The URL part of the navigation string becomes the breadcrumb base,
                            // and UpdateSearchUI adds "~Search" to it.
                            mstrBreadCrumbURL = mstrNavigateURL[0].Trim();
                        }
                    }
                }

                // The UI update is queued at normal priority. It is reached only when no exception
                // occurred, because an error in the search skips to the catch block.
                MainFrameControl.OperationCompleted = true;
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                            new DoWorkDelegate(UpdateSearchUI));
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.GetSearchData_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// SP 2010 Add New 
        /// </summary>
        /// <param name="dtSearch"></param>
        public void AddNewColumn_new(DataTable pdtSearch)
        {
            // Adds the display columns that the list view binds to but the Search_new results
            // lack. Each column is added only if it is missing, so calling this twice on a table
            // is harmless. Image holds icon bytes, and the other columns hold text.
            if (!pdtSearch.Columns.Contains("Image"))
            {
                DataColumn locColumn = new DataColumn("Image");
                locColumn.DataType = System.Type.GetType("System.Byte[]");
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("Type"))
            {
                DataColumn locColumn = new DataColumn("Type");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Modified"))
            {
                DataColumn locColumn = new DataColumn("ows_Modified");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Editor"))
            {
                DataColumn locColumn = new DataColumn("ows_Editor");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("File_Size"))
            {
                DataColumn locColumn = new DataColumn("File_Size");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("URL"))
            {
                DataColumn locColumn = new DataColumn("URL");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Created"))
            {
                DataColumn locColumn = new DataColumn("ows_Created");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_DocIcon"))
            {
                DataColumn locColumn = new DataColumn("ows_DocIcon");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_ID"))
            {
                DataColumn locColumn = new DataColumn("ows_ID");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_norvevikURL"))
            {
                DataColumn locColumn = new DataColumn("ows_norvevikURL");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_EncodedAbsUrl"))
            {
                DataColumn locColumn = new DataColumn("ows_EncodedAbsUrl");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

        }

        /// <summary>
        /// Add new columns to the search result data tables
        /// </summary>
        /// <param name="pdtSearch"></param>
        public void AddNewColumn(DataTable pdtSearch)
        {
            // Adds the columns that the older search layout lacks and that the list-item join
            // fills in. As in AddNewColumn_new, columns that already exist are left untouched.
            if (!pdtSearch.Columns.Contains("Image"))
            {
                DataColumn locColumn = new DataColumn("Image");
                locColumn.DataType = System.Type.GetType("System.Byte[]");
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("File_Size"))
            {
                DataColumn locColumn = new DataColumn("File_Size");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_CheckedOutUserId"))
            {
                DataColumn locColumn = new DataColumn("ows_CheckedOutUserId");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_ID"))
            {
                DataColumn locColumn = new DataColumn("ows_ID");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows__Level"))
            {
                DataColumn locColumn = new DataColumn("ows__Level");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows__UIVersionString"))
            {
                DataColumn locColumn = new DataColumn("ows__UIVersionString");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }
            if (!pdtSearch.Columns.Contains("ows_DocIcon"))
            {
                DataColumn locColumn = new DataColumn("ows_DocIcon");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Editor"))
            {
                DataColumn locColumn = new DataColumn("ows_Editor");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Created"))
            {
                DataColumn locColumn = new DataColumn("ows_Created");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }

            if (!pdtSearch.Columns.Contains("ows_Author"))
            {
                DataColumn locColumn = new DataColumn("ows_Author");
                locColumn.DataType = typeof(System.String);
                pdtSearch.Columns.Add(locColumn);
            }
        }

        /// <summary>
        /// Function to express a version table from an existing data table
        /// It copies only the rows where ows_id is not empty.
        /// A version directory listing contains only the copies of the document from version history
        /// </summary>
        /// <param name="pdtSearchDataTable"></param>
        /// <returns></returns>
        public DataTable GetFilteredDataTable(DataTable pdtSearchDataTable)
        {
            // Copies into a new table with the same schema only the rows whose ows_ID is not the
            // empty string. The source table is left unchanged.
            DataTable dtSearchDataTableFiltered = pdtSearchDataTable.Clone();
            DataRow[] lrowVersionTable = pdtSearchDataTable.Select("ows_ID <>''");
            foreach (DataRow lrowSearchItem in lrowVersionTable)
            {
                dtSearchDataTableFiltered.ImportRow(lrowSearchItem);
            }
            return dtSearchDataTableFiltered;
        }

        /// <summary>
        /// Populates the UI when all the document libraries of a subsite are retrieved
        /// </summary>
        private void UpdateSearchUI()
        {
            // Runs on the UI thread after GetSearchData. It decides between showing the results
            // and showing the no-results message, binds the table, rebuilds the breadcrumb with a
            // "~Search" suffix and rearranges the search controls.
            MainFrameControl.SetMenuItems(false, true);
            MainFrameControl.VersionHistoryWindow.ucProperties.mblnFromCheckIn = false;
            mstrFileType = "Search";
            // Cancellation returns before the try block, so the finally block that hides the
            // progress bar and resizes the breadcrumb row does not run on this path.
            if (MainFrameControl.OperationCancelled)
            {
                lstSharePointSiteDocLib.IsEnabled = true;
                return;
            }

            try
            {
                // The column name test ignores case, so a table whose column is "Title" also
                // passes here.
                if (mdtSearch.Columns.Contains("TITLE"))
                {
                    // Only a single-row table can be the placeholder. Any other number of rows is
                    // shown as real results.
                    if (mdtSearch.Rows.Count == 1)
                    {
                        if (mdtSearch.Rows[0]["TITLE"].ToString().Trim() != string.Empty)
                        {

                            if (mdtSearch.Rows[0]["TITLE"].ToString().Trim().ToUpper() == mstrSearchMessage.Trim().ToUpper())
                            {
                                // The placeholder row's icon is cleared, and its message is shown
                                // in a message box as well as in textBlock1 below.
                                mdtSearch.Rows[0]["Image"] = null;
                                mdtSearch.Rows[0]["Title"] = mdtSearch.Rows[0]["TITLE"].ToString().Trim();
                                mdtSortDirectoryListing = mdtSearch;
                                ConnectorHelper.ShowMessage(mdtSearch.Rows[0]["Title"].ToString().Trim(), "Search", "Ok", "Exclamation");
                                mbshowNOSEARCHRESULT = true;
                            }
                            else
                            {
                                mstrSearchMessage = string.Empty;
                                mdtSortDirectoryListing = mdtSearch;
                                mbshowNOSEARCHRESULT = false;
                            }
                        }
                    }
                    else
                    {
                        mdtSortDirectoryListing = mdtSearch;
                        mbshowNOSEARCHRESULT = false;
                    }
                }
                else
                {
                    mdtSortDirectoryListing = mdtSearch;
                }
             
                lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
                // When there are no results, the list is hidden and the text block shows the
                // stored message instead.
                if (mbshowNOSEARCHRESULT)
                {
                    lstSharePointSiteDocLib.Visibility = Visibility.Hidden;

                    textBlock1.Text = mstrSearchMessage.Trim();
                    textBlock1.Visibility = Visibility.Visible;
                  
                }
                else
                {
                    lstSharePointSiteDocLib.Visibility = Visibility.Visible;
                    textBlock1.Visibility = Visibility.Hidden;
                }
                // The placeholder gets a breadcrumb count of 0, while real results pass their row
                // count.
                if (mdtSortDirectoryListing.Rows[0]["TITLE"].ToString().Trim().ToUpper() == mstrSearchMessage.Trim().ToUpper())
                {
                    mobjMainFrameControl.CreateBreadCrumb(moSite.URL, mstrBreadCrumbURL.Trim() + "~Search", 0);
                }
                else
                {
                    string lstrNorvevikApplicationName = string.Empty;
                    lstrNorvevikApplicationName = URLLookUpDictionary.GetNorvevikURL(moSite.URL);
                    if (lstrNorvevikApplicationName != string.Empty)
                    {
                        // For mapped sites, 250 or more rows change the breadcrumb label to
                        // "Recent 250 matching results", which is the second marker that
                        // GetCurrentDocLibrary and GetSearchData recognise.
                        if (mdtSortDirectoryListing.Rows.Count >= 250)
                        {
                            mstrBreadCrumbURL = moSite.URL + "/Recent 250 matching results";
                        }
                    }
                    mobjMainFrameControl.CreateBreadCrumb(moSite.URL, mstrBreadCrumbURL.Trim() + "~Search", mdtSortDirectoryListing.Rows.Count);
                }
                MainFrameControl.btnPrev.IsEnabled = true;
                // The Favorite Icon Should be disable when the user is navigateing throught search option.

                if (MainFrameControl.cmbSiteName.Visibility == Visibility.Visible)
                {
                    MainFrameControl.cmbSiteName.Visibility = Visibility.Hidden;
                    MainFrameControl.ucSearch.txtSearch.Margin = new System.Windows.Thickness(2, 0, 47, 2);
                    MainFrameControl.ucSearch.btnSearch.Margin = new System.Windows.Thickness(0, 2, 23, 1);
                    if (mstrSearchValue != string.Empty)
                    {
                        MainFrameControl.ucSearch.txtSearch.Background = Brushes.White;
                        MainFrameControl.ucSearch.txtSearch.Text = mstrSearchValue;
                    }
                }

                // On the first update, or when the number of results changed, everything is bound
                // and the More button is hidden. A repeat update with the same count goes through
                // ShowUpdate with the rows already shown. For example, 30 rows followed by a
                // refresh that still has 30 rows shows those 30 rows again.
                if (!mblnRefrishClickrd || mdtAllSearchData == null || mdtAllSearchData.Rows.Count != mdtSortDirectoryListing.Rows.Count)
                {
                    mintFinalRowCount = 0;
                    mblnRefrishClickrd = true;
                    if (mdtSortDirectoryListing.Rows.Count > 0)
                    {
                        mdtAllSearchData = mdtSortDirectoryListing;
                        mintRowCount = mdtSortDirectoryListing.Rows.Count;
                        lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
                        mintFinalRowCount = mdtSortDirectoryListing.Rows.Count;
                        btnMore.Visibility = Visibility.Hidden;
                        R_MoreButton.Height = new GridLength(0, GridUnitType.Pixel);
                    }
                }
                else
                {
                    ShowUpdate(mdtSortDirectoryListing, mintFinalRowCount);
                }

                // Search views always show the Modified and Modified By columns, and then reselect
                // any remembered item.
                SetListViewColumns(true);
                SetSelectedItem();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.UpdateSearchUI_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            finally
            {
                MainFrameControl.BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
                MainFrameControl.HideProgressBar();
                lstSharePointSiteDocLib.IsEnabled = true;
            }

        }

        /// <summary>
        /// To crop the data to first 20 rows from a data table
        /// </summary>
        /// <param name="pdtSearchDataCopy"></param>
        public DataTable ShowUpdate(DataTable pdtSearchDataCopy, int pintRowCount)
        {
            // Copies the first pintRowCount rows into a new table with the same schema, records
            // how many rows remain, sorts the copy and binds it. pintRowCount must not exceed the
            // number of rows. For example, 45 rows with pintRowCount 40 shows 40 rows and leaves
            // mintRowCount at 5.
            DataTable pdtSearchDataCopy2 = pdtSearchDataCopy.Clone();
            int lRowCount = pdtSearchDataCopy.Rows.Count;
            for (int lintSRIndex = 0; lintSRIndex < pintRowCount; lintSRIndex++)
            {
                pdtSearchDataCopy2.ImportRow(pdtSearchDataCopy.Rows[lintSRIndex]);
            }
            mintRowCount = lRowCount - pintRowCount;
            mdtSortDirectoryListing = SortSearchList(pdtSearchDataCopy2);
            lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
            return mdtSortDirectoryListing;

        }

        /// <summary>
        /// Show more Search result : to show more rows in the search result which are more than 20
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMore_Click(object sender, RoutedEventArgs e)
        {

            // Shows 20 more rows per click, or all remaining rows once 20 or fewer are left. For
            // example, 45 rows with 20 shown leaves 25, so a click shows 40 rows and leaves 5. The
            // next click shows all 45 and hides the button.
            if (mdtAllSearchData.Rows.Count > 0)
            {
                System.Data.DataTable poSearchDataCopy = mdtAllSearchData;
                // 20 or fewer remaining rows means the next page would reach the end, so the full
                // set is sorted and bound at once.
                if (mintRowCount <= 20)
                {
                    lstSharePointSiteDocLib.DataContext = SortSearchList(mdtAllSearchData);
                    mdtSortDirectoryListing = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                    mintRowCount = 0;
                    mintFinalRowCount = mdtSortDirectoryListing.Rows.Count;
                    btnMore.Visibility = Visibility.Hidden;
                    R_MoreButton.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }
                mintFinalRowCount = mintFinalRowCount + 20;
                ShowUpdate(poSearchDataCopy, mintFinalRowCount);
            }
        }

        /// <summary>
        /// This method is used to sort the data when the user clicks on the column header of the list view
        /// </summary>
        /// <param name="dtSPData"></param>
        /// <returns></returns>
        /// 
        public System.Data.DataTable SortSearchList(System.Data.DataTable pdtSearchDataTable)
        {
            // Picks the sort field from the last clicked header and the kind of the current view,
            // then returns the sorted table. The tests run in order and the first match wins. A
            // header text containing a space is the last fallback, and it sorts by "Type" at the
            // site root and by "ows_DocIcon" elsewhere.
            System.Data.DataTable dtView = null;
            if (mgvlastColumnSorted != null)
            {
                loListViewUI = new ListViewUI();
                loListViewUI.MainFrameControl = MainFrameControl;

                if (mstrlastColumnSorted != string.Empty)
                {
                    // A navigation string without a kind suffix is treated like a site view, where
                    // only name and type sorts apply.
                    if (mstrNavigateURL.Length == 1)
                    {
                        if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                        {
                            dtView = loListViewUI.RenderSort("Title", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                        }
                        else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                        {
                            dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                        }
                    }
                    else
                    {
                        if (mstrNavigateURL[1].Trim().ToUpper() == "SITE" || mstrNavigateURL[1].Trim().ToUpper() == "DOCLIB")
                        {
                            if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                            {
                                dtView = loListViewUI.RenderSort("Title", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                            {
                                dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                        }
                        else
                        {
                            if (mstrlastColumnSorted.Trim().ToUpper().Contains("FILE SIZE"))
                            {
                                dtView = loListViewUI.RenderSort("ows_FileSizeDisplay", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                            {
                                dtView = loListViewUI.RenderSort("Title", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("MODIFIED"))
                            {
                                dtView = loListViewUI.RenderSort("ows_Modified", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("MODIFIED BY"))
                            {
                                dtView = loListViewUI.RenderSort("ows_Editor", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                            {
                                dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtSearchDataTable, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                        }
                    }
                }
                else
                {
                    // A tracked column without a header text falls back to newest-first by
                    // ows_Modified.
                    dtView = loListViewUI.RenderSort("ows_Modified", pdtSearchDataTable, moSite, "desc", mstrFolderURL);
                }
            }
            else
            {
                // With no sorted column, this uses the existing loListViewUI instance left by an
                // earlier listing or sort. That instance must already exist.
                dtView = loListViewUI.RenderSort("ows_Modified", pdtSearchDataTable, moSite, "desc", mstrFolderURL);
            }
            return dtView;
        }

        #endregion

        #region Version History and Property Work

        /// <summary>
        /// To Get fields for specified library and specify some field for different severs
        /// </summary>
        public void GetFields()
        {
            // Loads the current library's field definitions and versioning flags, then records
            // whether a new-document template exists and applies the library settings.
            bool lblnHasApproveMinorMajorMode = false;
            bool lblnHasMinorVersion = false;
            bool lblnHasOptionEnabled = false;
            string lstrValidationFormula = string.Empty;
            string lstrValidationMessage = string.Empty;

            if (mdtPropertyFields != null)
            {
                // Fields are fetched only while the cached table is empty. On a cache hit, the out
                // flags stay false and the validation strings stay empty, and DocLibrarySetting
                // only applies them when the library name differs from the stored one.
                if (mdtPropertyFields.Rows.Count == 0)
                {
                    mdtPropertyFields = SharePointConnector.Connector.GetFields(moSite.URL, mstrFolderURL, moSite.UserID, moSite.Password, moSite.Domain,
                                                                                out lblnHasApproveMinorMajorMode, out lblnHasOptionEnabled, out lblnHasMinorVersion, out mstrDocumentTemplate,
                                                                                out lstrValidationFormula, out lstrValidationMessage);
                }
            }
            // The template is an out value of the server call. On a cache hit it keeps the value
            // from the last fetch.
            if (mstrDocumentTemplate.Trim() == "")
            {
                mblnIsNewDocVisible = false;
            }
            else
            {
                mblnIsNewDocVisible = true;
            }
            DocLibrarySetting(mstrNavigateURL[0].Trim(), lblnHasApproveMinorMajorMode, lblnHasOptionEnabled, lblnHasMinorVersion, lstrValidationFormula, lstrValidationMessage);
        }

        /// <summary>
        /// Background thread, It gets the specified columns (fields) for the current document library
        /// </summary>
        /// <param name="pstrURL"></param>
        private void GetData(string pstrURL)
        {
            // Runs on a worker thread. It decides from mstrNavigateURL whether to list a site's
            // sub sites and libraries or a folder's contents, and then queues UpdateUI. Nothing is
            // fetched while mstrPreviousMainSite is empty, but UpdateUI is still queued.
            try
            {
                mblnSiteExists = false;
                if (MainFrameControl.mstrPreviousMainSite.Trim() != string.Empty)
                {
                    // mstrPreviousMainSite is a comma-separated list of site URLs. It is matched
                    // further down only when the navigation string has no kind suffix.
                    string[] lstrNavigateCSites = Regex.Split(MainFrameControl.mstrPreviousMainSite.Trim(), ",");
                    if (lstrNavigateCSites.Length > 0)
                    {
                        // To Fetch all the subsite,doclibs of a particular sire
                        SharePointSites loSharePointSites = new SharePointSites();
                        foreach (Site loSharePointSite in loSharePointSites.Sites)
                        {
                            // An exact, case-insensitive match against a configured site means the
                            // navigation targets a site root.
                            if (mstrNavigateURL[0].Trim().ToUpper() == loSharePointSite.URL.Trim().ToUpper())
                            {
                                mblnSiteExists = true;
                            }
                        }
                        if (mblnSiteExists)
                        {
                            mblnDoubleClicked = false;
                            moSite.URL = mstrNavigateURL[0].Trim();
                            //To Get sub Sites and Document Libraries of a  site
                            GetSubSitesDocLibraries(moSite, mstrNavigateURL[0].Trim());
                            // Resets the field cache so that the next library opened fetches its
                            // own fields.
                            mdtPropertyFields = new DataTable();
                        }
                        else
                        {
                            if (mstrNavigateURL.Length > 1)
                            {
                                // The kind suffix chooses the load. SITE lists sub sites and
                                // libraries and forgets the current library. DOCLIB depends on
                                // mblnDocLibForward. Any other kind, such as FOLDER, lists the
                                // folder's contents and loads the fields.
                                switch (mstrNavigateURL[1].Trim().ToUpper())
                                {
                                    case "SITE":
                                        mblnDoubleClicked = true;
                                        moSite.URL = mstrNavigateURL[0].Trim();
                                        GetSubSitesDocLibraries(moSite, mstrNavigateURL[0].Trim());
                                        mstrCurrentDocLibrary = string.Empty;
                                        break;
                                    case "DOCLIB":
                                        if (!mblnDocLibForward)
                                        {
                                            mblnDoubleClicked = false;
                                            GetSubSitesDocLibraries(moSite, mstrNavigateURL[0].Trim());
                                        }
                                        else
                                        {
                                            GetDirectoryContents(moSite, mstrNavigateURL[0].Trim());
                                            GetFields();
                                            // The library just opened becomes the one the search
                                            // list-item join uses.
                                            mstrCurrentDocLibrary = mstrNavigateURL[0].Trim();
                                        }
                                        break;
                                    default:
                                        GetDirectoryContents(moSite, mstrNavigateURL[0].Trim());
                                        GetFields();
                                        break;
                                }
                            }
                            else
                            {
                                // Without a suffix, a URL found in the comma-separated list is
                                // treated as a site root, and anything else is listed as a folder.
                                for (int lintCSIndex = 0; lintCSIndex < lstrNavigateCSites.Length; lintCSIndex++)
                                {
                                    if (lstrNavigateCSites[lintCSIndex].Trim().ToUpper() == mstrNavigateURL[0].Trim().ToUpper())
                                    {
                                        mblnSiteExists = true;
                                    }
                                }
                                if (mblnSiteExists)
                                {
                                    mblnDoubleClicked = false;
                                    moSite.URL = mstrNavigateURL[0].Trim();
                                    GetSubSitesDocLibraries(moSite, mstrNavigateURL[0].Trim());
                                }
                                else
                                {
                                    GetDirectoryContents(moSite, mstrNavigateURL[0].Trim());
                                }

                            }
                        }
                    }
                }

                // OperationCompleted is set on the worker before UpdateUI is queued.
                MainFrameControl.OperationCompleted = true;
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DoWorkDelegate(UpdateUI));
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.GetData_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Populates the UI when all the document libraries of a subsite are retrieved
        /// </summary>
        public void UpdateUI()
        {
            // Runs on the UI thread after GetData. It resets the search state, binds the listing,
            // sets the columns, menus and favourites, builds the breadcrumb and then restores any
            // remembered selection.
            try
            {
                if (mbshowNOSEARCHRESULT)
                {
                    mbshowNOSEARCHRESULT = false;
                    lstSharePointSiteDocLib.Visibility = Visibility.Visible;
                    textBlock1.Visibility = Visibility.Hidden;
                }
                // Leaving the search view resets the paging state and hides the More row, so the
                // next search binds in full.
                mblnRefrishClickrd = false;
                btnMore.Visibility = Visibility.Hidden;
                R_MoreButton.Height = new GridLength(0, GridUnitType.Pixel);
                MainFrameControl.VersionHistoryWindow.ucProperties.mblnFromCheckIn = false;
                int lintFolderRowCount = 0;
                mstrFileType = "List";
                if (MainFrameControl.OperationCancelled)
                {
                    lstSharePointSiteDocLib.IsEnabled = true;
                    return;
                }
                if (mblnIsDirectory)
                {
                    if (mdtDirectoryListing != null && mdtDirectoryListing.Rows.Count > 0)
                    {
                        // Directory listings are counted without their first row. For example, 11
                        // rows give a breadcrumb count of 10.
                        lintFolderRowCount = mdtDirectoryListing.Rows.Count - 1;
                        if (MainFrameControl.UpdatesScreen.Visibility == Visibility.Hidden)
                        {
                            MainFrameControl.btnPrev.IsEnabled = true;
                        }
                        mdtSortDirectoryListing = mdtDirectoryListing;
                    }
                }
                else
                {
                    if (mdtDirectoryListing != null && mdtDirectoryListing.Rows.Count > 0)
                    {
                        // Site-level listings subtract one only when the first row is the
                        // parent-folder row.
                        if (mdtDirectoryListing.Rows[0][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                        {
                            lintFolderRowCount = mdtDirectoryListing.Rows.Count - 1;
                        }
                        else
                        {
                            lintFolderRowCount = mdtDirectoryListing.Rows.Count;
                        }
                        lstSharePointSiteDocLib.DataContext = mdtDirectoryListing;
                        mdtSortDirectoryListing = mdtDirectoryListing;
                    }
                }
                // The Data Table is Empty Due to safeguard the exsiting data tables.
                if (mdtDirectoryListing.Rows.Count == 0)
                {
                    mdtSortDirectoryListing = mdtDirectoryListing;
                }

                // To Change The Page Heading column size and content according to the Rows container in Data Grid
                SetListViewColumns(mblnIsDirectory);

                // Function Call  to create the Favorite Menu Item in Breadcrumb Menu
                lobjManipulateFavorites = new UserFavorites(this, MainFrameControl);
                // The favourites menu is only built once. Later calls only update its state
                // through ManipulateFavoriteMenuItems below.
                if (MainFrameControl.mnuFav.Items.Count == 0)
                {

                    lobjManipulateFavorites.CreateFavoriteMenuItems();
                }
                // The navigation content must contain '~', because the folder path below is cut at
                // the last '~'. Content without one makes Substring throw, and the rest of the
                // update is skipped.
                mstrPath = _mainFrame.NavigationService.Content.ToString().Trim();
                // This code is used to remover the File type other wise the Favorite Doesn't 
                // navigate Proper to proper Site.
                mstrPath = mstrPath.Replace("%20", " ");
                if (!mblnIsDirectory)
                    MainFrameControl.SetMenuItems(false, false);
                else
                    MainFrameControl.SetMenuItems(true, false);

                // To Create The BreadCrumb 
                mobjMainFrameControl.CreateBreadCrumb(moSite.URL, mstrPath, lintFolderRowCount);

                string lstrFolderPath = mstrPath.Substring(0, mstrPath.LastIndexOf('~'));
                string lstrNorvevikApplicationName = string.Empty;
                lstrNorvevikApplicationName = URLLookUpDictionary.GetNorvevikURL(lstrFolderPath);
                // For mapped sites, the "All Files" path directly under the site gets extra
                // handling further down.
                if (lstrNorvevikApplicationName != string.Empty && (moSite.URL + "/All Files") == lstrFolderPath)
                {
                    if (mgvlastColumnSorted == null)
                    {
                        lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
                    }
                    else
                    {
                        lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
                    }
                }
                else
                {
                    lstSharePointSiteDocLib.DataContext = mdtSortDirectoryListing;
                }
                // To Setup the Main frames Control  and Compare sitename from list in combo
                if (!mblnIsDirectory)
                    SetMainFrameControls(true);
                else
                    SetMainFrameControls(false);

                // Visibility off the Progress Bar
                MainFrameControl.HideProgressBar();
                lstSharePointSiteDocLib.IsEnabled = true;

                // To manipulate the current favorite 
                lobjManipulateFavorites.ManipulateFavoriteMenuItems();

                // For a mapped site's "All Files" view, adding a favourite is turned off.
                if (lstrNorvevikApplicationName != string.Empty && (moSite.URL + "/All Files") == lstrFolderPath)
                {
                    // Add new item becomes disabled
                    setAddFavoriteOffForFenroDorSite();
                }

                if (lstrNorvevikApplicationName != string.Empty)
                {
                    // To Setup the Main frames Control  and Compare sitename from list in combo
                    SetMainFrameControls(false);
                }
                SetSelectedItem();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.UpdateUI_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            // The cursor is reset outside the try block, so it returns to the arrow even when the
            // update fails.
            MainFrameControl.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// set add favorite off for FenroDor Site
        /// </summary>
        public void setAddFavoriteOffForFenroDorSite()
        {
            // The first favourites menu item is taken as the add-favourite item and disabled with
            // the "off" icon. The whole menu stays enabled only while at least one saved favourite
            // exists.
            MenuItem loAddNewitemMenuItem = MainFrameControl.mnuFav.Items[0] as MenuItem;
            loAddNewitemMenuItem.IsEnabled = false;
            loAddNewitemMenuItem.Icon = lobjManipulateFavorites.createBitMapImage("fav_off.png");

            SiteFavorites loUserFavourites = new SiteFavorites();
            if (loUserFavourites.Favarites.Count <= 0)
            {
                MainFrameControl.mnuFav.IsEnabled = false;
                MainFrameControl.mnuFav.Style = (Style)FindResource("mFavOff");
            }
            else
            {
                MainFrameControl.mnuFav.IsEnabled = true;
                MainFrameControl.mnuFav.Style = (Style)FindResource("mFav");
            }
        }

        /// <summary>
        /// To Change The Page Heading column size and content according to the Rows container in Data Grid
        /// </summary>
        /// <param name="pblnIsDirectory"></param>
        public void SetListViewColumns(Boolean pblnIsDirectory)
        {
            // Directory and search views show the Modified and Modified By columns. Site views
            // hide both by giving them empty headers and zero width.
            if (pblnIsDirectory)
            {
                SetGridViewColumnHeader(gvheadModified, gvcModified, "Modified", true, 90);
                SetGridViewColumnHeader(gvheadModifiedby, gvcModifiedBy, "Modified By", true, 100);
            }
            else
            {
                SetGridViewColumnHeader(gvheadModified, gvcModified, string.Empty, false, 0);
                SetGridViewColumnHeader(gvheadModifiedby, gvcModifiedBy, string.Empty, false, 0);
            }
        }

        /// <summary>
        /// To Change the column header of the gridview according to the current column index
        /// </summary>
        /// <param name="pgvchGridViewColumnHeader"></param>
        /// <param name="pgvcGridViewColumn"></param>
        /// <param name="pstrHeaderContent"></param>
        /// <param name="pblnIsEnable"></param>
        /// <param name="pdblWidth"></param>
        public void SetGridViewColumnHeader(GridViewColumnHeader pgvchGridViewColumnHeader, GridViewColumn pgvcGridViewColumn,
                                            string pstrHeaderContent, bool pblnIsEnable, double pdblWidth)
        {
            pgvchGridViewColumnHeader.Content = pstrHeaderContent;
            pgvchGridViewColumnHeader.IsEnabled = pblnIsEnable;
            // The width is doubled, so 90 becomes 180 and 100 becomes 200, while 0 still hides the
            // column.
            pgvcGridViewColumn.Width = pdblWidth * 2;
        }

        /// <summary>
        /// To Set The MAinframe Control To Appropirate Position
        /// </summary>
        /// <param name="pblnSiteExists">Checks whether the sitename is from Combo box or not</param>
        public void SetMainFrameControls(bool pblnSiteExists)
        {
            // To Resolve the bug of SearchBox Text is not visible when Control navigate directly from 
            // to the Folder or Document Library withour clicking the Search button in the main page 
            if (MainFrameControl.UpdatesScreen.Visibility == Visibility.Visible)
            {
                MainFrameControl.cmbSiteName.Visibility = Visibility.Hidden;
            }
            else
            {
                MainFrameControl.cmbSiteName.Visibility = Visibility.Visible;
            }

            // With false, the combo box gets a wider right margin, the search controls are reset
            // and the search button handler runs with null arguments. With true, only the margin
            // and the search controls change.
            if (pblnSiteExists == false)
            {
                MainFrameControl.cmbSiteName.Margin = new System.Windows.Thickness(71, 3, 23, 3);
                // To Set The Search RelatedControl
                SetSearchControls();
                // run expresstion evaluator on navigation from site URL from URL.
                MainFrameControl.ucSearch.btnSearch_MouseLeftButtonUp(null, null);
            }
            else
            {
                MainFrameControl.cmbSiteName.Margin = new System.Windows.Thickness(71, 3, 1, 3);
                // To Set The Search RelatedControl
                SetSearchControls();
            }
        }

        /// <summary>
        /// To Hide the Favorite and Breadcrumb control
        /// </summary>
        public void SetSearchControls()
        {
            // Puts the search box back to its non-search layout and clears its text.
            MainFrameControl.ucSearch.txtSearch.Margin = new System.Windows.Thickness(2, 0, 32, 2);
            MainFrameControl.ucSearch.btnSearch.Margin = new System.Windows.Thickness(0, 2, 0, 1);
            MainFrameControl.ucSearch.txtSearch.Background = Brushes.Transparent;
            MainFrameControl.ucSearch.txtSearch.Text = string.Empty;
        }
        /// <summary>
        /// This method is used to sort the data when the user clicks on the column header of the list view
        /// </summary>
        /// <param name="dtSPData"></param>
        /// <returns></returns>
        public System.Data.DataTable GetSortedDataTable(System.Data.DataTable pdtDirectoryListing, bool pblnIsDirectory)
        {
            // Same field choice as SortSearchList, but the default order is by Title in the
            // current direction instead of newest first.
            System.Data.DataTable dtView = null;
            if (mgvlastColumnSorted != null)
            {
                loListViewUI = new ListViewUI();
                loListViewUI.MainFrameControl = MainFrameControl;

                if (mstrlastColumnSorted != string.Empty)
                {
                    if (mstrNavigateURL.Length == 1)
                    {
                        if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                        {
                            dtView = loListViewUI.RenderSort("Title", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                        }
                        else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                        {
                            dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                        }
                    }
                    else
                    {
                        if (mstrNavigateURL[1].Trim().ToUpper() == "SITE" || mstrNavigateURL[1].Trim().ToUpper() == "DOCLIB")
                        {
                            if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                            {
                                dtView = loListViewUI.RenderSort("Title", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                            {
                                dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                        }
                        else
                        {
                            if (mstrlastColumnSorted.Trim().ToUpper().Contains("FILE SIZE"))
                            {
                                dtView = loListViewUI.RenderSort("ows_FileSizeDisplay", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("NAME"))
                            {
                                dtView = loListViewUI.RenderSort("Title", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("MODIFIED"))
                            {
                                dtView = loListViewUI.RenderSort("ows_Modified", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.Trim().ToUpper().Contains("MODIFIED BY"))
                            {
                                dtView = loListViewUI.RenderSort("ows_Editor", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                            else if (mstrlastColumnSorted.ToUpper().Contains(" "))
                            {
                                dtView = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ? "Type" : "ows_DocIcon", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                            }
                        }
                    }
                }
                else
                {
                    dtView = loListViewUI.RenderSort("Title", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                }
            }
            else
            {
                // With no sorted column, this uses the existing loListViewUI instance, which must
                // already exist.
                dtView = loListViewUI.RenderSort("Title", pdtDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
            }

            return dtView;
        }

        /// <summary>
        /// This function is used to sink the ui whith the file selected by current user.
        /// </summary>
        public void SetSelectedItem()
        {
            // Selects the remembered item (a file just created, uploaded or versioned) in the
            // bound table, refreshes the version or property pane for it, and otherwise collapses
            // that pane. Both upload flags are cleared on every path.
            try
            {
                if (mstrSelectedItem.Trim() != string.Empty || MainFrameControl.selectedFileVersion != string.Empty)
                {
                    // A version selection from the main frame is used once and then cleared,
                    // unless a name is already remembered.
                    if (MainFrameControl.selectedFileVersion != string.Empty && mstrSelectedItem == string.Empty)
                    {
                        mstrSelectedItem = MainFrameControl.selectedFileVersion;
                        MainFrameControl.selectedFileVersion = string.Empty;
                    }
                    // After a multiple upload, nothing is selected and the pane is collapsed.
                    if (!mblnMultipleUpload)
                    {
                        mdtDirectoryListing = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                        if (mdtDirectoryListing != null && mdtDirectoryListing.Rows.Count > 0)
                        {
                            Boolean lblnFileExists = false;
                            for (int index = 0; index < mdtDirectoryListing.Rows.Count; index++)
                            {
                                // Matches by title or internal URL, without case or surrounding
                                // spaces. The first matching row wins.
                                if (mdtDirectoryListing.Rows[index]["Title"].ToString().Trim().ToUpper() == mstrSelectedItem.Trim().ToUpper() ||
                                    mdtDirectoryListing.Rows[index]["Internal URL"].ToString().Trim().ToUpper() == mstrSelectedItem.Trim().ToUpper())
                                {
                                    lstSharePointSiteDocLib.SelectedIndex = index;

                                    // 152 is the minimum height that
                                    // lstSharePointSiteDocLib_MouseLeftButtonUp gives an open
                                    // version pane, so this tests whether that pane is open.
                                    if (MainFrameControl.R_VersionHistory.MinHeight == 152)
                                    {
                                        if (mblnApplyBtn == false)
                                        {
                                            if (MainFrameControl.VersionHistoryWindow.TabVersion.Visibility == Visibility.Visible)
                                                moContextMenu.lmiVersionHistoryMenu_Click(null, null);
                                        }
                                        else
                                        {
                                            mblnApplyBtn = false;
                                        }
                                    }

                                    if (mblnFileUploaded)
                                    {
                                        // The index refers to mdtDirectoryListing, which was just
                                        // set to the bound table, so it matches the list row.
                                        OpenPropertyOnConfigSettings(index);
                                    }
                                    lblnFileExists = true;
                                    break;
                                }
                            }
                            if (lblnFileExists == false)
                            {
                                HideVersionHistoryWindow();
                            }
                        }
                    }
                    else
                    {
                        HideVersionHistoryWindow();
                    }
                }
                else
                {
                    HideVersionHistoryWindow();
                }
                mblnFileUploaded = false;
                mblnMultipleUpload = false;

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.SetSelectedItem_" + ex.Message.ToString(), LoggingLevel.Error);
                mblnFileUploaded = false;
                mblnMultipleUpload = false;
                HideVersionHistoryWindow();
            }
        }

        public void OpenPropertyOnConfigSettings(int pintCounter)
        {
            // Reloads the document configuration on every call, and opens the properties pane only
            // if that configuration asks for it.
            GetConfigurationDetail();
            if (mobjDocument.OpenPropertyWindow)
            {
                // A check-out value with text after '#' marks the item as checked out, and the
                // properties pane is then opened in check-in mode. For example, "5;#Admin" sets
                // the flag, while a value ending in '#' or without '#' clears it.
                string[] lstrCheckedOutMembers = Regex.Split(mdtDirectoryListing.Rows[pintCounter]["ows_CheckedOutUserId"].ToString().Trim(), "#");
                if (lstrCheckedOutMembers.Length > 1)
                {
                    if (lstrCheckedOutMembers[1].Trim() != string.Empty)
                    { MainFrameControl.VersionHistoryWindow.ucProperties.mblnFromCheckIn = true; }
                    else
                    { MainFrameControl.VersionHistoryWindow.ucProperties.mblnFromCheckIn = false; }
                }
                else
                {
                    MainFrameControl.VersionHistoryWindow.ucProperties.mblnFromCheckIn = false;
                }
                moContextMenu.lmiPropertyMenu_Click(null, null);
            }
        }

        /// <summary>
        /// Makes the version history window invisible.
        /// </summary>
        public void HideVersionHistoryWindow()
        {
            // Clears the selection and collapses the version-history row to zero height.
            lstSharePointSiteDocLib.UnselectAll();
            MainFrameControl.R_VersionHistory.MinHeight = 0;
            MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
        }

        public void GetConfigurationDetail()
        {
            mobjDocCogfig = new DocumentConfiguration();

            this.mobjDocument = mobjDocCogfig.GetDocumentDetails();
        }

        #endregion

        #region Event Handlers for Drag and Drop, Right Mouse Button Click Events, Cut, Copy and Paste operations

        /// <summary>
        /// This method invokes the DropFiles method of the LostFocusDragnDrop class
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_Drop(object pobjSender, DragEventArgs pobjDragEventArgs)
        {
            // Turns the drop target into a path segment, rejects drops at site level that have no
            // target folder, and hands the actual upload to DropFiles in the background.
            Helper.WriteToLogFile("Drag Drop Functionality start ", LoggingLevel.Error);
            try
            {
                // mstrDestinationFolder holds the title of the folder or library row under the
                // cursor, set by DragEnter and DragOver, or is empty when dropping into the
                // current view.
                if (mstrDestinationFolder != "")
                {
                    mstrDestinationFolder = "/" + mstrDestinationFolder;
                }
                // The navigation content must contain '~'. Otherwise the index access below throws
                // and the drop is logged and dropped.
                string[] lstrNavigateURLSearch = Regex.Split(_mainFrame.NavigationService.Content.ToString(), "~");
                if (lstrNavigateURLSearch[1].Trim().ToUpper() == "SITE" && mstrDestinationFolder == string.Empty)
                {
                    MessageBox.Show("Uploading files at this level is not allowed.", "Upload File");
                    return;
                }
                MainFrameControl.isinFileUploadprocess = true;
                MainFrameControl.ShowHourGlass();

                // The navigation string is read here on the UI thread and passed in, because WPF
                // objects may only be touched from the thread that owns them.
                SidePanel.DragDropDelegate worker = new SidePanel.DragDropDelegate(DropFiles);
                //'Invoke an asynchronous action
                worker.BeginInvoke(pobjDragEventArgs, _mainFrame.NavigationService.Content.ToString(), null, null);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_Drop_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        private void DropFiles(DragEventArgs pobjDragEventArgs, string pstrFolder)
        {
            string lstrDocLibraryPath = string.Empty;
            mstrFailedToUploadFiles = string.Empty;
            // Drop has usually added the leading '/' already. This check stops a second one from
            // being added, so "Reports" becomes "/Reports" exactly once.
            if (mstrDestinationFolder != "" && mstrDestinationFolder.IndexOf("/") != 0)
            {
                mstrDestinationFolder = "/" + mstrDestinationFolder;
            }

            string[] pstrURL = Regex.Split(pstrFolder, "~");
            if (pstrURL.Length > 0)
            {
                // The URL part of the navigation string, with "%20" turned back into spaces, is
                // the base of the upload path.
                lstrDocLibraryPath = pstrURL[0].Trim().Replace("%20", " ");
            }

            // Joins base and target, for example "a/Docs" and "/Reports" into "a/Docs/Reports", or
            // just "a/Docs" when there is no target folder.
            mstrDestinationFolder = lstrDocLibraryPath + mstrDestinationFolder;
            DragNDrop lobjDragNDrop = new DragNDrop(lstSharePointSiteDocLib, moConnectorSite, mstrDestinationFolder, this, MainFrameControl);

            /// This method gets the files dropped and uploads them.
            lobjDragNDrop.DropFiles(pobjDragEventArgs);
            mstrFailedToUploadFiles = lobjDragNDrop.FailedToUploadFiles;
            // The target is cleared after each drop so that the next drag starts without one.
            mstrDestinationFolder = string.Empty;
            if (lobjDragNDrop.SelectedItem != null)
            {
                // Remembers the uploaded item so that the list can reselect it after the refresh.
                mstrSelectedItem = lobjDragNDrop.SelectedItem;
            }
            else
            {
                mstrSelectedItem = string.Empty;
            }
            MainFrameControl.OperationCompleted = true;
            // The refresh is only queued if the upload flag is still set when the upload finishes.
            if (MainFrameControl.isinFileUploadprocess)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DoWorkDelegate(UpdateUIDragDrop));
            }
        }

        private void UpdateUIDragDrop()
        {
            // Clears the upload flag, then refreshes the current view unless the operation was
            // cancelled.
            MainFrameControl.isinFileUploadprocess = false;
            if (MainFrameControl.OperationCancelled)
            {
                lstSharePointSiteDocLib.IsEnabled = true;
                return;
            }
            if (_mainFrame.NavigationService.Content != null)
                { RefreshList(); }

        }

        /// <summary>
        /// This event handler method invokes the CopyToClipboard method of the ContextMenu class, 
        /// which contains the methods for Cut, Copy and Paste operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DragNDrop lobjDragNDrop = new DragNDrop(lstSharePointSiteDocLib, moConnectorSite, mstrDestinationFolder, this, MainFrameControl);
                lobjDragNDrop.CopyToClipboard(false);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.CopyMenuItem_Click_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This event handler method invokes the PasteFiles method of the ContextMenu class, 
        /// which contains the methods for Cut, Copy and Paste operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DragNDrop lobjDragNDrop = new DragNDrop(lstSharePointSiteDocLib, moConnectorSite, mstrDestinationFolder, this, MainFrameControl);
                lobjDragNDrop.PasteFiles();
                // The listing is fetched again with an empty URL, which also sets mstrFolderURL to
                // empty. The result is stored in mdtDirectoryListing and is not bound here.
                GetDirectoryContents(moSite, string.Empty);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.PasteMenuItem_Click_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// To Create ContextMenu  and Set the Drag Drop Cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The context menu helper is created here and linked back to this panel. Several
                // other handlers depend on it existing.
                moContextMenu = new ContextMenu();
                moContextMenu.SidePanelControl = this;
                // The drag cursor is built from embedded resource bytes through a memory stream
                // that is disposed after construction.
                using (MemoryStream lobjMemStream = new MemoryStream(ConnectorUI.Properties.Resources.DragCursor))
                {
                    DragDropCursor = new Cursor(lobjMemStream);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.UserControl_Loaded_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }


        /// <summary>
        /// This event handler method enables the drag and drop functionality for these files from the MOC, e.g., drag and drop the 
        /// files to the Windows Explorer or a similar program.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [STAThread]
        private void lstSharePointSiteDocLib_MouseMove(object sender, MouseEventArgs e)
        {
            // Starts an outbound drag of the selected documents once the pointer moves past the
            // system drag threshold with the left button held. Depending on configuration and the
            // Alt key, it drags either HTML links or the files themselves.
            Point lptCurrentPosition = e.GetPosition(null);
            Vector diff = this.mptStartPoint - lptCurrentPosition;
            string[] lstrSelectedItems;
            DragNDrop lobjDragNDrop;
            string lstrURLSelected = string.Empty;
            FileUtilities lobjFileUtilities = new FileUtilities();

            try
            {

                if (!IsMouseOverScrollbar)
                {
                    // Both points are in window coordinates, and only a left-button move inside
                    // the list's width counts.
                    if (lptCurrentPosition.X < lstSharePointSiteDocLib.ActualWidth && e.LeftButton == MouseButtonState.Pressed)
                    {

                        // The actual start point calculation:
                        if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                         Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                        {
                            DataTable loSelectedRows = lstSharePointSiteDocLib.DataContext as DataTable;
                            // The list is disabled for the duration of the drag and re-enabled in
                            // the finally block, whatever the outcome.
                            lstSharePointSiteDocLib.IsEnabled = false;
                            int lintCurrentSelectedIndex = lstSharePointSiteDocLib.SelectedIndex;
                            // The row at index 0 is never dragged.
                            if (lintCurrentSelectedIndex > 0)
                            {
                                string lstrType = null;
                                if (loSelectedRows.Columns.Contains(" "))
                                {
                                    lstrType = loSelectedRows.Rows[lintCurrentSelectedIndex][" "].ToString().Trim();
                                }
                                else if (loSelectedRows.Columns.Contains("Type"))
                                {
                                    lstrType = loSelectedRows.Rows[lintCurrentSelectedIndex]["Type"].ToString().Trim();
                                }
                                // Only document rows can be dragged out. Sites, libraries, folders
                                // and the parent-folder row are excluded.
                                if (lstrType.Trim().ToUpper() != "FOLDER" && lstrType.Trim().ToUpper() != "DOCLIB" && lstrType.Trim().ToUpper() != "SITE" && lstrType.Trim().ToUpper() != "FOLDERUP")
                                {
                                    bool lblnOutlook = false;
                                    Document loDocument;
                                    DocumentConfiguration loDocCogfig = new DocumentConfiguration();
                                    loDocument = loDocCogfig.GetDocumentDetails();
                                    // Holding Alt inverts the configured setting. For example,
                                    // with DocumentLinkToOutlook true and no Alt, the value is
                                    // true and the files are dragged. With Alt held, the value is
                                    // false and links are dragged instead.
                                    if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                                    {
                                        lblnOutlook = !loDocument.DocumentLinkToOutlook;
                                    }
                                    else
                                    {
                                        lblnOutlook = loDocument.DocumentLinkToOutlook;
                                    }
                                    if (lstSharePointSiteDocLib != null && e.LeftButton == MouseButtonState.Pressed && lblnOutlook == false)
                                    {
                                        Cursor = DragDropCursor;
                                        string lstrModifiedBy = string.Empty;
                                        string lstrSourceUrl1 = string.Empty;
                                        lobjDragNDrop = new DragNDrop(lstSharePointSiteDocLib, moConnectorSite, mstrDestinationFolder, this, MainFrameControl);

                                        if ((lstrSelectedItems = lobjDragNDrop.GetSelection()) != null)
                                        {
                                            string _copied = string.Empty;

                                            foreach (string item in lstrSelectedItems)
                                            {
                                                // A non-empty mapped URL from GetNorvevikURL becomes
                                                // the link target in place of the file URL.
                                                lstrURLSelected = URLLookUpDictionary.GetNorvevikURL(item);

                                                lstrSourceUrl1 = lobjFileUtilities.ReplaceSpecialCharacterofURL(CurrentSite, item);
                                                // The link text is the part after the last '/', for
                                                // example "plan.docx".
                                                lstrModifiedBy = lstrSourceUrl1.Substring(lstrSourceUrl1.LastIndexOf("/") + 1);

                                                if (lstrURLSelected != string.Empty)
                                                {
                                                    // Links are HTML anchors separated by &nbsp;, placed
                                                    // on the clipboard as HTML.
                                                    _copied = _copied + "<a href=\"" + lstrURLSelected + "\" >" + lstrModifiedBy + @" </a>" + "&nbsp;";
                                                }
                                                else
                                                {
                                                    _copied = _copied + "<a href=\"" + lstrSourceUrl1 + "\" >" + lstrModifiedBy + @" </a>" + "&nbsp;";
                                                }
                                            }

                                            // The anchors are placed on the clipboard as HTML, and
                                            // that clipboard data object is then used as the drag
                                            // payload.
                                            ClipboardHtmlUtility.CopyToClipboard(_copied);

                                            IDataObject _iData = Clipboard.GetDataObject();
                                            DragDropEffects _efects = DragDropEffects.Copy;

                                            // When the drop is accepted, meaning any effect other
                                            // than None, the clipboard is cleared again.
                                            if (DragDrop.DoDragDrop(lstSharePointSiteDocLib, _iData, _efects) != DragDropEffects.None)
                                                Clipboard.Clear();
                                            lstSharePointSiteDocLib.UnselectAll();
                                            Cursor = Cursors.Arrow;
                                        }
                                    }
                                    else
                                    {
                                        if (lstSharePointSiteDocLib != null && e.LeftButton == MouseButtonState.Pressed)
                                        {
                                            Cursor = DragDropCursor;
                                            lobjDragNDrop = new DragNDrop(lstSharePointSiteDocLib, moConnectorSite, mstrDestinationFolder, this, MainFrameControl);
                                            lobjDragNDrop.DragNDropFileFrmMOCtoWindowsExplore();
                                            lstSharePointSiteDocLib.UnselectAll();
                                            Cursor = Cursors.Arrow;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_MouseMove_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            finally
            {
                lstSharePointSiteDocLib.IsEnabled = true;
            }
        }

        /// <summary>
        /// To Sort Data on ColumnHeader Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sorts the bound table by the clicked column and moves the sort-arrow template to
                // that header. The sorted result is bound, while mdtSortDirectoryListing keeps the
                // unsorted source.
                System.Windows.Data.Binding lobjBinding = new System.Windows.Data.Binding();

                // Retrieves the column objects wthin the GridView
                GridViewColumn lgvcClickedColumn = ((System.Windows.Controls.GridViewColumnHeader)e.OriginalSource).Column;
                lstSharePointSiteDocLib.UnselectAll();
                loListViewUI = new ListViewUI();

                // Toggle the default template to download arrow icon
                if (mgvlastColumnSorted != null)
                {
                    // Only one header shows an arrow at a time, so the previous header's template
                    // is removed first.
                    mgvlastColumnSorted.HeaderTemplate = null;
                }

                //Retrieves the pre-defined template and applies it to the selected column.
                lgvcClickedColumn.HeaderTemplate = (DataTemplate)lstSharePointSiteDocLib.FindResource("HeaderTemplate" + GetSortDirection());

                mgvlastColumnSorted = lgvcClickedColumn;

                // The header text is saved so that later data loads can sort by the same column
                // again.
                mstrlastColumnSorted = lgvcClickedColumn.Header.ToString();

                //Retrieves the data as per the current column.
                if (lgvcClickedColumn.Header.ToString().Trim().ToUpper().Contains("FILE SIZE"))
                {
                    lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort("ows_FileSizeDisplay", mdtSortDirectoryListing,
                                moSite, mSortDescAbbrev, mstrFolderURL);
                }
                else if (lgvcClickedColumn.Header.ToString().Trim().ToUpper().Contains("NAME")
                    || lgvcClickedColumn.Header.ToString().Trim().ToUpper().Contains("MODIFIED")
                    || lgvcClickedColumn.Header.ToString().Trim().ToUpper().Contains("MODIFIED BY"))
                {
                    // For name and date columns, the sort field is the path of the column's
                    // display binding. A column without a display binding is not sorted.
                    lobjBinding = lgvcClickedColumn.DisplayMemberBinding as System.Windows.Data.Binding;
                    if (lobjBinding != null)
                    {
                        lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort(lobjBinding.Path.Path, mdtSortDirectoryListing,
                                    moSite, mSortDescAbbrev, mstrFolderURL);
                    }
                }
                else if (lgvcClickedColumn.Header.ToString().ToUpper().Contains(" "))
                {
                    lstSharePointSiteDocLib.DataContext = loListViewUI.RenderSort((moSite.URL.Trim().ToUpper() == mstrFolderURL.Trim().ToUpper()) ?
                                                          "Type" : "ows_DocIcon", mdtSortDirectoryListing, moSite, mSortDescAbbrev, mstrFolderURL);
                }

                lstSharePointSiteDocLib.UnselectAll();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.OnColumnHeaderClick_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// TThis method toggles the direction for the sorting of the data when the column headers are clicked 
        /// </summary>
        public string GetSortDirection()
        {
            // Toggles between the two directions. Any value other than "ASCENDING", including the
            // initial "Descending", becomes "Ascending".
            if (mSortdirection.Trim().ToUpper() == "ASCENDING")
            {
                mSortdirection = "Descending";
                mSortDescAbbrev = "desc";
                return mSortdirection;
            }
            else
            {
                mSortdirection = "Ascending";
                mSortDescAbbrev = "asc";
                return mSortdirection;
            }

        }

        /// <summary>
        /// This event handler method is invoked when the data is dragged and enters the area of the MOC 
        /// but before it is dropped. It determines if the data from the system contains the file information. 
        /// Before dropping the files in the system it provides a listing to the user as to where the files 
        /// will be uploaded to (highlights the folder the files will be dropped into).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_DragEnter(object pobjSender, DragEventArgs pobjDragEventArgs)
        {
            try
            {
                // If the FileSearch Happen , According to this logic , It avoids the drag and drop function
                if (mstrFileType.Trim() != "Search")
                {

                    int index = IndexUnderDragCursor;
                    // A folder or library row under the cursor becomes the drop target and is
                    // selected. Any other row, or no row at all, clears the target and the
                    // selection.
                    if (index > -1)
                    {
                        System.Data.DataTable ldtSharePointSiteDocLib = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                        if (ldtSharePointSiteDocLib.Rows[index][" "].ToString().ToUpper() == "FOLDER" ||
                            ldtSharePointSiteDocLib.Rows[index][" "].ToString().ToUpper() == "DOCLIB")
                        {
                            mstrDestinationFolder = ldtSharePointSiteDocLib.Rows[index]["Title"].ToString();
                            lstSharePointSiteDocLib.SelectedIndex = index;
                        }
                        else
                        {
                            mstrDestinationFolder = "";
                            lstSharePointSiteDocLib.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        mstrDestinationFolder = "";
                        lstSharePointSiteDocLib.SelectedIndex = -1;
                    }
                }
                else
                {
                    MainFrameControl.GridListView.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_DragEnter_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This event handler is invoked when the files are dragged over the MOC from another system, to determine as to where the system files 
        /// are dragged on the MOC, i.e., are the files dragged under a folder or a document library. This method is also responsible for dropping 
        /// the files to the appropriate folder or the document library, selected by a user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_DragOver(object pobjSender, DragEventArgs pobjDragEventArgs)
        {
            try
            {
                // If the FileSearch Happen , According to this logic , It avoids the drag and drop function
                if (mstrFileType.Trim() != "Search")
                {
                    // Keeps the drop target up to date as the pointer moves, using the same row
                    // rules as DragEnter but without changing the selection.
                    int lintIndex = IndexUnderDragCursor;
                    if (lintIndex > -1)
                    {
                        System.Data.DataTable ldtSharePointSiteDocLib = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                        if (ldtSharePointSiteDocLib.Rows[lintIndex][" "].ToString().ToUpper() == "FOLDER" ||
                           ldtSharePointSiteDocLib.Rows[lintIndex][" "].ToString().ToUpper() == "DOCLIB")
                        {
                            mstrDestinationFolder = ldtSharePointSiteDocLib.Rows[lintIndex]["Title"].ToString();
                        }
                        else
                        {
                            mstrDestinationFolder = "";
                        }
                    }
                    else
                    {
                        mstrDestinationFolder = "";
                    }
                }
                else
                {
                    // In the search view the arrow cursor is shown and the blocking grid is made
                    // visible.
                    this.Cursor = Cursors.Arrow;
                    MainFrameControl.Gridblock.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_DragOver_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This method determines the index under the mouse pointer from the listview.
        /// </summary>
        private int IndexUnderDragCursor
        {
            // Scans the generated rows in order and returns the first one under the mouse, or -1.
            // Rows with no generated container count as not under the mouse.
            get
            {
                int lintIndex = -1;
                for (int i = 0; i < lstSharePointSiteDocLib.Items.Count; ++i)
                {
                    ListViewItem lstViewItem = GetListViewItem(i);
                    if (IsMouseOver(lstViewItem))
                    {
                        lintIndex = i;
                        break;
                    }
                }
                return lintIndex;
            }
        }

        /// <summary>
        /// This method determines the ListViewItem from the given index of the ListView row, i.e., row number.
        /// </summary>
        /// <param name="index"></param>
        private ListViewItem GetListViewItem(int pintIndex)
        {
            // Before the item containers are generated, no row can be found, so every index gives
            // null.
            if (lstSharePointSiteDocLib.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            return lstSharePointSiteDocLib.ItemContainerGenerator.
                ContainerFromIndex(pintIndex) as ListViewItem;
        }

        /// <summary>
        /// Determines whether the given visual element is under the mouse cursor.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private bool IsMouseOver(Visual potarget)
        {
            if (potarget != null)
            {
                // The bounds are in the element's own coordinates, and so is the mouse position,
                // so Contains works without any transform.
                Rect lrctBounds = VisualTreeHelper.GetDescendantBounds(potarget);
                Point lptMousePos = MouseUtilities.GetMousePosition(potarget);
                return lrctBounds.Contains(lptMousePos);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This event handler method is invoked when mouse is pressed down on the MOC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_MouseDown(object pobjSender, System.Windows.Input.MouseButtonEventArgs pobjMouseButtonEventArgs)
        {
            // Pressing any mouse button on the list clears the selection first.
            lstSharePointSiteDocLib.UnselectAll();
        }

        /// <summary>
        /// This event handler is invoked to handle the keyboard actions performed while in the MOC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter invokes the double-click handler with a null event. mblnEnterKey is set before
            // that call, so the handler takes the path that never reads the event.
            if (e.Key == Key.Return)
            {
                mblnEnterKey = true;
                lstSharePointSiteDocLib_MouseDoubleClick(null, null);
            }
        }

        /// <summary>
        /// This event handler method is invoked when the user clicks right mouse button over the MOC to display 
        /// it's content menu. It creates a context menu with required RoutedEventHandlerDelegate to enable
        /// the relevant supported actions which are linked to the context menu displayed to user. Also it dis
        /// ables the drag action on the MOC so that copy and paste actions work in OLE format as described 
        /// above.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Check whether MOC lost net Connection in the Browser if Net connection is not avaliable show a message, Other wise Shows the Contextmenu.
            if (IsSearchResultFound() && NetStatus())
            {
                // The context menu is only built when the list holds real content and a network
                // interface is up. Otherwise the panel's context menu is removed and the
                // connection message is shown.
                moContextMenu.CreateContextMenu();
            }
            else
            {
                this.ContextMenu = null;
                // show messge because Net connection is  not avaliable and selected item is Site.
                MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down ", "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }


        /// <summary>
        /// Check whether Net connection is avaliable or not.
        /// Net connection is Offline return false Other wise true.
        /// </summary>
        /// <returns></returns>
        public static Boolean NetStatus()
        {
            // Only reports whether any network interface is up. It does not check that the
            // SharePoint site can be reached.
            return (NetworkInterface.GetIsNetworkAvailable());
        }


        /// <summary>
        /// To Check Whether Search Result is found or not in the perticual directory
        /// </summary>
        /// <returns></returns>

        public Boolean IsSearchResultFound()
        {
            // Returns false only in the search view when the bound table's single row is the
            // no-results placeholder. Every other case returns true.
            if (mstrFileType.Trim().ToUpper() == "SEARCH")
            {
                System.Data.DataTable poSharePointSiteDocLib = this.lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                if (poSharePointSiteDocLib.Columns.Contains("TITLE") && poSharePointSiteDocLib.Rows.Count == 1
                    && poSharePointSiteDocLib.Rows[0]["TITLE"].ToString().Trim() != string.Empty &&
                    poSharePointSiteDocLib.Rows[0]["TITLE"].ToString().Trim().ToUpper() == mstrSearchMessage.Trim().ToUpper())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// To store a default mouse point for dragging / drag and drop file from MOC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events tunnel down before the list handles the click, so the start point is
            // stored before any selection change happens.
            mptStartPoint = e.GetPosition(null);
        }

        /// <summary>
        /// This event handler method stores the selected items on the list view to the arraylist which is utilised by the mouse drag handler to 
        /// drag the files on the MOC. It prevents the listview to store the selection where multiple files from MOC are dragged and dropped to another
        /// system.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Remembers a multiple selection and restores it when a click collapses it to one
                // row, so that a multi-file drag keeps every selected row. Setting IsSelected in
                // the restore loop can raise this handler again.
                ListView llstView = sender as ListView;
                IList lillstIList = llstView.SelectedItems;
                if (lillstIList.Count > 1)
                {
                    mobjSelectedItems = new ArrayList();
                    mobjSelectedIndexes = new ArrayList();
                    // Each selected row view is recorded together with its index in the list's
                    // items.
                    foreach (DataRowView item in lillstIList)
                    {
                        mobjSelectedIndexes.Add(llstView.Items.IndexOf(item));
                        mobjSelectedItems.Add(item);
                    }
                }
                else if (lillstIList.Count == 1)
                {
                    if (mobjSelectedItems != null)
                    {
                        // The loop runs over the index list taken at the start of the loop.
                        // Afterwards, both lists are replaced with empty ones.
                        foreach (int index in mobjSelectedIndexes)
                        {
                            ListViewItem lviListViewItem1 = llstView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                            lviListViewItem1.IsSelected = true;
                        }
                        mobjSelectedItems = new ArrayList();

                        mobjSelectedIndexes = new ArrayList();

                    }
                }

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_SelectionChanged_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This event handler method invokes the VersionHistory class when the row item(s) is selected on the list view and the version 
        /// history window is open to display the version and audit history for the selected file. When the file and folder is selected
        /// on the MOC, it invokes the CheckInCheckOut methods to update the view with the appropriate check-in (right) or
        /// check-out (down) arrow.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSharePointSiteDocLib_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Acts only while the version-history row is open. It marks the row open with
                // height 152, which SetSelectedItem tests, and then refreshes the version and
                // property tabs for the clicked row.
                if (MainFrameControl.R_VersionHistory.MinHeight > 0)
                {
                    MainFrameControl.VersionHistoryWindow.Visibility = Visibility.Visible;
                    MainFrameControl.R_VersionHistory.MinHeight = 152;
                   
                    VersionHistory loVersionHistory;
                    int lintSelectedIndex = lstSharePointSiteDocLib.SelectedIndex;
                    System.Data.DataTable locdtSharePointSiteDocLib = lstSharePointSiteDocLib.DataContext as System.Data.DataTable;
                    if (MainFrameControl.VersionHistoryWindow.TabVersion.Visibility == Visibility.Visible)
                    {
                        // Only documents have version history. For other rows, the pane collapses
                        // when the property tab is hidden; otherwise the version tab is hidden and
                        // the tab control switches to index 1.
                        if (locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper() == "DOCUMENT")
                        {
                            loVersionHistory = new VersionHistory(lstSharePointSiteDocLib, moSite, mstrFolderURL);
                            loVersionHistory.GetVersionHistory(MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
                        }
                        else
                        {
                            if (MainFrameControl.VersionHistoryWindow.TabProperty.Visibility == Visibility.Hidden)
                            {
                                MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
                                MainFrameControl.R_VersionHistory.MinHeight = 0;
                            }
                            else
                            {
                                MainFrameControl.VersionHistoryWindow.TabVersion.Width = 0;
                                MainFrameControl.VersionHistoryWindow.TabVersion.Visibility = Visibility.Hidden;
                                MainFrameControl.VersionHistoryWindow.TabControl.SelectedIndex = 1;
                            }
                        }
                    }
                    if (MainFrameControl.VersionHistoryWindow.TabProperty.Visibility == Visibility.Visible && lintSelectedIndex != -1)
                    {
                        // The properties pane receives the unescaped URL, the row type and the
                        // index of the selected row.
                        MainFrameControl.VersionHistoryWindow.ucProperties.PopulateProperties(Uri.UnescapeDataString(locdtSharePointSiteDocLib.Rows[lintSelectedIndex]["URL"].ToString().Trim()),
                            locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim(), lintSelectedIndex, false);

                        // Folders have no check-in or check-out, so their images are dimmed and
                        // disabled.
                        if (locdtSharePointSiteDocLib.Rows[lintSelectedIndex][" "].ToString().Trim().ToUpper() == "FOLDER")
                        {
                            SetImageOpacity(true);
                        }
                        else
                        {
                            SetImageOpacity(false);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("SidePanel.lstSharePointSiteDocLib_MouseLeftButtonUp_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// This method sets the check-out and check-in images of the version history window.
        /// </summary>
        /// <param name="pblbnCheckOut"></param>
        public void SetCheckInCheckOutImages(bool pblbnCheckOut)
        {
            // A checked-out flag shows the check-in image and hides the check-out image, and a
            // false flag does the reverse.
            if (pblbnCheckOut)
            {
                MainFrameControl.VersionHistoryWindow.imgCheckIn.Visibility = Visibility.Visible;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.Visibility = Visibility.Hidden;
            }
            else
            {
                MainFrameControl.VersionHistoryWindow.imgCheckIn.Visibility = Visibility.Hidden;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// This method sets the appropriate opacity for the version
        /// history window icons.
        /// </summary>
        /// <param name="pblnIsFolder"></param>
        public void SetImageOpacity(Boolean pblnIsFolder)
        {
            // Folders get both images disabled at half opacity. Other items get both images
            // enabled at full opacity, and the visible one follows the properties pane's check-out
            // state.
            if (pblnIsFolder)
            {
                MainFrameControl.VersionHistoryWindow.imgCheckIn.IsEnabled = false;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.IsEnabled = false;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.Opacity = 0.5;
                MainFrameControl.VersionHistoryWindow.imgCheckIn.Opacity = 0.5;
            }
            else
            {
                MainFrameControl.VersionHistoryWindow.imgCheckIn.IsEnabled = true;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.IsEnabled = true;
                MainFrameControl.VersionHistoryWindow.imgCheckOut.Opacity = 1;
                MainFrameControl.VersionHistoryWindow.imgCheckIn.Opacity = 1;
                SetCheckInCheckOutImages(MainFrameControl.VersionHistoryWindow.ucProperties.mblnCheckOut);
            }

        }

        #endregion

        /// <summary>
        /// on setting the path in the breadcrumb navigation it will get the document library setting.
        /// </summary>
        /// <param name="pstrDocLibPath"></param>
        /// <param name="lblnApproveReject"></param>
        /// <param name="lblnMajorAndNoVersioning"></param>
        /// <param name="lblnMinorVersion"></param>
        /// <param name="pstrValidationFormula"></param>
        /// <param name="pstrValidationMessage"></param>
        public void DocLibrarySetting(string pstrDocLibPath, bool lblnApproveReject, bool lblnMajorAndNoVersioning, bool lblnMinorVersion, string pstrValidationFormula, string pstrValidationMessage)
        {
            // The library name is the text after the last '/' of the current navigation URL. For
            // example, "a/sites/x/Docs" gives "Docs". The settings are overwritten only when that
            // name differs from the stored one, so returning to the same library keeps the values
            // first stored.
            string lstrLibraryName = string.Empty;
            try
            {
                // get the doc library name from path selected.
                lstrLibraryName = mstrNavigateURL[0].Substring(mstrNavigateURL[0].LastIndexOf('/') + 1);
                if (loDocLibrarySettings.DocLibrary != lstrLibraryName)
                {
                    loDocLibrarySettings.DocLibrary = lstrLibraryName;
                    loDocLibrarySettings.ApproveReject = lblnApproveReject;
                    loDocLibrarySettings.MajorAndNoVersioning = lblnMajorAndNoVersioning;
                    loDocLibrarySettings.MinorVersion = lblnMinorVersion;
                    loDocLibrarySettings.ValidationFormula = pstrValidationFormula;
                    loDocLibrarySettings.ValidationMessage = pstrValidationMessage;
                }
            }
            catch (Exception e)
            {
                Helper.WriteToLogFile("SidePanel.DocLibrarySetting() " + e.Message.ToString(), LoggingLevel.Error);
            }
        }


        // to get modified and modified by name from the string returned from sharepoint.
        private string getNameFromFormattedString(string pstrUserName, string pstrDel)
        {
            string lstrUserName = string.Empty;
            // Returns the part after the first '#', or the whole string when there is none. For
            // example, "7;#Admin" gives "Admin", "1;#A#B" gives "A", and "Admin" gives "Admin".
            string[] lstrModfiedNameValues = Regex.Split(pstrUserName, "#");

            if (lstrModfiedNameValues.Length > 1)
            {
                lstrUserName = lstrModfiedNameValues[1];
            }
            else
            {
                lstrUserName = lstrModfiedNameValues[0];
            }
            return lstrUserName;
        }

        /// <summary>
        /// ToolTip
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Builds the tooltip text when the tooltip opens, from the hovered row's type and
            // fields. Parent-folder rows get no tooltip.
            System.Data.DataRowView loitem = ((ListViewItem)sender).Content as System.Data.DataRowView;
            if (loitem != null)
            {
                string lstrSelectedType = string.Empty;

                // Check whether selected item is Goto parent locate as first item  
                if (loitem.DataView.Table.Columns.Contains(" ") && loitem.Row[" "].ToString().ToUpper() == "FOLDERUP")
                {
                    ((ListViewItem)sender).ToolTip = null;
                    return;
                }

                // Directory tables keep the row type in " ", and search tables keep it in "Type".
                if (loitem.DataView.Table.Columns.Contains(" "))
                {
                    lstrSelectedType = loitem.Row[" "].ToString().ToUpper();
                }
                else
                {
                    lstrSelectedType = loitem.Row["Type"].ToString().ToUpper();
                }

                string lstrToolTipMessage = string.Empty;
                string lstrCreatedDate = string.Empty;
                string lstrModifiedDate = string.Empty;
                string lstrIsDocument = string.Empty;

                //To get isDocument column state to get exact type 
                if (loitem.DataView.Table.Columns.Contains("ISDOCUMENT"))
                {
                    lstrIsDocument = loitem.Row["ISDOCUMENT"].ToString();
                    if (lstrIsDocument.ToUpper() == "TRUE")
                    {
                        lstrSelectedType = "DOCUMENT";
                    }
                }

                switch (lstrSelectedType)
                {
                    case "FOLDER":
                        lstrCreatedDate = loitem.Row["ows_Created"].ToString();
                        // The literal text "null" marks a missing date. Dates that parse are
                        // formatted as "M/d/yy h:mm tt", with '-' replaced by '/'. Dates that do
                        // not parse are shown as raw text, also with '-' replaced.
                        if (lstrCreatedDate != "null")
                        {
                            try
                            {
                                DateTime ltDate;
                                ltDate = Convert.ToDateTime(loitem.Row["ows_Created"]);
                                lstrCreatedDate = ltDate.ToString("M/d/yy h:mm tt").Replace('-', '/');
                            }
                            catch (Exception)
                            {
                                lstrCreatedDate = loitem.Row["ows_Created"].ToString().Replace('-', '/');
                            }
                        }

                        lstrModifiedDate = loitem.Row["ows_Modified"].ToString();
                        if (lstrModifiedDate != "null")
                        {
                            try
                            {
                                DateTime ltDate;
                                ltDate = Convert.ToDateTime(loitem.Row["ows_Modified"]);
                                lstrModifiedDate = ltDate.ToString("M/d/yy h:mm tt").Replace('-', '/');
                            }
                            catch (Exception)
                            {
                                lstrModifiedDate = loitem.Row["ows_Modified"].ToString().Replace('-', '/');
                            }

                            // A folder without a creation date shows its modification date in both
                            // places.
                            if (lstrCreatedDate == "null")
                            {
                                lstrCreatedDate = lstrModifiedDate;
                            }
                        }
                        lstrToolTipMessage = "Folder: " + loitem.Row["Title"].ToString()
                               + "\nCreated By:  " + getNameFromFormattedString(loitem.Row["ows_Author"].ToString().Trim(), "#") + " (" + lstrCreatedDate + ")"
                               + "\nModified By: " + getNameFromFormattedString(loitem.Row["ows_Editor"].ToString().Trim(), "#") + " (" + lstrModifiedDate + ")"
                               + "\n";
                        break;
                    case "DOCUMENT":
                        // Search rows show only the modification date, the editor and the size,
                        // because creation data is not mapped for them.
                        if (mstrFileType == "Search")
                        {
                            lstrModifiedDate = loitem.Row["ows_Modified"].ToString();
                            if (lstrModifiedDate != "null")
                            {
                                try
                                {
                                    DateTime ltDate;
                                    ltDate = Convert.ToDateTime(loitem.Row["ows_Modified"]);
                                    lstrModifiedDate = ltDate.ToString("M/d/yy h:mm tt").Replace('-', '/');
                                }
                                catch (Exception)
                                {
                                    lstrModifiedDate = loitem.Row["ows_Modified"].ToString().Replace('-', '/');
                                }
                            }
                            lstrToolTipMessage = "Type: Document"
                                + "\nModified By: " + getNameFromFormattedString(loitem.Row["ows_Editor"].ToString().Trim(), "#") + " (" + lstrModifiedDate + ")"
                                + "\nSize: " + loitem.Row["File_Size"].ToString()
                                + "\n";
                            break;
                        }
                        else
                        {
                            lstrCreatedDate = loitem.Row["ows_Created"].ToString();
                            if (lstrCreatedDate != "null")
                            {
                                try
                                {
                                    DateTime ltDate;
                                    ltDate = Convert.ToDateTime(loitem.Row["ows_Created"]);
                                    lstrCreatedDate = ltDate.ToString("M/d/yy h:mm tt").Replace('-', '/');
                                }
                                catch (Exception)
                                {
                                    lstrCreatedDate = loitem.Row["ows_Created"].ToString().Replace('-', '/');
                                }
                            }

                            lstrModifiedDate = loitem.Row["ows_Modified"].ToString();
                            if (lstrModifiedDate != "null")
                            {
                                try
                                {
                                    DateTime ltDate;
                                    ltDate = Convert.ToDateTime(loitem.Row["ows_Modified"]);
                                    lstrModifiedDate = ltDate.ToString("M/d/yy h:mm tt").Replace('-', '/');
                                }
                                catch (Exception)
                                {
                                    lstrModifiedDate = loitem.Row["ows_Modified"].ToString().Replace('-', '/');
                                }

                                // A document without a creation date shows its modification date
                                // in both places.
                                if (lstrCreatedDate == "null")
                                {
                                    lstrCreatedDate = lstrModifiedDate;
                                }
                            }
                            lstrToolTipMessage = "Type: Document"
                                + "\nCreated By:  " + getNameFromFormattedString(loitem.Row["ows_Author"].ToString().Trim(), "#") + " (" + lstrCreatedDate + ")"
                                + "\nModified By: " + getNameFromFormattedString(loitem.Row["ows_Editor"].ToString().Trim(), "#") + " (" + lstrModifiedDate + ")"
                                + "\nSize: " + loitem.Row["File_Size"].ToString()
                                + "\n";
                            break;
                        }


                    case "SITE":
                        lstrToolTipMessage = loitem.Row["Title"].ToString();
                        break;
                    case "DOCLIB":
                        lstrToolTipMessage = loitem.Row["Title"].ToString();
                        break;
                    // Any other row type gets an empty tooltip text.
                    default:
                        lstrToolTipMessage = string.Empty;
                        break;
                }
                ((ListViewItem)sender).ToolTip = lstrToolTipMessage;
            }
        }

        /// <summary>
        /// Refresh the SidePanel to display the new items.
        /// </summary>
        public void RefreshList()
        {
            // clears the cache and navigates again to the current folder
            string lstrItem = _mainFrame.NavigationService.Content.ToString().Substring(0, _mainFrame.NavigationService.Content.ToString().LastIndexOf("~"));
            // The URL part before the last '~' is marked dirty in the connector cache, so that the
            // frame refresh fetches fresh data instead of cached data. The navigation content must
            // contain '~'.
            SharePointConnector.Connector.localCache.MarkAsDirty(lstrItem, true);
            // Refresh reloads the frame's current content, so the panel lists the same location
            // again.
            _mainFrame.Refresh();
        }

        public int currentFolderItemCount()
        {
            // Returns -1 when there is no listing. Otherwise it returns the row count minus one,
            // leaving out the first row, so 11 rows give 10 and an empty table gives -1.
            int currentItemCount = -1;
            if(mdtDirectoryListing != null)
            {
                currentItemCount = mdtDirectoryListing.Rows.Count - 1;
            }
            return currentItemCount;
        }

    }

    #endregion
}
