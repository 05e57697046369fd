/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace ConnectorUI
{
    public partial class UC_B_AddSite : UserControl
    {
        public UC_B_AddSite()
        {
            InitializeComponent();
        }
    }
}
