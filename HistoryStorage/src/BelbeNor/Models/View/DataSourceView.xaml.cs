/*
 * A docked WPF panel lists the history data sources held in the shared Storages object and lets
 * the user add, copy, edit, delete, re-download and convert them. Rows come from SourceData, and
 * every change to that collection is followed by resetting or refreshing the grid's items. Editing
 * goes through a modal DataSourceViewModel dialog whose result replaces or appends a row. The
 * Refresh button toggles between starting a BackgroundWorker and raising the selected item's
 * interrupt flag, which the worker polls between download steps. Conversion runs on its own worker
 * and posts progress back to the UI through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using HistoryStorage.Interface;
using HistoryStorage.Model;
using MsgBox;
using BelbeNor.Adapter;

namespace BelbeNor.Models.View
{
    public partial class DataSourceView : DevExpress.Xpf.Docking.DocumentPanel
    {
        /// <summary>
        /// Holds the rows shown in the grid; SourceData is both the grid's data and the list that
        /// edit, copy, delete and convert modify.
        /// </summary>
        private readonly Storages _storages;
        /// <summary>
        /// Runs Work for the Refresh button; progress and completion handlers are wired once in the
        /// constructor, so a second RunWorkerAsync must wait until the button shows "Update" again.
        /// </summary>
        private BackgroundWorker woker;
        /// <summary>
        /// Dispatcher supplied by the caller; UpdateSymbolDetail uses it because that method is
        /// also called from the worker thread.
        /// </summary>
        private System.Windows.Threading.Dispatcher _curDispatcher;

        public DataSourceView(Storages storage, AllTerminals abstractTerminal, ObservableCollection<ForeignInstrumentModel> foreignInstrument,
            System.Windows.Threading.Dispatcher dispatcher)
        {
            // InitializeComponent must run first so the grid and progress controls exist before
            // any handler or the data-provider control touches them.
            InitializeComponent();
            _storages = storage;
            _curDispatcher = dispatcher;

            woker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true,
            };
            // DoWork runs on a pool thread; ProgressChanged and RunWorkerCompleted are raised back
            // on the thread that called RunWorkerAsync, which here is the UI thread of the click
            // handler.
            woker.DoWork += new DoWorkEventHandler(this.Work);
            woker.ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorker1_ProgressChanged);
            woker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWokerCompleteWork);
            // UpdateDataList is passed as a callback so the data-provider control can make this
            // grid reload after it changes the storage.
            UcDataProvider = new HistoryStorage.View.DataProviders.UcDataProviders(_storages, abstractTerminal, foreignInstrument, UpdateDataList);
        }

        public void UpdateDataList()
        {
            // A ToList snapshot is assigned as the items source, so later changes to SourceData
            // are not visible until this method or another reset runs again.
            DtgdItemSource.ItemsSource = _storages.SourceData.ToList();
            DtgdItemSource.Items.Refresh();
        }

        /// <summary>
        /// Удаление записи из хранилища 
        /// </summary>
        private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Both checks are needed: an empty storage or no selected row shows a prompt and
            // deletes nothing.
            if (_storages.SourceData.Count == 0 || DtgdItemSource.SelectedIndex == -1)
            {
                MessageBox.Show(@"Выберите строку");
            }
            else
            {
                // The prompt includes the number of selected rows, and the dialog's first button
                // confirms the deletion.
                var msgBoxRes = MessageBoxCustom.ShowCustom(
                                    string.Format("Вы действительно хотите удалить выделенные строки ({0} шт) ?",
                                    DtgdItemSource.SelectedItems.Count) 
                                    + Environment.NewLine + Environment.NewLine + "После удаления откроется проводник для быстрого удаления файлов",
                                    "Удалить", "Отмена", "",
                                    null, "Удаление");
                if (msgBoxRes == MessageBoxCustom.BtnClicked.First)
                {
                    var foldername = new List<string>();
                    // Each selected model deletes its stored history, records its folder for the
                    // clean-up pass and leaves SourceData; the file list box is refreshed from
                    // that item's path.
                    foreach (var selectedItem in DtgdItemSource.SelectedItems)
                    {
                        var tmp = selectedItem as DataSourceItemModel;
                        if (tmp != null)
                        {
                            var templateHistoryData = new HistoryDataTemplate(tmp);
                            templateHistoryData.DeleteHistoryData();
                            foldername.Add(tmp.FolderName);
                            _storages.SourceData.Remove(tmp);
                            UiAdapter.UpdateNamesOfFilesInDirectory(tmp.PathToFiles, LbxNamesOfFilesInDirectory);
                        }
                    }

                    // Grid is rebuilt from a fresh snapshot after all removals so deleted rows
                    // disappear together.
                    DtgdItemSource.ItemsSource = _storages.SourceData.ToList();
                    DtgdItemSource.Items.Refresh();

                    // Several rows can share a folder; Distinct makes each folder processed once,
                    // e.g. three rows over two folders yield two passes.
                    var tmp1 = foldername.Distinct().ToList();
                    // The set grows across folders, so files gathered for earlier folders are
                    // visited again on later passes.
                    HashSet<FileInfo> listFileInfos = new HashSet<FileInfo>();
                    foreach (var file in tmp1)
                    {
                        var dir = new DirectoryInfo(file);
                        if (dir.Exists)
                        {
                            foreach (var info in dir.GetFiles())
                            {
                                listFileInfos.Add(info);
                            }
                        }
                        // Read-only is cleared on every gathered file; failures per file are
                        // ignored so one locked file does not stop the rest.
                        foreach (var info in listFileInfos)
                        {
                            try
                            {
                                info.IsReadOnly = false;
                            }
                            catch
                            {
                            }
                        }

                        // Attributes are changed only on a folder that still exists and now has
                        // neither subfolders nor files.
                        if (dir.Exists && dir.EnumerateDirectories().Count() == 0 && dir.EnumerateFiles().Count() == 0)
                        {
                            try
                            {
                                dir.Attributes = FileAttributes.ReadOnly | FileAttributes.Archive;
                            }
                            catch
                            {
                            }
                        }
                    }
                    // Explorer opens with the last distinct folder selected, so the user can
                    // finish deleting files by hand.
                    System.Diagnostics.Process.Start("explorer", "/select,\"" + tmp1.LastOrDefault() + "\"");
                }
                else if (msgBoxRes == MessageBoxCustom.BtnClicked.Forth)
                {
                    // Only when every row is selected does this branch clear the saved
                    // DateListDataSource setting.
                    if (_storages.SourceData.Count == DtgdItemSource.SelectedItems.Count)
                    {
                        HistoryStorage.Properties.Settings.Default.DateListDataSource = null;
                    }
                }
            }
            // The toggle is reset after the action, so a later double-click opens the editor
            // again.
            Mnitstick.IsChecked = false;
        }

        /// <summary>
        /// Добавление новой строки
        /// </summary>
        private void ButtonAddRow_Click(object sender, RoutedEventArgs e)
        {
            // A null item makes EditDataSource open an empty editor; IndexOf(null) gives -1, so
            // the result is appended.
            this.EditDataSource(null);
        }

        /// <summary>
        /// Копирование строки
        /// </summary>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as delete: nothing is copied without a selected row.
            if (_storages.SourceData.Count == 0 || DtgdItemSource.SelectedIndex == -1)
            {
                MessageBox.Show(@"Выберите строку");
            }
            else
            {
                if (DtgdItemSource.SelectedItem is DataSourceItemModel dataSourceItem)
                {
                    // The clone gets a new folder name and the Fix8 format before editing; a
                    // negative security code triggers a second folder-name change.
                    var value = dataSourceItem.ToCloneModel();
                    value.ChangeFolderName();
                    value.FileFormatValue = DataProvidersFactory.FileFormats.Fix8;
                    if (value.SecurityCode < 0)
                    {
                        value.ChangeFolderName();
                    }

                    // The clone is not in SourceData, so IndexOf returns -1 in EditDataSource and
                    // the confirmed copy is added as a new row.
                    EditDataSource(value);
                }
            }
            Mnitstick.IsChecked = false;
        }

        private void DtgdItemSource_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click opens the editor only while the toggle menu item is unchecked.
            if (!Mnitstick.IsChecked)
            {
                EditSource_Click(sender, null);
            }
        }

        /// <summary>
        /// A selection that is not a DataSourceItemModel reaches EditDataSource as null and so
        /// opens a new-row editor.
        /// </summary>
        private void EditSource_Click(object sender, RoutedEventArgs e)
        {
            DataSourceItemModel dataSourceItem = DtgdItemSource.SelectedItem as DataSourceItemModel;
            EditDataSource(dataSourceItem);
        }

        /// <summary>
        /// Shows the edit dialog for an existing item or a new one (null), reloads any missing
        /// history for the result and writes it back into SourceData at the same index or at the
        /// end.
        /// </summary>
        private void EditDataSource(DataSourceItemModel dataSourceItem)
        {
            DateTime? dateTmpBegin = null;
            DateTime? dateTmpEnd = null;
            //
            // Запомнили значение начала и окончания перед редактированием.
            //
            if (dataSourceItem != null)
            {
                // The bounds are copied before the dialog runs, so CreateReload can compare the
                // pre-edit range with the edited one.
                dateTmpBegin = dataSourceItem.DateTimeBegin;
                dateTmpEnd = dataSourceItem.DateTimeEnd;
            }
            //
            // Запуск редактирования.
            //

            int selectedIndex = _storages.SourceData.IndexOf(dataSourceItem);
            // ShowDialog is modal; ResViewModel stays null unless the dialog produces a result,
            // and then nothing below changes the storage.
            var editDataSource = new DataSourceViewModel(_storages, dataSourceItem) { Title = "Редактирование строки" };
            ViewWindows.WindowsShowDialog(editDataSource);
            if (editDataSource.ResViewModel != null)
            {
                // The old row is read before replacement so its security code can be passed to the
                // reload instead of the edited one.
                DataSourceItemModel old = selectedIndex >= 0 ? _storages.SourceData[selectedIndex] : null;
                // The state is taken from the first row with the same folder name; a new folder
                // name with no match gets the default value.
                editDataSource.ResViewModel.ModelState =
                    _storages.SourceData.Where(x => x.FolderName == editDataSource.ResViewModel.FolderName)
                        .Select(x => x.ModelState)
                        .FirstOrDefault();

                //
                // Запусказагрузки недостающих данных, если нужно.
                //
                try
                {
                    // Reload failures are reported in a message box, but the edited item is still
                    // stored below.
                    UiAdapter.CreateReload(editDataSource.ResViewModel.AbstractPeriod,
                        editDataSource.ResViewModel.StartPeriod, editDataSource.ResViewModel.EndPeriod,
                        editDataSource.ResViewModel.AbstractPeriod,
                        dateTmpBegin, dateTmpEnd, editDataSource.ResViewModel.FolderName,
                        editDataSource.ResViewModel.FolderNameTmp,
                        old != null ? old.SecurityCode : editDataSource.ResViewModel.SecurityCode, 
                        editDataSource.ResViewModel.GetSymbols(),
                        true);

                    // The file list box is refreshed to the edited item's files after the reload.
                    UiAdapter.UpdateNamesOfFilesInDirectory(editDataSource.ResViewModel.PathToFiles,
                        LbxNamesOfFilesInDirectory);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }

                //
                // Замена элемента в data_source.csv файле
                //
                if (selectedIndex >= 0)
                    _storages.SourceData[selectedIndex] = editDataSource.ResViewModel;
                else
                    _storages.SourceData.Add(editDataSource.ResViewModel);
                // Here the collection itself becomes the items source, unlike the snapshots used
                // elsewhere.
                DtgdItemSource.ItemsSource = _storages.SourceData;
                DtgdItemSource.Items.Refresh();
            }
            Mnitstick.IsChecked = false;
        }

        /// <summary>
        /// Item being refreshed; shared by the Refresh click, Work on the worker thread,
        /// UpdateSymbolDetail and the completion handler.
        /// </summary>
        private DataSourceItemModel updateDataSourceItemModel { get; set; }

        /// <summary>
        /// Button text selects the mode: any text other than "Stop" starts a refresh of one item,
        /// "Stop" asks the running refresh to halt.
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (BtnRefresh.Content.ToString() != "Stop")
            {
                this.updateDataSourceItemModel = null;
                // Only the first selected DataSourceItemModel is refreshed, even when several rows
                // are selected.
                var selItems = this.DtgdItemSource.SelectedItems;
                if (selItems != null)
                {
                    foreach (var item in selItems)
                    {
                        var fm = item as DataSourceItemModel;
                        if (fm != null)
                        {
                            this.updateDataSourceItemModel = fm;
                            break;
                        }
                    }
                }
                if (this.updateDataSourceItemModel == null)
                {
                    // Fallback reads SourceData by the grid's index, which holds only while the
                    // grid rows are in SourceData order.
                    if (_storages.SourceData.Count > 0 && DtgdItemSource.SelectedIndex >= 0)
                        this.updateDataSourceItemModel = _storages.SourceData[DtgdItemSource.SelectedIndex];
                }
                DtgdItemSource.Items.Refresh();
                if (this.updateDataSourceItemModel != null)
                {
                    var fm = this.updateDataSourceItemModel;
                    // Subscribed here and removed in RunWokerCompleteWork, so each run adds
                    // exactly one handler.
                    fm.PropertyChanged += new PropertyChangedEventHandler(this.dataSourceItem_PropChanged);
                    this.UpdateSymbolDetail();
                }
                else
                {
                    // With no usable item the worker is not started and the button keeps its text.
                    return;
                }
                TxblProgressBar.Text = "";
                ProgressBarRefresh.Value = 0;
                BtnRefresh.Content = "Stop";
                // Button text is set to "Stop" before the worker starts, so a second click reaches
                // the interrupt branch.
                woker.RunWorkerAsync(System.Windows.Application.Current.MainWindow);

            }
            else
            {
                if (this.updateDataSourceItemModel != null)
                {
                    // Only sets a flag; Work checks it before each chunk and before the full
                    // reload, so the stop takes effect at the next check.
                    this.updateDataSourceItemModel.InterruptingHistoryFiles = true;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after Work returns, including the early return on interrupt, and
        /// puts the button and progress bar back to idle.
        /// </summary>
        private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            BtnRefresh.Content = "Update";
            TxblProgressBar.Text = "";
            ProgressBarRefresh.Value = 0;
            if (updateDataSourceItemModel != null)
                this.updateDataSourceItemModel.PropertyChanged -= dataSourceItem_PropChanged;
        }

        private void UpdateSymbolDetail()
        {
            // Invoke blocks the calling thread until the UI has updated the text, so the message
            // matches the item's current real bounds.
            this._curDispatcher.Invoke((Action)(() =>
            {
                // Shows the symbol and its already-loaded range, or an undefined marker when a
                // bound is not set.
                this.TxblProgressBar.Text = string.Format("У {0} скачена история в диапазоне с {1} по {2}. Производится докачка",
                        updateDataSourceItemModel.Symbol,
                        updateDataSourceItemModel.RealStartPeriod.ToStringOrUndefined(),
                        updateDataSourceItemModel.RealEndPeriod.ToStringOrUndefined());
            }));
        }

        private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Work reports 25 per fully normalised chunk times the chunk count, and 100 at the
            // end.
            ProgressBarRefresh.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Re-downloads history for updateDataSourceItemModel: first recent chunks up to now, then
        /// a full reload through derived abstract periods, and finally sets the item's state from
        /// its loaded bounds.
        /// </summary>
        private void Work(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.UpdateSymbolDetail();
            var worker = sender as BackgroundWorker;

            var data = this.updateDataSourceItemModel;
            // Marks the item updated and not actual and raises the queue's interrupt request for
            // the run; the request is cleared at the end or on the early return.
            data.ModelWasUpdated = true;
            data.ModelState = HistoryDataQueue.EnumStateData.NotActual;
            data.UpdateQueue.InterruptingHistoryFilesRequest = true;

            var curr_date = DateTime.Now;
            bool symbolEndsWithHash = data.Symbol.EndsWith("#");
            // Chunk downloads and the full reload run only for a positive security code.
            bool rightSymbol = data.SecurityCode > 0;
            //
            // Деление окна загрузки на 4 части (необходимо для
            // загрузки последних данных.
            //
            var periodArray = new[]
            {
                data.StartPeriod,
                curr_date.AddDays(-5),
                curr_date.AddDays(-1),
                curr_date
            };

            int period = 0;
            // When either real bound does not parse, the bounds are recalculated after each chunk
            // so later chunks and the status text see them.
            bool updateBounds = data.RealStartPeriod.ParseOrUndefined() == DateTime.MinValue
                 || data.RealEndPeriod.ParseOrUndefined() == DateTime.MinValue;
            if (periodArray[0] < periodArray[3] && rightSymbol)
            {
                // Stops at the first non-increasing pair or after three chunks, and before a chunk
                // when an interrupt was requested.
                while (period < 3 && (periodArray[period] < periodArray[period + 1]))
                {
                    if (data.InterruptingHistoryFiles)
                    {
                        break;
                    }

                    var start = periodArray[period];
                    var end = periodArray[period + 1];
                    // Each chunk is loaded forward and backward; the first item of both results
                    // must be true for the chunk to count as complete.
                    var reloadForward = UiAdapter.CreateReladForward(data.AbstractPeriod,
                                start, end, data.FolderName, data.FolderNameTmp,
                                data.Symbol,
                                data.SecurityCode, true, false);
                    var reloadBack = UiAdapter.CreateReladBack(data.AbstractPeriod,
                                start, end, data.FolderName, data.FolderNameTmp,
                                data.Symbol,
                                data.SecurityCode, true, false);
                    //
                    // Если normalisedDates = false, то был
                    // неполный набор загруженных файлов.
                    // Необходимо докачать
                    //
                    var normalisedDates = reloadForward.Item1 && reloadBack.Item1;
                    double progress = normalisedDates ? 25.0 : 0;
                    period++;
                    if (updateBounds)
                    {
                        data.RecalcLoadedBounds();
                        normalisedDates = false;
                    }

                    // period was already incremented, so full success on the second chunk reports
                    // 25 × 2 = 50; an incomplete chunk reports 0.
                    worker.ReportProgress((int)(progress * (double)period));
                    this.UpdateSymbolDetail();
                }
            }
            // The full reload is skipped for abstract period "0" and for symbols ending in "#";
            // then the state step below runs without it.
            if (data.AbstractPeriod != "0")
            {
                if (symbolEndsWithHash == false)
                {
                    if (data.InterruptingHistoryFiles == false)
                    {
                        if (data.SecurityCode > 0)
                        {
                            try
                            {
                                // The symbol is mapped using the item's MT, QUIK and MT5 ids; a
                                // null mapping means no full reload.
                                var symbolConvert = UiAdapter.ConvertToSymbol(data.Symbol, data.Get_MT_Id(), data.Get_QUIK_Id(), data.Get_MT5_Id());
                                if (symbolConvert == null)
                                {
                                }
                                else
                                {
                                    var realParam = new List<ParamHistoryDataPage> { symbolConvert };
                                    var flag = false;
                                    data.AllDateLoad = true;
                                    var periodStart = ParseDateTimeFromString.ParseDateTime(data.StartPeriod, true);
                                    var periodEnd = ParseDateTimeFromString.ParseDateTime(data.EndPeriod, false);
                                    var abstractPeriod = data.AbstractPeriod;
                                    var isAbstractPeriodEqual = true;
                                    var skipParams = false;
                                    var abstractPeriodsParam = new List<ParamHistoryDataPage>();
                                    // Each pass loads the window at the current abstract period
                                    // and then, when loaded bounds exist and a derived period is
                                    // available, switches to that period and narrows the window to
                                    // the loaded range.
                                    while (true)
                                    {
                                        var curAbstractPeriod = ModifiedAbstractDataPeriod.ModifAbstractDataPer(abstractPeriod);
                                        // Without a derived value the item's own period is used;
                                        // otherwise the derived value as an invariant integer
                                        // string.
                                        if (!curAbstractPeriod.IsValueCreated)
                                        {
                                            abstractPeriod = data.AbstractPeriod;
                                        }
                                        else
                                        {
                                            abstractPeriod = ((int)curAbstractPeriod.Value).ToStringInvariant();
                                        }
                                        abstractPeriodsParam =
                                            ParamHistoryDataPage.SetInStringOnyParam(abstractPeriod, periodStart, periodEnd, data.PathToFiles);
                                        // A null parameter list ends the loop; the last list
                                        // assigned is what the follow-up loop below iterates.
                                        if (abstractPeriodsParam == null) break;
                                        //
                                        // Порядок загрузки файлов.
                                        //
                                        ParamHistoryDataPage.SetTaskInStringOnyParam(abstractPeriodsParam,
                                            false, false, false, true, false, false);
                                        flag |= UiAdapter.CreateReload(abstractPeriod, periodStart, periodEnd, data.AbstractPeriod, periodStart, periodEnd,
                                            data.FolderName, data.FolderNameTmp, data.SecurityCode,
                                            realParam, false);
                                        var filterData = new HistoryDataFilter(data);
                                        var loadedFilesBounds = filterData.LoadedFilesBounds();
                                        // Narrowing example: loaded files covering days 2 to 20
                                        // inside a window of days 1 to 31 give a new window of
                                        // days 2 to 20.
                                        if (loadedFilesBounds.Item3)
                                        {
                                            var abs = ModifiedAbstractDataPeriod.ModifAbstractDataPer(abstractPeriod);
                                            if (abs.IsValueCreated)
                                            {
                                                abstractPeriod = ((int)abs.Value).ToStringInvariant();
                                                periodStart = new DateTime(Math.Max(loadedFilesBounds.Item1.Ticks, periodStart.Ticks), DateTimeKind.Unspecified);
                                                periodEnd = new DateTime(Math.Min(loadedFilesBounds.Item2.Ticks, periodEnd.Ticks), DateTimeKind.Unspecified);
                                                isAbstractPeriodEqual = false;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // Without loaded bounds the per-parameter reloads
                                            // below are skipped.
                                            skipParams = true;
                                            break;
                                        }
                                    }
                                    if (!skipParams)
                                    {
                                        // Each non-null parameter reloads its own period, range
                                        // and pair of directories.
                                        foreach (var param in abstractPeriodsParam)
                                        {
                                            if (param != null)
                                            {
                                                flag |=
                                                    UiAdapter.CreateReload(param.AbstractPeriod, param.Start, param.End,
                                                        param.AbstractPeriod, param.Start, param.End, param.Directory1,
                                                        param.Directory2, data.SecurityCode,
                                                        realParam, false);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // When interrupted, the source is marked Actual, both interrupt flags are
                        // cleared and Work returns early. In that case the final 100 percent below
                        // does not happen.
                        data.ModelState = HistoryDataQueue.EnumStateData.Actual;
                        data.InterruptingHistoryFiles = false;
                        data.UpdateQueue.InterruptingHistoryFilesRequest = false;
                        return;
                    }
                }
            }

            // A start later than now marks the dates as not valid instead of inspecting the loaded
            // files.
            if (periodArray[0] > periodArray[3])
            {
                data.ModelState = HistoryDataQueue.EnumStateData.NotValidDates;
            }
            else
            {
                data.InterruptingHistoryFiles = false;
                // The bounds are recalculated from the files on disk before they are checked.
                data.RecalcLoadedBounds();
                var start = data.RealStartPeriod.ParseOrUndefined();
                var end = data.RealEndPeriod.ParseOrUndefined();
                bool isValidHistory = !data.InterruptingHistoryFiles
                    && data.SecurityCode > 0
                    && start != DateTime.MinValue
                    && end != DateTime.MinValue;
                // Example: positive security code and both real bounds parsed give NotActual; an
                // unparsed bound gives FileCorrupted.
                data.ModelState = isValidHistory ? HistoryDataQueue.EnumStateData.NotActual : HistoryDataQueue.EnumStateData.FileCorrupted;
            }
            data.UpdateQueue.InterruptingHistoryFilesRequest = false;
            // Reported after the state is set, so the bar reaches 100 just before completion
            // resets it to 0.
            worker.ReportProgress(100);
        }

        private bool TestFileFormats(DataSourceItemModel data, string name)
        {
            return true;
        }

        private void BtnPath_Click(object sender, RoutedEventArgs e)
        {
            // Hit testing is off while OpenFolder runs, so repeated clicks are ignored while the
            // folder dialog is open.
            BtnPath.IsHitTestVisible = false;
            OpenFolder();
            BtnPath.IsHitTestVisible = true;
        }

        private void OpenFolder()
        {
            if (DtgdItemSource.SelectedIndex != -1)
            {
                // With a selected row, the shell opens that row's folder; with several rows
                // selected, only the first is used.
                System.Diagnostics.Process.Start(((DataSourceItemModel)DtgdItemSource.SelectedItems[0]).FolderName);
            }
            else
            {
                var dlg = new FolderDialogControl();
                dlg.InvalidDirectoryNameMessage = "Указанный путь не существует" + Environment.NewLine + "Проводник откроется по пути - Sources";
                var res = dlg.ShowDialog();
                if (res == true)
                {
                    // A confirmed dialog with a missing directory opens the relative "Sources"
                    // folder; a cancelled dialog opens nothing.
                    if (dlg.DirectoryExists())
                    {
                        System.Diagnostics.Process.Start(dlg.DirectoryName);
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(@"Sources");
                    }
                }
            }
        }

        private void MnitFolder_Click(object sender, RoutedEventArgs e)
        {
            OpenFolder();
        }

        private void MnitConvert_Click(object sender, RoutedEventArgs e)
        {
            DataSourceItemModel dataItem = DtgdItemSource.SelectedItem as DataSourceItemModel;
            if (dataItem != null)
            {
                // Items from the Ninja CSV, QUIK ticks DLL and Sierra Ccur providers are refused
                // with a message and no conversion.
                if (dataItem.DataProvider.Name == DataProvidersFactory.NinjaTerminalCsv.Name)
                {
                    MessageBox.Show("Конвертация из формата HST в формат Day возможна только для MetaTrader");
                    return;
                }

                if (dataItem.DataProvider.Name == DataProvidersFactory.QuikSmallTicksDll.Name)
                {
                    MessageBox.Show("Конвертация из формата Fix8 в формат Day возможна только для MetaTrader");
                    return;
                }

                if (dataItem.DataProvider.Name == DataProvidersFactory.SierraCcurFile.Name)
                {
                    MessageBox.Show("Конвертация из формата Ccur в формат Day возможна только для MetaTrader");
                    return;
                }

                // Yes re-downloads, No converts, Cancel exits; the Yes choice is passed to
                // ConvertHistory as a bool.
                var res1 = MessageBox.Show(@"Перекачать или конвертировать?" + Environment.NewLine +
                                          "Да - перекачать" + Environment.NewLine +
                                          "Нет - конвертировать" + Environment.NewLine +
                                          "Отмена - выйти", "", MessageBoxButton.YesNoCancel);

                if (res1 == MessageBoxResult.None)
                {
                    return;
                }

                if (res1 == MessageBoxResult.Cancel)
                {
                    return;
                }

                // All three format flags start false and are later used to choose the format of
                // the added copy.
                var changedDataProvider = new DataProvidersLoader
                {
                    RadioBtnNinjaTerminalCsv1 = false,
                    RadioBtnQuikSmallTicksDll1 = false,
                    RadioBtnSierraCcurFile1 = false,
                };

                MessageBox.Show("Выберите папку для конвертирования данных в выбранный формат");

                var dlg = new FolderDialogControl();

                var dialogResult = dlg.ShowDialog();
                // Only a confirmed dialog with an existing directory sets the folder; cancelling
                // uses the History folder under the current directory.
                if (dialogResult == true)
                {
                    if (dlg.DirectoryExists())
                    {
                        changedDataProvider.FolderName = dlg.DirectoryName;
                    }
                }
                else
                {
                    changedDataProvider.FolderName = Environment.CurrentDirectory + "\\History";
                }

                if (Directory.Exists(changedDataProvider.FolderName) == false)
                {
                    Directory.CreateDirectory(changedDataProvider.FolderName);
                }

                bool isBusy = false;

                var convertWorker = new BackgroundWorker();
                // Builds the converter inside the worker, so ConvertHistory runs off the UI
                // thread.
                convertWorker.DoWork += (o, args) =>
                {
                    isBusy = true;
                    var fr = new DataProvidersFactory(changedDataProvider);

                    var pg = new Progress<double>();
                    var type = DataProvidersFactory.Cons;
                    var provider = fr.Create(type);
                    provider.Report = pg;
                    var progressBuffer = 0d;
                    // Progress arrives as a fraction: 0.37 shows "37%" and sets the bar to 37.
                    pg.ProgressChanged += (s, value) =>
                    {
                        // Outside the Execute state, the highest value seen so far is redrawn
                        // first.
                        if (provider.StateUpdateHistory != DataProvidersFactory.EnumConvertHistory.Execute)
                        {
                            Dispatcher.Invoke((System.Action)(() =>
                            {
                                TxblProgressBar.Text = ((progressBuffer) * 100d).ToStringInvariant() + "%";
                                ProgressBarRefresh.Value = (progressBuffer) * 100d;
                            }));
                        }

                        // Values lower than the stored maximum are dropped, so the bar never moves
                        // backwards.
                        if (progressBuffer > value)
                        {
                            return;
                        }
                        
                        progressBuffer = value;
                        Dispatcher.Invoke((System.Action)(() =>
                        {
                            TxblProgressBar.Text = ((value) * 100d).ToStringInvariant() + "%";
                            ProgressBarRefresh.Value = (value) * 100d;
                        }));
                    };

                    // The conversion itself runs on the worker thread; only the final progress
                    // value is set on the UI thread.
                    provider.ConvertHistory(dataItem, res1 == MessageBoxResult.Yes);
                    Dispatcher.Invoke((System.Action)(() =>
                    {
                        ProgressBarRefresh.Value = 100d;
                    }));
                    isBusy = false;
                };

                if (!isBusy)
                {
                    convertWorker.RunWorkerAsync();
                }

                // Runs right after the worker starts, without waiting for the conversion to
                // finish.
                var formatValue = DataProvidersFactory.FileFormats.Fix8;
                if (res1 == MessageBoxResult.No)
                {
                    // With all three flags left false above, none of these branches runs and the
                    // copy keeps Fix8.
                    if (changedDataProvider.RadioBtnNinjaTerminalCsv1)
                        formatValue = DataProvidersFactory.FileFormats.Csv;
                    if (changedDataProvider.RadioBtnQuikSmallTicksDll1)
                        formatValue = DataProvidersFactory.FileFormats.Fix8;
                    if (changedDataProvider.RadioBtnSierraCcurFile1)
                        formatValue = DataProvidersFactory.FileFormats.Ccur;
                    // Only the convert choice (No) adds a copy of the item with the chosen format
                    // and reloads the grid.
                    var convertedItem = dataItem.ToCloneModel();
                    convertedItem.FormatValue = formatValue;
                    // A copy of the item is added, so the original row keeps its format.
                    _storages.SourceData.Add(convertedItem);
                    UpdateDataList();
                }
            }
        }

        private void Mnitstick_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the check state that decides whether a double-click opens the editor.
            if (Mnitstick.IsChecked == false)
            {
                Mnitstick.IsChecked = true;
            }
            else
            {
                Mnitstick.IsChecked = false;
            }
        }

        private void DtgdItemSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
