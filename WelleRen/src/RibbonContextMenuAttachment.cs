using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using System.Windows;

namespace WelleRen
{
    /// <summary>
    /// Office calls GetCustomUI and the callbacks named in the ribbon XML through COM, so the class
    /// and those callbacks must stay public and COM-visible.
    /// </summary>
    [ComVisible(true)]
    public class RibbonContextMenuAttachment : Office.IRibbonExtensibility
    {
        private Office.IRibbonUI ribbon;

        public RibbonContextMenuAttachment()
        {
        }

        public string GetCustomUI(string ribbonID)
        {

            // ribbonID is the ribbon type Office is loading; read-mail windows get ReadMail.xml
            // and every other ribbon type shares ContextMenuAttachment.xml.
            switch (ribbonID)
            {
                case "Microsoft.Outlook.Mail.Read":

                    return GetResourceText("WelleRen.ReadMail.xml");
                default:
                    // Resource names match case-insensitively; a missing resource yields null from
                    // GetResourceText.
                    return GetResourceText("WelleRen.ContextMenuAttachment.xml");
            }
        }

        /// <summary>
        /// This method is used to store the item reference 
        /// </summary>
        /// <param name="ribbonUI">IRibbonUI</param>
        public void ContextMenuAttachment_Load(Office.IRibbonUI ribbonUI)
        {
            // Office calls this once on load; the callbacks below call Invalidate on this
            // reference, and mainFrame1 holds the same one.
            this.ribbon = ribbonUI;
            Globals.ThisAddIn.moWindowsHost.mainFrame1.ribbon = ribbonUI;
        }

        /// <summary>
        /// This method is irteration of the main window instance 
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">Press state</param>
        public void OnMainWindowClick(Office.IRibbonControl control, bool pressState)
        {
            // Invalidate makes Office re-query this ribbon's callbacks, so pressed states such as
            // MainWindowButtonState pick up the change made below.
            this.ribbon.Invalidate();
            // Works on the add-in's shared pane, not an inspector's; a control that is not a
            // WindowsHost makes the click do nothing.
            WindowsHost Host = Globals.ThisAddIn.moCustomTaskPane.Control as WindowsHost;
            if (Host != null)
            {
                // Three states: a hidden pane is shown and expanded; a visible pane with
                // mainFrame1 collapsed is only expanded; a fully open pane is hidden. So a click
                // never hides a collapsed panel.
                if (Host.TaskPane.Visible)
                {
                    if (Host.mainFrame1.Visibility != System.Windows.Visibility.Visible)
                    {
                        Host.ExpandSidePanel();
                        return;
                    }
                    Host.TaskPane.Visible = false;
                }
                else
                {
                    Host.TaskPane.Visible = true;
                    Host.ExpandSidePanel();
                }
                   
            }
        }

        /// <summary>
        /// This method is used to take decision about the displaying the picture true/false
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public bool MainWindowButtonState(Office.IRibbonControl control)
        {
            this.ribbon.Invalidate();
            WindowsHost Host = Globals.ThisAddIn.moCustomTaskPane.Control as WindowsHost;
            // Pressed only in the fully open state, the one where OnMainWindowClick hides the
            // pane.
            if (Host != null &&(Host.TaskPane.Visible))
            {
                if (Host.mainFrame1.Visibility != System.Windows.Visibility.Visible)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method is used to load the window of the appointment item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnAppointmentClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            // Every open appointment window is toggled, not only the one clicked, and pressState
            // is ignored; each window flips from its own state.
            foreach  (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is  Outlook.AppointmentItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
           
        }

        /// <summary>
        /// This method is used to load the window of the note item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnNoteClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            // Same walk as OnAppointmentClick, limited to note windows.
            foreach (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is Outlook.NoteItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
        }

        /// <summary>
        /// This method is used to load the window of the contact item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnContactClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            foreach (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is Outlook.ContactItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
        }

        /// <summary>
        /// This method is used to load the window of the task item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnTaskClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            foreach (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is Outlook.TaskItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
        }

        /// <summary>
        /// This method is used to load the window of the journal item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnJournalClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            foreach (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is Outlook.JournalItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
        }

        /// <summary>
        /// This method is used to load the window of the mail item.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <param name="pressState">press state</param>
        public void OnMailClick(Office.IRibbonControl control, bool pressState)
        {
            Microsoft.Office.Interop.Outlook.Inspector inspector;
            // Matches both read and compose mail windows, since both hold a MailItem.
            foreach (Microsoft.Office.Interop.Outlook.Inspector item in Globals.ThisAddIn.Application.Inspectors)
            {
                if (item.CurrentItem is Outlook.MailItem)
                {
                    inspector = item;
                    InspectorWrapper inspectorWrapper;
                    if (Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                        ToggleMOCPanelVisibility(inspectorWrapper);
                }
            }
        }

        /// <summary>
        /// This method is used to save the mail's attachments to SharePoint from the save button:
        /// the mail ReadSaveToAttachmentButtonState enabled it for: the active item window's, or with
        /// no item window the mail selected in the main window.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        public void OnSaveMailClick(Office.IRibbonControl control)
        {
            Outlook.Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector();
            Outlook.MailItem item = inspector != null ? inspector.CurrentItem as Outlook.MailItem : Globals.ThisAddIn.currentMailItem;
            ConnectorUI.SaveToSharePoint saveWindow = new ConnectorUI.SaveToSharePoint(item, !item.Sent);
            saveWindow.MainFrameControl = Globals.ThisAddIn.moWindowsHost.mainFrame1;
            saveWindow.Show();
        }

        /// <summary>
        /// This method is used to save the attachments chosen in the attachment context menu to
        /// SharePoint.
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        public void OnSaveAttachmentClick(Office.IRibbonControl control)
        {
            Outlook.MailItem item = null;
            List<string> fileNames = new List<string>();
            foreach (Outlook.Attachment attachment in (Outlook.AttachmentSelection)control.Context)
            {
                item = attachment.Parent as Outlook.MailItem;
                fileNames.Add(attachment.FileName);
            }
            ConnectorUI.SaveToSharePoint saveWindow = new ConnectorUI.SaveToSharePoint(item, !item.Sent, fileNames);
            saveWindow.MainFrameControl = Globals.ThisAddIn.moWindowsHost.mainFrame1;
            saveWindow.Show();
        }

        /// <summary>
        /// This method is used to dispaly the read and save to attachmet 
        /// button 
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public bool ReadSaveToAttachmentButtonState(Office.IRibbonControl control)
        {
            this.ribbon.Invalidate();
            Outlook.MailItem item = null;
            // When any inspector is open, the topmost one decides alone: a non-mail item there
            // yields null and the button is off, without falling back to currentMailItem.
            Microsoft.Office.Interop.Outlook.Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector();
            if (inspector != null)
            {
                item = inspector.CurrentItem as Outlook.MailItem;
            }
            else
            {
                item = Globals.ThisAddIn.currentMailItem;
            }
            
            // Enabled only for a mail item with at least one attachment.
            if (item != null && item.Attachments.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method is used to dispay the save to fenrodor mail button
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public bool ReadMailButtonState(Office.IRibbonControl control)
        {
            this.ribbon.Invalidate();
            Outlook.Inspector inspector = control.Context as Outlook.Inspector;
            // True only for a mail inspector whose pane is shown with mainFrame1 visible; other
            // items and other contexts, such as the main window, give false.
            if (inspector != null && inspector.CurrentItem is Outlook.MailItem)
            {
                InspectorWrapper inspectorWrapper;
                if (!Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                    return false;
                WindowsHost Host = inspectorWrapper.TaskPane.Control as WindowsHost;
                if (Host != null && (Host.TaskPane.Visible))
                {
                    if (Host.mainFrame1.Visibility == System.Windows.Visibility.Visible)
                        return true;
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// This method is used to display the save to fenrodor appointment button
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public bool AppointmentButtonState(Office.IRibbonControl control)
        {
            this.ribbon.Invalidate();
            Outlook.Inspector inspector = control.Context as Outlook.Inspector;
            // Same test as ReadMailButtonState, for an appointment window.
            if (inspector != null && inspector.CurrentItem is Outlook.AppointmentItem)
            {
                InspectorWrapper inspectorWrapper;
                if (!Globals.ThisAddIn.InspectorWrappers.TryGetValue(inspector, out inspectorWrapper))
                    return false;
                WindowsHost Host = inspectorWrapper.TaskPane.Control as WindowsHost;
                if (Host != null && (Host.TaskPane.Visible))
                {
                    if (Host.mainFrame1.Visibility == System.Windows.Visibility.Visible)
                        return true;
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// This method is used to get the label of the save button
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public string GetLabel(Office.IRibbonControl control)
        {
            string buttonLabel = "FenroDor";
            // Edition comes from the assembly name: exactly "FenroDor", compared case-sensitively,
            // gives FenroDor labels; any other name gives Ignite ones.
            if (Utility.CurrentAssembly.AssemblyName == "FenroDor")
            {
                buttonLabel = "Save to FenroDor";
            }
            else
            {
                buttonLabel = "Save to Ignite";
            }
            return buttonLabel;
        }

        /// <summary>
        /// This method is used to get the label of the group
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public string GetGroupLabel(Office.IRibbonControl control)
        {
            string groupLabel = "FenroDor";
            // Same test as GetLabel, so the group and its buttons always name the same edition.
            if (Utility.CurrentAssembly.AssemblyName == "FenroDor")
            {
                groupLabel = "FenroDor";
            }
            else
            {
                groupLabel = "Ignite";
            }
            return groupLabel;

        }

        public void ShowPanel(WindowsHost host)
        {
            // Same end state as clicking a hidden pane in ToggleMOCPanelVisibility: shown and
            // expanded.
            host.TaskPane.Visible = true;
            host.ExpandSidePanel();
        }

        /// <summary>
        /// This method is used to toggle the visibility of the moc panel
        /// </summary>
        /// <param name="inspectorWrapper">InspectorWrapper</param>
        /// <returns></returns>
        public void ToggleMOCPanelVisibility(InspectorWrapper inspectorWrapper)
        {
            this.ribbon.Invalidate();
            // Same three-state toggle as OnMainWindowClick, applied to one inspector's own pane.
            WindowsHost Host = inspectorWrapper.TaskPane.Control as WindowsHost;
            if (Host != null)
            {
                if (Host.TaskPane.Visible)
                {
                    if (Host.mainFrame1.Visibility != System.Windows.Visibility.Visible)
                    {
                        Host.ExpandSidePanel();
                        return;
                    }
                    Host.TaskPane.Visible = false;
                }
                else
                {
                    Host.TaskPane.Visible = true;
                    Host.ExpandSidePanel();
                }

            }
        }

        //MOC = MICROSOFT OUTLOOK CONNECTOR
        /// <summary>
        /// This method is used to return the picktureDispl
        /// </summary>
        /// <param name="control">IRibbonUI</param>
        /// <returns></returns>
        public stdole.IPictureDisp GetCustomMOCImage(Office.IRibbonControl control)
        {
            return getImage(Properties.Resources.logo);
        }
        //MOC = MICROSOFT OUTLOOK CONNECTOR
        public stdole.IPictureDisp GetCustomImage(Office.IRibbonControl control)
        {
            return getImage(Properties.Resources.save_attachment);
        }

        /// <summary>
        /// This method is used to get image
        /// </summary>
        /// <param name="newIcon">Bitmap</param>
        /// <returns></returns>
        private stdole.IPictureDisp getImage(System.Drawing.Bitmap newIcon)
        {
            stdole.IPictureDisp image = null;
            try
            {
                System.Drawing.Image myImage = newIcon;
                // Any conversion failure leaves image null, which is returned unchanged.
                image = ConvertImage.Convert(myImage);
            }
            catch (Exception)
            {
            }
            return image;
        }

        /// <summary>
        /// This method is get image
        /// </summary>
        /// <param name="newIcon">Icon</param>
        /// <returns></returns>
        private stdole.IPictureDisp getImage(System.Drawing.Icon newIcon)
        {
            stdole.IPictureDisp image = null;
            try
            {
                // The image resides in a .resx file. 
                // The  images are stored as an array of bytes,
                // so, create an ImageList and add the image.
                ImageList myImageList = new ImageList();
                // ImageList turns the Icon into an Image so it can go through the same AxHost
                // conversion.
                myImageList.Images.Add(newIcon);

                // Get the Picture IPictureDisp object from the
                // image contained in the ImageList.
                image = ConvertImage.Convert(myImageList.Images[0]);
            }
            catch (Exception)
            {
            }
            return image;
        }       
        /// <summary>
        /// This method is used to get text from the resource file
        /// </summary>
        /// <param name="resourceName">String</param>
        /// <returns></returns>
        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            // Manifest names are namespace-qualified, as in "WelleRen.ReadMail.xml"; the first
            // case-insensitive match wins, and null means none matched.
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This class is inherit from AxHost and is used to convert a Bitmap image to an IPictureDisp object.
        /// </summary>
        public sealed class ConvertImage : System.Windows.Forms.AxHost
        {
            /// <summary>
            /// Never instantiated; the class exists only to reach AxHost's protected static
            /// converter.
            /// </summary>
            private ConvertImage() : base(null)
            {
                // Unused constructor.
            }

            /// <summary>
            /// This method is used to convert a Bitmap image to an IPictureDisp object
            /// </summary>
            /// <param name="image">Image</param>
            /// <returns>stdole.IPictureDisp</returns>
            public static stdole.IPictureDisp Convert(System.Drawing.Image image)
            {
                // Returns the COM picture type that ribbon image callbacks hand back to Office.
                return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
            }
        }
    }
}
