/*
 * Dialog that either adds a notice tag to the shared collection or replaces the edited tag with a
 * new object that keeps its test value.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Логика взаимодействия для AddNewTag.xaml
    /// </summary>
    public partial class AddNewTag : Window
    {
        private ObservableCollection<Tags> _tags;
        private Tags _itemTag;

        public AddNewTag(ObservableCollection<Tags> tags, Tags itemTag)
        {
            InitializeComponent();

            _tags = tags;
            _itemTag = itemTag;

            if (_itemTag != null)
            {
                TxbxTag.Text = _itemTag.Tag;
                TxbxDescription.Text = _itemTag.Description;
            }
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            Tags item = new Tags
            {
                Tag = TxbxTag.Text,
                Description = TxbxDescription.Text,
                TestValue = _itemTag != null ? _itemTag.TestValue : ""
            };

            // A tag not found in the collection (index -1) is added as new. Replacing the element
            // at its index, instead of changing it, lets the collection report the change.
            int index = _itemTag == null ? -1 : _tags.IndexOf(_itemTag);

            if (index < 0)
                _tags.Add(item);
            else
                _tags[index] = item;

            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
