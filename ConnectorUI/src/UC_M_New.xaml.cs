/*
 * User control whose code-behind only loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Utility;
using SharePointConnector;
namespace ConnectorUI
{
    public partial class UC_M_New : UserControl
    {
        public UC_M_New()
        {
            InitializeComponent();
        }
    }
}
