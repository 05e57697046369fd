/*
 * Code-behind for a WPF user control that builds its XAML-defined layout when constructed and
 * exposes a settable reference to a version history window control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ConnectorUI
{
    public partial class UC_VHclose : UserControl
    {

        public VersionHistoryWindowControl VersionHistoryWindow { get; set; }

        public UC_VHclose()
        {
            InitializeComponent();
        }


        private void VersionClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
