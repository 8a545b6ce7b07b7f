/*
 * A WPF dialog for adding or editing a data provider entry. The constructor stores the provider
 * record, the loader model and the source registry, then Load copies their values into the
 * controls. BtnSave_OnClick writes the edited name, instrument rows and refresh interval back into
 * those same objects. The provider chosen in CmbxDataProvider decides the instrument editor:
 * "Файл" uses the TrwInstr tree, and the other providers use the DtgdForeignInstruments grid,
 * bound to a collection kept per loader in _model.NameProviderDataProvider. The selection handlers
 * ignore events until _isLoad is set at the end of Load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.WebAPI;
using HistoryStorage.Model;
using IBAPI.EventHandler;
using BelbeNor;
using BelbeNor.Models.Data;
using BelbeNor.UserConnector.Model;

namespace HistoryStorage.View.DataProviders
{
    /// <summary>
    ///     AddNewDataProvider.xaml
    /// </summary>
    public partial class AddNewDataProvider : Window
    {
        #region Fields

        /// <summary>
        ///     Набор данных
        /// </summary>
        private readonly DataProvider _data;

        /// <summary>
        ///     Модель-источник данных
        /// </summary>
        private readonly DownLoaderSourceModel _model;

        /// <summary>
        ///     Модель загрузочника
        /// </summary>
        private readonly DownLoaderModel _dlModel;

        /// <summary>
        ///     Флаг загрузки AddNewDataProvider
        /// </summary>
        private bool _isLoad;

        /// <summary>
        /// Набор имён валют
        /// </summary>
        private List<string> _currencyList;

        /// <summary>
        /// Набор имён бирж
        /// </summary>
        private List<string> _exhangeList;

        /// <summary>
        /// Набор типов инструментов
        /// </summary>
        private List<string> _typeInstrumentList;

        /// <summary>
        /// Выбранный источник данных
        /// </summary>
        private ObservableCollection<ForeignInstrumentModel> _foreignInstrument =
            new ObservableCollection<ForeignInstrumentModel>();

        /// <summary>
        ///     Добавлением новых данных провайдера
        /// </summary>
        private readonly bool _edit;

        #endregion

        #region Constructors

        /// <summary>
        ///     Конструктор AddNewDataProvider
        /// </summary>
        /// <param name="data">Источник данных</param>
        /// <param name="dlModel">Модель-свойства загрузчика</param>
        /// <param name="model">Реестр представления</param>
        /// <param name="edit">Добавление(=false)? Редактирование(=true)?</param>
        public AddNewDataProvider(AllTerminals allTerminals, DataProvider data, DownLoaderModel dlModel,
            DownLoaderSourceModel model, bool edit)
        {
            // InitializeComponent must run first so that the named controls exist before Load
            // writes to them.
            InitializeComponent();

            // All four fields are assigned before Load is called, because Load reads every one of
            // them.
            _data = data;
            _dlModel = dlModel;
            _model = model;
            _edit = edit;
            //Загружаем
            Load();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Набор имён валют
        /// </summary>
        public List<string> CurrencyList
        {
            // Returns the list set by LoadInstr. It stays null until LoadInstr runs for "IB TWS",
            // "EXANTE" or "SAXO", because no other provider name matches a case there.
            get
            {
                return _currencyList;
            }
            set
            {
                _currencyList = value;
            }
        }

        /// <summary>
        /// Набор имён бирж
        /// </summary>
        public List<string> ExhangeList
        {
            get
            {
                return _exhangeList;
            }
            set
            {
                _exhangeList = value;
            }
        }

        /// <summary>
        /// Набор типов инструментов
        /// </summary>
        public List<string> TypeInstrumentList
        {
            get
            {
                return _typeInstrumentList;
            }
            set
            {
                _typeInstrumentList = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Загрузить
        /// </summary>
        private void Load()
        {
            //Устанавливаем NameProvider...
            CmbxDataProvider.ItemsSource = _model.NameProviderList.Where(x => x != null);
            TxbxName.Text = _data.NameProvider;

            // The starting selection comes from the loader's provider name: "IB TWS" gives index
            // 1, "EXANTE" 2 and "SAXO" 3. Any other name, including "Файл", gives 0.
            CmbxDataProvider.SelectedIndex = _dlModel.NameProvider == "IB TWS"
                ? 1
                : _dlModel.NameProvider == "EXANTE" ? 2 : _dlModel.NameProvider == "SAXO" ? 3 : 0;

            // Providers other than "Файл" get their currency, exchange and type lists loaded. For
            // "Файл" in edit mode, the saved ticker rows are copied into the grid collection
            // instead.
            if (_dlModel.NameProvider != "Файл")
                LoadInstr();
            else if (_edit)
            {
                // Each stored row is read by position: 0 to 8 go to Instrument, CodeIb,
                // NameTicker, Currency, CodePrimaryExch, Exchange, TypeInstr, PriceMagnifier and
                // MinTick in that order. Every row therefore needs at least nine elements.
                foreach (var sinstr in _data.lsTicker)
                    _foreignInstrument.Add(new ForeignInstrumentModel
                    {
                        Instrument = sinstr[0],
                        CodeIb = sinstr?[1],
                        NameTicker = sinstr?[2],
                        Currency = sinstr?[3],
                        CodePrimaryExch = sinstr?[4],
                        Exchange = sinstr?[5],
                        TypeInstr = sinstr?[6],
                        PriceMagnifier = sinstr?[7],
                        MinTick = sinstr?[8]
                    });


                // Row headers are numbered from one, so the row at index 0 is labelled "1" and the
                // row at index 4 is labelled "5". This handler is attached only in the file edit
                // branch.
                DtgdForeignInstruments.LoadingRow += (s, e) =>
                    DtgdForeignInstruments.Dispatcher.Invoke(
                        (Action) (() => { e.Row.Header = (e.Row.GetIndex() + 1).ToString(); }));
            }

            //Устанавливаем интервал...
            if (_edit)
            {
                // In edit mode the provider combo is disabled as soon as the instrument tree's
                // default view holds at least one item.
                var view = TrwInstr.TrwTelradexInstr.GetDefaultView();
                if (view != null && view.Cast<object>().Any())
                    CmbxDataProvider.IsEnabled = false;

                GridGetSymbols.Visibility = Visibility.Hidden;
                GridInsr.Visibility = Visibility.Visible;
                GridInsr.IsEnabled = true;
                GridInstrIbTws.Visibility = Visibility.Hidden;
                // The stored interval is one lower than the combo index, so IntradayInterval -1
                // selects index 0 and 2 selects 3; saving subtracts one again. The later
                // assignment from _dlModel.IndexIntervalRefresh replaces this selection.
                CmbxIntervalRefresh.SelectedIndex = _data.IntradayInterval + 1;
                TxbxName.Text = _data.NameProvider;

                // The name box is locked in edit mode, so on save the name is unchanged and
                // NameProviderList keeps its current instance.
                TxbxName.IsEnabled = false;

                BtnSave.Content = "Save";
            }
            else
            {
                // In add mode the file instrument editor stays hidden until "Файл" is picked in
                // CmbxDataProvider_SelectionChanged.
                GridInsr.Visibility = Visibility.Hidden;
                GridInsr.IsEnabled = true;
            }
            //Параметры скачки
            DttmStartTime.SelectedDate = _dlModel.StartTime;
            DttmEndTime.SelectedDate = _dlModel.EndTime;
            ChbxAutoDownLoad.IsChecked = _dlModel.IsAutoDownLoad;
            ChbxSavetoEts.IsChecked = _dlModel.IsSavetoEts;
            CmbxTypeFile.SelectedItem = _dlModel.TypeFile;
            CmbxSaveNullCandle.SelectedItem = _dlModel.SaveNullCandle;
            CmbxTimeFrame.SelectedItem = _dlModel.TimeFrame;
            CmbxFomatField.SelectedItem = _dlModel.FomatField;
            CmbxFieldSeparator.SelectedItem = _dlModel.FieldSeparator;
            CmbxFomatDate.SelectedItem = _dlModel.FomatDate;
            CmbxFomatTime.SelectedItem = _dlModel.FomatTime;
            // Setting this index raises CmbxIntervalRefresh_SelectionChanged. That handler returns
            // early because _isLoad is still false, so the day and time values set next are not
            // reset to index 0.
            CmbxIntervalRefresh.SelectedIndex = _dlModel.IndexIntervalRefresh;
            // The day and time of refresh are restored only for interval indices 0 and 1; higher
            // indices leave those combos as they are.
            if (CmbxIntervalRefresh.SelectedIndex <= 1)
            {
                CmbxDayRefresh.SelectedItem = _dlModel.DayRefresh;
                CmbxTimeRefresh.SelectedItem = _dlModel.TimeRefresh;
            }

            // This is set last, so the handlers ignore selection changes caused by the assignments
            // above and react only to later changes.
            _isLoad = true;
        }

        /// <summary>
        /// Загрузить набор инструментов
        /// </summary>
        private void LoadInstr()
        {
            // Switches on the loader's current provider name. CmbxDataProvider_SelectionChanged
            // writes the new name before calling here, so the lists follow the new choice.
            switch (_dlModel.NameProvider)
            {
                case "IB TWS":
                    // For IB TWS the three lists come from the History instance's getters, while
                    // EXANTE and SAXO read static lists on their handler types.
                    var hystory = History.GetHistory();
                    _currencyList = hystory.GetCurrencyBases();
                    _exhangeList = hystory.GetPrimaryExchanges();
                    _typeInstrumentList = hystory.GetInstrTypes();
                    break;
                case "EXANTE":
                    _currencyList = ExanteHandler.CurrencyList;
                    _exhangeList = ExanteHandler.ExchangeList;
                    _typeInstrumentList = ExanteHandler.TypeInstrumentList;
                    break;
                case "SAXO":
                    _currencyList = SaxoApiIB.CurrencyList;
                    _exhangeList = SaxoApiIB.ExchangeList;
                    _typeInstrumentList = SaxoApiIB.TypeInstrumentList;
                    break;
            }
        }

        /// <summary>
        /// Нажата кнопка сохранить
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            // If the name was edited, the old name is dropped by building a new list without it.
            // An unchanged name keeps the same list instance.
            _model.NameProviderList = _data.NameProvider != TxbxName.Text
                ? (from t in _model.NameProviderList
                   where t != _data.NameProvider
                   select t).ToList()
                : _model.NameProviderList;

            // With no provider selected nothing more is saved, although a renamed entry has
            // already been removed from NameProviderList by the step above.
            if (CmbxDataProvider.Text == "")
                return;

            // Adding the name only when it is absent keeps this dialog from putting duplicates in
            // the name list.
            if (!_model.NameProviderList.Contains(TxbxName.Text))
                _model.NameProviderList.Add(TxbxName.Text);

            _data.NameProvider = TxbxName.Text;

            //Сохраняем TRWInstruments...
            if (CmbxDataProvider.Text == "Файл")
            {
                // Old rows are kept unless they are null or their first element contains "_add".
                // The kept rows are appended after the rows read from the tree.
                var source = (from sinstr in _data.lsTicker
                              where sinstr != null
                              where !sinstr[0].Contains("_add")
                              select sinstr).ToList();

                // Each tree item is cast to SelecterTickers and turned into a nine-element row, in
                // the same positional order that Load reads back. PriceVal goes in position 7.
                _data.lsTicker = TrwInstr.TrwTelradexInstr.GetDefaultView().Cast<object>().AsParallel()
                    .Where(item => item != null)
                    .Select(item => (SelecterTickers)item)
                    .Select(item => new[]
                {
                    item.Ticker,
                    item.CodeIb,
                    item.NumberTicker,
                    item.Currency,
                    item.CodePrimaryExch,
                    item.Exchange,
                    item.TypeInstr,
                    item.PriceVal,
                    item.MinTick
                }).Concat(source)
                .ToList();
            }
            else if (!_edit || DtgdForeignInstruments.ItemsSource != null)
            {
                // Grid rows become seven-element arrays, without the two trailing fields stored by
                // the file branch. In edit mode this branch runs only once the grid has an
                // ItemsSource, which SetInstruments assigns.
                _data.lsTicker = DtgdForeignInstruments.Items.Cast<object>().AsParallel()
                    .Where(item => item != null)
                    .Select(item => (ForeignInstrumentModel)item)
                    .Select(item => new[]
                {
                    item.Instrument,
                    item.CodeIb,
                    item.NameTicker,
                    item.Currency,
                    item.CodePrimaryExch,
                    item.Exchange,
                    item.TypeInstr
                }).ToList();

                // The source registered for the current loader gets the current grid collection as
                // its instruments.
                foreach (var t in _model.NameProviderDataProvider)
                    if (t.Key == _dlModel)
                        t.Value.Instruments = _foreignInstrument;
            }
            //Сохраняем резервированные синаквые наименования
            _data.TickerTSSynonymList = new List<InstrTsSynList>();
            //Интервалы...
            _data.IntradayInterval = CmbxIntervalRefresh.SelectedIndex - 1;
        }

        /// <summary>
        /// Нажата кнопка отменить
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing drops values still only in the controls. Objects already changed by earlier
            // Save clicks, provider switches or interval changes stay changed.
            Close();
        }

        /// <summary>
        /// Изменён DataProvider
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void CmbxDataProvider_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised while Load sets the initial index are ignored here.
            if (!_isLoad)
                return;

            // "Файл" shows the tree editor and hides both grid areas; any other provider hides the
            // tree editor and shows the grid.
            if (CmbxDataProvider.Text == "Файл")
            {
                GridInsr.Visibility = Visibility.Visible;
                GridInsr.IsEnabled = true;
                GridInstrIbTws.Visibility = Visibility.Hidden;
                GridGetSymbols.Visibility = Visibility.Hidden;
            }
            else
            {
                GridInsr.Visibility = Visibility.Hidden;
                GridInsr.IsEnabled = false;
                // The symbol-fetching area is shown only for EXANTE.
                GridGetSymbols.Visibility = CmbxDataProvider.Text == "EXANTE" ? Visibility.Visible : Visibility.Hidden;
                GridInstrIbTws.Visibility = Visibility.Visible;
                // The grid is bound before the provider name changes below. Either way the
                // registry key is the same _dlModel instance.
                SetInstruments(_dlModel);
            }

            // The order matters: the name is written to the loader first, then it reconnects, and
            // only then does LoadInstr read the new name.
            _dlModel.NameProvider = CmbxDataProvider.Text;
            _dlModel.ReconnetToDateProvider();

            if (CmbxDataProvider.Text != "Файл")
                LoadInstr();
        }

        /// <summary>
        /// Установить инструменты
        /// </summary>
        /// <param name="dl"></param>
        private void SetInstruments(DownLoaderModel dl)
        {
            // There is one DataProvider per loader model. The first call creates an empty ticker
            // list and a new collection and registers them; later calls reuse the stored
            // collection, so rows entered earlier reappear.
            if (!_model.NameProviderDataProvider.ContainsKey(dl))
            {
                _foreignInstrument = new ObservableCollection<ForeignInstrumentModel>();
                // The registered entry and the grid share one collection instance, so grid edits
                // reach the registry without any copying.
                _model.NameProviderDataProvider.Add(dl, new DataProvider { lsTicker = new List<string[]>(), Instruments = _foreignInstrument });
            }
            else
                _foreignInstrument = _model.NameProviderDataProvider[dl].Instruments;

            // Assigning the items source replaces whatever the grid showed before.
            DtgdForeignInstruments.ItemsSource = _foreignInstrument;
        }

        /// <summary>
        /// Изменён IntervalRefresh
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void CmbxIntervalRefresh_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isLoad)
                return;

            // Above index 1 the day and time combos are disabled but keep their values. At index 0
            // or 1 they are enabled and reset to their first item, so a user switch loses the
            // previous day and time.
            if (CmbxIntervalRefresh.SelectedIndex > 1)
            {
                CmbxDayRefresh.IsEnabled = false;
                CmbxTimeRefresh.IsEnabled = false;
            }
            else
            {
                CmbxDayRefresh.IsEnabled = true;
                CmbxTimeRefresh.IsEnabled = true;
                CmbxDayRefresh.SelectedIndex = 0;
                CmbxTimeRefresh.SelectedIndex = 0;
            }
            // The index is stored on the loader at once, without waiting for Save.
            _dlModel.IndexIntervalRefresh = CmbxIntervalRefresh.SelectedIndex;
        }

        /// <summary>
        /// Новый экземпляр Ticker
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void DtgdForeignInstruments_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus events without a selected row do nothing.
            if (DtgdForeignInstruments.SelectedItem == null)
                return;

            // The grid is passed to NameTickerBox.SetSource only when a row is selected.
            NameTickerBox.SetSource(DtgdForeignInstruments);
        }

        /// <summary>
        /// Новый экземпляр Ticker
        /// </summary>
        /// <param name="sender">Объект вызвавший метод</param>
        /// <param name="e">Аргументы маршрутизированного события</param>
        private void DtgdForeignInstruments_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // On Return, before the grid handles the key, every instrument with a non-empty
            // CcyBase gets its Instrument rebuilt: "EUR" and "USD" become "EUR.USD". This touches
            // all rows, not only the edited one.
            if (e.Key == Key.Return)
                foreach (var i in _foreignInstrument)
                    if (i.CcyBase != "") i.Instrument = $"{i.CcyBase}.{i.CcyComp}";
        }

        private void BtnGetSymbols_Click(object sender, RoutedEventArgs e)
        {
            // Fetching symbols is left to the loader model.
            _dlModel.GetSymbols();
        }

        #endregion
    }
}
