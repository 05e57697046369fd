using System;
using System.Windows;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for AboutFenroDor.xaml
    /// </summary>
    public partial class AboutFenroDor : Window
    {
        public AboutFenroDor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Names the product by the assembly name, as the other windows do, and shows the
        /// installed version that MOCVersion read.
        /// </summary>
        /// <param name="sender">Sender control object</param>
        /// <param name="e">RoutedEventArgs object</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentAssembly.AssemblyName == "FenroDor")
                {
                    this.Title = "About FenroDor for Outlook";
                    this.txtProductName.Text = "FenroDor for Outlook";
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/ConnectorUI;component/Resources/moc/moc_logo.ico", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    this.Title = "About Ignite";
                    this.txtProductName.Text = "Ignite";
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/ConnectorUI;component/Resources/ignite/ignite_logo.ico", UriKind.RelativeOrAbsolute));
                }
                this.txtVersion.Text = "Version " + MOCVersion.mstrNewVersionNo;
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("AboutFenroDor.Window_Loaded() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
