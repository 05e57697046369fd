/*
 * A window for reordering, editing and deleting the user's saved favorites. FillListView copies
 * the favorites from Utility.SiteFavorites into a DataTable, sorts it by Rank and binds it to the
 * list view. Move up and move down swap adjacent rows and their Rank values in that table.
 * EditRank then sends the table's row order back as a list of names, and SortFavoritesSubItems
 * rebuilds the favorites menu. Handlers index table rows by the list's SelectedIndex, so the
 * table's row order must match the list's item order. MainFrameControl and SidePanelControl must
 * be set before edit, delete or reordering, since those paths pass them to UserFavorites or read
 * resources from MainFrameControl.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

namespace ConnectorUI
{
    /// <summary>
    /// This class is to manipulate User Favorites
    /// </summary>
    public partial class OrganizeFavorite : Window
    {
        #region Global Variable

        /// <summary>
        /// blnNotLoad turns true after the first successful FillListView, so later fills skip
        /// CreateDataTable and do not add the same columns again; blnCheckMoveUpDown is set after a
        /// row is moved up or down.
        /// </summary>
        public bool blnCheckMoveUpDown = false, blnNotLoad = false;

        public List<Utility.Favorite> mstrFavorite = new List<Utility.Favorite>();
        /// <summary>
        /// Scratch list that EditRank rebuilds on each call, holding favorite names in the table's
        /// current row order.
        /// </summary>
        List<string> mstrFavoriteName = new List<string>();

        /// <summary>
        /// Datatable holds the contents for ListView
        /// </summary>
        DataTable mdtFavoriteDetails = new DataTable();
        Utility.Favorites mobjFavorite = new Utility.Favorites();

        /// <summary>
        /// Recreated by each handler that needs it, so it always wraps the current SidePanelControl
        /// and MainFrameControl.
        /// </summary>
        UserFavorites mobjUserFavorite;

        public Utility.Favorites mofavorites  {  get; set; }
        public Utility.FavoritesConfig moFavoriteConfig { get; set; }
        public MainFrame MainFrameControl { get; set; } 
        public SidePanel SidePanelControl { get; set; }

        #endregion

        /// <summary>
        /// constructor for Organize Favorite
        /// </summary>
        public OrganizeFavorite()
        {
            InitializeComponent();
            // Sets the buttons from the list's item count before any favorites are bound;
            // FillListView calls ManageButtons again once data is loaded.
            ManageButtons();

        }

        /// <summary>
        /// to Fill the ListView
        /// </summary>
        private void FillListView()
        {
            // The favorites collection is read from this object.
            Utility.SiteFavorites objSiteFavorite = new Utility.SiteFavorites();

            try
            {
                // Columns are added only on the first fill; Clear below removes rows but keeps the
                // columns.
                if (!blnNotLoad)
                {
                    CreateDataTable();
                }
                mdtFavoriteDetails.Clear();
                if (objSiteFavorite.Favarites.Count > 0)
                {
                    for (int i = 0; i < objSiteFavorite.Favarites.Count; i++)
                    {
                        DataRow row = mdtFavoriteDetails.NewRow();
                        row["Rank"] = objSiteFavorite.Favarites[i].Rank;
                        row["Name"] = objSiteFavorite.Favarites[i].FavoriteName;
                        // Location joins the library URL and the folder with a slash, so a library
                        // URL ending in Docs and a folder Reports give a value ending in
                        // Docs/Reports.
                        row["Location"] = objSiteFavorite.Favarites[i].Library.URL + "/" + objSiteFavorite.Favarites[i].Folder;

                        row["FavToolTip"] = objSiteFavorite.Favarites[i].FavoriteNameToolTip;
                        mdtFavoriteDetails.Rows.Add(row);
                    }
                    // Rows added with ranks 3, 1, 2 come out ordered 1, 2, 3; Field<int> needs the
                    // Rank column to be int, as CreateDataTable makes it.
                    var SortedFavDetails = from SortedData in mdtFavoriteDetails.AsEnumerable()
                                           orderby SortedData.Field<int>("Rank")
                                           select SortedData;
                    // The field now points to a new table whose rows are physically in rank order,
                    // which the index-based handlers rely on. CopyToDataTable throws on an empty
                    // source, which the Count check above prevents. With no favorites, the table
                    // that is already bound is simply left empty.
                    mdtFavoriteDetails = SortedFavDetails.CopyToDataTable();
                    lstFavoriteContents.DataContext = mdtFavoriteDetails;
                }
                blnNotLoad = true;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the buttons are still updated below;
                // blnNotLoad stays false in that case.
                Utility.Helper.WriteToLogFile("OrganizeFavorite.FillListView() " + ex.Message, Utility.LoggingLevel.Error);

            }
            ManageButtons();
        }

        /// <summary>
        /// Creates Datatable to FavoriteContents ListView
        /// </summary>
        private void CreateDataTable()
        {
            // These column names are the keys used by every row read and write in this class.
            DataColumn Rank = new DataColumn("Rank", typeof(int));
            DataColumn Name = new DataColumn("Name", typeof(string));
            DataColumn Location = new DataColumn("Location", typeof(string));

            DataColumn FavToolTipName = new DataColumn("FavToolTip", typeof(string));
            mdtFavoriteDetails.Columns.Add(Rank);
            mdtFavoriteDetails.Columns.Add(Name);
            mdtFavoriteDetails.Columns.Add(Location);
            mdtFavoriteDetails.Columns.Add(FavToolTipName);
        }

        private void OrganizeFavorite_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before the table has any rows, so it passes an empty name list; FillListView
            // then loads and binds the favorites.
            EditRank();
            FillListView();
            lstFavoriteContents.SelectionMode = SelectionMode.Single;
        }

        /// <summary>
        /// Manages Buttons Edit,Move up and down, Delete
        /// </summary>
        private void ManageButtons()
        {
            //Based on the item count set Button Enable or Disable

            if (lstFavoriteContents.Items.Count == 1)
            {
                // With a single item there is nothing to swap with, so only moving is disabled.
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
                btnMoveUp.IsEnabled = false;
                btnMoveDown.IsEnabled = false;
                btnApply.IsEnabled = true;
            }
            else if (lstFavoriteContents.Items.Count > 1)
            {
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
                btnMoveUp.IsEnabled = true;
                btnMoveDown.IsEnabled = true;
                btnApply.IsEnabled = true;
            }
            else
            {
                // An empty list leaves nothing to edit, delete, move or apply.
                btnEdit.IsEnabled = false;
                btnDelete.IsEnabled = false;
                btnMoveUp.IsEnabled = false;
                btnMoveDown.IsEnabled = false;
                btnApply.IsEnabled = false;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// To Edit the Selected Favorite
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            string lstrFavoriteName = string.Empty;
            // The same index selects the table row and restores the selection after the refill.
            int rowIndex = lstFavoriteContents.SelectedIndex;
            if (rowIndex < 0)
            {
                return;
            }
            Utility.SiteFavorites objSiteFavorite = new Utility.SiteFavorites();
            Utility.Favorite objFavorite = new Utility.Favorite();

            mobjUserFavorite = new UserFavorites();

            //to get the data from the Datatable
            DataRow row = mdtFavoriteDetails.Rows[rowIndex];
            lstrFavoriteName = row["Name"].ToString();
            mobjUserFavorite = new UserFavorites(SidePanelControl, MainFrameControl);
            // The favorite is looked up by its display name, so Name acts as the key.
            objFavorite = objSiteFavorite.GetFavorite(lstrFavoriteName);
            mobjUserFavorite.EditFavorite(objFavorite);
            // Clear and refill so the list shows the edited values; blnNotLoad keeps the columns
            // from being added again.
            mdtFavoriteDetails.Clear();
            blnNotLoad = true;
            FillListView();
            lstFavoriteContents.SelectedIndex = rowIndex;
            lstFavoriteContents.Focus();
        }

        /// <summary>
        /// To Delete the Selected Favorite
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lstFavoriteContents.SelectedIndex < 0)
            {
                return;
            }

            Utility.SiteFavorites objSiteFav = new Utility.SiteFavorites();
            MessageWindow page = new MessageWindow();
            // Must resolve on MainFrameControl, otherwise FindResource throws before the prompt is
            // shown.
            Style FavoriteContextMenu = (Style)MainFrameControl.FindResource("SubMenuItem");
            
            string lstrFavoriteName = string.Empty;
            
            mobjUserFavorite = new UserFavorites(SidePanelControl, MainFrameControl);
            DataRow row = mdtFavoriteDetails.Rows[lstFavoriteContents.SelectedIndex];
            lstrFavoriteName = row["Name"].ToString();

            // Show sets up the prompt, and ShowDialog blocks until the user answers; the answer is
            // then compared case-insensitively with YES.
            page.Show("Do you want to delete '" + lstrFavoriteName + "' from favorites list?", "Delete Favorite?", "YesNo", "Question");
            page.ShowDialog();
            if (page.lstrMsgResult.ToUpper() == "YES")
            {
                Utility.Favorite objSiteFavorite = objSiteFav.GetFavorite(lstrFavoriteName);
                List<string> docUrls = new List<string>();
                docUrls.Add(objSiteFavorite.Library.URL);
                Utility.SharePointSites objSharePointSites = new Utility.SharePointSites();
                // The site is found by the base URL of the favorite's site before the server call.
                Utility.Site objSite = objSharePointSites.GetSite(Utility.Helper.GetBaseURL(objSiteFavorite.Site.URL));
                // The server entry is removed first, and the local favorite is deleted only if
                // that call reports success.
                bool blnSuccess = SharePointConnector.Connector.AddOrRemoveFavoriteFolderToServer(false, objSite, docUrls);
                if (blnSuccess == true)
                {
                    objSiteFav.Delete(lstrFavoriteName);
                }
                
            }

            // Renumbering, refilling and rebuilding the menu run whether the user answered Yes or
            // No.
            EditRank();
            mdtFavoriteDetails.Clear();
            FillListView();

            //Update menu items.
            MainFrameControl.mnuFav.Items.Clear();
            mobjUserFavorite.CreateFavoriteMenuItems();
            mobjUserFavorite.ManipulateFavoriteMenuItems();
            // After the refill nothing is selected; SelectionChanged re-enables these buttons on
            // the next selection.
            btnEdit.IsEnabled = false;
            btnDelete.IsEnabled = false;
        }

        private void lstFavoriteContents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection changes no buttons.
            if (lstFavoriteContents.SelectedItems.Count > 0)
            {
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
                btnMoveDown.IsEnabled = true;
                // The first row cannot move up and the last cannot move down; with 5 items, index
                // 4 disables MoveDown.
                if (lstFavoriteContents.SelectedIndex == 0)
                {
                    btnMoveUp.IsEnabled = false;
                }
                else
                {
                    btnMoveUp.IsEnabled = true;
                }
                if ((lstFavoriteContents.Items.Count - 1) == lstFavoriteContents.SelectedIndex)
                {
                    btnMoveDown.IsEnabled = false;
                }
            }
        }

        private void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            // Apply is enabled even when nothing moves.
            btnApply.IsEnabled = true;
            try
            {

                int SelectedIndex;
                SelectedIndex = lstFavoriteContents.SelectedIndex;
                if (SelectedIndex != 0)
                {
                    if ((SelectedIndex != 0 && SelectedIndex != -1))
                    {
                        // Swap ranks with the row above, assuming ranks run consecutively: if the
                        // row above has rank 2 and the selected row rank 3, they become 3 and 2.
                        DataRow row1 = mdtFavoriteDetails.Rows[SelectedIndex - 1];
                        row1["Rank"] = (((int)row1["Rank"]) + 1);

                        DataRow row2 = mdtFavoriteDetails.Rows[SelectedIndex];
                        row2["Rank"] = (((int)row2["Rank"]) - 1);

                        // The row values are copied into fresh rows because the originals are
                        // removed. With rows A, B, C and C selected, removing C then B leaves A.
                        // Inserting C at 1 and B at 2 gives A, C, B.
                        DataRow Dr1 = mdtFavoriteDetails.NewRow();

                        DataRow Dr = mdtFavoriteDetails.NewRow();


                        Dr1.ItemArray = row2.ItemArray;

                        Dr.ItemArray = row1.ItemArray;

                        mdtFavoriteDetails.Rows.Remove(row2);

                        mdtFavoriteDetails.Rows.Remove(row1);

                        mdtFavoriteDetails.Rows.InsertAt(Dr1, SelectedIndex - 1);

                        mdtFavoriteDetails.Rows.InsertAt(Dr, SelectedIndex);

                        blnCheckMoveUpDown = true;
                        // Sends the new row order to storage at once, then rebuilds the menu to
                        // match.
                        EditRank();
                        SortFavoritesSubItems();
                        // The selection follows the moved item.
                        lstFavoriteContents.SelectedIndex = SelectedIndex - 1;
                        lstFavoriteContents.Focus();
                    }
                }

            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("OrganizeFavorite.btnMoveUp_Click(null,null) " + ex.Message, Utility.LoggingLevel.Error);

            }

        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            btnApply.IsEnabled = true;

            try
            {
                int SelectedIndex;
                if (lstFavoriteContents.SelectedIndex != -1)
                {
                    SelectedIndex = lstFavoriteContents.SelectedIndex;
                    if (SelectedIndex != -1)
                    {
                        // Works on the row below, which the last row lacks; SelectionChanged
                        // disables the button there, and an out-of-range index would be caught and
                        // logged below.
                        DataRow row1 = mdtFavoriteDetails.Rows[SelectedIndex + 1];
                        row1["Rank"] = (((int)row1["Rank"]) - 1);

                        DataRow row2 = mdtFavoriteDetails.Rows[SelectedIndex];
                        row2["Rank"] = (((int)row2["Rank"]) + 1);

                        DataRow Dr1 = mdtFavoriteDetails.NewRow();

                        DataRow Dr = mdtFavoriteDetails.NewRow();


                        // With rows A, B, C and A selected, removing A then B leaves C. Inserting
                        // B at 0 and A at 1 gives B, A, C.
                        Dr1.ItemArray = row2.ItemArray;

                        Dr.ItemArray = row1.ItemArray;

                        mdtFavoriteDetails.Rows.Remove(row2);

                        mdtFavoriteDetails.Rows.Remove(row1);

                        mdtFavoriteDetails.Rows.InsertAt(Dr, SelectedIndex);

                        mdtFavoriteDetails.Rows.InsertAt(Dr1, SelectedIndex + 1);

                        blnCheckMoveUpDown = true;
                        EditRank();

                        SortFavoritesSubItems();
                        lstFavoriteContents.SelectedIndex = SelectedIndex + 1;
                        lstFavoriteContents.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("OrganizeFavorite.btnMoveDown_Click(null,null) " + ex.Message, Utility.LoggingLevel.Error);

            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current order, reloads the list from storage, rebuilds the menu and
            // closes.
            EditRank();
            blnNotLoad = true;
            FillListView();
            SortFavoritesSubItems();
            Close();
        }

        private void EditRank()
        {
            // Only names are passed, in the table's row order; the Rank column values themselves
            // are not sent, so the row order must already be correct.
            Utility.SiteFavorites objSiteFavorite = new Utility.SiteFavorites();
            mstrFavoriteName.Clear();
            foreach (DataRow row in mdtFavoriteDetails.Rows)
            {
                mstrFavoriteName.Add(row["Name"].ToString());
            }
            objSiteFavorite.EditFavoriteRank(mstrFavoriteName);
        }

        /// <summary>
        /// Sorts and Create Favorite Menu Items
        /// </summary>
        public void SortFavoritesSubItems()
        {
            // Creates the menu items before manipulating them, the same order the delete handler
            // uses.
            mobjUserFavorite = new UserFavorites(SidePanelControl, MainFrameControl);
            mobjUserFavorite.CreateFavoriteMenuItems();
            mobjUserFavorite.ManipulateFavoriteMenuItems();
        }
    }
}
