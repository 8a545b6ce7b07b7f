/*
 * Lets the user choose a folder of ASCII data files and lists the files of a chosen type. The
 * folder dialog puts the path in the text box and on the shared model. A change in the type combo
 * box then fills the list from the text box path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using HistoryStorage.Model;

namespace BelbeNor.Models.View.WizardAddNewData 
{
    using Forms = System.Windows.Forms;

    public partial class UcSelectFolderWithDataAscii : UserControl
    {
        private DataSourceItemModel _data;

        public UcSelectFolderWithDataAscii(DataSourceItemModel data)
        {
            this.InitializeComponent();
            this._data = data;
        }

        private void BtnParh_OnClick(object sender, RoutedEventArgs e)
        {
            var selectFolderDialog = new Forms.FolderBrowserDialog();

            if (selectFolderDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                this.TxbxPath.Text = selectFolderDialog.SelectedPath;
                // The same path goes to the model, so later wizard steps can read it.
                this._data.PathToData = selectFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Lists the names of files whose extension equals typeFile exactly, dot included and
        /// case-sensitive, and leaves out any name containing Error. With .csv, EURUSD.csv is
        /// listed, but EURUSD.CSV and EURUSD_Error.csv are not.
        /// </summary>
        private void AddItemToLbx(string typeFile)
        {
            this.LbxFilesFromFolder.ItemsSource = new DirectoryInfo(this.TxbxPath.Text)
                                                  .GetFiles()
                                                  .Where(item => (Path.GetExtension(item.Name) == typeFile)
                                                                   && !item.Name.Contains("Error"))
                                                  .Select(item => item.Name);
        }

        private void CmbxTypeFiles_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox == null)
                return;
            var selectComboBoxItem = comboBox.SelectedItem as ComboBoxItem;

            if (selectComboBoxItem == null)
                return;

            // The chosen item's Tag is the extension filter, and no list is built until a folder
            // path is present.
            if (!string.IsNullOrEmpty(this.TxbxPath.Text))
                this.AddItemToLbx(selectComboBoxItem.Tag.ToString());
        }
    }
}
