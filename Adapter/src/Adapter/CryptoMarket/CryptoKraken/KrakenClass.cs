using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Adapter.Config;
using Adapter.Controller.Language;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Models.CMarket;
using BelbeNor.Models.CMarket.Kraken;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using BelbeNor.Util;

namespace Adapter.CryptoMarket.CryptoKraken
{
    /// <summary>
    /// крипта через Kraken
    /// </summary>
    public class KrakenClass : AbstractTerminal, IProxyTest
    {
        /// <summary>
        /// Лимит запросов, сбрасываем кеши
        /// </summary>
        private DataKraken _data = new DataKraken();

        /// <summary>
        /// The default value is the clock time at creation, to the millisecond, so two instances
        /// made at different moments get different names.
        /// </summary>
        public string NameExchange = DateTime.Now.ToString("HH:mm:ss:fff");

        private BackgroundWorker woker = new BackgroundWorker();
        private BackgroundWorker wokerPrivate = new BackgroundWorker();
        private DispatcherTimer _dsTimer; // запрос данных
        private DispatcherTimer _dsTimerPrivate; // запрос баланса
        private bool _isConnectorPrivate = false; // признак возможности получения баланса
        private DateTime _lastDateUpdate = DateTime.Now;
        private int _lastCount;
        private int _historyDeep = 5;
        private int _tickDeep = 5;
        private int _glassDeep = 5;
        private bool _useProxy; // нужно ли использовать прокси

        private bool _firstInit;
        // время последнего запроса. по нему будет определяться доступность коннектора
        private DateTime _lastTestReqest;
        // признак обновления
        private bool update = false;
        // была пополнение
        private bool IsUpdateReferalBalance = false;
        // True, если есть активные ордера
        private bool _existActiveOrders = false;
        // были новые активные ордера
        private bool _newActiveOrder = false;
        // время последнего запроса для ордеров.
        private DateTime _lastTestReqestOrder;
        // тай айди последней сделки
        private string _lastTaxIdDeal;
        /// <summary>
        /// послать сообщение после ошибки
        /// </summary>
        public bool SendMes;
        public string Error;

        /// <summary>
        /// Создано для обновления котировок не чаще раза в Х мсек, чтоб не заддосить биржу запросами
        /// </summary>
        private DateTime _lastTimeUpdateSecurity = DateTime.Now;

        public double _difTime;

        private CryptoProxyExhange _proxyInfoExchange;

        #region Constructor

        /// <summary>
        /// регистрация вызова методов у клиента
        /// </summary>
        public KrakenClass()
        {
            _name = "Kraken";
            // The connector always works in live mode, never in replay.
            _terminalIsReplay = false; // режим заказа всегда текущий.
            ConnectorType = ConnectorTypeEnum.PublicAndPrivate;

        }
        #endregion

        /// <summary>
        /// установка параметров для пользовательского коннектора
        /// </summary>
        /// <param name="path"></param>
        public override void ExecuteUserConnector(string path)
        {
            // для обычного коннектора
            EditSetting.Initialize(new List<SettingUserCon>
            {
                new SettingUserCon
                {
                    TypeControl = TypeControl.Label,
                    NameLabel = IntLanguage.GetString("LOCExchange") + "Kraken",
                },
                new SettingUserCon
                {
                    NameVariable = "Count",
                    TypeControl = TypeControl.Int,
                    NameLabel = "Count",
                    LabelProperty = AppearanceNames.CountCandle,
                    DescriptionLabel = DescriptionNames.LabelForCountSetting,
                    Value = _lastCount
                },
                new SettingUserCon
                {
                    NameVariable = "PairProfit",
                    TypeControl = TypeControl.Str,
                    NameLabel = AppearanceNames.PairTrade,
                    IsTrue = ConnectorCryptLanguage.Name("LOCPairProfit", "KrakenClass"),
                    Value = _pairTrade
                },
                new SettingUserCon
                {
                    TypeControl = TypeControl.Label,
                    NameLabel = ConnectorCryptLanguage.Name("LOCTableCandleInfo", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCTableCandleInfo", "KrakenClass"),
                    IsTrue = ConnectorCryptLanguage.Name("LOCTableCandleInfo", "KrakenClass")
                },
                new SettingUserCon
                {
                    NameVariable = "HistoryDeep",
                    TypeControl = TypeControl.Str,
                    NameLabel = ConnectorCryptLanguage.Name("LOCHistoryDeep", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCHistoryDeep", "KrakenClass"),
                    Value = _historyDeep
                },
                new SettingUserCon
                {
                    NameVariable = "TickDeep",
                    TypeControl = TypeControl.Str,
                    NameLabel = ConnectorCryptLanguage.Name("LOCTickDeep", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCTickDeep", "KrakenClass"),
                    Value = _tickDeep
                },
                new SettingUserCon
                {
                    TypeControl = TypeControl.Label,
                    NameLabel = ConnectorCryptLanguage.Name("LOCTableTicksInfo", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCTableTicksInfo", "KrakenClass")
                },
                new SettingUserCon
                {
                    NameVariable = "GlassDeep",
                    TypeControl = TypeControl.Str,
                    NameLabel = ConnectorCryptLanguage.Name("LOCGlassDeep", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCGlassDeep", "KrakenClass"),
                    Value = _glassDeep
                },
                new SettingUserCon
                {
                    TypeControl = TypeControl.Label,
                    NameLabel = ConnectorCryptLanguage.Name("LOCTableMarketDepthInfo", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCTableMarketDepthInfo", "KrakenClass"),
                },

                #region Proxy

                new SettingUserCon
                {
                    TypeControl = TypeControl.CheckBox,
                    NameLabel = ConnectorCryptLanguage.Name("LOCAcceptDealsForFree", "KrakenClass"),
                    NameVariable = "UseProxy",
                    Controler = StrategProperties.UseProxy,
                    IsTrue = ConnectorCryptLanguage.Name("LOCAcceptDealsForFree", "KrakenClass"),
                    Value = _useProxy,
                },
                new SettingUserCon
                {
                    TypeControl = TypeControl.Str2,
                    NameLabel = ConnectorCryptLanguage.Name("LOCProxySettings", "KrakenClass"),
                    IsTrue = ConnectorCryptLanguage.Name("LOCProxySettings", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCProxySettings", "KrakenClass"),
                    Value = new ProxyForm(ProxyInfoExchange),
                    Controler = StrategProperties.UseProxy,
                },
                new SettingUserCon
                {
                    TypeControl = TypeControl.Button,
                    ButtonAction = () => Task.Run(() =>
                    {
                        // The instance is copied to a local because a ref argument cannot be this;
                        // the test runs on a pool thread, so it does not block the dialog.
                        KrakenClass client = this;
                        return ServiceCrypt.TestNewProxySettings(ref client);
                    }),
                    NameLabel = ConnectorCryptLanguage.Name("LOCTestNewProxySettings", "KrakenClass"),
                    IsTrue = ConnectorCryptLanguage.Name("LOCTestNewProxySettings", "KrakenClass"),
                    Description = ConnectorCryptLanguage.Descript("LOCTestNewProxySettings", "KrakenClass"),
                    Controler = StrategProperties.UseProxy,
                },

                #endregion
            });

            var form = DialogSetting.NewDialog(this, "", FormButtons.Empty);

            form.GetProxyInfoFromKrakenClass = true;
            var result = form.ShowDialog();

            // ShowDialog returns a nullable bool, and the settings are read back only when it is
            // true.
            if (result != null && (bool)result)
            {

                var list = GetValueSetting();

                if (list.Any() && list.Exists(x => x.NameVariable == "Count"))
                {

                    // The inner null check can never fail after Exists, so the defaults in the
                    // else branches are never used; each value is cast directly, so a stored value
                    // of another type throws.
                    if (list.FirstOrDefault(x => x.NameVariable == "Count") != null)
                        _lastCount = (int)list.FirstOrDefault(x => x.NameVariable == "Count").Value;
                    else
                        _lastCount = 100;
                }
                if (list.Any() && list.Exists(x => x.NameVariable == "PairProfit"))
                {

                    if (list.FirstOrDefault(x => x.NameVariable == "PairProfit") != null)
                        _pairTrade = (string)list.FirstOrDefault(x => x.NameVariable == "PairProfit").Value;
                    else
                        _pairTrade = "USDT";
                }
                if (list.Any() && list.Exists(x => x.NameVariable == "HistoryDeep"))
                {
                    if (list.FirstOrDefault(x => x.NameVariable == "HistoryDeep") != null)
                        _historyDeep = (int)list.FirstOrDefault(x => x.NameVariable == "HistoryDeep").Value;
                    else
                        _historyDeep = 5;
                }
                if (list.Any() && list.Exists(x => x.NameVariable == "TickDeep"))
                {
                    if (list.FirstOrDefault(x => x.NameVariable == "TickDeep") != null)
                        _tickDeep = (int)list.FirstOrDefault(x => x.NameVariable == "TickDeep").Value;
                    else
                        _tickDeep = 5;
                }
                if (list.Any() && list.Exists(x => x.NameVariable == "GlassDeep"))
                {
                    if (list.FirstOrDefault(x => x.NameVariable == "GlassDeep") != null)
                        _glassDeep = (int)list.FirstOrDefault(x => x.NameVariable == "GlassDeep").Value;
                    else
                        _glassDeep = 5;
                }
                // A missing UseProxy entry leaves the old value in place; the proxy log and
                // SaveSettings still run whenever the dialog was confirmed.
                if (list.Any() && list.Exists(x => x.NameVariable == "UseProxy"))
                {
                    if (list.FirstOrDefault(x => x.NameVariable == "UseProxy") != null)
                        _useProxy = (bool)list.FirstOrDefault(x => x.NameVariable == "UseProxy").Value;
                    else
                        SendNewLogAbot("UseProxy is null");
                }

                Log.AddProxyLog(ProxyInfoExchange, this);
                SaveSettings();
            }


        }

        /// <summary>
        /// настройка биржи для текущей сессии
        /// </summary>
        private void SetTicker()
        {
        }

        /// <summary>
        /// создано для проверки подлючения
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Таймер срабатывает для получения котировки. срабатывает постоянно
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void _dsTimer_Tick(object sender, EventArgs args)
        {
            if (woker.IsBusy == false)
            {
                woker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Таймер срабатывает для получения котировки. срабатывает постоянно
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void _dsTimerPrivate_Tick(object sender, EventArgs args)
        {

            if (wokerPrivate.IsBusy == false)
            {
                wokerPrivate.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Запрос котировок
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Work(object sender, DoWorkEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Запрос котировок
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkPrivate(object sender, DoWorkEventArgs e)
        {
            try
            {
                // раз минуту проверяем обновления на бирже
                WorkPrivate();
            }
            catch (Exception ex)
            {
                // After any error the worker thread waits five seconds before it logs and
                // finishes, so the next private poll is delayed by at least that much.
                Thread.Sleep(TimeSpan.FromSeconds(5));
                SendNewLogAbot("KrakenClass.WorkPrivate(): " + ex.Message, Log.LogCategory.Connectors.ToString(), true);

            }

        }

        /// <summary>
        /// Проверяет пополнение биржи. Если было, идёт пополнение счетов
        /// </summary>
        private void CheckReferalBalance()
        {
            return;
        }

        /// <summary>
        /// обновляет баланс посде исполнения ордера
        /// </summary>
        /// <param name="order"></param>
        private void AddOrderBalance(IOrders order)
        {
            // раз state = active, то с таким статусом ордера записываются в таблицу (клиентскую перед этим)
            if (order.State == State.Active)
            {
                // Balance is updated only when GetOrderBalans reports true for both of its parts;
                // in every case _newActiveOrder is cleared on the way out.
                var tempGetBalance = GetOrderBalans(order);

                if (!tempGetBalance.Item1 || !tempGetBalance.Item2)
                {
                    _newActiveOrder = false;
                    return;
                }

                double firstCurrency = 0;
                double secondCurrency = 0;

                firstCurrency = _kraken.GetExecureBalance(FindSecurity(order.SecurityCode), TradeMode.Sell, order.OrderAction);
                secondCurrency = _kraken.GetExecureBalance(FindSecurity(order.SecurityCode), TradeMode.Buy, order.OrderAction);

                // находим ордер, который текущий полюбому у них в списке закрыт
                ITimeFrameAndPointOfReceipt securityList = null;
                // With no cached orders, the first time frame for the instrument is used;
                // otherwise the newest closed or executing cached order with the same side is
                // preferred.
                if (!_data.MyOrders.Any())
                {
                    securityList =
                        _kraken.FindTimeFrame.FirstOrDefault(x =>
                            x.SecurityCode == order.SecurityCode);
                }
                else
                {
                    securityList = _data.MyOrders.
                    Where(x => x.Value.InstrumentCode == order.SecurityCode && x.Value.Стороны == GetSide(order.OrderAction)
                    && (x.Value.State == State.Close || x.Value.State == State.Executing))
                    .OrderByDescending(x => x.Value.Time)
                    .FirstOrDefault().Value;
                    if(securityList == null)
                    {
                        securityList =
                        _kraken.FindTimeFrame.FirstOrDefault(x =>
                        x.SecurityCode == order.SecurityCode && (x.State == State.Close || x.State == State.Executing));
                    }
                }


                if (securityList != null)
                {
                    // The buy-side figure goes to the found entry and the sell-side figure to its
                    // PointOfReceipt; an error on the second write is only logged.
                    securityList.CountPoint = secondCurrency;

                    try
                    {
                        if (securityList.PointOfReceipt != null)
                        {
                            securityList.PointOfReceipt.CountPoint = firstCurrency;
                        }
                    }
                    catch (Exception ex)
                    {
                        SendNewLogAbot("KrakenClass.AddOrderBalance" + ex.Message, Log.LogCategory.Connectors.ToString(), true);
                    }
                }
            }
            _newActiveOrder = false;
        }

        /// <summary>
        /// Метод, проверяющий обновления (баланс, сделки, ордера)
        /// </summary>
        private bool CheckUpdate()
        {
            UpdateOrders(false); // создать и добавить ордер, если он добавился на бирже
            UpdateBalance(false); // обновить баланс
            ExecuteBuyAndSellOrders(false);
            return true;
        }

        private void WorkPrivate()
        {
        }

        #region Public methods

        /// <summary>
        /// Вывод средств
        /// </summary>
        /// <param name="withdrawModel"></param>
        /// <returns></returns>
        public bool Withdraw(CryptoWithdrawModel withdrawModel)
        {
            return true;
        }

        /// <summary>
        /// По id транзакции найти адрес транзакции kraken
        /// </summary>
        /// <param name="withdrawModel"></param>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
        }
        #endregion

        #region Support methods

        /// <summary>
        /// изменяет формат валюты ETH/USD => ETHUSD
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        private string ChangeChar(string symbol)
        {
            // проверка на длину строки и неопределённые символы
            if (symbol.Substring(symbol.Length - 2) == "XL" && symbol.Length > 5 && (symbol.Substring(0, symbol.Length - 3).EndsWith("X") || symbol.Substring(0, symbol.Length - 3).EndsWith("D"))) // костыль для zeusXL
            {
                // Every X is removed and every D becomes ZUSD, and a doubled ZZUSD is folded back
                // to ZUSD; this also hits an X or D inside the base currency name.
                symbol = symbol.Substring(0, symbol.Length - 3).Replace("X", "").Replace("D", "ZUSD").Replace("ZZUSD", "ZUSD");
            }
            else symbol = symbol.Replace("X", "").Replace("D", "ZUSD").Replace("ZZUSD", "ZUSD");

            // проверка на длину строки и неопределённые символы
            if (symbol.Length >= 8)
            {
                if (symbol.EndsWith("M"))
                    return symbol = symbol.Substring(symbol.Length - 8);
                else return symbol.Substring(symbol.Length - 7);
            }
            else return symbol;
        }

        /// <summary>
        /// Обработка ошибки при подключении
        /// </summary>
        /// <param name="ex"></param>
        private void ConnectError(Exception ex)
        {
            // A failed name lookup gets its own message with the restart hint; every other error
            // logs its message together with the stack trace, and both paths mark the server as
            // disconnected.
            if (ex.Message.Contains("The remote name could not be resolved"))
            {
                _server.IsConnected = false;
                SendNewLogAbot(LangPack.LocaleInfo.GetString("LOCConnectError") + ": The remote name could not be resolved. " + LangPack.LocaleInfo.GetString("LOCRestart"), Log.LogCategory.General.ToString(), SendMes);
            }
            else
            {
                _server.IsConnected = false;
                SendNewLogAbot(LangPack.LocaleInfo.GetString("LOCConnectError") + ": " + ex.Message, ex.StackTrace, SendMes);
            }
        }

        /// <summary>
        /// отключение от Kraken
        /// </summary>
        public override void Disconnect()
        {
            _server.IsConnected = false;
            if (update)
            {
                // The event is checked for subscribers first; each security's handler is removed
                // one by one, and removing one that was never added has no effect.
                if (_kraken.SecuritiesChanged != null)
                {
                    foreach (var item in _kraken.Securities)
                    {
                        _kraken.SecuritiesChanged -= item.AlertDataSecurities;
                    }
                }
                if (_kraken.TicksChanged != null)
                {
                    foreach (var item in _kraken.FindTimeFrame)
                    {
                        if (item.PointOfReceipt != null)
                        {
                            _kraken.TicksChanged -= item.PointOfReceipt.ReceivingTradesData;
                        }
                    }
                }

                woker.DoWork -= Work;
                // The handlers are detached before the timers stop, so a late tick can start a
                // worker with no work attached instead of starting a second poll.
                wokerPrivate.DoWork -= WorkPrivate;
                _dsTimer.Stop();
                _dsTimerPrivate.Stop();

                SendNewLogAbot("DisableUpdateDataSecurities", Log.LogCategory.General.ToString(), SendMes);
                ClearSecurity();
                _kraken.ClearAllListData();
                // The extra unsubscription and disposal run only when both workers are still busy,
                // and Securities[0] and [1] are read only when at least two securities remain.
                if (woker.IsBusy && wokerPrivate.IsBusy)
                {
                    if (_kraken.Securities.Count() > 1)
                    {
                        _kraken.SecuritiesChanged -= _kraken.Securities[0].AlertDataSecurities;
                        _kraken.SecuritiesChanged -= _kraken.Securities[1].AlertDataSecurities;
                    }
                    woker.Dispose();
                    wokerPrivate.Dispose();
                }
                no_update = true;
                update = false;
                // The cache is replaced so a later connect starts with no orders, deals or
                // securities left from this session.
                _data = new DataKraken();
            }
        }

        #endregion

        #region Implementing AbstractTerminal

        ///<summary>
        /// Подключение к серверу терминала
        ///</summary>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            _brm = brm;

            SendNewLogAbot("UseProxy: " + _useProxy, Log.LogCategory.Connectors.ToString(), SendMes);
            SendNewLogAbot("ProxyAddress: " + ((ProxyInfoExchange.UseProxyForThisExchange) ? ProxyInfoExchange.Address : string.Empty), Log.LogCategory.Connectors.ToString(), SendMes);
            try
            {
                // _kraken is replaced on every connect; the only callback handed in is
                // SaveOrUpDateTables, together with the current proxy settings.
                _kraken = new KrakenState("", "", 1000000, 1000000, 1, 1, 1, 1, new object[]
                {
                    new Action(SaveOrUpDateTables)
                }, ProxyInfoExchange);
                FindTimeFrames();
                HistoryMaker();
                TickMaker();
                // This subscribes to the first time frame of brm's own connector, so
                // FindTimeFrames must have filled FindTimeFrame before this call; if it is empty,
                // the error is only logged.
                SubScribeTickAndQuote(_brm); // подписываем методы на _kraken.TicksChanged
                _data = new DataKraken();

                _kraken._тип_книги_котировок = "Quote books Static";
                // _pairTrade is a comma-separated list; with "BTCUSD,ETHUSD" two symbols are
                // added, and with one symbol it is also stored on _kraken as the single working
                // symbol.
                _symbolArray = _pairTrade.Split(',');

                if (_symbolArray.Length == 1)
                {
                    _kraken._количество_инструментов_димвольных_кодов = _symbolArray[0];
                    SendNewLogAbot("Symbol for work:: " + _symbolArray[0], Log.LogCategory.General.ToString(), SendMes);
                }

                for (int i = 0; i < _symbolArray.Length; i++)
                {
                    // A new MarketGlass is assigned before each AllSecurity call, so every symbol
                    // starts with its own quote book object.
                    _kraken._функция_заполнения_котировок_баланса = new MarketGlass();
                    _kraken.AllSecurity(_symbolArray[i]);
                    _data.AddSecurity.Add(_symbolArray[i]);
                    SendNewLogAbot("Add symbol: " + _symbolArray[i] + " to connector ", Log.LogCategory.General.ToString(), SendMes);
                }

                SetTicker();
                SendNewLogAbot(LangPack.LocaleInfo.GetString("LOCConnectOk"), Log.LogCategory.General.ToString(), SendMes);
                var _dateCreate = BelbeNor.Security.TableClassXmlLinq.GetDatetime(DateTime.Now);

                // The Completed handlers restart the timers, so after each run the timer is
                // started again; they are attached before _dsTimer and _dsTimerPrivate are
                // created, and those fields are read only when the handlers run.
                woker.RunWorkerCompleted += delegate
                {
                    _dsTimer.Start();
                };

                wokerPrivate.RunWorkerCompleted += delegate
                {
                    _dsTimerPrivate.Start();
                };

                // The public poll runs every second and the private poll every ten seconds, so
                // balance and order requests are ten times rarer than quote requests.
                _dsTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(1)
                };
                _dsTimerPrivate = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(10)
                };

                woker.WorkerSupportsCancellation = true;
                wokerPrivate.WorkerSupportsCancellation = true;
                woker.DoWork += Work;
                wokerPrivate.DoWork += WorkPrivate;
                _dsTimer.Tick += _dsTimer_Tick;
                _dsTimerPrivate.Tick += _dsTimerPrivate_Tick;
                // Both workers are started once here; after that they run again only through the
                // timer ticks, and a tick starts a worker only when it is not busy.
                woker.RunWorkerAsync();
                wokerPrivate.RunWorkerAsync();
                _existActiveOrders = false;

                // Disconnect does its cleanup only when update is true, so this flag must be set
                // only after the timers and workers exist.
                update = true;
                _existsConnection = true;
                _kraken.WaitingMessageHaveTobeSend.Clear();
                _brm.TradeConnectionIsSet = true;
            }
            catch (Exception)
            {
                if (_kraken != null)
                    _kraken.IsConnected = false;
                // The exception is thrown again after IsConnected is cleared, so the caller sees
                // the failure and the return below is never reached on this path.
                throw;
            }
            // Returns true only when _kraken was created and reports itself connected; nothing
            // else in this method sets IsConnected to true.
            return _kraken != null && _kraken.IsConnected;
        }

        /// <summary>
        /// Обновление тэйблов, добавление бумаг
        /// </summary>
        /// <param name="securityTable"></param>
        /// <param name="secItem"></param>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return true;
        }

        /// <summary>
        /// Добавление бумаги, если не может, забивает в файл информацию и читает её. Сейчас перезаписи бумаг нет, только каждый раз новое добавление
        /// </summary>
        /// <param name="secItem"></param>
        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            // A security is rejected when one with the same Code and ClassCode already exists;
            // otherwise its Code must hold an underscore, as in "CLASS_CODE", or indexing [1]
            // throws.
            if (Securities.ToList().Exists(x => x.Code == secItem.Code && x.ClassCode == secItem.ClassCode))
            {
                return false;
            }
            else
            {
                // ClassCode is taken from the part before the first underscore and Code from the
                // part after it, so "A_B_C" becomes class "A" and code "B".
                secItem.ClassCode = secItem.Code.Split('_')[0];
                secItem.Code = secItem.Code.Split('_')[1];
                secItem.LOTSIZE = 1;
                secItem.SystemName = "CRYPTO";
                secItem.Currency = "USD";
            }


            AddSecurity(Securities, secItem);
            // Dell0Volume runs on the whole list before it is saved, so the filtered list is what
            // gets written by SaveSecurities2.
            Securities = Dell0Volume(Securities);
            SaveSecurities2(Securities);


            return true;
        }

        /// <summary>
        /// Обновление данных по позиции. Методы пустые
        /// </summary>
        /// <param name="positionSharesTable"></param>
        /// <param name="posItem"></param>
        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        { return true; }

        /// <summary>
        /// Обновление данных по позиции. Методы пустые
        /// </summary>
        /// <param name="positionFutureTable"></param>
        /// <param name="posItem"></param>
        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        { return true; }

        /// <summary>
        /// Обновление данных по балансу клиента. Вызывается значительно реже, чем основной метод обновления данных
        /// </summary>
        /// <param name="moneyShareTable"></param>
        /// <param name="moneyItem"></param>
        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyItem)
        {
            return true;
        }

        /// <summary>
        /// Обновление данных по балансу клиента. Вызывается значительно реже, чем основной метод обновления данных
        /// </summary>
        /// <param name="moneyFutureTable"></param>
        /// <param name="moneyItem"></param>
        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        /// <summary>
        /// обновление ордеров
        /// </summary>
        /// <param name="orderTable"></param>
        /// <param name="orderItem"></param>
        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            return true;
        }

        /// <summary>
        /// обновление сделок
        /// </summary>
        /// <param name="dealTable"></param>
        /// <param name="dealItem"></param>
        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            #region Добавление сделок

            try
            {
                // Deals are sorted by market number and then by time, so _lastTaxIdDeal ends as
                // the number of the last deal added in that order.
                var mydeals = _data.MyDeals.OrderBy(x => x.Value.NumberMarket).ThenBy(x => x.Value.Time).ToArray();

                for (int i = 0; i < mydeals.Length; i++)
                {
                    // A deal is added only when no deal with the same NumberMarket is already in
                    // the table, which keeps duplicates out, and only when it is not older than
                    // StartTime, or when StartTime is null.
                    if (dealTable.IndexOf(dealTable.Find(x =>
                        x.NumberMarket.Equals(mydeals[i].Value.NumberMarket))) == -1 &&
                        (mydeals[i].Value.Time >= StartTime || StartTime == null))
                    {
                        dealTable.Add(mydeals[i].Value);
                        _lastTaxIdDeal = mydeals[i].Value.NumberMarket;
                    }
                }
            }
            catch (Exception ex) { SendNewLogAbot("Add deals error, need to check:" + ex.Message + "\n" + ex.StackTrace, Log.LogCategory.Connectors.ToString(), true); }

            #endregion
            return true;
        }

        /// <summary>
        /// Обновление стоп-ордеров
        /// </summary>
        /// <param name="stopTable"></param>
        /// <param name="stopItem"></param>
        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }
        /// <summary>
        /// метод для отправки транзакции
        /// </summary>
        public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
        {
            return String.Empty;
        }

        /// <summary>
        /// Приблизительное время отклика ( 0,27 с)
        /// </summary>
        public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
        {
            return false;
        }

        /// <summary>
        /// Subscribe to the bidding for Param of sub - will receive_all_trade & receive_all_quoted
        /// </summary>
        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            // таймфреймы собраны и биржа будет гнать данные в эти таймфреймы
            try
            {
                _kraken.TicksChanged += brm._oKrakenClass._kraken.FindTimeFrame[0].PointOfReceipt.ReceivingTradesData;
                _kraken.TicksChanged += brm._oKrakenClass._kraken.FindTimeFrame[0].ReceivingTradesData;
                SendNewLogAbot("SubScribeTickAndQuote - OK", Log.LogCategory.Connectors.ToString(), SendMes);
            }
            catch (Exception)
            {
                SendNewLogAbot("Sub tik quote error", Log.LogCategory.Connectors.ToString(), true);
            }
        }

        /// <summary>
        /// Получение серверного времени
        /// </summary>
        public override DateTime GetServerTime()
        {
            return _kraken.Time;
        }

        /// <summary>
        /// сохранение переменных в файл (вход в окно настройка робота)
        /// </summary>
        public override void SaveSettings()
        {
            base.SaveSettings();
        }

        /// <summary>
        /// загрузка переменных из файла(окно настройка робота)
        /// </summary>
        public override void LoadSettings()
        {
            base.LoadSettings();
        }

        /// <summary>
        /// опубликовать торговую транзакцию
        /// </summary>
        /// <param name="brm"></param>
        /// <param name="inn"></param>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            var t = brm._oKrakenClass;
            t.TransactionOrder(inn.ParamOfTransaction, inn.Trade);
        }

        /// <summary>
        /// Добавление терминала в таблицу клиентов.
        /// </summary>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            return new List<ITerminalInfo> { _terminalInfo };
        }

        /// <summary>
        /// Удаление записи из кеша и файла конфигурации.
        /// </summary>
        /// <param name="setiing"></param>
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            foreach (var terminalInfo in ListTerminalInfo)
            {
                if (setiing.NameTerminal.Equals(terminalInfo.NameTerminal))
                {
                    ListTerminalInfo.Remove(terminalInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// Метод добавления новой записи в файл конфигурации и кеш
        /// </summary>
        /// <param name="setiing"></param>
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            ListTerminalInfo.Add(setiing);
        }

        /// <summary>
        /// продолжить ранее начатую транзакцию. ВнутреннаЯ операция.
        /// закрытие частично закрытых по типу IOC
        /// </summary>
        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
            // проходим по списку ордеров
            foreach (var item in GetOrders().Where(x => x.State.Equals(State.Active)).ToList())
            {
            }
        }

        /// <summary>
        /// установка списка торговых операций (наполнение таблички в роботе свечками)
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            FullNameTrade();
        }

        /// <summary>
        /// Здесь формируется список
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            _brm = brm;

            // этот метод заполняет позиции, по идее он должен загружать позиции с биржи или и ранее не инициализированные
            foreach (var oTradesOpen in brm._stateStrategy)
                for (var i = 0; i < oTradesOpen.Count; i++)
                {
                    var item = oTradesOpen[i];
                    if (!item.StateOrder.In(StateOrder.Closing, StateOrder.Completed))
                    {
                        var tStatus = brm._oKrakenClass._kraken.GetOrderInfo(item.NumberUser.ToString());
                        // Orders whose returned ID matches the user number get the reported
                        // status; all others are set to Killing.


                        item.StateOrder = item.NumberUser.ToString() == tStatus.UserOrderID
                            ? tStatus.Status
                            : StateOrder.Killing;

                        // добавление кода, если сделка по каким либо причинам была удалена с таблицы сделок!
                        if (item.Ped == 0 && tStatus.Status == StateOrder.Completed)
                        {
                            // For a buy, the volume is used and for a sell the price, each
                            // multiplied by 100; a volume of 0.5 gives Ped = 50.
                            item.Ped = (item.DealSide == Side.Buy ? tStatus.Volume : tStatus.Price) * 100;
                            // When no stored deal has the user number, an empty Deal is passed in
                            // its place, so AddDeal never receives null here.
                            brm._oKrakenClass.AddDeal(brm._oKrakenClass.GetTableDeals(),
                                brm._oKrakenClass.GetAllDeals().FirstOrDefault(x => x.NumberUser == item.NumberUser) ??
                                new TableClass.Deal());
                        }
                    }

                    // "-1" in the transaction number marks an order with no exchange number yet,
                    // which is then asked from Kraken by the user number.
                    if (item.TradeNumberTransaction.Contains("-1"))
                    {
                        item.TradeNumberTransaction = brm._oKrakenClass._kraken.GetOrderInfo(item.NumberUser.ToString()).UserOrderID; // запрашивает из Kraken инфо об ордере
                    }

                    // Each item is written back as a clone at the index of item.Order, so that
                    // index must be found in oTradesOpen.
                    oTradesOpen[oTradesOpen.IndexOf(item.Order)] =
                        (TradesOpen)item.Clone();
                }
        }

        /// <summary>
        /// список позиций из свечи. по идее сделки и позиция схожи. в терминале можнор рабртать на спот рынке.
        /// </summary>
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            _brm = brm;
            var instr = brm._allSetting.Select(x => x.SecurityCode).ToList();
            var tradeinfo = brm._stateStrategy;

            for (var j = 0; j < tradeinfo.Count; j++)
            {
                var number = 0;
                for (var i = 0; i < tradeinfo[j].Count; i++)
                {
                    var item = tradeinfo[j][i]; // вид инфы о сделке
                    var tStatus = brm._oKrakenClass._kraken.GetPositionFromTradeList(item.NumberUser.ToString()); // получить эту же сделку

                    // Only completed trades whose returned ID matches the user number are moved;
                    // all others stay in their list.
                    if (tStatus.UserOrderID != item.NumberUser.ToString()) continue;
                    if (StateOrder.Completed != tStatus.Status) continue;

                    item.StateOrder = StateOrder.Completed;
                    item.OpenVolume = tStatus.Volume;
                    item.SpeedEnter.To = tStatus.Price;

                    if (instr.IndexOf(item.SecurityCode) == -1) continue;
                    number++;

                    // A moved trade is inserted into the list whose index matches the position of
                    // its instrument in _allSetting, starting at position 1; removing it from
                    // tradeinfo[j] shifts the later items, so the index is stepped back to keep
                    // the next item in that list.
                    tradeinfo[instr.IndexOf(item.SecurityCode)].Insert(number, item);

                    tradeinfo[j].Remove(item);
                    if (instr.IndexOf(item.SecurityCode) != j) i--;
                }
            }

            // Null trades are cleared first and then empty lists are dropped, so no list in
            // _stateStrategy is left empty.
            _brm._stateStrategy = ClearNullTrades(tradeinfo);
            _brm._stateStrategy = _brm._stateStrategy.Where(x => x.Count != 0).ToList();
        }

        /// <summary>
        /// Irrelavant
        /// </summary>
        /// <returns></returns>
        public override List<ISecurity> GetTableCurrentParam()
        { return GetAllSecurity(); }

        /// <summary>
        /// полный список сделок
        /// </summary>
        public override List<ITick> GetTableAllTradesOrTick()
        {
            return new List<ITick>();
        }

        /// <summary>
        /// Метод, ничего не имеет
        /// </summary>
        public override List<IOrders> GetTableOrders()
        {
            // этот метод заполняет таблицу в роботе - робот вызывает таблицу ордеров
            var listordersbars = new List<IOrders>();
            SaveSettings();

            return listordersbars;
        }

        /// <summary>
        /// Метод, ничего не имеет
        /// </summary>
        public override List<IStop> GetTableStopOrders()
        {
            // этот метод заполняет таблицу в роботе - робот вызывает стоп-заявки
            var liststopordersbars = new List<IStop>();
            SaveSettings();

            return liststopordersbars;
        }

        /// <summary>
        /// метод, возвращающий список заключенки сделок
        /// </summary>
        public override List<IDeals> GetTableDeals()
        {
            var listdealbars = new List<IDeals>();
            SaveSettings();

            return listdealbars;
        }

        /// <summary>
        /// присоединиться к потоку данных по всем бумагам. Security.All(у Квика) - ID, оставлено пыстым намеренно
        /// </summary>
        public override List<ISecurity> GetTableOptions()
        {
            return null;
        }

        /// <summary>
        ///  данные для лимитов по деньгам, таблица денег
        /// </summary>
        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            var listmoneyshares = new List<IMoneyShares>();
            SaveSettings();

            return listmoneyshares;
        }

        /// <summary>
        /// данные для лимитов по позиции shairs, таблица позиций
        /// </summary>
        public override List<IPositionShares> GetTablePositionShares()
        {
            var listpositionshaires = new List<IPositionShares>();
            SaveSettings();

            return listpositionshaires;
        }

        /// <summary>
        /// данные для лимитов по деньгам, таблица денег фьючерсов
        /// </summary>
        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            var listmoneyFutures = new List<IMoneyFutures>();
            SaveSettings();

            return listmoneyFutures;
        }

        /// <summary>
        /// данные для лимитов по позиции futures. таблица позиций фьючерсов
        /// </summary>
        public override List<IPositionFutures> GetTablePositionFutures()
        {
            var listpositionFutures = new List<IPositionFutures>();
            SaveSettings();

            return listpositionFutures;
        }

        /// <summary>
        ///  данные из таблицы ордеров
        /// </summary>
        public override List<IOrders> GetOrders()
        {
            var listorders = new List<IOrders>();
            SaveSettings();

            return listorders;
        }

        /// <summary>
        ///  данные из таблицы ордеров
        /// </summary>
        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            var listordres = new List<IOrders>();
            SaveSettings();
            return listordres;
        }

        /// <summary>
        ///  данные для лимитов по деньгам, таблица денег
        /// </summary>
        public override IList<IStop> GetStops()
        {
            return new List<IStop>();
        }

        /// <summary>
        ///  данные для лимитов по деньгам, таблица денег
        /// </summary>
        public override IList<IStop> GetStops(string clientCode, string account)
        {
            return new List<IStop>();
        }

        /// <summary>
        /// Securities - information about exchange
        /// </summary>
        public List<ISecurity> GetAllSecurity()
        {
            return GetSecurities();
        }

        /// <summary>
        /// поисковик по параметрам бумаги код и классКод
        /// </summary>
        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            if (instrument != null)
            {
                string saveClassCode = string.Empty;
                // An "CLASS_CODE" input is split into class code and code; input with no
                // underscore or with more than one is searched as given, with an empty class code.
                string[] saveinstrument = instrument.Split('_');
                if (saveinstrument.Length == 2)
                {
                    instrument = saveinstrument[1];
                    saveClassCode = saveinstrument[0];
                }

                var my = _data.Securities.Where(x => x.Code == instrument);  // проверяет в листе, если находит - выводит, если не находит - создаёт

                // The cached security wins; only when none matches is the lookup passed to the
                // base class.
                return my.Any() ? my.FirstOrDefault() : base.GetSecurity(instrument, saveClassCode);
            }
            return null;
        }
        #endregion

        #region Proxy test methodss


        /// <summary>
        /// Тестирует прокси Kraken через запрос стакана Bid/Ask (требует аутентификации)
        /// </summary>
        /// <returns>"" - если ошибок нет, иначе - информация об ошибке</returns>
        public string GetOrderBookTestProxy()
        {
            // A fixed pair is used for the test, so the check does not depend on the user's pair
            // list; it needs _brm set and _brm.AllSetting to have at least one entry.
            var symbol = "ZGBPZUSD";
            try
            {
                _lastTestReqest = DateTime.Now;
                // The first check can never be true, so this method only returns an error text
                // from the catch; missing bids or asks are logged but still return an empty
                // string.
                var orders = _kraken.QueryOrders(symbol, _brm.AllSetting[0].PriceStep, true, ProxyInfoExchange);
                if (orders.Bids.Any() && !orders.Bids.Any())
                    return "";
                if (!orders.Bids.Any())
                    SendNewLogAbot("GetOrderBookTestProxy(): " + $"Для инструмента \"{symbol}\" не найдено заявок на покупку", Log.LogCategory.Connectors.ToString(), true);
                if (!orders.Asks.Any())
                    SendNewLogAbot("GetOrderBookTestProxy(): " + $"Для инструмента \"{symbol}\" не найдено заявок на продажу", Log.LogCategory.Connectors.ToString(), true);


            }
            catch (Exception ex)
            {
                return "GetOrderBookTestProxy(): " + ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Тестирует прокси Kraken через запрос списка бумаг по символам из файла настроек
        /// </summary>
        /// <returns>"" - если ошибок нет, иначе - информация об ошибке</returns>
        public string GetSecurityTestProxy()
        {
            // One request is made for each symbol, but the request does not use the symbol, which
            // appears only in the log and error texts; the first failure ends the loop.
            foreach (var symbol in _symbolArray)
            {
                try
                {
                    _lastTestReqest = DateTime.Now;
                    var sec = _kraken.GetAllSecurity(false, ProxyInfoExchange, StartProgram.IsMasterRegim);
                    if (!sec.Any())
                    {
                        SendNewLogAbot("GetSecurityTestProxy(): " + $"Для инструмента \"{symbol}\" не найдено бумаг", Log.LogCategory.Connectors.ToString(), true);
                    }


                }
                catch (Exception ex)
                {
                    return $"GetSecurityTestProxy() for {symbol}:  {ex.Message}";
                }
            }
            return "";
        }

        /// <summary>
        /// Тестирует прокси Kraken через запрос сделок. для тестов берём 5
        /// </summary>
        /// <returns>"" - если ошибок нет, иначе - информация об ошибке</returns>
        public string GetTickTestProxy()
        {
            SecurityInstrument sec = new SecurityInstrument() { Description = "ZGBPZUSD" };
            int deep = 5;
            // The proxy is active only when this exchange uses a proxy and no external proxy is
            // set; the address and credentials are left empty here.
            ProxyCrypt proxy = new ProxyCrypt
            {
                Address = "",
                IsActive = ProxyInfoExchange.UseProxyForThisExchange && (ServiceCrypt.InitExternalProxy == null),
                Password = "",
                Port = 0,
                UserName = ""
            };
            var resAPI = _kraken.GetTradeHistory(0, sec, deep, proxy);

            // An empty result is reported together with the returned status; any result with data
            // counts as a passed test.
            if (!resAPI.Data.Any())
                return "Error: " + resAPI.Status;

            return "";
        }
        #endregion

        /// <summary>
        /// Параметры для тестирования 
        /// </summary>
        public CryptoProxyExhange ProxyInfoExchange
        {
            get
            {
                // The getter creates the settings object on first read, so callers never get null
                // from it, though the setter can still store null.
                if (_proxyInfoExchange == null)
                    _proxyInfoExchange = new CryptoProxyExhange();

                return _proxyInfoExchange;
            }
            set { _proxyInfoExchange = value; }
        }

        /// <summary>
        /// метод заполняет массив всех доступных бумаг
        /// </summary>
        public override void GetSymbolsSupplyData()
        {
            // The whole refresh runs under _lockerSecurity, so two refreshes cannot change
            // Securities at the same time.
            lock (_lockerSecurity)
            {
                List<string> symbol = _kraken.GetAllInstruments(_useProxy);

                foreach (var item in symbol)
                {
                    string[] strSplit = item.Split('/');
                    // Only names in "BASE/QUOTE" form are used; "ETH/USD" gives code "ETHUSD" with
                    // currency "USD", and names with no slash are skipped.
                    if (strSplit.Length < 2)
                    {
                        continue;
                    }
                    var security = new TableClass.Security
                    {
                        ClassCode = "CRYPTO",
                        Code = strSplit[0] + strSplit[1],
                        Currency = strSplit[1],
                        LOTSIZE = 1,
                        SystemName = "CRYPTO"
                    };
                    // A copy of the list is searched; on a match the existing entry is updated in
                    // place and the copy is assigned back to Securities.
                    var safer = Securities.ToList();

                    if (safer.Exists(x => x != null && x.Code == security.Code && x.ClassCode == security.ClassCode))
                    {
                        int index = safer.FindIndex(x => x != null && x.Code == security.Code && x.ClassCode == security.ClassCode);
                        safer[index].ClassCode = security.ClassCode;
                        safer[index].Code = security.Code;
                        safer[index].Currency = security.Currency;
                        safer[index].LOTSIZE = security.LOTSIZE;
                        safer[index].SystemName = security.SystemName;

                        Securities = safer;
                    }
                    else
                    {

                        AddSecurity(security);
                    }
                }

                // Filtering and saving happen once after the loop, not for each symbol.
                Securities = Dell0Volume(Securities);
                SaveSecurities2(Securities);

                SendNewLogAbot("Task refresh hsitory", Log.LogCategory.General.ToString(), SendMes);
            }
        }

        /// <summary>
        /// возвращает список доступных таймфремов в Kraken
        /// </summary>
        public override List<string> GetTimeFramesSupplyData()
        {
            return _kraken.GetTimeFrames(_useProxy);
        }

        /// <summary>
        /// возвращает исторические данные в виде массива (для бота)
        /// </summary>
        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return _kraken.GetHistoryData(symbol, timeFrame, dateStart, dateEnd, deep, _useProxy, instr);
        }
    }
}
