/*
 * Connects a trading-robot terminal layer to the IB API through an EWrapperImpl that owns the
 * client socket. Orders go out with placeOrder, market data with reqMktData, and history requests
 * are queued as TimeFrame1MinRequestModel entries and handed to DataProvider. A 15-second
 * DispatcherTimer reconnects and resubscribes once its tick counter equals the number of queued
 * history requests. Robots, tickers, terminals and trades are shared through ObjSave; _ibTwsItem
 * holds this terminal's settings, and _history is read from and written to XML by LoadSettings and
 * SaveSettings. Many terminal overrides are fixed stubs that return true, empty lists or null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Adapter.IbTws.Model;
using Adapter.IbTws.SettingsIbTws;
using Adapter.Model;
using Adapter.SuppliesData;
using CsQuery.ExtensionMethods.Internal;
using IBApi;
using Newtonsoft.Json.Linq;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.Interface;
using BelbeNor.Models;
using BelbeNor.Table;
using BelbeNor.Terminals;
using BelbeNor.UserConnector;
using BindingFlags = System.Reflection.BindingFlags;
using CancellationToken = System.Threading.CancellationToken;
using Contract = IBApi.Contract;
using UserControl = System.Windows.Controls.UserControl;
using Order = IBApi.Order;

namespace Adapter.IbTws
{
	/// <summary>
	/// The constructor does not assign _eWrapper, _history, DataProvider or ForeignInstruments, so
	/// every method that dereferences them needs them to be set first; ForeignInstruments is set
	/// through SetForeignInstruments.
	/// </summary>
	public class IbTwsClass : AbstractTerminal
	{
		/// <summary>
		/// Receives history requests through RequestHistoricalData and reconnect times through
		/// ReconnectDs; its Started entries tell SubScribeHistory which subscriptions are already
		/// running.
		/// </summary>
		internal DataIbTws DataProvider;
		/// <summary>
		/// Set to this instance by the constructor.
		/// </summary>
		public IbTwsClass StaticIbTws;
		/// <summary>
		/// XML file holding _history; SaveSettings writes it only when the file already exists.
		/// </summary>
		internal string PathSaveSettings;
		private EWrapperImpl _eWrapper;
		private HistoryIbTws _history;
		/// <summary>
		/// Lookup table for GetContract, matched on Class ignoring case and on Code exactly.
		/// </summary>
		internal ObservableCollection<ForeignInstrumentModel> ForeignInstruments;
		/// <summary>
		/// Worker that runs the Work polling loop; Sibscribes replaces it only when it is null or
		/// no longer busy.
		/// </summary>
		private BackgroundWorker woker;
		/// <summary>
		/// Created disabled with a 15-second interval; Disconnect and each full tick switch it off
		/// again.
		/// </summary>
		private DispatcherTimer _dsTimer;
		/// <summary>
		/// Candidate reconnect times gathered from queued history requests by the timer tick.
		/// </summary>
		private List<DateTime> _listDateTimes;
		/// <summary>
		/// Compared with _listTf1Request.Count on each tick; it is reset to 0 when the two differ
		/// and on Disconnect.
		/// </summary>
		private int _countTickReques;
		/// <summary>
		/// Every history request issued by SubScribeHistory; it is also checked to avoid requesting
		/// the same security twice.
		/// </summary>
		private List<TimeFrame1MinRequestModel> _listTf1Request;

		[SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Global")]
		public int CountRequestHistory;
		private List<string> _symbols;
		/// <summary>
		/// Set from server time when BuySell orders are placed and to local time when a market scan
		/// starts; GetTableDeals returns only trades dated after it.
		/// </summary>
		private DateTime _startTime;
		/// <summary>
		/// Selects the robot-restart branch of the timer tick, and in Sibscribes triggers requests
		/// for open orders and executions.
		/// </summary>
		private bool _isReconnect;
		/// <summary>
		/// This terminal's settings; its Id is matched against robot settings, and LastIdReq
		/// supplies request ids for non-CASH/CFD subscriptions.
		/// </summary>
		public TerminalInfo _ibTwsItem;
		/// <summary>
		/// Supplies Delay and TimeStartRequest for order references and stores the last limit or
		/// stop price.
		/// </summary>
		private SuppliesModel _curSuppliesModel;
		/// <summary>
		/// Set by GetTimeFrame to the text after the first underscore; when empty, order references
		/// use the short four-field form.
		/// </summary>
		private string _regimCandle;
		/// <summary>
		/// Only the value "SELL" makes BuySell send sell orders; any other value sends buys.
		/// </summary>
		public string _regimSecurity;
		private int _curDeep;
		/// <summary>
		/// End of the history window; computed once from _startTime while still DateTime.MinValue,
		/// then reused.
		/// </summary>
		private DateTime _timeEnd;

		/// <summary>
		/// Creates a fresh TerminalInfo and a disabled timer; the path argument is not stored, so
		/// PathSaveSettings keeps its default until it is assigned.
		/// </summary>
		public IbTwsClass(string path)
		{
			_ibTwsItem = new TerminalInfo();
			StaticIbTws = this;
			CountRequestHistory = 1;
			_dsTimer = new DispatcherTimer {IsEnabled = false, Interval = new TimeSpan(0, 0, 0, 15, 0)};
			_dsTimer.Tick += _dsTimer_Tick;
			_listDateTimes = new List<DateTime>();
			_listTf1Request = new List<TimeFrame1MinRequestModel>();
		}
		/// <summary>
		/// Runs on the dispatcher thread every 15 s while enabled. If the tick counter equals the
		/// number of queued requests, it reconnects, calls Sibscribes with a null robot (whose
		/// filter then matches no ticker) and disables itself; otherwise it only resets the
		/// counter. Example: with 3 queued requests a counter of 3 triggers the reconnect, while a
		/// counter of 2 is reset to 0.
		/// </summary>
		public void _dsTimer_Tick(object sender, EventArgs args)
		{
			Logger.Info(String.Format("{0:G}_dsTimer_Tick start", DateTime.Now));
			if (_countTickReques == _listTf1Request.Count)
			{
				Disconnect();
				Connect();
				Sibscribes(null, null);
				_dsTimer.IsEnabled = false;
				if (!_isReconnect)
				{
					// Copies each queued request time into the candidate list.
					foreach (var timeFrame1MinRequestModel in _listTf1Request)
					{
						_listDateTimes.Add(timeFrame1MinRequestModel.TimeRequest);
					}
					// The seed keeps only the low 16 bits of the tick count, so it lies in
					// 0..65535; Next(count) then yields an index from 0 to count-1.
					var random = new Random((Int32)(DateTime.UtcNow.Ticks & 0x0000FFFF));
					// With an empty list no reconnect time is chosen; the list also keeps growing,
					// because earlier times are never removed.
					var result = random.Next(_listDateTimes.Count);
					if (_listDateTimes.Count > 0)
						DataProvider.ReconnectDs(_listDateTimes[result]);
				}
				else
				{
					// Because Where runs lazily, the predicate assigns item just before each robot
					// is yielded, so inside the loop item holds that robot's settings for this
					// terminal.
					SettingsIbTws.Setings item = null;
					var robots = ObjSave.Robots.Where(rob => (item = rob.FindInSetting(_ibTwsItem)) != null);
					foreach (var dataRobot in robots)
					{
						dataRobot.StopRobot();
						var data = new List<double>();
						foreach (var tiker in dataRobot.ListTiker)
						{
							// The ticker's first Symbol has its LastData cleared before the robot
							// restarts.
							var sec = tiker.Security.Select(x => x as Symbol).FirstOrDefault(t => t != null);
							if (sec != null) sec.LastData = null;
							// Historical tickers contribute their Bid and all others contribute
							// PortAdapter, so data holds one value per ticker.
							var bid = tiker.IsHistorical ? tiker.Bid : item.PortAdapter;
							data.Add(bid);
						}
						// DelAll is sent only for a non-negative PortAdapter; TransactionOrder
						// acts only on BuySell, so this request places no order.
						if (item.PortAdapter >= 0)
							TransactionOrder(
								new ParamOfTransactionModel(TransactionType.DelAll,
									ObjSave.Robots.Select(b => b.RobotSetingsModel).ToList(), data, item), null);
						// The robot is stopped before its tickers are reset and started again
						// afterwards.
						dataRobot.StartRobot();
					}
				}
			}
			else
				_countTickReques = 0;
			Logger.Info(String.Format("{0:G}_dsTimer_Tick end", DateTime.Now));
		}
		public void SetForeignInstruments(ObservableCollection<ForeignInstrumentModel> instrument)
		{
			ForeignInstruments = instrument;
		}
		/// <summary>
		/// Takes the first robot whose settings carry the current account number and sends
		/// ModificateLimit with its ticker bids; the port comes from its settings for this
		/// terminal, or 4001 when none are found.
		/// </summary>
		private void CheckLimit()
		{
			var brModel =
				ObjSave.Robots.FirstOrDefault(
					br =>
						br.RobotSetingsModel.GetSettingsItem<SettingsIbTws.Setings>(
							s => s.AccountNumber == _curSuppliesModel.Item.AccountNumber) != null);
			if (brModel == null) return;
			SettingsIbTws.Setings setingsItem;
			TransactionOrder(
				new ParamOfTransactionModel(TransactionType.ModificateLimit,
					ObjSave.Robots.Select(b => b.RobotSetingsModel).ToList(),
					brModel.ListTiker.Select(s => s.Bid).ToList(),
					(setingsItem = brModel.FindInSetting(_ibTwsItem)) == null ? 4001 : setingsItem.PortAdapter), null);
		}
		/// <summary>
		/// For every robot, refreshes the deal list first and then the market-data status; it does
		/// nothing when Robots is null.
		/// </summary>
		internal void SetMarketData()
		{
			if (ObjSave.Robots == null) return;
			foreach (var item in ObjSave.Robots)
			{
				SetDealTradeList(item);
				SetMarketDataStatus(item);
			}
		}
		/// <summary>
		/// CASH and CFD contracts use their ConId as request id and the generic tick list "233";
		/// every other contract takes the next LastIdReq and 42 empty tag-value options.
		/// </summary>
		public void SubscribeContract(Contract contract)
		{
			if (contract.SecType == "CASH" || contract.SecType == "CFD")
			{
				_eWrapper.ClientSocket.reqMktData((int)contract.ConId, contract, "233", false, null);
			}
			else
			{
				// Incremented before use, so the first id is the previous LastIdReq plus one.
				_ibTwsItem.LastIdReq++;
				_eWrapper.ClientSocket.reqMktData(_ibTwsItem.LastIdReq, contract, "", false, GetFakeParameters(42));
			}
		}
		/// <summary>
		/// Loops until e.Cancel is true, requesting market data for the wrapper's current security
		/// under request id 1001 and sleeping 45 s between requests, so it occupies the worker
		/// thread for its whole life.
		/// </summary>
		private void Work(object sender, DoWorkEventArgs e)
		{
			while (!e.Cancel)
			{
				_eWrapper.ClientSocket.reqMktData(1001, GetContract(_eWrapper.CurrentSecurity), "233", false, null);
				Thread.Sleep(45000);
			}
		}
		/// <summary>
		/// Copies the fields of the first ForeignInstruments entry whose Class equals ClassCode
		/// (compared through ToUpper) and whose Code equals SecCode exactly; with no match it
		/// returns an empty Contract.
		/// </summary>
		private Contract GetContract(ISecurity sec)
		{
			var contract = new Contract();
			foreach (var c in ForeignInstruments)
			{
				if (c.Class.ToUpper() == sec.ClassCode.ToUpper() && c.Code == sec.SecCode)
				{
					contract.SecType = c.Type;
					contract.Symbol = c.Code;
					contract.LastTradeDateOrContractMonth = c.LastTradeDateOrContractMonth;
					contract.Strike = c.Strike;
					contract.Multiplier = c.Multiplier;
					contract.PrimaryExch = c.PrimaryExch;
					contract.TradingClass = c.TradingClass;
					contract.Exchange = c.Exchange;
					contract.Currency = c.Currency;
					contract.Right = c.Right;
					contract.LocalSymbol = c.LocalSymbol;
					break;
				}
			}
			return contract;
		}
		/// <summary>
		/// Returns numParams tag-value pairs with empty tag and value; 0 gives an empty list.
		/// </summary>
		private List<TagValue> GetFakeParameters(int numParams)
		{
			List<TagValue> retval = new List<TagValue>();
			for (int i = 0; i < numParams; i++)
				retval.Add(new TagValue("", ""));
			return retval;
		}
		/// <summary>
		/// A one-element list holding this terminal's info.
		/// </summary>
		public override List<ITerminalInfo> GetTerminalSetting()
		{
			return new List<ITerminalInfo> {_ibTwsItem};
		}

		/// <summary>
		/// Deleting or adding terminal settings and executing partial orders do nothing for this
		/// terminal.
		/// </summary>
		public override void DelTerminalSetting(ITerminalInfo setiing)
		{
			return;
		}
		public override void AddTerminalSetting(ITerminalInfo setiing)
		{
			return;
		}
		public override void ExecutePartialOrders(BaseRobotModel brmodel)
		{
			return;
		}
		/// <summary>
		/// For robots that have settings for this terminal, sets Lasttime on each ticker's
		/// converted first security; tickers whose conversion is null are skipped.
		/// </summary>
		private void SetServerTimeFromSuppliesData(DateTime time)
		{
			foreach (var item in ObjSave.Robots)
			{
				var settings = item.FindInSetting(_ibTwsItem);
				if (settings == null) continue;
				foreach (var itertick in item.ListTiker)
				{
					// Reads Security[0], so each ticker of a matched robot must hold at least one
					// security.
					var wqrr = itertick.Security[0].ConvertToCalnenoSymbol();
					if (wqrr == null) continue;
					wqrr.Lasttime = time;
				}
			}
		}
		/// <summary>
		/// Opens nothing and always reports success.
		/// </summary>
		public override bool Connect()
		{
			return true;
		}
		public override bool GetConnecTerminalToServer(BaseRobotModel brm)
		{
			return true;
		}

		/// <summary>
		/// Acts only when the wrapper and its socket exist; the counter reset and timer stop come
		/// before eDisconnect, so no reconnect cycle stays pending.
		/// </summary>
		public override void Disconnect()
		{
			if (_eWrapper != null && _eWrapper.ClientSocket != null)
			{
				_countTickReques = 0;
				_dsTimer.IsEnabled = false;
				_eWrapper.ClientSocket.eDisconnect();
				Logger.Info(String.Format("{0:G} Отключились от сервера IB", DateTime.Now));
			}
		}
		/// <summary>
		/// These lookups return null or empty results for this terminal.
		/// </summary>
		public override ISecurity GetSecurity(string instrument, string classCode)
		{
			return null;
		}
		public override List<IOrders> GetOrders()
		{
			return new List<IOrders>();
		}
		public override List<IOrders> GetOrders(string clientCode, string instrument)
		{
			return new List<IOrders>();
		}
		public override IList<IStop> GetStops()
		{
			return new List<IStop>();
		}
		public override IList<IStop> GetStops(string clientCode, string account)
		{
			return new List<IStop>();
		}
		public List<AccountsPair> GetPairClienCodesAccount()
		{
			return new List<AccountsPair>();
		}
		public IList<string> GetClienCodes()
		{
			return new List<string>();
		}
		public string GetAccount(string clientCode)
		{
			return "";
		}
		/// <summary>
		/// Serializes _history only when the file already exists, so a missing file is never
		/// created; errors are logged and shown in a message box instead of being thrown.
		/// </summary>
		public override void SaveSettings()
		{
			try
			{
				if (File.Exists(PathSaveSettings))
				{
					var serializer = new XmlSerializer(typeof(HistoryIbTws));
					var writer = new StreamWriter(PathSaveSettings);
					serializer.Serialize(writer, _history);
					writer.Close();
					Logger.Info("Записали файл настроек");
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				MessageBox.Show(ex.Message);
			}
		}
		/// <summary>
		/// Replaces _history only when the file exists, otherwise it keeps its current value; DTD
		/// processing is prohibited and no resolver is set, so external entities are not fetched.
		/// </summary>
		public override void LoadSettings()
		{
			try
			{
				if (File.Exists(PathSaveSettings))
				{
					var serializer = new XmlSerializer(typeof(HistoryIbTws));
					var reader = XmlReader.Create(PathSaveSettings,
						new XmlReaderSettings {DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null});
					_history = (HistoryIbTws)serializer.Deserialize(reader);
					reader.Close();
					Logger.Info("Заргузили файл настроек");
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				MessageBox.Show(ex.Message);
			}
		}
		/// <summary>
		/// Returns "" when any data value is negative. Only BuySell is handled, and any other type
		/// falls through to return null. Data is read in step with ListBaseRobotModels, one value
		/// per robot, so it needs at least as many entries as there are robots.
		/// </summary>
		public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, TradesOpen trade)
		{
			if (paramOfTransaction.Data.Any(dd => dd < 0))
			{
				//если в одной из транзакций отрицательная позиция, значит что-то пошло не так
				return "";
			}
			switch (paramOfTransaction.Type)
			{
				#region BuySell
				case TransactionType.BuySell:
					{
						var indexbrm = 0;
						//сохраняем время, когда мы выставили транзакцию
						_startTime = GetServerTime();
						foreach (var item in paramOfTransaction.ListBaseRobotModels)
						{
							// Every robot gets the transaction time, even one that is skipped
							// below.
							item.LastTransactionWas = _startTime;
							// Fractional part of the robot's value, e.g. 12.75 - 12 = 0.75.
							var bidask = paramOfTransaction.Data[indexbrm] - (int)paramOfTransaction.Data[indexbrm];

							// Only running robots whose trade type is not T continue; the others
							// are logged below.
							if (item.Isrunning && item.TypeOfTrade != TypeOfTradeEnum.T)
							{
								//если робот запущен
								//проверим актуальность данных
								if ((_startTime.Date - item.GetTickerForPosition().Time.Date).TotalDays <= 1
									&& paramOfTransaction.Data[indexbrm] >= 0)
								{
									var data = item.GetTickerForPosition();
									// The integer part of the value and the slippage setting are
									// turned into a price by ConvertToSizeCalneno.
									var price = ConvertToSizeCalneno((int)paramOfTransaction.Data[indexbrm], data,
										paramOfTransaction.Setings.Slippage);

									//проверка на шаг цены
									if (data is Symbol)
									{
										var ss = data.ConvertToCalnenoSymbol();
										// The text starts as Decimals and an opening bracket. For
										// example, with Decimals 2, positive slippage and
										// PriceLimit 5 it becomes "2(+5)", then gets Decimals
										// zeros and a final 1, giving "2(+5)001", before
										// ToStructure turns it into the value added to the price.
										var builder = new System.Text.StringBuilder($"{data.Decimals}(");

										if (paramOfTransaction.Setings.Slippage > 0)
											builder.Append("+");
										builder.Append($"{ss.PriceLimit})");
										var i = 0;
										while (i < ss.Decimals)
										{
											builder.Append("0");
											i = i + 1;
										}
										builder.Append("1");

										var pc = builder.ToStructure(1, 6, data.Decimals);
										price = Math.Round(price, 8) + (double)pc;
									}

									// Security key in the form "SecCode|ClassCode".
									var transSecKod = string.Format("{0}|{1}", data.SecCode, data.ClassCode);
									// Full reference with five fields; the short four-field form
									// ending in 0 is used when _regimCandle is empty or the order
									// is a resend.
									var attributes =
										string.Format("{0}|{1}|{2}|{3}|{4}", transSecKod, _isBar, _regimCandle,
											_curSuppliesModel.Delay, _curSuppliesModel.TimeStartRequest);
									if (string.IsNullOrEmpty(_regimCandle) || paramOfTransaction.Setings.IsResending)
									{
										attributes = string.Format("{0}|{1}|{2}|{3}", transSecKod, _isBar, _regimCandle, 0);
									}
									// Limit orders store their price as LimitPrice and stop orders
									// as StopPrice; other types store neither.
									if (paramOfTransaction.Setings.TypeOrder == OrderType.Limit)
										_curSuppliesModel.LimitPrice = price;
									if (paramOfTransaction.Setings.TypeOrder == OrderType.Stop)
										_curSuppliesModel.StopPrice = price;
									// Direction comes only from _regimSecurity, not from the
									// robot.
									if (_regimSecurity == "SELL")
									{

										// NextReqId is pre-incremented, so each order gets a new
										// id; quantity and limit price both come from price, and
										// the order type comes from the robot's settings in upper
										// case.
										_eWrapper.ClientSocket.placeOrder(++_suppliesMessage.NextReqId,
											GetContract(data),
											new Order
											{
												Action = "SELL",
												RefFuturesConId = (int)data.RegCode,
												TotalQuantity = Math.Abs((int)price),
												LmtPrice = price,
												OrderType = item.FindInSetting<SettingsIbTws.Setings>().TypeOrder.ToString()
																	.ToUpper(),
												Tif = paramOfTransaction.Setings.TimeInForce.ToString(),
												OrderRef = attributes
											});
									}
									else
									{
										// Same as the sell order, except the quantity is the
										// truncated price without Math.Abs.
										_eWrapper.ClientSocket.placeOrder(++_suppliesMessage.NextReqId,
											GetContract(data),
											new Order
											{
												Action = "BUY",
												RefFuturesConId = (int)data.RegCode,
												TotalQuantity = (int)price,
												LmtPrice = price,
												OrderType = item.FindInSetting<SettingsIbTws.Setings>().TypeOrder.ToString()
																	.ToUpper(),
												Tif =
													paramOfTransaction.Setings.TimeInForce.ToString(),
												OrderRef = attributes
											});
									}
								}
								else
								{
									// Logs the ticker's codes and time together with local time
									// when the data is too old.
									Logger.Info(
										$"Данные тикера " +
										$"(Код бумаги|Код класса|Время сделки|Время системы): " +
										$"{item.GetTickerForPosition().SecCode}|" +
										$"{item.GetTickerForPosition().ClassCode}|" +
										$"{item.GetTickerForPosition().Time}|{DateTime.Now} не актуальны.");
								}
							}
							else
							{
								Logger.Info($"Параметр IsRunning {item.NameRobot} = {item.Isrunning}. ");
							}
							indexbrm++; //индекс пошел дальше
						}
						break;
					}
				#endregion
			}
			// Reached for every non-negative request, so the caller gets null rather than an order
			// id.
			return null;
		}
		/// <summary>
		/// For each robot, skips it when GetBidAskFromTicker is true, either level limit is not
		/// positive, or the "ID" parameter check fails; otherwise it rounds the limit price to the
		/// robot's minimum step and places a copy of the order. CurSecurity must be a Symbol here.
		/// </summary>
		private void SendBasket(Order order, Contract contact)
		{
			foreach (var item in ObjSave.Robots)
			{
				var sec = item.CurSecurity as Symbol;
				if (item.GetBidAskFromTicker() || item.LevelMax <= 0 || item.LevelMaxSize <= 0) continue;
				if (!item.GetSettingsParamsRobot("ID")) continue;
				var price = ServiceUtilities.RoundTicks(order.LmtPrice, sec.PriceMinStep);
				var obj = new Order
				{
					Action = order.Action,
					LmtPrice = price,
					OrderType = order.OrderType,
					TotalQuantity = order.TotalQuantity,
					Tif = order.Tif
				};
				_eWrapper.ClientSocket.placeOrder(++_lastIdReq, GetContract(sec), obj);
				Logger.Info($"Отправили ордер цена {order.LmtPrice} объем {order.TotalQuantity}");
			}
		}
		/// <summary>
		/// Always allows the transaction.
		/// </summary>
		public override bool SetTransactionsPerSecond(TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
		{
			return true;
		}
		/// <summary>
		/// Метод из целого числа получаем нужную мантису цены. 
		/// </summary>
		/// <param name="priceQuotation">Цена в котировках</param>
		/// <param name="priceSource">Цена бумаги, минимальный шаг цены</param>
		/// <returns>мантиса</returns>
		private double GetPriceWhitQuotation(double priceQuotation, double priceSource)
		{
			// With delaponScale fixed at 10, only the first branch runs: priceQuotation is divided
			// by 10^(8-10) = 0.01, e.g. 1.2345 becomes 123.45.
			var result = priceQuotation;
			var delaponScale = 10.0; // количество знаков после запятой
			{
				if (delaponScale >= 0)
				{
					if (Math.Abs(delaponScale) < 0.0000001)
					{
						result = priceQuotation;
					}
					else
					{
						result = priceQuotation / Math.Pow(10, 8 - delaponScale);
					}
				}
				if (delaponScale < 0)
				{
					delaponScale = Math.Abs(delaponScale);
					if (Math.Abs(delaponScale - 0.0) < 0.0000001)
					{
						result = priceQuotation * (int)Math.Pow(10, 8 - delaponScale);
					}
					else
					{
						result = priceQuotation * (int)Math.Pow(10, 8 - delaponScale);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Acts only when brm is itself in ObjSave.Robots and both level limits are positive, and
		/// only for Buy. It returns when Ask is about zero, then rounds ask plus slippage up to the
		/// next step: with a step of 0.05, 100.03 gives 2000.6, truncated after adding 1 to 2001,
		/// which is 100.05; an exact multiple moves up a full step.
		/// </summary>
		public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
		{
			var curRob = ObjSave.Robots.FirstOrDefault(cr => ReferenceEquals(cr, brm));
			if (brm.LevelMax > 0 && brm.LevelMaxSize > 0)
			{
				if (curRob == null) return;
				ISecurity sec;
				double price;
				if (inn.RobTransType == RobotTransactionType.Buy)
				{
					var curprice = curRob.GetTickerForPosition();
					try
					{
						if (Math.Abs(curprice.Ask) < 0.0000001) return;
					}
					catch (Exception)
					{
					}
					sec = inn.BsmAdapter.CurSecurity;
					price = (curprice.Ask + inn.Slip).ParsePrice();
					try
					{
						price = ((int)(price / ((Symbol)sec).PriceMinStep + 1)) * ((Symbol)sec).PriceMinStep;
					}
					catch (Exception)
					{
					}
					var stod = 0.0;
					var count = 0;
					// The loop ends after one pass, with count and stod both at 1.
					while (Math.Abs(stod) < 0.000000000000000001)
					{
						count = count + 1;
						stod = count;
					}
				}
			}
		}
		/// <summary>
		/// Crosses every stored trade with every ticker of the robot and matches them on trimmed
		/// SecCode compared ordinally. For a match it sets the robot's internal position, builds a
		/// limit and settings from the deal, and passes the state to the robot.
		/// </summary>
		public override void SetDealTradeList(BaseRobotModel brm)
		{
			if (ObjSave.OrderAndTrades.Count < 1) return;
			// The as cast yields null when the robot's "Setings" entry is not a list of these
			// settings.
			var listSetting = brm["Setings"] as List<SettingsIbTws.Setings>;
			foreach (var trd in ObjSave.OrderAndTrades)
			{
				foreach (var t in brm.ListTiker)
				{
					var secTr = trd.Security[0] as Symbol;
					var trans = t.Security[0] as Symbol;
					if (trans == null || secTr == null) continue;
					var secString = secTr.ConvertToCalnenoSymbol();
					if (string.CompareOrdinal(trans.SecCode.Trim(), secString.SecCode.Trim()) != 0)
					{
						continue;
					}
					// MICEX_SHR trades must carry this client code, ignoring case, before the
					// first '_' of SecurityDetailsFull; SPBFUT trades must match Client exactly;
					// other class codes are not filtered.
					if ((trd.Orders.ClassCode == "MICEX_SHR" &&
						trd.Orders.SecurityDetailsFull.Split('_')[0].ToUpper() != _ibTwsItem.ClientCode.ToUpper())
						||
						(trd.Orders.ClassCode == "SPBFUT" &&
						 trd.Orders.Client != _ibTwsItem.ClientCode))
					{
						continue;
					}
					// Deferred query, evaluated once by the ToList below.
					var std = from setings in listSetting
							  where setings.Ter.Id.Equals(_ibTwsItem.Id)
							  select setings.NumberPosition;
					double pos;
					var enumerable = std as IList<double> ?? std.ToList();
					// The position is 0 when any open trade has stale prices or no settings belong
					// to this terminal; otherwise it is the largest NumberPosition, e.g. 3 and 5
					// give 5.
					if (brm.TradesOpens.Any(trByCode => trByCode.PriceInDataIsActual(_ibTwsItem) == false)
						|| enumerable.Count == 0)
					{
						pos = 0;
					}
					else
					{
						pos = enumerable.Max();
					}
					brm.SetIternalPosition(pos);
					var limit = new Limit
					{
						BoardCode = trd.Deal.ClassCode ?? "",
						SecurityCode = secTr.ConvertToCalnenoSymbol().SecCode,
						CurrLimit = brm.IternalPosition()
					};
					// This value is replaced when PriceScale is non-zero, e.g. Price 250 with
					// PriceScale 100 gives 2.5.
					var pri = trd.Deal.Quantity * trd.Deal.Price / brm.CurSecurity.PriceScale * trd.Deal.Decimals;
					if (Math.Abs(trd.Deal.PriceScale) > 0.000001) pri = trd.Deal.Price / trd.Deal.PriceScale;
					var setings2 = new Settings
					{
						PriceCurrentPosition = pri,
						TimeCurrentPosition = trd.Deal.Time,
						NumberCurrentPosition = trd.Deal.Quantity
					};
					var listBts = brm.ListTiker.Select(tk => tk.ConvertToCalnenoSymbol()).ToList();
					if (listBts == null) continue;
					// When the robot rejects the new state, the trade is skipped.
					if (!brm.SetStatePosition(GetServerTime(), setings2, limit,
						trd.Deal.DirectionBuySell.DirectionBuySellConvert(trd.Deal.Quantity), listBts))
					{
						continue;
					}

					// Control tag in the form ClientCode.NameRobot; the trade is marked controlled
					// only if TransactionID2 contains it, and open orders are requested before
					// that check.
					var cheese = string.Empty + _ibTwsItem.ClientCode + '.' + brm.NameRobot;
					_eWrapper.ClientSocket.reqOpenOrders();
					if (!trd.Orders.TransactionID2.Contains(cheese)) continue;
					{
						trd.NotControlled = false;
						trd.Deal.AllDataInDealIsActual = true;
					}
					// The position is applied to the security only when the limit's code matches
					// the ticker's converted code, ignoring case.
					if (limit.SecurityCode.Equals(trans.ConvertToCalnenoSymbol().SecCode, StringComparison.OrdinalIgnoreCase))
					{
						brm.SetPositionOnSecurity(inn.Bsmint[inn.Indexbrm], limit);
					}

					// Subscription errors are logged with their stack trace and not rethrown.
					try
					{
						var adapter = (IbTwsClass)inn.BsmAdapter;
						if (adapter != null) adapter.SubscribContract(trd.Security[0]);
					}
					catch (Exception ex)
					{
						Logger.Error("Adapter:" + ex.Message + ":" + ex.StackTrace);
					}
				}
			}
		}
		/// <summary>
		/// For each order held by the wrapper: an order that is active or not found by tryFindOrder
		/// is sorted and processed; otherwise, if the robot holds an order with that id, the ids
		/// are remapped from OrdersMath and the order is removed from the list. Internal in/out
		/// values are set at the end.
		/// </summary>
		public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
		{
			var setings = brm["Setings"] as List<SettingsIbTws.Setings>;

			if (_eWrapper.Orders.Count < 1) return;
			for (var index = 0; index < _eWrapper.Orders.Count; index++)
			{
				var item = _eWrapper.Orders[index];
				var del = tryFindOrder(item);
				if (del == null || item.Active)
				{
					ObjSave.SetSortedOrder(item);
					CurentOrder(item, brm);
				}
				else
				{
					var findOrder = brm.Orders.FirstOrDefault(x => x.OrderId == item.OrderId);
					if (findOrder == null) continue;
					var find =
						_eWrapper.OrdersMath.FirstOrDefault(
							_evr => _evr.TransId == $"{string.Empty + findOrder.OrderId}");
					if (find != null)
					{
						item.OrderId = find.OrderNum.ToInt();
						item.TransactionID = find.TransId;
					}

					_eWrapper.Orders.Remove(del);
				}
			}

			Orders ord;
			EtsMessage etsMessage;
			SetIternalInOut(brm, out ord, out etsMessage);
		}
		/// <summary>
		/// Resolves settings and a security (the robot's own when the settings are Main, else the
		/// first Symbol of its position ticker). It then books each wrapper position for the robot
		/// and refreshes the tickers of that robot.
		/// </summary>
		public override void GetPositionFromTradeList(BaseRobotModel brm)
		{
			SettingsIbTws.Setings sett;
			var res = ObjSave.GetSettingsFromTickerAdapter(brm, out sett);
			if (res == ErrorSet.NotResultTicker) return;
			if (res == ErrorSet.NotResultSettingIbTws || sett == null) return;
			// Uses the robot's last limit, or a new one when it has none.
			var lim = brm.Limits.LastOrDefault() ?? new Limit();

			ISecurity curSecurity;
			if (sett.Main)
				curSecurity = brm.CurSecurity;
			else
			{
				var symbol = (brm.GetTickerForPosition().Security[0] as Symbol);
				if (symbol == null) return;
				curSecurity = symbol.ConvertToCalnenoSymbol();
			}

			if (curSecurity == null) return;

			for (var index = 0; index < _eWrapper.Positions.Count; index++)
			{
				var res2 = ObjSave.GetSettingsFromTickerAdapter(index, brm, ref sett);
				// A missing ticker ends the whole method, skipping the ticker refresh, while
				// missing settings only skip this position.
				if (res2 == ErrorSet.NotResultTicker) return;
				if (res2 == ErrorSet.NotResultSettingIbTws || sett == null) continue;
				var trd = _eWrapper.Positions[index];
				// Empty dates are filled in: clearing date from server time, trade date from local
				// time, and a zero limit gets a fixed default.
				if (trd.DateClearing == DateTime.MinValue) trd.DateClearing = GetServerTime();
				if (lim.CurrLimit == 0) lim.CurrLimit = 2070080;
				if (trd.Date == DateTime.MinValue) trd.Date = DateTime.Now;
				trd.OpenPosition = 0;
				var pos =
					new CalnenoLibrary.Ets2Adapter<IBApi.Position, MoneyFuture>.Position(trd, curSecurity.ClassCode, lim, sett);
				SetPositionOnBook(brm, curSecurity, lim, pos);
				brm.SetStatePosition(GetServerTime(), sett as Settings, lim,
					pos.Position.DirectionBuySell.DirectionBuySellConvert(pos.Position.Quantity), brm.ListTiker);
				brm.SetCommonPosition();
				brm.SetRealPosition();
			}
			// Tickers that list brm among their robots; only those also in brm.ListTiker are
			// refreshed.
			var robHasContainsCurTiker =
				from t in ObjSave.Tickers
				from r in t.SecurityRobots
				where ReferenceEquals(r, brm)
				select t;
			foreach (var robotWithTiker in robHasContainsCurTiker)
			{
				if (brm.ListTiker.Any(t => ReferenceEquals(t, robotWithTiker)))
				{
					robotWithTiker.SetCommonPosition();
					robotWithTiker.SetRealPosition();
				}
			}
		}
		/// <summary>
		/// Sets market depth on tickers that list brm and are also in its ticker list.
		/// </summary>
		public override void SubScribeTickAndQuote(BaseRobotModel brm)
		{
			var robhasContainsCurTiker = from t in ObjSave.Tickers
										 from r in t.SecurityRobots
										 where ReferenceEquals(r, brm)
										 select t;
			foreach (var robotWithTiker in robhasContainsCurTiker.Where(robotWithTiker => brm.ListTiker.Any(t => ReferenceEquals(t, robotWithTiker))))
			{
				robotWithTiker.SetMarketDepth();
			}
		}
		/// <summary>
		/// The filter needs the robot's settings for this terminal, so a null robot or another
		/// terminal matches nothing. For each selected and running ticker it registers the
		/// security, starts polling, sets a three-day history window and requests history; other
		/// tickers are stopped and their first robot slot is cleared.
		/// </summary>
		private void Sibscribes(BaseRobotModel brm, string symbol)
		{
			var ter = brm?.FindInSetting<SettingsIbTws.Setings>().Ter as TerminalInfo;
			var listContains = from t in ObjSave.Tickers
							   from r in t.SecurityRobots
							   where ReferenceEquals(r, brm) && (ter != null) && ter.Id == _ibTwsItem.Id
							   select t;
			foreach (var robotWithTiker in listContains)
			{
				// Works on the ticker's first robot, which need not be brm.
				var curRob = robotWithTiker.SecurityRobots[0];
				var security = (robotWithTiker.Security[0] as Symbol).ConvertToCalnenoSymbol();


				if (brm.SelectSecurity.ContainsVal(security.SecCode, StringComparison.OrdinalIgnoreCase) && curRob.Isrunning)
				{
					_secyrutis.Add(security);
					curRob.Isrunning = true;
					curRob.TickSecurities = new List<TickerSecurity>
													{
														new TickerSecurity
														{
															ClientCode = _ibTwsItem.ClientCode,
															Security =  security
														}
													};
					brm.SetSelectedSecurity();
					brm.TypeOfTrade = TypeOfTradeEnum.RF;
					// A new worker starts only when none exists or the previous one is no longer
					// busy.
					if (woker == null || !woker.IsBusy)
					{
						var backWork = new BackgroundWorker();
						backWork.DoWork += Work;
						backWork.WorkerReportsProgress = true;
						backWork.WorkerSupportsCancellation = true;
						// A single worker polls market data under id 1001.
						backWork.RunWorkerAsync(robotWithTiker);
						woker = backWork;
					}
					_eWrapper.SettingLoading = true;
					_eWrapper.SetCurrentSecurity(security);

					// After a reconnect, requests open orders, automatic binding of open orders
					// and all executions (request id -1, no filter).
					if (_isReconnect)
					{
						_eWrapper.ClientSocket.reqOpenOrders();
						_eWrapper.ClientSocket.reqAutoOpenOrders(true);
						_eWrapper.ClientSocket.reqExecutions(-1, null);
					}
					// Computed from _startTime's day of year and year only on the first pass;
					// later calls reuse it.
					if (_timeEnd == DateTime.MinValue)
						_timeEnd = ServiceUtilities.ConvertToTime(_startTime.DayOfYear,
							_startTime.Year);
					_history.EndTime = _timeEnd;
					// The window starts three days before its end, so requests get Deep = 3.
					_history.BeginTime = _history.EndTime.AddDays(-3);

					#region HistoryIbTws

					if (_history.IsScanMarket)
					{
						_startTime = DateTime.Now;
						// The Started lists are emptied once DataProvider.Count reaches the number
						// of Started entries.
						if (DataProvider.Count >= DataProvider.Started.Cast<object>().Count())
						{
							DataProvider.Started.Cast<List<string>>().ForEach(l => l.Clear());
						}
						#region IsExistTikerInList
						// Groups queued requests by every time frame other than the current
						// history time frame.
						var listTf1Req = _listTf1Request.Where(tf => tf.TimeFrame != _history.TimeFrame)
							.GroupBy(x => x.TimeFrame, (key, list) => new
							{
								TimeFrame = key,
								Tfs = list.ToList()
							});
						foreach (var tfArray in listTf1Req)
						{
							// Securities that do not appear as Symbol in any request of the group;
							// those with fewer reads than requests get their read flags reset.
							// When none qualify, IsExistTiker is called once and the grouping loop
							// stops.
							var list1 = _history.SecurityForSubcribes.Where(t => tfArray.Tfs.All(s => !Equals(s.Symbol, t)))
								.ToList();
							if (list1.Any())
							{
								try
								{
									var list = list1.Where(s => s.IsReadHistory.Count < tfArray.Tfs.Count).ToList();
									if (list.Count == 0)
									{
										IsExistTiker(list1);
										list = list1.Where(s => s.IsReadHistory.Count < tfArray.Tfs.Count).ToList();
									}
									foreach (var item in list)
									{
										item.IsReadHistory = new List<bool>();
									}
								}
								catch (Exception ex)
								{
									Logger.Error($"Adapter: {ex.Message}");
								}
							}
							else
							{
								IsExistTiker(list1);
								break;
							}
						}
						#endregion
						// Every scanned security takes the robot's class code, falls back to
						// SecCode as Symbol, and is requested for history.
						for (var index = 0; index < _history.SecurityForSubcribes.Count; index++)
						{
							var tkr = _history.SecurityForSubcribes[index];
							tkr.ClasCode = curRob.CurSecurity.ClassCode;
							tkr.SecCode = tkr.SecCode;
							if (string.IsNullOrEmpty(tkr.Symbol))
								tkr.Symbol = tkr.SecCode;
							SubScribeHistory(EtsClassForTks(tkr), _history.Period, _history.TimeFrame, _history.TimeFrameTransform);
						}
					}
					else
					{
						// Without scanning, history is requested unless a queued request with
						// another time frame already has the same codes and donor.
						security.LocalCode = string.Empty;
						var sec = _listTf1Request.Where(tf => tf.TimeFrame != _history.TimeFrame)
							.Where(
								s =>
									s.SecCode == security.SecCode && s.ClasCode == security.ClassCode && s.Donor == security.Donor);
						if (!sec.Any())
							SubScribeHistory(security, _history.Period, _history.TimeFrame,
								_history.TimeFrameTransform);
					}
					#endregion
				}
				else
				{
					robotWithTiker.SecurityRobots[0].Isrunning = false;
					robotWithTiker.SecurityRobots[0] = null;
				}
			}
		}
		/// <summary>
		/// Compares Code+ClassCode+ServerType, trimmed and ignoring case, with the Started entries.
		/// A new request is queued only when the security's TimeFrameCan equals timeFrame, nothing
		/// has started and no queued request has the same SecCode and ClassCode. Otherwise history
		/// is read from DataRobot for "ClassCode|Code", starting one minute after the security's
		/// time.
		/// </summary>
		private void SubScribeHistory(ISecurity sec, int period, int timeFrame, string typeTimeFrame)
		{
			// The started entries are copied into a list of strings.
			var listtini = DataProvider.Started.Cast<string>().ToList();
			if (listtini == null) return;
			var cont = ((List<string>)listtini).Exists(s =>
				string.Equals(s.Trim(), sec.Code + sec.ClassCode + _ibTwsItem.ServerType, StringComparison.OrdinalIgnoreCase));
			var rt = _listTf1Request.Any(s => s.SecCode == sec.SecCode && s.ClasCode == sec.ClassCode);
			if (sec.TimeFrameCan == timeFrame && !cont && !rt)
			{
				var hostging = _ibTwsItem.ServerType;
				var countRequest = 1;
				var requestModel = new TimeFrame1MinRequestModel
				{
					SecCode = sec.Code,
					ClasCode = sec.ClassCode,
					SecTimeFrame = timeFrame,
					TimeFrame = timeFrame,
					HostRequest = hostging,
					CountRequest = countRequest,
					TypeTimeFrame = typeTimeFrame,
					TimeEnd = _history.EndTime,
					Deep = (int)(_history.EndTime - _history.BeginTime).TotalDays,
					Donor = sec.Donor,
					Period = period
				};

				// Queued before sending, so a later call for the same codes finds it in the
				// queued-request check.
				_listTf1Request.Add(requestModel);
				DataProvider.RequestHistoricalData(requestModel);
			}
			else
			{
				DataRobot.GetValueHistory(GetTimeFrame(timeFrame, typeTimeFrame), Math.Abs(period), sec.ClassCode.Trim() + '|' + sec.Code.Trim(), sec.Time.AddMinutes(1));
			}
		}
		#region found_history
		/// <summary>
		/// Maps a minute count to an IB bar-size string, e.g. 240 becomes "4 hour"; any value not
		/// listed, such as 45, falls back to "5 secs".
		/// </summary>
		public string GetTimeFrameForRequest(int timeFrame)
		{
			switch (timeFrame)
			{
				#region Min
				case 1:
					return "1 min";
				case 2:
					return "2 mins";
				case 3:
					return "3 mins";
				case 5:
					return "5 mins";
				case 10:
					return "10 mins";
				case 15:
					return "15 mins";
				case 20:
					return "20 mins";
				case 30:
					return "30 mins";
				#endregion
				#region Hour
				case 60:
					return "1 hour";
				case 60 * 2:
					return "2 hour";
				case 60 * 3:
					return "3 hour";
				case 60 * 4:
					return "4 hour";
				case 60 * 8:
					return "8 hour";
				#endregion
				#region Day
				case 60 * 24:
					return "1 day";
				#endregion
				default:
					return "5 secs";
			}
		}
		/// <summary>
		/// The cases are minute counts for a 30-day month (43200), a year (525600) and a week
		/// (10080); anything else gives "1 D".
		/// </summary>
		private string GetDuration(int timeFrame)
		{
			switch (timeFrame)
			{
				case 60 * 24 * 30:
					return "1 M";
				case 60 * 24 * 365:
					return "1 Y";
				case 60 * 24 * 7:
					return "1 W";
				default:
					return "1 D";
			}
		}
		public override List<ISecurity> GetTableCurrentParam()
		{
			return _eWrapper.GetCurrentSecSecurity();
		}
		public override List<ITick> GetTableAllTradesOrTick()
		{
			return null;
		}
		/// <summary>
		/// Each order's status is refreshed from its text before it is returned.
		/// </summary>
		public override List<IOrders> GetTableOrders()
		{
			var res = new List<IOrders>();
			if (_eWrapper.Orders.Count < 1) return res;
			foreach (var item in _eWrapper.Orders)
			{
				item.StatusFromString();
				res.Add(item);
			}
			return res;
		}
		public override List<IStop> GetTableStopOrders()
		{
			return new List<IStop>();
		}
		/// <summary>
		/// Keeps trades dated after _startTime; Side "BOT" in any case means buy, and every other
		/// value means sell.
		/// </summary>
		public override List<IDeals> GetTableDeals()
		{
			var res = new List<IDeals>();
			foreach (var item in _eWrapper.Trades.Where(item => item.Date > _startTime))
			{
				item.DirectionBuySell = item.Side.Equals("BOT", StringComparison.OrdinalIgnoreCase)
					? DirectionBuySell.Buy
					: DirectionBuySell.Sell;
				res.Add(new Deals(item));
			}
			return res;
		}
		public override List<ISecurity> GetTableOptions()
		{
			return _eWrapper.GetCurrentSecSecurity("MONEY");
		}
		public override List<IMoneyShares> GetTableLimitMoneyShares()
		{
			return null;
		}
		public override List<IPositionShares> GetTablePositionShares()
		{
			return null;
		}
		public override List<IMoneyFutures> GetTableLimitMoneyFurures()
		{
			return _eWrapper.GetAllLimitFutures();
		}
		public override List<IPositionFutures> GetTablePositionFutures()
		{
			return _eWrapper.GetAllPositionFutures();
		}
		/// <summary>
		/// Sends the time request, then polls every 50 ms on the calling thread until the wrapper
		/// reports a time, then returns it.
		/// </summary>
		public override DateTime GetServerTime()
		{
			_eWrapper.ClientSocket.reqCurrentTime();
			while (!_eWrapper.GetCurrentTime()) Thread.Sleep(50);
			return _eWrapper.CurrentTime;
		}
		/// <summary>
		/// Adds to _listSec, not to securityTable, and only when every table entry is non-null and
		/// not equal by Compare; an empty table always adds. It always returns true.
		/// </summary>
		public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
		{
			if (securityTable.All(t => t != null && !secItem.Compare(t)))
			{
				_listSec.Add(secItem as Symbol);
			}
			return true;
		}
		public override bool CheckAddSecurityToAll(ISecurity secItem)
		{
			return true;
		}
		/// <summary>
		/// These add methods deduplicate by reference and always return true.
		/// </summary>
		public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
		{
			if (positionSharesTable.All(t => !ReferenceEquals(t, posItem)))
				positionSharesTable.Add(posItem);
			return true;
		}
		public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
		{
			if (positionFutureTable.All(t => !ReferenceEquals(t, posItem)))
				positionFutureTable.Add(posItem);
			return true;
		}
		public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
		{
			if (moneyShareTable.All(t => !ReferenceEquals(t, moneyTiem)))
				moneyShareTable.Add(moneyTiem);
			return true;
		}
		public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
		{
			if (moneyFutureTable.All(t => !ReferenceEquals(t, moneyItem)))
				moneyFutureTable.Add(moneyItem);
			return true;
		}
		/// <summary>
		/// When the first security is a Symbol and an entry with the same TransactionID exists, the
		/// first such entry is updated and false is returned; otherwise the order is appended and
		/// true is returned.
		/// </summary>
		public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
		{
			if (orderItem.Security.Length > 0)
			{
				var symbol = orderItem.Security[0] as Symbol;
				if (symbol != null)
				{
					var curOrders = orderTable.Where(st => st.HasOrder.TransactionID == orderItem.TransactionID);
					foreach (var t in curOrders)
					{
						t.Price = orderItem.Price;
						t.Quantity = orderItem.Quantity;
						t.DateApiRegistered = orderItem.DateApiRegistered;
						t.Number = orderItem.Number;
						t.ClassCode = symbol.SecCode;
						return false;
					}
				}
			}
			orderTable.Add(orderItem);
			return true;
		}
		/// <summary>
		/// A matching open trade gets the new deal and false is returned; otherwise true is
		/// returned without touching dealTable.
		/// </summary>
		public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
		{
			var trade = tradesOpens.FirstOrDefault(e => e.Deal.Equals(dealItem));
			if (trade != null)
			{
				trade.Deal = dealItem;
				return false;
			}
			return true;
		}
		public override bool AddStop(List<IStop> stopTable, IStop stopItem)
		{
			return true;
		}
		/// <summary>
		/// When a terminal with this Id (ignoring case) already exists, connection fields are
		/// copied only if exactly one entry also matches the client code, and the method returns
		/// either way; otherwise this terminal is added. Both paths save only _history.
		/// </summary>
		public override void ExecuteUserConnector(string path)
		{
			if (ObjSave.Terminals.Select(bi => bi as TerminalInfo).Any(
				ts => ts != null && ts.Id.ToUpper() == _ibTwsItem.Id.ToUpper()))
			{
				var list = ObjSave.Terminals.Where(bi => bi as TerminalInfo != null && ((TerminalInfo)bi).Id.ToUpper() == _ibTwsItem.Id.ToUpper()
				&& ((TerminalInfo)bi).ClientCode.ToUpper() == _ibTwsItem.ClientCode.ToUpper())
					.Select(bi => bi as TerminalInfo).ToList();
				if (list.Count == 1)
				{
					var info = list[0];
					info.IsWinOpen = _ibTwsItem.IsWinOpen;
					info.IphAdapter = _ibTwsItem.IphAdapter;
					info.PortAdapter = _ibTwsItem.PortAdapter;
					info.ClientCode = _ibTwsItem.ClientCode;
					info.FullConnectPath = _ibTwsItem.FullConnectPath;
					info.FullRegistrationPath = _ibTwsItem.FullRegistrationPath;
					info.Path = _ibTwsItem.Path;
					SaveSettings();
				}
				return;
			}
			ObjSave.Terminals.Add(_ibTwsItem);
			SaveSettings();
		}
		public override List<string> GetTimeFramesSupplyData()
		{
			// One entry: the wrapper's security count followed by ".Secs", e.g. 4 gives "4.Secs".
			return new List<string>
			{
				_eWrapper.Secyrutis.Count + ".Secs"
			};
		}

		/// <summary>
		/// For "H1_60", _regimCandle becomes "60" and 60 is returned. Input without '_' throws, and
		/// text left over after the prefixes are removed must be a number.
		/// </summary>
		private int GetTimeFrame(string timeFrame)
		{
			_regimCandle = timeFrame.Split('_')[1];
			return Convert.ToInt32(timeFrame.Replace("M1_", "").Replace("M5_", "").Replace("M15_", "")
					.Replace("M30_", "")
				.Replace("H1_", ""));
		}
		/// <summary>
		/// Returns the first character, e.g. "H1_60" gives "H"; null or empty input gives "".
		/// </summary>
		private string GetTypeTimeFrame(string timeFrame)
		{
			if (!string.IsNullOrEmpty(timeFrame))
				return timeFrame.ToCharArray()[0].ToString();
			return string.Empty;
		}
		/// <summary>
		/// Parses the time frame, registers the source by type in upper case and loads history
		/// twice with "4001". It then polls every 250 ms until the history is received and candles
		/// arrive, with no time limit. Any exception is logged and null is returned.
		/// </summary>
		public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
		{
			try
			{
				var tf = GetTimeFrame(timeFrame);
				var ts = GetTypeTimeFrame(timeFrame);
				//регистрируем источник данных SuppliesData
				Registration(ts.ToUpper());

				LoadHistory(instr == null ? symbol.Code : instr.Symbol, GetTimeFrameForRequest(tf), "4001");
				LoadHistory(symbol.Code, GetTimeFrameForRequest(tf), "4001");

				while (!IsReceivedByTimeFrameHistorical())
					Thread.Sleep(250);
				var res = new List<long>();

				while (ds.CandleHistoric.Data.Count == 0)
				{
					Thread.Sleep(250);
				}
				if (ds.CandleHistoric.Data.Count > 0)
				{
					// для ИБ можно не отличать тф
					SetParams(tf, res, symbol.Code);
					ClearStruct();
					res.Sort();
					return new BelbeNor.Models.TimeFrameTransformModel.Candles { Data = ds.CandleHistoric.Data };
				}
			}
			catch (Exception ex)
			{
				Logger.Error($"Adapter2:{ex.Message}");
			}
			return null;
		}
		/// <summary>
		/// Durations 1, 5, 15 and 30 are the time frame times 3600 seconds, e.g. 15 gives 54000 S;
		/// every other value gives 2592000 S, which is 30 days.
		/// </summary>
		private string CheckDuration(int timeFrame, string typeTimeFrame)
		{
			switch (timeFrame)
			{
				case 1:
					return "3600 S";
				case 5:
					return "18000 S";
				case 15:
					return "54000 S";
				case 30:
					return "108000 S";
			}
			if (typeTimeFrame == "H" && timeFrame >= 60)
				return "2592000 S";
			return "2592000 S";
		}
		/// <summary>
		/// Does nothing for this terminal.
		/// </summary>
		public override void GetSymbolsSupplyData()
		{
		}
		#endregion
	}
}
