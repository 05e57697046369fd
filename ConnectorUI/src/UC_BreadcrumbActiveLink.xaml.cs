/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace ConnectorUI
{
    public partial class UC_BreadcrumbActiveLink : UserControl
    {
        public UC_BreadcrumbActiveLink()
        {
            InitializeComponent();
        }
    }
}
