/*
 * Switches the main frame to the files view when its button is clicked. If SidePanel.NetStatus()
 * returns true, it rearranges the shared MainFrame controls to show the document view and hide the
 * updates view; otherwise it shows a connection error box. Which layout it builds depends on the
 * main frame's current state, in one of three branches. Common steps then hide the update panels
 * and tell the side panel which controls to enable. The owner must set MainFrameControl before any
 * click, and any exception is logged rather than raised.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using SharePointConnector;
using System.Data;
using Utility;

namespace ConnectorUI
{
	/// <summary>
	/// Interaction logic for UC_FilesUp.xaml
	/// </summary>
	public partial class UC_FilesUp : UserControl
	{
        /// <summary>
        /// Taken from the side panel's document-library list on each click; the 'as' cast leaves it
        /// null when that DataContext is not a DataTable, and the second branch then collapses the
        /// breadcrumb row.
        /// </summary>
        private DataTable mdtDirectoryListing;
        /// <summary>
        /// Main window whose controls this control toggles; the click handler reads it without a
        /// null check, so a missing value surfaces as an exception logged by the catch block.
        /// </summary>
        public MainFrame MainFrameControl
        {
            get;
            set;
        }
  public UC_FilesUp()
  {
   InitializeComponent();
  }

  public void Button_Click(object sender, RoutedEventArgs e)
  {
   try
   {
       if (SidePanel.NetStatus())
       {
           // Resolved from the side panel's current FolderURL; whether it is empty decides below
           // whether the Views menu is hidden and which flag SetMainFrameControls receives.
           string lstrURL = Utility.URLLookUpDictionary.GetNorvevikURL(MainFrameControl.SidePanelControl.FolderURL);
           // Swap the tab buttons: files-up hides while files-down and updates-up show.
           MainFrameControl.borderDown.Visibility = Visibility.Visible;
           MainFrameControl.borderUP.Visibility = Visibility.Visible;
           MainFrameControl.btnFilesDown.Visibility = Visibility.Visible;
           MainFrameControl.btnFilesUp.Visibility = Visibility.Hidden;
           MainFrameControl.btnUpdatesDown.Visibility = Visibility.Hidden;
           MainFrameControl.btnUpdatesUp.Visibility = Visibility.Visible;
           mdtDirectoryListing = MainFrameControl.SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;
           // First branch: the list view is already showing, so the full file layout is restored,
           // including breadcrumbs.
           if (MainFrameControl.GridListView.Visibility == Visibility.Visible)
           {
               MainFrameControl.GridMenu.Visibility = Visibility.Visible;
               MainFrameControl.GridListView.Visibility = Visibility.Visible;
               MainFrameControl.mnuMainMenu.Visibility = Visibility.Visible;
               // Refresh and Prev are enabled only when the sorted listing exists and has at least
               // one row; otherwise their enabled state is left as it was.
               if (MainFrameControl.SidePanelControl.mdtSortDirectoryListing != null && 
                    MainFrameControl.SidePanelControl.mdtSortDirectoryListing.Rows.Count>0)
               {
                   MainFrameControl.btnRefresh.IsEnabled = true;
                   if (!MainFrameControl.btnPrev.IsEnabled)
                   {
                       MainFrameControl.btnPrev.IsEnabled = true;
                   }
               }
               MainFrameControl.UpdateTabStackPanel.Visibility = Visibility.Collapsed;
               MainFrameControl.mnuUpdateFavorites.Visibility = Visibility.Collapsed;
               MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Collapsed;
               MainFrameControl.lblUpdateFavoriteName.Visibility = Visibility.Collapsed;
               MainFrameControl.ucUpdateSearch.Visibility = Visibility.Collapsed;
               MainFrameControl.cmbSiteName.Visibility = Visibility.Visible;
               MainFrameControl.mnuNew.Visibility = Visibility.Visible;
               MainFrameControl.mnuUpload.Visibility = Visibility.Visible;
               MainFrameControl.mnuFav.Visibility = Visibility.Visible;
               // A non-empty lookup result hides the Views menu; an empty one shows it.
               if (lstrURL != string.Empty)
               {
                   MainFrameControl.mnuViews.Visibility = Visibility.Hidden;
               }
               else
               {
                   MainFrameControl.mnuViews.Visibility = Visibility.Visible;
               }
               MainFrameControl.FileViewControl.Visibility = Visibility.Visible;
               MainFrameControl.btnNewUpdatesAlert.Visibility = Visibility.Hidden;
               MainFrameControl.GridProgressBar.Visibility = Visibility.Visible;
               MainFrameControl.GridVersionHistory.Visibility = Visibility.Visible;
               // The search row is fixed at 30 pixels and the version-history row drops to zero
               // height, with MinHeight 0 so it can actually shrink.
               MainFrameControl.R_Search.Height = new GridLength(30, GridUnitType.Pixel);
               MainFrameControl.GridProgressBar.Visibility = Visibility.Hidden;
               MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
               MainFrameControl.R_VersionHistory.MinHeight = 0;
               MainFrameControl.GridblockNoUpdates.Visibility = Visibility.Hidden;
               MainFrameControl.UpdatesScreen.MenuHeader = "All Updates";
               // Breadcrumb layout by item count: 0 collapses the row; a hidden breadcrumb area
               // gets the stack layout with the row height unchanged; otherwise more than 2 items
               // use the stack layout and 1 or 2 the wrap layout, both on a 35-pixel row. For
               // example, lintItemCount 3 with a visible area gives StackPanelBreadcrumb and a
               // 35-pixel row.
               if (MainFrameControl.lintItemCount == 0)
               {
                   MainFrameControl.BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
               }
               else if (MainFrameControl.BreadCrumbs_Area.Visibility == Visibility.Hidden)
               {
                   MainFrameControl.StackPanelBreadcrumb();
               }
               else
               {
                   if (MainFrameControl.lintItemCount > 2)
                   {
                       MainFrameControl.StackPanelBreadcrumb();
                   }
                   else
                   {
                       MainFrameControl.WrapPanelBreadcrumb();
                   }
                   MainFrameControl.BreadCrumbRowDef.Height = new GridLength(35, GridUnitType.Pixel);
                   MainFrameControl.BreadCrumbRowDef.MinHeight = 35;
               }
               MainFrameControl.WelcomeMsg.Visibility = Visibility.Hidden;
               MainFrameControl.Infoscreen.Visibility = Visibility.Hidden;
           }
           else if (MainFrameControl.cmbSiteName.Visibility == Visibility.Hidden && MainFrameControl.mobjSite != null)
           {
               MainFrameControl.UpdateTabStackPanel.Visibility = Visibility.Collapsed;
               MainFrameControl.btnRefresh.IsEnabled = true;
               MainFrameControl.GridMenu.Visibility = Visibility.Visible;
               MainFrameControl.GridListView.Visibility = Visibility.Visible;
               MainFrameControl.mnuMainMenu.Visibility = Visibility.Visible;
               MainFrameControl.mnuUpdateFavorites.Visibility = Visibility.Collapsed;
               MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Collapsed;
               MainFrameControl.lblUpdateFavoriteName.Visibility = Visibility.Collapsed;
               MainFrameControl.ucUpdateSearch.Visibility = Visibility.Collapsed;
               MainFrameControl.cmbSiteName.Visibility = Visibility.Visible;
               MainFrameControl.mnuNew.Visibility = Visibility.Visible;
               MainFrameControl.mnuUpload.Visibility = Visibility.Visible;
               MainFrameControl.mnuFav.Visibility = Visibility.Visible;
               if (lstrURL != string.Empty)
               {
                   MainFrameControl.mnuViews.Visibility = Visibility.Hidden;
               }
               else
               {
                   MainFrameControl.mnuViews.Visibility = Visibility.Visible;
               }
               MainFrameControl.FileViewControl.Visibility = Visibility.Visible;
               MainFrameControl.btnNewUpdatesAlert.Visibility = Visibility.Hidden;
               MainFrameControl.GridProgressBar.Visibility = Visibility.Visible;
               MainFrameControl.GridVersionHistory.Visibility = Visibility.Visible;
               MainFrameControl.R_Search.Height = new GridLength(30, GridUnitType.Pixel);
               MainFrameControl.GridProgressBar.Visibility = Visibility.Hidden;
               MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
               MainFrameControl.R_VersionHistory.MinHeight = 0;
               // The breadcrumb row collapses when there is no directory listing; otherwise its
               // height is left unchanged.
               if (MainFrameControl.mobjSite == null || mdtDirectoryListing == null)
               {
                   MainFrameControl.BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
                   MainFrameControl.BreadCrumbRowDef.MinHeight = 0;
               }
               MainFrameControl.WelcomeMsg.Visibility = Visibility.Hidden;
               MainFrameControl.Infoscreen.Visibility = Visibility.Hidden;
               // TrimStart(null) strips the leading whitespace, so the tooltip reads "Add
               // Account".
               MainFrameControl.cmbSiteName.ToolTip = "         Add Account".TrimStart(null);
           }
           else
           {
               // Third branch: the list and menu grids are hidden and the welcome and info screens
               // shown; file menus appear only when a site object exists.
               MainFrameControl.UpdateTabStackPanel.Visibility = Visibility.Collapsed;
               MainFrameControl.mnuUpdateFavorites.Visibility = Visibility.Collapsed;
               MainFrameControl.btnRefreshUpdates.Visibility = Visibility.Collapsed;
               MainFrameControl.lblUpdateFavoriteName.Visibility = Visibility.Collapsed;
               MainFrameControl.ucUpdateSearch.Visibility = Visibility.Collapsed;
               MainFrameControl.cmbSiteName.Visibility = Visibility.Visible;
               MainFrameControl.btnRefresh.IsEnabled = true;
               if (MainFrameControl.mobjSite != null)
               {
                   MainFrameControl.FileViewControl.Visibility = Visibility.Visible;
                   MainFrameControl.mnuNew.Visibility = Visibility.Visible;
                   MainFrameControl.mnuUpload.Visibility = Visibility.Visible;
                   MainFrameControl.mnuFav.Visibility = Visibility.Visible;
                   if (lstrURL != string.Empty)
                   {
                       MainFrameControl.mnuViews.Visibility = Visibility.Hidden;
                   }
                   else
                   {
                       MainFrameControl.mnuViews.Visibility = Visibility.Visible;
                   }
                   MainFrameControl.btnNewUpdatesAlert.Visibility = Visibility.Hidden;
               }
               MainFrameControl.GridMenu.Visibility = Visibility.Hidden;
               MainFrameControl.GridListView.Visibility = Visibility.Hidden;
               MainFrameControl.ListSplitter.Visibility = Visibility.Hidden;
               MainFrameControl.R_Search.Height = new GridLength(30, GridUnitType.Pixel);
               MainFrameControl.GridProgressBar.Visibility = Visibility.Hidden;
               MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
               MainFrameControl.R_VersionHistory.MinHeight = 0;
               MainFrameControl.BreadCrumbRowDef.Height = new GridLength(0, GridUnitType.Pixel);
               MainFrameControl.BreadCrumbRowDef.MinHeight = 0;
               MainFrameControl.WelcomeMsg.Visibility = Visibility.Visible;
               MainFrameControl.Infoscreen.Visibility = Visibility.Visible;
           }
           // Applied after every branch, so the updates screen and its panels stay hidden while
           // the files view is active.
           MainFrameControl.UpdateTabStackPanel.Visibility = Visibility.Collapsed;
           MainFrameControl.UpdatesScreen.Visibility = Visibility.Hidden;
           MainFrameControl.btnNewUpdatesAlert.Visibility = Visibility.Hidden;
           MainFrameControl.GridblockNoUpdates.Visibility = Visibility.Hidden;
           // The side panel gets true only when the lookup URL is empty and the current selection
           // is not a directory; otherwise it gets false.
           if (lstrURL != string.Empty)
           {
               MainFrameControl.SidePanelControl.SetMainFrameControls(false);
           }
           else if (!MainFrameControl.SidePanelControl.mblnIsDirectory)
           {
               MainFrameControl.SidePanelControl.SetMainFrameControls(true);
           }
           else
           {
               MainFrameControl.SidePanelControl.SetMainFrameControls(false);
           }
       }
   
       else
       {
           // Shown when NetStatus returns false; the layout is not touched in that case.
           System.Windows.MessageBox.Show("Unable to connect to the site. \n a. Site URL/credentials may be wrong. \n b. The network connection may be down \n c. The site may be down "
    , "Server Connection Error", MessageBoxButton.OK, MessageBoxImage.Error);
    
       } 
  
   }
   catch (Exception ex)
   {
    // Exceptions are logged at ERROR level and swallowed, so a failure midway leaves the controls
    // set so far as they are; the prefix is joined to the message with no separator.
    Helper.WriteToLogFile("FileUp.xaml" + ex.Message, LoggingLevel.ERROR );
   }
  }
  

 }
}
