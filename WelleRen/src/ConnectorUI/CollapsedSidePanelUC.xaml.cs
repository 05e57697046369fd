/*
 * Code-behind for a collapsed view of the side panel. Once loaded, it shows a logo taken from the
 * current assembly's resources. A left click asks the owning WindowsHost to expand the panel, then
 * invalidates the main frame's ribbon. WindowsHostControl must be set before the first click,
 * because the click handler calls through it.
 */
using System;
using Microsoft.Office.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Utility;
using Connector = WelleRen;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for CollapsedSidePanelUC.xaml
    /// </summary>
    public partial class CollapsedSidePanelUC
    {
        // Fields
        private  MainFrame lomainframe;

        // Constructor

        public CollapsedSidePanelUC()
        {

            try
            {
                InitializeComponent();
                Loaded += CollapsedSidePanelUC_Loaded;
            }
            catch (Exception e)
            {
                Helper.WriteToLogFile("CollapsedSidePanelUC.CollapsedSidePanelUC()-Exception-" + e.Message, LoggingLevel.Exception);
            }
        }

        void CollapsedSidePanelUC_Loaded(object sender, RoutedEventArgs e)
        {
            // A relative pack URI that names the assembly from Utility.CurrentAssembly, so the
            // image is read from that assembly's embedded Resources folder.
            minimizePanel.Source = new BitmapImage(new Uri("/" + Utility.CurrentAssembly.AssemblyName + ";component/Resources/logo_collapsed.png", UriKind.Relative));
        }

        #region Public Properties

        public MainFrame MainFrameControl { get; set; }
        public Image minimizePanelRef { get; set; }
        public CollapsedSidePanelUC collapseUC { get; set; }
        public Connector.WindowsHost WindowsHostControl { get; set; }

        #endregion

        #region Private Implementation

        /// <summary>
        /// The ribbon is reached through the main window host in Globals, not through
        /// WindowsHostControl, so the click always refreshes the main frame's ribbon.
        /// </summary>
        private void UserControl_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            WindowsHostControl.ExpandSidePanel();
            IRibbonUI ribbon = (IRibbonUI)Connector.Globals.ThisAddIn.moWindowsHost.mainFrame1.ribbon;
            ribbon.Invalidate();
        }

        #endregion
    }
}
