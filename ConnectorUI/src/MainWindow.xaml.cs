/*
 * Main application window, whose constructor only loads its XAML layout; its Loaded handler is
 * empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Utility;

namespace ConnectorUI
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
