/*
 * Code-behind whose collapse button asks the main frame's WindowsHostControl to validate its
 * children; MainFrameControl must be set before clicking.
 */
using System.Windows;
using System.Windows.Controls;


namespace ConnectorUI
{
 /// <summary>
 /// Interaction logic for UC_MinApp.xaml
 /// </summary>

 public partial class UC_MinApp : UserControl
 {
        public MainFrame MainFrameControl
        {
            get;
            set;
        }
  public UC_MinApp()
  {
   InitializeComponent();
  }


  private void btnCollapse_Click(object sender, RoutedEventArgs e)
  {
   MainFrameControl.WindowsHostControl.ValidateChildren();
  }
 }
}
