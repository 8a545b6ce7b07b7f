using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Adapter;
using Adapter.Model;
using Adapter.Plaza2.Model;
using Adapter.Quik;
using Adapter.Quik.View;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.View;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Models.View.WizardAddNewData;
using BelbeNor.Table;
using cynolor.Controls.WPF;
using DevExpress.Xpf.Docking;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using HistoryStorage.Model;
using HistoryStorage.View;
using ModulSolution.Config;
using ModulSolution.Function;
using ModulSolution.Logic;
using ModulSolution.Model;
using ModulSolution.View;
using ModulSolution.View.HistoryTest;
using ModulSolution.View.HistoryTest.AnalyzeUc;
using ModulSolution.View.HistoryTest.UcEdit;
using ModulSolution.View.Service;
using ModulSolution.View.UC;
using NLog;
using TerminalAdapterAndCore.Security;
using TerminalZenravo.Logik;
using TerminalZenravo.View.AboutForm;
using TerminalZenravo.View.MainSettingWizard;
using TerminalZenravo.View.Notice;
using TerminalZenravo.View.Registration;
using TerminalZenravo.View.RobotListView;
using TerminalZenravo.View.Update;

namespace TerminalZenravo
{
    /// <summary>
    /// Главное окно терминала: настройки, терминалы, роботы и модули программы
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Общие для окон программы

        public static Logger LogFile = LogManager.GetLogger("LogFile");
        public static Logger LogError = LogManager.GetLogger("LogError");

        /// <summary>
        /// Выбранная папка стратегий и выбранная в ней стратегия
        /// </summary>
        public static StratetgyListFolder CurrentStratetgyItem;
        public static StratetgyItem StratetgyItemChange;
        public static string CurrentNameFolder;

        /// <summary>
        /// Последний выбранный контейнер стратегии
        /// </summary>
        public static string PathUnPack;

        public static string SymbolList;
        public static string TimeFrameList;
        public static string Pos;

        /// <summary>
        /// Окно, чей заголовок показывает выбранную папку стратегий
        /// </summary>
        public static MainWindow SelectionController;

        #endregion

        public Dispatcher dispatcher;
        public DataRobots DataRobotsRobotSolution { get; set; }
        public AllTerminals AllTerminal { get; set; }
        public Storages StorageItem { get; set; }
        public MainSettingsModel MainSettings { get; set; }

        public cynolor.Controls.WPF.License License { get; set; } = new cynolor.Controls.WPF.License();
        public LicenseWindow WinLicense { get; set; }
        public Properties.Settings SettingProgram => Properties.Settings.Default;

        public List<object> RobotInformation { get; } = new List<object>();
        public ObservableCollection<NoticeModel> Notices { get; } = new ObservableCollection<NoticeModel>();
        public Dictionary<string, string> Localization { get; } = new Dictionary<string, string> { { "ETS_NewOrder", "Новая заявка" } };
        public DockLayoutManager LM => DockLayoutManager;

        /// <summary>
        /// Папка данных программы и папка модулей
        /// </summary>
        private readonly string _pathData = AppDomain.CurrentDomain.BaseDirectory;
        private string PathModuls => Path.Combine(_pathData, PluginLoader.ModulsFolder);
        private string PathWindows => Path.Combine(_pathData, "Windows.txt");
        private string PathStratetgies => Path.Combine(_pathData, "Stratetgies.xml");

        private List<IPlugin> _plugins = new List<IPlugin>();
        private List<string> _windows = new List<string>();
        private NoticeSender _noticeSender;
        private readonly System.Windows.Media.MediaPlayer _noticePlayer = new System.Windows.Media.MediaPlayer();

        public MainWindow()
        {
            InitializeComponent();
            dispatcher = Dispatcher;
            DataContext = new MainWindowViewModel();
            SelectionController = this;
            SettingProgram.SetServerUrls();
            if (File.Exists(PathWindows))
                _windows = File.ReadAllLines(PathWindows).ToList();

            CheckTypeLicence = new CheckTypeLicenceAndCount(this);
            CheckTypeLicence.CheckLicence();

            MainSettings = MainSettingsStore.Load(MainSettingsStore.PathSetting);
            MainSettings.PathSave = _pathData;
            ConfigMain.MainSetting = MainSettings;
            Ets.Model.DataModel.NoticeSettingsModel.MusicSignalModels.MusicSignals.Load(MainSettings.NoticeSet.MusicNoticeSet);

            AllTerminal = new AllTerminals(MainSettings) { MainDispatcher = Dispatcher, PathSave = _pathData };
            AllTerminal.LoadTerminals();
            AllTerminal.LoadCryptoProxy();
            ToListFromGrid();
            _noticeSender = new NoticeSender(MainSettings.NoticeSet);
            _noticeSender.OnSound += NoticeSender_OnSound;
            _noticeSender.OnMessage += NoticeSender_OnMessage;
            AllTerminal.OnAlertSignals += AllTerminal_OnAlertSignals;
            // Сообщения терминалов и модулей - в журнал событий, сообщения пользователю - в окно сообщения
            AllTerminal.OnSomething += EventLogItemCreate;
            AllTerminal.OnAddWriteToLog += EventLogItemCreate;
            AllTerminal.OnAddMessage += (message, caption) => Dispatcher.BeginInvoke((Action)(() => MessageBox.Show(message, caption)));
            // Состояние подключений - в таблице терминалов; подключения с автоподключением подключаются
            AllTerminal.OnConnectionChanged += terminal => Dispatcher.BeginInvoke(ToListFromGrid);
            AllTerminal.AutoConnect();

            // хранилища программы с инструментами и свечами файлов их папки
            StorageItem = Storages.Get();
            StorageItem.LoadStorage();
            DataRobotsRobotSolution = new DataRobots { Logic = new LogicModuls(AllTerminal, Dispatcher) };
            DataRobotsRobotSolution.Logic.OnToTestRobot += Logic_OnToTestRobot;
            // Инструменты хранилища и портфели, сохраненные при выходе
            StorageItem.LoadInstruments(PathStorageInstruments);
            DataRobotsRobotSolution.Portfels = new History().LoadPortfels(PathPortfels) ?? DataRobotsRobotSolution.Portfels;
            // Инструменты IB TWS (настройки, страница IB TWS)
            DataRobotsRobotSolution.ForeignInstrumentModelList = new History().LoadForeignInstruments(PathForeignInstruments);
            // Папки и стратегии списка стратегий (Терминал > Стратегии)
            DataRobotsRobotSolution.StratetgyFolderList = new History().LoadStratetgyFolders(PathStratetgies);

            LoadPlugins();
            DataRobotsRobotSolution.LoadRobots(_pathData, StartRobotScript);

            // Стратегии модулей исполняются программой раз в секунду (StratetgyItem.OnExecute модулей)
            var executeModuls = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            executeModuls.Tick += (s, e) => DataRobotsRobotSolution.ModulsItemList.ToList().ForEach(item => item.Stratetgy?.Raise_Execute());
            executeModuls.Start();

            // Проверка обновлений при запуске, если она включена (настройки, страница «Общие»)
            if (MainSettings.ComSetting.CheckAutoUpdate)
                Loaded += (s, e) => CheckUpdate(false);
        }

        /// <summary>
        /// Модули из папки Moduls: запуск, меню модуля в главном меню, роботы модуля
        /// </summary>
        private void LoadPlugins()
        {
            // Модули, не ссылающиеся на программу, работают через логику пользовательских модулей
            var userModulLogic = new UserModulLogic(AllTerminal, DataRobotsRobotSolution.Logic, Dispatcher, StorageItem) { DataRobots = DataRobotsRobotSolution };
            userModulLogic.OnCheckOpenWindow += CheckOpenDocumentBool;
            userModulLogic.OnAddWindow += AddDockPanelModuls;
            foreach (var type in PluginLoader.FindPlugins(PathModuls))
            {
                try
                {
                    var plugin = PluginLoader.Start(new[] { type }, PathModuls, this, userModulLogic).Single();
                    MainMenu.Items.Add(plugin.GetMenu());
                    foreach (var robot in plugin.GetRobotItems())
                        DataRobotsRobotSolution.ModulsItemList.Add(robot);
                    _plugins.Add(plugin);
                }
                catch (Exception ex)
                {
                    LogError.Error(ex, "Модуль " + type.FullName);
                }
            }
            DataRobotsRobotSolution.lPlugins = _plugins;
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            PluginLoader.Close(_plugins);
            File.WriteAllLines(PathWindows, DocPanel.Items.Select(i => Convert.ToString(i.Caption)));
            AllTerminal.SaveTerminals();
            StorageItem.SaveInstruments(PathStorageInstruments);
            new History().SavePorfelsParams(DataRobotsRobotSolution.Portfels, PathPortfels);
            new History().SaveForeignInstruments(DataRobotsRobotSolution.ForeignInstrumentModelList, PathForeignInstruments);
            new History().SaveStratetgyFolders(DataRobotsRobotSolution.StratetgyFolderList, PathStratetgies);
            AllTerminal.SaveCryptoProxy();
            DataRobotsRobotSolution.SaveRobots(_pathData);
            MainSettingsStore.Save(MainSettings, MainSettingsStore.PathSetting);
            Ets.Model.Model.ProxyListSetting.Default.Save();
        }

        #region Окна модулей

        /// <summary>
        /// Окна, открытые при прошлом выходе из программы (модули открывают их при запуске)
        /// </summary>
        public List<string> GetWindow()
        {
            return _windows;
        }

        /// <summary>
        /// true - окна с таким заголовком нет; иначе открытое окно становится активным
        /// </summary>
        public bool CheckOpenDocumentBool(string name)
        {
            var panel = DocPanel.Items.FirstOrDefault(i => Convert.ToString(i.Caption) == name);
            if (panel == null)
                return true;
            LM.DockController.Activate(panel);
            return false;
        }

        public void AddDockPanelModuls(DocumentPanel panel)
        {
            LM.DockController.Dock(panel, DocPanel);
        }

        #endregion

        #region Терминалы

        /// <summary>
        /// Подключения всех терминалов в таблицу главного окна
        /// </summary>
        public void ToListFromGrid()
        {
            DtgdTerminals.ItemsSource = AllTerminal.Terminals.SelectMany(t => t.ListTerminalInfo).ToList();
        }

        private void BtnAddTerminal_Click(object sender, RoutedEventArgs e)
        {
            EditQuik(false, new QuikItem { TypeTerminal = QuikClass.NameQuik, IsUse = true, AccountsPairs = new ObservableCollection<AccountsPair>() });
        }

        private void BtnEditTerminal_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdTerminals.SelectedItem is QuikItem exchangeItem && AllTerminals.Exchanges.Contains(exchangeItem.TypeTerminal))
                EditExchange(exchangeItem);
            else if (DtgdTerminals.SelectedItem is QuikItem item)
                EditQuik(true, item);
            else if (DtgdTerminals.SelectedItem is TrConItem trConItem)
                EditTrCon(trConItem);
            else if (DtgdTerminals.SelectedItem is CgateItem cgateItem)
                EditPlaza2(cgateItem);
        }

        private void BtnAddTrCon_Click(object sender, RoutedEventArgs e)
        {
            EditTrCon(new TrConItem { Login = "", IsUse = true });
        }

        /// <summary>
        /// Окно подключения TRANSAQ: UcTrConSettngs загружает подключение и при закрытии окна сохраняет его;
        /// подключение с логином получает коннектор
        /// </summary>
        private void EditTrCon(TrConItem item)
        {
            var setting = new UcTrConSettngs();
            setting.LoadSetting(item, AllTerminal.GetOrCreateTerminal(item.TypeTerminal), MainSettings);
            new Window { Title = item.TypeTerminal, Content = setting, Owner = this, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
            setting.SaveSetting(item);
            item.Name = item.Name ?? item.Login;
            if (item.Login != "")
                AllTerminal.AddTerminal(item);
            ToListFromGrid();
        }

        private void BtnAddExchange_Click(object sender, RoutedEventArgs e)
        {
            EditExchange(new QuikItem
            {
                TypeTerminal = AllTerminals.Exchanges[0], IsUse = true,
                AccountsPairs = new ObservableCollection<AccountsPair> { new AccountsPair() }
            });
        }

        /// <summary>
        /// Окно с полями rows под их подписями и кнопкой OK; true - значения приняты
        /// </summary>
        private bool AskValues(string title, params (string Label, Control Control)[] rows)
        {
            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(0, 10, 0, 0) };
            var panel = new StackPanel { Margin = new Thickness(10), MinWidth = 320 };
            foreach (var row in rows)
            {
                panel.Children.Add(new TextBlock { Text = row.Label });
                panel.Children.Add(row.Control);
            }
            panel.Children.Add(ok);
            var window = new Window { Title = title, Content = panel, Owner = this, SizeToContent = SizeToContent.WidthAndHeight };
            ok.Click += (s, a) => window.DialogResult = true;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Окно подключения криптобиржи: биржа (из тех, что знает AllTerminals), адрес API и пара
        /// ключей (Account - публичный ключ, ClientCode - секретный); подключение с ключом получает
        /// коннектор биржи
        /// </summary>
        private void EditExchange(QuikItem item)
        {
            var pair = item.AccountsPairs[0];
            var exchange = new ComboBox { ItemsSource = AllTerminals.Exchanges, SelectedItem = item.TypeTerminal, IsEnabled = item.Name == null };
            var url = new TextBox { Text = item.Path ?? "" };
            var publicKey = new TextBox { Text = pair.Account ?? "" };
            var secretKey = new PasswordBox { Password = pair.ClientCode ?? "" };
            if (!AskValues("Криптобиржа", ("Биржа", exchange), ("Адрес API", url), ("Публичный ключ", publicKey), ("Секретный ключ", secretKey)) || publicKey.Text == "")
                return;
            item.TypeTerminal = (string)exchange.SelectedItem;
            item.Name = item.TypeTerminal + " " + publicKey.Text;
            item.Path = url.Text;
            pair.Account = publicKey.Text;
            pair.ClientCode = secretKey.Password;
            AllTerminal.AddTerminal(item);
            ToListFromGrid();
        }

        /// <summary>
        /// Окно подключения QUIK (счета отдает коннектор QUIK); сохраненное окном подключение получает коннектор
        /// </summary>
        private void EditQuik(bool edit, QuikItem item)
        {
            var quik = (QuikClass)AllTerminal.GetOrCreateTerminal(QuikClass.NameQuik);
            new NewQuikView(edit, item, quik) { Owner = this }.ShowDialog();
            if (StaticAdapter.Settings.Quik.Contains(item))
                AllTerminal.AddTerminal(item);
            ToListFromGrid();
        }

        #endregion

        #region Стратегии

        /// <summary>
        /// Тест стратегии: логика роботов передает ее окну теста
        /// </summary>
        public void TimeTest(StratetgyItem stratetgy)
        {
            DataRobotsRobotSolution.Logic.Raise_ToTestRobot(stratetgy, null);
        }

        /// <summary>
        /// Тест робота на истории: робот из окна робота, а из списка стратегий - робот стратегии в
        /// списке роботов. Период теста выбирается в окне периода, тест идет на копии робота,
        /// его свечи и сделки и прибыль по периодам - в панели теста
        /// </summary>
        private void Logic_OnToTestRobot(StratetgyItem stratetgy, BaseRobotModel brm)
        {
            var robot = brm ?? DataRobotsRobotSolution.RobotsItemList.FirstOrDefault(i => i.Stratetgy == stratetgy)?.BaseRobotModelList.FirstOrDefault();
            var script = DataRobotsRobotSolution.Logic.GetScriptFromInstance(stratetgy);
            var period = new PeriodTestModel { AllPeriod = true };
            if (robot == null || script == null || new ChangePeriodTest(period) { Owner = this }.ShowDialog() != true)
                return;
            var test = new NewLogicHistoryTest(Dispatcher, false, DataRobotsRobotSolution, StorageItem).StartTestRobot(robot, script, period);
            if (test == null)
            {
                ViewErrorDlg("Нет истории инструмента " + robot.Instrument, "MainWindow.Logic_OnToTestRobot");
                return;
            }
            var grafik = new UcGrafik();
            grafik.AddCandleToChart(test);
            test.StatisticRobot.TradeDealsList.OfType<StatisticDeals>().ToList().ForEach(grafik.VisibleDealOnGrafik);
            var profit = new UcPeriodProfit();
            profit.CalcPeriod(test);
            AddDockPanelModuls(new DocumentPanel { Caption = "Тест " + test.Name, Content = new UniformGrid { Rows = 2, Children = { grafik, profit } } });
            OpenTestWindow(stratetgy, test, period);
        }

        /// <summary>
        /// Окно теста стратегии (оптимизация): робот стратегии в нем - протестированная копия, на
        /// ее свечах и периоде теста, с хранилищами программы
        /// </summary>
        private void OpenTestWindow(StratetgyItem stratetgy, BaseRobotModel test, PeriodTestModel period)
        {
            DataRobotsRobotSolution.Storages = StorageItem;
            DataRobotsRobotSolution.PeriodTest = period;
            stratetgy.RobotSetting = test;
            AddDockPanelModuls(new DocumentPanel { Caption = "Оптимизация " + test.Name, Content = new UcForTesting(Dispatcher, false, stratetgy, DataRobotsRobotSolution, StorageItem, period) });
        }

        /// <summary>
        /// Робот по скрипту стратегии в списке роботов: инструмент, код класса, счет, код клиента и
        /// таймфрейм задаются в окне, заполненном настройками робота стратегии по умолчанию
        /// (DefaultParamOpt, они остаются для следующего робота); без инструмента или счета робота нет.
        /// Робот запускается и торгует в терминале своего счета
        /// </summary>
        public void AddNewRobotsForStrategy(StratetgyItem stratetgy)
        {
            var setting = stratetgy.DefaultParamOpt;
            var instrument = new TextBox { Text = setting.Instrument ?? "" };
            var classCode = new TextBox { Text = setting.TypeClassCode ?? "" };
            var account = new TextBox { Text = setting.Account ?? "" };
            var clientCode = new TextBox { Text = setting.ClientCode ?? "" };
            var timeframe = new TextBox { Text = setting.Timeframe.ToString() };
            var typeTimeframe = new ComboBox { ItemsSource = CfgBelbeNor.TypeTimeFrame, SelectedItem = setting.TypeTimeframe ?? CfgBelbeNor.TypeTimeFrameMinutes };
            if (!AskValues("Робот " + stratetgy.RobotName, ("Инструмент", instrument), ("Код класса", classCode), ("Счет", account),
                    ("Код клиента", clientCode), ("Таймфрейм", timeframe), ("Тип таймфрейма", typeTimeframe)) || instrument.Text == "" || account.Text == "")
                return;
            setting.Instrument = instrument.Text;
            setting.TypeClassCode = classCode.Text;
            setting.Account = account.Text;
            setting.ClientCode = clientCode.Text;
            setting.Timeframe = int.TryParse(timeframe.Text, out var period) ? period : setting.Timeframe;
            setting.TypeTimeframe = (string)typeTimeframe.SelectedItem;
            if (stratetgy.ScriptInstance == null)
                stratetgy.ScriptInstance = StrategyItemToSer.GetTypeFromScript(stratetgy);
            var plugins = DataRobotsRobotSolution.lPlugins;
            var robot = DataRobotsRobotSolution.Logic.RobotStart(new BaseRobotModel
            {
                Name = stratetgy.RobotName, Instrument = setting.Instrument, TypeClassCode = setting.TypeClassCode, Account = setting.Account,
                ClientCode = setting.ClientCode, Timeframe = setting.Timeframe, TypeTimeframe = setting.TypeTimeframe
            }, stratetgy, ref plugins, null) as BaseRobotModel;
            if (robot == null)
            {
                ViewErrorDlg("Нет скрипта стратегии " + stratetgy.RobotName, "MainWindow.AddNewRobotsForStrategy");
                return;
            }
            var item = new RobotsItem { Stratetgy = stratetgy };
            item.BaseRobotModelList.Add(robot);
            DataRobotsRobotSolution.RobotsItemList.Add(item);
            robot.IsRun = true;
            DataRobotsRobotSolution.Logic.SetLogRobotOnandOff("STARTROBOT", robot, false);
        }

        /// <summary>
        /// Скрипт робота, прочитанного при запуске: скрипт его стратегии (файл стратегии
        /// компилируется), иначе скрипт модуля с именем стратегии
        /// </summary>
        private void StartRobotScript(BaseRobotModel robot, StratetgyItem stratetgy)
        {
            if (stratetgy.ScriptInstance == null && (File.Exists(stratetgy.Path) || stratetgy.RobotByte != null))
                stratetgy.ScriptInstance = StrategyItemToSer.GetTypeFromScript(stratetgy);
            var plugins = DataRobotsRobotSolution.lPlugins;
            DataRobotsRobotSolution.Logic.RobotStart(robot, stratetgy, ref plugins, null);
        }

        public void UpdateHeaderPortfel()
        {
            Title = "TerminalZenravo - " + CurrentNameFolder;
        }

        public static void EventLogItemCreate(string message)
        {
            LogFile.Info(message);
        }

        /// <summary>
        /// Имя латиницей (для имен файлов и классов)
        /// </summary>
        public static string GetTranslIt(string text)
        {
            const string ru = "абвгдеёжзийклмнопрстуфхцчшщъыьэюя";
            string[] lat = { "a", "b", "v", "g", "d", "e", "e", "zh", "z", "i", "y", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "h", "ts", "ch", "sh", "sch", "", "y", "", "e", "yu", "ya" };
            var result = new StringBuilder();
            foreach (var c in text)
            {
                int i = ru.IndexOf(char.ToLower(c));
                if (i < 0)
                    result.Append(c);
                else if (char.IsUpper(c) && lat[i].Length > 0)
                    result.Append(char.ToUpper(lat[i][0]) + lat[i].Substring(1));
                else
                    result.Append(lat[i]);
            }
            return result.ToString();
        }

        #endregion

        #region Уведомления

        private void AllTerminal_OnAlertSignals(string typeNotice, NoticeModel notice)
        {
            Dispatcher.BeginInvoke(() => Notices.Add(notice));
            try
            {
                _noticeSender.Send(typeNotice, notice);
            }
            catch (Exception ex)
            {
                LogError.Error(ex, "Уведомление " + typeNotice);
            }
        }

        /// <summary>
        /// Звук уведомления
        /// </summary>
        private void NoticeSender_OnSound(string path)
        {
            Dispatcher.BeginInvoke(() =>
            {
                _noticePlayer.Open(new Uri(path));
                _noticePlayer.Play();
            });
        }

        /// <summary>
        /// Сообщение уведомления: окно уведомлений или окно сообщения (настройка уведомлений)
        /// </summary>
        private void NoticeSender_OnMessage(string caption, string text)
        {
            Dispatcher.BeginInvoke(() =>
            {
                if (MainSettings.NoticeSet.IsOpenMessageNoticeNewWindow)
                    new NoticeBox(Notices) { Owner = this }.Show();
                else
                    MessageBox.Show(text, caption);
            });
        }

        #endregion

        #region Регистрация

        public void ViewErrorDlg(string message, string where, string detail = "")
        {
            LogError.Error(where + ": " + message + " " + detail);
            MessageBox.Show(message + Environment.NewLine + detail, where, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Окно регистрации: учетная запись уходит на сервер лицензий; лицензию программа получает
        /// только от сервера
        /// </summary>
        public void OpenRegInfoWindow()
        {
            var info = new RegisterInfo { Owner = this };
            info.ShowDialog();
            if (info.Cancel)
                return;
            if (new AuthInfo { License = License }.Registration(info.fio, info.email, info.call, info.skype, out string error))
                MessageBox.Show("Регистрация выполнена, войдите с почтой и паролем", "Регистрация");
            else
                ViewErrorDlg("Регистрация не выполнена", "MainWindow.OpenRegInfoWindow", error);
        }

        #endregion

        #region Хранилище

        /// <summary>
        /// Мастер загрузки свечей из текстового файла: завершение загружает их в хранилище
        /// </summary>
        private void MnitWizardAddData_OnClick(object sender, RoutedEventArgs e)
        {
            new WizardAddData(StorageItem, new DataSourceItemModel(), false) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Файлы хранилища (*.dump, *.qsh)
        /// </summary>
        private void MnitLoadHistoryToStorage_OnClick(object sender, RoutedEventArgs e)
        {
            new BelbeNor.Models.View.LoadHistoryToStorage(StorageItem, AllTerminal) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Конвертация таймфрейма: по пункту (имя, период и тип таймфрейма) на источник хранилища со свечами
        /// </summary>
        private void MnitStorage_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != sender)
                return;
            MnitConvertTimeFrame.Items.Clear();
            foreach (var source in StorageItem.SourceData.Where(s => s.TimeFrameListTest.Count > 0))
            {
                var timeFrame = source.TimeFrameListTest[source.Index].TestDataTimeFrame;
                var item = new MenuItem { Header = source.Name + " " + timeFrame.Period + " " + timeFrame.Type };
                item.Click += (s, a) => new WinConvertTimeFrame(StorageItem, source, AllTerminal) { Owner = this }.ShowDialog();
                MnitConvertTimeFrame.Items.Add(item);
            }
            MnitConvertTimeFrame.IsEnabled = MnitConvertTimeFrame.Items.Count > 0;
        }

        #endregion

        #region Главное меню

        private void MnitStrategies_OnClick(object sender, RoutedEventArgs e)
        {
            if (!CheckOpenDocumentBool("Стратегии"))
                return;
            var folders = DataRobotsRobotSolution.StratetgyFolderList;
            AddDockPanelModuls(new RobotList(this, folders, true) { stratetgListWithoutModul = folders });
        }

        private void MnitSetting_OnClick(object sender, RoutedEventArgs e)
        {
            new MainSetting(AllTerminal, DataRobotsRobotSolution, StorageItem) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Прокси криптобирж
        /// </summary>
        private void MnitCryptoProxy_OnClick(object sender, RoutedEventArgs e)
        {
            if (CheckOpenDocumentBool("Прокси"))
                AddDockPanelModuls(new WinCryptoCurrencyProxy(this, AllTerminal));
        }

        /// <summary>
        /// Конструктор блоков стратегий
        /// </summary>
        private void MnitConstructor_OnClick(object sender, RoutedEventArgs e)
        {
            if (CheckOpenDocumentBool("Конструктор"))
                AddDockPanelModuls(new ConstructorView(AllTerminal, _pathData, DataRobotsRobotSolution.Logic, Dispatcher) { Caption = "Конструктор" });
        }

        private void MnitNotice_OnClick(object sender, RoutedEventArgs e)
        {
            new NoticeBox(Notices) { Owner = this }.Show();
        }

        private void MnitRegistration_OnClick(object sender, RoutedEventArgs e)
        {
            new WinRegistrationAutorization(this) { Owner = this }.Show();
        }

        private void MnitUpdate_OnClick(object sender, RoutedEventArgs e)
        {
            CheckUpdate(true);
        }

        /// <summary>
        /// Обновления этой версии - в окне обновления; isMenu - сообщить и о том, что их нет
        /// </summary>
        private void CheckUpdate(bool isMenu)
        {
            try
            {
                var updates = UpdateLogic.GetAvalibleUpdate(UpdateLogic.GetUpdate(), false);
                if (updates.Count == 0 && isMenu)
                    MessageBox.Show("Обновлений нет", "Обновление");
                else if (updates.Count > 0)
                    new UpdateWin(updates) { Owner = this }.ShowDialog();
            }
            catch (Exception ex)
            {
                ViewErrorDlg(ex.Message, "MainWindow.CheckUpdate");
            }
        }

        private void MnitAbout_OnClick(object sender, RoutedEventArgs e)
        {
            new About { Owner = this }.ShowDialog();
        }

        #endregion

        #region Сервис

        private string PathStorageInstruments => Path.Combine(_pathData, "StorageInstruments.xml");
        private string PathPortfels => Path.Combine(_pathData, "PortfelsParams.xml");
        private string PathForeignInstruments => Path.Combine(_pathData, "ForeignInstruments.dat");

        /// <summary>
        /// Окно инструментов при закрытии прячется, меню показывает его снова
        /// </summary>
        private SymbolsDetail _symbolsDetail;

        private void MnitAddInstrument_OnClick(object sender, RoutedEventArgs e)
        {
            new BelbeNor.Models.View.AddNewInstrument(StorageItem, AllTerminal) { Owner = this }.ShowDialog();
        }

        private void MnitDelInstruments_OnClick(object sender, RoutedEventArgs e)
        {
            new BelbeNor.Models.View.DelInstrumentsView(StorageItem) { Owner = this }.ShowDialog();
        }

        private void MnitSymbolsDetail_OnClick(object sender, RoutedEventArgs e)
        {
            _symbolsDetail = _symbolsDetail ?? new SymbolsDetail(DataRobotsRobotSolution, StorageItem) { Owner = this };
            _symbolsDetail.Show();
        }

        private void MnitManagePortfel_OnClick(object sender, RoutedEventArgs e)
        {
            if (CheckOpenDocumentBool("Управление портфелями"))
                AddDockPanelModuls(new ManagePortfel(DataRobotsRobotSolution, AllTerminal));
        }

        /// <summary>
        /// Описание стратегии, выбранной в списке стратегий
        /// </summary>
        private void MnitDescription_OnClick(object sender, RoutedEventArgs e)
        {
            if (StratetgyItemChange == null)
            {
                MessageBox.Show("Выберите стратегию в списке стратегий", "Описание стратегии");
                return;
            }
            var caption = "Описание " + StratetgyItemChange.RobotName;
            if (!CheckOpenDocumentBool(caption))
                return;
            // Паспорт читается заново из полей стратегии
            StratetgyItemChange.Stratetgy = null;
            var description = new UcDescription();
            description.LoadStratetgyParam(StratetgyItemChange);
            AddDockPanelModuls(new DocumentPanel { Caption = caption, Content = description });
        }

        #endregion
    }
}
