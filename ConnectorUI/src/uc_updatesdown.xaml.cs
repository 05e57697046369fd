/*
 * Code-behind for a WPF user control that builds its XAML-defined layout when constructed and
 * exposes a settable MainFrame reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ConnectorUI
{
    public partial class UC_UpdatesDown : UserControl
    {
        public MainFrame MainFrameControl { get; set; }
        public UC_UpdatesDown()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
