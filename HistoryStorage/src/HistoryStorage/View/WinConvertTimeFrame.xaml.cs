/*
 * Converts one stored data source into a new time frame and candle type, saves the result as a new
 * storage file and registers it as a data source. The constructor builds a working model from the
 * selected root key, fills the combo boxes and attaches the background worker handlers.
 * BtnConvert_Click checks the cluster fields and the target folder, then starts the worker. Work
 * runs ConvertToCandle on the UI thread, which calls SetCandlesSeries and then WriteToFile, which
 * calls SetDataSource. SetCandlesSeries stores the transformed series in _candlesSeries and the
 * source time frame in _execute, and WriteToFile reads both, so it must run after
 * SetCandlesSeries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using HistoryStorage.Logic;
using HistoryStorage.Model;
using DralaTec.Data;
using BelbeNor.Models;
using BelbeNor.Models.ConfigStorages;

namespace HistoryStorage.View {
  /// <summary>
  /// Окно конвертации текущего таймфрейма в заданный
  /// </summary>
  public partial class WinConvertTimeFrame {
    #region filds
    /// <summary>
    /// The order Kline, Stick, Tick matters: selected index plus one gives the type code 1, 2 or 3
    /// used by SetTypeCandle and CmbxNewTypeCandle_SelectionChanged.
    /// </summary>
    readonly ObservableCollection<string> _typeCandles = new ObservableCollection<string> { DescriptionEnum.Kline.ToString(), DescriptionEnum.Stick.ToString(), DescriptionEnum.Tick.ToString() };
    /// <summary>
    /// The position in this list is passed to StartTimeFrameTransform as the time frame type, so
    /// reordering these six entries changes what the transform receives.
    /// </summary>
    readonly List<string> _typeTimeFrames = new List<string> {
      DescriptionEnum.MilliSeconds.ToString(),
      DescriptionEnum.Minutes.ToString(),
      DescriptionEnum.Hours.ToString(),
      DescriptionEnum.Day.ToString(),
      DescriptionEnum.Week.ToString(),
      DescriptionEnum.Month.ToString()
    };
    readonly Storages _storages;
    private readonly BackgroundWorker woker = new BackgroundWorker();
    /// <summary>
    /// Set by SetTypeCandle and by the candle type selection. It is passed to the transform, and
    /// the cluster size checks in BtnConvert_Click apply only while it is true.
    /// </summary>
    private bool _isStick; //Переклучатель на стики
    /// <summary>
    /// Replaced by a model freshly read from storage in ConvertToCandle and in the file readers, so
    /// other fields of the window can hold values from the earlier model.
    /// </summary>
    private DataSourceItemModel _model;
    private string _typeCandleSelect;
    private string _typeTimeFrameSelect;
    private string _nameDir;
    private int _clasterTime;
    private int _clasterOi;
    private int _clasterHigh; /* Кластер высотой в холос*/
    /// <summary>
    /// The cast uses as, so this is null when GetInstance returns some other type.
    /// </summary>
    private DralaTec.Logic.StepTestingLogic _stepInstance;
    /// <summary>
    /// Result of the last transform; WriteToFile saves its Candles and ReadFromQsh and
    /// ReadFromFileTxt write its series.
    /// </summary>
    private BelbeNor.Models.TimeFrameTransformModel.CandlesSeries _candlesSeries;
    /// <summary>
    /// Built in SetCandlesSeries from the source test data time frame; WriteToFile takes the period
    /// and type for saving and for the data set name from it.
    /// </summary>
    private FinInfoInstrument _execute; // таймфрейм конвертированных свечей
    #endregion //filds
    #region Constructor
    public WinConvertTimeFrame(Storages storages, DataSourceItemModel model, AllTerminals allTerminals, bool isStick = false) {
      InitializeComponent();
      _storages = storages;
      _stepInstance = DralaTec.Logic.StepTestingLogic.GetInstance(storages.Actions.TschartSetting, storages.Actions, storages, null, allTerminals) as DralaTec.Logic.StepTestingLogic;

      // Precondition: model.Index must be a valid index into model.ListRootKeys, or this throws.
      var rootKey = model.ListRootKeys[model.Index];
      _model = new DataSourceItemModel(rootKey, storages) {
        New = rootKey
      };
      _isStick = isStick;
      // Периоды таймфрейма и его типы; выбраны период и тип источника (тики - MilliSeconds)
      CmbxTimeFrame.ItemsSource = CfgStorages.TimeFrameList.Distinct().ToList();
      // If the source period is not in the list, the combo box is left with no selection.
      CmbxTimeFrame.SelectedItem = _model.PeriodTimeFrame;

      foreach(var item in _typeCandles) {
        CmbxNewTypeCandle.Items.Add(item);
      }
      CmbxTypeTimeFrame.ItemsSource = _typeTimeFrames;
      // Picks the first type name that the source type string starts with; for example, a type of
      // "Minutes" selects the "Minutes" entry. When none matches, MilliSeconds (entry 0) is used.
      CmbxTypeTimeFrame.SelectedItem = _typeTimeFrames.FirstOrDefault(_model.TimeFrameListTest[_model.Index].TestDataTimeFrame.Type.StartsWith) ?? _typeTimeFrames[0];


      // The label text is later reused as the first part of the new data set name in WriteToFile.
      LblName.Content = string.Format("{0} - {1} - {2}", _model.Symbol, _model.TfShortDescription, _model.DescriptionDataSource);
      // Default cluster sizes and target folder name; the cluster values pass the integer check in
      // BtnConvert_Click even when sticks are off.
      TxbxClasterTime.Text = @"1000";
      TxbxClasterHigh.Text = @"5";
      TxbxDirSaveNew.Text = @"Convert";
      DtgdFiles.ItemsSource = new[] {_model};
      // Must follow the item fill loop above, because it selects items by index in
      // CmbxNewTypeCandle.
      SetTypeCandle();
      // Обработчики - один раз: после ошибки окно остается открытым и конвертацию можно повторить
      woker.DoWork += Work;
      woker.ProgressChanged += BackgroundWorker1_ProgressChanged;
      woker.RunWorkerCompleted += RunWokerCompleteWork;

    }
    #endregion //Constructor

    #region Private methods

    /// <summary>
    /// Определяем текущий тип конвертируемого таймфрейма и лишаем его возможности изменять.
    /// Вдруг конвертит в тот же самый таймфрейм
    /// </summary>
    private void SetTypeCandle() {
      // Code 1 selects Kline and turns sticks off; code 2 selects Stick. Either way the cluster
      // inputs stay disabled. Any other code leaves _isStick as passed to the constructor.
      if(_model.TypeShortDescriptionCode == 1) {
        CmbxNewTypeCandle.SelectedIndex = 0;
        _isStick = false;
        GridClasterHigh.IsEnabled = false;
        GridClasterTime.IsEnabled = false;
      }
      if(_model.TypeShortDescriptionCode == 2) {
        CmbxNewTypeCandle.SelectedIndex = 1;
        GridClasterHigh.IsEnabled = false;
        GridClasterTime.IsEnabled = false;
        _isStick = true;
      }
      if(_model.TypeShortDescriptionCode == 3) {
        CmbxNewTypeCandle.SelectedIndex = 2;
        // Code 3 selects Tick and disables the whole conversion panel.
        GridConvert.IsEnabled = false;
      }
    }

    private void CmbxNewTypeCandle_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      // Index -1 (no selection) gives 0 and Tick gives 3; both leave the flags and panels as they
      // were.
      var value = CmbxNewTypeCandle.SelectedIndex + 1;
      if(value == 1) {
        _isStick = false;
        GridClasterHigh.IsEnabled = false;
        GridClasterTime.IsEnabled = false;
        GridDirSave.IsEnabled = false;
      }
      if(value == 2) {
        GridClasterHigh.IsEnabled = true;
        _isStick = true;
        GridDirSave.IsEnabled = true;
        GridClasterTime.IsEnabled = true;
      }
    }

    private void Work(object sender, DoWorkEventArgs e) {
      var backgroundWorker = sender as BackgroundWorker;
      // ReportProgress needs WorkerReportsProgress, which BtnConvert_Click sets before
      // RunWorkerAsync.
      backgroundWorker.ReportProgress(0);
      // Invoke blocks this worker thread until ConvertToCandle finishes on the UI thread, so
      // progress goes straight from 0 to 100. An exception thrown there is rethrown here and
      // reaches RunWorkerCompleted as e.Error.
      Dispatcher.Invoke(ConvertToCandle);
      backgroundWorker.ReportProgress(100);

    }

    /// <summary>
    /// Конвертировать данные
    /// </summary>
    private void BtnConvert_Click(object sender, RoutedEventArgs e) {

      // Either cluster field must hold an integer even when sticks are not selected.
      int clasterHigh;
      int clasterTime;
      // The two parses are joined with ||, so a bad height value stops the check before the time
      // value is read.
      if(!int.TryParse(TxbxClasterHigh.Text, out clasterHigh) || !int.TryParse(TxbxClasterTime.Text, out clasterTime)) {
        MessageBox.Show("Значение кластера должно быть целым числом","Внимание: ");
        return;
      }
      // A zero or negative value is accepted when sticks are not selected; it is still passed to
      // the transform.
      if(clasterHigh <= 0 && _isStick) {
        MessageBox.Show("Высота кластера в тиках не может быть меньше нуля или равно нулю","Внимание: ");
        return;
      }
      if(clasterTime <= 0 && _isStick) {
        MessageBox.Show("Высота кластера по оси X не может быть меньше нуля или равно нулю","Внимание: ");
        return;
      }

      // GetPath takes model.KeyTimeFrame in reverse order, skips its first element and appends the
      // rest as folders under the storage folder. The new folder name is checked against the
      // subfolders there. Answering No aborts; answering Yes goes on, and WriteToFile writes the
      // storage file of the new time frame into the storage folder.
      if((new DirectoryInfo(GetPath(_model))).GetDirectories().Select(t => t.Name).Contains(TxbxDirSaveNew.Text)) {
        // Only an existing subfolder with the same name as the target text triggers this question.
        var result = MessageBox.Show("Директория для таких данных уже создана, перезаписать данные ?",
          "Внимание",
          MessageBoxButton.YesNo,
          MessageBoxImage.Question);
        if(result == MessageBoxResult.No) {
          return;
        }
      }
      // Disabling both buttons stops a second RunWorkerAsync while the worker is busy, which
      // BackgroundWorker rejects with an exception; RunWokerCompleteWork enables them again.
      BtnConvert.IsEnabled = false;
      BtnCancel.IsEnabled = false;
      Dispatcher.Invoke(() => ProgressBarConvert.IsEnabled = true);
      woker.WorkerReportsProgress = true;
      woker.RunWorkerAsync();
    }

    private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {

      // Receives only 0 and 100 from Work.
      ProgressBarConvert.EditValue = e.ProgressPercentage;
    }

    private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e) {

      ProgressBarConvert.IsEnabled = false;
      BtnConvert.IsEnabled = true;
      BtnCancel.IsEnabled = true;

      // On error the message is shown and the window stays open with the buttons enabled again.
      if(e.Error != null) {
        MessageBox.Show(e.Error.Message, "Ошибка");
        return;
      }
      MessageBox.Show("Конвертация завершена.", "Внимание");
      // Closes only after a run with no error, including a run where ConvertToCandle returned
      // early because there was no series.
      Close();
    }

    /// <summary>
    /// Закрыть окно
    /// </summary>
    private void BtnCancel_Click(object sender, RoutedEventArgs e) {
      Close();
    }

    /// <summary>
    /// Both cluster panels start disabled and are enabled only when the box is checked; unchecked
    /// or indeterminate (null) leaves them disabled.
    /// </summary>
    private void CheckBox_Click(object sender, RoutedEventArgs e) {
      GridClasterTime.IsEnabled = false;
      GridClasterHigh.IsEnabled = false;
      var chkbxCluster = sender as CheckBox;
      if(chkbxCluster != null && chkbxCluster.IsChecked != null) {
        if((bool) chkbxCluster.IsChecked) {
          GridClasterTime.IsEnabled = true;
          GridClasterHigh.IsEnabled = true;
      }
      }
    }
    /// <summary>
    /// Конвертировать время-тик в время-свечки
    /// </summary>
    private void ConvertToCandle() {
      // Must run first: it sets _execute, which WriteToFile reads.
      _candlesSeries = SetCandlesSeries();
      var toWriteToFile = new DataSourceItemModel();
      // When the transform returns null nothing is written, yet Work still reports 100 and the
      // completion handler shows its success message.
      if(_candlesSeries == null) return;
      // Reloads the model for the same root key so that ListRootKeys, Index and WithStep below
      // reflect what is stored now.
      _model = new DataSourceItemModel(_model.ListRootKeys[_model.Index], _storages);
      var finInfo = new FinInfoInstrument(_model.FilterExecutingSecurities) {
        SeriesOfCandles = _model.GetTimeFrameCandles()
      };
      
      //Записываем таймфрейм в файл
      toWriteToFile.ListRootKeys = _model.ListRootKeys;
      // The new file gets the transformed series; finInfo keeps the candles of the source time
      // frame.
      toWriteToFile.SeriesOfCandles = _candlesSeries.GetSeriesOfCandles();
      // WithStep is copied only when false; otherwise the new model keeps its own default.
      if(_model.WithStep == false) {
        toWriteToFile.WithStep = false;
      }
      toWriteToFile.Index = _model.Index;
      WriteToFile(toWriteToFile, finInfo, null);
    }

    /// <summary>
    /// Установить свечной анализ
    /// </summary>
    /// <returns></returns>
    private BelbeNor.Models.TimeFrameTransformModel.CandlesSeries SetCandlesSeries() {
      var tmp = _model.TimeFrameListTest[_model.Index];
      // Ties _execute to the source test data, so its period and type name the saved file.
      _execute = new FinInfoInstrument(tmp.TestDataTimeFrame);
      // The timeframe type is passed by its index in _typeTimeFrames, which always holds all six
      // entries. The timeframe value is the period selected in CmbxTimeFrame.
      return _storages.TimeFrameTransform.StartTimeFrameTransform(tmp, CmbxTypeTimeFrame.SelectedIndex, Convert.ToInt32(CmbxTimeFrame.SelectedItem), _execute, _isStick, Convert.ToInt32(TxbxClasterTime.Text), Convert.ToInt32(TxbxClasterHigh.Text));
    }

    private string GetPath(DataSourceItemModel model) {
      // For KeyTimeFrame [A, B, C] the reversed order is C, B, A; the first item (C) is skipped
      // and the result is PathStorage\B\A\. With one key or none the result is PathStorage\.
      var el = model.KeyTimeFrame.AsEnumerable().Reverse();

      var pathDir = el.Skip(1).Aggregate(_storages.PathStorage + @"\",
                                         (current, d) =>
                                         current + (d + @"\"));
      return pathDir;
    }

    /// <summary>
    /// сгенериравать файл хранилища нового таймфрейма и записать в него
    /// </summary>
    /// <param name="model">источник нового таймфрейма</param>
    /// <param name="finInfo">информация и информационной модели торгов по инструменту</param>
    /// <param name="detailModel"></param>
    private void WriteToFile(DataSourceItemModel model, FinInfoInstrument finInfo, SymbolDetailModel detailModel) {
      // История начинается с первой свечи
      var startDateTestingHistory = model.SeriesOfCandles.Candles.First().Date;

      #region TimeFrameNew
      // Saves _candlesSeries.Candles, not model.SeriesOfCandles, together with the symbol and
      // price step of the reloaded _model and the period and type of _execute.
      _storages.SaveCandles(model, _model.Symbol, _candlesSeries.Candles, _model.PriceStep, _execute.TimeFrame.Period, _execute.TimeFrame.Type);
      #endregion

      // The name joins eight parts with underscores: label text, candle type text, cluster height,
      // cluster time, first candle date, AllScriptSetting.LastDay, time frame type and period.
      SetDataSource(model, detailModel, string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
                                                      LblName.Content,
                                                      CmbxNewTypeCandle.Text,
                                                      TxbxClasterHigh.Text,
                                                      TxbxClasterTime.Text,
                                                      startDateTestingHistory.ToShortDateString(),
                                                      AllScriptSetting.LastDay.ToShortDateString(),
                                                      _execute.TimeFrame.Type,
                                                      _execute.TimeFrame.Period));
    }

    /// <summary>
    /// Полготовка данных для записи(чтения)
    /// </summary>
    /// <param name="sourceModel">Исторический набор данных</param>
    /// <param name="detailModel">модель с подробной информацией</param>
    /// <param name="symbolName"></param>
    private void SetDataSource(DataSourceItemModel sourceModel, SymbolDetailModel detailModel, string symbolName) {

      // Источник - файл хранилища нового таймфрейма, записанный для sourceModel
      var itTf = sourceModel;
      // itTf is the same object as sourceModel, so these settings change the caller's model too.
      itTf.HistoryDataSetName = symbolName;
      itTf.FilterTypeDataSource = "Доступные графики";
      itTf.FilterCheckedRootKeys = true;
      itTf.PathPosition = itTf.PositionRootKey;
      // New and the path position point at the selected root key, so the new source is tied to the
      // same key.
      itTf.New = itTf.ListRootKeys[itTf.Index];

      // Open and close settings come from the first two entries of RadioSetTypeDataSourceList, by
      // default none. The period bounds need at least one candle in the series.
      if(detailModel == null) {
        var jtt = _model.RadioSetTypeDataSourceList.FirstOrDefault() ?? new RadioSetTypeDataSource();
        var jr = _model.RadioSetTypeDataSourceList.Skip(1).FirstOrDefault() ?? new RadioSetTypeDataSource();

        detailModel = new SymbolDetailModel
        {
          Symbol = _model.Symbol,
          BeginPeriod = sourceModel.SeriesOfCandles.Candles.First().Date.ToShortDateString(),
          EndPeriod = sourceModel.SeriesOfCandles.Candles.Last().Date.ToShortDateString(),
          OpenParam = jtt.Опенсохранитьподробныйанализ,
          OpenParamShow = jtt.Опенпоказыватьвтаблицеподробныйанализ,
          CloseParam = jr.Опенсохранитьподробныйанализ,
          CloseParamShow = jr.Опенпоказыватьвтаблицеподробныйанализ,
          FilterRootKey = sourceModel.FilterRootKey,
          PathPosition = 1,
          FilterCheckedRootKeys = true
        };
      }

      var dls = new DataSource(_storages);

      // Registers the prepared model as a new source with the "Add" action; the averages are
      // refreshed afterwards so that they include it.
      dls.StartUsingDataSource("Add", itTf, detailModel, true);
      _storages.RequestToStorage.SetAverageHistories();
    }

    #endregion //Private methods


    /// <summary>
    /// Считывание из файла txt
    /// </summary>
    /// <param name="item"></param>
    private void ReadFromFileTxt(ReadFromFiles item) {
      var fileData = File.ReadAllLines(item.PathDir);
      var isClaster = false;
      // The fifth underscore-separated token of the fourth line decides whether rows are read as
      // cluster rows.
      var typesCandle = fileData[3].Split('_');
      var typeCandle = typesCandle[4];
      var s = CultureInfo.InvariantCulture;
      if(string.Equals(typeCandle, "Кластер")) isClaster = true;
      var fileName = Path.GetFileNameWithoutExtension(item.PathDir);
      var index = fileName.LastIndexOf("_", StringComparison.Ordinal);
      // Drops the last underscore-separated part of the file name: "S_T_10_5_Q" becomes
      // "S_T_10_5". A name with no underscore gives index -1 and Remove throws.
      fileName = fileName.Remove(index, fileName.Length - index);
      var tmpClasterOi = 1;
      var tmpClasterHigh = 1;
      _nameDir = fileName;

      if(isClaster) {
        var fileNames = fileName.Split('_');
        // The last two parts of the trimmed name are the cluster values: "S_T_10_5" gives
        // tmpClasterOi 10 and tmpClasterHigh 5.
        tmpClasterOi = Convert.ToInt32(fileNames[fileNames.Length - 2]);
        tmpClasterHigh = Convert.ToInt32(fileNames[fileNames.Length - 1]);
        // Both removals work by position: for "S_T_10_5" the first leaves "S_T_10_" and the second
        // leaves "S_T__".
        _nameDir = _nameDir.Remove(index - fileNames[fileNames.Length - 1].Length, fileNames[fileNames.Length - 1].Length);
        _nameDir = _nameDir.Remove(_nameDir.Length - 1 - fileNames[fileNames.Length - 2].Length, fileNames[fileNames.Length - 2].Length);
      }
      // The symbol is the text after the first colon on the first line; a line with no colon
      // throws.
      var symbol = fileData[0].Split(':')[1];
      var candles = new List<ServerTime>();
      for(var i = 0; i < fileData.Length; i++) {
        if(fileData[i] == "<DATA>") {
          // Rows start two lines after the "<DATA>" marker; each marker line starts a pass that
          // reads to the end of the file.
          for(var j = i + 2; j < fileData.Length; j++) {
            if(isClaster) {
              // Pipe-separated fields: 6 is the date (read with the current culture), and 1, 5, 4,
              // 7, 8, 13, 14 and 15 are read as values. Decimals use the invariant culture. Rows
              // whose field 1 is at least PriceStepMasks.Def use the shorter constructor without
              // fields 2 and 3.
              if(PriceStepMasks.Def <= Convert.ToDecimal(fileData[j].Split('|')[1], s)) {
                candles.Add(new ServerTime(Convert.ToDateTime(fileData[j].Split('|')[6]),
                  Convert.ToDecimal(fileData[j].Split('|')[1], s),
                  Convert.ToDecimal(fileData[j].Split('|')[5], s),
                  Convert.ToInt32(fileData[j].Split('|')[4]),
                  Convert.ToInt32(fileData[j].Split('|')[7]),
                  tmpClasterHigh, tmpClasterOi,
                  Convert.ToInt64(fileData[j].Split('|')[8]),
                  Convert.ToInt32(fileData[j].Split('|')[13]),
                  Convert.ToInt32(fileData[j].Split('|')[14]),
                  Convert.ToDecimal(fileData[j].Split('|')[15], s)));


                continue;
              }

              // Other cluster rows also pass fields 3 and 2. Both cluster forms add tmpClasterHigh
              // and tmpClasterOi.
              candles.Add(new ServerTime(Convert.ToDateTime(fileData[j].Split('|')[6]),
                Convert.ToDecimal(fileData[j].Split('|')[1], s),
                Convert.ToDecimal(fileData[j].Split('|')[3], s),
                Convert.ToDecimal(fileData[j].Split('|')[4], s),
                Convert.ToDecimal(fileData[j].Split('|')[5], s),
                Convert.ToInt32(fileData[j].Split('|')[7]),
                Convert.ToDecimal(fileData[j].Split('|')[2], s),
                tmpClasterHigh, tmpClasterOi,
                Convert.ToInt64(fileData[j].Split('|')[8]),
                Convert.ToInt32(fileData[j].Split('|')[13]),
                Convert.ToInt32(fileData[j].Split('|')[14]),
                Convert.ToDecimal(fileData[j].Split('|')[15], s)));

              continue;
            }
            // Same split on field 1 as for cluster rows, but without the cluster values.
            if(PriceStepMasks.Def <= Convert.ToDecimal(fileData[j].Split('|')[1], s)) {
              candles.Add(new ServerTime(
                Convert.ToDateTime(fileData[j].Split('|')[6]),
                Convert.ToDecimal(fileData[j].Split('|')[1], s),
                Convert.ToDecimal(fileData[j].Split('|')[5], s),
                Convert.ToInt32(fileData[j].Split('|')[4]),
                Convert.ToInt32(fileData[j].Split('|')[7]),
                Convert.ToInt64(fileData[j].Split('|')[8]),
                Convert.ToInt32(fileData[j].Split('|')[13]),
                Convert.ToInt32(fileData[j].Split('|')[14]),
                Convert.ToDecimal(fileData[j].Split('|')[15], s)));
              continue;
            }
            candles.Add(new ServerTime(Convert.ToDateTime(fileData[j].Split('|')[6]),
              Convert.ToDecimal(fileData[j].Split('|')[1], s),
              Convert.ToDecimal(fileData[j].Split('|')[3], s),
              Convert.ToDecimal(fileData[j].Split('|')[4], s), Convert.ToDecimal(fileData[j].Split('|')[5], s),
              Convert.ToInt32(fileData[j].Split('|')[7]),
              Convert.ToDecimal(fileData[j].Split('|')[2], s),
              Convert.ToInt64(fileData[j].Split('|')[8]),
               Convert.ToInt32(fileData[j].Split('|')[13]),
               Convert.ToInt32(fileData[j].Split('|')[14]),
               Convert.ToDecimal(fileData[j].Split('|')[15], s)));
          }
        }
      }
      if(!isClaster) {
        _storages.RequestToStorage.SetAverageHistories();
        // The averages are refreshed first so that the AverageHistoryOne lookups by symbol,
        // selected time frame type and price step read current data.
        _nameDir = _storages.TimeFrameTransform.GetFileName(Convert.ToDecimal(AllScriptSetting.AverageHistoryOne[symbol][dTimeFrame.ReverseShortDescriptionDictionaryTimeFrame[CmbxTypeTimeFrame.Text]]), Convert.ToDecimal(AllScriptSetting.AverageHistoryOne[symbol][(int) _model.PriceStep]), false, false, 0, 0);
      }
      // The parsed candles go only into finInfo; the series written is _candlesSeries.
      var finInfo = new FinInfoInstrument();
      finInfo.SeriesOfCandles = new SeriesOfCandles {
        Candles = candles.ToArray()
      };
      var toWriteToFile = new DataSourceItemModel();
      // Returns without writing unless an earlier conversion has set _candlesSeries.
      if(_candlesSeries == null) return;
      _model = new DataSourceItemModel(_model.ListRootKeys[_model.Index], _storages);
      //Записываем таймфрейм в файл
      toWriteToFile.ListRootKeys = _model.ListRootKeys;
      toWriteToFile.SeriesOfCandles = _candlesSeries.GetSeriesOfCandles();
      if(_model.WithStep == false) {
        toWriteToFile.WithStep = false;
      }
      toWriteToFile.Index = _model.Index;
      WriteToFile(toWriteToFile, finInfo, null);
    }

    /// <summary>
    /// Считывание из qsh файла
    /// </summary>
    /// <param name="item"></param>
    /// <param name="finInfo"></param>
    private void ReadFromQsh(ReadFromFiles item, FinInfoInstrument finInfo) {
      // Precondition: _candlesSeries must already hold a series, because GetSeriesOfCandles is
      // called on it directly. The finInfo from the caller is written alongside it.
      _model = new DataSourceItemModel(_model.ListRootKeys[_model.Index], _storages);
      //Записываем таймфрейм в файл
      var toWriteToFile = new DataSourceItemModel();
      toWriteToFile.ListRootKeys = _model.ListRootKeys;
      toWriteToFile.SeriesOfCandles = _candlesSeries.GetSeriesOfCandles();
      if(_model.WithStep == false) {
        toWriteToFile.WithStep = false;
      }
      toWriteToFile.Index = _model.Index;
      WriteToFile(toWriteToFile, finInfo, null);
    }

  }
}
