using System.Windows;
using System.Windows.Controls;

namespace ConnectorUI
{
    /// <summary>
    /// The Files tab in its selected state, the pair of UC_FilesUp as UC_UpdatesDown is of
    /// UC_UpdatesUp
    /// </summary>
    public partial class UC_FilesDown : UserControl
    {
        public MainFrame MainFrameControl { get; set; }
        public UC_FilesDown()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
