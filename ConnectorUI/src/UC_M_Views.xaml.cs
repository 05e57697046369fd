/*
 * Code-behind for a user control that only loads its XAML layout, holding no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Dynamic;
using System.Windows.Threading;

namespace ConnectorUI
{
 public partial class UC_M_Views : UserControl
 {
  public UC_M_Views()
  {
   InitializeComponent();
  }
 }
}
