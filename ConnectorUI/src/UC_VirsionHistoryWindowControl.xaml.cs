/*
 * Shows a file's version history and a properties pane in one tabbed control inside MainFrame.
 * SetversionHistoryDetails takes a DataTable of versions and a file path, fills the file-name
 * label, and passes the table to one of two builders that turn each row into a
 * VersionHistoryGroupControl item in lstVersionHistory. The version actions (open, copy link,
 * restore, delete) go through FileUtilities, VersionHistory and the clipboard, and restore and
 * delete reload the list through GetVersionHistory. The properties tab forwards menu, update and
 * check-in/out actions to ucProperties and the side panel. MainFrameControl must be set before
 * most of these run, since they read it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Data;
using Utility;
using System.Windows.Threading;

namespace ConnectorUI
{
    public partial class VersionHistoryWindowControl : UserControl
    {
        /// <summary>
        /// Static reference to the most recently loaded instance, set by
        /// VersionHistoryWindow_Loaded; it stays null until a control has loaded.
        /// </summary>
        public static VersionHistoryWindowControl VersionHistoryControl = null;
        /// <summary>
        /// Host frame whose grid row, side panel, site and window references are used by most
        /// methods here; it must be assigned before they run.
        /// </summary>
        public MainFrame MainFrameControl { get; set; }
        public VersionHistoryWindowControl()
        {
            
            InitializeComponent();
            
        }

        /// <summary>
        /// This sets all version history details
        /// </summary>
        /// <param name="pdtVersionHistoryDetails">version history details</param>
        /// <param name="pstrFileName">file path</param>
        public void SetversionHistoryDetails(DataTable pdtVersionHistoryDetails, string pstrFileName)
        {
            // A null table clears the label and list and shows a not-available message instead;
            // otherwise the name label is filled and the rows are handed to one of the two table
            // builders.
            String strFileName = string.Empty;
            // Looked up from the full path; only whether the result is empty is used below.
            string strNorvevikURL = Utility.URLLookUpDictionary.GetNorvevikURL(pstrFileName);

            try
            {
                if (pdtVersionHistoryDetails != null)
                {
                    VersionHistoryFileName.Visibility = System.Windows.Visibility.Visible;
                    MainFrameControl.GridVersionHistory.Visibility = System.Windows.Visibility.Visible;
                    // Keeps the text after the last '/', so ".../Shared/a.docx" gives "a.docx"; a
                    // path without '/' is used whole, since LastIndexOf returns -1 and the cut
                    // starts at 0.
                    strFileName = pstrFileName.Substring(pstrFileName.LastIndexOf("/") + 1);
                    string FileNameToDisplay=strFileName;
                    string FileNameToTooltip=strFileName;
                    // Names over 50 characters are shortened to the first 26 characters of the
                    // stem, "...", the last 2 characters of the stem and the extension, and the
                    // full name goes into the tooltip. For example a 60-character
                    // "report...x.docx" becomes 26 + 3 + 2 + 5 = 36 characters. A name without a
                    // '.' has an empty extension.
                    if (FileNameToDisplay.Length > 50)
                    {
                        int lintDotIndex = FileNameToDisplay.LastIndexOf(".");
                        if (lintDotIndex < 0)
                        {
                            lintDotIndex = FileNameToDisplay.Length;
                        }
                        string strExtension = FileNameToDisplay.Substring(lintDotIndex);
                        string strFileNameWithoutExtension = FileNameToDisplay.Substring(0, lintDotIndex);
                        FileNameToDisplay = strFileNameWithoutExtension.Substring(0, 26) + "..." + strFileNameWithoutExtension.Substring(strFileNameWithoutExtension.Length - 2, 2) + strExtension;
                        // The tooltip is set only on this shortened branch; a name of 50
                        // characters or fewer changes only the label content.
                        MainFrameControl.VersionHistoryWindow.VersionHistoryFileName.lblFileName.ToolTip = FileNameToTooltip;
                    }
                    MainFrameControl.VersionHistoryWindow.VersionHistoryFileName.lblFileName.Content = " " + FileNameToDisplay;
                    // An empty lookup result routes the table to the SharePoint layout, and any
                    // other value routes it to the Norvevik layout. The two differ in row order and
                    // in how empty comments are shown.
                    if (strNorvevikURL == string.Empty)
                    {
                        setSharePointFileVersionHistoryTable(pdtVersionHistoryDetails);
                    }
                    else
                    {
                        setNorvevikFileVersionHistoryTable(pdtVersionHistoryDetails);
                    }
                }
                else
                {
                    // With no table, the list is emptied and hidden and the message label takes
                    // its place, with the file-name bar collapsed so it takes no space.
                    MainFrameControl.VersionHistoryWindow.VersionHistoryFileName.lblFileName.Content = null;
                    lstVersionHistory.Items.Clear();
                    lstVersionHistory.Visibility = System.Windows.Visibility.Hidden;
                    lblVersionHistory.Visibility = System.Windows.Visibility.Visible;
                    VersionHistoryFileName.Visibility = System.Windows.Visibility.Collapsed;
                    lblVersionHistory.Text = "Version history is not available for selected file.";
                    lblVersionHistory.Margin = new Thickness(5, -15, 0, 0);
                }
            }
            catch (Exception Exp)
            {
                // Any exception in the display steps is logged and not rethrown, so the view keeps
                // whatever was set before the failure.
                Helper.WriteToLogFile("UC_VersionHistoryWindowControl.SetVersionHistoryDetails_" + Exp.Message, LoggingLevel.ERROR);
            }
        }


        /// <summary>
        /// This Method Sets Version History Details for norvevikFile
        /// </summary>
        /// <param name="pdtVersionHistoryDetails"></param>
        public void setNorvevikFileVersionHistoryTable(DataTable pdtVersionHistoryDetails)
        {
            // Builds the list in table order: '@'-marked versions are cleaned, the table is
            // rebuilt through its default view, then rows become items top to bottom with the
            // first item selected.
            string strVirsion = string.Empty;
            string strUserName = string.Empty;

            //Sets the version history for file
            lstVersionHistory.Items.Clear();
            lstVersionHistory.Visibility = System.Windows.Visibility.Visible;
            lblVersionHistory.Visibility = System.Windows.Visibility.Hidden;
            if (pdtVersionHistoryDetails != null)
            {
                if (pdtVersionHistoryDetails.Rows.Count > 0)
                {
                    for (int i = 0; i < pdtVersionHistoryDetails.Rows.Count; i++)
                    {
                        strVirsion = pdtVersionHistoryDetails.Rows[i]["version"].ToString();
                        // When the version text contains '@', the first character is dropped and
                        // written back into the caller's row, so "@2.0" becomes "2.0".
                        int index = strVirsion.IndexOf("@");
                        if (index != -1)
                        {
                            strVirsion = strVirsion.Remove(0, 1);
                            pdtVersionHistoryDetails.Rows[i]["version"] = strVirsion;
                        }
                    }
                    // ToTable copies the default view into a new table, applying any sort or row
                    // filter set on that view; the caller's table keeps its order.
                    pdtVersionHistoryDetails = pdtVersionHistoryDetails.DefaultView.ToTable();
                }

                DateTime date2 = System.DateTime.Now;
                TimeZone localTimeZone = TimeZone.CurrentTimeZone;
                DateTime localTime2 = localTimeZone.ToLocalTime(date2);


                // Rows are added in table order, so row 0 is the top item.
                for (int ir = 0; ir < pdtVersionHistoryDetails.Rows.Count; ir++)
                {
                    VersionHistoryGroupControl objVersionHistoryGroupControl = new VersionHistoryGroupControl();
                    FlowDocument flowDoc = new FlowDocument();
                    objVersionHistoryGroupControl.lblFilePath.Content = pdtVersionHistoryDetails.Rows[ir]["url"].ToString();
                    strUserName = pdtVersionHistoryDetails.Rows[ir]["createdByName"].ToString();
                    // Keeps only the text after the last backslash, so a "domain\name" value shows
                    // as "name"; without a backslash the whole value is kept.
                    strUserName = strUserName.Substring(strUserName.LastIndexOf("\\") + 1);
                    // Names over 32 characters become the first 29 plus "...", exactly 32, with
                    // the full name in the tooltip; a 40-character name shows as 29 + 3
                    // characters.
                    if (strUserName.Length > 32)
                    {
                        objVersionHistoryGroupControl.lblUserName.ToolTip = strUserName;
                        strUserName = strUserName.Substring(0, 29) + "...";
                    }
                    objVersionHistoryGroupControl.lblUserName.Content = strUserName;
                    objVersionHistoryGroupControl.lblVersion.Content = pdtVersionHistoryDetails.Rows[ir]["version"].ToString();
                    flowDoc.Blocks.Add(new Paragraph(new Run(pdtVersionHistoryDetails.Rows[ir]["comments"].ToString())));
                    objVersionHistoryGroupControl.txtComments.Text = pdtVersionHistoryDetails.Rows[ir]["comments"].ToString();
                    // Only this layout replaces an empty comment with an italic placeholder; the
                    // SharePoint layout leaves it blank.
                    if (objVersionHistoryGroupControl.txtComments.Text == string.Empty)
                    {
                        objVersionHistoryGroupControl.txtComments.Text = "No comments on this version.";
                        objVersionHistoryGroupControl.txtComments.FontStyle = FontStyles.Italic;
                    }

                    // The raw creation time is parsed with the current culture and converted to
                    // local time before formatting.
                    date2 = System.Convert.ToDateTime(pdtVersionHistoryDetails.Rows[ir]["createdRaw"].ToString());
                    localTime2 = localTimeZone.ToLocalTime(date2);
                    // In a custom format "/" is the culture's date separator, so cultures that use
                    // "-" would print dashes and the Replace forces slashes; the result has month
                    // and day without leading zeros, a two-digit year and a 12-hour time with
                    // AM/PM.
                    string strDate2 = localTime2.ToString("M/d/yy h:mm tt");
                    objVersionHistoryGroupControl.lblDateTime.Content = strDate2.Replace("-", "/");

                    lstVersionHistory.Items.Add(objVersionHistoryGroupControl);

                    // Index Count - 1 is the last item added, at the bottom of this list; its menu
                    // is disabled and its arrow dimmed to 0.3 opacity.
                    if (ir == pdtVersionHistoryDetails.Rows.Count - 1)
                    {
                        objVersionHistoryGroupControl.mnuMainMenu.IsEnabled = false;
                        objVersionHistoryGroupControl.imgArrow.Opacity = 0.3;
                    }
                    // Each item keeps a reference to this window control.
                    objVersionHistoryGroupControl.VersionHistoryControl = this;
                }
                // Selecting index 0 highlights the top item; with zero rows nothing is selected.
                if (lstVersionHistory.Items.Count > 0)
                {
                    lstVersionHistory.SelectedIndex = 0;
                }
            }
        }
     
        /// <summary>
        /// This method displays sharepointfile with version history
        /// </summary>
        /// <param name="pdtVersionHistoryDetails"></param>
        public void setSharePointFileVersionHistoryTable(DataTable pdtVersionHistoryDetails)
        {
            //Sets the version history for file
            string strVirsion = string.Empty;
            // Same item layout as the Norvevik builder, but rows are first sorted by version
            // number into a new table and then added from the last row back, so the highest
            // version is at the top.
            string strUserName = string.Empty;
            lstVersionHistory.Items.Clear();
            lstVersionHistory.Visibility = System.Windows.Visibility.Visible;
            lblVersionHistory.Visibility = System.Windows.Visibility.Hidden;
            if (pdtVersionHistoryDetails != null)
            {

                if (pdtVersionHistoryDetails.Rows.Count > 0)
                {
                    for (int i = 0; i < pdtVersionHistoryDetails.Rows.Count; i++)
                    {
                        strVirsion = pdtVersionHistoryDetails.Rows[i]["version"].ToString();
                        // Same '@' rule as the Norvevik builder: the first character is dropped
                        // and the caller's row is updated.
                        int index = strVirsion.IndexOf("@");
                        if (index != -1)
                        {
                            strVirsion = strVirsion.Remove(0, 1);
                            pdtVersionHistoryDetails.Rows[i]["version"] = strVirsion;
                        }
                    }
                    // The sort compares each dot-separated part of the version numerically, so
                    // "9.0" sorts before "10.0".
                    List<DataRow> lstSortedRows = new List<DataRow>();
                    // Rows are taken through the default view, so any row filter on it applies,
                    // and are then sorted ascending with CompareVersionText.
                    foreach (DataRowView drvRow in pdtVersionHistoryDetails.DefaultView)
                    {
                        lstSortedRows.Add(drvRow.Row);
                    }
                    lstSortedRows.Sort(delegate(DataRow x, DataRow y) { return CompareVersionText(x["version"].ToString(), y["version"].ToString()); });
                    // Clone copies only the schema; ImportRow then copies each sorted row into it,
                    // so the caller's table is not reordered.
                    DataTable dtSortedVersions = pdtVersionHistoryDetails.Clone();
                    foreach (DataRow drRow in lstSortedRows)
                    {
                        dtSortedVersions.ImportRow(drRow);
                    }
                    pdtVersionHistoryDetails = dtSortedVersions;
                }

                DateTime date2 = System.DateTime.Now;
                TimeZone localTimeZone = TimeZone.CurrentTimeZone;
                DateTime localTime2 = localTimeZone.ToLocalTime(date2);

                
                // Walking from the highest index down puts the highest version first: sorted 1.0,
                // 2.0, 10.0 are added as 10.0, 2.0, 1.0.
                for (int ir = (pdtVersionHistoryDetails.Rows.Count - 1); ir >= 0; ir--)
                {
                    VersionHistoryGroupControl objVersionHistoryGroupControl = new VersionHistoryGroupControl();
                    FlowDocument flowDoc = new FlowDocument();
                    objVersionHistoryGroupControl.lblFilePath.Content = pdtVersionHistoryDetails.Rows[ir]["url"].ToString();
                    strUserName = pdtVersionHistoryDetails.Rows[ir]["createdByName"].ToString();
                    // Name trimming matches the Norvevik builder: text after the last backslash,
                    // cut to 29 characters plus "..." when over 32.
                    strUserName = strUserName.Substring(strUserName.LastIndexOf("\\") + 1);
                    if (strUserName.Length > 32)
                    {
                        objVersionHistoryGroupControl.lblUserName.ToolTip = strUserName;
                        strUserName = strUserName.Substring(0, 29) + "...";
                    }
                    objVersionHistoryGroupControl.lblUserName.Content = strUserName;
                    objVersionHistoryGroupControl.lblVersion.Content = pdtVersionHistoryDetails.Rows[ir]["version"].ToString();
                    flowDoc.Blocks.Add(new Paragraph(new Run(pdtVersionHistoryDetails.Rows[ir]["comments"].ToString())));
                    // Empty comments stay empty here, with no placeholder text.
                    objVersionHistoryGroupControl.txtComments.Text = pdtVersionHistoryDetails.Rows[ir]["comments"].ToString();
                    

                    // Date parsing, local conversion and slash formatting are the same as in the
                    // Norvevik builder.
                    date2 = System.Convert.ToDateTime(pdtVersionHistoryDetails.Rows[ir]["createdRaw"].ToString());
                    localTime2 = localTimeZone.ToLocalTime(date2);
                    string strDate2 = localTime2.ToString("M/d/yy h:mm tt");
                    objVersionHistoryGroupControl.lblDateTime.Content = strDate2.Replace("-", "/");

                    lstVersionHistory.Items.Add(objVersionHistoryGroupControl);

                    // Because the loop runs backwards, this condition matches the first row added,
                    // which is the top of the list, not the last row shown as in the Norvevik path.
                    if (ir == pdtVersionHistoryDetails.Rows.Count - 1)
                    {
                        objVersionHistoryGroupControl.mnuMainMenu.IsEnabled = false;
                        objVersionHistoryGroupControl.imgArrow.Opacity = 0.3;
                    }
                    objVersionHistoryGroupControl.VersionHistoryControl = this;
                }
                // The first item, the highest version, is selected when any rows were added.
                if (lstVersionHistory.Items.Count > 0)
                {
                    lstVersionHistory.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Compares dot-separated parts as integers from the left, with missing or unparsable parts
        /// counting as 0, so "2.5" sorts before "2.10" because 5 &lt; 10; when all parts match
        /// numerically, such as "1" and "1.0", ordinal comparison decides, so "1" comes first and
        /// two different strings never compare equal.
        /// </summary>
        private static int CompareVersionText(string pstrFirst, string pstrSecond)
        {
            string[] arrFirst = pstrFirst.Split('.');
            string[] arrSecond = pstrSecond.Split('.');
            for (int i = 0; i < Math.Max(arrFirst.Length, arrSecond.Length); i++)
            {
                int intFirst = 0;
                int intSecond = 0;
                // TryParse leaves 0 in the out value on failure, so text such as "a" counts as 0.
                if (i < arrFirst.Length) int.TryParse(arrFirst[i], out intFirst);
                if (i < arrSecond.Length) int.TryParse(arrSecond[i], out intSecond);
                if (intFirst != intSecond) return intFirst.CompareTo(intSecond);
            }
            return string.CompareOrdinal(pstrFirst, pstrSecond);
        }

        /// <summary>
        /// To close Version History window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Close_VersionHistory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
                // Only hides this control; unlike the close handler further down, the grid row
                // height in MainFrame is left as it is.
                this.Visibility = Visibility.Hidden;             
                
        }

        /// <summary>
        /// This copies link of the file
        /// </summary>
        /// <param name="pstrVersionPath"></param>
        public void CopyLinkofFile(string pstrVersionPath)
        {
            // A null path or any clipboard failure throws from SetText; the exception is logged
            // and not rethrown.
            try
            {
                System.Windows.Clipboard.SetText(pstrVersionPath);
 
            }
            catch (Exception Exp)
            {
                Utility.Helper.WriteToLogFile("UC_VersionHistoryWindowControl.CopyLinkOfFile_" + Exp.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// This opens version of the file
        /// </summary>
        /// <param name="pstrVersion"></param>
        /// <param name="pstrVersionPath"></param>
        public void OpenFileVersionWise(string pstrVersion, string pstrVersionPath)
        {
            string strVersion = string.Empty;
            string downloadpath = string.Empty;
            try
            {
                FileUtilities objFileutility;
                string strSelectedFolderPath = string.Empty;
                ListView lvSharePointSiteDocLibs = MainFrameControl.SidePanelControl.lstSharePointSiteDocLib;
                // The download file name is the text after the last '/' of the version path,
                // placed in the temp folder, so ".../Docs/plan.docx" becomes "<temp>\plan.docx".
                strVersion = pstrVersionPath;
                downloadpath = strVersion.Substring(strVersion.LastIndexOf("/") +1);

                // Download to the temp folder
                 string strAppCommondataFolderPath = Utility.Helper.GetTempPath();
                 downloadpath = strAppCommondataFolderPath + "\\" + downloadpath;

                // FileUtilities is built with an empty folder path and the current site, then
                // asked to open the version in "VERSIONHISTORY" mode before the same path is
                // downloaded to the temp file.
                objFileutility = new FileUtilities(MainFrameControl, MainFrameControl.SidePanelControl, lvSharePointSiteDocLibs, MainFrameControl.mobjSite, strSelectedFolderPath);
                objFileutility.OpenFile(pstrVersionPath, MainFrameControl.mobjSite,"VERSIONHISTORY");
                objFileutility.DownloadFile(strVersion, downloadpath);
                
            }
            catch (Exception Exp)
            {
                // Failures in building the path, opening or downloading are logged only; the user
                // sees no message.
                Helper.WriteToLogFile("UC_VersionHistoryWindowControl.OpenFileVersionWise_" + Exp.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// This method restore version of file
        /// </summary>
        /// <param name="pstrVersion"></param>
        /// <param name="pstrVersionPath"></param>
        public void RestoreVersion(string pstrVersion, string pstrVersionPath)
        {
            string strSelectedFolderPath = string.Empty;
            try
            {
                ListView lvSharePointSiteDocLibs = MainFrameControl.SidePanelControl.lstSharePointSiteDocLib;
                VersionHistory objVersionHistory = new VersionHistory(lvSharePointSiteDocLibs, MainFrameControl.mobjSite, strSelectedFolderPath);
                // After the restore, GetVersionHistory is called with this window and empty
                // strings to reload the window's list.
                objVersionHistory.RestoreVersion(pstrVersionPath, pstrVersion);
                objVersionHistory.GetVersionHistory(MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
            }
            catch (Exception Exp)
            {
                // Any exception, whatever its cause, is logged and shown to the user as the same
                // permissions message.
                Helper.WriteToLogFile("UC_VersionHistoryWindowControl.RestoreVersion_" + Exp.Message, LoggingLevel.ERROR);
                ConnectorHelper.ShowMessage("This operation can not be performed.\nPlease contact administrator regarding user permissions.", "User Permissions", "OK", "Error");
            }
        }


        //remembers this instance once it is loaded
        private void VersionHistoryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A later-loaded instance overwrites the static field.
            VersionHistoryControl = this;
        }

        /// <summary>
        /// This method deletes version of the file
        /// </summary>
        /// <param name="pstrVersion"></param>
        /// <param name="pstrVersionPath"></param>
        public void DeleteVersion(string pstrVersion, string pstrVersionPath)
        {
            string strSelectedFolderPath = string.Empty;
            
            try
            {
                ListView lvSharePointSiteDocLibs = MainFrameControl.SidePanelControl.lstSharePointSiteDocLib;
                VersionHistory objVersionHistory = new VersionHistory(lvSharePointSiteDocLibs, MainFrameControl.mobjSite, strSelectedFolderPath);
                // Same sequence as RestoreVersion: delete through VersionHistory, then reload the
                // list with GetVersionHistory.
                objVersionHistory.DeleteVersion(pstrVersionPath, pstrVersion);
                objVersionHistory.GetVersionHistory(MainFrameControl.VersionHistoryWindow, string.Empty, string.Empty);
            }
            catch (Exception Exp)
            {
                // As in RestoreVersion, every failure is reported as a permissions problem after
                // logging.
                Helper.WriteToLogFile("UC_VersionHistoryWindowControl.DeleteVersion_" + Exp.Message, LoggingLevel.ERROR);
                ConnectorHelper.ShowMessage("This operation can not be performed.\nPlease contact administrator regarding user permissions.", "User Permissions", "OK", "Error");
            }
        }

        /// <summary>
        /// This method shows the update button only on the properties tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast requires the selected item to be a TabItem; tabs other than TabVersion and
            // TabProperty leave the button as it is.
            if (((TabItem)TabControl.SelectedItem).Name.Equals("TabVersion"))
            {
                // The null check covers the event firing while the XAML is still loading, before
                // the button field is assigned.
                if (btnUpdateProperties != null)
                {
                    //do not display update button on the version pane tab.
                    btnUpdateProperties.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (((TabItem)TabControl.SelectedItem).Name.Equals("TabProperty"))
            {
                if (btnUpdateProperties != null)
                {
                    btnUpdateProperties.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void Close_VersionHistory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With the property tab already hidden, closing the version tab collapses the whole
            // MainFrame row to zero height; otherwise only this tab is hidden, given zero width,
            // and selection moves to index 1.
            if (TabProperty.Visibility == System.Windows.Visibility.Hidden)
            {
                MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
                MainFrameControl.R_VersionHistory.MinHeight = 0;
            }
            else
            {
                TabVersion.Width = 0;
                TabVersion.Visibility = Visibility.Hidden;
                TabControl.SelectedIndex = 1;
            }
        }

        private void btnUpdateProperties_Click(object sender, RoutedEventArgs e)
        {
            // The side panel flag is set first, so it is already true while UpdateProperties runs.
            MainFrameControl.SidePanelControl.mblnApplyBtn = true;
            ucProperties.UpdateProperties();
        }

        private void mnShowAllProperty_Click(object sender, RoutedEventArgs e)
        {
            // Each menu handler stores the view type, restyles the menu and repopulates from the
            // file URL, type and index ucProperties already holds; the text must match a
            // SetMenuStyle case exactly.
            ucProperties.TypeOfProperty = "Show All Properties";
            SetMenuStyle("Show All Properties");
            ucProperties.PopulateProperties(ucProperties.mstrSelectedFileURL, ucProperties.mstrFileType, ucProperties.mintSelectedIndex, false);
        }

        private void mnShowEditableProperty_Click(object sender, RoutedEventArgs e)
        {
            ucProperties.TypeOfProperty = "Show Editable Properties";
            SetMenuStyle("Show Editable Properties");
            ucProperties.PopulateProperties(ucProperties.mstrSelectedFileURL, ucProperties.mstrFileType, ucProperties.mintSelectedIndex, false);

        }

        private void mnShowReqProperty_Click(object sender, RoutedEventArgs e)
        {
            ucProperties.TypeOfProperty = "Show Required Properties";
            SetMenuStyle("Show Required Properties");
            ucProperties.PopulateProperties(ucProperties.mstrSelectedFileURL, ucProperties.mstrFileType, ucProperties.mintSelectedIndex, false);
            
        }

        private void imgCheckOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainFrameControl.SidePanelControl.mblnApplyBtn = true;
            // Runs the side panel's check-out menu handler with null sender and args, then swaps
            // the icons so only check-in is visible.
            MainFrameControl.SidePanelControl.moContextMenu.lmiCheckOutFileMenu_Click(null, null);
            imgCheckOut.Visibility = System.Windows.Visibility.Hidden;
            imgCheckIn.Visibility = System.Windows.Visibility.Visible;
        }

        private void imgCheckIn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainFrameControl.SidePanelControl.mblnApplyBtn = true;
            // Mirror of check-out: runs the check-in menu handler, then shows the check-out icon
            // again.
            MainFrameControl.SidePanelControl.moContextMenu.lmiCheckInFileMenu_Click(null, null);
            imgCheckOut.Visibility = System.Windows.Visibility.Visible;
            imgCheckIn.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Close_Property_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same two cases as closing the version tab; both branches clear mblnFromCheckIn, and
            // the case where the version tab is still open selects index 0.
            if (TabVersion.Visibility == System.Windows.Visibility.Hidden)
            {
                MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
                MainFrameControl.R_VersionHistory.MinHeight = 0;
                ucProperties.mblnFromCheckIn = false;
            }
            else
            {
                TabProperty.Width = 0;
                TabProperty.Visibility = Visibility.Hidden;
                TabControl.SelectedIndex = 0;
                ucProperties.mblnFromCheckIn = false;
            }
        }

        public void SetMenuStyle(string pstrType)
        {
            // For each of the three texts, one item gets the SubMenuItemSelectedView style and the
            // other two get SubMenuItem; text that matches no case after Trim leaves all styles
            // unchanged, and FindResource throws if a style key is missing.
            switch (pstrType.Trim())
            {
                case "Show All Properties":
                    mnShowAllProperty.Style = (Style)this.FindResource("SubMenuItemSelectedView");
                    mnShowEditableProperty.Style = (Style)this.FindResource("SubMenuItem");
                    mnShowReqProperty.Style = (Style)this.FindResource("SubMenuItem");
                    break;
                case "Show Editable Properties":
                    mnShowAllProperty.Style = (Style)this.FindResource("SubMenuItem");
                    mnShowEditableProperty.Style = (Style)this.FindResource("SubMenuItemSelectedView");
                    mnShowReqProperty.Style = (Style)this.FindResource("SubMenuItem");
                    break;
                case "Show Required Properties":
                    mnShowAllProperty.Style = (Style)this.FindResource("SubMenuItem");
                    mnShowEditableProperty.Style = (Style)this.FindResource("SubMenuItem");
                    mnShowReqProperty.Style = (Style)this.FindResource("SubMenuItemSelectedView");
                    break;
            }
        }
    }
}
