namespace ConnectorUI {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Utility;
    using System.Data;

    /// <summary>
    /// This window is used to Approve Or Reject the sharepoint file
    /// </summary>
    public partial class ApproveReject : Window {

        #region Variable Declaration
        private DataTable ldtFileStatus = new DataTable();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ApproveReject Window.
        /// </summary>
        public ApproveReject() {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the ApproveReject Window.
        /// </summary>
        public ApproveReject(Site pobjSite, string pstrSelectedFileURL) {
            InitializeComponent();
            SiteDetails = pobjSite;
            SelectedFileURL = pstrSelectedFileURL;
        }

        /// <summary>
        /// Gets or sets the Site collection details
        /// </summary>
        public Site SiteDetails { get; set; }

        /// <summary>
        /// Gets or sets the Selected file url.
        /// </summary>
        public string SelectedFileURL { get; set; }
        #endregion

        #region Event Handler
        /// <summary>
        /// Get the properties of the selected file
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.RoutedEventArgs instance
        /// containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            string errorMessage = string.Empty;
            try {
                // GetFileProperties reports failure through errorMessage, which is not read here;
                // an empty or null table throws on Rows[0] and leaves every radio button
                // unchecked.
                ldtFileStatus = SharePointConnector.Connector.GetFileProperties(SiteDetails.URL, SelectedFileURL, SiteDetails.UserID, SiteDetails.Password, SiteDetails.Domain, out errorMessage);
                // ows__ModerationStatus 0, 1 and 2 select Approved, Rejected and Pending; any
                // other value also shows Pending.
                if (Convert.ToInt32(ldtFileStatus.Rows[0]["ows__ModerationStatus"]) == 0) {
                    rbtApproved.IsChecked = true;
                }
                else if (Convert.ToInt32(ldtFileStatus.Rows[0]["ows__ModerationStatus"]) == 1) {
                    rbtRejected.IsChecked = true;
                }
                else if (Convert.ToInt32(ldtFileStatus.Rows[0]["ows__ModerationStatus"]) == 2) {
                    rbtPending.IsChecked = true;
                }
                else {
                    rbtPending.IsChecked = true;
                }
            }
            catch (Exception exception) {
                Helper.WriteToLogFile(exception.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Event triggered, when the user clicks on the button the approved/rejected operation should happen.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.RoutedEventArgs instance
        /// containing the event data.</param>
        private void btnOk_Click(object sender, RoutedEventArgs e) {
            // flag stays false when no radio button is checked, so OK with nothing selected shows
            // the error message and then closes.
            Nullable<bool> flag = false;
            try {
                if (rbtApproved.IsChecked == true) {
                    flag = SharePointConnector.Connector.ApproveOrReject(SiteDetails.URL, SelectedFileURL, "Approved", txtComments.Text, SiteDetails.UserID, SiteDetails.Password, SiteDetails.Domain);
                }
                else if (rbtRejected.IsChecked == true) {
                    flag = SharePointConnector.Connector.ApproveOrReject(SiteDetails.URL, SelectedFileURL, "Rejected", txtComments.Text, SiteDetails.UserID, SiteDetails.Password, SiteDetails.Domain);
                }
                else if (rbtPending.IsChecked == true) {
                    flag = SharePointConnector.Connector.ApproveOrReject(SiteDetails.URL, SelectedFileURL, "Pending", txtComments.Text, SiteDetails.UserID, SiteDetails.Password, SiteDetails.Domain);
                }

                if (flag == false) {
                    this.ErrorMessage();
                }
                // The window closes whether the update worked or not; only an exception keeps it
                // open.
                Close();
            }
            catch (Exception exception) {
                // The error is shown before it is logged, so the message box blocks the logging
                // until the user dismisses it.
                this.ErrorMessage();
                Helper.WriteToLogFile(exception.Message, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Event triggered, when the user clicks on the cancel button, the cancel operation should happen.
        /// </summary>
        /// <param name="sender">The instance cantaining the event data.</param>
        /// <param name="e">The System.Windows.RoutedEventArgs instance
        /// containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
                Close();
        }
        #endregion

        #region Methods
        /// <summary>
        /// To show the error message to the user.
        /// </summary>
        public void ErrorMessage() {
            ConnectorHelper.ShowMessage("Failed to Aprroved/Reject operation.", "Approved/Reject Operation", "OK", "Error");
        }
        #endregion
    }
}
