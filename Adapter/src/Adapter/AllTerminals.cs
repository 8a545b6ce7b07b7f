/*
 * Keeps one connector per terminal type in DataTermGlobal and routes robot orders and table
 * queries to them. A connector is created the first time AddTerminal or GetOrCreateTerminal sees
 * its type, or at startup by LoadTerminals from the saved type list. Register connects each
 * connector's events to this class. Robot commands go through SendTransaction to the connector
 * whose settings hold the robot's account and client code pair, and UpdateRobot then copies order
 * statuses, deals and position back into the robot. A table change in a connector reruns
 * UpdateRobot, on the dispatcher thread, for each robot of that connector. The combined table
 * properties merge every connector's rows and are rebuilt on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Adapter.Config;
using Adapter.ConnectorForTest;
using Adapter.CryptoMarket.CryptoExmo;
using BelbeNor.CommonSettings;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.Table;
using BelbeNor.Terminals;
using DralaTec.Config;
using DralaTec.Model;

namespace Adapter
{
    /// <summary>
    /// Все терминалы программы: создает коннекторы по настройкам терминалов, хранит их и отвечает
    /// окнам и модулям. Заявки робота уходят в коннектор робота, заявки, сделки и позиции
    /// коннектора возвращаются в таблицы робота.
    /// </summary>
    public partial class AllTerminals
    {
        /// <summary>
        /// Signatures of the events in the Events region; AlertSignals carries the notice type
        /// string together with the notice.
        /// </summary>
        public delegate void Message(string message);
        public delegate void MessageCaption(string message, string caption);
        public delegate void AlertSignals(string typeNotice, NoticeModel notice);

        /// <summary>
        /// Роботы, чьи заявки ушли в коннекторы
        /// </summary>
        private readonly List<BaseRobotModel> _robots = new List<BaseRobotModel>();

        /// <summary>
        /// Only stores the settings. MainSettings may stay null, and the auto-connect check tests
        /// for that.
        /// </summary>
        public AllTerminals(MainSettingsModel mainSettings)
        {
            MainSettings = mainSettings;
        }

        public MainSettingsModel MainSettings { get; set; }

        /// <summary>
        /// When this is null, robots are updated directly on the connector thread that raised the
        /// table change.
        /// </summary>
        public Dispatcher MainDispatcher { get; set; }

        /// <summary>
        /// Коннекторы по имени терминала
        /// </summary>
        public Dictionary<string, AbstractTerminal> DataTermGlobal { get; } = new Dictionary<string, AbstractTerminal>();

        /// <summary>
        /// Коннекторы криптобирж
        /// </summary>
        public List<AbstractTerminal> CryptoAdapters { get; } = new List<AbstractTerminal>();

        /// <summary>
        /// A new list is built on every read, so a caller's loop is not affected by connectors
        /// registered later. "First connected terminal" lookups depend on the dictionary's
        /// enumeration order.
        /// </summary>
        public List<AbstractTerminal> Terminals => DataTermGlobal.Values.ToList();

        #region Создание коннекторов

        /// <summary>
        /// Подать настройки терминала коннектору, который они называют (коннектор создается при
        /// первой настройке с его именем)
        /// </summary>
        public AbstractTerminal AddTerminal(ITerminalInfo terminalInfo)
        {
            // The connector is keyed by TypeTerminal, so every settings item of one type shares
            // one connector. Null means the type is unknown, and that has already been reported
            // through OnSomething.
            var terminal = GetOrCreateTerminal(terminalInfo.TypeTerminal);
            if (terminal == null)
                return null;
            // A settings item that is already in the connector's list is not added a second time.
            if (!terminal.ListTerminalInfo.Contains(terminalInfo))
            {
                terminal.ListTerminalInfo.Add(terminalInfo);
                // новая настройка остается в настройках коннектора (их сохраняет SaveSettings)
                if (terminal.GetTerminalSetting()?.Contains(terminalInfo) != true)
                    terminal.AddTerminalSetting(terminalInfo);
            }
            return terminal;
        }

        /// <summary>
        /// Коннектор терминала этого типа (создается, если его еще нет; окно настройки подключения берет у него счета)
        /// </summary>
        public AbstractTerminal GetOrCreateTerminal(string typeTerminal)
        {
            // Creation happens only on a miss, so repeated calls with the same type return the
            // same instance.
            if (!DataTermGlobal.TryGetValue(typeTerminal, out var terminal))
            {
                terminal = CreateTerminal(typeTerminal);
                if (terminal == null)
                {
                    Raise_OnSomething("Неизвестный тип терминала " + typeTerminal);
                    return null;
                }
                // Register also puts the connector into DataTermGlobal, so the next lookup for
                // this type finds it.
                Register(typeTerminal, terminal);
            }
            return terminal;
        }

        private void Register(string typeTerminal, AbstractTerminal terminal)
        {
            // The sender is dropped and only the message text is passed on to OnSomething.
            terminal.OnTerminalMessage += (sender, e) => Raise_OnSomething(e.Message);
            // таблицы коннектора меняются в его потоке (опрос биржи, DDE); таблицы роботов - в потоке окон
            terminal.OnChangeTables += t =>
            {
                // CheckAccess is true when the caller is already on the dispatcher thread, and the
                // update then runs synchronously. Otherwise BeginInvoke queues it, and the
                // connector thread goes on without waiting.
                if (MainDispatcher == null || MainDispatcher.CheckAccess()) UpdateRobots(t);
                else MainDispatcher.BeginInvoke(new Action(() => UpdateRobots(t)));
            };
            // The one-argument ConnectionChanged skips QUIK connectors, because QUIK reports each
            // of its connections separately through the subscription below.
            terminal.OnConnectionChanged += ConnectionChanged;
            if (terminal is Quik.QuikClass quik)
                quik.OnItemConnectionChanged += item => ConnectionChanged(quik, new[] { item }, item.IsConnect);
            // Dictionary.Add throws on an existing key, so callers reach this only for types not
            // yet registered.
            DataTermGlobal.Add(typeTerminal, terminal);
            // Connectors implementing IProxyTest are also listed in CryptoAdapters, alongside
            // DataTermGlobal.
            if (terminal is IProxyTest)
                CryptoAdapters.Add(terminal);
        }

        /// <summary>
        /// Папка настроек коннекторов - папка настроек программы
        /// </summary>
        public string PathSave { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Файл с типами терминалов, чьи коннекторы сохранили настройки
        /// </summary>
        private string PathTerminals => Path.Combine(PathSave, "Terminals.txt");

        /// <summary>
        /// При запуске программы: коннекторы терминалов, сохраненных при прошлом выходе, со своими настройками
        /// </summary>
        public void LoadTerminals()
        {
            // With no saved list, for example on the first run, no connector is preloaded.
            if (!File.Exists(PathTerminals)) return;
            // Where is evaluated lazily, one line at a time. If the file lists a type twice, the
            // second line is skipped once the first has been registered.
            foreach (var typeTerminal in File.ReadAllLines(PathTerminals).Where(t => !DataTermGlobal.ContainsKey(t)))
            {
                var terminal = CreateTerminal(typeTerminal);
                if (terminal == null) continue;
                // Settings must be loaded before GetTerminalSetting can return them.
                terminal.LoadSettings();
                var settings = terminal.GetTerminalSetting();
                // A connector with no saved settings is dropped without being registered. Its type
                // then disappears from the file at the next SaveTerminals.
                if (settings == null || settings.Count == 0) continue;
                Register(typeTerminal, terminal);
                // The connector is registered first, then given the saved settings that are not
                // already in its list.
                terminal.ListTerminalInfo.AddRange(settings.Where(s => !terminal.ListTerminalInfo.Contains(s)));
            }
        }

        /// <summary>
        /// При выходе из программы: каждый коннектор сохраняет свои настройки
        /// </summary>
        public void SaveTerminals()
        {
            // Each connector writes its own settings before the list of types is written.
            foreach (var terminal in Terminals)
                terminal.SaveSettings();
            // One registered type key per line, which LoadTerminals reads back at the next start.
            File.WriteAllLines(PathTerminals, DataTermGlobal.Keys);
        }

        /// <summary>
        /// Maps a terminal type name to a new connector instance and returns null for any name not
        /// listed.
        /// </summary>
        private AbstractTerminal CreateTerminal(string typeTerminal)
        {
            switch (typeTerminal)
            {
                case AbstractTerminal.NameServerTest:
                    return new TestConnectorClass();
                case Quik.QuikClass.NameQuik:
                    // QUIK connections are kept in their own file inside the settings folder.
                    return new Quik.QuikClass { PathSaveSettings = Path.Combine(PathSave, "QuikItems.xml") };
                case "TRANSAQ":
                    // Any trailing separator is trimmed and exactly one is appended, so "Settings"
                    // and "Settings\" both become "Settings\".
                    return new TransaqConnector.TransaqConnectorClass(AppDomain.CurrentDomain.BaseDirectory)
                        { PathSaveSettings = PathSave.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar };
                case "TELRADEX":
                    return new TransaqConnector.TelradexClass(AppDomain.CurrentDomain.BaseDirectory);
                case "EXANTE":
                    return new Exante.ExanteClass(AppDomain.CurrentDomain.BaseDirectory);
                case "Exmo":
                    // Every exchange connector goes through Exchange, which gives it a
                    // per-exchange settings file.
                    return Exchange(new ExmoClass(), typeTerminal);
                case "Binance":
                    return Exchange(new CryptoMarket.CryptoBinance.BinanceClass(), typeTerminal);
                case "Bitmex":
                    return Exchange(new CryptoMarket.CryptoBitmex.BitmexClass(), typeTerminal);
                case "Luno":
                    return Exchange(new CryptoMarket.CryptoLuno.LunoClass(), typeTerminal);
                case "Yobit":
                    return Exchange(new CryptoMarket.CryptoYobit.YobitClass(), typeTerminal);
                case "Kucoin":
                    return Exchange(new CryptoMarket.CryptoYobit.KucoinClass(), typeTerminal);
                case "Bitfinex":
                    return Exchange(new CryptoMarket.CryptoYobit.BitfinexClass(), typeTerminal);
                case Plaza2.Plaza2.NamePlaza2:
                    return new Plaza2.Plaza2(PathSave);
                case FixFastMmvb.FixFastMmvb.NameFixFast:
                    return new FixFastMmvb.FixFastMmvb(AppDomain.CurrentDomain.BaseDirectory);
                // коннекторы терминалов добавляют сюда свой case
            }
            return null;
        }

        /// <summary>
        /// Криптобиржи, коннекторы которых создает CreateTerminal (подключение к бирже добавляют в списке терминалов)
        /// </summary>
        public static readonly string[] Exchanges = { "Exmo", "Binance", "Bitmex", "Luno", "Yobit", "Kucoin", "Bitfinex" };

        /// <summary>
        /// Коннектор криптобиржи хранит свои подключения в папке настроек программы
        /// </summary>
        private AbstractTerminal Exchange(AbstractTerminal terminal, string typeTerminal)
        {
            // The file name is the type name plus "Items.xml"; for "Binance" this gives
            // BinanceItems.xml in PathSave.
            terminal.PathExchangeSettings = Path.Combine(PathSave, typeTerminal + "Items.xml");
            return terminal;
        }

        #endregion

        #region Поиск терминала

        public AbstractTerminal GetTerminal(BaseRobotModel brm)
        {
            // No name is passed, so the robot's terminal is found only by its account and client
            // code pair.
            return GetTerminal(null, brm.Account, brm.ClientCode);
        }

        /// <summary>
        /// Терминал по имени, а без имени - терминал, в настройках которого есть пара счет/код клиента
        /// </summary>
        public AbstractTerminal GetTerminal(string nameTerminal, string account, string clientCode)
        {
            // With a name, only the type key is looked up. An unknown name returns null and does
            // not fall back to the account search.
            if (nameTerminal != null)
                return DataTermGlobal.TryGetValue(nameTerminal, out var byName) ? byName : null;
            // Both the account and the client code must match the same pair. The first matching
            // terminal in enumeration order wins.
            return Terminals.FirstOrDefault(t => t.ListTerminalInfo.Any(info =>
                info.AccountsPairs.Any(p => p.Account == account && p.ClientCode == clientCode)));
        }

        #endregion

        #region Заявки роботов

        /// <summary>
        /// Команда скрипта робота (сигнатура BaseEventScript.SomethingHappened): уходит в коннектор робота
        /// </summary>
        public void SendTransaction(InnerClassForTranslateParam inn, BaseRobotModel brm)
        {
            // An alert command never reaches a connector; it only raises a notice stamped with
            // TimeServer.
            if (inn.NameSignalOrCommand == Cfg.EnumTypeCommand.SendALert.ToString())
            {
                Raise_AlertSignals(ConfigTermins.NoticeSignalFromScript, new NoticeModel
                {
                    Time = TimeServer, Comment = inn.Comment, Account = brm.Account, Symbol = inn.Symbol,
                    NameRobot = brm.Name, NameStrategy = brm.NameScript,
                    Operation = inn.Operation, Price = inn.OrderPrice.ToString(System.Globalization.CultureInfo.InvariantCulture)
                });
                return;
            }
            // The robot's terminal is looked up before anything is sent, so a robot whose account
            // is not configured only produces a message.
            var terminal = GetTerminal(brm);
            if (terminal == null)
            {
                Raise_OnSomething("Нет терминала для счета " + brm.Account + " " + brm.ClientCode);
                return;
            }
            terminal.SendTransaction(brm, inn);
            // After sending, the robot is put on the list and refreshed at once, so its tables
            // reflect the new order before the next table-change event arrives.
            UpdateRobot(brm);
        }

        /// <summary>
        /// Заявки, сделки и позиция коннектора в таблицы робота (поток коннектора и поток заявки
        /// обновляют робота по очереди, последним - по последним таблицам); дальше робот обновляется
        /// с каждым изменением таблиц своего терминала
        /// </summary>
        public void UpdateRobot(BaseRobotModel brm)
        {
            // список роботов пополняет поток заявки и читает поток коннектора
            lock (_robots)
                if (!_robots.Contains(brm))
                    _robots.Add(brm);
            // A robot whose terminal cannot be found stays on the list but is not updated.
            var terminal = GetTerminal(brm);
            if (terminal == null) return;
            // The lock on the robot makes the three steps one unit. An update from the order
            // thread and one from the connector thread cannot interleave, and the later one sees
            // the later tables.
            lock (brm)
            {
                terminal.GetStatusAndBalanceOrder(brm);
                terminal.SetDealTradeList(brm);
                terminal.GetPositionFromTradeList(brm);
            }
        }

        /// <summary>
        /// Runs for each table change of one connector.
        /// </summary>
        private void UpdateRobots(AbstractTerminal terminal)
        {
            List<BaseRobotModel> robots;
            // The matching robots are copied under the lock, and the updates run after it is
            // released, so the list lock is not held during connector calls.
            lock (_robots)
                robots = _robots.Where(r => GetTerminal(r) == terminal).ToList();
            foreach (var brm in robots)
                UpdateRobot(brm);
        }

        #endregion

        #region Таблицы всех терминалов

        // коннектор без таблицы отдает null
        private static IEnumerable<T> Rows<T>(IEnumerable<T> table)
        {
            // A connector that returns null for a table adds no rows, so the merged lists never
            // fail on it.
            return table ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Заново запрашивает у коннекторов базу инструментов: full - у всех терминалов, иначе
        /// только у подключённых
        /// </summary>
        public void UpdateTableValueSymbols(bool full = false)
        {
            // With full set to false, disconnected connectors are skipped.
            foreach (var terminal in Terminals.Where(t => full || t.IsConnect))
                terminal.GetSymbolsSupplyData();
        }

        public ISecurity GetSecurity(string seccode, string classCode)
        {
            // Returns the first non-null result, so if several connectors know a security, the
            // earliest connector's entry is used.
            return Terminals.Select(t => t.GetSecurity(seccode, classCode)).FirstOrDefault(s => s != null);
        }

        /// <summary>
        /// Every connector's table is queried again on each read, and each of the lookups below
        /// triggers a full rebuild.
        /// </summary>
        public List<ISecurity> CurrentList => Terminals.SelectMany(t => Rows(t.GetTableCurrentParam())).ToList();

        /// <summary>
        /// Коды инструментов всех терминалов: код класса и код бумаги подряд
        /// </summary>
        public List<string> ArrayCodeInstruments => CurrentList.Select(s => s.ClassCode + s.Seccode).Distinct().ToList();

        /// <summary>
        /// ShareCode is the class code followed by the security code, so "X1" and "Y2" give "X1Y2".
        /// </summary>
        public List<BelbeNor.Adapter.Security> AllSecurities => CurrentList.Select(s => new BelbeNor.Adapter.Security
        {
            ClassCode = s.ClassCode, SecureCode = s.Seccode, ShareCode = s.ClassCode + s.Seccode
        }).ToList();

        public List<ISecurity> GetTableCurrentParam()
        {
            return CurrentList;
        }

        public List<string> GetSeccodeList()
        {
            return CurrentList.Select(s => s.Seccode).Distinct().ToList();
        }

        public List<string> GetSeccodeList(string classCode)
        {
            return CurrentList.Where(s => s.ClassCode == classCode).Select(s => s.Seccode).Distinct().ToList();
        }

        public List<string> GetClasscodeList()
        {
            return CurrentList.Select(s => s.ClassCode).Distinct().ToList();
        }

        public List<AccountsPair> GetPairClienCodesAccount()
        {
            return Terminals.SelectMany(t => t.ListTerminalInfo).SelectMany(info => info.AccountsPairs).ToList();
        }

        public IList<string> GetClienCodes()
        {
            return GetPairClienCodesAccount().Select(p => p.ClientCode).Distinct().ToList();
        }

        /// <summary>
        /// Returns an empty string when no configured pair has this client code. Otherwise the
        /// account of the first match is returned.
        /// </summary>
        public string GetAccount(string clientCode)
        {
            var pair = GetPairClienCodesAccount().FirstOrDefault(p => p.ClientCode == clientCode);
            return pair == null ? "" : pair.Account;
        }

        public List<IOrders> Orders => Terminals.SelectMany(t => Rows(t.GetTableOrders())).ToList();

        /// <summary>
        /// A new collection is built on each read, so later order changes do not appear in it.
        /// </summary>
        public ObservableCollection<IOrders> OrdersList => new ObservableCollection<IOrders>(Orders);

        public List<IStop> StopOrders => Terminals.SelectMany(t => Rows(t.GetTableStopOrders())).ToList();

        public List<IPositionShares> PositionSharesList => Terminals.SelectMany(t => Rows(t.GetTablePositionShares())).ToList();

        public List<IPositionFutures> GetTablePositionFutures()
        {
            return Terminals.SelectMany(t => Rows(t.GetTablePositionFutures())).ToList();
        }

        /// <summary>
        /// Время сервера первого подключенного терминала
        /// </summary>
        public DateTime TimeServer
        {
            get
            {
                var terminal = Terminals.FirstOrDefault(t => t.IsConnect);
                // When no connector is connected, the local clock (DateTime.Now) is used instead
                // of a server time.
                return terminal == null ? DateTime.Now : terminal.GetServerTime();
            }
        }

        /// <summary>
        /// True as soon as any one connector reports a connection.
        /// </summary>
        public bool IsPushConnect => Terminals.Any(t => t.IsConnect);

        #endregion

        #region События

        public event Message OnSomething;
        public event Message OnAddWriteToLog;
        public event MessageCaption OnAddMessage;
        public event AlertSignals OnAlertSignals;

        /// <summary>
        /// Raising is a no-op when nothing is subscribed.
        /// </summary>
        public void Raise_OnSomething(string message)
        {
            OnSomething?.Invoke(message);
        }

        public void Raise_AddWriteToLog(string message)
        {
            OnAddWriteToLog?.Invoke(message);
        }

        public void Raise_AddMessage(string message, string caption)
        {
            OnAddMessage?.Invoke(message, caption);
        }

        public void Raise_AlertSignals(string typeNotice, NoticeModel notice)
        {
            OnAlertSignals?.Invoke(typeNotice, notice);
        }

        #endregion
    }
}
