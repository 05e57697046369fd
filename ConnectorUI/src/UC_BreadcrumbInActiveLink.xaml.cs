using System.Windows.Controls;

namespace ConnectorUI
{
    /// <summary>
    /// The last crumb of the breadcrumb trail: the current location, shown as plain text that
    /// cannot be clicked.
    /// </summary>
    public partial class UC_BreadcrumbInActiveLink : UserControl
    {
        /// <summary>
        /// Loads the XAML layout; the text block is filled by the owner.
        /// </summary>
        public UC_BreadcrumbInActiveLink()
        {
            InitializeComponent();
        }
    }
}
