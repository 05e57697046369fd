using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SharePointConnector;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for DemoWindow.xaml: picks the document library or folder that
    /// SaveToSharePoint saves to, from a tree of the configured sites, their sub-sites, libraries
    /// and folders. A node's children are read when it is first expanded.
    /// </summary>
    public partial class DemoWindow : Window
    {
        #region Variables
        /// <summary>
        /// Site the side panel shows; its node starts expanded and selected.
        /// </summary>
        private Site mobjCurrentSite;
        /// <summary>
        /// Window whose location combo receives the choice
        /// </summary>
        private SaveToSharePoint mobjSaveWindow;
        /// <summary>
        /// Child that stands in for the children of a node not yet expanded
        /// </summary>
        private const string mstrNotLoaded = "...";
        #endregion

        #region Constructor
        public DemoWindow(Site pobjCurrentSite, SaveToSharePoint pobjSaveWindow)
        {
            InitializeComponent();
            mobjCurrentSite = pobjCurrentSite;
            mobjSaveWindow = pobjSaveWindow;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows a node in the tree, with a stand-in child so that it can be expanded
        /// </summary>
        /// <param name="pobjItems">Collection to add the node to</param>
        /// <param name="pstrHeader">Text of the node</param>
        /// <param name="pobjTreeItem">Location of the node</param>
        /// <returns>The new node</returns>
        private TreeViewItem AddNode(ItemCollection pobjItems, string pstrHeader, MyTreeItem pobjTreeItem)
        {
            TreeViewItem lobjNode = new TreeViewItem();
            lobjNode.Header = pstrHeader;
            lobjNode.Tag = pobjTreeItem;
            lobjNode.Items.Add(mstrNotLoaded);
            pobjItems.Add(lobjNode);
            return lobjNode;
        }

        /// <summary>
        /// Fills the tree with the configured sites, in rank order
        /// </summary>
        private void FillTree()
        {
            SharePointSites lobjSharePointSites = new SharePointSites();
            TreeViewItem lobjNode;
            tvLocations.Items.Clear();
            foreach (Site lobjSite in lobjSharePointSites.FillSiteCombo().OrderBy(site => site.Rank))
            {
                lobjNode = AddNode(tvLocations.Items, lobjSite.Name, new MyTreeItem("SITE", lobjSite.Name, lobjSite.URL, lobjSite.URL, 0));
                if (mobjCurrentSite != null && mobjCurrentSite.URL == lobjSite.URL)
                {
                    lobjNode.IsExpanded = true;
                    lobjNode.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Reads the children of a node: the sub-sites and libraries of a site, the folders of a
        /// library or folder.
        /// </summary>
        /// <param name="pobjNode">Node being expanded for the first time</param>
        private void LoadChildren(TreeViewItem pobjNode)
        {
            MyTreeItem lobjTreeItem = (MyTreeItem)pobjNode.Tag;
            Site lobjSite = new SharePointSites().GetSite(lobjTreeItem.strSiteURL);
            DataTable ldtChildren;
            string lstrTitle;
            pobjNode.Items.Clear();
            if (lobjTreeItem.Type == "SITE")
            {
                ldtChildren = Connector.SiteDocLibraries(lobjTreeItem.URL, lobjSite.UserID, lobjSite.Password, lobjSite.Domain);
                foreach (DataRow row in ldtChildren.Rows)
                {
                    lstrTitle = row["Title"].ToString();
                    AddNode(pobjNode.Items, lstrTitle, new MyTreeItem(row[" "].ToString(), lobjTreeItem.Title + " > " + lstrTitle, row["URL"].ToString(), lobjTreeItem.strSiteURL, lobjTreeItem.Level + 1));
                }
            }
            else
            {
                ldtChildren = Connector.GetListItems(lobjTreeItem.strSiteURL, lobjTreeItem.URL, lobjSite.UserID, lobjSite.Password, lobjSite.Domain);
                if (ldtChildren != null)
                {
                    foreach (DataRow row in ldtChildren.Rows)
                    {
                        if (row[" "].ToString().Trim().ToUpper() == "FOLDER")
                        {
                            lstrTitle = row["Title"].ToString();
                            AddNode(pobjNode.Items, lstrTitle, new MyTreeItem("FOLDER", lobjTreeItem.Title + " > " + lstrTitle, row["URL"].ToString(), lobjTreeItem.strSiteURL, lobjTreeItem.Level + 1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an account from the side panel's add menu and shows it in the tree
        /// </summary>
        public void OnAddNewIgniteSiteClick()
        {
            AddAccount(false);
        }

        /// <summary>
        /// Adds a FenroDor account from the side panel's add menu and shows it in the tree
        /// </summary>
        public void OnAddNewMOCSiteClick()
        {
            AddAccount(true);
        }

        /// <summary>
        /// Opens the add dialog as MainFrame does, so that a saved site also reaches the site
        /// combos, then fills the tree again.
        /// </summary>
        /// <param name="pblnIsFenroDorSite">true for a FenroDor account</param>
        private void AddAccount(bool pblnIsFenroDorSite)
        {
            try
            {
                MainFrame lobjMainFrame = mobjSaveWindow.MainFrameControl;
                MainFrame.mobjAdnewsite = new AddNewSite(lobjMainFrame);
                MainFrame.mobjAdnewsite.isFenroDorSite = pblnIsFenroDorSite;
                MainFrame.mobjAdnewsite.SubmitClicked += new EventHandler(lobjMainFrame.adnewsite_SubmitClicked);
                MainFrame.mobjAdnewsite.ShowDialog();
                FillTree();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("DemoWindow.AddAccount() " + ex.Message, LoggingLevel.Error);
            }
        }
        #endregion

        #region Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
                FillTree();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("DemoWindow.Window_Loaded() " + ex.Message, LoggingLevel.Error);
            }
            this.Cursor = Cursors.Arrow;
        }

        private void tvLocations_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem lobjNode = e.OriginalSource as TreeViewItem;
            try
            {
                if (lobjNode != null && lobjNode.Items.Count == 1 && mstrNotLoaded.Equals(lobjNode.Items[0]))
                {
                    this.Cursor = Cursors.Wait;
                    LoadChildren(lobjNode);
                }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("DemoWindow.tvLocations_Expanded() " + ex.Message, LoggingLevel.Error);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Puts the chosen library or folder first in SaveToSharePoint's location combo, in the
        /// same form as the location it starts with, and selects it.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem lobjNode = tvLocations.SelectedItem as TreeViewItem;
            try
            {
                if (lobjNode == null || ((MyTreeItem)lobjNode.Tag).Type.ToUpper() == "SITE")
                {
                    MessageBox.Show("Please select correct folder path.", this.Title);
                    return;
                }
                MyTreeItem lobjTreeItem = (MyTreeItem)lobjNode.Tag;

                AddNewSiteList.AddNewContentItem lobjContentItem = new AddNewSiteList.AddNewContentItem();
                lobjContentItem.lblContentSiteName.Content = lobjTreeItem.Title;
                lobjContentItem.lblLastFolderPath.Content = lobjTreeItem.URL;
                ComboBoxItem lobjBoxItem = new ComboBoxItem();
                lobjBoxItem.Content = lobjContentItem;
                lobjBoxItem.Tag = lobjTreeItem;

                // A location chosen before is replaced rather than kept.
                if (((ComboBoxItem)mobjSaveWindow.cmbSiteURL.Items[0]).Content is AddNewSiteList.AddNewContentItem)
                {
                    mobjSaveWindow.cmbSiteURL.Items.RemoveAt(0);
                }
                mobjSaveWindow.cmbSiteURL.Items.Insert(0, lobjBoxItem);
                mobjSaveWindow.cmbSiteURL.SelectedIndex = 0;
                mobjSaveWindow.cmbSiteURL.ToolTip = lobjTreeItem.URL;
                mobjSaveWindow.isURLSelectedFromDocumetViewer = true;
                mobjSaveWindow.siteURL = lobjTreeItem.strSiteURL;
                this.Close();
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("DemoWindow.btnOk_Click() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
