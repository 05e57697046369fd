using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// Interaction logic for UC_UpdateSearch.xaml: the filter box of the updates tab. It narrows
    /// the updates shown for the selected favorite to the files whose name holds the typed text.
    /// </summary>
    public partial class UC_UpdateSearch : UserControl
    {
        /// <summary>
        /// Must be set by the owner before the first search.
        /// </summary>
        public MainFrame MainframeControl { get; set; }

        public UC_UpdateSearch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the selected favorite's updates again, then keeps only the rows whose file name
        /// (or, without one, file path) contains the text, ignoring case.
        /// </summary>
        private void FilterUpdates()
        {
            UC_UpdatesScreen lobjUpdatesScreen = MainframeControl.UpdatesScreen;
            string lstrSearchText = txtSearch.Text.Trim().ToUpper();
            string lstrColumn = "ows_FileRef";
            try
            {
                lobjUpdatesScreen.GetUpdateDetailsByFavorites(lobjUpdatesScreen.MenuHeader);
                if (lstrSearchText == string.Empty || lobjUpdatesScreen.ldtShowMore == null || lobjUpdatesScreen.ldtShowMore.Rows.Count == 0)
                {
                    return;
                }

                if (lobjUpdatesScreen.ldtShowMore.Columns.Contains("ows_LinkFilename"))
                {
                    lstrColumn = "ows_LinkFilename";
                }
                DataTable ldtFiltered = lobjUpdatesScreen.ldtShowMore.Clone();
                foreach (DataRow row in lobjUpdatesScreen.ldtShowMore.Rows.Cast<DataRow>().Where(r => r[lstrColumn].ToString().ToUpper().Contains(lstrSearchText)))
                {
                    ldtFiltered.ImportRow(row);
                }

                // The same paging as the favorite menu: the first 20 rows, More for the rest.
                lobjUpdatesScreen.lstUpdateDetails.Items.Clear();
                lobjUpdatesScreen.ldtShowMore = ldtFiltered;
                lobjUpdatesScreen.lintFinalRowCount = 0;
                if (ldtFiltered.Rows.Count < 20)
                {
                    lobjUpdatesScreen.lintRowCount = ldtFiltered.Rows.Count;
                    lobjUpdatesScreen.btnMore.Visibility = Visibility.Hidden;
                }
                else
                {
                    lobjUpdatesScreen.lintRowCount = 20;
                    lobjUpdatesScreen.btnMore.Visibility = Visibility.Visible;
                }
                lobjUpdatesScreen.ShowUpdate(ldtFiltered, lobjUpdatesScreen.lintRowCount);
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("UC_UpdateSearch.FilterUpdates() " + ex.Message, LoggingLevel.Error);
            }
        }

        private void btnSearch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FilterUpdates();
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FilterUpdates();
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Emptying the box brings back all updates of the selected favorite.
            if (txtSearch.Text == string.Empty && MainframeControl != null && MainframeControl.UpdatesScreen.Visibility == Visibility.Visible)
            {
                FilterUpdates();
            }
        }
    }
}
