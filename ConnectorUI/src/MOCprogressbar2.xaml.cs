/*
 * WPF user control whose visual content comes entirely from its companion XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ConnectorUI
{
    public partial class MOCprogressbar2 : UserControl
    {
        public MOCprogressbar2()
        {
            // Loads the XAML; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
