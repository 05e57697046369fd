/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace ConnectorUI
{
    public partial class MOCprogressBar : UserControl
    {
        public MOCprogressBar()
        {
            InitializeComponent();
        }
    }
}
