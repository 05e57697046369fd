/*
 * Shows a dialog for a file name that already exists in the target folder and passes the user's
 * choice back through the SubmitClicked event. The constructor that takes a name fills in the
 * message text. Each of the three buttons saves the radio choice and a button code in public
 * fields, raises the event and closes the window.
 */
using System;
using System.Windows;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for DuplicateFileMessageBox.xaml
    /// </summary>
    public partial class DuplicateFileMessageBox : Window
    {
        /// <summary>
        /// Raised once per click, after both option fields are set, so handlers can read them from
        /// the sender.
        /// </summary>
        public event EventHandler SubmitClicked;

        public string mstrCheckkOption = string.Empty;
        public string mstrButtonoption = string.Empty;
        public string mstrDuplicateFileName = string.Empty;

        public DuplicateFileMessageBox()
        {
            InitializeComponent();
        }
        public DuplicateFileMessageBox(string pstrDuplicateFileName)
        {
            InitializeComponent();
            this.mstrDuplicateFileName = pstrDuplicateFileName;
            this.txtblkMessage.Text = pstrDuplicateFileName + " file already exists in this folder. Do you want to Overwrite it or Create new version?";

        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, a click does nothing and the window stays open.
            if (SubmitClicked != null)
            {
                // IsChecked is a nullable bool, so both false and null map to "CREATE NEW".
                this.mstrCheckkOption = ((rbtnOverwrite.IsChecked) == true) ? "REPLACE" : "CREATE NEW";
                mstrButtonoption = "OK";
                SubmitClicked(this, new EventArgs());
                this.Close();
            }
        }

        private void btnOkAll_Click(object sender, RoutedEventArgs e)
        {
            if (SubmitClicked != null)
            {
                this.mstrCheckkOption = ((rbtnOverwrite.IsChecked) == true) ? "REPLACE" : "CREATE NEW";
                // Differs from btnOk_Click only in the button code it stores.
                mstrButtonoption = "OKALL";
                SubmitClicked(this, new EventArgs());
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (SubmitClicked != null)
            {
                // Cancel still saves the radio choice, so handlers should check mstrButtonoption
                // before acting on mstrCheckkOption.
                this.mstrCheckkOption = ((rbtnOverwrite.IsChecked) == true) ? "REPLACE" : "CREATE NEW";
                mstrButtonoption = "CANCEL";
                SubmitClicked(this, new EventArgs());
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
