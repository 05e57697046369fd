namespace AddNewSiteList
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.IO.Compression;
    using System.Xml.XPath;
    using System.Timers;
    using Utility;
 
    /// <summary>
    /// Interaction logic for AddNewContentItem.xaml
    /// </summary>
    public partial class AddNewContentItem : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the AddNewContentItem class.
        /// </summary>
        public AddNewContentItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs when the control or any child gains focus, since GotFocus bubbles up to
        /// UC_AddNewSite.
        /// </summary>
        private void UC_AddNewSite_GotFocus(object sender, RoutedEventArgs e)
        {
            // The foreground is set to white on focus and nothing here restores it on losing
            // focus.
            this.UC_AddNewSite.Foreground = Brushes.White;
        }
    }
}
