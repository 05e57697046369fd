/*
 * Loads, shows and saves the metadata of one document-library item in a WPF grid.
 * PopulateProperties drives loading: it refetches the side panel's field list and library
 * settings, reads the item's raw row and the list's content types, records check-out state,
 * matches the item's content type by name and then calls GetPropertiesWithValues. That method
 * builds mdtProperties from the content type's Field, Choices and Choice tables through
 * AddNewPropertyColumns, SetColumnValues and FilterDatatable, then fills values from
 * GetFileProperties. The grid and combo handlers switch editing templates and reload fields when
 * the content type changes, and UpdateProperties checks required values before sending the grid
 * table back. Most methods read MainframeControl and the shared field tables, so MainframeControl
 * must be assigned and PopulateProperties run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;
using System.Windows.Markup;
using Utility;
using System.Collections.Generic;
using System.Windows.Input;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using SharePointConnector;
using ConnectorUI.Properties;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UC_PropertyWindow.xaml
    /// </summary>
    public partial class UC_PropertyWindow : UserControl
    {

        #region Declarations

        //Table for holding properties created and populated with File Properties
        DataTable mdtProperties = new DataTable();

        //Table for ContentType Property Fields
        DataTable mdtContentType;

        //DataSets for Content Type First set of Tables
        DataSet mdsPropertyContentType;

        //Table for Content type fields values
        DataTable mdtField;

        //Table for choices(2nd level) fields values of the content type
        DataTable mdtChoices;

        //Table for choice(3rd level) fields values of the content type
        DataTable mdtChoice;

        /// <summary>
        /// Filled only when PopulateProperties runs with pblnCheckReqProperties true;
        /// RequiredPropertiesFullFilled reads it instead of the grid so the check leaves the
        /// displayed grid alone.
        /// </summary>
        DataTable mdtCheckReqProperties;

        /// <summary>
        /// Holds the Property Name, Property Value and Property Actual Name table built by
        /// GetFileProperties during the last GetPropertiesWithValues call.
        /// </summary>
        DataTable mdtFileProperties;
        //flag for filter option of the properties to be dispalyed in the UI
        public string TypeOfProperty = string.Empty;

        //File URL of the file which is selecetd in the repository tree
        public string mstrSelectedFileURL = String.Empty;

        //ID of the file selected in the repository tree
        public string mstrParentID = String.Empty;

        //Store the Content Type ID
        public string mstrContentTypeID = String.Empty;

        //Store the Content Type Name
        public string mstrContentTypeName = String.Empty;

        //Store the ItemURL
        public string mstrItemURL = String.Empty;

        //Store the File Type
        public string mstrFileType = String.Empty;

        //Combo control to populate the choices of the file
        ComboBox cmbCombo;

        //Flag for properties opened for check-in
        public bool mblnFromCheckIn = false;

        //Store the File name
        private string mstrFileName = String.Empty;

        //Flag to check whether the file is checked-out or not
        public bool mblnCheckOut = false;

        //Store Check out id (UserID)
        private string mstrCheckOutID = String.Empty;

        //Store Check out user Name
        private string mstrCheckOutUserName = String.Empty;

        /// <summary>
        /// Copy of the list index passed to PopulateProperties.
        /// </summary>
        public int mintSelectedIndex = 0;

        #endregion

        /// <summary>
        /// Host frame giving access to the site credentials (mobjSite), the side panel and the
        /// version history window; nearly every method dereferences it, so it has to be set before
        /// PopulateProperties or any handler runs.
        /// </summary>
        public MainFrame MainframeControl { get; set; }

         /// <summary>
        /// Constructor of the class UC_PropertyWindow
        /// </summary>
        public UC_PropertyWindow()
        {
            // Builds the XAML-defined controls, including the dgProperties grid that the methods
            // below bind and read.
            InitializeComponent();
        }

        /// <summary>
        /// No work is done on load; the grid stays empty until PopulateProperties is called.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Method to populate the properties of the selected item
        /// </summary>
        /// <param name="pstrItemURL">Current Item URL</param>
        public void PopulateProperties(string pstrItemURL,string pstrFileType, int pintSelectedIndex,bool pblnCheckReqProperties)
        {

            // These locals only receive out values from Connector.GetFields and are passed on to
            // DocLibrarySetting; lstrMetadatedefaults is reused as the out target of
            // Connector.GetFileProperties.
            bool lblnCanAddFiles=false;
            bool lblnCanDeleteFiles=false;
            bool lblnCanEditFiles=false;
            string lstrDiscussionFolder=string.Empty;
            string lstrWebViewProperties=string.Empty;
            string lstrMetadatedefaults=string.Empty;

            try
            {
                // The item's URL, type and index are stored before any server call, so they hold
                // the new item even when a later call throws and is only logged; UpdateProperties
                // and the combo handler read them afterwards.
                mstrSelectedFileURL = pstrItemURL;
                mstrContentTypeID = String.Empty;
                mstrItemURL = pstrItemURL;
                mstrFileType = pstrFileType;
                mintSelectedIndex = pintSelectedIndex;

                //For getting folder files Settings
                MainframeControl.SidePanelControl.mdtPropertyFields = new DataTable();
                // The table was replaced by an empty DataTable just above, so this test passes and
                // the field list and library settings are fetched again for every item shown.
                if (MainframeControl.SidePanelControl.mdtPropertyFields != null &&
                        MainframeControl.SidePanelControl.mdtPropertyFields.Rows.Count == 0)
                {
                    // This call uses the side panel's CurrentSite credentials, while the calls
                    // below use MainframeControl.mobjSite. The returned table is the field list
                    // that GetFileProperties later walks to map display names to server columns.
                    MainframeControl.SidePanelControl.mdtPropertyFields = Connector.GetFields(MainframeControl.SidePanelControl.CurrentSite.URL,
                            pstrItemURL, MainframeControl.SidePanelControl.CurrentSite.UserID,
                            MainframeControl.SidePanelControl.CurrentSite.Password, MainframeControl.SidePanelControl.CurrentSite.Domain,
                            out lblnCanAddFiles, out lblnCanDeleteFiles, out lblnCanEditFiles, out lstrDiscussionFolder, out lstrWebViewProperties,
                            out lstrMetadatedefaults);
                    // Applies the add, delete and edit permissions and the view and
                    // default-metadata strings to the library at the first navigate URL, so
                    // mstrNavigateURL needs at least one entry.
                    MainframeControl.SidePanelControl.DocLibrarySetting(MainframeControl.SidePanelControl.mstrNavigateURL[0].Trim(), lblnCanAddFiles,
                            lblnCanDeleteFiles, lblnCanEditFiles, lstrWebViewProperties, lstrMetadatedefaults);
                }

                // The item's raw properties come back as columns prefixed with "ows_"; only row 0
                // is read below.
                DataTable ldt = Connector.GetFileProperties(MainframeControl.mobjSite.URL, pstrItemURL,
                        MainframeControl.mobjSite.UserID, MainframeControl.mobjSite.Password,
                        MainframeControl.mobjSite.Domain, out lstrMetadatedefaults);

                // The list's content types are kept in mdtContentType so the item's content type
                // name can be turned into an ID here and again by the combo handler.
                mdtContentType = Connector.GetContentTypes(MainframeControl.mobjSite.URL, pstrItemURL,
                        MainframeControl.mobjSite.UserID,
                        MainframeControl.mobjSite.Password, MainframeControl.mobjSite.Domain);

                // When no item row comes back, nothing below runs, so the check-out fields, header
                // and grid keep their previous values.
                if (ldt != null && ldt.Rows.Count > 0)
                {
                    //For setting filename in the header...
                    mstrFileName = ldt.Rows[0]["ows_LinkFileName"].ToString().Trim();

                    //Restricting length of title to 30.....
                    string lstrPageTitle = mstrFileName;

                    // Long names are shortened to the first 26 characters of the base name, then
                    // "...", then its last 2 characters, then the extension. For a 60-character
                    // base name with ".docx", that gives 26 + 3 + 2 + 5 = 36 characters. A name
                    // over 50 characters with no dot is treated as having an empty extension.
                    if (lstrPageTitle.Length > 50)
                    {
                        int lintDotIndex = lstrPageTitle.LastIndexOf(".");
                        if (lintDotIndex < 0)
                        {
                            lintDotIndex = lstrPageTitle.Length;
                        }
                        string lstrExtention = lstrPageTitle.Substring(lintDotIndex);

                        string lstrFileNameWithoutExtension = lstrPageTitle.Substring(0,
                                lintDotIndex);

                        lstrPageTitle = lstrFileNameWithoutExtension.Substring(0, 26) + "..." +
                                lstrFileNameWithoutExtension.Substring(lstrFileNameWithoutExtension.Length - 2,
                                2) + lstrExtention;
                    }

                    // The header shows the shortened name with a leading space, while the tooltip
                    // keeps the full name.
                    MainframeControl.VersionHistoryWindow.lblSiteName.Text = " " + lstrPageTitle;
                    MainframeControl.VersionHistoryWindow.lblSiteName.ToolTip = mstrFileName;

                    // The check-out value is split on "#": "x#y" gives two parts and y becomes the
                    // check-out ID; "x#" leaves an empty second part and counts as not checked
                    // out; a value without "#" has one part and also counts as not checked out.
                    string[] larrTempArray = System.Text.RegularExpressions.Regex.Split(ldt.Rows[0]["ows_CheckedOutUserId"].ToString().Trim(),
                            "#");

                    if (larrTempArray.Length > 1)
                    {
                        if (larrTempArray[1].Trim() != string.Empty)
                        {
                            mblnCheckOut = true;
                            mstrCheckOutID = larrTempArray[1].Trim();
                            // The user name is the text after the first "#" of ows_CheckoutUser,
                            // read only when a check-out ID was found.
                            mstrCheckOutUserName = ldt.Rows[0]["ows_CheckoutUser"].ToString().Split('#')[1].Trim();

                        }
                        else
                        {
                            mblnCheckOut = false;
                            mstrCheckOutID = string.Empty;
                        }
                    }
                    else
                    {
                        mblnCheckOut = false;
                        mstrCheckOutID = string.Empty;
                    }

                    if (mdtContentType != null && mdtContentType.Rows.Count > 0)
                    {
                        // Names are compared trimmed and upper-cased. The loop does not break, so
                        // if several content types share the name the last one wins, and
                        // mstrParentID is set only when a match is found.
                        foreach (DataRow lrow in mdtContentType.Rows)
                        {
                            if (lrow["Name"].ToString().Trim().ToUpper() == ldt.Rows[0]["ows_ContentType"].ToString().Trim().ToUpper())
                            {
                                mstrContentTypeID = lrow["ID"].ToString().Trim();
                                mstrParentID = ldt.Rows[0]["ows_ID"].ToString();
                            }
                        }


                        // mstrContentTypeID is cleared at the start of this method, so it stays
                        // empty when no name matches.
                        if (mstrContentTypeID.Trim() != string.Empty)
                        {
                            // The flag chooses the target: false binds the result to the grid and
                            // restyles the menu and apply button; true, used by
                            // RequiredPropertiesFullFilled, stores it in mdtCheckReqProperties and
                            // leaves the grid as it was.
                            if (!pblnCheckReqProperties)
                            {
                                dgProperties.DataContext = GetPropertiesWithValues(MainframeControl.mobjSite.URL,
                                            pstrItemURL, MainframeControl.mobjSite.UserID, MainframeControl.mobjSite.Password,
                                            MainframeControl.mobjSite.Domain, mstrContentTypeID);

                                // The menu style follows the current filter (TypeOfProperty), so
                                // it matches the rows just bound.
                                MainframeControl.VersionHistoryWindow.SetMenuStyle(TypeOfProperty);

                                if (mblnFromCheckIn)
                                {
                                    // Opened from check-in, the apply button takes the check-in
                                    // style; UpdateProperties switches it back to the plain style
                                    // after a successful save.
                                    MainframeControl.VersionHistoryWindow.btnUpdateProperties.Style = (Style)FindResource("btnApplyCheckInProperties");
                                }
                                else
                                {
                                    MainframeControl.VersionHistoryWindow.btnUpdateProperties.Style = (Style)FindResource("btnApplyProperties");
                                }
                            }
                            else
                            {
                                mdtCheckReqProperties = GetPropertiesWithValues(MainframeControl.mobjSite.URL, pstrItemURL, 
                                    MainframeControl.mobjSite.UserID, MainframeControl.mobjSite.Password,
                                    MainframeControl.mobjSite.Domain, mstrContentTypeID);

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; the caller gets no signal, and fields set
                // before the failure keep their new values.
                Helper.WriteToLogFile("UC_PropertyWindow.PopulateProperties_" +
                    ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Method to populate property name and values based on Content ID called.
        /// </summary>
        public DataTable GetPropertiesWithValues(string pstrSiteURL, string pstrItemURL,
            string pstrUserID, string pstrPassword, string pstrDomain, string pstrContentTypeID)
        {
            // Declared outside the property loop and never cleared, so it can still hold an
            // earlier property's rows; the case-insensitive name comparison in the inner loop is
            // what keeps those rows from being written to the wrong property.
            DataTable ldtFileProperties = null;

            string lstrPropertyName = string.Empty;
            string lstrProperName = string.Empty;

            int lintCount = 0;

            IEnumerable<DataRow> larrApprovalStatus;
            IEnumerable<DataRow> larrAppProperties;

            try
            {
                // A fresh table is built on every call and returned even when building fails; if
                // no content-type data arrives it has no columns and no rows, which disables the
                // grid below.
                mdtProperties = new DataTable();

                //Get Columns,Choices,Choice
                mdsPropertyContentType = Connector.GetPropertiesContentType(pstrSiteURL,
                        pstrItemURL, pstrContentTypeID, pstrUserID, pstrPassword, pstrDomain);

                if (mdsPropertyContentType != null && mdsPropertyContentType.Tables.Count > 0)
                {
                    // Field holds one row per column of the content type; Choices links a Field_Id
                    // to a CHOICES_Id, and Choice holds the CHOICE_Text rows that
                    // cmbPropertyCombo_Loaded filters by that ID.
                    mdtField = mdsPropertyContentType.Tables["Field"];
                    mdtChoices = mdsPropertyContentType.Tables["Choices"];
                    mdtChoice = mdsPropertyContentType.Tables["Choice"];

                    // Order matters: the columns must exist before FilterDatatable adds rows
                    // through SetFilterDataTableValues, and SetColumnValues must replace blank
                    // Hidden, ReadOnly and Required values before FilterDatatable's Select
                    // expressions compare them.
                    AddNewPropertyColumns(mdtProperties);
                    SetColumnValues();

                    // A TypeOfProperty other than the three known strings, such as an empty one,
                    // adds no rows, and the grid is then disabled.
                    FilterDatatable(TypeOfProperty);

                    if (mdtProperties != null && mdtProperties.Rows.Count > 0)
                    {
                        //Get File Properties of the file properties
                        mdtFileProperties = GetFileProperties(pstrSiteURL,
                                Uri.UnescapeDataString(pstrItemURL), pstrUserID,
                                pstrPassword, pstrDomain);

                        // Values are filled only when GetFileProperties returned rows, which needs
                        // the side panel field list to be non-empty.
                        if (mdtFileProperties != null && mdtFileProperties.Rows.Count > 0)
                        {

                            //Get only approval status properties from file properties
                            larrApprovalStatus = from n in mdtFileProperties.AsEnumerable()
                                                 where n.Field<string>("Property Name").Trim().ToUpper().Contains("APPROV")
                                                 select n;

                            int lintApprovalStatusCount = larrApprovalStatus.Count();
                            if (lintApprovalStatusCount > 0)
                            {
                                larrApprovalStatus.CopyToDataTable();
                            }

                            //Populate property values for the file properties fields available.
                            for (lintCount = 0; lintCount < mdtProperties.Rows.Count; lintCount++)
                            {
                                // The Content Type row is skipped because SetFilterDataTableValues
                                // already set its Value and SPActualName; it still gets the
                                // required marker further down.
                                if (mdtProperties.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() != "CONTENT TYPE")
                                {
                                    lstrPropertyName = string.Empty;
                                    lstrPropertyName = mdtProperties.Rows[lintCount]["DisplayName"].ToString().Trim();
                                    if (lstrPropertyName.Trim().ToUpper() == "TITLE")
                                    {
                                        // Title gets "Title" as its server name up front; a
                                        // matching file property below replaces it with that
                                        // property's actual name.
                                        mdtProperties.Rows[lintCount]["SPActualName"] = "Title";
                                    }
                                    // This selection matches names exactly and case-sensitively,
                                    // while the inner loop compares them case-insensitively.
                                    larrAppProperties = from n in mdtFileProperties.AsEnumerable()
                                                        where n.Field<string>("Property Name") == lstrPropertyName.Trim()
                                                        select n;
                                    IEnumerable<DataRow> larrProp = larrAppProperties;
                                    int i = larrProp.Count();

                                    if (i > 0)
                                    {
                                        // CopyToDataTable throws on an empty sequence, so it runs
                                        // only when at least one row matched.
                                        ldtFileProperties = larrProp.CopyToDataTable();
                                    }

                                    if (ldtFileProperties != null && ldtFileProperties.Rows.Count > 0)
                                    {
                                        for (int llngCount = 0; llngCount < ldtFileProperties.Rows.Count; llngCount++)
                                        {
                                            lstrProperName = string.Empty;
                                            lstrProperName = ldtFileProperties.Rows[llngCount]["Property Name"].ToString().Trim();
                                            if (lstrPropertyName.Trim().ToUpper() == lstrProperName.Trim().ToUpper())
                                            {

                                                // Any value that is exactly "0" or "1" becomes "No"
                                                // or "Yes", whatever the field's type.
                                                if (ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim().ToUpper() == "0")
                                                {
                                                    ldtFileProperties.Rows[llngCount]["Property Value"] = "No";
                                                }
                                                else if (ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim().ToUpper() == "1")
                                                {
                                                    ldtFileProperties.Rows[llngCount]["Property Value"] = "Yes";
                                                }

                                                // Values containing "#" keep only the text after the
                                                // separators: "a#b" gives "b", and "a#b#c" gives
                                                // "bc", each part trimmed and joined without a
                                                // separator.
                                                if (ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim().Contains("#"))
                                                {
                                                    string[] larrPropValue = System.Text.RegularExpressions.Regex.Split(ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim(), "#");
                                                    if (larrPropValue.Length > 0)
                                                    {

                                                        if (larrPropValue.Length == 2)
                                                        {
                                                            ldtFileProperties.Rows[llngCount]["Property Value"] = larrPropValue[1].Trim();
                                                        }
                                                        else
                                                        {
                                                            ldtFileProperties.Rows[llngCount]["Property Value"] = string.Empty;
                                                            for (int llngPropCount = 1; llngPropCount < larrPropValue.Length; llngPropCount++)
                                                            {
                                                                ldtFileProperties.Rows[llngCount]["Property Value"] += larrPropValue[llngPropCount].Trim();
                                                            }
                                                        }
                                                    }
                                                }

                                                // For the four audit fields an empty value never
                                                // overwrites what the row already has; every other
                                                // property takes the file value even when it is
                                                // empty.
                                                if (lstrProperName.Trim().ToUpper() == "CREATEDBY" || lstrProperName.Trim().ToUpper() == "MODIFIEDBY" ||
                                                    lstrProperName.Trim().ToUpper() == "CREATED" || lstrProperName.Trim().ToUpper() == "MODIFIED")
                                                {
                                                    if (ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim() != string.Empty)
                                                    {
                                                        mdtProperties.Rows[lintCount]["Value"] = ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim();
                                                    }
                                                }
                                                else
                                                {
                                                    mdtProperties.Rows[lintCount]["Value"] = ldtFileProperties.Rows[llngCount]["Property Value"].ToString().Trim();
                                                }
                                                // The server name from the file property replaces
                                                // any earlier one, including the Title default set
                                                // above.
                                                mdtProperties.Rows[lintCount]["SPActualName"] = ldtFileProperties.Rows[llngCount]["Property Actual Name"].ToString().Trim();

                                            }
                                        }
                                    }
                                }

                                // Required rows get the red-dot image bytes; this happens only
                                // when file properties were found, so without them no row carries
                                // the marker.
                                if (mdtProperties.Rows[lintCount]["Required"].ToString().Trim().ToUpper() == "TRUE")
                                {
                                    mdtProperties.Rows[lintCount]["Image"] = GetBinaryDataFromImage();
                                }
                            }

                        }
                    }
                }

                // An empty table disables the grid so nothing can be edited or selected.
                if (mdtProperties.Rows.Count == 0)
                {
                    dgProperties.IsEnabled = false;
                }
                else
                {
                    dgProperties.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the partly built mdtProperties is still returned, so the caller may
                // bind a table with missing values.
                Helper.WriteToLogFile("UC_PropertyWindow.GetPropertiesWithValues_" +
                    ex.Message.ToString(), LoggingLevel.Error);
            }
            return mdtProperties;
        }

        /// <summary>
        /// Method to set column values for hidden and readonly
        /// </summary>
        public void SetColumnValues()
        {
            // Blank Hidden, ReadOnly and Required cells become the strings "TRUE" or "FALSE" here;
            // FilterDatatable's Select expressions and the later string comparisons rely on every
            // row having one of them.
            for (int lintCount = 0; lintCount < mdtField.Rows.Count; lintCount++)
            {
                if (mdtField.Rows[lintCount]["Hidden"].ToString() == string.Empty)
                {
                    mdtField.Rows[lintCount]["Hidden"] = "FALSE";
                }

                // The content type's own name, from row 0 of the ContentType table, tells a folder
                // content type apart; the comparison with "Folder" is case-sensitive.
                if (mdsPropertyContentType.Tables["ContentType"].Rows[0]["Name"].ToString() != "Folder")
                {
                    if (mdtField.Rows[lintCount]["ReadOnly"].ToString() == string.Empty)
                    {
                        // For non-folders a blank ReadOnly becomes TRUE for User fields and FALSE
                        // for all others; Name and Parent ID are then forced to read-only whatever
                        // their value.
                        if (mdtField.Rows[lintCount]["Type"].ToString().Trim().ToUpper() == "USER")
                        {
                            mdtField.Rows[lintCount]["ReadOnly"] = "TRUE";
                        }
                        else
                        {
                            mdtField.Rows[lintCount]["ReadOnly"] = "FALSE";
                        }
                    }
                    if (mdtField.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() == "NAME" || mdtField.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() == "PARENT ID")
                    {
                        mdtField.Rows[lintCount]["ReadOnly"] = "TRUE";
                    }
                }
                else
                {
                    //for folders assigning readonly not to be true
                    if (mdtField.Columns.Contains("ReadOnly"))
                    {
                        // For folders an existing ReadOnly value is kept, except that User fields
                        // and the Name, Parent ID and Content Type fields are forced to TRUE and
                        // blank values become FALSE.
                        if (mdtField.Rows[lintCount]["Type"].ToString().Trim().ToUpper() == "USER")
                        {
                            mdtField.Rows[lintCount]["ReadOnly"] = "TRUE";
                        }
                        if (mdtField.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() == "NAME" || mdtField.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() == "PARENT ID" || mdtField.Rows[lintCount]["DisplayName"].ToString().Trim().ToUpper() == "CONTENT TYPE")
                        {
                            mdtField.Rows[lintCount]["ReadOnly"] = "TRUE";
                        }
                        if (mdtField.Rows[lintCount]["ReadOnly"].ToString().Trim() == string.Empty)
                        {
                            mdtField.Rows[lintCount]["ReadOnly"] = "FALSE";
                        }
                    }
                    else
                    {
                        // When the Field table has no ReadOnly column, it is added on the first
                        // row and that row is set to TRUE; every later row then finds the column
                        // and takes the branch above.
                        DataColumn ldcReadOnly = new DataColumn();
                        ldcReadOnly.DataType = System.Type.GetType("System.String");
                        ldcReadOnly.ColumnName = "ReadOnly";
                        mdtField.Columns.Add(ldcReadOnly);

                        mdtField.Rows[lintCount]["ReadOnly"] = "TRUE";
                    }

                }

                // A blank Required value becomes FALSE, so only fields the server marks required
                // show the marker and block saving.
                if (mdtField.Rows[lintCount]["Required"].ToString() == string.Empty)
                {
                    mdtField.Rows[lintCount]["Required"] = "FALSE";
                }
            }
        }

        /// <summary>
        /// Filters the datatable of the fields with the selected options 
        /// </summary>
        /// <param name="pstrTypeOfProperty">Filter Option</param>
        public void FilterDatatable(string pstrTypeOfProperty)
        {
            DataRow[] dr = null;

            // The filter names are matched exactly and case-sensitively; any other value adds
            // nothing.
            switch (pstrTypeOfProperty)
            {
                case "Show All Properties":
                    // Show All keeps every field, hidden and read-only ones included, except the
                    // Select and Links fields.
                    foreach (DataRow drRows in mdtField.Rows)
                    {
                        if (drRows["DisplayName"].ToString() != "Select" && drRows["DisplayName"].ToString() != "Links")
                        {
                            SetFilterDataTableValues(drRows, "Show All Properties");
                        }
                    }
                    break;

                case "Show Editable Properties":
                    if (mdsPropertyContentType.Tables["ContentType"].Rows[0]["Name"].ToString() != "Folder")
                    {
                        // Both branches apply the same filter; because SetColumnValues has filled
                        // every blank Hidden and ReadOnly cell, each row has a value to compare.
                        dr = mdtField.Select("Hidden <> 'TRUE' and ReadOnly <> 'TRUE'");
                    }
                    else
                    {
                        dr = mdtField.Select("Hidden <> 'TRUE' and ReadOnly <> 'TRUE'");
                    }

                    foreach (DataRow drRows in dr)
                    {
                        // The editable view also drops the approval fields and Content Type, so
                        // the content type cannot be changed from this view.
                        if (drRows["DisplayName"].ToString() != "Select" && drRows["DisplayName"].ToString() != "Links"
                                && drRows["DisplayName"].ToString() != "Approval Status" && drRows["DisplayName"].ToString() != "Approver Comments"
                                && drRows["DisplayName"].ToString() != "Content Type")
                        {
                            SetFilterDataTableValues(drRows, "Show Editable Properties");
                        }
                    }
                    break;

                case "Show Required Properties":
                    // The required view keeps Content Type when it is required, but drops Select,
                    // Links and the approval fields.
                    dr = mdtField.Select("Required = 'TRUE'");

                    foreach (DataRow drRows in dr)
                    {
                        if (drRows["DisplayName"].ToString() != "Select" && drRows["DisplayName"].ToString() != "Links"
                            && drRows["DisplayName"].ToString() != "Approval Status" && drRows["DisplayName"].ToString() != "Approver Comments")
                        {
                            SetFilterDataTableValues(drRows, "Show Required Properties");
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Sets for the new column name,old column name,datatype and value type
        /// </summary>
        /// <param name="pdrDataTableRows"></param>
        public void SetFilterDataTableValues(DataRow pdrDataTableRows, string pstrTypeOfProperty)
        {
            string lstrValueType = string.Empty;
            string lstrFieldID = string.Empty;
            string lstrID = string.Empty;
            string lstrDisplayName = string.Empty;
            string lstrReadOnly = string.Empty;
            string lstrRequired = string.Empty;

            // Six columns are copied from the field row; Value and SPActualName stay empty here
            // except for Content Type, and GetPropertiesWithValues fills them later.
            lstrFieldID = pdrDataTableRows["Field_Id"].ToString();
            lstrID = pdrDataTableRows["ID"].ToString();
            lstrDisplayName = pdrDataTableRows["DisplayName"].ToString();
            lstrValueType = pdrDataTableRows["Type"].ToString();
            lstrRequired = pdrDataTableRows["Required"].ToString();
            lstrReadOnly = pdrDataTableRows["ReadOnly"].ToString();

            DataRow pdtPropertyTableRow = mdtProperties.NewRow();
            pdtPropertyTableRow["Field_Id"] = lstrFieldID;
            pdtPropertyTableRow["ID"] = lstrID;
            pdtPropertyTableRow["DisplayName"] = lstrDisplayName;
            pdtPropertyTableRow["Type"] = lstrValueType;
            pdtPropertyTableRow["ReadOnly"] = lstrReadOnly;
            pdtPropertyTableRow["Required"] = lstrRequired;

            if (lstrDisplayName == "Content Type")
            {
                // The Content Type row shows the name of the content type whose fields are being
                // listed and uses "ContentType" as its server name.
                pdtPropertyTableRow["Value"] = mdsPropertyContentType.Tables["ContentType"].Rows[0]["Name"].ToString();
                pdtPropertyTableRow["SPActualName"] = "ContentType";
            }

            // For an item whose type is "Folder" (any case) every field except Title is added,
            // whatever the filter.
            if (mstrFileType.Trim().ToUpper() == "FOLDER")
            {
                if (lstrDisplayName.Trim().ToUpper() != "TITLE")
                {
                    mdtProperties.Rows.Add(pdtPropertyTableRow);
                }
            }
            else
            {
                if (pstrTypeOfProperty.Trim() == "Show All Properties")
                {
                    // In the Show All view the four audit fields also use their display name as
                    // the server name; in every case the row is added.
                    if (lstrDisplayName.Trim().ToUpper() == "CREATEDBY" || lstrDisplayName.Trim().ToUpper() == "MODIFIEDBY" ||
                        lstrDisplayName.Trim().ToUpper() == "CREATED" || lstrDisplayName.Trim().ToUpper() == "MODIFIED")
                    {
                        pdtPropertyTableRow["SPActualName"] = lstrDisplayName.Trim();
                        mdtProperties.Rows.Add(pdtPropertyTableRow);
                    }
                    else
                    {
                        mdtProperties.Rows.Add(pdtPropertyTableRow);
                    }
                }
                else
                {
                    mdtProperties.Rows.Add(pdtPropertyTableRow);
                }
            }
        }

        /// <summary>
        /// Adds new columns for the properties
        /// </summary>
        /// <param name="pdtPropertyTable">Datatable where the new columns will be added</param>
        public void AddNewPropertyColumns(DataTable pdtPropertyTable)
        {

            // Builds the grid table's schema: eight string columns and a byte-array Image column.
            // The names are read elsewhere in this class by exact string, and a table can take
            // these columns only once, because a second Add with the same name throws.
            DataColumn dcFieldID = new DataColumn();
            dcFieldID.DataType = System.Type.GetType("System.String");
            dcFieldID.ColumnName = "Field_Id";
            pdtPropertyTable.Columns.Add(dcFieldID);

            DataColumn dcID = new DataColumn();
            dcID.DataType = System.Type.GetType("System.String");
            dcID.ColumnName = "ID";
            pdtPropertyTable.Columns.Add(dcID);

            DataColumn dcName = new DataColumn();
            dcName.DataType = System.Type.GetType("System.String");
            dcName.ColumnName = "DisplayName";
            pdtPropertyTable.Columns.Add(dcName);

            DataColumn dcValue = new DataColumn();
            dcValue.DataType = System.Type.GetType("System.String");
            dcValue.ColumnName = "Value";
            pdtPropertyTable.Columns.Add(dcValue);

            DataColumn dcValueType = new DataColumn();
            dcValueType.DataType = System.Type.GetType("System.String");
            dcValueType.ColumnName = "Type";
            pdtPropertyTable.Columns.Add(dcValueType);

            DataColumn dcReadOnly = new DataColumn();
            dcReadOnly.DataType = System.Type.GetType("System.String");
            dcReadOnly.ColumnName = "ReadOnly";
            pdtPropertyTable.Columns.Add(dcReadOnly);

            DataColumn dcSPActualName = new DataColumn();
            dcSPActualName.DataType = System.Type.GetType("System.String");
            dcSPActualName.ColumnName = "SPActualName";
            pdtPropertyTable.Columns.Add(dcSPActualName);

            DataColumn dcRequired = new DataColumn();
            dcRequired.DataType = System.Type.GetType("System.String");
            dcRequired.ColumnName = "Required";
            pdtPropertyTable.Columns.Add(dcRequired);

            //For dispalying a red dot if the property is required
            DataColumn dcImage = new DataColumn();
            // Holds the encoded red-dot image that marks a required property.
            dcImage.DataType = System.Type.GetType("System.Byte[]");
            dcImage.ColumnName = "Image";
            pdtPropertyTable.Columns.Add(dcImage);
        }


        /// <summary>
        /// Method to set the approve status values to the datatable
        /// </summary>
        /// <param name="pdtApproveStatusTable">Datatable with approvestatus in it.</param>
        /// <param name="mdtPropertiesTable">Datatable to which the values have to be added from the pdtApprovestatusTable</param>
        public void SetApproveStatus(DataTable pdtApproveStatusTable, DataTable mdtPropertiesTable)
        {
            string lstrApproveComments = string.Empty;
            string lstrApprovalValue = string.Empty;
            string lstrApprvComActualName = string.Empty;
            string lstrApprovActualName = string.Empty;

            if (pdtApproveStatusTable != null && pdtApproveStatusTable.Rows.Count > 0)
            {
                // Scans for the Approver Comments and Approval Status rows by case-insensitive
                // name; if a name occurs more than once, the last row wins.
                for (int lintCount = 0; lintCount < pdtApproveStatusTable.Rows.Count; lintCount++)
                {
                    if (pdtApproveStatusTable.Rows[lintCount]["Property Name"].ToString().Trim().ToUpper() == "APPROVER COMMENTS")
                    {
                        lstrApproveComments = pdtApproveStatusTable.Rows[lintCount]["Property Value"].ToString().Trim();
                        lstrApprvComActualName = pdtApproveStatusTable.Rows[lintCount]["Property Actual Name"].ToString().Trim();
                    }
                    else if (pdtApproveStatusTable.Rows[lintCount]["Property Name"].ToString().Trim().ToUpper() == "APPROVAL STATUS")
                    {
                        lstrApprovalValue = pdtApproveStatusTable.Rows[lintCount]["Property Value"].ToString().Trim();
                        lstrApprovActualName = pdtApproveStatusTable.Rows[lintCount]["Property Actual Name"].ToString().Trim();
                    }
                }

                // The two rows are added only in the Show All view. They are created by
                // mdtProperties, so mdtPropertiesTable must be that same table, because
                // DataRowCollection rejects a row created by another table.
                if (TypeOfProperty == "Show All Properties")
                {
                    //Insert the approve status and approver comments as the first rows...
                    DataRow ldrNewRow = mdtProperties.NewRow();
                    // These rows have no field of their own, so a new GUID gives each a distinct
                    // ID.
                    ldrNewRow["ID"] = System.Guid.NewGuid().ToString();
                    ldrNewRow["DisplayName"] = "Approval Status";

                    // The numeric status becomes text: "1" gives "Rejected", and an empty or
                    // unknown value falls to "Pending", just like "2".
                    switch (lstrApprovalValue)
                    {
                        case "0":        //Approved
                            lstrApprovalValue = "Approved";
                            break;
                        case "1":        //Rejected
                            lstrApprovalValue = "Rejected";
                            break;
                        case "2":        //Pending
                            lstrApprovalValue = "Pending";
                            break;
                        default:
                            lstrApprovalValue = "Pending";
                            break;
                    }
                    ldrNewRow["Value"] = lstrApprovalValue;
                    ldrNewRow["Type"] = "Text";
                    ldrNewRow["ReadOnly"] = "TRUE";
                    ldrNewRow["SPActualName"] = lstrApprovActualName;
                    ldrNewRow["Required"] = "FALSE";
                    // Inserted at positions 0 and 1, so the status comes first and the comments
                    // second, above all field rows.
                    mdtPropertiesTable.Rows.InsertAt(ldrNewRow, 0);

                    ldrNewRow = mdtProperties.NewRow();
                    ldrNewRow["ID"] = System.Guid.NewGuid().ToString();
                    ldrNewRow["DisplayName"] = "Approver Comments";
                    ldrNewRow["Value"] = lstrApproveComments;
                    ldrNewRow["Type"] = "Text";
                    ldrNewRow["ReadOnly"] = "TRUE";
                    ldrNewRow["SPActualName"] = lstrApprvComActualName;
                    ldrNewRow["Required"] = "FALSE";

                    mdtPropertiesTable.Rows.InsertAt(ldrNewRow, 1);
                }
            }
        }

        /// <summary>
        /// Method to get a binary data from iamge file
        /// </summary>
        public byte[] GetBinaryDataFromImage()
        {
            Bitmap ldrsContentImage = null;
            System.IO.MemoryStream lmemImage;
            try
            {
                // The red dot comes from the project's resources and is encoded again as PNG on
                // every call, once for each required row.
                ldrsContentImage = ConnectorUI.Properties.Resources.redDot;
                lmemImage = new System.IO.MemoryStream();
                
                if (ldrsContentImage != null)
                {
                    ldrsContentImage.Save(lmemImage, ImageFormat.Png);
                    // GetBuffer returns the stream's underlying array, whose length can exceed the
                    // number of bytes written.
                    return lmemImage.GetBuffer();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.GetBinaryDataFromImage_" +
                     ex.Message.ToString(), LoggingLevel.Error);
                // A null result leaves the row's Image cell empty.
                return null;
            }
        }


        /// <summary>
        /// Method to get the file properties which are set and available in the side bar
        /// </summary>
        /// <param name="pstrSiteURL"></param>
        /// <param name="pstrItemURL"></param>
        /// <param name="pstrUserID"></param>
        /// <param name="pstrPassword"></param>
        /// <param name="pstrDomain"></param>
        public DataTable GetFileProperties(string pstrSiteURL, string pstrItemURL,
            string pstrUserID, string pstrPassword, string pstrDomain)
        {
            // If the fetch or the row access throws before AddNewColumn runs, this table is
            // returned without columns or rows, and the caller treats it as having no file
            // properties.
            DataTable ldtFileProperties = new DataTable();
            try
            {
                string lstrMetadatedefaults = string.Empty;
                string lstrActualFilename = string.Empty;
                DataRow ldrFileProperty = null;
                string lstrSelectedFileURL = string.Empty;

                // The item row is fetched again here, separately from the fetch in
                // PopulateProperties; only row 0 is used.
                DataTable ldtProperty = Connector.GetFileProperties(pstrSiteURL, pstrItemURL,
                        pstrUserID, pstrPassword, pstrDomain, out lstrMetadatedefaults);

                System.Text.RegularExpressions.Regex lrexMetaInfo = new System.Text.RegularExpressions.Regex(@"( \w*:\w{2}\|)");
                string[] larrMetaInfo = lrexMetaInfo.Split(ldtProperty.Rows[0]["ows_MetaInfo"].ToString());

                AddNewColumn(ldtFileProperties);

                // One output row is made for each side panel field, in that table's order, whether
                // or not the server row has a matching column.
                if (MainframeControl.SidePanelControl.mdtPropertyFields.Rows.Count > 0)
                {
                    foreach (DataRow ldr in MainframeControl.SidePanelControl.mdtPropertyFields.Rows)
                    {
                        //Adding a new row
                        ldrFileProperty = ldtFileProperties.NewRow();

                        //Adding the column value from the old values
                        ldrFileProperty["Property Name"] = ldr["DisplayName"];

                        // The server column for a field is "ows_" followed by its InternalName.
                        if (ldtProperty.Columns.Contains("ows_" + ldr["InternalName"].ToString().Trim()))
                        {
                            // Created and Modified are parsed with Convert.ToDateTime under the
                            // current culture and written as month/day/two-digit year and 12-hour
                            // time with AM or PM.
                            if (ldr["InternalName"].ToString().Trim().ToUpper() == "CREATED" ||
                                ldr["InternalName"].ToString().Trim().ToUpper() == "MODIFIED")
                            {
                                string lstrDateTime = ldtProperty.Rows[0]["ows_" + ldr["InternalName"].ToString().Trim()].ToString();
                                DateTime ldtDate = Convert.ToDateTime(lstrDateTime);

                                // Created and Modified are moved to local time only when the
                                // server table has an ows_norvevikURL column.
                                if (ldtProperty.Columns.Contains("ows_norvevikURL"))
                                {
                                    System.TimeZone currentTimeZone = System.TimeZone.CurrentTimeZone;
                                    DateTime localTime = currentTimeZone.ToLocalTime(ldtDate);
                                    ldrFileProperty["Property Value"] = localTime.ToString("M/d/yy h:mm tt");
                                }
                                else
                                {
                                    ldrFileProperty["Property Value"] = ldtDate.ToString("M/d/yy h:mm tt");
                                }
                            }
                            else
                            {
                                //For all other columns the metainfo values properly
                                //Converting the right property to the value
                                ldrFileProperty["Property Value"] = ldtProperty.Rows[0]["ows_" + ldr["InternalName"].ToString().Trim()];
                            }
                        }
                        else
                        {
                            // A field without a server column gets a null value, which reads back
                            // as an empty string.
                            ldrFileProperty["Property Value"] = null;
                        }
                        //Adding a column for setting the Original SP name
                        ldrFileProperty["Property Actual Name"] = ldr["InternalName"].ToString().Trim();

                        //Set value for Modified By
                        if (ldrFileProperty["Property Actual Name"].ToString().Trim().Equals("Modified_x0020_By"))
                        {
                            // Modified By takes its value from column 6 of the item row by
                            // position, so it depends on the column order of the fetched table; a
                            // blank value there leaves any earlier value in place.
                            if (ldtProperty.Rows[0][6].ToString().Trim() != string.Empty)
                            {
                                ldrFileProperty["Property Value"] = ldtProperty.Rows[0][6].ToString().Trim();
                            }
                        }

                        //Set value for Created By
                        if (ldrFileProperty["Property Actual Name"].ToString().Trim().Equals("Created_x0020_By"))
                        {
                            // Created By does the same with column 4.
                            if (ldtProperty.Rows[0][4].ToString().Trim() != string.Empty)
                            {
                                ldrFileProperty["Property Value"] = ldtProperty.Rows[0][4].ToString().Trim();
                            }
                        }

                        ldtFileProperties.Rows.Add(ldrFileProperty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows built before a failure stay in the returned table.
                Helper.WriteToLogFile("UC_PropertyWindow.GetFileProperties_" + ex.Message.ToString(),
                        LoggingLevel.Error);
            }

            return ldtFileProperties;
        }


        /// <summary>
        /// Method to add the columns for file property Datatable
        /// </summary>
        public void AddNewColumn(DataTable pdtProperties)
        {
            // Creates the three string columns that GetPropertiesWithValues and SetApproveStatus
            // read by name.
            DataColumn ldtNewCol = new DataColumn();
            ldtNewCol.ColumnName = "Property Name";
            ldtNewCol.DataType = System.Type.GetType("System.String");
            pdtProperties.Columns.Add(ldtNewCol);

            DataColumn ldtNewCol1 = new DataColumn();
            ldtNewCol1.ColumnName = "Property Value";
            ldtNewCol1.DataType = System.Type.GetType("System.String");
            pdtProperties.Columns.Add(ldtNewCol1);

            DataColumn ldtNewCol2 = new DataColumn();
            ldtNewCol2.ColumnName = "Property Actual Name";
            ldtNewCol2.DataType = System.Type.GetType("System.String");
            pdtProperties.Columns.Add(ldtNewCol2);
        }

        private void cmbPropertyCombo_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The combo is stored so cmbPropertyCombo_SelectionChanged can read it; each
                // loaded combo replaces the previous one.
                cmbCombo = sender as ComboBox;
                string lstrChoiceID = String.Empty;
                // The grid's selected row decides which field's choices are loaded; with no
                // selection the index is -1, the row access throws and the failure is only logged.
                int lintGridSelectedIndex = dgProperties.SelectedIndex;
                DataTable ldtGridData = dgProperties.DataContext as DataTable;

                if (ldtGridData != null && ldtGridData.Rows.Count > 0)
                {
                    //Get the right choice ID from the choices based on the content type ID of the 
                    //file...
                    if (mdtChoices != null && mdtChoices.Rows.Count > 0)
                    {
                        // The first Choices row whose Field_Id equals the selected row's Field_Id
                        // gives the CHOICES_Id.
                        for (int lintCount = 0; lintCount < mdtChoices.Rows.Count; lintCount++)
                        {
                            if (mdtChoices.Rows[lintCount]["Field_Id"].ToString().Trim() ==
                                ldtGridData.Rows[lintGridSelectedIndex]["Field_Id"].ToString().Trim())
                            {
                                lstrChoiceID = mdtChoices.Rows[lintCount]["CHOICES_Id"].ToString().Trim();
                                break;
                            }
                        }
                    }

                    if (lstrChoiceID != string.Empty)
                    {
                        //Get the right choice from the choice table
                        if (mdtChoice != null && mdtChoice.Rows.Count > 0)
                        {
                            mdtChoice = mdsPropertyContentType.Tables["Choice"];
                            // The filter is set on the shared DefaultView and stays on it after
                            // this method; ToTable copies only the rows that pass it.
                            mdtChoice.DefaultView.RowFilter = "CHOICES_Id=" + lstrChoiceID;
                            DataView ldvTable = mdtChoice.DefaultView;
                            DataTable ldtChoices = ldvTable.ToTable();
                            if (ldtChoices != null && ldtChoices.Rows.Count > 0)
                            {
                                foreach (DataRow ldrRow in ldtChoices.Rows)
                                {
                                    // The choices Folder and Form (any case) are left out of the
                                    // list.
                                    if (ldrRow["CHOICE_Text"].ToString().Trim().ToUpper() !=
                                        "FOLDER" && ldrRow["CHOICE_Text"].ToString().Trim().ToUpper() !=
                                        "FORM")
                                    {
                                        cmbCombo.Items.Add(ldrRow["CHOICE_Text"].ToString().Trim());
                                    }
                                }
                                //Added to set the value of the combo box 
                                cmbCombo.SelectedItem = ldtGridData.Rows[lintGridSelectedIndex]["Value"].ToString().Trim();
                            }
                        }
                    }
                }
  
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.cmbPropertyCombo_Loaded_" +
                   ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        private void dgProperties_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void dgProperties_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // Each click picks the editing template from the selected row's Type; the
                // "Readonly" lookup finds the ReadOnly column because DataTable column names match
                // without regard to case.
                int lintSelectedCell = dgProperties.SelectedIndex;
                if (lintSelectedCell != -1)
                {
                    DataTable ldtGridData = dgProperties.DataContext as DataTable;
                    if (ldtGridData != null && ldtGridData.Rows.Count > 0)
                    {
                        switch (ldtGridData.Rows[lintSelectedCell]["Type"].ToString().Trim().ToUpper())
                        {
                            case "TEXT":
                                SetCellTemplate(ldtGridData.Rows[lintSelectedCell]["Readonly"].ToString().Trim(), "CellTemplateText");
                                break;

                            case "CHOICE":
                                SetCellTemplate(ldtGridData.Rows[lintSelectedCell]["Readonly"].ToString().Trim(), "CellTemplateChoice");
                                break;

                            case "DATETIME":
                                SetCellTemplate(ldtGridData.Rows[lintSelectedCell]["Readonly"].ToString().Trim(), "CellTemplateDateTime");
                                break;

                            case "BOOLEAN":
                                SetCellTemplate(ldtGridData.Rows[lintSelectedCell]["Readonly"].ToString().Trim(), "CellTemplateBoolean");
                                break;

                            case "NOTE":
                                SetCellTemplate(ldtGridData.Rows[lintSelectedCell]["Readonly"].ToString().Trim(), "CellTemplateNote");
                                break;

                            default:
                                // Any other type, such as User, is treated as read-only, which
                                // cancels editing.
                                SetCellTemplate("True", "");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.dgProperties_MouseLeftButtonUp_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        public void SetCellTemplate(string pstrReadOnly, string pstrResource)
        {
            // Only a ReadOnly value of "FALSE" (any case) allows editing; blank or any other value
            // counts as read-only.
            if (pstrReadOnly.Trim().ToUpper() == "FALSE")
            {
                // The template is looked up by key from the grid's resources and set on the single
                // Value column, so it applies to whichever row is being edited; a missing key
                // throws and the caller logs it.
                dcValue.CellEditingTemplate = (DataTemplate)dgProperties.FindResource(pstrResource);
                dgProperties.BeginEdit();
            }
            else
            {
                dcValue.CellEditingTemplate = null;
                dgProperties.CancelEdit();
            }
        }

        private void cmbPropertyCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Nothing happens until a property combo has loaded and been stored.
                if (cmbCombo != null)
                {
                    int lintSelectedIndex = dgProperties.SelectedIndex;
                    DataTable ldtDgProperties = dgProperties.DataContext as DataTable;
                    if (ldtDgProperties != null && ldtDgProperties.Rows.Count > 0)
                    {
                        // Only a choice that differs from the row's stored value, compared
                        // case-insensitively, is acted on; the selection made on load is equal and
                        // passes through.
                        if (cmbCombo.SelectedItem.ToString().Trim().ToUpper() != ldtDgProperties.Rows[lintSelectedIndex]["Value"].ToString().Trim().ToUpper())
                        {
                            // Only the Content Type row triggers a reload; other choice changes
                            // are not written to the table here.
                            if (ldtDgProperties.Rows[lintSelectedIndex]["DisplayName"].ToString().Trim().ToUpper() == "CONTENT TYPE")
                            {
                                // The chosen name is turned into an ID; if no content type
                                // matches, mstrContentTypeID keeps its previous value and that is
                                // used for the reload.
                                foreach (DataRow ldr in mdtContentType.Rows)
                                {
                                    if (cmbCombo.SelectedItem.ToString().Trim().ToUpper() == ldr["Name"].ToString().Trim().ToUpper())
                                    {
                                        mstrContentTypeID = ldr["ID"].ToString().Trim();
                                        break;
                                    }
                                }

                                if (mstrContentTypeID != string.Empty)
                                {
                                    // The grid is rebuilt with the new content type's fields and
                                    // values read again from the server, so any unsaved edits in
                                    // the grid are replaced.
                                    dgProperties.DataContext = GetPropertiesWithValues(MainframeControl.mobjSite.URL,
                                            mstrItemURL, MainframeControl.mobjSite.UserID, MainframeControl.mobjSite.Password,
                                            MainframeControl.mobjSite.Domain, mstrContentTypeID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.cmbPropertyCombo_SelectionChanged_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        public void UpdateProperties()
        {
            try
            {
                string lstrErrorMessage = string.Empty;
                string lstrReturnValue = String.Empty;

                // The whole grid table is sent, display-only rows included.
                DataTable ldtGridDatas = dgProperties.DataContext as DataTable;

                // A blank required value stops the save after CheckForReqProperties has shown its
                // message.
                if (CheckForReqProperties(ldtGridDatas))
                {
                    // mstrParentID comes from the content-type match in PopulateProperties; an
                    // empty return value means the update succeeded.
                    Connector.UpdateFile(MainframeControl.mobjSite.URL, mstrSelectedFileURL, mstrParentID, ldtGridDatas,
                            MainframeControl.mobjSite.UserID, MainframeControl.mobjSite.Password, MainframeControl.mobjSite.Domain,
                            out lstrReturnValue);

                    if (lstrReturnValue.Trim() == string.Empty)
                    {
                        if (mblnFromCheckIn)
                        {
                            // After a save started from check-in, the check-in is run through the
                            // context-menu handler, the button style is reset and the flag
                            // cleared, so the next save is a plain update.
                            MainframeControl.SidePanelControl.moContextMenu.lmiCheckInFileMenu_Click(null, null);
                            MainframeControl.VersionHistoryWindow.btnUpdateProperties.Style = (Style)FindResource("btnApplyProperties");
                            mblnFromCheckIn = false;
                        }
                        // The file name is stored so the side panel can select the item again
                        // after its list refreshes.
                        MainframeControl.SidePanelControl.mstrSelectedItem = mstrFileName.Trim();

                        try
                        {
                            // The list is refreshed only when the main frame has content, and
                            // refresh failures are swallowed, so a successful save is never logged
                            // as an error.
                            if (MainframeControl.SidePanelControl._mainFrame.NavigationService.Content != null)
                            {
                                MainframeControl.SidePanelControl.RefreshList();
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    else
                    {
                        // Only a "not checked out" reply shows a message; any other error text is
                        // ignored.
                        if (lstrReturnValue.Trim().ToUpper().Contains("NOT CHECKED OUT"))
                        {
                            ConnectorHelper.ShowMessage("The file '" + mstrFileName + "' is not checked out.  You must check out this document before making changes.",
                                "Properties", "OK", "Exclamation");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.UpdateProperties_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }

        public bool RequiredPropertiesFullFilled()
        {
            try
            {
                string lstrSelectedFileURL = string.Empty;
                // The item to check comes from the side panel list's selected row; its URL is
                // unescaped, and its type is read from the column named with a single space.
                int lintGridSelectedIndex = MainframeControl.SidePanelControl.lstSharePointSiteDocLib.SelectedIndex;
                DataTable ldtGridData = MainframeControl.SidePanelControl.lstSharePointSiteDocLib.DataContext as DataTable;
                lstrSelectedFileURL = Uri.UnescapeDataString(ldtGridData.Rows[lintGridSelectedIndex]["URL"].ToString().Trim());

                // The check always uses the Show All view, and TypeOfProperty keeps that value
                // afterwards.
                TypeOfProperty = "Show All Properties";
                // Running with true fills mdtCheckReqProperties without rebinding the grid, though
                // PopulateProperties still refreshes the side panel fields and the stored item
                // fields.
                PopulateProperties(lstrSelectedFileURL, ldtGridData.Rows[lintGridSelectedIndex][" "].ToString().Trim()
                            , lintGridSelectedIndex, true);

                // An empty or missing table, for example when no content type matched, counts as
                // fulfilled.
                if (mdtCheckReqProperties != null && mdtCheckReqProperties.Rows.Count > 0)
                {
                    for (int lintCount = 0; lintCount < mdtCheckReqProperties.Rows.Count; lintCount++)
                    {
                        //If any one required property is null.. the requirement is not fulfilled.
                        if (mdtCheckReqProperties.Rows[lintCount]["Required"].ToString().Trim().ToUpper() == "TRUE" &&
                            mdtCheckReqProperties.Rows[lintCount]["Value"].ToString().Trim() == string.Empty)
                        {
                            // The first required row whose value is blank ends the check with
                            // false.
                            return false;
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_PropertyWindow.RequiredPropertiesFullFilled_" + 
                    ex.Message.ToString(), LoggingLevel.Error);
            }
            // Reached when every required value is present, and also after a logged exception, so
            // a failure counts as fulfilled.
            return true;
        }

        private bool CheckForReqProperties(DataTable pdtProperties)
        {
            try
            {
                // A null or empty table passes; the first required row with a blank value shows
                // one message and returns false, however many others are blank.
                if (pdtProperties != null && pdtProperties.Rows.Count > 0)
                {
                    foreach (DataRow dr in pdtProperties.Rows)
                    {
                        if (dr["Required"].ToString().Trim().ToUpper() == "TRUE" &&
                            dr["Value"].ToString().Trim() == string.Empty)
                        {
                            ConnectorHelper.ShowMessage("You must specify a value for all the required fields.",
                            "Properties", "OK", "Exclamation");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the check returns true, so the save goes ahead.
                Helper.WriteToLogFile("UC_PropertyWindow.CheckForReqProperties_" + ex.Message.ToString(), LoggingLevel.Error);
            }
            return true;
        }
    }
}
