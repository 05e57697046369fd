namespace AddNewSiteList
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AddNewSiteListItem.xaml: the last entry of a site combo box, whose
    /// label the owners read to tell it from the site entries.
    /// </summary>
    public partial class AddNewSiteListItem : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the AddNewSiteListItem class.
        /// </summary>
        public AddNewSiteListItem()
        {
            this.InitializeComponent();
        }
    }
}
