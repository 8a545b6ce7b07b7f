/*
 * First page of a wizard that edits a DataSourceItemModel. The constructor copies the model's
 * name, source type, path and file mask into the controls. Picking a folder or changing the mask
 * fills the list box with the names of matching files in that folder. Save writes the control
 * values back into the same model instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Shapes;
using HistoryStorage.Model;
using DevExpress.Xpf.Docking.Base;
using Button = System.Windows.Controls.Button;

namespace BelbeNor.Models.View.WizardAddNewData
{
    /// <summary>
    /// Логика взаимодействия для Step1.xaml
    /// </summary>
    public partial class UcStep1
    {
        private readonly Button _btnNext;
        private readonly Button _btnFinish;
        private readonly DataSourceItemModel _data;

        public UcStep1(DataSourceItemModel data, Button btnNext, Button btnFinish)
        {
            InitializeComponent();
            Unloaded += UcStep1_OnUnloaded;

            _btnNext = btnNext;
            _btnFinish = btnFinish;

            _data = data;

            TxbxNameDataSource.Text = data.Name;
            // The source type is stored as a combo box index, so the item order in the markup must
            // match the stored values.
            CmbxSourceData.SelectedIndex = data.SourceType;
            TxbxPath.Text = data.Path;

            CmbxTypeFiles.Items.Add("*.csv");
            CmbxTypeFiles.Items.Add("*.txt");

            // An empty stored mask falls back to the first entry, "*.csv".
            if (data.Type.Length == 0)
                CmbxTypeFiles.SelectedIndex = 0;
            else
                CmbxTypeFiles.SelectedValue = data.Type;
        }

        private void UcStep1_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
        private void BtnParh_OnClick(object sender, RoutedEventArgs e)
        {
            using (var openPathDialog = new FolderBrowserDialog())
            {
                openPathDialog.SelectedPath = _data.Path;

                if (openPathDialog.ShowDialog() == DialogResult.OK)
                {
                    TxbxPath.Text = openPathDialog.SelectedPath;
                }
            }
            // The list is refreshed even when the dialog is cancelled, using whatever path the
            // text box holds.
            AddItemToLbx(CmbxTypeFiles.SelectedValue as string);
        }
        private void AddItemToLbx(string typeFile)
        {
            // If the mask or path is empty, or the folder is missing, the list keeps its previous
            // contents.
            if (!String.IsNullOrEmpty(typeFile) && !String.IsNullOrEmpty(TxbxPath.Text) && Directory.Exists(TxbxPath.Text))
            {
                var dir = new DirectoryInfo(TxbxPath.Text);
                FileInfo[] fileInfos = dir.GetFiles(typeFile);

                // Splitting on backslashes keeps only the file name: "C:\data\a.csv" becomes
                // "a.csv".
                LbxFilesFromFolder.ItemsSource =
                    (from item in fileInfos select item.FullName.Split('\\').Last()).ToList();
            }
        }

        private void CmbxTypeFiles_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AddItemToLbx(CmbxTypeFiles.SelectedValue as string);
        }

        public void Save()
        {
            _data.Name = TxbxNameDataSource.Text;
            _data.SourceType = CmbxSourceData.SelectedIndex;
            _data.Path = TxbxPath.Text;
            // This is null if the list was never filled during this session.
            _data.Files = LbxFilesFromFolder.ItemsSource as List<string>;
            _data.Type = CmbxTypeFiles.SelectedValue as string;
        }
    }
}
