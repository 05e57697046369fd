/*
 * Displays a logo image chosen by the running assembly's name once the control has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic used to show the logo
    /// </summary>
    public partial class UC_Logo : UserControl
    {
        public UC_Logo()
        {
            InitializeComponent();

            // The image is chosen when the control loads.
            this.Loaded += new RoutedEventHandler(UC_Logo_Loaded);
        }

        private void UC_Logo_Loaded(object sender, RoutedEventArgs e)
        {
            // An exact, case-sensitive match selects the first image; any other assembly name gets
            // the other logo.
            if (Utility.CurrentAssembly.AssemblyName == "FenroDor")
            {
                this.LableImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ConnectorUI;component/Resources/moc/logo.png", UriKind.Relative));
            }
           
            else
            {
                this.LableImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ConnectorUI;component/Resources/ignite/logo.png", UriKind.Relative));
            }
        }
    }
}
