/*
 * A grouped version-history entry that reads its version and file path from its two labels and
 * passes them to the shared VersionHistoryWindowControl for opening, link copying, restoring or
 * deleting. Every action handler first calls GetVersionAndFilePath, so the two cached fields
 * always hold the label contents at click time. The constructor adds the Restore and Delete
 * context-menu items once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;
using ConnectorUI;
using System.Windows.Resources;

namespace ConnectorUI
{
    public partial class VersionHistoryGroupControl : UserControl
    {
        /// <summary>
        /// Used only by the link-copy handler to reach MainFrameControl.mobjSite, so it must be set
        /// before that click or it throws.
        /// </summary>
        public VersionHistoryWindowControl VersionHistoryControl { get; set; }

        /// <summary>
        /// Overwritten from the labels by GetVersionAndFilePath before each use, so the empty
        /// defaults are never passed on.
        /// </summary>
        private string lstrVersion = string.Empty;
        private string lstrVersionPath = string.Empty;
        

        /// <summary>
        /// Constructor
        /// </summary>
        public VersionHistoryGroupControl()
        {
            InitializeComponent();            

            // Runs once, after InitializeComponent, because it needs mnuVersion and the
            // SimpleMenuItem style to exist.
            CreateVersionHistoryMenu();
        }        

        /// <summary>
        /// Event handler for Open document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenDoc_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GetVersionAndFilePath();
            VersionHistoryWindowControl.VersionHistoryControl.OpenFileVersionWise(lstrVersion, lstrVersionPath);
        }

        /// <summary>
        /// Event handler for Link url to clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLinkCopy_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FileUtilities objFileUtilities = new FileUtilities();
            GetVersionAndFilePath();
            // Only the copied link gets the site-based character replacement; open, restore and
            // delete receive the raw label path.
            lstrVersionPath = objFileUtilities.ReplaceSpecialCharacterofURL(VersionHistoryControl.MainFrameControl.mobjSite, lstrVersionPath);
            VersionHistoryWindowControl.VersionHistoryControl.CopyLinkofFile(lstrVersionPath);
        }

        private void UC_VersionHistoryGroup_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Event handler for Restore version of document group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lobjMenuItemRestore_Click(object sender, RoutedEventArgs e)
        {
            GetVersionAndFilePath();
            VersionHistoryWindowControl.VersionHistoryControl.RestoreVersion(lstrVersion, lstrVersionPath);
        }

        /// <summary>
        /// Event handler for Delete version of document group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lobjMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            GetVersionAndFilePath();
            VersionHistoryWindowControl.VersionHistoryControl.DeleteVersion(lstrVersion, lstrVersionPath);
        }

        private void GetVersionAndFilePath()
        {
            // Calling ToString on Content throws if either label has no content, so both labels
            // must be filled before any action is clicked.
            lstrVersion = lblVersion.Content.ToString();
            lstrVersionPath = lblFilePath.Content.ToString();
        }

        /// <summary>
        /// To create context menu for Restore and Delete for Grouped Version History
        /// </summary>
        private void CreateVersionHistoryMenu()
        {
            try
            {
                //Create Delete Menu Item
                MenuItem lobjMenuItemDelete = new MenuItem();
                lobjMenuItemDelete.Style = (Style)this.FindResource("SimpleMenuItem");                
                lobjMenuItemDelete.Header = "Delete Version";
                lobjMenuItemDelete.DataContext = "Delete";
                lobjMenuItemDelete.Click += new RoutedEventHandler(lobjMenuItemDelete_Click);
                // Both items are inserted at index 0, so Restore, inserted second, ends up above
                // Delete and ahead of any items already in the menu.
                mnuVersion.Items.Insert(0, lobjMenuItemDelete);
                //Create Restore Menu Item
                MenuItem lobjMenuItemRestore = new MenuItem();
                lobjMenuItemRestore.Style = (Style)this.FindResource("SimpleMenuItem");                
                lobjMenuItemRestore.Header = "Restore Version";
                lobjMenuItemRestore.DataContext = "Restore";
                lobjMenuItemRestore.Click += new RoutedEventHandler(lobjMenuItemRestore_Click);
                mnuVersion.Items.Insert(0, lobjMenuItemRestore);

            }
            catch (Exception lobjException)
            {
                // The error is logged and swallowed, so a missing style leaves the menu with only
                // the items added before the failure.
                Helper.WriteToLogFile("VersionHistoryGroupControl.CreateVersionHistoryMenu()" + lobjException.Message, LoggingLevel.Error);
            }
        }       
    }
}
