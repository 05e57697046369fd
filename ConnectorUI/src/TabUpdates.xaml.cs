namespace ConnectorUI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TabUpdates.xaml
    /// </summary>
    public partial class TabUpdates : UserControl
    {
       
        /// <summary>
        /// Initializes a new instance of the TabUpdates class.
        /// </summary>
        public TabUpdates()
        {
            // Wires btnTabUpdate and its Click handler from the XAML; the handler below must keep
            // its name to match that attribute.
            this.InitializeComponent();
        }

        /// <summary>
        /// Bound by name from the XAML Click attribute, so renaming or removing it breaks the
        /// markup build.
        /// </summary>
        private void btnTabUpdate_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
