namespace ConnectorUI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UC_VersionHistoryFileName.xaml
    /// </summary>
    public partial class UC_VersionHistoryFileName : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the UC_VersionHistoryFileName class.
        /// </summary>
        public UC_VersionHistoryFileName()
        {
            // InitializeComponent loads the XAML and wires lblFileName; it must run before any
            // code touches that label.
            this.InitializeComponent();
        }
    }
}
