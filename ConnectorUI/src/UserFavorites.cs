/*
 * Builds the Favorites menu and keeps its state in step with the folder open in the side panel.
 * The menu holds five command items at positions 0 to 4 (add, edit, delete, organize, follow or
 * unfollow), then a separator, then one item per saved favorite in rank order. Most methods
 * address the command items by position, so CreateFavoriteMenuItems must run before them and must
 * keep that order. The add, edit, delete and follow handlers turn the side panel's FolderURL into
 * a Favorite through GetFavoriteData and FillFavoriteItems, save the change through SiteFavorites,
 * and then rebuild the menu and reset which items are enabled and which icons they show. A
 * favorite's click passes its "path~TYPE" DataContext to SetCurrentSiteIndex, which selects the
 * matching site and navigates the side panel's frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Utility;

namespace ConnectorUI
{
    class UserFavorites
    {
        #region Fields

        /// <summary>
        /// Result of the add/edit dialog. lobjAddEditFavorites_SubmitClicked writes it while
        /// ShowDialog is blocking, and the add and edit paths read it once ShowDialog returns.
        /// Nothing here resets it before a dialog opens, so it holds the outcome of the most recent
        /// SubmitClicked.
        /// </summary>
        bool mblnAddEditFavoriteDailogResult = false;

        #endregion Fields

        #region Properties

        public SidePanel SidePanelControl { get; set; }
        /// <summary>
        /// Supplies the styles and resources this class looks up, the top-level mnuFav menu, and
        /// the update-related controls.
        /// </summary>
        public MainFrame MainFrameControl { get; set; }
        /// <summary>
        /// Menu whose Items[0] to Items[4] are read by position as the add, edit, delete, organize
        /// and follow items. Its Name also picks the mode of CreateFavoritesSubMenus. Indexing it
        /// assumes it holds the same five leading items that CreateFavoriteMenuItems puts into
        /// mnuFav.
        /// </summary>
        public MenuItem FavoritesMenuItem { get; set; }

        #region User Data
        public String OrganizeEdit { get; set; }
        #endregion User Data

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Leaves all three controls null. The caller must set the properties before calling any
        /// method that uses them.
        /// </summary>
        public UserFavorites()
        {

        }

        /// <summary>
        /// Takes the main frame from the side panel and uses that frame's mnuFav as the favorites
        /// menu.
        /// </summary>
        public UserFavorites(SidePanel pobjSidePanel)
        {
            SidePanelControl = pobjSidePanel;
            MainFrameControl = pobjSidePanel.MainFrameControl;
            FavoritesMenuItem = MainFrameControl.mnuFav;
        }

        public UserFavorites(SidePanel pobjSidePanel, MainFrame pobjMainFrame)
        {
            this.SidePanelControl = pobjSidePanel;
            this.MainFrameControl = pobjMainFrame;
            FavoritesMenuItem = MainFrameControl.mnuFav;
        }
        /// <summary>
        /// Lets the caller supply the menu to fill. If that menu's Name is "mnuUpdateFavorites",
        /// CreateFavoritesSubMenus lists only the followed favorites and wires them to the updates
        /// screen.
        /// </summary>
        public UserFavorites(SidePanel pobjSidePanel, MainFrame pobjMainFrame, MenuItem pobjUpdatesMainMenu)
        {
            this.SidePanelControl = pobjSidePanel;
            this.MainFrameControl = pobjMainFrame;
            this.FavoritesMenuItem = pobjUpdatesMainMenu;
        }

        #endregion Constructor

        #region Public Functions

        /// <summary>
        /// Builds one menu item. DataContext carries either a command tag such as "ADD" or a
        /// "path~TYPE" string, and the click handlers read it back to decide what to do. Favorite
        /// items pass an empty name. The icon is set only when an image is given, so a null image
        /// leaves the item without one.
        /// </summary>
        public MenuItem CreateMenuItem(string pstrMenuName, string pstrHeader, string pstrToolTip, string pstrDataContext, Style pobjStyle, RoutedEventHandler objRoutedEventHandler, Image pobjImageSource)
        {
            MenuItem lobjCreateMenuItem = new MenuItem();

            lobjCreateMenuItem.Style = pobjStyle;
            lobjCreateMenuItem.Header = pstrHeader;
            lobjCreateMenuItem.ToolTip = pstrToolTip;
            lobjCreateMenuItem.DataContext = pstrDataContext;
            lobjCreateMenuItem.Name = pstrMenuName;

            if (pobjImageSource != null)
            {
                lobjCreateMenuItem.Icon = pobjImageSource;
            }

            // Every item is created fresh, so each one gets exactly one Click subscription, even
            // when the menu is rebuilt many times.
            lobjCreateMenuItem.Click += new RoutedEventHandler(objRoutedEventHandler);


            return lobjCreateMenuItem;

        }
        /// <summary>
        /// Styled from the MenuSeparatorStyle resource. FindResource throws when the key is
        /// missing, and CreateFavoriteMenuItems catches and logs that.
        /// </summary>
        public Separator CreateSeperator()
        {

            Separator lobjSeparator = new Separator();
            lobjSeparator.Style = (Style)MainFrameControl.FindResource("MenuSeparatorStyle");
            lobjSeparator.Margin = new System.Windows.Thickness(0);
            lobjSeparator.Padding = new System.Windows.Thickness(0);
            lobjSeparator.Opacity = .5;

            return lobjSeparator;
        }

        /// <summary>
        /// Rebuilds the whole Favorites menu. The order of additions sets the positions that other
        /// methods index: add 0, edit 1, delete 2, organize 3, follow 4, separator 5, favorites
        /// from 6 on. If something throws partway through, the menu stays partly built and the
        /// error is only logged.
        /// </summary>
        public void CreateFavoriteMenuItems()
        {
            String mstrCurrentFavorite = String.Empty;
            MenuItem lobjMenuItem = null;
            Image lobjImage = null;

            try
            {
                // Clearing first stops repeated rebuilds from stacking duplicate items. It also
                // detaches any item references taken before this call, so callers re-read Items
                // afterwards.
                MainFrameControl.mnuFav.Items.Clear();
                // The SubMenuItem style is shared by the command items here and by every favorite
                // item added in CreateFavoritesSubMenus.
                Style lobjMenuItemStyle = (Style)MainFrameControl.FindResource("SubMenuItem");

                lobjImage = new Image();
                lobjImage.Source = new BitmapImage(GetBitmapImageUri("ms/fav.png"));
                lobjMenuItem = CreateMenuItem("mnuAddToFavorites", "Add To Favorites", "Add Favorite", "ADD", lobjMenuItemStyle, new RoutedEventHandler(this.lobjAddMenuItem_Click), lobjImage);
                MainFrameControl.mnuFav.Items.Add(lobjMenuItem);

                lobjImage = new Image();
                lobjImage.Source = new BitmapImage(GetBitmapImageUri("EDIT.png"));
                lobjMenuItem = CreateMenuItem("mnuEditFavorites", "Edit Favorite", "Edit Favorite", "EDIT", lobjMenuItemStyle, new RoutedEventHandler(this.lobjEditMenuItem_Click), lobjImage);
                MainFrameControl.mnuFav.Items.Add(lobjMenuItem);

                lobjImage = new Image();
                lobjImage.Source = new BitmapImage(GetBitmapImageUri("delete.png"));
                lobjMenuItem = CreateMenuItem("mnuDeleteFavorites", "Delete Favorite", "Delete Favorite", "DELETE", lobjMenuItemStyle, new RoutedEventHandler(this.lobjDeleteMenuItem_Click), lobjImage);
                MainFrameControl.mnuFav.Items.Add(lobjMenuItem);

                lobjImage = new Image();
                lobjImage.Source = new BitmapImage(GetBitmapImageUri("fav.png"));
                lobjMenuItem = CreateMenuItem("mnuOrganizeFavorite", "Organize Favorites", "Organize Favorites", "ORGANIZE", lobjMenuItemStyle, new RoutedEventHandler(this.lobjOrganizeFavoriteMenuItem_Click), lobjImage);
                MainFrameControl.mnuFav.Items.Add(lobjMenuItem);

                lobjImage = new Image();
                lobjImage.Source = new BitmapImage(GetBitmapImageUri("ms/follow_updates.png"));
                // The follow item always starts in its FOLLOW state. SetFollowUpdatesMenu,
                // ManipulateFavoriteMenuItems or the follow handler switch it to UNFOLLOW
                // afterwards.
                lobjMenuItem = CreateMenuItem("mnuFollowUpdates", "Follow Updates...", "Follow Updates...", "FOLLOW", lobjMenuItemStyle, new RoutedEventHandler(this.lobjFollowMenuItem_Click), lobjImage);
                MainFrameControl.mnuFav.Items.Add(lobjMenuItem);

                MainFrameControl.mnuFav.Items.Add(CreateSeperator());

                // Favorites are always added to mnuFav here, but CreateFavoritesSubMenus chooses
                // its mode from FavoritesMenuItem.Name.
                CreateFavoritesSubMenus(MainFrameControl.mnuFav, lobjMenuItemStyle);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.CreateFavoriteMenuItems() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Builds a relative resource URI inside the ConnectorUI assembly. For example,
        /// "ms/fav.png" becomes "/ConnectorUI;component/Resources/ms/fav.png".
        /// </summary>
        private Uri GetBitmapImageUri(string pstrImageName)
        {
            return new Uri(@"/ConnectorUI;component/Resources/" + pstrImageName, UriKind.Relative);
        }

        /// <summary>
        /// Adds one item per stored favorite to the given parent, in ascending Rank. OrderBy is a
        /// stable sort, so favorites with equal rank keep their stored order.
        /// </summary>
        public void CreateFavoritesSubMenus(MenuItem pobjParentMenuItem, Style pobjStyle)
        {
            SiteFavorites lobjSiteFavorites = new SiteFavorites();
            Image lobjImage = null;
            String lstrFavoriteFullPath = String.Empty;
            Style lobjParentStyle = pobjStyle;
            MenuItem lobjMenuItem = null;
            bool lblnUpdates = false;

            Favorites lobjFavorites = lobjSiteFavorites.Favarites;
            List<Favorite> favList = new List<Favorite>();
            foreach (Favorite fav in lobjFavorites)
            {
                favList.Add(fav);
            }
            // Everything up to here runs outside the try block. A failure while loading or
            // ordering the favorites therefore reaches the caller instead of being logged here.
            IOrderedEnumerable<Favorite> orderedFav = favList.OrderBy(fav => fav.Rank);
            try
            {
                foreach (Favorite lobjFavorite in orderedFav)
                {
                    // Builds the favorite's path from its site URL, adding "/name" for each
                    // non-empty level. The type and icon end on the deepest level present. For
                    // example, site URL "s", library "Docs" and folder "x/y" give "s/Docs/x/y"
                    // with type FOLDER and the folder icon.
                    lobjImage = new Image();
                    lstrFavoriteFullPath = lobjFavorite.Site.URL;
                    // CurrentURLType on the main frame serves as the working type for each
                    // favorite. After the loop it still holds the type of the last favorite
                    // processed.
                    MainFrameControl.CurrentURLType = "SITE";

                    lobjImage.Source = new BitmapImage(GetBitmapImageUri("site.png"));

                    if (lobjFavorite.SubSite.Name != String.Empty)
                    {
                        lstrFavoriteFullPath = lstrFavoriteFullPath + @"/" + lobjFavorite.SubSite.Name;
                        lobjImage.Source = new BitmapImage(GetBitmapImageUri("site.png"));
                    }
                    if (lobjFavorite.Library.Name != String.Empty)
                    {
                        lstrFavoriteFullPath = lstrFavoriteFullPath + @"/" + lobjFavorite.Library.Name;
                        MainFrameControl.CurrentURLType = "DOCLIB";
                        lobjImage.Source = new BitmapImage(GetBitmapImageUri("ITDL.png"));
                    }
                    if (lobjFavorite.Folder != String.Empty)
                    {
                        lstrFavoriteFullPath = lstrFavoriteFullPath + @"/" + lobjFavorite.Folder;
                        MainFrameControl.CurrentURLType = "FOLDER";
                        lobjImage.Source = new BitmapImage(GetBitmapImageUri("folder.png"));
                    }

                    // In updates-menu mode only favorites with FollowUpdates set are listed. In
                    // every other mode all favorites are listed and open through
                    // lobjFavoriteMenuItem_Click.
                    if (FavoritesMenuItem.Name == "mnuUpdateFavorites")
                    {
                        if (lobjFavorite.FollowUpdates)
                        {
                            // The DataContext is the lowercased path, then "~", then the type, for
                            // example "s/docs/x/y~FOLDER". The updates screen's click handler
                            // receives it.
                            lobjMenuItem = CreateMenuItem("", lobjFavorite.FavoriteName, lobjFavorite.FavoriteNameToolTip, lstrFavoriteFullPath.ToLower() + "~" + MainFrameControl.CurrentURLType, lobjParentStyle, new RoutedEventHandler(MainFrameControl.UpdatesScreen.lobjMenuItem_Click), lobjImage);
                            lblnUpdates = true;

                            // These settings repeat for each followed favorite. Repeating is
                            // harmless because each write sets the same values, and the check
                            // after the loop resets them only when no favorite was followed.
                            MainFrameControl.mnuUpdateFavorites.IsEnabled = true;
                            MainFrameControl.btnRefreshUpdates.IsEnabled = true;
                            MainFrameControl.lblUpdateFavoriteName.Visibility = System.Windows.Visibility.Visible;
                            MainFrameControl.mnuUpdateFavorites.Opacity = 40;
                            MainFrameControl.mnuUpdateFavorites.Cursor = Cursors.Hand;
                            pobjParentMenuItem.Items.Add(lobjMenuItem);
                        }
                    }
                    else
                    {
                        // The favorite's name is the header and its tooltip text is the tooltip.
                        // The "path~TYPE" DataContext is what SetCurrentSiteIndex later splits and
                        // navigates to.
                        lobjMenuItem = CreateMenuItem("", lobjFavorite.FavoriteName, lobjFavorite.FavoriteNameToolTip, lstrFavoriteFullPath.ToLower() + "~" + MainFrameControl.CurrentURLType, lobjParentStyle, new RoutedEventHandler(this.lobjFavoriteMenuItem_Click), lobjImage);
                        pobjParentMenuItem.Items.Add(lobjMenuItem);
                    }
                }
                // This runs only after the whole list has been scanned. For the updates menu, the
                // updates controls are disabled once no followed favourite was found, so a single
                // followed favourite is enough to keep them enabled.
                if (!lblnUpdates && FavoritesMenuItem.Name == "mnuUpdateFavorites")
                {
                    MainFrameControl.btnRefreshUpdates.IsEnabled = false;
                    MainFrameControl.mnuUpdateFavorites.IsEnabled = false;
                    MainFrameControl.lblUpdateFavoriteName.Visibility = System.Windows.Visibility.Hidden;
                    // The Show More button on the updates screen is also collapsed when nothing is
                    // followed.
                    MainFrameControl.UpdatesScreen.btnMore.Visibility = System.Windows.Visibility.Collapsed;
                    MainFrameControl.mnuUpdateFavorites.Opacity = .3;
                    MainFrameControl.mnuUpdateFavorites.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.CreateFavoritesSubMenus() " + ex.Message, LoggingLevel.Error);
            }
        }

        private string GetFullPath(Favorite pobjFavorite)
        {
            return pobjFavorite.FavoriteName;
        }

        /// <summary>
        /// Fills the given Favorite with the site, subsite, library and folder of the side panel's
        /// current FolderURL, and returns that same instance. The site is the first configured site
        /// whose lowercased URL appears anywhere in the lowercased FolderURL. If one site URL
        /// contains another, the one listed earlier wins. If no site matches, mobjSite stays null
        /// and reading its Name throws. The exception is logged and the method returns null.
        /// </summary>
        public Favorite GetFavoriteData(Favorite pobjFavorites)
        {
            FavoriteItem lobjSiteFavoriteItem = new FavoriteItem();
            FavoriteItem lobjSubSiteFavoriteItem = new FavoriteItem();
            FavoriteItem lobjDocLibFavoriteItem = new FavoriteItem();
            string lstrFolder = String.Empty;
            SharePointSites lobjSharePointSites = null;
            Site mobjSite = null;
            try
            {
                lobjSharePointSites = new SharePointSites();
                foreach (Site mobjSite1 in lobjSharePointSites.Sites)
                {
                    if (SidePanelControl.FolderURL.ToLower().Contains(mobjSite1.URL.ToLower()))
                    {
                        mobjSite = mobjSite1;
                        break;
                    }
                }
                lobjSiteFavoriteItem.Name = mobjSite.Name;
                lobjSiteFavoriteItem.URL = mobjSite.URL.ToLower();

                // The subsite, library and folder stay as empty new FavoriteItem objects and an
                // empty string unless FillFavoriteItems finds those levels in the path.
                FillFavoriteItems(mobjSite.URL.ToLower(), SidePanelControl.FolderURL.ToLower(), ref lobjSubSiteFavoriteItem, ref lobjDocLibFavoriteItem, ref lstrFolder);

                pobjFavorites.SubSite = lobjSubSiteFavoriteItem;
                pobjFavorites.Site = lobjSiteFavoriteItem;
                pobjFavorites.Library = lobjDocLibFavoriteItem;
                pobjFavorites.Folder = lstrFolder;

                return pobjFavorites;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.GetFavoriteData() " + ex.Message, LoggingLevel.Error);

                return null;
            }
        }

        /// <summary>
        /// Switches follow item 4 between its UNFOLLOW and FOLLOW states from the main frame's
        /// FollowLibraryUpdate flag. If position 4 is not a MenuItem, the cast yields null and
        /// UpdateMenuItem throws. Nothing in this method catches that; the calling handler's catch
        /// logs it.
        /// </summary>
        private void SetFollowUpdatesMenu()
        {
            var lobjMenu = FavoritesMenuItem.Items[4];

            if (MainFrameControl.FollowLibraryUpdate)
            {
                UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "stop_following.png", "UNFOLLOW", "Stop Following...");
            }
            else
            {
                UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "follow_updates.png", "FOLLOW", "Follow Updates...");
            }
        }

        private void SetMenuItemState(MenuItem pobjMenuItem, bool pblnState)
        {
            pobjMenuItem.IsEnabled = pblnState;
        }

        #endregion Public Functions

        #region Event Handlers

        /// <summary>
        /// Opens the add dialog for the current folder. The two flags are set the same way by the
        /// edit, delete, follow and favorite-click handlers.
        /// </summary>
        public void lobjAddMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Favorite lobjFavorites = new Favorite();
            AddEditFavorites lobjAddEditFavorites = null;

            try
            {
                MainFrameControl.mblnFavouriteClicked = true;
                SidePanelControl.mblnSiteChanged = false;
                lobjFavorites = GetFavoriteData(lobjFavorites);
                // A new dialog is created each time and opened modally. The SubmitClicked
                // subscription therefore fires at most once per dialog, before ShowDialog returns.
                lobjAddEditFavorites = new AddEditFavorites(lobjFavorites, "ADD", MainFrameControl);
                lobjAddEditFavorites.SubmitClicked += new EventHandler(lobjAddEditFavorites_SubmitClicked);
                lobjAddEditFavorites.ShowDialog();

                if (mblnAddEditFavoriteDailogResult)
                {
                    // After a successful add, the current folder is now a favorite. So Add is
                    // disabled, while Edit, Delete, Organize and Follow are enabled. The follow
                    // header and tag come from SetFollowUpdatesMenu, but the icon is set to
                    // stop_following below.
                    CreateFavoriteMenuItems();
                    SetFollowUpdatesMenu();

                    // These items are read again after the rebuild, because the rebuild replaced
                    // every item.
                    MenuItem lobjFavoriteMenuItem = MainFrameControl.mnuFav.Items[0] as MenuItem;
                    MenuItem lobjEditMenuItem = MainFrameControl.mnuFav.Items[1] as MenuItem;
                    MenuItem lobjDeleteMenuItem = MainFrameControl.mnuFav.Items[2] as MenuItem;
                    MenuItem lobjOrganizeMenuItem = MainFrameControl.mnuFav.Items[3] as MenuItem;
                    MenuItem lobjFollowMenuItem = MainFrameControl.mnuFav.Items[4] as MenuItem;

                    lobjFavoriteMenuItem.IsEnabled = false; lobjFavoriteMenuItem.Icon = createBitMapImage("fav_off.png");
                    lobjEditMenuItem.IsEnabled = true; lobjEditMenuItem.Icon = createBitMapImage("EDIT.png");
                    lobjDeleteMenuItem.IsEnabled = true; lobjDeleteMenuItem.Icon = createBitMapImage("delete.png");
                    lobjOrganizeMenuItem.IsEnabled = true; lobjOrganizeMenuItem.Icon = createBitMapImage("fav.png");
                    lobjFollowMenuItem.IsEnabled = true; lobjFollowMenuItem.Icon = createBitMapImage("stop_following.png");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.lobjAddMenuItem_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void UpdateMainframeControlImages(Image pobjImageTobeUpdated, ImageSource pobjImageSource, string pstrDataContext, string pstrToolTip)
        {
            pobjImageTobeUpdated.Source = pobjImageSource;
            pobjImageTobeUpdated.DataContext = pstrDataContext;
            pobjImageTobeUpdated.ToolTip = pstrToolTip;
        }

        /// <summary>
        /// Replaces the item's header, tag, icon and tooltip together. lobjFollowMenuItem_Click
        /// decides between follow and unfollow by reading this tag, so the header and tag must
        /// always change as a pair. For example, "UNFOLLOW" goes with "Stop Following...".
        /// </summary>
        private void UpdateMenuItem(MenuItem pobjMenuItem, string pstrImage, string pstrDataContext, string pstrHeader)
        {
            Image lobjImage = new Image();
            lobjImage.Source = new BitmapImage(GetBitmapImageUri(pstrImage));
            pobjMenuItem.Header = pstrHeader;
            pobjMenuItem.DataContext = pstrDataContext;
            pobjMenuItem.Icon = lobjImage;
            pobjMenuItem.ToolTip = pstrHeader;
        }

        /// <summary>
        /// Uses the same dialog flow as adding, but in "EDIT" mode. On success,
        /// ManipulateFavoriteMenuItems recomputes the item states from the current location instead
        /// of setting fixed values.
        /// </summary>
        public void EditFavorite(Favorite pobjFavorite)
        {
            AddEditFavorites lobjAddEditFavorites = null;

            try
            {
                lobjAddEditFavorites = new AddEditFavorites(pobjFavorite, "EDIT", MainFrameControl);
                lobjAddEditFavorites.SubmitClicked += new EventHandler(lobjAddEditFavorites_SubmitClicked);
                lobjAddEditFavorites.ShowDialog();
                if (mblnAddEditFavoriteDailogResult)
                {
                    CreateFavoriteMenuItems();
                    SetFollowUpdatesMenu();

                    ManipulateFavoriteMenuItems();
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.EditFavorite() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Rebuilds the current folder's Favorite and then fills in the stored name and tooltip
        /// from SiteFavorites before editing. If GetFavoriteData returned null, the lookups receive
        /// null.
        /// </summary>
        public void lobjEditMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Favorite lobjFavorite = new Favorite();
            string lstrFavoriteName = String.Empty;
            SiteFavorites lobjSiteFavorite = new SiteFavorites();
            try
            {
                MainFrameControl.mblnFavouriteClicked = true;
                SidePanelControl.mblnSiteChanged = false;
                lobjFavorite = GetFavoriteData(lobjFavorite);
                lstrFavoriteName = lobjSiteFavorite.GetFavoriteName(lobjFavorite);
                lobjFavorite.FavoriteName = lstrFavoriteName;
                lobjFavorite.FavoriteNameToolTip = lobjSiteFavorite.GetFavoriteNameToolTip(lobjFavorite);
                EditFavorite(lobjFavorite);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.lobjEditMenuItem_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the current folder's favorite. Show only prepares
        /// the message. ShowDialog blocks, and afterwards lstrMsgResult is compared, ignoring case,
        /// with "YES".
        /// </summary>
        public void lobjDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MessageWindow lobjMessageWindow = new MessageWindow();
            Favorite lobjFavorite = new Favorite();
            string lstrFavoriteName = string.Empty;
            SiteFavorites lobjSiteFavorite = new SiteFavorites();
            try
            {
                MainFrameControl.mblnFavouriteClicked = true;
                SidePanelControl.mblnSiteChanged = false;
                lobjFavorite = GetFavoriteData(lobjFavorite);
                lstrFavoriteName = lobjSiteFavorite.GetFavoriteName(lobjFavorite);
                lobjFavorite.FavoriteName = lstrFavoriteName;
                lobjFavorite.FavoriteNameToolTip = lobjSiteFavorite.GetFavoriteNameToolTip(lobjFavorite);
                lobjMessageWindow.Show("Do you want to delete '" + lobjFavorite.FavoriteName +"' from favorites list?", "Delete Favorite?", "YesNo", "Question");
                lobjMessageWindow.ShowDialog();
                if (lobjMessageWindow.lstrMsgResult.ToUpper() == "YES")
                {
                    // The server call receives a one-item list holding the favorite's library URL,
                    // with false as the first argument. The local favorite is deleted only when
                    // that call returns true.
                    List<string> lstrURLList = new List<string>();
                    lstrURLList.Add(lobjFavorite.Library.URL);

                    SharePointSites objCurrentSharePointSites = new SharePointSites();
                    // The site object for the server call is looked up by the base URL that
                    // Helper.GetBaseURL derives from the favorite's site URL.
                    Site objSelectedSite = objCurrentSharePointSites.GetSite(Utility.Helper.GetBaseURL(lobjFavorite.Site.URL));

                    bool lblnStatus = SharePointConnector.Connector.AddOrRemoveFavoriteFolderToServer(false, objSelectedSite, lstrURLList);

                    if (lblnStatus)
                    {
                        lobjSiteFavorite.Delete(lobjFavorite.FavoriteName);
                    }

                    // Rows for this favorite are removed from the updates table only when that
                    // table exists and has rows. They are matched by the favorite's tooltip text.
                    if (MainFrameControl.UpdatesScreen.ldtShowMore != null && MainFrameControl.UpdatesScreen.ldtShowMore.Rows.Count > 0)
                    {
                        MainFrameControl.UpdatesScreen.DeleteRowFromTableByFavorite(lobjFavorite.FavoriteNameToolTip);  
                    }

                    // The menu is rebuilt whether or not the server call succeeded. The states
                    // below then treat the current folder as not being a favorite: Add is enabled,
                    // Edit and Delete are disabled, and Organize depends on whether any favorites
                    // remain.
                    CreateFavoriteMenuItems();
                    SetFollowUpdatesMenu();
                    MenuItem lobjFavoriteMenuItem = MainFrameControl.mnuFav.Items[0] as MenuItem;
                    MenuItem lobjEditMenuItem = MainFrameControl.mnuFav.Items[1] as MenuItem;
                    MenuItem lobjDeleteMenuItem = MainFrameControl.mnuFav.Items[2] as MenuItem;
                    MenuItem lobjOrganizeMenuItem = MainFrameControl.mnuFav.Items[3] as MenuItem;
                    MenuItem lobjFollowMenuItem = MainFrameControl.mnuFav.Items[4] as MenuItem;

                    lobjFavoriteMenuItem.IsEnabled = true; lobjFavoriteMenuItem.Icon = createBitMapImage("fav.png");
                    lobjEditMenuItem.IsEnabled = false; lobjEditMenuItem.Icon = createBitMapImage("ms/EDIT_dis.png");
                    lobjDeleteMenuItem.IsEnabled = false; lobjDeleteMenuItem.Icon = createBitMapImage("ms/delete_dis.png");

                    if (lobjSiteFavorite.Favarites.Count > 0)
                    {
                        lobjOrganizeMenuItem.IsEnabled = true; lobjOrganizeMenuItem.Icon = createBitMapImage("fav.png");
                    }
                    else
                    {
                        lobjOrganizeMenuItem.IsEnabled = false; lobjOrganizeMenuItem.Icon = createBitMapImage("fav_off.png");
                    }

                    // The order of these two lines matters. UpdateMenuItem resets the header and
                    // tag to FOLLOW, and the next line replaces its icon with the disabled image
                    // and disables the item.
                    UpdateMenuItem(MainFrameControl.mnuFav.Items[4] as MenuItem, "follow_updates.png", "FOLLOW", "Follow Updates...");
                    lobjFollowMenuItem.IsEnabled = false; lobjFollowMenuItem.Icon = createBitMapImage("ms/stop_following_dis.png");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.lobjDeleteMenuItem_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Opens the organize dialog modally with both controls. This handler does not rebuild the
        /// menu after the dialog closes.
        /// </summary>
        public void lobjOrganizeFavoriteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OrganizeFavorite lobjOrganizeFavorite = new OrganizeFavorite();
            lobjOrganizeFavorite.MainFrameControl = MainFrameControl;
            lobjOrganizeFavorite.SidePanelControl = SidePanelControl;
            lobjOrganizeFavorite.ShowDialog();
        }

        /// <summary>
        /// Reads the clicked item's tag. FOLLOW turns following on. Anything else turns it off,
        /// clears Recursive, and drops that favorite's rows from the updates table. The header and
        /// tag change on FavoritesMenuItem.Items[4] rather than on the sender. If the sender is not
        /// a MenuItem, reading its DataContext throws and the exception is logged.
        /// </summary>
        public void lobjFollowMenuItem_Click(object sender, RoutedEventArgs e)
        {
           
            Favorite lobjFavoriteItem = new Favorite();
            SiteFavorites lobjFavorites = new SiteFavorites(); 
            MenuItem mnuItem = sender as MenuItem;
            
            try
            {
                MainFrameControl.mblnFavouriteClicked = true;
                SidePanelControl.mblnSiteChanged = false;
                lobjFavoriteItem = GetFavoriteData(lobjFavoriteItem);
                // The Favorite is passed by ref to SiteFavorites.GetFavorite. The name, rank and
                // recursive values given to Edit below are read from it after this call.
                lobjFavorites.GetFavorite(ref lobjFavoriteItem);

               
                if (mnuItem.DataContext.ToString().ToUpper() == "FOLLOW")
                {
                    lobjFavoriteItem.FollowUpdates = true;
                    // The old and new names are the same, so only the follow setting and the
                    // location fields are rewritten under the existing name.
                    lobjFavorites.Edit(lobjFavoriteItem.FavoriteName, lobjFavoriteItem.FavoriteName, lobjFavoriteItem.Site, lobjFavoriteItem.SubSite, lobjFavoriteItem.Library, lobjFavoriteItem.Folder, lobjFavoriteItem.Rank, lobjFavoriteItem.Recursive, lobjFavoriteItem.FollowUpdates, String.Empty);
                    UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "stop_following.png", "UNFOLLOW", "Stop Following...");
                }
                else
                {
                    lobjFavoriteItem.FollowUpdates = false;
                    lobjFavoriteItem.Recursive = false;
                    lobjFavorites.Edit(lobjFavoriteItem.FavoriteName, lobjFavoriteItem.FavoriteName, lobjFavoriteItem.Site, lobjFavoriteItem.SubSite, lobjFavoriteItem.Library, lobjFavoriteItem.Folder, lobjFavoriteItem.Rank, lobjFavoriteItem.Recursive, lobjFavoriteItem.FollowUpdates, String.Empty);
                    if (MainFrameControl.UpdatesScreen.ldtShowMore != null && MainFrameControl.UpdatesScreen.ldtShowMore.Rows.Count > 0)
                    {
                        MainFrameControl.UpdatesScreen.DeleteRowFromTableByFavorite(lobjFavoriteItem.FavoriteNameToolTip);
                    }

                    UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "follow_updates.png", "FOLLOW", "Follow Updates...");
                }
               
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.lobjFollowMenuItem_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

         /// <summary>
         /// Opens a saved favorite. The header is the favorite's name and the DataContext is its
         /// "path~TYPE" navigation string, and SetCurrentSiteIndex uses both. Reading mobjSite.Name
         /// throws when the main frame has no current site.
         /// </summary>
         public void lobjFavoriteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnuItem = sender as MenuItem;
            MainFrameControl.mblnFavouriteClicked = true;
            SidePanelControl.mblnSiteChanged = false;
            MainFrameControl.mstrCurrentSiteName = MainFrameControl.mobjSite.Name.Trim();
            // Splitting on "~" gives index 0 as the path and index 1 as the type. For example,
            // "s/docs/x~FOLDER" gives "s/docs/x" and "FOLDER".
            string[] lstrArrayFieldNameValue = mnuItem.DataContext.ToString().Split(new char[] { '~' });
            FileUtilities lobjFileUtilities = new FileUtilities(SidePanelControl.MainFrameControl, SidePanelControl, SidePanelControl.lstSharePointSiteDocLib, SidePanelControl.CurrentSite, SidePanelControl.mstrFolderURL);
            bool valid = true;
            if (valid)
            {
                SetCurrentSiteIndex(mnuItem.Header.ToString(), mnuItem.DataContext.ToString());
            }
            else
            {
                // Takes the last path segment for the message. For example, "s/docs/x/y" gives
                // "y".
                string lstrFolderName1 = lstrArrayFieldNameValue[0].ToString().Substring(lstrArrayFieldNameValue[0].ToString().LastIndexOf("/") + 1);
                ConnectorHelper.ShowMessage("( " + lstrFolderName1 + " )  cannot be found at the specified directory level. The directory name may have changed.", "Directory not found", "Ok", "Error");

                SiteFavorites objFavorites = new SiteFavorites();
                Favorites lobjFavorites = objFavorites.Favarites;
                // The favorite is deleted by its path, and then the menu is cleared and rebuilt so
                // its item disappears.
                objFavorites.DeleteWithURL(lstrArrayFieldNameValue[0]);
                MainFrameControl.mnuFav.Items.Clear();

                //create favorites menu
                CreateFavoriteMenuItems();
                SetFollowUpdatesMenu();
                ManipulateFavoriteMenuItems();
            }
        }

        /// <summary>
        /// Sets the enabled state and icon of the five command items for one location type. FOLDER
        /// and DOCLIB check whether that location is already saved. SITE and SUBSITE can never be
        /// added, so Add, Edit, Delete and Follow are turned off. In every branch, Organize is
        /// enabled only when at least one favorite exists.
        /// </summary>
        private void SetFavoritesMenu(string pstrType, string pstrFileURLValue)
        {
            SiteFavorites lobjSiteFavorites = new SiteFavorites();
            // These items are read before the try block. If FavoritesMenuItem has fewer than five
            // items, the index throws to the caller instead of being logged.
            MenuItem lobjAddMenuItem = FavoritesMenuItem.Items[0] as MenuItem;
            MenuItem lobjEditMenuItem = FavoritesMenuItem.Items[1] as MenuItem;
            MenuItem lobjDeleteMenuItem = FavoritesMenuItem.Items[2] as MenuItem;
            MenuItem lobjOrganizMenuItem = FavoritesMenuItem.Items[3] as MenuItem;
            MenuItem lobjFollowMenuItem = FavoritesMenuItem.Items[4] as MenuItem;
            try
            {
                if (pstrType != "SITE" && pstrType != "SUBSITE")
                {
                    if (lobjSiteFavorites.Exists(pstrType, pstrFileURLValue))
                    {
                        lobjAddMenuItem.IsEnabled = false; lobjAddMenuItem.Icon = createBitMapImage("fav_off.png");
                        lobjEditMenuItem.IsEnabled = true; lobjEditMenuItem.Icon = createBitMapImage("EDIT.png");
                        lobjDeleteMenuItem.IsEnabled = true; lobjDeleteMenuItem.Icon = createBitMapImage("delete.png");
                        if (lobjSiteFavorites.Favarites.Count > 0) { lobjOrganizMenuItem.IsEnabled = true; lobjOrganizMenuItem.Icon = createBitMapImage("fav.png"); }
                        else { lobjOrganizMenuItem.IsEnabled = false; lobjOrganizMenuItem.Icon = createBitMapImage("fav_off.png"); }

                        // Only the icon is set here. The follow item's header and FOLLOW/UNFOLLOW
                        // tag are set by ManipulateFavoriteMenuItems after this call.
                        lobjFollowMenuItem.IsEnabled = true;
                        lobjFollowMenuItem.Icon = createBitMapImage("stop_following.png");
                    }
                    else
                    {
                        lobjAddMenuItem.IsEnabled = true; lobjAddMenuItem.Icon = createBitMapImage("fav.png");
                        lobjEditMenuItem.IsEnabled = false; lobjEditMenuItem.Icon = createBitMapImage("ms/EDIT_dis.png");
                        lobjDeleteMenuItem.IsEnabled = false; lobjDeleteMenuItem.Icon = createBitMapImage("ms/delete_dis.png");
                        if (lobjSiteFavorites.Favarites.Count > 0) { lobjOrganizMenuItem.IsEnabled = true; lobjOrganizMenuItem.Icon = createBitMapImage("fav.png"); }
                        else { lobjOrganizMenuItem.IsEnabled = false; lobjOrganizMenuItem.Icon = createBitMapImage("fav_off.png"); }

                        lobjFollowMenuItem.IsEnabled = false;
                        lobjFollowMenuItem.Icon = createBitMapImage("ms/stop_following_dis.png");
                    }
                }
                else
                {
                    //check if any favorites exist, if not disable menu
                    if (lobjSiteFavorites.Favarites.Count == 0)
                    {
                        MainFrameControl.mnuFav.IsEnabled = false;
                        MainFrameControl.mnuFav.Style = (Style)MainFrameControl.FindResource("mFavOff");
                    }
                    else
                    {
                        MainFrameControl.mnuFav.IsEnabled = true;
                        MainFrameControl.mnuFav.Style = (Style)MainFrameControl.FindResource("mFav");
                    }
                    lobjAddMenuItem.IsEnabled = false; lobjAddMenuItem.Icon = createBitMapImage("fav_off.png");
                    lobjEditMenuItem.IsEnabled = false; lobjEditMenuItem.Icon = createBitMapImage("ms/EDIT_dis.png");
                    lobjDeleteMenuItem.IsEnabled = false; lobjDeleteMenuItem.Icon = createBitMapImage("ms/delete_dis.png");
                    if (lobjSiteFavorites.Favarites.Count > 0) { lobjOrganizMenuItem.IsEnabled = true; lobjOrganizMenuItem.Icon = createBitMapImage("fav.png"); }
                    else { lobjOrganizMenuItem.IsEnabled = false; lobjOrganizMenuItem.Icon = createBitMapImage("fav_off.png"); }

                    lobjFollowMenuItem.IsEnabled = false;
                    lobjFollowMenuItem.Icon = createBitMapImage("ms/stop_following_dis.png");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.SetFavoritesMenu() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Recomputes the favorites command items for the side panel's current location. It runs
        /// only when NavigationPath is set and at least one site is configured. NavigationPath has
        /// the form "path~TYPE". The site is found by the same substring match as in
        /// GetFavoriteData, so a FolderURL that matches no site makes the objSite.Name read throw,
        /// and that is logged.
        /// </summary>
        public void ManipulateFavoriteMenuItems()
        {
            String mstrCurrentFavorite = System.String.Empty;
            string[] navigationArray = null;
            FavoriteItem lobjSiteFavoriteItem = new FavoriteItem();
            FavoriteItem lobjSubSiteFavoriteItem = new FavoriteItem();
            FavoriteItem lobjDocLibFavoriteItem = new FavoriteItem();
            String lobjStringFolder = String.Empty;
            Favorite lobjFavorite= null;
            SiteFavorites lobjFavorites = null;
            SharePointSites lobjSharePointSites = new SharePointSites();
            Site objSite = null;
            try
            {
                if (SidePanelControl.NavigationPath != null && lobjSharePointSites.Sites.Count>0)
                {
                    navigationArray = SidePanelControl.NavigationPath.Split(new Char[] { '~' });
                    
                    foreach (Site lobjSite in lobjSharePointSites.Sites)
                    {
                        if (SidePanelControl.FolderURL.ToLower().Contains(lobjSite.URL.ToLower()))
                        {
                            objSite = lobjSite;
                            break;
                        }
                    }
                     
                    lobjSiteFavoriteItem.Name = objSite.Name;
                    lobjSiteFavoriteItem.URL = objSite.URL.ToLower();
                    
                    FillFavoriteItems(objSite.URL.ToLower(), SidePanelControl.FolderURL.ToLower(), ref lobjSubSiteFavoriteItem, ref lobjDocLibFavoriteItem, ref lobjStringFolder);

                    // Picks the deepest level found, in the order folder, library, subsite, site.
                    // For example, an empty folder with library "docs" calls SetFavoritesMenu with
                    // "DOCLIB" and the library URL.
                    if (lobjStringFolder != String.Empty)
                    {
                        // The folder is passed in upper case, while FillFavoriteItems produces it
                        // in lower case.
                        SetFavoritesMenu("FOLDER", lobjStringFolder.ToUpper());
                    }
                    else if (lobjStringFolder == String.Empty && lobjDocLibFavoriteItem.Name != String.Empty)
                    {
                        SetFavoritesMenu("DOCLIB", lobjDocLibFavoriteItem.URL);
                    }
                    else if (lobjStringFolder == String.Empty && lobjDocLibFavoriteItem.Name == String.Empty && lobjSubSiteFavoriteItem.Name != String.Empty)
                    {
                        SetFavoritesMenu("SUBSITE", lobjSubSiteFavoriteItem.URL);
                    }
                    else
                    {
                        SetFavoritesMenu("SITE", SidePanelControl.CurrentSite.URL);
                    }

                    // A lookup key built from the location, with an empty name, rank 0 and both
                    // flags false. It is checked for null after the ref call, and then its
                    // FollowUpdates flag sets the follow item's header and tag.
                    lobjFavorite = new Favorite(string.Empty, lobjSiteFavoriteItem, lobjSubSiteFavoriteItem, lobjDocLibFavoriteItem, lobjStringFolder, 0, false, false, string.Empty, string.Empty);
                    lobjFavorites = new SiteFavorites();
                    lobjFavorites.GetFavorite(ref lobjFavorite);

                    var lobjMenu = FavoritesMenuItem.Items[4];
                    if (lobjFavorite != null)
                    {
                        if (lobjFavorite.FollowUpdates)
                        {
                            UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "stop_following.png", "UNFOLLOW", "Stop Following...");
                        }
                        else
                        {
                            UpdateMenuItem(FavoritesMenuItem.Items[4] as MenuItem, "follow_updates.png", "FOLLOW", "Follow Updates...");
                        }
                    }

                    // Index 1 needs a "~" in NavigationPath. Without one, this throws and the
                    // exception is logged. For any type other than SITE, the side panel rebuilds
                    // its New menu.
                    if (navigationArray[1].ToUpper() != "SITE")
                    {
                        SidePanelControl.CreateNewMenu_Items();
                    }

                    // Matches when the path equals the site URL plus "/All Files", ignoring case.
                    if( navigationArray[0].ToUpper() == (objSite.URL + "/All Files").ToUpper())
                    {
                        SidePanelControl.setAddFavoriteOffForFenroDorSite();
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.ManipulateFavoriteMenuItems() " + ex.Message, LoggingLevel.Error);
            }

        }

        /// <summary>
        /// Selects the site that contains the favorite's navigation URL and navigates to it. The
        /// type is split from the URL before the try block, so a URL without "~" throws to the
        /// caller.
        /// </summary>
        public void SetCurrentSiteIndex(string pstrFavoriteName, string pstrNavigationUrl)
        {
            SiteFavorites objFavorites = new SiteFavorites();
            Favorite objFavoriteItem = null;
            String lobjStrFolder = String.Empty;
            objFavoriteItem = objFavorites.GetFavorite(pstrFavoriteName);
            SharePointSites sharepointSites = new SharePointSites();
            int i = 0;
            var lstrType = pstrNavigationUrl.Split(new Char[] { '~' })[1];

            try
            {
                    // Checks each site in order and stops at the first whose lowercased URL occurs
                    // in the lowercased navigation URL.
                    foreach (Site site in sharepointSites.Sites)
                    {
                        if (pstrNavigationUrl.ToLower().Contains( site.URL.ToLower()))
                        {
                            // Rank is 1-based and the combo index is 0-based, so rank 3 selects
                            // index 2.
                            MainFrameControl.cmbSiteName.SelectedIndex = site.Rank - 1;
                            MainFrameControl.SelectedMainSiteIndex = site.Rank - 1;

                            MainFrameControl.mobjSite = site;
                            SidePanelControl.CurrentSite = site;
                            if (objFavoriteItem != null && objFavoriteItem.SubSite.URL!=String.Empty)
                            {
                                // With a subsite, only the matched site's URL is pointed at the
                                // subsite. Its other fields stay as they were.
                                MainFrameControl.mobjSite.URL = objFavoriteItem.SubSite.URL;
                                SidePanelControl.CurrentSite.URL = objFavoriteItem.SubSite.URL;
                            }

                            if (lstrType == "FOLDER" || lstrType == "DOCLIB")
                            {
                                // Both FOLDER and DOCLIB set the side panel's doc-library-forward
                                // flag before navigating.
                                SidePanelControl.mblnDocLibForward = true;
                            }

                            // The frame navigates to the full "path~TYPE" string as its content.
                            // The current doc library is then derived from the path part alone.
                            SidePanelControl._mainFrame.NavigationService.Navigate(pstrNavigationUrl);
                            SidePanelControl.mstrCurrentDocLibrary = SidePanelControl.GetCurrentDocLibrary(pstrNavigationUrl.Split(new Char[] { '~' })[0].Trim());

                            break;
                        }
                        i++;
                    }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.SetCurrentSiteIndex() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Turns the New, Views and Upload menus on or off, each with its matching on or off style.
        /// When they are off, the favorites command items are also forced off, except Organize,
        /// which still follows the favorite count. Separately, the top-level Favorites menu is
        /// disabled during a search.
        /// </summary>
        public void SetMainMenuItemsAccess(bool pblnStatus, bool pblnIsSearch)
        {
            try
            {
                MainFrameControl.mnuNew.IsEnabled = pblnStatus;
                MainFrameControl.mnuViews.IsEnabled = pblnStatus;
                MainFrameControl.mnuUpload.IsEnabled = pblnStatus;

                if (pblnStatus)
                {
                    MainFrameControl.mnuNew.Style = (Style)MainFrameControl.FindResource("mNew");
                    MainFrameControl.mnuViews.Style = (Style)MainFrameControl.FindResource("mViews");
                    MainFrameControl.mnuUpload.Style = (Style)MainFrameControl.FindResource("mUpload");
                }
                else
                {
                    MainFrameControl.mnuNew.Style = (Style)MainFrameControl.FindResource("mNewOff");
                    MainFrameControl.mnuViews.Style = (Style)MainFrameControl.FindResource("mViewOff");
                    MainFrameControl.mnuUpload.Style = (Style)MainFrameControl.FindResource("mUploadOff");

                    MenuItem lobjAddMenuItem = FavoritesMenuItem.Items[0] as MenuItem;
                    MenuItem lobjEditMenuItem = FavoritesMenuItem.Items[1] as MenuItem;
                    MenuItem lobjDeleteMenuItem = FavoritesMenuItem.Items[2] as MenuItem;
                    MenuItem lobjOrganizMenuItem = FavoritesMenuItem.Items[3] as MenuItem;
                    MenuItem lobjFollowMenuItem = FavoritesMenuItem.Items[4] as MenuItem;
                    lobjAddMenuItem.IsEnabled = false; lobjAddMenuItem.Icon = createBitMapImage("fav_off.png");
                    lobjEditMenuItem.IsEnabled = false; lobjEditMenuItem.Icon = createBitMapImage("ms/EDIT_dis.png");
                    lobjDeleteMenuItem.IsEnabled = false; lobjDeleteMenuItem.Icon = createBitMapImage("ms/delete_dis.png");
                    SiteFavorites lobjSiteFavorites = new SiteFavorites();
                    if (lobjSiteFavorites.Favarites.Count > 0) { lobjOrganizMenuItem.IsEnabled = true; lobjOrganizMenuItem.Icon = createBitMapImage("fav.png"); }
                    else { lobjOrganizMenuItem.IsEnabled = false; lobjOrganizMenuItem.Icon = createBitMapImage("fav_off.png"); }

                    lobjFollowMenuItem.IsEnabled = false;
                    lobjFollowMenuItem.Icon = createBitMapImage("ms/stop_following_dis.png");
                }

                // This runs for both states. While btnUpdatesDown is not visible, Views is
                // collapsed whenever this lookup returns a non-empty string for the current
                // folder.
                string norvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(MainFrameControl.SidePanelControl.FolderURL);
                
                if(MainFrameControl.btnUpdatesDown.Visibility != System.Windows.Visibility.Visible)
                {
                    if(norvevikURL != string.Empty)
                                MainFrameControl.mnuViews.Visibility = System.Windows.Visibility.Collapsed;
                    else
                                MainFrameControl.mnuViews.Visibility = System.Windows.Visibility.Visible;
                }

                if (!pblnIsSearch)
                {
                    MainFrameControl.mnuFav.IsEnabled = true;
                    MainFrameControl.mnuFav.Style = (Style)MainFrameControl.FindResource("mFav");
                }
                else
                {
                    MainFrameControl.mnuFav.IsEnabled = false;
                    MainFrameControl.mnuFav.Style = (Style)MainFrameControl.FindResource("mFavOff");
                }
                
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.SetMainMenuItemsAccess() " + ex.Message, LoggingLevel.Error);
                Helper.WriteToLogFile("stack trace " + ex.StackTrace, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Returns a new Image on every call. A WPF element can have only one parent, so each menu
        /// Icon needs its own Image instance.
        /// </summary>
        public Image createBitMapImage(string pstrSource)
        {
            Image lobjImage = new Image();
            lobjImage.Source = new BitmapImage(GetBitmapImageUri(pstrSource));
            return lobjImage;
        }

        /// <summary>
        /// A one-argument form of the site selection that matches against
        /// MainFrameControl.mstrSites. It copies the lowercased name and URL into the existing
        /// mobjSite instead of replacing it. Unlike the two-argument form, only the FOLDER type
        /// sets the forward flag, not DOCLIB.
        /// </summary>
        public void SetCurrentSiteIndex(string pstrCuurrentSiteUrl)
        {
            try
            {
                for (Int32 i = 0; i < MainFrameControl.mstrSites.Count; i++)
                {
                    if (pstrCuurrentSiteUrl.ToLower().Contains(MainFrameControl.mstrSites[i].URL.ToLower()))
                    {
                        MainFrameControl.cmbSiteName.SelectedIndex = MainFrameControl.mstrSites[i].Rank - 1;
                        MainFrameControl.SelectedMainSiteIndex = MainFrameControl.mstrSites[i].Rank - 1;
                        MainFrameControl.mobjSite.Name = MainFrameControl.mstrSites[i].Name.ToLower();
                        MainFrameControl.mobjSite.URL = MainFrameControl.mstrSites[i].URL.ToLower();

                        // The split runs inside the try block here, so a URL without "~" is logged
                        // instead of thrown.
                        if (pstrCuurrentSiteUrl.Split(new Char[] { '~' })[1] == "FOLDER")
                        {
                            SidePanelControl.mblnDocLibForward = true;
                        }

                        SidePanelControl._mainFrame.NavigationService.Navigate(pstrCuurrentSiteUrl);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.SetCurrentSiteIndex() " + ex.Message, LoggingLevel.Error);
            }
        }

        #region callback mrthods

        /// <summary>
        /// Fires from the add/edit dialog before its ShowDialog returns. The result is true only
        /// when the sender's string form is exactly "OK"; any other sender records false.
        /// </summary>
        public void lobjAddEditFavorites_SubmitClicked(object sender, EventArgs e)
        {
            if (sender.ToString() == "OK")
            {
                mblnAddEditFavoriteDailogResult = true;
            }
            else
            {
                mblnAddEditFavoriteDailogResult = false;
            }
        }

        #endregion callback methods

        #endregion Event Handlers

        #region Private Functions

        /// <summary>
        /// Splits the lowercased folder URL into its subsite, library and folder parts relative to
        /// the side panel's current site URL. The parts are written through the ref parameters, and
        /// nothing is set when the folder URL equals the selected main site. Worked example:
        /// current site "s" and folder "s/docs/x/y" give lstrURL "docs/x/y". The segment "docs"
        /// classifies as DOCLIB and leaves lstrURL "/x/y". The segment "x" then classifies as
        /// FOLDER and sets the folder to "x/y".
        /// </summary>
        public void FillFavoriteItems(String pstrSelectedMainSite, String pstrFolderPath, ref FavoriteItem pobjFavoriteItemSubSite, ref FavoriteItem pobjFavoriteItemLibrary, ref String pstrFolder)
        {
            StringBuilder mstrURL = new StringBuilder();
            String lstrURLType = String.Empty;
            // Each prefix that is classified below is built on this current site URL, not on the
            // main site passed in.
            String lstrCurrentSiteURL = SidePanelControl.CurrentSite.URL.ToLower();
            String lstrURL = string.Empty;
            String[] lstrSplittedURL = null;
            String mstrHostURL = String.Empty;
            try
            {
                mstrURL.Append(lstrCurrentSiteURL.ToLower());

                if (pstrFolderPath.ToLower() != pstrSelectedMainSite.ToLower())
                {
                    // Takes the host URL from the main frame's current site, or asks the connector
                    // for it using that site's credentials when the URL is empty.
                    if (MainFrameControl.mobjSite.URL != string.Empty)
                    {
                        mstrHostURL = MainFrameControl.mobjSite.URL;
                    }
                    else
                    {
                        mstrHostURL = SharePointConnector.Connector.GetSiteURL(pstrFolderPath, MainFrameControl.mobjSite.UserID, MainFrameControl.mobjSite.Password, MainFrameControl.mobjSite.Domain);
                    }
                    if (pstrFolderPath != lstrCurrentSiteURL)
                    {
                        lstrURL = pstrFolderPath.Replace(lstrCurrentSiteURL + '/', String.Empty);
                        // A subsite is recorded only when the selected main site differs from the
                        // host URL. Its name is the current site URL with the main site and "/"
                        // removed.
                        if (pstrSelectedMainSite.ToLower() != mstrHostURL.ToLower())
                        {
                            pobjFavoriteItemSubSite.Name = lstrCurrentSiteURL.Replace(pstrSelectedMainSite + '/', String.Empty);
                            pobjFavoriteItemSubSite.URL = lstrCurrentSiteURL.ToLower();
                        }

                    }
                    else if (pstrFolderPath == lstrCurrentSiteURL)
                    {
                        // When the folder URL is the current site itself, no path remains to walk,
                        // and the current site is recorded as the subsite.
                        lstrURL = pstrFolderPath.Replace(lstrCurrentSiteURL, String.Empty);
                        pobjFavoriteItemSubSite.Name = lstrCurrentSiteURL.Replace(pstrSelectedMainSite + '/', String.Empty);
                        pobjFavoriteItemSubSite.URL = lstrCurrentSiteURL.ToLower();
                    }
                    else
                    {
                        lstrURL = pstrFolderPath.Remove(0, pstrSelectedMainSite.Length + 1).ToLower();
                    }
                    if (lstrURL != string.Empty)
                    {
                        lstrSplittedURL = lstrURL.Split(new Char[] { '/' });
                    }

                    if (lstrSplittedURL != null && lstrSplittedURL.Length > 0)
                    {
                        // Adds one segment at a time to the prefix and classifies each growing
                        // prefix with ListViewUI.GetType. A segment whose type matches none of the
                        // cases changes nothing, and the loop continues.
                        for (Int32 i = 0; i < lstrSplittedURL.Length; i++)
                        {
                            mstrURL.Append('/' + lstrSplittedURL[i].ToLower());
                            lstrURLType = ListViewUI.GetType(lstrCurrentSiteURL, mstrURL.ToString().ToLower());

                            switch (lstrURLType)
                            {
                                case "SITE":
                                    pobjFavoriteItemSubSite.Name = lstrSplittedURL[i].ToLower();
                                    pobjFavoriteItemSubSite.URL = mstrURL.ToString().ToLower();
                                    break;
                                case "DOCLIB":
                                    pobjFavoriteItemLibrary.Name = lstrSplittedURL[i].ToLower();
                                    pobjFavoriteItemLibrary.URL = mstrURL.ToString().ToLower();
                                    // Removing the library name's length leaves the rest of the
                                    // path starting with "/", and that rest becomes the folder
                                    // string if a folder follows.
                                    lstrURL = lstrURL.Remove(0, pobjFavoriteItemLibrary.Name.Length).ToLower();
                                    break;
                                case "FOLDER":
                                    // The folder is the whole remaining path, not a single
                                    // segment, and returning here skips any deeper segments. If an
                                    // exception is thrown earlier, the ref outputs keep whatever
                                    // had already been set and the error is only logged.
                                    pstrFolder = lstrURL.TrimStart(new char[] { '/' }).ToLower();
                                    return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UserFavorites.FillFavoriteItems() " + ex.Message, LoggingLevel.Error);
            }
        }

        #endregion Private Functions
    }
}
