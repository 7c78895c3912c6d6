// Stand-in for the AutoCompleteTextBox WPF control (AutoCompleteTextBox.UserControl1): written from its callers in ContamRV.
// Typing raises TextBoxTextChanged; the owner answers with SetAutoCompleteEntries, shown as a drop-down list.
// Enter, or a click on a list entry, picks an entry: the text becomes that entry and EntryPicked is raised.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AutoCompleteTextBox
{
    #region Delegates
    public delegate void TextBoxTextChangedEventHandler(string TextBoxText);
    public delegate void EntryPickedEventHandler(string EntryPicked);
    #endregion

    /// <summary>
    /// A TextBox with a drop-down of matching entries.
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        #region Data
        private List<string> allEntries = new List<string>();
        private bool settingValue;   // true while SetValue changes the text: no TextBoxTextChanged then
        #endregion

        #region Events
        /// <summary>The user changed the text (not raised by SetValue).</summary>
        public event TextBoxTextChangedEventHandler TextBoxTextChanged;

        /// <summary>The user picked an entry (Enter, or a click in the list).</summary>
        public event EntryPickedEventHandler EntryPicked;
        #endregion

        #region Constructor
        public UserControl1()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the list of every valid entry.
        /// </summary>
        public void SetAllEntries(List<string> Entries)
        {
            allEntries = Entries == null ? new List<string>() : new List<string>(Entries);
        }

        /// <summary>
        /// Shows these entries as the drop-down (closed when there are none).
        /// </summary>
        public void SetAutoCompleteEntries(List<string> Entries)
        {
            List<string> entries = Entries == null ? new List<string>() : new List<string>(Entries);
            EntryListBox.ItemsSource = entries;
            EntryListBox.SelectedIndex = -1;
            bool onlyTheText = entries.Count == 1 && entries[0] == EntryTextBox.Text;
            EntryPopup.IsOpen = entries.Count > 0 && !onlyTheText && EntryTextBox.IsKeyboardFocusWithin;
        }

        public bool AllEntriesContains(string Entry)
        {
            return allEntries.Contains(Entry);
        }

        /// <summary>
        /// Sets the text without raising TextBoxTextChanged, and closes the drop-down.
        /// </summary>
        public void SetValue(string Value)
        {
            settingValue = true;
            try
            {
                EntryTextBox.Text = Value ?? "";
                EntryTextBox.CaretIndex = EntryTextBox.Text.Length;
            }
            finally
            {
                settingValue = false;
            }
            EntryPopup.IsOpen = false;
        }

        /// <summary>
        /// Puts the keyboard focus in the text box, with its text selected.
        /// </summary>
        public void FocusTextBox()
        {
            EntryTextBox.Focus();
            Keyboard.Focus(EntryTextBox);
            EntryTextBox.SelectAll();
        }

        private void Pick(string Entry)
        {
            SetValue(Entry);
            if (EntryPicked != null)
            {
                EntryPicked(Entry);
            }
        }

        /// <summary>
        /// What Enter picks: the selected list entry, else the text if it is an entry, else the only list entry.
        /// </summary>
        private string EntryToPick()
        {
            if (EntryPopup.IsOpen && EntryListBox.SelectedItem is string)
            {
                return (string)EntryListBox.SelectedItem;
            }
            string text = EntryTextBox.Text.Trim();
            foreach (string entry in allEntries)
            {
                if (string.Equals(entry, text, System.StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            if (EntryPopup.IsOpen && EntryListBox.Items.Count == 1)
            {
                return (string)EntryListBox.Items[0];
            }
            return null;
        }
        #endregion

        #region Event handlers
        private void EntryTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!settingValue && TextBoxTextChanged != null)
            {
                TextBoxTextChanged(EntryTextBox.Text);
            }
        }

        private void EntryTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int count = EntryListBox.Items.Count;
            switch (e.Key)
            {
                case Key.Enter:
                    string entry = EntryToPick();
                    if (entry != null)
                    {
                        Pick(entry);
                    }
                    e.Handled = true;
                    break;
                case Key.Escape:
                    if (EntryPopup.IsOpen)
                    {
                        EntryPopup.IsOpen = false;
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                case Key.Up:
                    if (EntryPopup.IsOpen && count > 0)
                    {
                        int index = EntryListBox.SelectedIndex + (e.Key == Key.Down ? 1 : -1);
                        EntryListBox.SelectedIndex = index < 0 ? count - 1 : index % count;
                        EntryListBox.ScrollIntoView(EntryListBox.SelectedItem);
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void EntryListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            while (element != null && !(element is ListBoxItem))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            ListBoxItem item = element as ListBoxItem;
            if (item != null && item.Content is string)
            {
                Pick((string)item.Content);
                e.Handled = true;
            }
        }

        private void EntryListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && EntryListBox.SelectedItem is string)
            {
                Pick((string)EntryListBox.SelectedItem);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                EntryPopup.IsOpen = false;
                EntryTextBox.Focus();
                e.Handled = true;
            }
        }
        #endregion
    }
}
