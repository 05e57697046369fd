/*
 * Property pane control hosted in MainFrame: closing it hides the control and collapses
 * MainFrame's version-history grid row, and the update button hands off to the embedded
 * ucProperties control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;

namespace ConnectorUI
{
    public partial class UC_PropertyTab : UserControl
    {
        public MainFrame MainFrameControl { get; set; }
        public UC_PropertyTab()
        {
            InitializeComponent();
        }

        private void Close_VersionHistory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;  
            // Height and MinHeight both go to 0, so the row cannot keep a minimum size.
            MainFrameControl.R_VersionHistory.Height = new GridLength(0, GridUnitType.Pixel);
            MainFrameControl.R_VersionHistory.MinHeight = 0;
        }

        private void btnUpdateProperties_Click(object sender, RoutedEventArgs e)
        {
            ucProperties.UpdateProperties();
        }
    }
}
