/*
 * Code-behind for a window that attaches history files to the current storage held in a shared
 * Storages object and manages the scenario robots tied to its items. Loading a file runs from the
 * file dialog, through a new DataSourceItemModel, to AddHistoryStorage, which updates the local
 * model, imports the file and then registers it on the server through ServerConnect. The
 * instrument combo box sets the symbol used on import; with the constructor that takes no symbol,
 * it stays null until an instrument is picked. Removals call RemoveHistoryStorage before dropping
 * the matching item from DataSourceItems, matching items on Link, Category and TimeFrame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using HistoryStorage.Model;
using Microsoft.Win32;
using BelbeNor.Models.Model;

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Логика взаимодействия для LoadHistoryToStorage.xaml
    /// </summary>
    public partial class LoadHistoryToStorage
    {
        /// <summary>
        /// Shared storage model. Its HistoryStorages and Storage.DataSourceItems back the two lists
        /// bound in the constructors, so changes made here reach those controls.
        /// </summary>
        private Storages _storages;
        /// <summary>
        /// Instrument symbol passed to ImportHistoryFile and to the server when a file is added. It
        /// is set by the first constructor or by CmbxInstrument_SelectionChanged.
        /// </summary>
        private string _symbol;

        // ReSharper disable once TooManyDependencies
        public LoadHistoryToStorage(Storages storage, string symbol, AllTerminals terminal)
        {
            // InitializeComponent must run first so the named controls exist before their
            // ItemsSource is set.
            InitializeComponent();
            _storages = storage;
            _symbol = symbol;
            LbxNamesOfFilesInDirectory.ItemsSource = _storages.HistoryStorages;
            // The grid is bound to the live collection, so items added or removed in this window
            // belong to what it shows.
            DtgdItemSource.ItemsSource = _storages.Storage.DataSourceItems;
        }

        // ReSharper disable once TooManyDependencies
        public LoadHistoryToStorage(Storages storage, AllTerminals terminal)
        {
            // Same setup as the other constructor but with no symbol, so _symbol is null until an
            // instrument is selected.
            InitializeComponent();
            _storages = storage;
            LbxNamesOfFilesInDirectory.ItemsSource = _storages.HistoryStorages;
            DtgdItemSource.ItemsSource = _storages.Storage.DataSourceItems;
        }

        /// <summary>
        /// Lets the user pick one .dump or .qsh file, builds a DataSourceItemModel describing it
        /// and hands it to AddHistoryStorage. Any exception is logged, not shown.
        /// </summary>
        private void BtnLoadHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var ourStoragePath = "";
                var dlg = new OpenFileDialog();
                dlg.Multiselect = false;
                dlg.Title = "Select a storage";
                dlg.Filter = "Storage|*.dump;*.qsh";
                // Cancelling the dialog leaves the path empty, which makes the block below skip
                // the load.
                if (dlg.ShowDialog() == true)
                    ourStoragePath = dlg.FileName;

                if (!String.IsNullOrEmpty(ourStoragePath) || !String.IsNullOrWhiteSpace(ourStoragePath))
                {
                    // The record count read from the file is used both as AllRecordCount and as
                    // MaxDaysRecord. For example, a file with 5000 records gives 5000 for each.
                    var recordCount = HistoryStorageService.GetRecordCount(ourStoragePath);
                    // Category, DocType and TimeFrame are fixed here, so files loaded this way
                    // differ only by Link. Conflicts in AddHistoryStorage are matched on exactly
                    // these fields.
                    var item = new DataSourceItemModel
                    {
                        AllRecordCount = recordCount,
                        Category = "Простой",
                        LastRecord = DateTime.Now,
                        DocType = 2,
                        DoWeDeleteOldRecords = false,
                        Link = ourStoragePath,
                        MaxDaysRecord = recordCount,
                        SecBetweenRecords = 0,
                        TimeFrame = 1
                    };

                    AddHistoryStorage(item, ourStoragePath, _symbol);
                    // Items.Refresh redraws the grid so the added or replaced row appears.
                    DtgdItemSource.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds the item to the storage model, offers to replace an existing entry on conflict, and
        /// then registers the file on the server. The server calls are skipped when a replacement
        /// is declined.
        /// </summary>
        private void AddHistoryStorage(DataSourceItemModel item, string file, string symbol)
        {
            try
            {
                // The storage object is read from the file before the model is touched. If this
                // call throws, the catch logs it and DataSourceItems is left unchanged.
                var storage = HistoryStorageService.GetHistoryStorage(file);
                // Storage.Add returns -1 when it rejects the item as a conflict. Any other result
                // means the item was added, and control goes straight to the server registration.
                var index = _storages.Storage.Add(item);
                if (index == -1)
                {
                    // Answering No skips the replacement and the server registration below.
                    if (
                        MessageBox.Show("Такой инструмент уже присутствует\nЖелаете заменить хранилище?",
                            "Ошибка создания хранилища!", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        return;
                        // An item that matches on Link, Category and TimeFrame is replaced first.
                        // Otherwise the first item with the same Category and TimeFrame is
                        // replaced, whatever file it points to.
                        if (
                            _storages.Storage.DataSourceItems.FirstOrDefault(it => it.Link == item.Link && it.Category == item.Category && it.TimeFrame == item.TimeFrame) != null)
                        {
                            // The old item is removed on the server side first, then from the
                            // local collection, and then Add is called again with the new item.
                            var itemRemove =
                                _storages.Storage.DataSourceItems.FirstOrDefault(
                                    it =>
                                        it.Link == item.Link && it.Category == item.Category &&
                                        it.TimeFrame == item.TimeFrame);
                            _storages.RemoveHistoryStorage(_storages.Storage.Name, itemRemove.Link, itemRemove.Category, itemRemove.TimeFrame);
                            // The lookup repeats the three-field match to obtain the instance held
                            // by the collection.
                            _storages.Storage.DataSourceItems.Remove(_storages.Storage.DataSourceItems.FirstOrDefault(it => it.Link == itemRemove.Link &&
                                                                                                                       it.Category == itemRemove.Category &&
                                                                                                                       it.TimeFrame == itemRemove.TimeFrame));
                            _storages.Storage.Add(item);
                        }
                        else
                        {
                            // This branch covers a conflict where the Link differs. For example, a
                            // second file loaded with the same fixed Category and TimeFrame
                            // replaces the earlier file's item.
                            var itemRemove =
                                _storages.Storage.DataSourceItems.FirstOrDefault(
                                    it =>  it.Category == item.Category && it.TimeFrame == item.TimeFrame);
                            _storages.RemoveHistoryStorage(_storages.Storage.Name, itemRemove.Link, itemRemove.Category, itemRemove.TimeFrame);
                            _storages.Storage.DataSourceItems.Remove(_storages.Storage.DataSourceItems.FirstOrDefault(it => it.Link == itemRemove.Link &&
                                                                                                                       it.Category == itemRemove.Category &&
                                                                                                                       it.TimeFrame == itemRemove.TimeFrame));
                            _storages.Storage.Add(item);
                        }
                }

                // Registration runs in this order: add the storage object, import the file for the
                // symbol, create the data source on the server, then attach the file to it.
                _storages.AddStorage(storage);
                // свечи файла - в папку и инструменты хранилища
                _storages.ImportHistoryFile(file, _symbol);
                _storages.ServerConnect.CreateDataSource(_storages.Storage.Name, 1, 0);
                _storages.ServerConnect.AddHistoryStorage(_storages.Storage.Name, file, _symbol, false);
            }
            catch (Exception exception)
            {
                // Failures are only logged. If a later step threw, the model may already hold the
                // new item.
                Logger.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Shows the new-instrument text box only while the last combo entry is selected, and maps
        /// the chosen entry's text to _symbol.
        /// </summary>
        private void CmbxInstrument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbxInstrument.SelectedItem != null)
            {
                // The selected item is compared by reference with the last entry, so the text box
                // shows only for that exact ComboBoxItem.
                TxbxNewInstr.Visibility = (ComboBoxItem) CmbxInstrument.SelectedItem ==
                                          CmbxInstrument.Items.GetItemAt(CmbxInstrument.Items.Count - 1)
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                // Each listed name sets _symbol to the same text. Any other content falls to the
                // default branch.
                switch (((ComboBoxItem) CmbxInstrument.SelectedItem).Content.ToString())
                {
                    case "EURUSD":
                        _symbol = "EURUSD";
                        break;
                    case "GBPUSD":
                        _symbol = "GBPUSD";
                        break;
                    case "USDCHF":
                        _symbol = "USDCHF";
                        break;
                    case "USDJPY":
                        _symbol = "USDJPY";
                        break;
                    case "SBER":
                        _symbol = "SBER";
                        break;
                    case "TELSAVEL-12.15":
                        _symbol = "TELSAVEL-12.15";
                        break;
                    case "GAZR-12.15":
                        _symbol = "GAZR-12.15";
                        break;
                    case "SiZ5":
                        _symbol = "SiZ5";
                        break;
                    case "Element":
                        _symbol = "Element";
                        break;
                    // An unlisted entry sets EURUSD rather than keeping the previous symbol.
                    default:
                        _symbol = "EURUSD";
                        break;
                }
            }
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens LoadHistoryFiles for the terminal stored on the current storage, cast from its
            // TerminalId. The dialog's result triggers nothing in this window.
            var history = new LoadHistoryFiles((AllTerminals)_storages.Storage.TerminalId);
            if (history.ShowDialog() == true)
            {
            }
        }

        /// <summary>
        /// What is deleted depends on the active tab. On the scenario tab, every data source item
        /// linked to the selected scenario number is removed. Otherwise, the selected grid row is
        /// removed after confirmation.
        /// </summary>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (TbiScenaries.IsSelected)
            {
                var scenaries = DtgdScenaries.SelectedItem as ScenariesModel;
                if (scenaries == null)
                    return;
                // ToArray takes a snapshot, so items can be removed from DataSourceItems inside
                // the loop without altering the sequence being enumerated. Items with no Scenaries
                // are skipped.
                var itemsRemove = _storages.Storage.DataSourceItems.Where(it => it.Scenaries != null && it.Scenaries.NumberScenries == scenaries.NumberScenries).ToArray();
                foreach (var it in itemsRemove)
                {
                    // Server-side removal comes before the local one, as elsewhere in this window.
                    _storages.RemoveHistoryStorage(_storages.Storage.Name, it.Link, it.Category, it.TimeFrame);
                    _storages.Storage.DataSourceItems.Remove(_storages.Storage.DataSourceItems.FirstOrDefault(itt => itt.Link == it.Link &&
                                                                                                               itt.Category == it.Category &&
                                                                                                               itt.TimeFrame == it.TimeFrame));
                }
                // Returning here keeps a scenario-tab delete from also removing the selected file
                // row.
                return;
            }

            if (DtgdItemSource.SelectedItem != null)
            {
                if (MessageBox.Show("Вы действительно хотите удалить выбранный файл?", "Удаление", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    var item = (DataSourceItemModel)DtgdItemSource.SelectedItem;
                    _storages.RemoveHistoryStorage(_storages.Storage.Name, item.Link, item.Category, item.TimeFrame);
                    _storages.Storage.DataSourceItems.Remove(_storages.Storage.DataSourceItems.FirstOrDefault(it => it.Link == item.Link &&
                                                                                                               it.Category == item.Category &&
                                                                                                               it.TimeFrame == item.TimeFrame));
                    // After a file is removed, the storage parameters are sent again with a key
                    // list holding only "name", using the storage's current values plus a false
                    // flag.
                    _storages.UpdateStorageParams(new List<String> { "name" }, _storages.Storage.Name,
                        _storages.Storage.Priority, _storages.Storage.StgName, _storages.Storage.StgVersion,
                        _storages.Storage.DataType, _storages.Storage.FilesOptimize, false,
                        _storages.Storage.NotDelHistory,
                        _storages.Storage.DeepKeepHistory);
                }
            }
        }

        private void DtgdScenaries_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Does nothing unless a row is selected and it is a SettingsShelveModel.
            var selected = DtgdScenaries.SelectedItem as SettingsShelveModel;
            if (selected == null)
                return;
            // Opens the robot editor modally for the selected row's account.
            var robotEdit = new AddRobot(selected.Account, true);
            robotEdit.ShowDialog();
        }

        /// <summary>
        /// Same action as the double-click handler, reached from the context menu.
        /// </summary>
        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            var selected = DtgdScenaries.SelectedItem as SettingsShelveModel;
            if (selected == null)
                return;
            var robotEdit = new AddRobot(selected.Account, true);
            robotEdit.ShowDialog();
        }

        /// <summary>
        /// After confirmation, deletes the selected robot's expert, background expert and scenario
        /// files and removes all its scenario entries. It then moves later robots on the same
        /// terminal up one place in the cycle and rewrites their files.
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // Confirmation is asked before the selection is checked, so answering Yes with no
            // robot selected does nothing.
            if (MessageBox.Show("Вы действительно хотите удалить выбранный робот?", "Удаление", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var selected = DtgdScenaries.SelectedItem as SettingsShelveModel;
                if (selected == null)
                    return;
                var account = selected.Account;
                // The expert and background expert files are deleted without an existence check,
                // while the scenario file is checked first.
                File.Delete(ConnectortoDB.PathExps + @"\Expert\" + account.Name + ".expert.xml");
                File.Delete(ConnectortoDB.PathExps + @"\BackgroundExpert\" + account.Name + ".backgroundExpert.xml");
                var scenarioFile = Path.Combine(ConnectortoDB.BaseDirectory, "Scenaries", account.Name + ".xml");
                if (File.Exists(scenarioFile))
                    File.Delete(scenarioFile);
                var robots = _storages.ScenariesItems.Where(it => it.Account.Name == account.Name).ToList();
                // The terminal name and cycle position are read from the account's first entry
                // before its entries are removed. They identify the robots that follow it.
                var terminalName = _storages.ScenariesItems.FirstOrDefault(it => it.Account.Name == account.Name).TerminalName;
                var position = _storages.ScenariesItems.FirstOrDefault(it => it.Account.Name == account.Name)
                    .PositionInCycle;
                foreach (var rob in robots)
                {
                    _storages.ScenariesItems.Remove(rob);
                }

                foreach (var robot in _storages.ScenariesItems)
                {
                    // For example, removing the robot at position 2 on a terminal moves the robots
                    // at 3 and 4 to 2 and 3. Robots on other terminals keep their place.
                    if (robot.TerminalName == terminalName && robot.PositionInCycle > position)
                    {
                        robot.PositionInCycle--;
                        var directory = Path.Combine(ConnectortoDB.BaseDirectory, "Scenaries");
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                        var file = Path.Combine(directory, robot.Account.Name + ".xml");
                        // The old file is deleted so that Save writes the updated PositionInCycle
                        // to a fresh file.
                        if (File.Exists(file))
                            File.Delete(file);
                        robot.Save(file);
                        // For cross experts, the expert's folder is deleted, recreated empty and
                        // filled with a copy of every file in the Scenaries directory.
                        if (robot.Account.Expert is IExpertCross)
                        {
                            Directory.Delete(ConnectortoDB.PathExps + "\\Expert\\" + robot.Account.Expert.ExpertName,
                                true);
                            var dir = Path.Combine(ConnectortoDB.PathExps, "Expert",
                                robot.Account.Expert.ExpertName);
                            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                            var files = new DirectoryInfo(directory).GetFiles();
                            foreach (var f in files)
                                f.CopyTo(Path.Combine(dir, f.Name), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the scenario list. For each data source item with DocType 8, it opens a
        /// settings dialog on that item's Link and adds the scenarios from each accepted dialog.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            SettingsStaffScenaries settings;
            // The list is cleared first, so after cancelled dialogs it holds fewer scenarios, not
            // the old ones.
            _storages.ScenariesItems.Clear();
            foreach (var directory in _storages.Storage.DataSourceItems)
            {
                if (directory.DocType == 8)
                {
                    settings = new SettingsStaffScenaries(directory.Link, Storages.CategoryOfHistoryStorages);
                    if (settings.ShowDialog() == true)
                    {
                        foreach (var sett in settings.GetScenariesList())
                            _storages.ScenariesItems.Add(sett);
                    }
                }
            }

            // The binding is set after filling, so the grid shows the rebuilt collection.
            DtgdScenaries.ItemsSource = _storages.ScenariesItems;
        }

        /// <summary>
        /// Loads history for the first entry that shares the selected row's scenario number and
        /// whose account has a cross expert, then stops.
        /// </summary>
        private void MnitStartScenario_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdScenaries.SelectedItem != null)
            {
                var scenaries = DtgdScenaries.SelectedItem as SettingsShelveModel;
                foreach (var scenarie in _storages.ScenariesItems)
                {
                    if (scenarie.NumberScenries == scenaries.NumberScenries)
                    {
                        if (scenarie.Account.Expert != null)
                        {
                            if (scenarie.Account.Expert.ExpertOfCross())
                            {
                                LoadHistoryFromScenaries(scenarie);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First collects every scenario whose account has a cross expert, then loads history for
        /// each in list order.
        /// </summary>
        private void BtnStartScenario_OnClick(object sender, RoutedEventArgs e)
        {
            var settings = new List<ScenariesModel>();
            foreach (var scenarie in _storages.ScenariesItems)
            {
                if (scenarie.Account.Expert != null)
                {
                    if (scenarie.Account.Expert.ExpertOfCross())
                        settings.Add(scenarie);
                }
            }

            for (var i = 0; i < settings.Count; i++)
                LoadHistoryFromScenaries(settings[i]);
        }

        /// <summary>
        /// Builds a folder path under TerminalInstallDir from the terminal's name.
        /// </summary>
        private void LoadHistoryFromScenaries(ScenariesModel scenaries)
        {
#pragma warning disable 168
            // Name is read by reflection from the terminal's runtime type and cast to
            // AllTerminals, so it must hold an AllTerminals value.
            var terminalDirectory = Path.Combine(ConnectortoDB.TerminalInstallDir, ((AllTerminals) scenaries.Account.Terminal.GetType().GetProperty("Name").GetValue(scenaries.Account.Terminal, null)).ToString());
#pragma warning restore 168
        }
    }
}
