using System;
using System.Windows;
using System.Windows.Controls;
using Utility;
using System.IO;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UploadDocument.xaml
    /// </summary>
    public partial class UploadDocument : Window
    {
        private string fileName;
        /// <summary>
        /// Read by the caller after the dialog closes. It stays false on Cancel or when the window
        /// is closed from its title bar.
        /// </summary>
        public Boolean isOkClicked;

        public UploadDocument(string fileName)
        {
            InitializeComponent();
            this.fileName = fileName;
            this.isOkClicked = false;
        }

        /// <summary>
        /// Event Handler for Loaded event of the Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UploadMessageBlock.Text = "A document with name " + fileName + " already exists.";
            DocumentConfiguration Config = new DocumentConfiguration();            
            Document OldDocument = Config.GetDocumentDetails();
            if (OldDocument != null)
            {
                // The check box keeps its unchecked default unless the stored details ask for a
                // new version.
                if (OldDocument.AddAsNewVersion == true)
                {
                    AddAsNewVersionCheckBox.IsChecked = true;
                }
            }            
        }

        /// <summary>
        /// Event Handler for Ok button Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOkButtonclick(object sender, RoutedEventArgs e)
        {
            // Set before Close so the flag is already true when the caller resumes.
            isOkClicked = true;
            DocumentConfiguration Config = new DocumentConfiguration();            
            Document OldDocument = Config.GetDocumentDetails();
            // IsChecked is a nullable bool, but the box is not three-state, so it holds true or
            // false and Value has a value. The stored setting is written only when the choice
            // differs.
            if (OldDocument != null && OldDocument.AddAsNewVersion != AddAsNewVersionCheckBox.IsChecked)
            {
                OldDocument.AddAsNewVersion = AddAsNewVersionCheckBox.IsChecked.Value;
            }
            Close();
        }

        /// <summary>
        /// Event Handler for Cancel Button Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }        
    }
}
