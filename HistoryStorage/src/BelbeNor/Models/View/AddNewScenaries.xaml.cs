/*
 * Dialog that creates a scenario from a name, a symbol and a data file picked from a source
 * folder. Choosing a source copies its name into the name box and lists that folder's files. Save
 * checks that every field is filled, then adds the new ScenariesInstruments to a database context
 * and to the passed model's list and library before closing.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BelbeNor.Adapter;
using BelbeNor.Models.Model;
using BelbeNor.Models.Structure;
using BelbeNor.ViewModel;
using BelbeNor.ViewModel.Service;
using BelbeNor.ViewModel.ViewModel;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewScenaries.xaml
    /// </summary>
    public partial class AddNewScenaries
    {
        /// <summary>
        /// Model passed in by the caller; Save adds the new scenario to its list and library.
        /// </summary>
        private ScenariesModel _scenariesModel;
        public AddNewScenaries(Storages storage, ScenariesModel scenariesModel)
        {
            _scenariesModel = scenariesModel;
            InitializeComponent();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // All four inputs are required; if any is missing, a message is shown and the dialog
            // stays open.
            if (string.IsNullOrEmpty(TxbxNameScenaries.Text) ||
                CmbxSymbol.SelectedItem == null ||
                CmbxSource.SelectedItem == null ||
                CmbxFileName.SelectedItem == null)
            {
                MessageBox.Show(StrResources.EnterScenaries, StrResources.Note, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            {
                // The context comes from a new Storages instance, not from the storage passed to
                // the constructor. The scenario is added to it only when that context is not null.
                var context = new Storages().Context;
            // SourceDataPath joins the source text and file name with a backslash, e.g. source
            // Data and file a.csv give Data\a.csv.
            var scenaries = new ScenariesInstruments {
                NameScenaries = TxbxNameScenaries.Text,
                Symbol = CmbxSymbol.SelectedItem.ToString(),
                SourceDataPath = CmbxSource.Text + "\\" + CmbxFileName.Text
            };
            if (context != null)
                context.ScenariesInstruments.Add(scenaries);
            _scenariesModel.ScenariesInstruments.Add(scenaries);
            _scenariesModel.AddScenariesToLib(scenaries);
            // Save closes without setting DialogResult, unlike Cancel.
            Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void CmbxSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The source name becomes the default scenario name, replacing what was typed.
            TxbxNameScenaries.Text = CmbxSource.SelectedItem.ToString();
            // The file list is cleared first so it holds only the names of files in the chosen
            // folder under Storages.Get().ScenariesPath.
            CmbxFileName.Items.Clear();
            var path = Storages.Get().ScenariesPath + @"\" + CmbxSource.SelectedItem;
            var directoryInfo = new DirectoryInfo(path);
            var matches = directoryInfo.GetFiles();
            foreach (var pathfile in matches)
                CmbxFileName.Items.Add(pathfile.Name);
        }



    }
}
