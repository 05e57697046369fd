/*
 * Code-behind for the partial TabFiles control, whose markup the constructor loads; its button and
 * Loaded handlers are attached from that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ConnectorUI
{
    public partial class TabFiles
    {
        public TabFiles()
        {
            InitializeComponent();
        }

        private void btnTabFile_Click(object sender, RoutedEventArgs e)
        {
        }

        private void UCTabFile_Loaded(object sender, RoutedEventArgs e)
        {
            VisualState state = new VisualState();
        }
    }
}
