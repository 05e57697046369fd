/*
 * Code-behind for an options user control: the constructor loads its XAML, and a settable property
 * holds a MainFrame reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources; 

namespace ConnectorUI
{
    public partial class UC_Options : UserControl
    {
        public MainFrame MainFrameControl
        {
            get;
            set;
        }
        
        public UC_Options()
        {
            // Loads the XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }

        private void btnOption_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
