/*
 * A WPF user control that shows an application logo and menu items and hands most user actions to
 * the owning MainFrame. When it loads, it picks the logo, the About menu style and the web menu
 * header from the running assembly's name, then passes its MainFrameControl to the child ucMinApp.
 * MainFrameControl must be set before the Loaded event fires, because the child gets it only once,
 * at that point.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;
using System.Windows.Media.Imaging;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for ZeroAccountScreen.xaml
    /// </summary>

    public partial class ZeroAccountScreen : UserControl
    {
  
        #region "Properties..."
        /// <summary>
        /// The Image and Options handlers call into this directly, so it must not be null when they
        /// run.
        /// </summary>
        public MainFrame MainFrameControl { get; set; }
       
        #endregion

        #region "Constructor..."
       
        public ZeroAccountScreen()
        {
            InitializeComponent();

            // Setup waits for Loaded so that a MainFrameControl assigned after construction is
            // still picked up.
            this.Loaded += new RoutedEventHandler(ZeroAccountScreen_Loaded);
        }

        void ZeroAccountScreen_Loaded(object sender, RoutedEventArgs e)
        {

            // The logo is replaced only for the FenroDor build; any other build keeps whatever
            // Source the markup gives ApplicationLogo.
            if (Utility.CurrentAssembly.AssemblyName == "FenroDor")
            {
                this.ApplicationLogo.Source = new BitmapImage(new Uri("/ConnectorUI;component/Resources/moc/logo_norvevik.png", UriKind.RelativeOrAbsolute));
            }

            if (Utility.CurrentAssembly.AssemblyName == "FenroDor")
            {
                this.mnuAbout.Style = (Style)FindResource("AboutMenuItemMOCStyle");
                this.ConnectToWeb.Header = "FenroDor on the Web";
            }
            else
            {
                // FindResource throws if neither key resolves in the resource lookup.
                this.mnuAbout.Style = (Style)FindResource("AboutMenuItemStyle");
                this.ConnectToWeb.Header = "Ignite on the Web";
            }
            

            // This is a one-time copy, so a later reassignment of MainFrameControl does not reach
            // ucMinApp.
            this.ucMinApp.MainFrameControl = this.MainFrameControl;  

        }

        #endregion

        #region "Event handlers..."


        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MainFrameControl.ShowAddNewSiteDialog();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink and the ConnectToWeb menu item open the same address.
            System.Diagnostics.Process.Start("http://www.belvetec.com/");
        }

        private void mnuAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutFenroDor about = new AboutFenroDor();
            // ShowDialog blocks until the About window closes.
            about.ShowDialog();
        }

        private void ConnectToWeb_Click(object sender, RoutedEventArgs e)
        {

            System.Diagnostics.Process.Start("http://www.belvetec.com/");
        }

        private void mnuOptions_Click(object sender, RoutedEventArgs e)
        {
            // Passes the original sender and arguments through unchanged.
            this.MainFrameControl.mnuOptions_Click(sender, e);
        }

        #endregion
    }
}
