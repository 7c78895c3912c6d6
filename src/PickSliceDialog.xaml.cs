using System.Windows;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Levels > Add Building Cross Section: a vertical section along a column (looking west or east) or along
    /// a row (looking north or south). The caller fills <c>cboColumn</c> and <c>cboRow</c> and reads the choices.
    /// </summary>
    public partial class PickSliceDialog : Window
    {
        #region Constructors
        public PickSliceDialog()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Closes with true when the chosen column or row is set.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bool columnSlice = this.rbXSlice.IsChecked == true;
            if ((columnSlice ? this.cboColumn.SelectedIndex : this.cboRow.SelectedIndex) < 0)
            {
                MessageBox.Show(columnSlice ? "Pick a column." : "Pick a row.", this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            this.DialogResult = true;
        }
        #endregion
    }
}
