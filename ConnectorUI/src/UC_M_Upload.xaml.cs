namespace ConnectorUI
{
    using System.Windows;
    using System.Windows.Controls;
    using Utility;

    /// <summary>
    /// Interaction logic for UC_M_Upload.xaml
    /// </summary>
    public partial class UC_M_Upload : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the UC_M_Upload class.
        /// </summary>
        public UC_M_Upload()
        {
            // Must run first so the M_Upload button declared in the XAML exists before other code
            // reaches it.
            this.InitializeComponent();
        }
    }
}
