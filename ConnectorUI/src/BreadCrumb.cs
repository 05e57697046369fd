/*
 * Builds the breadcrumb trail for the folder the main frame shows, in two panels: the full trail
 * in a WrapPanel and, when there are more than two levels, a two-level version in a StackPanel.
 * CreateBreadCrumb matches the folder to a configured site, rebuilds clickable links for parent
 * levels and an inactive link with an item count for the current level, and records each parent in
 * the frame's currentFoldersPathList. It appends display names to mstrFolderName and link keys to
 * mstrDataContext, which the stack-panel builder splits again. Finally it refreshes the frame's
 * navigation menu and adds the trail to a static history list. The folder URL is expected to end
 * in "~" plus a view type.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using Utility;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;



namespace ConnectorUI
{
   public class BreadCrumb
    {
       /// <summary>
       /// Number of '/'-separated segments in the folder URL from the latest build.
       /// </summary>
       public int mintlenlbl;
       /// <summary>
       /// Display names joined with '&gt;' after each parent level; appended to, not reset, by
       /// CreateBreadCrumb.
       /// </summary>
       private string mstrFolderName = string.Empty;
       /// <summary>
       /// Parent link keys, each followed by '~'; appended to, not reset, by CreateBreadCrumb.
       /// </summary>
       private string mstrDataContext = string.Empty;
       /// <summary>
       /// Static, so every instance shares one history list of "name trail\folder URL" entries.
       /// </summary>
       public static ArrayList mArrNavigationHistoryFolderPath = new ArrayList();

       public BreadCrumb()
        {}


       
       public int CreateBreadCrumb(MainFrame poMainFrame, WrapPanel poDockPanel, StackPanel pobjBreadCrumbs_AreaWrap, string pstrSiteURL, string pstrFolderURL, int pintItemsCount, int pintChildItemCount)
        {
            string lstrServerURL = string.Empty;
            string lstrFolderURL = string.Empty;
            int lintItemsCount = 0;
            Utility.Site objSite = null;

            UC_BreadcrumbActiveLink objUC_BreadcrumbActiveLink;
            UC_BreadcrumbInActiveLink objUC_BreadcrumbInActiveLink;
            string mstrFolderWithCalendarView = string.Empty;
            string lblkey = string.Empty;
            bool FlagforLabeltooltip = false;


              
            try
            {
                Utility.SharePointSites objSPSites = new Utility.SharePointSites();
                // The first site whose lowercased URL is contained in the given site URL wins, so
                // the order of Sites decides between overlapping URLs. If none matches, objSite
                // stays null, the next line throws, and the catch returns the incoming count
                // unchanged.
                foreach (Utility.Site Site in objSPSites.Sites)
                {
                    if (pstrSiteURL.ToLower().Contains(Site.URL.ToLower()))
                    {
                        objSite = Site;
                        break;

                    }

                }
               lstrServerURL = objSite.URL + '/';
               lstrFolderURL = pstrFolderURL;
               lintItemsCount = pintItemsCount;


               string[] arrstrFolderName = lstrFolderURL.Split(new char[] { '/' });
               string[] strArray = lstrServerURL.Split(new char[] { '/' });
                int intsiteLength = strArray.Length - 2;

                //this is to remove the breadcrumb when navigated from once sharepoint site to another
                poDockPanel.Children.RemoveRange(1, (pintChildItemCount + 2));
                pobjBreadCrumbs_AreaWrap.Children.RemoveRange(1, (pintChildItemCount + 2));


                mintlenlbl = arrstrFolderName.Length;

                lblkey = lstrServerURL;
                poMainFrame.currentFoldersPathList.Clear();
               
               
                int intItemCount = 0;
                for (int i = intsiteLength; i < mintlenlbl; i++)
                {
                    intItemCount++;
                                     
                    
                    // label for > symbol
                    Label objlblbreadcrumbtriangle = new Label();

                    
                    if (i != intsiteLength)
                    {
                        lblkey += arrstrFolderName[i].ToString() + '/';
                    }


                    //for last Item
                    if (i == mintlenlbl - 1)
                    {
                        objUC_BreadcrumbInActiveLink = new UC_BreadcrumbInActiveLink();
                      
                        // The last segment is split on "~"; part 0 is the folder name and part 1
                        // is the view type. A segment without "~" makes index 1 fail, and the
                        // catch logs it.
                        string[] strList = Regex.Split(arrstrFolderName[i].ToString(),"~");

                        mstrFolderWithCalendarView = strList[1].ToString();

                        // When the current folder is the site root, the site's configured name is
                        // shown instead of the URL segment.
                        if (i == intsiteLength)
                        {
                            objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text = objSite.Name;
                        }
                        else
                        {
                            objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text= strList[0].ToString();
                        }

                        mstrFolderName += objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text.ToString().Trim();
                        
                                                
                        bool CountLabel=false;
                        
                        // For views other than "SITE", with ShowCheckedOut set, the label reads
                        // "(Checked Out Items)" instead of a count.
                        if (strList[1].ToString() != "SITE")
                        {
                            if (poMainFrame.ShowCheckedOut)
                            {
                                objlblbreadcrumbtriangle.Content = "(Checked Out Items)"; ;
                                CountLabel = true; 
                            }
                        }
                        if (!CountLabel)
                        {
                                        
                            // The count uses "item" only for 1, e.g. "(1 item)", "(0 items)", "(7
                            // items)".
                            if (lintItemsCount == 0)
                            {
                                objlblbreadcrumbtriangle.Content += "(" + lintItemsCount + " items)";
                            }
                            else if (lintItemsCount == 1)
                            {
                                objlblbreadcrumbtriangle.Content += "(" + lintItemsCount + " item)";
                            }
                            else
                            {
                                objlblbreadcrumbtriangle.Content += "(" + lintItemsCount + " items)";
                            }
                           
                        }
                        objlblbreadcrumbtriangle.HorizontalAlignment = HorizontalAlignment.Stretch;

                        string strMaxlength1 = objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text;

                        string strLabelContent = string.Empty;
                        string strLableToolTip = objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text;
                        string strLableTipContent=string.Empty;
                        
                        if (objlblbreadcrumbtriangle.Content != null)
                        {
                            strLabelContent = objlblbreadcrumbtriangle.Content.ToString();
                            strLableTipContent = objlblbreadcrumbtriangle.Content.ToString();
                        }
                       
                        // Shortening applies when name plus label exceed 28 characters. A name
                        // over 15 characters becomes its first 12 plus "...", e.g. "Quarterly
                        // Reports 2020" becomes "Quarterly Re...".
                        if ((strMaxlength1.Length + strLabelContent.Length) > 28)
                        {
                            if (strMaxlength1.Length > 15)
                            {
                                strMaxlength1 = strMaxlength1.Substring(0, 12) + "...";
                            }
                            
                            // The count label is shortened only when an earlier parent link was
                            // truncated and the combined length plus 15 exceeds 50. A label over
                            // 15 characters keeps its first 12 and ends in "...)".
                            if (FlagforLabeltooltip)
                            {
                                if ((strMaxlength1.Length + strLabelContent.Length + 15) > 50)
                                {
                                    if (strLabelContent.Length > 15)
                                    {
                                        strLabelContent = strLabelContent.Substring(0, 12) + "...)";
                                    }
                                    objlblbreadcrumbtriangle.Content = strLabelContent;
                                    objlblbreadcrumbtriangle.ToolTip = strLableTipContent;
                                }
                            }
                            objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text = strMaxlength1;
                            objUC_BreadcrumbInActiveLink.ToolTip = strLableToolTip;
                        }

                        poDockPanel.Children.Add(objUC_BreadcrumbInActiveLink);
                        poDockPanel.Children.Add(objlblbreadcrumbtriangle);
                        

                    }
                    else
                    {
                       
                        // Parent levels become clickable links: each stores its path key as
                        // DataContext and is wired to the frame's breadcrumb click handler.
                        objUC_BreadcrumbActiveLink = new UC_BreadcrumbActiveLink();
                       
                        
                        if (i == intsiteLength)
                        {
                            objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text = objSite.Name;
                        }
                        else
                        {
                            objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text = arrstrFolderName[i].ToString().Trim();
                        }

                        mstrFolderName += objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text.ToString();
                        mstrFolderName +='>';

                        objUC_BreadcrumbActiveLink.DataContext = lblkey;
                        mstrDataContext += lblkey + '~';
                        objUC_BreadcrumbActiveLink.MouseLeftButtonDown += new MouseButtonEventHandler(poMainFrame.BreadcrumbTextBlock_MouseLeftButtonDown);
                        // Recorded before truncation, so the frame's path list holds the full
                        // display name for each key.
                        poMainFrame.currentFoldersPathList.Add(lblkey, objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text);
                        string strMaxlength = objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text;
                        string strLableToolTip = objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text;
                        // Names over 15 characters show 12 plus "..." with the full name as
                        // tooltip, and set the flag that allows the current level's label to be
                        // shortened.
                        if (strMaxlength.Length > 15)
                        {
                            strMaxlength = strMaxlength.Substring(0, 12) + "...";
                            objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text = strMaxlength;
                            objUC_BreadcrumbActiveLink.ToolTip = strLableToolTip;
                            FlagforLabeltooltip = true;
                        }
                        // The arrow after each parent link takes the frame's "LabelArrow" style.
                        objlblbreadcrumbtriangle.Style = (Style)poMainFrame.FindResource("LabelArrow");
                        objlblbreadcrumbtriangle.Margin = new Thickness(0, 0, 0, 2);
                        objlblbreadcrumbtriangle.HorizontalAlignment = HorizontalAlignment.Stretch;

                        poDockPanel.Children.Add(objUC_BreadcrumbActiveLink);
                        pintChildItemCount++;
                        poDockPanel.Children.Add(objlblbreadcrumbtriangle);
                        
                    }

                    pintChildItemCount++;
                }

               
                poMainFrame.lintItemCount = intItemCount;
                // The menu tooltips show the folder URL without its "~" view suffix; a URL without
                // '~' makes IndexOf return -1 and Substring throw.
                poMainFrame.FolderMenuItems.ToolTip = pstrFolderURL.Substring(0, pstrFolderURL.IndexOf('~'));
                poMainFrame.FolderWrapMenuItems.ToolTip = pstrFolderURL.Substring(0, pstrFolderURL.IndexOf('~'));


                // With more than two levels, the compact two-level trail is also built and the
                // wrap menu refreshed; otherwise only the regular menu is refreshed.
                if (intItemCount > 2)
                {
                    CreateStackPanelBreadCrumb(poMainFrame, pobjBreadCrumbs_AreaWrap, mstrFolderName, mstrDataContext, mstrFolderWithCalendarView, lintItemsCount, intItemCount);
                    poMainFrame.UpdateWrapNavigationMenuItemList();

                }
                else
                {
                    poMainFrame.UpdateNavigationMenuItemList();
                }


                SetNavigationHistoryArrayList(mstrFolderName, pstrFolderURL, mArrNavigationHistoryFolderPath);

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("BreadCrumb.Create_" + ex.Message.ToString(), LoggingLevel.Error);

            }
            return pintChildItemCount;
        }
               
        /// <summary>
        /// Reads the instance fields rather than the matching parameters; CreateBreadCrumb passes
        /// those same fields in, so both hold the same text.
        /// </summary>
        public void CreateStackPanelBreadCrumb(MainFrame poMainFrame, StackPanel pobjBreadCrumbs_AreaWrap, string pstrFolderName, string pstrDataContext, string pstrFolderType, int pintItemCount, int pintFolderCount)
        {
            try
            {
                
                UC_BreadcrumbActiveLink objUC_BreadcrumbActiveLink;
                UC_BreadcrumbInActiveLink objUC_BreadcrumbInActiveLink;


                if (pintFolderCount>2)
                {
                    // "Team>Docs>A" splits to ["Team", "Docs", "A"], and the loop starts at Length
                    // - 2, so it shows "Docs" as a link and "A" as the current level.
                    string[] strFolderPath = mstrFolderName.Split(new char[] { '>' });
                    // Keys end with '~', so the split leaves an empty last element. For "k1~k2~",
                    // the result is ["k1", "k2", ""], and Length - 2 selects "k2", the key of the
                    // immediate parent.
                    string[] strDataContext = mstrDataContext.Split(new char[] { '~' });
                    for (int i = strFolderPath.Length - 2; i < strFolderPath.Length; i++)
                    {
                        objUC_BreadcrumbActiveLink = new UC_BreadcrumbActiveLink();
                        if (i < strFolderPath.Length - 1)
                        {
                            objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text = strFolderPath[strFolderPath.Length - 2].ToString() + " "; ;
                            string strMaxlength = objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text;
                            string strLableToolTip = objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text;
                            if (strMaxlength.Length > 15)
                            {
                                strMaxlength = strMaxlength.Substring(0, 12) + "...";
                                objUC_BreadcrumbActiveLink.txtBreadcrumbactiveLink.Text = strMaxlength;
                                objUC_BreadcrumbActiveLink.ToolTip = strLableToolTip;   
                            }
                            objUC_BreadcrumbActiveLink.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                            objUC_BreadcrumbActiveLink.Height = 18;
                            objUC_BreadcrumbActiveLink.DataContext = strDataContext[strDataContext.Length - 2].ToString();
                            // The compact link uses the frame's dot-click handler, not the handler
                            // used by the full trail.
                            objUC_BreadcrumbActiveLink.MouseLeftButtonDown += new MouseButtonEventHandler(poMainFrame.BredcrumbDotClicked_MouseLeftButtonDown);
                            objUC_BreadcrumbActiveLink.Margin = new Thickness(1, 4, 0, 0);
                            pobjBreadCrumbs_AreaWrap.Children.Add(objUC_BreadcrumbActiveLink);
                            
                        }
                        else if (i == strFolderPath.Length - 1)
                        {
                            Label ObjlabelArrow = new Label();

                            ObjlabelArrow.Style = (Style)poMainFrame.FindResource("LabelArrow");
                            ObjlabelArrow.Margin = new Thickness(0, 4, 0, 4);
                            ObjlabelArrow.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            pobjBreadCrumbs_AreaWrap.Children.Add(ObjlabelArrow);

                            objUC_BreadcrumbInActiveLink = new UC_BreadcrumbInActiveLink();
                            objUC_BreadcrumbInActiveLink.Margin = new Thickness(1, 6, 0, 0);
                            string strCountLabel = string.Empty;
                            bool CountLabel = false;
                            // The same checked-out/count rule as the full trail, using the view
                            // type captured from the last segment.
                            if (pstrFolderType != "SITE")
                            {
                                if (poMainFrame.ShowCheckedOut)
                                {
                                    strCountLabel="(Checked Out Items)";; 
                                    CountLabel = true; 
                                }
                            }
                            if (!CountLabel)
                            {
                                
                                if (pintItemCount == 0)
                                {
                                    strCountLabel += "(" + pintItemCount + " items)";
                                }
                                else if (pintItemCount == 1)
                                {
                                    strCountLabel += "(" + pintItemCount + " item)";
                                }
                                else
                                {
                                    strCountLabel += "(" + pintItemCount + " items)";
                                }
                            }
                            objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text = strFolderPath[strFolderPath.Length - 1].ToString() + " " + strCountLabel;
                            string strMaxlength = objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text;
                            string strMaxlength1 = strFolderPath[strFolderPath.Length - 1].ToString();
                            string strLableToolTip = objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text;
                            // When shortened, the count text is kept whole after "... ". The
                            // 12-character cut is made only when the name is at least 12
                            // characters long.
                            if ((strMaxlength1.Length + strCountLabel.Length) > 28 && strMaxlength1.Length >= 12)
                            {
                                // For example, "Annual Financial Statements" (27) plus "(5 items)"
                                // (9) gives 36, which is over 28, so the text becomes "Annual
                                // Finan... (5 items)".
                                strMaxlength1 = strMaxlength1.Substring(0, 12) + "... " + strCountLabel;
                                objUC_BreadcrumbInActiveLink.txtBreadcrumbInactiveLink.Text = strMaxlength1;
                                objUC_BreadcrumbInActiveLink.ToolTip = strLableToolTip;
                            }
                            objUC_BreadcrumbInActiveLink.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                            objUC_BreadcrumbInActiveLink.Height = 18;
                            pobjBreadCrumbs_AreaWrap.Children.Add(objUC_BreadcrumbInActiveLink);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("BreadCrumb.CreateStackPanelBreadCrumb_" + ex.Message.ToString(), LoggingLevel.Error);
            }
        }


        /// <summary>
        /// The list parameter shares the static field's name; CreateBreadCrumb passes that static
        /// list, so entries persist across instances.
        /// </summary>
        public void SetNavigationHistoryArrayList(string lstrFolderName, string pstrFolderURL, ArrayList mArrNavigationHistoryFolderPath)
        {
            try
            {
                if (lstrFolderName != "" || lstrFolderName != null || lstrFolderName != string.Empty)
                {
                    if (pstrFolderURL != "" || pstrFolderURL != null)
                    {
                        string strFolderPath = lstrFolderName + '\\' + pstrFolderURL;
                        if (mArrNavigationHistoryFolderPath.Count != 0)
                        {
                            bool isFolderExist = false;
                            // The duplicate check is a linear, case-insensitive scan; an entry
                            // matching an existing one apart from letter case is not added.
                            for (int iCount = 0; iCount < mArrNavigationHistoryFolderPath.Count; iCount++)
                            {
                                string strFolderPathElement = mArrNavigationHistoryFolderPath[iCount].ToString();
                                if (string.Equals(strFolderPath, strFolderPathElement, StringComparison.OrdinalIgnoreCase))
                                {
                                    isFolderExist = true;
                                    break;
                                }
                            }

                            if (isFolderExist == false)
                            {
                                mArrNavigationHistoryFolderPath.Add(strFolderPath);
                            }
                        }
                        else
                        {
                            mArrNavigationHistoryFolderPath.Add(strFolderPath);
                        }

                    }

                }


            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("BreadCrumb.SetNavigationHistoryArrayList_" + ex.Message.ToString(), LoggingLevel.Error);
            }


        }


    }
}
