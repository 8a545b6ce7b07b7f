using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Adapter.CryptoMarket;
using BelbeNor.CommonSettings.Storages;
using BelbeNor.Config;
using BelbeNor.Models.ConfigStorages;
using BelbeNor.Models.Model;
using BelbeNor.Models.Structure;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.ViewModel.DataSourcesVm;
using DralaTec.Data;
using DralaTec.Logic;
using HistoryStorage.Logic;
using HistoryStorage.Model;
using HistoryStorage.Qsh;

namespace BelbeNor.Models
{
    /// <summary>
    /// Хранилища истории: источники данных, инструменты хранилища и финансовая информация
    /// по инструментам для тестов на истории.
    /// </summary>
    /// <summary>
    /// Действия пошагового теста: настройки его графика
    /// </summary>
    public class StorageActions
    {
        public object TschartSetting { get; set; }
    }

    /// <summary>
    /// Файл инструментов хранилища: портфель и параметры инструментов
    /// </summary>
    public class StorageInstrumentsFile
    {
        public List<IDSCommon> Portfolio { get; set; } = new List<IDSCommon>();

        public List<SymbolDetailModel> Symbols { get; set; } = new List<SymbolDetailModel>();
    }

    public class Storages
    {
        #region Источники данных

        /// <summary>
        /// Источники данных (наборы истории) хранилища
        /// </summary>
        public ObservableCollection<DataSourceItemModel> SourceData { get; } = new ObservableCollection<DataSourceItemModel>();

        /// <summary>
        /// Источники тиков теста (файлы или папки с тиками инструментов)
        /// </summary>
        public List<ReadFromFiles> SourceIceberg { get; } = new List<ReadFromFiles>();

        /// <summary>
        /// Работа с источниками данных хранилища
        /// </summary>
        public DataSource DataSource { get; }

        public ItemsProvider<DownLoaderModel> DownLoaderProvider { get; } = new ItemsProvider<DownLoaderModel>();

        public ItemsProvider<ScenariesModel> ScenariesProvider { get; } = new ItemsProvider<ScenariesModel>();

        public ItemsProvider<SourcesForTestModel> SourcesForTestProvider { get; } = new ItemsProvider<SourcesForTestModel>();

        public ItemsProvider<FormatLoadHistoryDataModel> FormatLoadHistoryProvider { get; } = new ItemsProvider<FormatLoadHistoryDataModel>();

        public ItemsProvider<DataSourceItemModel> DataSourceStorageProvider { get; }

        public ItemsProvider<CategoryHistoryModel> CategoryHistoryProvider { get; } = new ItemsProvider<CategoryHistoryModel>();

        #endregion

        #region Инструменты хранилища

        /// <summary>
        /// Коды инструментов портфеля хранилища; присвоенный список оставляет в портфеле только
        /// инструменты с кодами из него (так окно удаления убирает инструменты)
        /// </summary>
        public List<string> StorageInstruments
        {
            get { return Portfolio.SecureInstruments.Select(i => i.SecCode).ToList(); }
            set { Portfolio.SecureInstruments.RemoveAll(i => !value.Contains(i.SecCode)); }
        }

        /// <summary>
        /// Инструменты хранилища, показанные в окнах
        /// </summary>
        public ObservableCollection<string> Instruments { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Портфель хранилища
        /// </summary>
        public Portfolio Portfolio { get; } = new Portfolio();

        /// <summary>
        /// Инструменты портфеля хранилища по классам, из которых выбираются удаляемые
        /// </summary>
        public List<Transaq.Instrument> StorageTransaqInstruments
        {
            get { return Portfolio.SecureInstruments.Select(i => new Transaq.Instrument { SecClass = i.ClassCode, SecCode = i.SecCode }).ToList(); }
        }

        /// <summary>
        /// Записать портфель хранилища и параметры его инструментов (шаг, стоимость шага, лот,
        /// комиссия...) в файл XML
        /// </summary>
        public void SaveInstruments(string path)
        {
            var file = new StorageInstrumentsFile { Portfolio = Portfolio.SecureInstruments };
            foreach (var symbol in DictFinInfoInstrument.Keys)
            {
                var detail = new SymbolDetailModel();
                CopyDetails(symbol, detail);
                file.Symbols.Add(detail);
            }
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(StorageInstrumentsFile)).Serialize(stream, file);
        }

        /// <summary>
        /// Прочитать портфель из файла и вернуть сохраненные параметры инструментам хранилища с
        /// тем же кодом класса и бумаги
        /// </summary>
        public void LoadInstruments(string path)
        {
            if (!File.Exists(path))
                return;
            StorageInstrumentsFile file;
            using (var stream = File.OpenRead(path))
                file = (StorageInstrumentsFile)new XmlSerializer(typeof(StorageInstrumentsFile)).Deserialize(stream);
            Portfolio.SecureInstruments.Clear();
            Portfolio.SecureInstruments.AddRange(file.Portfolio);
            foreach (var symbol in DictFinInfoInstrument.Keys)
            {
                var saved = file.Symbols.FirstOrDefault(s => s.Symbol == symbol.Symbol && s.ClassCode == symbol.ClassCode);
                if (saved != null)
                    CopyDetails(saved, symbol);
            }
        }

        private static void CopyDetails(ISymbolDetailModel from, ISymbolDetailModel to)
        {
            foreach (var property in typeof(ISymbolDetailModel).GetProperties())
                property.SetValue(to, property.GetValue(from));
        }

        #endregion

        #region Конвертация таймфреймов

        public TimeFrameTransform TimeFrameTransform { get; } = new TimeFrameTransform();

        public RequestToStorage RequestToStorage { get; }

        /// <summary>
        /// Действия пошагового теста
        /// </summary>
        public StorageActions Actions { get; } = new StorageActions();

        #endregion

        #region Хранилище истории

        /// <summary>
        /// Хранилище истории и его файлы
        /// </summary>
        public HistoryStorageModel Storage { get; } = new HistoryStorageModel();

        /// <summary>
        /// Имена подключенных файлов хранилища
        /// </summary>
        public ObservableCollection<string> HistoryStorages { get; } = new ObservableCollection<string>();

        public HistoryStorageServer ServerConnect { get; } = new HistoryStorageServer();

        /// <summary>
        /// Сценарии роботов из файлов сценариев хранилища
        /// </summary>
        public ObservableCollection<ScenariesModel> ScenariesItems { get; } = new ObservableCollection<ScenariesModel>();

        /// <summary>
        /// Категории хранения истории
        /// </summary>
        public static List<CategoryHistoryModel> CategoryOfHistoryStorages { get; } = new List<CategoryHistoryModel>();

        public void AddStorage(string storage)
        {
            if (!HistoryStorages.Contains(storage))
                HistoryStorages.Add(storage);
        }

        /// <summary>
        /// Отключить файл истории от источника данных на сервере
        /// </summary>
        public void RemoveHistoryStorage(string name, string link, string category, int timeFrame)
        {
            ServerConnect.RemoveHistoryStorage(name, link);
        }

        /// <summary>
        /// Передать параметры хранилища; changed - имена измененных параметров
        /// </summary>
        public void UpdateStorageParams(List<string> changed, string name, int priority, string stgName, string stgVersion,
            int dataType, bool filesOptimize, bool isNew, bool notDelHistory, int deepKeepHistory)
        {
            if (changed.Contains("name"))
                ServerConnect.CreateDataSource(name, priority, dataType);
            Storage.Name = name;
            Storage.Priority = priority;
            Storage.StgName = stgName;
            Storage.StgVersion = stgVersion;
            Storage.DataType = dataType;
            Storage.FilesOptimize = filesOptimize;
            Storage.NotDelHistory = notDelHistory;
            Storage.DeepKeepHistory = deepKeepHistory;
        }

        #endregion

        #region Мастер загрузки из файла

        /// <summary>
        /// Имя поля файла, выбранное последним
        /// </summary>
        public string BuffNameFieldFile { get; set; } = "";

        /// <summary>
        /// Номер разделителя полей: 1 - ";", 2 - пробел, 3 - ",", иначе ":"
        /// </summary>
        public string BuffSeparatorField { get; set; } = "3";

        public string BuffDateFormat { get; set; } = "0";

        public string BuffDivideDateFormat { get; set; } = "0";

        /// <summary>
        /// Сдвиг времени файла в часах
        /// </summary>
        public string BuffBar1Time { get; set; } = "0";

        public bool FirstAccessToDetectedFotmatDate { get; set; }

        /// <summary>
        /// Таймфрейм, для которого файл уже прочитан в предпросмотр
        /// </summary>
        public int TimeframeSelectionChanged { get; set; } = -1;

        public int NumberRowPrev { get; set; }

        public int NumberSkipRowPrev { get; set; }

        public int NumberLastRowPrev { get; set; }

        /// <summary>
        /// Строки файлов в предпросмотре
        /// </summary>
        public List<SplitOrderPrev> ListSplitOrderPrev { get; } = new List<SplitOrderPrev>();

        public bool NumUpdateEvent { get; set; }

        /// <summary>
        /// Кнопка завершения мастера (типы окон здесь не названы: хранилища работают и без WPF)
        /// </summary>
        public object Button { get; set; }

        /// <summary>
        /// Страницы мастера, обновляемые вместе с предпросмотром
        /// </summary>
        public List<object> SettingPages { get; } = new List<object>();

        public void AddStorages(object page)
        {
            if (!SettingPages.Contains(page))
                SettingPages.Add(page);
        }

        #endregion

        #region Тестирование на истории

        /// <summary>
        /// Линуксовый движок: время сессии берется из расписания инструмента
        /// </summary>
        public static bool EngineLinux { get; set; }

        /// <summary>
        /// Начало и окончание торговой сессии при тестировании
        /// </summary>
        public TimeSpan StartSession { get; set; } = new TimeSpan(10, 0, 0);

        public TimeSpan EndSession { get; set; } = new TimeSpan(23, 50, 0);

        /// <summary>
        /// Стаканы строятся из данных теста
        /// </summary>
        public bool IsTestingFromData { get; set; }

        /// <summary>
        /// Финансовая информация по инструментам хранилища
        /// </summary>
        public Dictionary<ISymbolDetailModel, FinInfoInstrument> DictFinInfoInstrument { get; } = new Dictionary<ISymbolDetailModel, FinInfoInstrument>();

        /// <summary>
        /// Лицензии пользовательских модулей (ModulSolution.Logic.UserModulLogic)
        /// </summary>
        public List<My_licenses> UserLicenses { get; } = new List<My_licenses>();

        /// <summary>
        /// Имена скриптов .NET для тестов
        /// </summary>
        public List<string> ListScriptNET { get; } = new List<string>();

        /// <summary>
        /// Все инструменты хранилища; с uniqueOnly - по одному на код инструмента
        /// </summary>
        public List<ISymbolDetailModel> GetAllSymbols(bool uniqueOnly)
        {
            var symbols = DictFinInfoInstrument.Keys.ToList();
            return uniqueOnly ? symbols.GroupBy(s => s.ClassCode + s.Symbol).Select(g => g.First()).ToList() : symbols;
        }

        /// <summary>
        /// Финансовая информация по инструменту: по самому инструменту или по его классу и коду; у
        /// инструмента хранилища без класса (из файла свечей) - по коду
        /// </summary>
        public FinInfoInstrument GetFinInfo(ISymbolDetailModel security)
        {
            FinInfoInstrument finInfo;
            if (DictFinInfoInstrument.TryGetValue(security, out finInfo))
                return finInfo;
            return DictFinInfoInstrument.Where(t => t.Key.Symbol == security.Symbol && t.Key.ClassCode == security.ClassCode)
                .Concat(DictFinInfoInstrument.Where(t => t.Key.Symbol == security.Symbol && string.IsNullOrEmpty(t.Key.ClassCode)))
                .Select(t => t.Value).FirstOrDefault();
        }

        /// <summary>
        /// Типы инструментов хранилища
        /// </summary>
        public List<string> GetTypes()
        {
            return DictFinInfoInstrument.Keys.Select(s => s.TypeInstrument).Where(t => t != null).Distinct().ToList();
        }

        /// <summary>
        /// Коды инструментов хранилища
        /// </summary>
        public List<string> GetInstruments
        {
            get { return DictFinInfoInstrument.Keys.Select(s => s.Symbol).Distinct().ToList(); }
        }

        #endregion

        #region Файлы хранилища

        /// <summary>
        /// Папка хранилища: файлы истории (*.dump) по инструментам
        /// </summary>
        public string PathStorage { get; set; } = DataStorage.DefaultStoragesPath;

        /// <summary>
        /// Инструменты и свечи файлов хранилища - источники данных и финансовая информация для тестов;
        /// файлы читаются по порядку имен, при каждом запуске одинаково
        /// </summary>
        public void LoadStorage()
        {
            if (Directory.Exists(PathStorage))
                foreach (var file in Directory.GetFiles(PathStorage, "*.dump").OrderBy(f => f, StringComparer.Ordinal))
                    DataSource.StartUsingDataSource("Add", ReadHistoryFile(file, new DataSourceItemModel()), null, true);
        }

        /// <summary>
        /// Файл хранилища (*.dump) - копия в папке хранилища; файл QSH - сделки инструмента symbol
        /// (всех его инструментов, если symbol не задан) минутными свечами в файлах хранилища
        /// </summary>
        public void ImportHistoryFile(string file, string symbol)
        {
            if (!string.Equals(Path.GetExtension(file), ".qsh", StringComparison.OrdinalIgnoreCase))
            {
                // файл, который не читается, в хранилище не попадает
                new StockReaderWriter(new DataSourceItemModel()).ReadFile(file);
                var copy = Path.Combine(PathStorage, Path.GetFileName(file));
                Directory.CreateDirectory(PathStorage);
                if (!string.Equals(Path.GetFullPath(file), Path.GetFullPath(copy), StringComparison.OrdinalIgnoreCase))
                    File.Copy(file, copy, true);
                DataSource.StartUsingDataSource("Add", ReadHistoryFile(copy, new DataSourceItemModel()), null, true);
                return;
            }
            var data = QSHFile.GetData(file, new SymbolDetailModel { Symbol = symbol, ShortName = symbol ?? Path.GetFileName(file) }, true);
            if (data == null)
                throw new FileNotFoundException("Нет файла " + file, file);
            foreach (var sec in data.SecData.Where(d => symbol == null || d.Key.Ticker == symbol))
            {
                var ticks = sec.Value.Deals.Select(d => new CandleModel
                {
                    DateTime = d.DateTime, Open = d.Price * sec.Key.Step, High = d.Price * sec.Key.Step, Low = d.Price * sec.Key.Step,
                    Close = d.Price * sec.Key.Step, Volume = d.Volume
                }).ToList();
                var item = new DataSourceItemModel { Name = sec.Key.Ticker, TimeFrame = 1 };
                SaveCandles(item, sec.Key.Ticker, StepTestingLogic.Compress(ticks, 1, CfgBelbeNor.TypeTimeFrameMinutes, null).Candles, sec.Key.Step, 1, CfgBelbeNor.TypeTimeFrameMinutes);
                DataSource.StartUsingDataSource("Add", item, null, true);
            }
        }

        /// <summary>
        /// Свечи, прочитанные мастером из файла (ListCandleModel), - в файлы хранилища, по файлу на
        /// инструмент (поле тикера строки, без него - имя источника); источник item - у первого
        /// инструмента, у каждого следующего - свой
        /// </summary>
        public void SaveCandles(DataSourceItemModel item)
        {
            var symbols = item.ListCandleModel.SelectMany(l => l).GroupBy(c => c.DataStringArray?.FirstOrDefault() ?? item.Name).ToList();
            foreach (var symbol in symbols)
            {
                var source = symbol == symbols[0] ? item : new DataSourceItemModel { TimeFrame = item.TimeFrame };
                SaveCandles(source, symbol.Key, symbol.ToList(), 0, CfgStorages.TimeFrameList[item.TimeFrame], CfgStorages.TimeFrameTypeList[item.TimeFrame]);
                if (source != item)
                    SourceData.Add(source);
            }
        }

        /// <summary>
        /// Свечи инструмента таймфрейма period типа type - в файл хранилища (шаг цены, если не задан, -
        /// по знакам цен), затем в источник item и финансовую информацию. Файл - symbol_period_type.dump,
        /// минутный - symbol_period.dump; свечи, уже записанные в файл, остаются в нем, кроме свечей того
        /// же времени, что у новых
        /// </summary>
        public void SaveCandles(DataSourceItemModel item, string symbol, List<CandleModel> candles, double step, int period, string type)
        {
            var file = Path.Combine(PathStorage, symbol + "_" + period + (type == CfgBelbeNor.TypeTimeFrameMinutes ? "" : "_" + type) + ".dump");
            if (File.Exists(file))
            {
                var times = new HashSet<DateTime>(candles.Select(c => c.DateTime));
                candles = new StockReaderWriter(new DataSourceItemModel()).ReadFile(file).Where(c => !times.Contains(c.DateTime)).Concat(candles).OrderBy(c => c.DateTime).ToList();
            }
            var prices = candles.SelectMany(c => new[] { c.Open, c.High, c.Low, c.Close }).ToList();
            var decimals = Enumerable.Range(0, 9).FirstOrDefault(d => prices.All(p => Math.Abs(p * Math.Pow(10, d) - Math.Round(p * Math.Pow(10, d))) < 1e-6));
            var series = new CandlesSeries();
            candles.ForEach(series.Add);
            Directory.CreateDirectory(PathStorage);
            new StockReaderWriter(new DataSourceItemModel
            {
                Symbol = symbol, PeriodTimeFrame = period, PriceStep = step > 0 ? step : Math.Pow(10, -decimals), SeriesOfCandles = series.GetSeriesOfCandles()
            }).WriteFile(file, null, null);
            ReadHistoryFile(file, item);
        }

        /// <summary>
        /// Свечи файла хранилища: в источник (его набор - файл, таймфрейм теста - свечи файла: период
        /// заголовка, тип - в конце имени, без него - минуты) и в финансовую информацию по инструменту
        /// файла; прежняя информация по нему заменяется, если ее таймфрейм не мельче
        /// </summary>
        public DataSourceItemModel ReadHistoryFile(string file, DataSourceItemModel item)
        {
            var candles = new StockReaderWriter(item).ReadFile(file);
            var detail = new SymbolDetailModel { Symbol = item.Symbol, ShortName = item.Symbol, MinStep = item.PriceStep, Accuracy = GenFuncsCrypto.GetPrecision(item.PriceStep), LotSize = 1 };
            var timeFrame = new TimeFrameItem { Symbol = item.Symbol, Period = item.PeriodTimeFrame,
                Type = CfgBelbeNor.TypeTimeFrame.FirstOrDefault(t => Path.GetFileNameWithoutExtension(file).EndsWith("_" + t)) ?? CfgBelbeNor.TypeTimeFrameMinutes };
            item.Name = item.Name ?? item.Symbol;
            item.Link = file;
            item.ListRootKeys = new List<string> { file };
            item.Index = 0;
            item.SymbolDetails = new ObservableCollection<SymbolDetailModel> { detail };
            item.TimeFrameListTest = new List<TimeFrameTestItem> { new TimeFrameTestItem { TestDataTimeFrame = timeFrame, Candles = candles } };
            var series = new CandlesSeries();
            candles.ForEach(series.Add);
            var kept = DictFinInfoInstrument.Where(k => k.Key.Symbol == detail.Symbol && string.IsNullOrEmpty(k.Key.ClassCode)).ToList();
            if (!kept.Any(k => IsFiner(k.Value.TimeFrame, timeFrame)))
            {
                kept.ForEach(k => DictFinInfoInstrument.Remove(k.Key));
                DictFinInfoInstrument[detail] = new FinInfoInstrument
                {
                    Seccode = item.Symbol, Candles = series, CandlesItemsCompress = series.Candles, TimeFrame = timeFrame,
                    Security = new BelbeNor.Table.TableClass.Security { Seccode = item.Symbol, ShortName = item.Symbol, MinStep = item.PriceStep, Accuracy = detail.Accuracy, LotSize = 1 }
                };
            }
            foreach (var source in SourceData.Where(i => i.Link == file && i != item).ToList())
                SourceData.Remove(source);
            AddStorage(Path.GetFileName(file));
            return item;
        }

        /// <summary>
        /// Таймфрейм a мельче b: тип раньше в CfgBelbeNor.TypeTimeFrame (тики, секунды, минуты, дни...),
        /// в одном типе - меньше период; свечи из нескольких тиков (стики) - после месяцев
        /// </summary>
        private static bool IsFiner(TimeFrameItem a, TimeFrameItem b)
        {
            Func<TimeFrameItem, int> rank = t => t?.Type == CfgBelbeNor.TypeTimeFrameTicks && t.Period > 1 ? CfgBelbeNor.TypeTimeFrame.Count : CfgBelbeNor.TypeTimeFrame.IndexOf(t?.Type);
            var type = rank(a) - rank(b);
            return a != null && (type < 0 || type == 0 && a.Period < b.Period);
        }

        #endregion

        #region Сценарии

        private static Storages _storages;
        private static readonly ScenariesContext ScenariesLib = new ScenariesContext();

        /// <summary>
        /// Хранилища программы
        /// </summary>
        public static Storages Get()
        {
            return _storages ?? (_storages = new Storages());
        }

        /// <summary>
        /// Папка источников сценариев: в каждой подпапке - файлы истории источника
        /// </summary>
        public string ScenariesPath { get; set; } = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scenaries");

        /// <summary>
        /// Библиотека сценариев, общая для всех хранилищ
        /// </summary>
        public ScenariesContext Context
        {
            get { return ScenariesLib; }
        }

        #endregion

        public Storages()
        {
            DataSource = new DataSource(this);
            RequestToStorage = new RequestToStorage(this);
            DataSourceStorageProvider = new ItemsProvider<DataSourceItemModel>(SourceData);
        }
    }
}
