/*
 * Builds the DataTables that a list view shows for a SharePoint location, by fetching a library's
 * items or a site's sub sites and document libraries through Connector. It then adds display
 * columns, a leading ".." row and an icon for each row. When the main frame's ShowCheckedOut flag
 * is set and the location is not a site, rows are first narrowed to the current user's checked-out
 * items, matched by URL prefix. The last listing and the last requested URL are kept in fields, so
 * GetDirectoryContents must run before SetDirectoryContentsColumns, AddFolderUpColumns or
 * GetDirectoryContentsCount. RenderSort re-sorts a listing on a chosen column while keeping the
 * ".." row first and grouping folders or sites before the rest. GetType classifies a URL as SITE,
 * DOCLIB, FOLDER or DOCUMENT by comparing it with its site URL.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using System.Drawing.Imaging;
using SharePointConnector;
using Utility;
using System.Windows;

namespace ConnectorUI
{
    public class ListViewUI
    {
        #region "Delaration Section"
        
        /// <summary>
        /// The most recent listing built by GetDirectoryContents; the column helpers and
        /// GetDirectoryContentsCount all work on this table, so it is null until that method has
        /// run.
        /// </summary>
        DataTable mdtDirectoryListing = null;
        private DataTable mdtSubSitesDocLibraries = null;
        /// <summary>
        /// URL of the location last listed; the ".." row's URL is derived from it by dropping its
        /// last path segment.
        /// </summary>
        public string mstrFileURL;
        /// <summary>
        /// Checked-out flag for the row being processed, reset for each row in
        /// GetDirectoryContents; after a listing it holds the value for the last row handled.
        /// </summary>
        public bool mblnCheckOut = false;
        public string mstrFileSize;
        private MainFrame mobjMainFrameControl;
        /// <summary>
        /// The owning main frame, which supplies the site, the side panel's folder URL and the
        /// ShowCheckedOut switch; while it is null, the checked-out filtering is skipped.
        /// </summary>
        public MainFrame MainFrameControl
        {
            set
            {
                mobjMainFrameControl = value;
            }
            get
            {
                return mobjMainFrameControl;
            }
        }

        #endregion

        #region "Filter All Checked Out Items By Login User"

        /// <summary>
        /// Filter All Checked Out Items By Login User
        /// </summary>
        private DataTable FilterCheckedOutItems(DataTable pdtListViewData)
        {
            // Asks the server for the files checked out by the site's user under the side panel's
            // folder, then keeps only those listing rows whose URL prefixes one of them; any
            // exception is logged and null is returned.
            DataTable dtAllCheckedOutItems = null;
            DataTable objMyCheckedOutItemsDt = new DataTable();
            try
            {
                // "%27" in the folder URL is turned back into an apostrophe before the request is
                // sent.
                DataView dv = Connector.MyCheckedOutFiles(MainFrameControl.mobjSite.URL, MainFrameControl.SidePanelControl.FolderURL.Replace("%27","'"), MainFrameControl.mobjSite.UserID, MainFrameControl.mobjSite.Password, string.Empty);
                if (dv != null)
                {
                    dtAllCheckedOutItems = dv.ToTable();
                }
                else
                {
                    dtAllCheckedOutItems = null;
                }

                // The checked-out URLs are unescaped in place so that they compare with the
                // listing URLs, which SetMyCheckedOutItemsTable also unescapes before matching.
                if (dtAllCheckedOutItems != null)
                {
                    foreach (DataRow row in dtAllCheckedOutItems.Rows)
                    {
                        row["URL"]= Uri.UnescapeDataString(row["URL"].ToString());
                    }
                }

                // The result table takes the schema of the checked-out table, not of the listing,
                // and starts with no rows.
                objMyCheckedOutItemsDt = dtAllCheckedOutItems.Clone();


                SetMyCheckedOutItemsTable(pdtListViewData, objMyCheckedOutItemsDt, dtAllCheckedOutItems);

                return objMyCheckedOutItemsDt;
                
            }
            catch(Exception ex)
            {
                Helper.WriteToLogFile("ListViewUI.FilterCheckedOutItems_" + ex.Message.ToString(), LoggingLevel.Error);
                return null;
            }

        }

       /// <summary>
       /// Set MyCheckedOut Items Table
       /// </summary>
        public void SetMyCheckedOutItemsTable(DataTable pdtListViewData, DataTable pdtMyCheckedOutItems, DataTable pdtAllCheckedOutItems)
        {
            // Copies into pdtMyCheckedOutItems each listing row whose URL is a prefix of at least
            // one checked-out URL. Rows of type FOLDER, FOLDERUP, SITE or DOCLIB are kept on that
            // match alone. Other rows also need a user name after the '#' in ows_CheckedOutTitle.
            // Each listing row must have "URL", "ows_CheckedOutTitle" and " " columns.
            string myCheckedOutItemURL = string.Empty;
            string myCheckedOutItemUserName = string.Empty;
            DataRow[] myCheckedOutDataRow = null; 
            
            foreach (DataRow dr in pdtListViewData.Rows)
            {
                myCheckedOutItemURL = dr["URL"].ToString();
                // The URL is unescaped to match the unescaped checked-out URLs, then escaped so
                // that it stands literally inside the quoted Like pattern.
                myCheckedOutItemURL = EscapeLikeValue(Uri.UnescapeDataString(myCheckedOutItemURL));
                // A title such as "5;#name" splits into "5;" and "name"; without a '#', the user
                // name is empty and a non-container row is dropped.
                string[] straCheckedOutTitle = dr["ows_CheckedOutTitle"].ToString().Split('#');
                myCheckedOutItemUserName = straCheckedOutTitle.Length > 1 ? straCheckedOutTitle[1] : string.Empty;
                // Builds a prefix filter, for example " URL Like '/docs/a%'", so a folder row
                // matches every checked-out file beneath it as well as itself.
                myCheckedOutItemURL = @" URL Like " + "'" + myCheckedOutItemURL + "%" + "'";
                myCheckedOutDataRow = pdtAllCheckedOutItems.Select(myCheckedOutItemURL);
                if (myCheckedOutDataRow != null && myCheckedOutDataRow.Length > 0)
                {
                    if (dr[" "].ToString().ToUpper() != "FOLDER" && dr[" "].ToString().ToUpper() != "FOLDERUP" && dr[" "].ToString().ToUpper() != "SITE" && dr[" "].ToString().ToUpper() != "DOCLIB")
                    {
                        if (myCheckedOutItemUserName != string.Empty)
                        {
                            pdtMyCheckedOutItems.ImportRow(dr);
                        }
                    }
                    else
                    {
                        pdtMyCheckedOutItems.ImportRow(dr);
                    }
                }
            }

        }

        /// <summary>
        /// Escape a value for use inside a quoted Like filter expression
        /// </summary>
        private static string EscapeLikeValue(string pstrValue)
        {
            // Makes DataTable filter wildcards literal by wrapping '[', ']', '*' and '%' in
            // brackets, and doubles apostrophes for the quoted string. For example, "a%b's"
            // becomes "a[%]b''s".
            StringBuilder sbEscaped = new StringBuilder();
            foreach (char ch in pstrValue)
            {
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                {
                    sbEscaped.Append('[').Append(ch).Append(']');
                }
                else if (ch == '\'')
                {
                    sbEscaped.Append("''");
                }
                else
                {
                    sbEscaped.Append(ch);
                }
            }
            return sbEscaped.ToString();
        }

        #endregion

        #region "Get Library Contents List"

       /// <summary>
       /// Set Directory Contents Columns
       /// </summary>
        public void SetDirectoryContentsColumns()
        {
            // Adds the display columns to mdtDirectoryListing, which must already be filled.
            // "File_Size" and "ows_DocIcon" are added only when missing, while "Image" is always
            // added, so the table must not already have it.
            if (!mdtDirectoryListing.Columns.Contains("File_Size"))
            {
                DataColumn col = new DataColumn("File_Size");
                col.DataType = typeof(String);
                mdtDirectoryListing.Columns.Add(col);
            }
            if (!mdtDirectoryListing.Columns.Contains("ows_DocIcon"))
            {
                DataColumn col = new DataColumn("ows_DocIcon");
                col.DataType = typeof(String);
                mdtDirectoryListing.Columns.Add(col);
            }
            // ows_FileSizeDisplay is made decimal-typed so that sorting on it is numeric rather
            // than textual.
            if (!mdtDirectoryListing.Columns.Contains("ows_FileSizeDisplay"))
            {
                DataColumn dcolFileSizeDisplay = new DataColumn("ows_FileSizeDisplay");
                dcolFileSizeDisplay.DataType = typeof(decimal);
                mdtDirectoryListing.Columns.Add(dcolFileSizeDisplay);
            }
            else
            {
                // An existing ows_FileSizeDisplay column cannot change type once it holds data, so
                // its values are staged in a decimal column of a scratch table, with the same row
                // order, before the column is rebuilt.
                DataTable tempFileSizeDisplay = new DataTable();
                DataColumn dcolFileSizeDisplay = new DataColumn("ows_FileSizeDisplay");
                dcolFileSizeDisplay.DataType = typeof(decimal);
                tempFileSizeDisplay.Columns.Add(dcolFileSizeDisplay);

                for (int i = 0; i < mdtDirectoryListing.Rows.Count; i++)
                {
                    tempFileSizeDisplay.Rows.Add();
                    // Blank sizes become -1 so they still fit the decimal column and sort below
                    // every real size; non-blank values must convert to decimal.
                    if (mdtDirectoryListing.Rows[i]["ows_FileSizeDisplay"].ToString().Trim() == "")
                    {
                        tempFileSizeDisplay.Rows[tempFileSizeDisplay.Rows.Count - 1]["ows_FileSizeDisplay"] = -1;
                    }
                    else
                    {
                        tempFileSizeDisplay.Rows[tempFileSizeDisplay.Rows.Count - 1]["ows_FileSizeDisplay"] = mdtDirectoryListing.Rows[i]["ows_FileSizeDisplay"];
                    }
                }
                // The old column is dropped and a fresh decimal one is added, then the staged
                // values are written back by row index.
                mdtDirectoryListing.Columns.Remove("ows_FileSizeDisplay");
                dcolFileSizeDisplay = new DataColumn("ows_FileSizeDisplay");
                dcolFileSizeDisplay.DataType = typeof(decimal);
                mdtDirectoryListing.Columns.Add(dcolFileSizeDisplay);
                for (int i = 0; i < tempFileSizeDisplay.Rows.Count; i++)
                {
                    mdtDirectoryListing.Rows[i]["ows_FileSizeDisplay"] = tempFileSizeDisplay.Rows[i]["ows_FileSizeDisplay"];
                }
            }
            DataColumn col1 = new DataColumn("Image");
            col1.DataType = System.Type.GetType("System.Byte[]");
           
            mdtDirectoryListing.Columns.Add(col1);
        }


       /// <summary>
       /// Set Folder UP URL
       /// </summary>
        public string SetFolderUpURL(string[] pstrFileUrl)
        {
            string currentRowfolderUpURL = string.Empty;
            for (int intChildFolderCount = 0; intChildFolderCount < pstrFileUrl.Length - 1; intChildFolderCount++)
            {
                // Leading empty segments are skipped here, because nothing has been collected yet.
                if (currentRowfolderUpURL.Trim() == "")
                {
                    currentRowfolderUpURL = pstrFileUrl[intChildFolderCount];
                }
                else
                {
                    // An empty inner segment adds only a slash, which restores the "//" that
                    // splitting removed.
                    if (pstrFileUrl[intChildFolderCount].Trim() == "")
                    {
                        currentRowfolderUpURL = currentRowfolderUpURL + '/';
                    }
                    else
                    {
                        currentRowfolderUpURL = currentRowfolderUpURL + '/' + pstrFileUrl[intChildFolderCount];
                    }
                }
            }
            return currentRowfolderUpURL;
        }

        /// <summary>
        /// Get Directory Contents
        /// </summary>
        public DataTable GetDirectoryContents(Site site, string pstrFileURL, string pstrDomain)
        {
            string strLibraryURL = string.Empty;
            string lstrFileType = string.Empty;

            try
            {
                // Keeps the requested URL in the shared field, because the ".." row's parent URL
                // is derived from it later.
                mstrFileURL = pstrFileURL;
                
                // Fetches the raw item rows for the URL; each branch below relies on columns from
                // this result such as " ", "URL", "Title", "ows_Editor" and
                // "ows_CheckedOutUserId".
                mdtDirectoryListing = Connector.GetListItems(site.URL, mstrFileURL, site.UserID, site.Password, pstrDomain);
                lstrFileType = ListViewUI.GetType(site.URL, pstrFileURL);
                
                if (mobjMainFrameControl != null)
                {
                    // Checked-out filtering applies only when the main frame asks for it and the
                    // URL is not itself a site; a failed filter leaves null, which leads to the
                    // empty-listing branch.
                    if (mobjMainFrameControl.ShowCheckedOut && lstrFileType != "SITE")
                    {
                        mdtDirectoryListing = FilterCheckedOutItems(mdtDirectoryListing);
                    }
                }

                if (mdtDirectoryListing != null && mdtDirectoryListing.Rows.Count > 0)
                {

                    // Display columns are added before the ".." row is inserted, so the new row
                    // already has Image, File_Size and a decimal ows_FileSizeDisplay.
                    SetDirectoryContentsColumns();
                    //Create First row as dot dot for the document library contents
                    DataRow row = mdtDirectoryListing.NewRow();
                    // The ".." row always goes at index 0; its "ows_CheckedOutUserId" is empty, so
                    // it never gets the checked-out icon.
                    mdtDirectoryListing.Rows.InsertAt(row, 0);
                    mdtDirectoryListing.Rows[0][" "] = "FolderUp";

                    for (int count = 0; count < mdtDirectoryListing.Rows.Count; count++)
                    {
                        mblnCheckOut = false;
                        // A value such as "7;#name" splits into "7;" and "name"; the row counts as
                        // checked out only when text follows the '#'.
                        string[] straChkOut = Regex.Split(mdtDirectoryListing.Rows[count]["ows_CheckedOutUserId"].ToString().Trim(), "#");
                        if (straChkOut.Length > 1)
                        {
                            if (straChkOut[1].Trim() != string.Empty)
                            {
                                mblnCheckOut = true;
                            }
                        }
                        // The row type in the " " column decides how each row is dressed:
                        // FolderUp, folder, or otherwise a file shown by its ows_DocIcon
                        // extension.
                        if (mdtDirectoryListing.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                        {
                            mdtDirectoryListing.Rows[count]["Image"] = GetBinaryDataFromImage(mdtDirectoryListing.Rows[count][" "].ToString(), mblnCheckOut);
                            mdtDirectoryListing.Rows[count]["Title"] = "..";
                            string[] straURL = Regex.Split(mstrFileURL, "/");
                            // The ".." row points at the parent of the current URL.
                            mdtDirectoryListing.Rows[count]["URL"] = SetFolderUpURL(straURL);
                        }
                        else if (mdtDirectoryListing.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDER")
                        {
                            mdtDirectoryListing.Rows[count]["Image"] = GetBinaryDataFromImage(mdtDirectoryListing.Rows[count][" "].ToString(), mblnCheckOut);
                            mdtDirectoryListing.Rows[count]["File_Size"] = "";
                            // An editor value such as "3;#name" becomes "name". With more than one
                            // '#', the pieces after the first are joined with no separator, and a
                            // value with no '#' is cleared.
                            if (mdtDirectoryListing.Rows[count]["ows_Editor"].ToString().Trim() != "")
                            {
                                string[] editorName = Regex.Split(mdtDirectoryListing.Rows[count]["ows_Editor"].ToString().Trim(), "#");
                                if (editorName.GetLength(0) > 0)
                                {
                                    if (editorName.GetLength(0) == 2)
                                    {
                                        mdtDirectoryListing.Rows[count]["ows_Editor"] = editorName[1].Trim();
                                    }
                                    else
                                    {
                                        mdtDirectoryListing.Rows[count]["ows_Editor"] = string.Empty;
                                        for (int p = 1; p < editorName.GetLength(0); p++)
                                        {
                                            mdtDirectoryListing.Rows[count]["ows_Editor"] += editorName[p].Trim();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The file icon is chosen by the document extension in ows_DocIcon
                            // rather than by the row type.
                            mdtDirectoryListing.Rows[count]["Image"] = GetBinaryDataFromImage(mdtDirectoryListing.Rows[count]["ows_DocIcon"].ToString(), mblnCheckOut);
                            if (mdtDirectoryListing.Rows[count]["File_Size"].ToString().Trim() != "")
                            {
                                // Sizes come either as "id;#bytes" or as plain bytes. The byte
                                // count is formatted by GetFileSize, for example "4;#2048" becomes
                                // "2 KB". A non-numeric byte count makes Convert.ToInt64 throw,
                                // and the outer catch then stops the loop.
                                string[] File_Size_A = Regex.Split(mdtDirectoryListing.Rows[count]["File_Size"].ToString().Trim(), "#");
                                if (File_Size_A.Length > 1)
                                {
                                    if (File_Size_A[1].Trim() != string.Empty)
                                    {
                                        mdtDirectoryListing.Rows[count]["File_Size"] = GetFileSize(Convert.ToInt64(File_Size_A[1].Trim()));
                                    }
                                    else
                                    {
                                        mdtDirectoryListing.Rows[count]["File_Size"] = "";
                                    }
                                }
                                else
                                    if (File_Size_A[0].Trim() != string.Empty)
                                    {
                                        mdtDirectoryListing.Rows[count]["File_Size"] = GetFileSize(Convert.ToInt64(File_Size_A[0].Trim()));
                                    }
                            }

                            // The editor is cleaned the same way as for folders.
                            if (mdtDirectoryListing.Rows[count]["ows_Editor"].ToString().Trim() != "")
                            {
                                string[] editorName = Regex.Split(mdtDirectoryListing.Rows[count]["ows_Editor"].ToString().Trim(), "#");
                                if (editorName.GetLength(0) > 0)
                                {
                                    if (editorName.GetLength(0) == 2)
                                    {
                                        mdtDirectoryListing.Rows[count]["ows_Editor"] = editorName[1].Trim();
                                    }
                                    else
                                    {
                                        mdtDirectoryListing.Rows[count]["ows_Editor"] = string.Empty;
                                        for (int p = 1; p < editorName.GetLength(0); p++)
                                        {
                                            mdtDirectoryListing.Rows[count]["ows_Editor"] += editorName[p].Trim();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else   // Add Blank FolderUp Data If There are no Items in a Table
                {
                    // With no rows, or a null result, the caller still gets a one-row table
                    // holding only the ".." entry that leads to the parent URL.
                    mdtDirectoryListing = new DataTable();
                    AddFolderUpColumns();
                    DataRow row = mdtDirectoryListing.NewRow();
                    mdtDirectoryListing.Rows.InsertAt(row, 0);
                    mdtDirectoryListing.Rows[0][" "] = "FolderUp";
                    // This row reuses whatever checked-out flag was left in the field; the flag
                    // only changes the icon for document types, not for FolderUp.
                    mdtDirectoryListing.Rows[0]["Image"] = GetBinaryDataFromImage(mdtDirectoryListing.Rows[0][" "].ToString(), mblnCheckOut);
                    mdtDirectoryListing.Rows[0]["Title"] = "..";
                    string[] straURL = Regex.Split(mstrFileURL, "/");
                    mdtDirectoryListing.Rows[0]["URL"] = SetFolderUpURL(straURL);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and the listing is returned as far as it got, which may be
                // partly processed or null.
                Helper.WriteToLogFile("ListViewUI.GetDirectoryContents_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return mdtDirectoryListing;

        }

       /// <summary>
       /// add Folder Up Columns
       /// </summary>
        public void AddFolderUpColumns()
        {
            // Builds the minimal schema for the ".." row on the table just replaced in
            // GetDirectoryContents: type, PNG bytes, title and URL, plus empty size, modified,
            // editor and decimal size-display columns. The Contains checks only add columns that
            // are still missing.
            DataColumn colType = new DataColumn(" ");
            mdtDirectoryListing.Columns.Add(colType);
            DataColumn colImage = new DataColumn("Image");
            colImage.DataType = System.Type.GetType("System.Byte[]");
            mdtDirectoryListing.Columns.Add(colImage);
            DataColumn colTitle = new DataColumn("Title");
            mdtDirectoryListing.Columns.Add(colTitle);
            DataColumn colURL = new DataColumn("URL");
            mdtDirectoryListing.Columns.Add(colURL);
            if (!mdtDirectoryListing.Columns.Contains("File_Size"))
            {
                DataColumn col1 = new DataColumn("File_Size");
                col1.DataType = typeof(String);
                mdtDirectoryListing.Columns.Add(col1);
            }
            if (!mdtDirectoryListing.Columns.Contains("ows_Modified"))
            {
                DataColumn col1 = new DataColumn("ows_Modified");
                col1.DataType = typeof(String);
                mdtDirectoryListing.Columns.Add(col1);
            }
            if (!mdtDirectoryListing.Columns.Contains("ows_Editor"))
            {
                DataColumn col1 = new DataColumn("ows_Editor");
                col1.DataType = typeof(String);
                mdtDirectoryListing.Columns.Add(col1);
            }
            if (!mdtDirectoryListing.Columns.Contains("ows_FileSizeDisplay"))
            {
                DataColumn dcolFileSizeDisplay = new DataColumn("ows_FileSizeDisplay");
                dcolFileSizeDisplay.DataType = typeof(decimal);
                mdtDirectoryListing.Columns.Add(dcolFileSizeDisplay);
            }
        }
        #endregion

        #region "Get Sub Sites and Document Libraries"

       /// <summary>
       /// Get all the Sub Sites and Document Libaries for a given site
       /// </summary>
        public DataTable GetSubSitesDocumentLibraries(Site site, string pstrFileURL, string pstrDomain, bool pblnDoubleClicked)
        {
            try
            {
                string strLibraryURL = string.Empty;
                string lstrFileType = string.Empty;
                
                mstrFileURL = pstrFileURL;
                // The list comes from the site URL alone; pstrFileURL is used only to classify the
                // location and to build the ".." URL.
                mdtSubSitesDocLibraries = Connector.SiteDocLibraries(site.URL, site.UserID, site.Password, pstrDomain);
                lstrFileType = ListViewUI.GetType(site.URL, pstrFileURL);

                if (mobjMainFrameControl != null)
                {
                    // The same checked-out filtering rule as for library listings: only when
                    // requested, and never for a site.
                    if (mobjMainFrameControl.ShowCheckedOut && lstrFileType != "SITE")
                    {
                        mdtSubSitesDocLibraries = FilterCheckedOutItems(mdtSubSitesDocLibraries);
                    }
                }


                // A ".." row is inserted only when the view was entered by a double click, which
                // gives a way back up.
                if (pblnDoubleClicked)
                {
                    //Create First row as dot dot for the document library contents
                    DataRow row = mdtSubSitesDocLibraries.NewRow();
                    mdtSubSitesDocLibraries.Rows.InsertAt(row, 0);
                    mdtSubSitesDocLibraries.Rows[0][" "] = "FolderUp";
                }

                if (mdtSubSitesDocLibraries != null && mdtSubSitesDocLibraries.Rows.Count > 0)
                {
                    if (mdtSubSitesDocLibraries.Rows.Count > 0)
                    {
                        for (int count = 0; count < mdtSubSitesDocLibraries.Rows.Count; count++)
                        {
                            // The ".." row gets its title and the parent of the current URL; every
                            // row then gets an icon from its " " type, such as SITE or DOCLIB, and
                            // never the checked-out variant.
                            if (pblnDoubleClicked && mdtSubSitesDocLibraries.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                            {
                                mdtSubSitesDocLibraries.Rows[count]["Image"] = GetBinaryDataFromImage(mdtSubSitesDocLibraries.Rows[count][" "].ToString(), false);
                                mdtSubSitesDocLibraries.Rows[count]["Title"] = "..";
                                string[] straURL = Regex.Split(mstrFileURL, "/");
                                mdtSubSitesDocLibraries.Rows[count]["URL"] = SetFolderUpURL(straURL);
                            }
                            mdtSubSitesDocLibraries.Rows[count]["Image"] = GetBinaryDataFromImage(mdtSubSitesDocLibraries.Rows[count][" "].ToString(), false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("ListViewUI.GetSubSitesDocumentLibraries_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            // On an exception the error is logged and the table is returned as it stood.
            return mdtSubSitesDocLibraries;
        }

       /// <summary>
       /// Get Directory Contents Count
       /// </summary>
        public int GetDirectoryContentsCount()
        {
            // One is subtracted because row 0 of every listing built by GetDirectoryContents is
            // the ".." entry.
            return mdtDirectoryListing.Rows.Count - 1;
        }


       /// <summary>
       /// Get Binarydata from Image
       /// </summary>
        public byte[] GetBinaryDataFromImage(string pstrDocumentType, bool pblnCheckOut)
        {
            try
            {
                // Maps a row type or file extension, matched case-insensitively and trimmed, to an
                // embedded bitmap. Document types have a separate checked-out image, while
                // FOLDERUP, FOLDER, DOCLIB and SITE ignore pblnCheckOut.
                Bitmap img = null;
                switch (pstrDocumentType.Trim().ToUpper())
                {
                    case "FOLDERUP":
                        img = Properties.Resources.folder_up;
                        break;
                    case "FOLDER":
                        img = Properties.Resources.folder;
                        break;
                    case "DOC":
                    case "DOCX":
                        img = pblnCheckOut ? Properties.Resources.DocCheckOut : Properties.Resources.document;
                        break;
                    case "XLS":
                    case "XLSX":
                        img = pblnCheckOut ? Properties.Resources.exlSheetcheckout : Properties.Resources.exlSheet1;
                        break;
                    case "TXT":
                        img = pblnCheckOut ? Properties.Resources.ICTXT_checkout : Properties.Resources.TXT161;
                        break;
                    case "GIF":
                    case "JPG":
                    case "PNG":
                    case "JPEG":
                    case "BMP":
                        img = pblnCheckOut ? Properties.Resources.ImageCheckOut : Properties.Resources.Image;
                        break;
                    case "PDF":
                        img = pblnCheckOut ? Properties.Resources.pdfcheckout : Properties.Resources.pdf;
                        break;
                    case "PPT":
                    case "PPTX":
                    case "PPS":
                        img = pblnCheckOut ? Properties.Resources.pptcheckout : Properties.Resources.ppt;
                        break;
                    case "DOCLIB":
                        img = Properties.Resources.ITDL;
                        break;
                    case "SITE":
                        img = Properties.Resources.site_18;
                        break;
                    case "ZIP":
                        img = pblnCheckOut ? Properties.Resources.Zipcheckout : Properties.Resources.Zip;
                        break;
                    case "XML":
                        img = pblnCheckOut ? Properties.Resources.XMLcheckout : Properties.Resources.XML;
                        break;
                    case "MSG":
                        img = pblnCheckOut ? Properties.Resources.msgCheckout : Properties.Resources.msg;
                        break;
                    case "CSV":
                        img = pblnCheckOut ? Properties.Resources.csv_checkout : Properties.Resources.csv;
                        break;
                    default:
                        // Any unlisted type or extension, including an empty string, falls back to
                        // the default icon.
                        img = pblnCheckOut ? Properties.Resources.DefaultcheckOut : Properties.Resources.Default;
                        break;
                }

                MemoryStream ms = new MemoryStream();
                if (img != null)
                {
                    // The bitmap is encoded as PNG into memory, and the stream's buffer is
                    // returned as the value for the Image column.
                    img.Save(ms, ImageFormat.Png);
                    return ms.GetBuffer();
                }
                return null;
            }
            catch (Exception ex)
            {
                // A failure is logged and null is returned, which leaves the Image cell empty.
                Helper.WriteToLogFile("ListViewUI.GetBinarydataFromImage_" + ex.Message.ToString(), LoggingLevel.Error);
                return null;
            }

        }

        #endregion

        #region "Sorting UI Rendering"

       /// <summary>
       /// Render Sort
       /// </summary>
        public DataTable RenderSort(string pSortColumn, DataTable pdtSortDirectoryListing, Site pSite, string pSortDirection, string pstrFolderURL)
        {
            // Sorts the listing on pSortColumn in pSortDirection, then rebuilds it with the ".."
            // row first. At the site root, sites come next; elsewhere, folders come next. All
            // remaining rows follow in sorted order. An empty or null input returns an empty
            // table.
            DataTable dtFilteredDatatable = new DataTable();
            DataTable dtSortedDataTable = new DataTable();
           
            try
            {
                if (pdtSortDirectoryListing != null && pdtSortDirectoryListing.Rows.Count > 0)
                {
                    // The type column may arrive under the name "Type" from an earlier call, so it
                    // is restored to " " before anything else.
                    if (pdtSortDirectoryListing.Columns.Contains("Type"))
                    {
                        pdtSortDirectoryListing.Columns["Type"].ColumnName = " ";
                    }

                    // A sort on the type column is done under the name "Type", so that the sort
                    // expression can name it; afterwards the column is renamed back to " " in both
                    // tables.
                    if (pSortColumn.Trim().ToUpper() == "TYPE")
                    {
                        pdtSortDirectoryListing.Columns[" "].ColumnName = "Type";
                    }
                    // For example, "Title DESC"; ToTable copies the rows in that sorted order into
                    // a new table.
                    pdtSortDirectoryListing.DefaultView.Sort = pSortColumn + " " + pSortDirection;
                    dtFilteredDatatable = pdtSortDirectoryListing.DefaultView.ToTable();
                    if (pSortColumn.Trim().ToUpper() == "TYPE")
                    {
                        dtFilteredDatatable.Columns["Type"].ColumnName = " ";
                        pdtSortDirectoryListing.Columns["Type"].ColumnName = " ";
                    }

                    if (dtFilteredDatatable != null && dtFilteredDatatable.Rows.Count > 0)
                    {
                        // The output starts with the sorted table's schema and no rows.
                        dtSortedDataTable = dtFilteredDatatable.Clone();
                        for (int count = 0; count < dtFilteredDatatable.Rows.Count; count++)
                        {
                            // The ".." row is moved to index 0 of the sorted copy itself (mode 0
                            // removes it from its old place), and only the first one found is
                            // moved.
                            if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                            {
                                SetFilteredRow(dtFilteredDatatable, count, dtFilteredDatatable, 0, "FOLDERUP");
                                break;
                            }
                        }
                    }

                    if (dtFilteredDatatable != null && dtFilteredDatatable.Rows.Count > 0)
                    {
                        // URLs are compared case-insensitively to decide whether the folder is the
                        // site root.
                        if (pSite.URL.Trim().ToUpper() == pstrFolderURL.Trim().ToUpper())
                        {
                            // First pass: ".." is inserted at index 0, and SITE rows are appended
                            // in sorted order.
                            for (int count = 0; count < dtFilteredDatatable.Rows.Count; count++)
                            {
                                if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                                {
                                    SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "FOLDERUP");
                                }
                                else if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() == "SITE")
                                {
                                    SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "SITE");
                                }
                            }
                            // Second pass appends every other row, so at the root the order is
                            // "..", sites, then the rest.
                            for (int count = 0; count < dtFilteredDatatable.Rows.Count; count++)
                            {
                                if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() != "FOLDERUP")
                                {
                                    if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() != "SITE")
                                    {
                                        SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "FOLDER");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Away from the root, ".." is inserted at index 0 and FOLDER rows are
                            // appended first.
                            for (int count = 0; count < dtFilteredDatatable.Rows.Count; count++)
                            {
                                if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDERUP")
                                {
                                    SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "FOLDERUP");
                                }
                                else if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() == "FOLDER")
                                {
                                    SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "FOLDER");
                                }
                            }
                            // Then every non-folder row is appended; the "SITE" argument only
                            // means "append", since any value other than FOLDERUP adds the row at
                            // the end.
                            for (int count = 0; count < dtFilteredDatatable.Rows.Count; count++)
                            {
                                if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() != "FOLDERUP")
                                {
                                    if (dtFilteredDatatable.Rows[count][" "].ToString().Trim().ToUpper() != "FOLDER")
                                    {
                                        SetFilteredRow(dtFilteredDatatable, count, dtSortedDataTable, 1, "SITE");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("ListViewUI.RenderSort_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            // On an exception the error is logged and the partly built table is returned.
            return dtSortedDataTable;
        }


       /// <summary>
       /// Set Filtered Row
       /// </summary>
        public void SetFilteredRow(DataTable pdtFilteredDatatable, int pintFilteredDatatableIndex, DataTable pdtSortedDataTable, int pintType, string pstrFileType)
        {
            // Copies one row's values into a new row of pdtSortedDataTable. With pintType 0 the
            // source row is removed first, which moves it when both tables are the same table. The
            // copy is placed at index 0 for FOLDERUP and at the end for any other type.
            DataRow rowToSort = pdtFilteredDatatable.Rows[pintFilteredDatatableIndex];
            DataRow newRow = pdtSortedDataTable.NewRow();
            // Assigning ItemArray copies the values by position, so both tables must have the same
            // column layout.
            newRow.ItemArray = rowToSort.ItemArray;
            if (pintType == 0)
            {
                pdtFilteredDatatable.Rows.Remove(rowToSort);
            }
            if (pstrFileType.Trim().ToUpper() == "FOLDERUP".Trim().ToUpper())
            {
                pdtSortedDataTable.Rows.InsertAt(newRow, 0);
            }
            else
            {
                // A position past the last row makes InsertAt add the row at the end, so Count + 1
                // always appends.
                pdtSortedDataTable.Rows.InsertAt(newRow, pdtSortedDataTable.Rows.Count + 1);
            }
        }

        #endregion

        #region "Get File Size"
       /// <summary>
       /// Get File Size
       /// </summary>
        public string GetFileSize(long pFileSize)
        {
            // Formats a byte count with base-1024 units rounded to two decimals: 500 gives "500
            // bytes", 1536 gives "1.5 KB", 5242880 gives "5 MB" and 1610612736 gives "1.5 GB".
            long fileSizeInBytes = pFileSize;
            try
            {
                if (fileSizeInBytes >= 1024 * 1024 * 1024)   // File Size is > 1 GB     ( 1 GB = 1024 MB)
                {
                    double gb = fileSizeInBytes / Math.Pow(1024, 3);
                    return Math.Round(gb, 2) + " GB";
                }
                else if (fileSizeInBytes >= 1048576)  //File Size is > 1 MB 
                {
                    double mb = fileSizeInBytes / Math.Pow(1024, 2);
                    return Math.Round(mb, 2) + " MB";
                }
                else if (fileSizeInBytes >= 1024)
                {
                    double kb = fileSizeInBytes / Math.Pow(1024, 1);
                    return Math.Round(kb, 2) + " KB";
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("ListViewUI.GetFileSize_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            // Reached for sizes under 1024 bytes, including zero and negative values.
            return fileSizeInBytes + " bytes";
        }

        #endregion

        #region "Item Type Calculation"

        /// <summary>
        /// Get Type
        /// </summary>
        public static string GetType(Site mobjSite, string pstrFileURL)
        {
            // Looks up the site that contains pstrFileURL through Connector using the site's
            // credentials, then classifies the URL against that site URL.
            String lstrSiteURL= Connector.GetSiteURL(pstrFileURL, mobjSite.UserID, mobjSite.Password, mobjSite.Domain);
            return GetType(lstrSiteURL,pstrFileURL);
        }

        /// <summary>
        /// Get Type
        /// </summary>
        public static string GetType(string pstrSiteURL, string pstrFileURL)
        {
            string pstrType = string.Empty;
            string strServerputURL = string.Empty;
            string strFolderPath = string.Empty;
            string pstrLibrarySiteURL = "/";
            string lstrExtension = String.Empty;
            char lstrcExtensionDelineator = '.';
            string lstrFileType = string.Empty;
            try
            {
                // A file URL shorter than the site URL by two or more characters lies above the
                // site and counts as SITE. A difference of exactly one, such as a trailing slash,
                // falls through to the path checks.
                if (pstrSiteURL.Length > pstrFileURL.Length)
                {
                    if (pstrSiteURL.Length - pstrFileURL.Length > 1)
	                {
                        return "SITE";
	                }
                }
                else if (pstrSiteURL == pstrFileURL)
                {
                    return "SITE";
                }

                // The comparison is case-insensitive, because both URLs are lowercased and
                // stripped of trailing slashes.
                if (pstrFileURL.Length > 0)
                {
                    if (pstrFileURL.Contains(pstrLibrarySiteURL))
                    {
                        strServerputURL = pstrFileURL;
                        strServerputURL = strServerputURL.ToLower();
                        pstrSiteURL = pstrSiteURL.ToLower();
                        
                        if (strServerputURL.EndsWith("/"))
                        {
                            strServerputURL = strServerputURL.TrimEnd(new Char[] { '/' });
                        }
                        if (pstrSiteURL.EndsWith("/"))
                        {
                            pstrSiteURL = pstrSiteURL.TrimEnd(new Char[] { '/' });
                        }
                        // Removing the site URL leaves the path inside the site, for example
                        // "/docs/f.docx".
                        strServerputURL = strServerputURL.Replace(pstrSiteURL, string.Empty);
                        if (strServerputURL != string.Empty)
                        {
                            // A remainder that equals the URL of one of the SharePointSites
                            // entries is treated as naming a site.
                            SharePointSites objSharePointSites = new SharePointSites();
                            foreach(Site objSite in objSharePointSites.Sites)
                            {
                                if(strServerputURL.Trim().ToLower()==objSite.URL.Trim().ToLower())
                                {
                                    strServerputURL = string.Empty;
                                    break;
                                }
                            }
                        }
                       
                        // An empty remainder marks SITE. The Remove below then throws on the empty
                        // string, and the catch block also sets SITE, so the result is SITE either
                        // way.
                        if (strServerputURL == string.Empty)
                        {
                            lstrFileType = "SITE";
                        }
                        // Drops the leading slash, so "/docs/f.docx" becomes "docs/f.docx".
                        strServerputURL = strServerputURL.Remove(0, 1);
                        // A remainder with no further slash is a single segment, which is the
                        // library itself (DOCLIB).
                        if (strServerputURL.Contains(pstrLibrarySiteURL))
                        {
                            if (strServerputURL.Substring(strServerputURL.LastIndexOf(pstrLibrarySiteURL) + 1) == string.Empty)
                            {
                                lstrFileType = "FOLDER";
                            }
                            else
                            {
                                if (strServerputURL.Substring(strServerputURL.LastIndexOf(pstrLibrarySiteURL) + 1) != string.Empty)
                                {
                                    strFolderPath = strServerputURL.Substring(strServerputURL.LastIndexOf(pstrLibrarySiteURL) + 1);
                                    // The extension is the text after the last dot of the last
                                    // segment. A name without a dot yields the whole name, which
                                    // is not in the list and gives FOLDER. Extensions outside the
                                    // list, such as zip or csv, also give FOLDER.
                                    lstrExtension = strFolderPath.Substring(strFolderPath.LastIndexOf(lstrcExtensionDelineator) + 1);
                                    switch (lstrExtension.Trim().ToUpper())
                                    {
                                        case "DOC":
                                        case "DOCX":
                                        case "XLS":
                                        case "XLSX":
                                        case "TXT":
                                        case "GIF":
                                        case "JPG":
                                        case "PNG":
                                        case "JPEG":
                                        case "BMP":
                                        case "PDF":
                                        case "PPT":
                                        case "PPTX":
                                        case "PPS":
                                        case "XML":
                                        case "MSG":
                                            lstrFileType = "DOCUMENT";
                                            break;
                                        default:
                                            lstrFileType = "FOLDER";
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            lstrFileType = "DOCLIB";
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception in the classification is logged and reported as SITE.
                lstrFileType = "SITE";
                Helper.WriteToLogFile("ListViewUI.GetType_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return lstrFileType;
        }
        #endregion

    }
}
