/*
 * Builds a window listing the `.epi` files found in a folder named after the robot storage, under
 * the process's current working directory, and wraps each file name in a `SourcesForTestModel`. A
 * value-change hook on the instrument tree forwards check and uncheck actions to `DataRobots`,
 * adding or removing a robot by name. The constructor also keeps the caller's robot collection and
 * the caller's available-instrument collection, plus its own copy of that instrument collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using ModulSolution.Model;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Models.Model;
using BelbeNor.Utility;
using StyleAndControls.Style;

namespace ModulSolution.View.PortfelTest
{
    /// <summary>
    /// Interaction logic for AddNewRobotsToPortfelTest.xaml
    /// </summary>
    public partial class AddNewRobotsToPortfelTest : Window
    {
        #region Fields
        private DataRobots _dataRobots;
        /// <summary>
        /// Holds one model per `.epi` file name, each built with `null` as its first argument and
        /// the storage name as its third.
        /// </summary>
        private ObservableCollection<SourcesForTestModel> _sourcesForTestModel;
        private ObservableCollection<PortfelTestRobotlAndScanerModel> _robots;
        /// <summary>
        /// Copy taken at construction: later adds or removes on the caller's collection do not show
        /// up here, although the items themselves are shared.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;
        /// <summary>
        /// Same instance the caller passed, so changes made through this field are seen by the
        /// caller.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModels;
        #endregion

        #region Constructor
        public AddNewRobotsToPortfelTest(AllTerminals allTerminals, DataRobots dataRobots, Storages StorageItem, ObservableCollection<PortfelTestRobotlAndScanerModel> robots, ObservableCollection<AllInstrForTrwModel> avalInstr)
        {
			InitializeComponent();
			var workingDirectory = Environment.CurrentDirectory;
			_dataRobots = dataRobots;
			// The combo box offers only the one storage name and starts with it selected.
			CmbxDirectory.ItemsSource = new[] { _dataRobots.StorageName };
			CmbxDirectory.SelectedIndex = 0;
			// For example, a working directory `C:\App` and storage name `Robots` give
			// `C:\App\Robots`, and a file there yields the name `a.epi`, extension included;
			// `EnumerateFiles` throws if the folder does not exist.
			var dirItem = new DirectoryInfo($@"{workingDirectory}\{_dataRobots.StorageName}");
			var epi = dirItem.EnumerateFiles("*.epi").Select(file => file.Name).ToList();
			_sourcesForTestModel = new ObservableCollection<SourcesForTestModel>();
			epi.ForEach(file => _sourcesForTestModel.Add(new SourcesForTestModel(null, file, dataRobots.StorageName)));

			// The handler reads the tree's currently selected item, not the sender, so the check
			// state it acts on is that of the selected item.
			DependencyPropertyDescriptor
                .FromProperty(BelbeNorExstension.IsCheckProperty, typeof(TreeViewItem))
                .AddValueChanged(TrvInstruments, new EventHandler((sender, e) =>
                {
                    // Ignores a null selection and items of other types, since `is` is false for
                    // both.
                    if(!(TrvInstruments.SelectedItem is SourcesForTestModel))
                        return;

                    var item = TrvInstruments.SelectedItem as SourcesForTestModel;
                    // Checking adds the robot by its file name; unchecking removes it.
                    if (item.IsCheck)
                        _dataRobots.AddRobotToPortfelModel(item.Name);
                    else
                        _dataRobots.RemoveRobotFromPortfelModel(item.Name);
                }));

            _robots = robots;
            TmpAvalibleInstrumentsModels = new ObservableCollection<AllInstrForTrwModel>(avalInstr);
            AvalibleInstrumentsModels = avalInstr;
        }

		#endregion

		#region Methodes

		private void ButtonAddRobots_Click(object sender, RoutedEventArgs e)
		{
		}

		private void ButtonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

        private void TrvFoldersStrategy_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void TrvAvalibleInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void TrvInstruments_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void DelInstrFromAvalible(string classCode, string shortName, string symbol)
        {
        }

        private void AddNewInstrToAvalable(AvalibleInstrumentsModel item)
        {
        }

        private void ButtonClassCode_OnClick(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        private void CmbxDirectory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
