/*
 * Builds the entries for the Next and Previous history popups. CreateListBoxItem takes a path text
 * and a "path~kind" tag and picks a style pair from the kind (FOLDER, DOCLIB or SITE) and from
 * which button asked ("NEXT" or "PREVIOUS"). It then passes that pair to AddResourceNextButton or
 * AddResourcePreviousButton, which look the style up in UC_Next or UC_Previous. Those controls are
 * set only by the four-argument constructor, and the one for the requested page must not be null.
 * GetParentSiteURL works on its own and finds the first configured site whose URL occurs inside a
 * given path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// This class for Tracking the Navigation History
    /// </summary>
    public class NavigationHistory
    {
        /// <summary>
        /// To access the SidePanel UserControl
        /// </summary>
        public SidePanel SidePanelControl { get; set; }

        /// <summary>
        /// To Access the MainFrame UserControl
        /// </summary>
        public MainFrame MainFrameControl { get; set; }

        /// <summary>
        /// To Access the UC_Previous UserControl
        /// </summary>
        public UC_Previous UC_Previous { get; set; }

        /// <summary>
        /// To Access the UC_Next UserControl
        /// </summary>
        public UC_Next UC_Next { get; set; }


        /// <summary>
        /// Constructor to access the UI elements
        /// </summary>
        /// <param name="pobjSidePanel">access the SidePanel object</param>
        /// <param name="pobjMainFrame">access the Mainframe Object</param>
        /// <param name="pobjUC_Previous">access the UC_Proevious  Object</param>
        /// <param name="pobjUC_Next">access the UC_Next  Object</param>
        public NavigationHistory(SidePanel pobjSidePanel, MainFrame pobjMainFrame, UC_Previous pobjUC_Previous, UC_Next pobjUC_Next)
        {
            // Either navigation control may be null; the fallback branch in CreateListBoxItem
            // checks UC_Previous for null before it turns to UC_Next.
            MainFrameControl = pobjMainFrame;
            SidePanelControl = pobjSidePanel;

            UC_Next = pobjUC_Next;
            UC_Previous = pobjUC_Previous;
        }


        /// <summary>
        /// Default Constructor 
        /// </summary>
        public NavigationHistory()
        { }

        /// <summary>
        /// To create the ListBoxItem dynamically which is shown in the Popup Window
        /// </summary>
        /// <param name="pobjUrl">Url for the Item</param>
        /// <param name="pstrFolderPath">URl +~Folder,DocLib,Site for the ItemType Identification </param>
        /// <param name="pobjSidePanelControl">access the SidePanel Object</param>
        /// <param name="pintcountforApplyingstyle">count to apply the CurrentItemStyle for the First Item and AllItemStyle for the rest Item</param>
        /// <param name="pstrPage">to get the Which button clicked as Next/Previous</param>
        /// <returns>ListBoxItem</returns>
        public ListBoxItem CreateListBoxItem(object pobjUrl, string pstrFolderPath, SidePanel pobjSidePanelControl, int pintcountforApplyingstyle, string pstrPage)
        {
            // Any exception is logged and the method returns null, as it does for a null pobjUrl.
            // This covers a tag with no '~', where index 1 is out of range, and a style key
            // missing from the control's resources.
            try
            {
                if (pobjUrl != null)
                {
                    ListBoxItem objItem = new ListBoxItem();
                    // The side panel's current folder is compared with the tag's path to decide
                    // which entry gets the current-item style.
                    string strTemp = pobjSidePanelControl.FolderURL;
                    string strURl = (string)pobjUrl;

                    // For example, "Docs/A~Folder" splits into the path "Docs/A" and the kind
                    // "Folder". The kind is compared after ToUpper, so any letter case matches.
                    string[] strSplitvalue = pstrFolderPath.Split('~');

                    if (strSplitvalue[1].ToUpper() == "FOLDER")
                    {
                        // A page value other than NEXT or PREVIOUS leaves the item with no style
                        // set in this branch.
                        if (pstrPage.ToUpper() == "NEXT")
                        {
                            AddResourceNextButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItem", "ListBoxItemStyleAllItems");
                        }
                        else if (pstrPage.ToUpper() == "PREVIOUS")
                        {
                            AddResourcePreviousButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItem", "ListBoxItemStyleAllItems");
                        }

                    }

                    else if (strSplitvalue[1].ToUpper() == "DOCLIB")
                    {
                        if (pstrPage.ToUpper() == "NEXT")
                        {
                            AddResourceNextButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItemDoclib", "ListBoxItemStyleAllItemsDoclib");
                        }
                        else if (pstrPage.ToUpper() == "PREVIOUS")
                        {
                            AddResourcePreviousButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItemDoclib", "ListBoxItemStyleAllItemsDoclib");
                        }
                    }

                    else if (strSplitvalue[1].ToUpper() == "SITE")
                    {
                        if (pstrPage.ToUpper() == "NEXT")
                        {
                            AddResourceNextButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItemSite", "ListBoxItemStyleAllItemsSite");
                        }
                        else if (pstrPage.ToUpper() == "PREVIOUS")
                        {
                            AddResourcePreviousButton(strTemp, strSplitvalue[0].ToString(), pintcountforApplyingstyle, objItem, "ListBoxItemStyleCurrentItemSite", "ListBoxItemStyleAllItemsSite");
                        }
                    }

                    else
                    {
                        // An unrecognised kind always gets the plain all-items style, taken from
                        // whichever navigation control is present.
                        if (UC_Previous != null)
                        {
                            objItem.Style = (Style)UC_Previous.FindResource("ListBoxItemStyleAllItems");
                        }
                        else
                        {
                            objItem.Style = (Style)UC_Next.FindResource("ListBoxItemStyleAllItems");
                        }
                    }

                    // A long '>'-separated path is shortened to its first part, "..." and its last
                    // two parts. "A>B>C>D" has four parts and shows as "A...C>D"; "A>B>C" has
                    // three parts and is shown unchanged.
                    string[] strSplitArray = pobjUrl.ToString().Split('>');
                    if (strSplitArray.Length > 3)
                    {
                        objItem.Content = strSplitArray[0].ToString() + "..." + strSplitArray[strSplitArray.Length - 2] + ">" + strSplitArray[strSplitArray.Length - 1];
                    }
                    else
                    {
                        objItem.Content = pobjUrl.ToString();
                    }

                    // The tooltip always carries the full, unshortened text.
                    objItem.ToolTip = pobjUrl.ToString();
                    // DataContext holds the whole "path~kind" tag, not the displayed text, so both
                    // the path and its kind stay with the item.
                    objItem.DataContext = pstrFolderPath;
                    return objItem;
                }
            }
            catch (Exception e)
            {
                Helper.WriteToLogFile("NavigationHistory.CreateListBoxItem() " + e.Message, LoggingLevel.MajorError);
            }
            return null;
        }


        /// <summary>
        /// The current-item style is given only when the side panel folder equals the entry's path,
        /// after trimming and ignoring case, and the count is 0. Every other case gets the
        /// all-items style. Styles are found in UC_Next's resources, so UC_Next must be set.
        /// </summary>
        public void AddResourceNextButton(string pstrCurrentPath, string pstrFolderPath, int pintcountforApplyingstyle, ListBoxItem plbiTemPrevHistory, string pstrStyleCurrentItem, string pstrStyleAllItem)
        {
            // ToString on these string parameters returns the same text; Trim and ToUpper make the
            // match ignore surrounding spaces and letter case.
            if (pstrCurrentPath.ToString().Trim().ToUpper() == pstrFolderPath.ToString().Trim().ToUpper())
            {
                if (pintcountforApplyingstyle == 0)
                {
                    plbiTemPrevHistory.Style = (Style)UC_Next.FindResource(pstrStyleCurrentItem);
                }
                else
                {
                    plbiTemPrevHistory.Style = (Style)UC_Next.FindResource(pstrStyleAllItem);
                }

                pintcountforApplyingstyle++;
            }
            else
            {
                plbiTemPrevHistory.Style = (Style)UC_Next.FindResource(pstrStyleAllItem);
            }
        }


        /// <summary>
        /// Works the same way as AddResourceNextButton, but finds the styles in UC_Previous's
        /// resources, so UC_Previous must be set.
        /// </summary>
        public void AddResourcePreviousButton(string pstrCurrentPath, string pstrFolderPath, int pintcountforApplyingstyle, ListBoxItem plbiTemPrevHistory, string pstrStyleCurrentItem, string pstrStyleAllItem)
        {
            if (pstrCurrentPath.ToString().Trim().ToUpper() == pstrFolderPath.ToString().Trim().ToUpper())
            {
                if (pintcountforApplyingstyle == 0)
                {
                    plbiTemPrevHistory.Style = (Style)UC_Previous.FindResource(pstrStyleCurrentItem);
                }
                else
                {
                    plbiTemPrevHistory.Style = (Style)UC_Previous.FindResource(pstrStyleAllItem);
                }

                pintcountforApplyingstyle++;
            }
            else
            {
                plbiTemPrevHistory.Style = (Style)UC_Previous.FindResource(pstrStyleAllItem);
            }
        }



        /// <summary>
        /// Returns the URL of the first site in SharePointSites.Sites whose URL occurs anywhere in
        /// the path, ignoring case, or null when none matches. Because the loop stops at the first
        /// hit, the order of Sites decides the winner when several match, such as a root site
        /// listed before one of its subsites.
        /// </summary>
        public string GetParentSiteURL(string pstrPathURL)
        {
            SharePointSites objSite = new SharePointSites();

            Site objCurrentSite = null;
            foreach (Site objSiteItem in objSite.Sites)
            {
                // The check is a substring match, not a prefix match, so a site URL found in the
                // middle of the path also counts.
                if (pstrPathURL.ToLower().Contains(objSiteItem.URL.ToLower()))
                {
                    objCurrentSite = objSiteItem;
                    break;
                }
            }
            return objCurrentSite != null ? objCurrentSite.URL : null;
        }
    }
}
