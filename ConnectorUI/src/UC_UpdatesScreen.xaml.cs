/*
 * Shows SharePoint updates for followed favorites as a list of UpdatesGroupControl rows, paged 20
 * at a time, and keeps a cache of update rows in ldtUpdateDetailByFavorite. Show starts
 * FetchUpdateFromSharepoint on a background thread. That method builds one FavoriteUpdateTabData
 * per followed favorite, calls GetUpdatesNew, stores the returned tokens through UpdateToken,
 * merges the file rows into the cache on the UI thread, and then queues UpdateUI. UpdateUI calls
 * GetUpdateDetailsByFavorites, which fills ldtShowMore for the current MenuHeader and resets the
 * paging fields. lintFinalRowCount holds the rows already shown and lintRowCount the end index of
 * the current page; ShowUpdate and BtnMore_Click advance both. The delete methods prune the cache
 * or clear the header when favorites or sites go away.
 */
namespace ConnectorUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Utility;

    /// <summary>
    /// Class contains logic for Update screen.
    /// </summary>
    public partial class UC_UpdatesScreen : UserControl
    {
        #region Global Members

        /// <summary>
        /// Local variables declared.
        /// </summary>
        public int lintRowCount, lintFinalRowCount;

        /// <summary>
        /// A delegate used for fetching updates from sharepoint server.
        /// </summary>
        private delegate void FetchUpdateDelegate();

        /// <summary>
        /// A delegate used for updating UI.
        /// </summary>
        private delegate void UpdateUIDelegate();

        /// <summary>
        /// Global of MainFrame control.
        /// </summary>
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// A string to store menuheader.
        /// </summary>
        public string MenuHeader { get; set; }

        /// <summary>
        /// MainFrame UpdateRecord count
        /// </summary>
        public int UpdateRecordCount { get; set; }

        /// <summary>
        /// A datatable which stores custom updates for clicked installed site from sidepanel.
        /// </summary>
        public DataTable ldtShowMore = new DataTable();

        /// <summary>
        /// A datatable which stores result of updates.
        /// </summary>
        private DataTable dtUpdateResult = new DataTable();

        /// <summary>
        /// A datatable which stores updates items.
        /// </summary>
        private DataTable dtUpdateItems = new DataTable();

        /// <summary>
        /// A datatable which stores IncreDataTable calculated by GetUpdateCount() method.
        /// </summary>
        public DataTable ldtUpdateDetailByFavorite = new DataTable();

        /// <summary>
        /// A SiteFavorites object to access sidepanel favorite Items and managed FollowUpdates
        /// flag.Used to setting LinkUpdateToken in GetUpdateCount() method.
        /// </summary>
        private SiteFavorites mobjSiteFavorites;

        #endregion Global Members

        /// <summary>
        /// Initializes a new instance of the UC_UpdatesScreen.
        /// </summary>
        public UC_UpdatesScreen()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set value to control on load of form
        /// </summary>
        /// <param name="sender">default parameter</param>
        /// <param name="e">event argument</param>
        public void UpdateScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // "All Updates" is the header that GetUpdateDetailsByFavorites treats as the combined
            // view; every other header is looked up as a favorite name.
            this.MenuHeader = "All Updates";
            // Rebuilding the menu on each load picks up favorites added since the last visit,
            // because CreateFavoriteMenu clears the old entries first.
            this.CreateFavoriteMenu();
            // Opening the screen counts as seeing the new updates, so the alert button in the main
            // frame is hidden.
            if (this.MainFrameControl != null && this.MainFrameControl.btnNewUpdatesAlert.Visibility == System.Windows.Visibility.Visible)
            {
                this.MainFrameControl.btnNewUpdatesAlert.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Update show for Refresh button.
        /// </summary>
        /// <param name="isRefreshed"> True if Refresh button is clicked, otherwise false.</param>
        public void Show(bool isRefreshed = false)
        {
            // Goes to the server only when the cache is empty or the user asked for a refresh;
            // otherwise the list is rebuilt from cached rows for the current header, with no
            // network call.
            if (this.ldtUpdateDetailByFavorite.Rows.Count == 0 || isRefreshed)
            {
                // The hourglass is shown before the asynchronous fetch starts.
                // FetchUpdateFromSharepoint sets OperationCompleted and queues UpdateUI, which
                // hides the progress bar after the rebuild unless OperationCancelled is set.
                this.MainFrameControl.ShowHourGlass();
                var objfetchUpdates = new FetchUpdateDelegate(this.FetchUpdateFromSharepoint);
                // Delegate BeginInvoke runs FetchUpdateFromSharepoint on a thread-pool thread and
                // does not wait for it, so Show returns at once. The fetch touches UI state only
                // through the Dispatcher.
                objfetchUpdates.BeginInvoke(null, null);
            }
            else
            {
                this.GetUpdateDetailsByFavorites(this.MainFrameControl.UpdatesScreen.MenuHeader);
            }
        }

        /// <summary>
        /// update show all or more count
        /// </summary>
        /// <param name="pdtFinalResult">pass parameter</param>
        public void ShowUpdate(DataTable pdtFinalResult, int mintRowCount)
        {
            string lstrMessage = string.Empty;
            try
            {
                // An empty table adds nothing and leaves lintFinalRowCount as it was.
                if (pdtFinalResult.Rows.Count > 0)
                {
                    DateTime localTime = DateTime.Now;
                    TimeZone lobjTimeZone = TimeZone.CurrentTimeZone;
                    lobjTimeZone.ToLocalTime(localTime);
                    //// shows result in updatescreen starts                                       
                    var lintCount = this.lintFinalRowCount;
                    // Appends rows with indices from lintFinalRowCount up to mintRowCount - 1. For
                    // example, with 20 already shown and mintRowCount 40, rows 20 to 39 are added.
                    // mintRowCount must not exceed the table's row count; otherwise the row
                    // indexer throws, the outer catch logs it, the controls added so far stay in
                    // the list, and lintFinalRowCount is not advanced.
                    while (lintCount < mintRowCount)
                    {
                        var objUpdates = new UpdatesGroupControl();
                        objUpdates.MainFrameControl = this.MainFrameControl;
                        var lstrEditorName = pdtFinalResult.Rows[lintCount]["ows_Editor"].ToString();

                        // Editor names longer than 13 characters become the first 13 characters
                        // plus "...", with the full name in the tooltip. A 20-character name is
                        // shown as 16 characters.
                        if (lstrEditorName.Length > 13)
                        {
                            ////show full name in label tool tip
                            objUpdates.lblUserName.ToolTip = lstrEditorName;
                            ////subString of user name label
                            lstrEditorName = lstrEditorName.Substring(0, 13) + "...";
                        }

                        objUpdates.lblUserName.Content = lstrEditorName;

                        // If ows_Modified cannot be converted, the exception is swallowed and the
                        // raw value is shown as it is.
                        try
                        {
                            ////converting the Date in Proper format
                            localTime = Convert.ToDateTime(pdtFinalResult.Rows[lintCount]["ows_Modified"]);

                            // In a .NET custom format, '/' is the culture's date separator, so
                            // some cultures produce '-'. The Replace calls here and below force
                            // '/'.
                            var lstrDateTime = localTime.ToString("M/d/yy h:mm tt");

                            // The formatted text is written back into the row, so the source table
                            // itself is changed. Later displays of the same row parse this shorter
                            // form again.
                            pdtFinalResult.Rows[lintCount]["ows_Modified"] = lstrDateTime.Replace('-', '/');
                        }
                        catch (Exception)
                        {
                            ////should do nothing
                        }

                        objUpdates.lblDateTime.Content = pdtFinalResult.Rows[lintCount]["ows_Modified"].ToString().Replace('-', '/');

                        // The file name column is optional; without it the file name label keeps
                        // its XAML default text.
                        if (pdtFinalResult.Columns.Contains("ows_LinkFilename"))
                        {
                            string lstrFileName = pdtFinalResult.Rows[lintCount]["ows_LinkFilename"].ToString();
                            string lstrFileNameToolTip = pdtFinalResult.Rows[lintCount]["ows_LinkFilename"].ToString();
                            // Names over 44 characters become the first 26 characters of the part
                            // before the last dot, then "...", then the last two characters of
                            // that part, then everything from the last dot. A name without a dot
                            // has no extension part.
                            if (lstrFileName.Length > 44)
                            {
                                int lintDotIndex = lstrFileName.LastIndexOf(".");
                                if (lintDotIndex < 0)
                                {
                                    lintDotIndex = lstrFileName.Length;
                                }
                                string lstrFileExt = lstrFileName.Substring(lintDotIndex);
                                string lstrFileNameWithoutExt = lstrFileName.Substring(0, lintDotIndex);
                                // Worked case: a 50-character name ending in ".docx" has its last
                                // dot at index 45, so it becomes 26 characters + "..." + 2
                                // characters + ".docx", 36 characters in all. The part before the
                                // dot must be at least 26 characters long, or Substring throws and
                                // the outer catch stops rendering the remaining rows.
                                lstrFileName = lstrFileNameWithoutExt.Substring(0, 26) + "..." + lstrFileNameWithoutExt.Substring(lstrFileNameWithoutExt.Length - 2, 2) + lstrFileExt;

                                objUpdates.lblFileName.ToolTip = lstrFileNameToolTip;
                            }

                            objUpdates.lblFileName.Text = lstrFileName;
                        }
                        // ows_FileRef serves both as the displayed path and as the key for the URL
                        // lookup below.
                        objUpdates.lblFilePath.Content = pdtFinalResult.Rows[lintCount]["ows_FileRef"].ToString();
                        string lstrFavoriteName = pdtFinalResult.Rows[lintCount]["Favorite"].ToString();
                        string lstrFavoriteURL = pdtFinalResult.Rows[lintCount]["Favorite URL"].ToString();
                        // A non-empty lookup result makes View Details visible. Its Tag holds
                        // ows_FileURL when that column exists and the lookup result otherwise; an
                        // empty result hides the link.
                        string viewDetailsURL = URLLookUpDictionary.GetNorvevikURL(pdtFinalResult.Rows[lintCount]["ows_FileRef"].ToString());
                        if (viewDetailsURL != string.Empty)
                        {
                            objUpdates.lblViewDetails.Visibility = System.Windows.Visibility.Visible;
                            string _viewDetailsURL = string.Empty;
                            if (pdtFinalResult.Columns.Contains("ows_FileURL"))
                            {
                                _viewDetailsURL = pdtFinalResult.Rows[lintCount]["ows_FileURL"].ToString();
                            }
                            else
                            {
                                _viewDetailsURL = viewDetailsURL;
                            }
                            objUpdates.lblViewDetails.Tag = _viewDetailsURL;
                        }
                        else
                        {
                            objUpdates.lblViewDetails.Visibility = System.Windows.Visibility.Hidden;
                        }
                        // The navigation label shows the favorite name with the favorite URL as
                        // its tooltip, and the full-path label shows that URL in full.
                        objUpdates.lblNevigationPath.ToolTip = lstrFavoriteURL;
                        objUpdates.lblNevigationPath.Content = lstrFavoriteName;
                        objUpdates.lblNevigationFullPath.Content = pdtFinalResult.Rows[lintCount]["Favorite URL"].ToString();
                        objUpdates.lblSiteURL.Content = pdtFinalResult.Rows[lintCount]["SiteURL"].ToString();
                        string lstrLastUpdatedToken = pdtFinalResult.Rows[lintCount]["LastUpdatedToken"].ToString();

                        // Each row gets its own new UpdatesGroupControl, appended after the ones
                        // already in lstUpdateDetails.
                        this.lstUpdateDetails.Items.Add(objUpdates);
                        lintCount++;
                    }

                    //// shows result in updatescreen ends
                    this.lintFinalRowCount = lintCount;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the rows added before the failure stay in the list.
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Creates dynamically Favorite Menu.
        /// </summary>
        public void CreateFavoriteMenu()
        {
            int lintMenuItem = 0;
            string Name = string.Empty;
            // FindResource is called outside the try block, so a missing style resource throws to
            // the caller rather than being logged.
            var lobjStyle = (Style)this.FindResource("SubMenuItem");
            var lobjSeparatorStyle = (Style)this.FindResource("MenuSeparatorStyle");
            Image lobjMenuImage = null;
            MenuItem lobjAllUpdateItem;

            Uri lobjURI = null;
            var lobjAllFavorite = new SiteFavorites();
            try
            {
                ////To clear all the submenu of update favorites
                if (this.MainFrameControl != null && this.MainFrameControl.mnuUpdateFavorites != null)
                {
                    // The submenu is cleared first so that repeated loads do not stack duplicate
                    // entries.
                    this.MainFrameControl.mnuUpdateFavorites.Items.Clear();
                }

                lobjMenuImage = new Image();
                lobjAllUpdateItem = new MenuItem();
                lobjAllUpdateItem.Style = lobjStyle;
                lobjAllUpdateItem.Header = "All Updates";
                lobjAllUpdateItem.ToolTip = "All Updates";
                // The click handler reads Header, so this header must stay equal to the "All
                // Updates" value that GetUpdateDetailsByFavorites compares against.
                lobjAllUpdateItem.DataContext = "All Updates";
                lobjAllUpdateItem.Name = "mnuAllUpdates";
                lobjAllUpdateItem.Click += this.lobjMenuItem_Click;
                
                if (this.MainFrameControl != null && this.MainFrameControl.mnuUpdateFavorites != null)
                {
                    // Inserted at index 0 so "All Updates" is always the first entry.
                    this.MainFrameControl.mnuUpdateFavorites.Items.Insert(lintMenuItem, lobjAllUpdateItem);
                }

                lobjURI = new Uri("/ConnectorUI;component/Resources/allUpdates.png", UriKind.Relative);
                lobjMenuImage.Source = new System.Windows.Media.Imaging.BitmapImage(lobjURI);
                lobjAllUpdateItem.Icon = lobjMenuImage;
                // The index moves to 1, so the separator lands directly after "All Updates".
                lintMenuItem++;

                if (lobjAllFavorite.Favarites.Count > 0)
                {
                    // This line reads MainFrameControl without a null check. If it is null, the
                    // exception is caught and logged below, and no favorite submenus are added.
                    UserFavorites favs = new UserFavorites(MainFrameControl.SidePanelControl, MainFrameControl, MainFrameControl.mnuUpdateFavorites);

                    if (this.MainFrameControl != null && this.MainFrameControl.mnuUpdateFavorites != null)
                    {
                        this.MainFrameControl.mnuUpdateFavorites.Items.Insert(lintMenuItem, favs.CreateSeperator());
                    }

                    // The favorite entries are built by UserFavorites using the same SubMenuItem
                    // style as the "All Updates" entry.
                    favs.CreateFavoritesSubMenus(this.MainFrameControl.mnuUpdateFavorites, lobjStyle);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// user can perform operation on clicked menu item
        /// </summary>
        /// <param name="sender">the event sender is Menu Item</param>
        /// <param name="e">Routed Event argument.</param>
        public void lobjMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a MenuItem; any other sender gives a null reference, because the
            // as-cast result is used without a check.
            var lobjMenuItem = sender as MenuItem;
            // Storing the header lets UpdateUI and Show rebuild the same view after a refresh.
            this.MenuHeader = lobjMenuItem.Header.ToString();

            this.GetUpdateDetailsByFavorites(lobjMenuItem.Header.ToString());
        }

        /// <summary>
        /// method used to get full path of favorite
        /// </summary>
        /// <param name="pobjFavorite">Represents a Favorite.</param>
        /// <returns>A favorite path.</returns>
        private string GetFullPath(Favorite pobjFavorite)
        {
            return pobjFavorite.FavoriteName;
        }

        /// <summary>
        /// It display the search update details in updatescreen
        /// </summary>
        /// <param name="pstrFavorites">pass parameter</param>
        public void GetUpdateDetailsByFavorites(string pstrFavorites)
        {
            string lstrFolderPath = string.Empty;
            var lobjShowMore = new List<FavoriteUpdateTabData>();
            // Paging restarts from row 0: nothing has been shown yet, and the first page ends at
            // index 0 + 20 or at the row count.
            this.lintFinalRowCount = 0;
            this.lintRowCount = 0;
            this.lstUpdateDetails.Items.Clear();
            lobjShowMore.Clear();
            var lobjSiteFavorite = new SiteFavorites();
            var ldtShowUpdate = new DataTable();
            // ldtShowMore stays null if no branch below assigns it. That happens when the favorite
            // is not found, or when it has no lookup URL and the cache is empty; the Rows access
            // further down then throws, and the catch shows the no-updates message.
            this.ldtShowMore = null;

            if (this.MainFrameControl != null)
            {
                // The label takes the header text first; for a known favorite, its tooltip is then
                // replaced by FavoriteNameToolTip.
                this.MainFrameControl.lblUpdateFavoriteName.Content = pstrFavorites;
                this.MainFrameControl.lblUpdateFavoriteName.ToolTip = pstrFavorites;
            }
            
            try
            {
                if (pstrFavorites != "All Updates")
                {
                    // The refresh button is shown only in the "All Updates" view and collapsed for
                    // single favorites.
                    this.MainFrameControl.btnRefreshUpdates.Visibility = System.Windows.Visibility.Collapsed;
                    var lobjLastUpdateFavorites = new SiteFavorites();

                    Favorite lobjMenuFavorite = lobjLastUpdateFavorites.GetFavorite(pstrFavorites);
                    if (lobjMenuFavorite != null)
                    {
                        this.MainFrameControl.lblUpdateFavoriteName.ToolTip = lobjMenuFavorite.FavoriteNameToolTip;
                        // Favorites whose site URL has a lookup result are queried from the server
                        // directly, synchronously on the UI thread, with true as the second
                        // argument. All other favorites are filtered out of the cached rows.
                        if (URLLookUpDictionary.GetNorvevikURL(lobjMenuFavorite.Site.URL) != string.Empty)
                        {
                            var lobjFavoriteUpdateData = this.CreateFavoriteListForSharepoint(lobjMenuFavorite);
                            lobjShowMore.Add(lobjFavoriteUpdateData);
                            this.ldtShowMore = SharePointConnector.Connector.GetUpdatesNew(lobjShowMore, true);
                        }
                        else
                        {
                            ldtShowUpdate = this.ldtUpdateDetailByFavorite;
                            if (ldtShowUpdate.Rows.Count > 0)
                            {
                                // Single quotes are doubled so the name forms a valid RowFilter
                                // string literal: a favorite named A'B gives the filter
                                // Favorite='A''B'.
                                ldtShowUpdate.DefaultView.RowFilter = "Favorite='" + pstrFavorites.Replace("'", "''") + "'";
                                // ToTable copies only the rows that pass the filter into a new
                                // table. The filter itself stays set on the cache's DefaultView.
                                this.ldtShowMore = ldtShowUpdate.DefaultView.ToTable();
                            }
                        }
                    }
                }
                else
                {
                    // Rows are ordered newest first; Field<DateTime?> reads DBNull as null instead
                    // of throwing.
                    var SortedDt = from c in this.ldtUpdateDetailByFavorite.AsEnumerable()
                                   orderby c.Field<DateTime?>("ModifiedDate") descending
                                   select c;

                    // Distinct on DataRow compares references, so rows with equal content are not
                    // merged here; RemoveDuplicateRows handles that by ows_ID. CopyToDataTable
                    // throws on an empty sequence, so an empty cache ends in the catch and the
                    // no-updates message.
                    this.ldtShowMore = SortedDt.Distinct().CopyToDataTable();
                    this.MainFrameControl.btnRefreshUpdates.Visibility = System.Windows.Visibility.Visible;
                }

                if (this.ldtShowMore.Rows.Count > 0)
                {
                    ////remove Duplicate Rows based on ows_ID
                    this.ldtShowMore = this.RemoveDuplicateRows(this.ldtShowMore, "ows_ID");
                    ////this code added for show more button
                    if (this.ldtShowMore.Rows.Count < 20)
                    {
                        // lintRowCount was reset to 0, so this is simply the row count: 12 rows
                        // means all 12 are shown and More is hidden.
                        this.lintRowCount = this.ldtShowMore.Rows.Count - this.lintRowCount;
                        this.btnMore.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        // The first page ends at index 20. With 45 rows, 20 are shown and More
                        // stays visible. With exactly 20, More is still visible; the first click
                        // finds nothing left and hides it.
                        this.lintRowCount = this.lintRowCount + 20;
                        this.btnMore.Visibility = System.Windows.Visibility.Visible;
                    }

                    ////show Update row
                    this.ShowUpdate(this.ldtShowMore, this.lintRowCount);
                }
                else
                {
                    // Nothing to show: the list was already cleared above, so only the More button
                    // needs hiding.
                    this.btnMore.Visibility = System.Windows.Visibility.Hidden;
                }  
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
                // Any failure in building the view, including a null or empty ldtShowMore, ends
                // with this message and the no-updates panel made visible.
                this.MainFrameControl.lblnoUpdate.Text = "\nThere are currently no updates to display. " +
                    "\nSelect 'Follow Updates' from favorites menu option.";
                this.MainFrameControl.GridblockNoUpdates.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// method used to Compare
        /// </summary>
        public void GetUpdateCount()
        {
            var ldtUpdateResult = new DataTable();
            var lobjShowMore = new List<FavoriteUpdateTabData>();

            var lobjSiteFavorite = new SiteFavorites();
            try
            {
                lobjShowMore.Clear();
                // Only favorites with FollowUpdates set are queried; a null result from
                // CreateFavoriteListForSharepoint is skipped.
                foreach (Favorite Favorite in lobjSiteFavorite.Favarites)
                {
                    if (Favorite.FollowUpdates == true)
                    {
                        var Favorites = this.CreateFavoriteListForSharepoint(Favorite);

                        if (Favorites != null)
                        {
                            lobjShowMore.Add(Favorites);
                        }
                    }
                }

                ldtUpdateResult = SharePointConnector.Connector.GetUpdatesNew(lobjShowMore, false);
                // With preserveChanges false and MissingSchemaAction.Add, new columns are added to
                // the cache. Incoming rows replace rows with the same primary key if the table has
                // a key; otherwise they are appended.
                this.ldtUpdateDetailByFavorite.Merge(ldtUpdateResult, false, MissingSchemaAction.Add);
                // UpdateRecordCount receives a flag, 0 or 1, not the number of rows.
                this.UpdateRecordCount = this.GetNewRowsCount(ldtUpdateResult);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// method which Checks if updates record is greater than zero in favorite rows
        /// </summary>
        /// <param name="ldtUpdateResult">
        /// Favorite Rows
        /// </param>
        /// <returns>
        /// returns 1 if a new update row is found, otherwise 0
        /// </returns>
        private int GetNewRowsCount(DataTable ldtUpdateResult)
        {
            int newRowsCount = 0;
            var objSharepointSites = new SharePointSites();
            // Returns 1 at the first qualifying row and 0 for an empty table. A row whose Favorite
            // URL has no lookup result always qualifies; a row with a lookup result qualifies only
            // when its ows_Login is not empty.
            for (int lintCount = 0; lintCount < ldtUpdateResult.Rows.Count; lintCount++)
            {
                string lstrFavoriteURL = ldtUpdateResult.Rows[lintCount]["Favorite URL"].ToString();
                string viewDetailsURL = URLLookUpDictionary.GetNorvevikURL(lstrFavoriteURL);
                if (viewDetailsURL != string.Empty)
                {
                    string lstrItemLogin = ldtUpdateResult.Rows[lintCount]["ows_Login"].ToString();
                    if (lstrItemLogin != string.Empty)
                    {
                        newRowsCount = 1;
                        break;
                    }
                }
                else
                {
                    newRowsCount = 1;
                    break;
                }
            }

            return (newRowsCount);
        }

        /// <summary>
        /// click load more update
        /// </summary>
        /// <param name="sender">default object sender</param>
        /// <param name="e">event argument</param>
        private void BtnMore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A zero lintRowCount means no page has been shown in this view, so the click does
                // nothing.
                if (this.lintRowCount != 0)
                {
                    // When the shown count equals the row count, everything is already on screen
                    // and the button is only hidden.
                    if (this.lintFinalRowCount != this.ldtShowMore.Rows.Count)
                    {
                        // The remaining row count decides the page size. With 45 rows and 20
                        // shown, 25 remain, so the page ends at 40 and More stays. On the next
                        // click 5 remain, the page ends at 45, and More is hidden.
                        this.lintRowCount = this.ldtShowMore.Rows.Count - this.lintFinalRowCount;
                        if (this.lintRowCount <= 20)
                        {
                            this.lintRowCount = this.lintFinalRowCount + this.lintRowCount;
                            this.ShowUpdate(this.ldtShowMore, this.lintRowCount);
                            this.btnMore.Visibility = System.Windows.Visibility.Hidden;
                        }
                        else
                        {
                            this.lintRowCount = this.lintFinalRowCount + 20;
                            this.ShowUpdate(this.ldtShowMore, this.lintRowCount);
                            this.btnMore.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        this.btnMore.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                // A null ldtShowMore, for example while a fetch is running, throws here and is
                // only logged.
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Fetch updates from server for each favorite,update token and update UI
        /// </summary>
        public void FetchUpdateFromSharepoint()
        {
            var ldtUpdateItem = new DataTable();
            var lobjFavoriteList = new List<FavoriteUpdateTabData>();
            var lobjSiteFavorites = new SiteFavorites();
            // Runs on the background thread started by Show. Dispatcher.Invoke is synchronous, so
            // ldtShowMore is cleared on the UI thread before the fetch goes on, and More clicks
            // during the fetch then fail harmlessly in their catch.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.ldtShowMore = null));
            try
            {
                lobjFavoriteList.Clear();
                foreach (Favorite Favorite in lobjSiteFavorites.Favarites)
                {
                    if (Favorite.FollowUpdates == true)
                    {
                        var Favorites = this.CreateFavoriteListForSharepoint(Favorite);
                        if (Favorites != null)
                        {
                            lobjFavoriteList.Add(Favorites);
                        }
                    }
                }

                // Favorites are requested in ascending Rank order.
                lobjFavoriteList = lobjFavoriteList.OrderBy((FavoriteUpdateTabData lFavorite) => { return lFavorite.Rank; }).ToList();
                
                this.dtUpdateResult = SharePointConnector.Connector.GetUpdatesNew(lobjFavoriteList, false);
                // Tokens are saved on the favorites before the rows are merged. The next fetch
                // reads them back through LinkUpdateToken in CreateFavoriteListForSharepoint.
                this.UpdateToken(this.dtUpdateResult);

                if (this.dtUpdateResult.Rows.Count > 0)
                {
                    var dtRows = new DataTable();
                    // The view sorts the result newest first and keeps only rows whose
                    // ows_FSObjType is '0', which SharePoint uses for files rather than folders.
                    this.dtUpdateResult.DefaultView.Sort = "ModifiedDate DESC";
                    this.dtUpdateResult.DefaultView.RowFilter = "ows_FSObjType = '0'";
                    dtRows = this.dtUpdateResult.DefaultView.ToTable();
                    // A separate copy is handed to the UI thread, so the merge does not read the
                    // table the view was built from.
                    this.dtUpdateItems = dtRows.Copy();

                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // The cache is merged on the UI thread, where GetUpdateDetailsByFavorites
                        // and the delete methods also read and change it.
                        this.ldtUpdateDetailByFavorite.Merge(this.dtUpdateItems, false, MissingSchemaAction.Add);
                        this.ldtUpdateDetailByFavorite.DefaultView.Sort = string.Empty;
                        this.ldtUpdateDetailByFavorite.DefaultView.Sort = "ModifiedDate DESC";
                    }));
                }

                // The copy is made on the UI thread. UpdateUI then rebuilds ldtShowMore from
                // the cache for the current header.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.ldtShowMore = this.ldtUpdateDetailByFavorite.Copy()));
                // OperationCompleted is set from the background thread, before UpdateUI runs.
                this.MainFrameControl.OperationCompleted = true;
                // BeginInvoke queues UpdateUI without waiting. The catch path below queues it too,
                // so the list is re-enabled even after a failed fetch.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDelegate(this.UpdateUI));
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
                this.MainFrameControl.OperationCompleted = true;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDelegate(this.UpdateUI));
            }
        }

        /// <summary>
        /// Method to Update UI after Updating Update Token and resultant updates for each favorite is fetched.
        /// </summary>
        private void UpdateUI()
        {
            // On cancel, the list is only re-enabled: the view is not rebuilt and HideProgressBar
            // is not called here.
            if (this.MainFrameControl.OperationCancelled)
            {
                this.lstUpdateDetails.IsEnabled = true;
                return;
            }

            ////Update UI
            this.GetUpdateDetailsByFavorites(this.MenuHeader);
            // The progress bar is hidden only after the list has been rebuilt from the refreshed
            // cache.
            this.MainFrameControl.HideProgressBar();

            this.lstUpdateDetails.IsEnabled = true;
        }

        /// <summary>
        /// create list of Updatefavorite
        /// </summary>
        /// <param name="PobjAllFavorite">pass a favorite parameter</param>
        /// <returns>as object</returns>
        public FavoriteUpdateTabData CreateFavoriteListForSharepoint(Favorite PobjAllFavorite)
        {
            var objSite = new Site();
            var lobjSharepointSites = new SharePointSites();
            var lobjFavoriteUpdateData = new FavoriteUpdateTabData();
            var lstrUrlsList = new List<string>();
            try
            {
                // PobjAllFavorite.Site.URL is read before the null check below. A null favorite
                // therefore throws, and the catch makes the method return null.
                objSite = lobjSharepointSites.GetSite(PobjAllFavorite.Site.URL.ToString());

                // If the site is not found, a FavoriteUpdateTabData with default fields is
                // returned rather than null, so the callers' null checks still add it to the
                // request list.
                if (PobjAllFavorite != null && objSite != null)
                {
                    lobjFavoriteUpdateData.FavoriteName = PobjAllFavorite.FavoriteName;
                    lobjFavoriteUpdateData.FavoriteURL = PobjAllFavorite.Library.URL;
                    lobjFavoriteUpdateData.FolderName = PobjAllFavorite.Folder;
                    // The token comes from LinkUpdateToken, the value that UpdateToken writes
                    // after each fetch.
                    lobjFavoriteUpdateData.Token = PobjAllFavorite.LinkUpdateToken;
                    lobjFavoriteUpdateData.SiteURL = objSite.URL;
                    lobjFavoriteUpdateData.SiteUserId = objSite.UserID;
                    lobjFavoriteUpdateData.SitePassword = objSite.Password;
                    lobjFavoriteUpdateData.SiteDomain = objSite.Domain;

                    lobjFavoriteUpdateData.FollowProjDoc = PobjAllFavorite.FollowUpdates;
                    lobjFavoriteUpdateData.FollowSubFolder = PobjAllFavorite.Recursive;
                    lobjFavoriteUpdateData.SubSiteURL = PobjAllFavorite.SubSite.URL;
                    lobjFavoriteUpdateData.Rank = PobjAllFavorite.Rank;
                }

                return lobjFavoriteUpdateData;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
                // Returning null lets GetUpdateCount and FetchUpdateFromSharepoint skip this
                // favorite.
                lobjFavoriteUpdateData = null;
            }

            return lobjFavoriteUpdateData;
        }

        /// <summary>
        /// It updates the lastupdatedtoken from pdtUpdatedResult for each matching sidepanel favorite.
        /// </summary>
        /// <param name="pdtUpdatedResult">datatable paramter added</param>
        public void UpdateToken(DataTable pdtUpdatedResult)
        {
            var objSiteFavorites = new SiteFavorites();
            string token = string.Empty;
            // Favorites are matched through objSiteFavorites, while the edits go through this
            // separate mobjSiteFavorites instance.
            this.mobjSiteFavorites = new SiteFavorites();
            try
            {
                if (objSiteFavorites.Favarites.Count > 0 && pdtUpdatedResult != null && pdtUpdatedResult.Rows.Count > 0)
                {
                    foreach (Favorite Favorite in objSiteFavorites.Favarites)
                    {
                        // For each favorite, the first row with the same name, compared
                        // case-insensitively, supplies the token; later rows for that favorite are
                        // not read.
                        for (int index = 0; index < pdtUpdatedResult.Rows.Count; index++)
                        {
                            token = pdtUpdatedResult.Rows[index]["LastUpdatedToken"].ToString();
                            if (Favorite.FavoriteName.ToLower() == pdtUpdatedResult.Rows[index]["Favorite"].ToString().ToLower())
                            {
                                // Only the favorite name and the token carry values; the other
                                // arguments are empty, null, zero or false.
                                this.mobjSiteFavorites.Edit(pdtUpdatedResult.Rows[index]["Favorite"].ToString(), string.Empty, null, null, null, string.Empty, 0, false, false, token);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// method used to delete rows
        /// </summary>
        /// <param name="pdtUpdatedResult">the datatable varible passed as parameter</param>
        /// <returns>datatable with pdtUpdatdResult</returns>
        public DataTable DeleteRowFromTable(DataTable pdtUpdatedResult)
        {
            try
            {
                // Keeps only the first 100 rows. With 130 rows, indices 129 down to 100 are
                // removed; tables of 100 rows or fewer are returned unchanged. Removing from the
                // end keeps the lower indices valid.
                for (int lintRowIndex = pdtUpdatedResult.Rows.Count - 1; lintRowIndex >= 100; lintRowIndex--)
                {
                    pdtUpdatedResult.Rows.RemoveAt(lintRowIndex);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }

            return pdtUpdatedResult;
        }

        /// <summary>
        /// It delete rows from IncreDataTable by favorite name used when user delete favorite so all  
        /// updates came from that environment will also deleted
        /// </summary>
        /// <param name="pstrFavoriteName">pass favoriteName</param>
        public void DeleteRowFromTableByFavorite(string pstrFavoriteName)
        {
            bool flag = false; 
            try
            {
                // The loop runs backwards so that removals do not shift the rows still to be
                // visited.
                for (int lintRowIndex = this.ldtUpdateDetailByFavorite.Rows.Count - 1; lintRowIndex >= 0; lintRowIndex--)
                {
                    if (pstrFavoriteName.ToLower() == this.ldtUpdateDetailByFavorite.Rows[lintRowIndex]["Favorite"].ToString().ToLower())
                    {
                        this.ldtUpdateDetailByFavorite.Rows[lintRowIndex].Delete();

                        // If the screen currently shows the deleted favorite, its label and
                        // MenuHeader are cleared; the flag limits this to one time.
                        if (!flag && this.MainFrameControl.lblUpdateFavoriteName.Content != null && pstrFavoriteName.ToLower() == this.MainFrameControl.lblUpdateFavoriteName.Content.ToString().ToLower())
                        {
                            this.MainFrameControl.lblUpdateFavoriteName.Content = string.Empty;
                            this.MainFrameControl.UpdatesScreen.MenuHeader = string.Empty;
                            flag = true;
                        }
                    }
                }
                SharePointConnector.Connector.firstTimeLaunch = true;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Delete Update records for that site which is removed from sharepoint site.
        /// </summary>
        /// <param name="siteUrl">the site url</param>
        public void DeleteUpdatesForSite(string siteUrl)
        {
            // Rows are deleted from a copy with the same indices, and the copy then replaces the
            // cache. Because the stored URL is lowercased before Contains, siteUrl must be
            // lowercase to match; there is no try, so exceptions reach the caller.
            DataTable dtDeleteRow = this.ldtUpdateDetailByFavorite.Copy();
            for (int index = this.ldtUpdateDetailByFavorite.Rows.Count - 1; index >= 0; index--)
            {
                if (this.ldtUpdateDetailByFavorite.Rows[index]["Favorite URL"].ToString().ToLower().Contains(siteUrl))
                {
                    dtDeleteRow.Rows[index].Delete();
                }
            }

            // Only this field gets the new table; a table taken from the old cache earlier, such
            // as ldtShowMore, keeps its rows.
            this.ldtUpdateDetailByFavorite = dtDeleteRow;
        }

        /// <summary>
        /// It delete rows that is bound with a Sharepoint site that is removed from Sidepanel.
        /// </summary>
        /// <param name="plstFavoriteName">List of favorites that belongs to site removed from Sidepanel</param>
        public void DeleteRowsSiteRemove(List<string> plstFavoriteName)
        {
            bool flag = false;
            try
            {
                if (plstFavoriteName != null)
                {
                    SiteFavorites lobjSiteFavorites = new SiteFavorites();
                    List<string> lstFolders = new List<string>();

                    foreach (var lstrFavoriteName in plstFavoriteName)
                    {
                        // If a name is not found, reading Folder throws, the catch logs it, and
                        // the remaining names and the server call are skipped.
                        Favorite lobjFavorite = lobjSiteFavorites.GetFavorite(lstrFavoriteName);
                        lstFolders.Add(lobjFavorite.Folder);
                        // Clears the header once if the current view belongs to one of the removed
                        // favorites, so a later refresh does not reopen it.
                        if (this.MainFrameControl.lblUpdateFavoriteName.Content != null && !flag && lstrFavoriteName.ToLower() == this.MainFrameControl.lblUpdateFavoriteName.Content.ToString().ToLower())
                        {
                            this.MainFrameControl.lblUpdateFavoriteName.Content = string.Empty;
                            this.MainFrameControl.UpdatesScreen.MenuHeader = string.Empty;
                            flag = true;
                        }
                    }

                    if (lstFolders.Count > 0)
                    {
                        // The collected folders of the removed favorites are sent in one call for
                        // the side panel's current site, with false as the first argument.
                        SharePointConnector.Connector.AddOrRemoveFavoriteFolderToServer(false, this.MainFrameControl.SidePanelControl.CurrentSite, lstFolders);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile(ex.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// It remove the duplicate rows from a datatable based on a column name
        /// </summary>
        /// <param name="pdtUpdateData">pdtUpdateData</param>
        /// <param name="pstrColumnName">pstrColumnName</param>
        /// <returns>returns the datatable after deleted</returns>
        public DataTable RemoveDuplicateRows(DataTable pdtUpdateData, string pstrColumnName)
        {
            // Keeps the first row for each column value and removes later rows with the same
            // value; ows_ID values 5, 7, 5 lose the third row. All DBNull values count as one
            // value. The input table is changed in place and returned.
            System.Collections.Hashtable hTable = new System.Collections.Hashtable();
            System.Collections.ArrayList duplicateList = new System.Collections.ArrayList();

            //// Add list of all the unique item value to hashtable, which stores combination of key, value pair.
            //// And add duplicate item value in arraylist.
            foreach (DataRow row in pdtUpdateData.Rows)
            {
                if (hTable.Contains(row[pstrColumnName]))
                {
                    duplicateList.Add(row);
                }
                else
                {
                    hTable.Add(row[pstrColumnName], string.Empty);
                }
            }

            // Removal waits until the scan is finished, because removing rows inside the foreach
            // over Rows would invalidate its enumerator.
            foreach (DataRow row in duplicateList)
            {
                pdtUpdateData.Rows.Remove(row);
            }

            return pdtUpdateData;
        }
    }
}
