/*
 * Dialog that edits two storage parameters of a CategoryHistoryModel, the load depth and a
 * no-write flag, and writes them back to StorageParams only on Accept.
 */
using System.Windows;
using Adapter;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Логика взаимодействия для SettingsStorages.xaml
    /// </summary>
    public partial class SettingsStorages
    {
        private BelbeNor.Models.Model.CategoryHistoryModel _category;
        // ReSharper disable once TooManyDependencies

        public SettingsStorages(BelbeNor.Models.Model.CategoryHistoryModel category)
        {
            _category = category;
            InitializeComponent();
            // Both keys must already exist in StorageParams, and NotWriteHistory must hold a bool,
            // or the constructor throws.
            TxbxDeepKeepHistory.Text = _category.StorageParams["GlubinaLoad"].ToString();
            ChbxNotDelHistory.IsChecked = (bool) _category.StorageParams["NotWriteHistory"];
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {	
            DialogResult = false;
            Close();
        }

        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            int depth;
            // Non-numeric text keeps the previous depth. For example, "30" stores 30.
            if (int.TryParse(TxbxDeepKeepHistory.Text, out depth))
                _category.StorageParams["GlubinaLoad"] = depth;
            _category.StorageParams["NotWriteHistory"] = ChbxNotDelHistory.IsChecked;
            DialogResult = true;
            Close();
        }
    }
}
