using System.Windows;
using System.Windows.Input;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Levels > Pick A Level: a list of the project's levels. Its DataContext is a <see cref="GoToLevelViewModel"/>
    /// (set by <see cref="PickLevelWrapper"/>); OK closes with true when a level is selected, Cancel with false.
    /// </summary>
    public partial class GoToLevelDialog : Window
    {
        #region Constructors
        public GoToLevelDialog()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Selects the first level when none is selected yet, and puts the focus in the list.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.lstLevels.SelectedItem == null && this.lstLevels.Items.Count > 0)
            {
                this.lstLevels.SelectedIndex = 0;
            }

            this.lstLevels.Focus();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Accept();
        }

        private void lstLevels_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Accept();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Closes with true, only when a level is selected.
        /// </summary>
        private void Accept()
        {
            if (this.lstLevels.SelectedItem != null)
            {
                this.DialogResult = true;
            }
        }
        #endregion
    }
}
