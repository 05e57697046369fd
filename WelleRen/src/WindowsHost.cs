/*
 * Hosts two WPF elements in one WinForms control, a full MainFrame and a narrow collapsed panel,
 * both docked to fill the same area and switched by visibility. The width of the control drives
 * the switch: below 130 pixels the frame collapses to a 45-pixel strip, and once collapsed, a
 * width above 129 brings the full frame back. Collapse and expand also set the width of the Office
 * CustomTaskPane in TaskPane, so TaskPane must be assigned first. Otherwise the null access is
 * caught and logged. Load links the hosted elements back to this control, and disposal removes the
 * frame from MainFrame's shared static list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ConnectorUI;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace WelleRen
{
    public class WindowsHost : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.Integration.ElementHost elementHost2;
        private ConnectorUI.CollapsedSidePanelUC collapsedSidePanelUC1;
        public ConnectorUI.MainFrame mainFrame1;

        /// <summary>
        /// This is static, so a collapse in any instance makes the re-expand check in the size
        /// handler apply to every instance.
        /// </summary>
        public static bool lblcollapse = false;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both hosts fill the same space, and elementHost2 starts hidden, so the full frame shows
        /// first.
        /// </summary>
        private void InitializeComponent( )
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.mainFrame1 = new ConnectorUI.MainFrame();
            this.elementHost2 = new System.Windows.Forms.Integration.ElementHost();
            this.collapsedSidePanelUC1 = new ConnectorUI.CollapsedSidePanelUC();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point( 0, 0 );
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size( 40, 572 );
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.mainFrame1;
            // 
            // elementHost2
            // 
            this.elementHost2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost2.Location = new System.Drawing.Point( 0, 0 );
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size( 40, 572 );
            this.elementHost2.TabIndex = 1;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.Visible = false;
            this.elementHost2.Child = this.collapsedSidePanelUC1;
            // 
            // WindowsHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.elementHost2 );
            this.Controls.Add( this.elementHost1 );
            this.Name = "WindowsHost";
            this.Size = new System.Drawing.Size( 40, 572 );
            this.Load += new System.EventHandler(this.WindowsHost_Load);
            this.SizeChanged += new System.EventHandler(WindowsHost_SizeChanged_1);
            this.Disposed += new EventHandler(WindowsHost_Disposed);
            this.ResumeLayout( false );

        }
        /// <summary>
        /// Builds a fresh PanelState and copies the add-in's attachment count and assembly name.
        /// Any failure is logged in four entries, which can leave the control only partly
        /// initialized.
        /// </summary>
        public WindowsHost()
        {
            try
            {
                InitializeComponent();
                PanelState = new PanelState();
                mainFrame1.inboxAttachmentCount = Globals.ThisAddIn.inboxAttachmentCount;
                Utility.CurrentAssembly.AssemblyName = Globals.ThisAddIn.assemblyName;
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost()-Source-" + ex.Source, Utility.LoggingLevel.Error);
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost()-StackTrace-" + ex.StackTrace, Utility.LoggingLevel.Error);
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost()-InnerException-" + (ex.InnerException != null ? ex.InnerException.Message : ""), Utility.LoggingLevel.Error);
            }
        }
        /// <summary>
        /// Reuses the given PanelState and does not set the assembly name. Unlike the default
        /// constructor, it lets exceptions propagate.
        /// </summary>
        public WindowsHost(PanelState poPanelState)
        {
            InitializeComponent();
            this.PanelState = poPanelState;
            mainFrame1.inboxAttachmentCount = Globals.ThisAddIn.inboxAttachmentCount;
        }


        public PanelState PanelState { get; set; }
        public WindowsHost WHControl { get; set; }
        public MainFrame MainFrameControl
        {
            get
            {
                return this.mainFrame1;
            }
        }

        public Microsoft.Office.Tools.CustomTaskPane TaskPane { get; set; }


        /// <summary>
        /// Collapsing the panel replaces normal validation, and the result is true even when the
        /// collapse fails, so validation never blocks.
        /// </summary>
        public override bool ValidateChildren()
        {
            try
            {
                CollapseSidePanel();
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.ValidateChildren()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
            }
            return true;
        }
        private void WindowsHost_Load(object sender, EventArgs e)
        {
            try
            {

                // The site and folder are overwritten only when they already hold a value, so a
                // null stays null.
                if (this.mainFrame1.SidePanelControl.CurrentSite != null)
                    this.mainFrame1.SidePanelControl.CurrentSite = this.PanelState.SharePointSite;
                if (this.mainFrame1.SidePanelControl.FolderURL != null)
                    this.mainFrame1.SidePanelControl.FolderURL = this.PanelState.WorkingDirectory;
                // These references give the hosted WPF elements a route back to this control.
                mainFrame1.WindowsHostControl = this;
                this.collapsedSidePanelUC1.WindowsHostControl = this;
                WHControl = this;
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost_Load()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
            }
        }

        private void WindowsHost_SizeChanged_1(object sender, EventArgs e)
        {
            try
            {
                // Widths of 2 or less are ignored. At a width of 100, for example, the collapse is
                // queued on the frame's dispatcher, so it runs after this handler returns instead
                // of resizing the pane during the current resize event.
                if (this.Size.Width > 2)
                {
                    if (this.Size.Width < 130)
                    {
                        this.MainFrameControl.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            CollapseSidePanel();
                        }));
                    }
                }
                if (this.Size.Width != 0)
                {
                    // Breadcrumb layout is recomputed only when there are items, the width is at
                    // least 300 and a height was reported. With a height of "35", 3 items give the
                    // stacked layout and 2 give the wrapped one, and any other height, such as
                    // "70", gives the wrapped layout.
                    if (MainFrameControl.lintItemCount > 0)
                    {
                        if (this.Size.Width >= 300)
                        {
                            string strBreadcrumbPnlHeight = "";
                            strBreadcrumbPnlHeight = MainFrameControl.GetBreadcrumbPanelHeight();
                            if (strBreadcrumbPnlHeight != "")
                            {
                                if (strBreadcrumbPnlHeight == "35")
                                {
                                    if (MainFrameControl.lintItemCount > 2)
                                    {
                                        MainFrameControl.StackPanelBreadcrumb();
                                    }
                                    else
                                    {
                                        MainFrameControl.WrapPanelBreadcrumb();
                                    }
                                }
                                else
                                {
                                    MainFrameControl.WrapPanelBreadcrumb();
                                }
                            }
                        }
                    }
                }
                if (lblcollapse == true)
                {
                    // After a collapse, a width of 200 with the strip visible swaps the full frame
                    // back in. The pane width is left as it is.
                    if (this.Size.Width > 129 && elementHost2.Visible == true)
                    {
                        this.mainFrame1.Visibility = System.Windows.Visibility.Visible;
                        this.elementHost1.Visible = true;
                        this.elementHost2.Visible = false;
                    }                  
                }
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.WindowsHost_SizeChanged_1()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
            }
        }
        public void CollapseSidePanel()
        {
            try
            {
                // An already hidden frame makes repeated collapses do nothing, so the pane is not
                // resized again.
                if (!(mainFrame1.Visibility == Visibility.Hidden))
                {
                    this.mainFrame1.Visibility = System.Windows.Visibility.Hidden;
                    this.elementHost1.Visible = false;
                    this.elementHost2.Visible = true;
                    this.elementHost2.Width = 45;
                    lblcollapse = true;
                    TaskPane.Width = 45;
                    ((Microsoft.Office.Core.IRibbonUI)(this.mainFrame1.ribbon)).Invalidate();
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.CollapseSidePanel()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
            }
        }
        /// <summary>
        /// The expand runs whatever the current state is. The width of 300 is above the 130-pixel
        /// threshold, so the size handler does not collapse the frame again, and the breadcrumb
        /// choice here skips the height check.
        /// </summary>
        public void ExpandSidePanel()
        {
            try
            {
                this.mainFrame1.Visibility = System.Windows.Visibility.Visible;
                TaskPane.Width = 300;
                if (MainFrameControl.lintItemCount > 2)
                {
                    MainFrameControl.StackPanelBreadcrumb();
                }
                else
                {
                    MainFrameControl.WrapPanelBreadcrumb();
                }
                this.elementHost1.Visible = true;
                this.elementHost2.Visible = false;
            }
            catch (Exception ex)
            {
                Utility.Helper.WriteToLogFile("WindowsHost.ExpandSidePanel()-Exception-" + ex.Message, Utility.LoggingLevel.Error);
            }
        }

        public void WindowsHost_Disposed(Object sender, EventArgs e)
        {
            // Removes only the first entry equal to this frame, then stops.
            for (int i = 0; i < MainFrame.lstActiveMainFrame.Count; i++)
            {
                if(MainFrame.lstActiveMainFrame.ElementAt(i) == mainFrame1)
                {
                    MainFrame.lstActiveMainFrame.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
