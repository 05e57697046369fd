using System.Windows;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for NonProxyHostNames.xaml: adds or edits the hosts that bypass the
    /// proxy
    /// </summary>
    public partial class NonProxyHostNames : Window
    {
        /// <summary>
        /// The hosts, ";"-joined. Set by the caller before an edit; after OK it holds the typed
        /// text, or null when the box was left empty. It stays null when an add is cancelled.
        /// </summary>
        public string NoProxyForHost { get; set; }

        /// <summary>
        /// "Edit" when the caller edits the existing list; the dialog sets "Cancel" when it is
        /// cancelled.
        /// </summary>
        public string ButtonStatus { get; set; }

        public NonProxyHostNames()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (ButtonStatus == "Edit")
            {
                this.Title = "Edit Host";
                this.txtHostName.Text = NoProxyForHost;
            }
            txtHostName.Focus();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtHostName.Text.Trim() != string.Empty)
            {
                NoProxyForHost = this.txtHostName.Text.Trim();
            }
            else
            {
                NoProxyForHost = null;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonStatus = "Cancel";
            this.Close();
        }
    }
}
