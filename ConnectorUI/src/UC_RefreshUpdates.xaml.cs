/*
 * User control whose refresh button sets the connector's first-launch flag and then shows the
 * updates screen of the host MainFrame assigned to MainFrameControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UC_RefreshUpdates.xaml
    /// </summary>
    public partial class UC_RefreshUpdates : UserControl
    {
        public UC_RefreshUpdates()
        {
            InitializeComponent();
        }
        public SidePanel SidePanelControl { get; set; }

        /// <summary>
        /// Refresh_Click reads this directly, so the host has to assign it before the button is
        /// clicked.
        /// </summary>
        public MainFrame MainFrameControl { get; set; }
        /// <summary>
        /// Triggered when refresh button is clicked.
        /// </summary>
        /// <param name="sender">Sender control object.</param>
        /// <param name="e">RoutedEventArgs object.</param>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            SharePointConnector.Connector.firstTimeLaunch = true;
            this.MainFrameControl.UpdatesScreen.Show(true);

        }

        private void Refresh_GotFocus(object sender, RoutedEventArgs e)
        {
            // Shows a hand cursor once the refresh button gets focus.
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Both mouse handlers are empty, so entering and leaving changes nothing.
        /// </summary>
        public void OnMouseEnter(object sender, EventArgs e)
        {

        }

        public void OnMouseLeave(object sender, EventArgs e)
        {

        }

    }
}
