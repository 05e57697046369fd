/*
 * A WPF dialog adds a favorite for the folder the main frame is showing, or edits an existing one,
 * and saves it through SiteFavorites. The three-argument constructor stores the favorite, the
 * action string and the main frame. The Loaded handler then fills the name, location and follow
 * checkboxes, either from the stored favorite or from the side panel's current folder URL. OK
 * saves the entry, copies the follow flag to the frame, raises SubmitClicked with "OK" as sender
 * and closes the window. Cancel raises SubmitClicked with "CANCEL". Both buttons invoke the
 * callback field without a null check, so a subscriber is expected before either is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Utility;
using SharePointConnector;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for AddEditFavorites.xaml
    /// </summary>
    public partial class AddEditFavorites : Window
    {
        /// <summary>
        /// Created again in the Loaded handler and in the OK handler before it is used, so no
        /// instance is carried over between the two.
        /// </summary>
        private SiteFavorites mobjSiteFavorites;
        /// <summary>
        /// Favorite passed in by the caller. Its Site, SubSite, Library, Folder and Rank are
        /// written back unchanged on both add and edit. On edit, its FavoriteName identifies the
        /// entry to replace.
        /// </summary>
        private Favorite mobjFavorite;
        /// <summary>
        /// Backing delegate for SubmitClicked. The OK and Cancel handlers call it directly, passing
        /// a string as the sender.
        /// </summary>
        private EventHandler cbFavorites;
        private string mstrBreadcrumb = string.Empty;
        /// <summary>
        /// Only the exact, case-sensitive value "EDIT" selects the edit path; any other value,
        /// including empty, is treated as add.
        /// </summary>
        private string mstrAddEditAction = string.Empty;
        private string strtxtLocation=string.Empty;
        public event EventHandler SubmitClicked
        {
            // Lock-free subscribe. The loop reads the current delegate, combines the new handler
            // into it and swaps the result in only if the field still holds what was read. If
            // another thread changed the field in between, it retries with the newer value, so
            // concurrent subscriptions are not lost.
            add { EventHandler handler = cbFavorites; EventHandler Current; do { Current = handler; EventHandler Value = (EventHandler)Delegate.Combine(Current, value); handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref cbFavorites, Value, Current); } while (handler != Current); }
            // Same compare-exchange loop for unsubscribing, using Delegate.Remove instead of
            // Combine.
            remove { EventHandler handler = cbFavorites; EventHandler Current; do { Current = handler; EventHandler Value = (EventHandler)Delegate.Remove(Current, value); handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref cbFavorites, Value, Current); } while (handler != Current); }
        }

        /// <summary>
        /// Does not call InitializeComponent, so the named controls stay unassigned. Only the
        /// three-argument constructor yields a usable window.
        /// </summary>
        public AddEditFavorites()
        {
        }
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// Only stores its inputs; the controls are filled later, in the Loaded handler, once
        /// MainFrameControl is available.
        /// </summary>
        public AddEditFavorites(Favorite pobjFavorite, string pstrAddEditAction, MainFrame pobjMainFrame)
        {
            InitializeComponent();
            mobjFavorite = pobjFavorite;
            mstrAddEditAction = pstrAddEditAction;
            MainFrameControl = pobjMainFrame;
        }

        /// <summary>
        /// Add New Favorites
        /// </summary>
        private void SetFavoriteNameText()
        {
            // Any failure is logged, and the name box keeps whatever text had been set up to that
            // point.
            try
            {
                string[] strFolderArray = MainFrameControl.SidePanelControl.FolderURL.Split(new char[] { '/' });

                txtFavoritesName.Text = mobjFavorite.Site.Name;
                for(int iCount=3;iCount<strFolderArray.Length;iCount++)
                {
                    txtFavoritesName.Text += (" > " + strFolderArray[iCount]);
                }
                // The tooltip always keeps the full trail, even when the visible text is shortened
                // below.
                txtFavoritesName.ToolTip = txtFavoritesName.Text;
                if (txtFavoritesName.Text.Length > 52)
                {
                    // Trails longer than 52 characters collapse to the site name and the last
                    // segment, e.g. "Team > ... > A".
                    txtFavoritesName.Text = mobjFavorite.Site.Name + " > ... > "  + strFolderArray[strFolderArray.Length - 1];
                }
               
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddEditFavorites.SetFavoriteNameText() " + ex.Message, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Used on the add path. It picks one of three naming rules: a breadcrumb name when the
        /// current folder differs from the site URL (compared case-insensitively), site name plus
        /// "..." plus the lowercased subsite name when a subsite URL exists, and otherwise the site
        /// name and URL. It returns the name shown, or an empty string after logging a failure.
        /// </summary>
        public string SetFavorites()
        {

            try
            {
                if (MainFrameControl.mobjSite.URL.ToLower() != MainFrameControl.SidePanelControl.FolderURL.ToLower())
                {
                    SetFavoriteNameText();
                    txtLocationName.Text = MainFrameControl.SidePanelControl.FolderURL;
                }
                else if (mobjFavorite.SubSite.URL.ToLower() != string.Empty)
                {
                    txtFavoritesName.Text = MainFrameControl.mobjSite.Name + "..." + mobjFavorite.SubSite.Name.ToLower();
                    txtLocationName.Text = MainFrameControl.SidePanelControl.FolderURL;
                }
                else
                {
                    txtFavoritesName.Text = MainFrameControl.mobjSite.Name;
                    txtLocationName.Text = MainFrameControl.mobjSite.URL;
                }
                // Selecting the suggested name lets the user overwrite it by typing.
                txtFavoritesName.SelectAll();
                // Checking this box runs chkFollowLibraryUpdates_Checked when the value changes,
                // which enables the subfolder option and leaves it unchecked.
                chkFollowLibraryUpdates.IsChecked = true;
                return txtFavoritesName.Text;
            }

            
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddEditFavorites.SetFavorites() " + ex.Message, LoggingLevel.Error);
                return string.Empty;
            }
        }

        private string GetFolderPath()
        {
            string lstrFolderPath = string.Empty;
            try
            {
                lstrFolderPath = mobjFavorite.Site.URL;
                if (mobjFavorite.SubSite.Name != string.Empty)
                {
                    lstrFolderPath = lstrFolderPath + '/' + mobjFavorite.SubSite.Name;
                }
                if (mobjFavorite.Library.Name != string.Empty)
                {
                    lstrFolderPath = lstrFolderPath + '/' + mobjFavorite.Library.Name;
                }
                if (mobjFavorite.Folder != string.Empty)
                {
                    lstrFolderPath = lstrFolderPath + '/' + mobjFavorite.Folder;
                }
                return lstrFolderPath;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddEditFavorites.GetFolderPath() " + ex.Message, LoggingLevel.Error);
                return string.Empty;

            }

        }

        /// <summary>
        /// On edit, the name and tooltip come from the passed favorite, while the follow flags come
        /// from the stored favorite looked up by that name. On add, SetFavorites supplies the
        /// defaults.
        /// </summary>
        private void AddEditFavorites_Loaded(object sender, EventArgs e)
        {
            mobjSiteFavorites = new SiteFavorites();
            Favorite objFavorite = new Favorite();
            try
            {
                if (mstrAddEditAction == "EDIT")
                {
                    Title = "Edit Favorite";
                    //Name
                    txtFavoritesName.Text = mobjFavorite.FavoriteName;
                    txtFavoritesName.ToolTip = mobjFavorite.FavoriteNameToolTip;
                    txtFavoritesName.SelectAll();

                    //To get favorite info based on name to resolve follow check box trimming issue
                    objFavorite = mobjSiteFavorites.GetFavorite(mobjFavorite.FavoriteName);

                    //Location
                    txtLocationName.Text = GetFolderPath();

                    //AdditionalOptions
                    if (objFavorite.FollowUpdates)
                        chkFollowLibraryUpdates.IsChecked = true;
                    else
                        chkFollowLibraryUpdates.IsChecked = false;

                    // Set after FollowUpdates, because checking that box can fire its Checked
                    // handler, which clears this one.
                    if (objFavorite.Recursive)
                        chkFollowSubFolders.IsChecked = true;
                    else
                        chkFollowSubFolders.IsChecked = false;



                }
                else
                {
                    //Name
                    Title = "Add Favorite";
                    SetFavorites();

                }

                if (mobjFavorite != null)
                {
                    // When GetNorvevikURL returns a non-empty value for the site URL, the location
                    // row, the copy link and the options group are hidden and collapsed to height
                    // 0.
                    string norvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(mobjFavorite.Site.URL);
                    if (norvevikURL != string.Empty)
                    {
                        lblFavoritesLocation.Visibility = Visibility.Hidden;
                        txtLocationName.Visibility = Visibility.Hidden;
                        // The window height is reduced by each element's height before that height
                        // is set to 0; in the reverse order, 0 would be subtracted.
                        Height = Height - (lblFavoritesLocation.Height);
                        lblFavoritesLocation.Height = 0;
                        txtLocationName.Height = 0;
                        CopyLink.Visibility = Visibility.Hidden;
                        Height = Height - (CopyLink.Height);
                        CopyLink.Height = 0;
                        grpboxAdditionalOptions.Visibility = Visibility.Hidden;
                        Height = Height - (grpboxAdditionalOptions.Height);
                        grpboxAdditionalOptions.Height = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddEditFavorites.AddEditFavorites_Loaded() " + ex.Message, LoggingLevel.Error);
            }

        }
       
        /// <summary>
        /// The UserFavorites call runs before the try block and before the name is validated.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            bool lblnFollowLibraryUpdates, lblnFollowSubFolders;
            UserFavorites objUserFavorite = new UserFavorites(MainFrameControl.SidePanelControl,MainFrameControl);
            objUserFavorite.ManipulateFavoriteMenuItems();
            
            try
            {

                if (txtFavoritesName.Text.Trim() != string.Empty)
                {
                    mobjSiteFavorites = new SiteFavorites();
                    
                        
                    // IsChecked is a nullable bool; comparing to true maps the indeterminate null
                    // state to false.
                    lblnFollowLibraryUpdates = chkFollowLibraryUpdates.IsChecked == true;
                   
                    lblnFollowSubFolders = chkFollowSubFolders.IsChecked == true;

                    if (mstrAddEditAction == "EDIT")
                    {
                        // The old FavoriteName identifies the entry, the textbox supplies the new
                        // name, and the location parts and rank are kept.
                        mobjSiteFavorites.Edit(mobjFavorite.FavoriteName, txtFavoritesName.Text, mobjFavorite.Site, mobjFavorite.SubSite, mobjFavorite.Library, mobjFavorite.Folder, mobjFavorite.Rank, lblnFollowSubFolders, lblnFollowLibraryUpdates, string.Empty);

                        // Once edited, this favorite's rows (matched by its tooltip) are dropped
                        // from the updates table, but only when that table exists and has rows.
                        if (MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite != null && MainFrameControl.UpdatesScreen.ldtUpdateDetailByFavorite.Rows.Count > 0)
                        {
                            MainFrameControl.UpdatesScreen.DeleteRowFromTableByFavorite(mobjFavorite.FavoriteNameToolTip);
                        }
                                               
                    }
                    else
                    {
                        List<string> lstrAddLocationList = new List<string>();
                        lstrAddLocationList.Add(txtLocationName.Text);

                        // The location is registered on the server first; the local favorite is
                        // added only when this call returns true.
                        bool isAdded = Connector.AddOrRemoveFavoriteFolderToServer(true, MainFrameControl.SidePanelControl.CurrentSite, lstrAddLocationList);

                        if (isAdded)
                        {
                            // The last argument stores the full trail from the tooltip, falling
                            // back to the visible name when no tooltip was set.
                            mobjSiteFavorites.Add(txtFavoritesName.Text, mobjFavorite.Site, mobjFavorite.SubSite, mobjFavorite.Library, mobjFavorite.Folder, mobjFavorite.Rank, lblnFollowSubFolders, lblnFollowLibraryUpdates, string.Empty, (txtFavoritesName.ToolTip ?? txtFavoritesName.Text).ToString());
                        }
                    }

                    MainFrameControl.FollowLibraryUpdate = lblnFollowLibraryUpdates;
                    // Reached on both paths, including an add the server rejected, so the caller
                    // receives "OK" either way.
                    cbFavorites("OK", new EventArgs());
                    SharePointConnector.Connector.firstTimeLaunch = true;
                    Close();

                   
                }
                else
                {
                    // A name that is empty or whitespace keeps the dialog open and returns focus
                    // to the name box.
                    ConnectorHelper.ShowMessage("Please enter the name of this favorite.", "Enter Name", "OK", "Error");
                    txtFavoritesName.Focus();
                }
                 

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AddEditFavorites.btnOk_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            cbFavorites("CANCEL", new EventArgs());
            Close();
        }

        /// <summary>
        /// Checking follow updates enables the subfolder option but resets it to unchecked, so it
        /// must be chosen again each time.
        /// </summary>
        private void chkFollowLibraryUpdates_Checked(object sender, RoutedEventArgs e)
        {
            chkFollowSubFolders.IsEnabled = true;
            chkFollowSubFolders.IsChecked = false;

        }

        /// <summary>
        /// Unchecking follow updates disables and clears the subfolder option, so in the UI it can
        /// only be on while library updates are followed.
        /// </summary>
        private void chkFollowLibraryUpdates_Unchecked(object sender, RoutedEventArgs e)
        {
            chkFollowSubFolders.IsEnabled = false;
            chkFollowSubFolders.IsChecked = false;
        }

        private void CopyLink_Click(object sender, RoutedEventArgs e)
        {
            FileUtilities fileUtilitiesObj = new FileUtilities();
            string strCopiedText = txtLocationName.Text;
            // A non-empty GetNorvevikURL result replaces the location text before copying.
            string finalString = Utility.URLLookUpDictionary.GetNorvevikURL(txtLocationName.Text);
            if (finalString != string.Empty)
            {
                strCopiedText = finalString;
            }
            // Percent-escapes are decoded, e.g. "%20" becomes a space, before the internal-name
            // replacement and the clipboard write.
            strCopiedText = Uri.UnescapeDataString(strCopiedText);
            strCopiedText = fileUtilitiesObj.ReplaceInternalNameOfURL(MainFrameControl.SidePanelControl.CurrentSite, strCopiedText);
            System.Windows.Clipboard.SetText( strCopiedText );
        }
    }
}
