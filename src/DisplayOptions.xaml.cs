using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// Tools > Display Options: the contaminant shown and the colour ranges and units of each quantity.
    /// Its DataContext is a <see cref="DisplayOptionsViewModel"/>; OK applies the units, Cancel leaves all as it was.
    /// </summary>
    public partial class DisplayOptions : Window
    {
        #region Constructors
        public DisplayOptions()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Commits the text being typed, checks the order of the ranges, writes the units and closes with true.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Enter (IsDefault) leaves the focus in the TextBox: send its text to the range first
            TextBox focused = Keyboard.FocusedElement as TextBox;
            if (focused != null && focused.GetBindingExpression(TextBox.TextProperty) != null)
            {
                focused.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }

            DisplayOptionsViewModel viewModel = this.DataContext as DisplayOptionsViewModel;
            if (viewModel != null)
            {
                string misordered = viewModel.FindMisorderedList();
                if (misordered != null)
                {
                    MessageBox.Show(
                        "The " + misordered + " ranges must run from the highest bottom down.",
                        "Display Options",
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    return;
                }

                viewModel.Apply();
            }

            this.DialogResult = true;
        }
        #endregion
    }
}
