/*
 * Shows a clickable notice of new updates in MainFrame; clicking it runs the update button's
 * Button_Click handler and then hides the notice, and any exception is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ConnectorUI
{
    public partial class UC_NewUpdatesAlert : UserControl
    {
        #region "Variable declaration"

        /// <summary>
        /// Must be set by the owner before the notice is clicked; if it is null, the click does
        /// nothing.
        /// </summary>
        public MainFrame MainFramControl { get; set; }

        private const string ALL_UPDATES = "All Updates";

        #endregion

        public UC_NewUpdatesAlert()
        {
            InitializeComponent();
        }

        #region "Events"

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MainFramControl.btnUpdatesUp.Button_Click(null, null);

                // Hidden keeps the notice's layout space, unlike Collapsed.
                MainFramControl.btnNewUpdatesAlert.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
