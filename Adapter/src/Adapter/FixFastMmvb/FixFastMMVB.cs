/*
 * Builds a channel listener from two files in the connector folder and drives its lifecycle.
 * Connect resolves both paths from _path, hands a new StockListener to Init, which keeps it in
 * _listener, then calls Run to start it and subscribe to its feeds before setting IsConnect.
 * Disconnect reads that same flag to decide whether to stop _listener. Run needs Init to have
 * stored a listener first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Adapter.Model;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace Adapter.FixFastMmvb
{
	/// <summary>
	/// Terminal adapter of the MOEX FIX/FAST market data: Connect starts the channel listener; the
	/// other overrides return fixed values: null for every table and lookup, true for every bool
	/// query and add, and nothing done for void members.
	/// </summary>
	public class FixFastMmvb : AbstractTerminal
	{
		#region Public Methods

		/// <summary>
		/// Папка коннектора: в ней сетевая конфигурация каналов и шаблоны FAST, которые читает Connect
		/// </summary>
		public FixFastMmvb(string path)
		{
			// The path is stored unchecked. A null path is allowed because Connect substitutes an
			// empty string.
			_path = path;
		}

		private readonly string _path;

		/// <summary>
		/// Файлы сетевой конфигурации каналов и шаблонов FAST в папке коннектора
		/// </summary>
		public const string NetworkConfigFile = "config.xml";
		public const string FastTemplateFile = "templates.xml";

		#endregion Public Methods

		public FixFastMmvb StaticFixFast;

		/// <summary>
		/// Тип терминала в настройках подключения
		/// </summary>
		public const string NameFixFast = "FixFastMmvb";

		/// <summary>
		/// Only Init assigns this field, and Run dereferences it without a null check. Calling Run
		/// before Init therefore throws NullReferenceException.
		/// </summary>
		private CyleVia.Connection.StockListener _listener;

		/// <summary>
		/// Прием рыночных данных FAST через слушателя каналов сетевой конфигурации
		/// </summary>
		public void Init(string networkConfig, string fastTemplate, CyleVia.Connection.StockListener listener)
		{
			_listener = listener;
		}

		/// <summary>
		/// Запускает прием и подписывается на все ленты каналов конфигурации
		/// </summary>
		public void Run()
		{
			// Start must come before the subscriptions. Each channel ID of the listener's
			// configuration is paired with each of its connection IDs; for example, 2 channels
			// with 3 connections each give 6 Subscribe calls. An empty channel list leaves the
			// listener started with no subscriptions.
			_listener.Start();
			foreach (var channel in _listener.Configuration.Channels)
				foreach (var connection in channel.Connections)
					_listener.Subscribe(channel.ID, connection.ID);
		}

		FileStream oxs;

		public override System.Collections.Generic.List<BelbeNor.Terminals.ITerminalInfo> GetTerminalSetting()
		{
			return null;
		}

		public override void DelTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
		{
		}

		public override void AddTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
		{
		}

		public override void ExecutePartialOrders(BaseRobotModel brmodel)
		{
		}

		/// <summary>
		/// Слушатель каналов по сетевой конфигурации и шаблонам FAST из папки коннектора начинает прием
		/// </summary>
		public override bool Connect()
		{
			try
			{
				// Path.Combine with an empty first part returns the bare file name. With no folder
				// set, config.xml and templates.xml are therefore resolved against the process's
				// current directory.
				var networkConfig = Path.Combine(_path ?? "", NetworkConfigFile);
				var fastTemplate = Path.Combine(_path ?? "", FastTemplateFile);
				Init(networkConfig, fastTemplate, new CyleVia.Connection.StockListener(networkConfig, fastTemplate));
				Run();
				// IsConnect becomes true only after listener construction, Start and every
				// Subscribe call have completed without throwing.
				IsConnect = true;
			}
			catch (Exception ex)
			{
				// A failure in construction, Start or Subscribe is reported through
				// TerminalMessage with a "FixFast: " prefix and is not rethrown. The caller learns
				// the outcome only from the returned flag.
				TerminalMessage(this, new MessageEventArgs { Message = "FixFast: " + ex.Message });
				IsConnect = false;
			}
			return IsConnect;
		}

		public override bool GetConnecTerminalToServer(BaseRobotModel brm)
		{
			return true;
		}

		public override void Disconnect()
		{
			// Stop runs only while IsConnect is true, which this class sets only after Run
			// succeeded. The flag is cleared either way, so a second Disconnect does not call Stop
			// again.
			if (IsConnect)
				_listener.Stop();
			IsConnect = false;
		}

		public override ISecurity GetSecurity(string instrument, string classCode)
		{
			return null;
		}

		public override List<IOrders> GetOrders()
		{
			return null;
		}

		public override List<IOrders> GetOrders(string clientCode, string instrument)
		{
			return null;
		}

		public override IList<IStop> GetStops()
		{
			return null;
		}

		public override IList<IStop> GetStops(string clientCode, string account)
		{
			return null;
		}

		public override void SaveSettings()
		{
		}

		public override void LoadSettings()
		{
		}

		/// <summary>
		/// Nothing is sent through the listener, and null is returned for every trade and parameter
		/// set.
		/// </summary>
		public override string TransactionOrder(ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
		{
			return null;
		}

		#region cgate

		public override void ExecuteUserConnector(string path)
		{
		}

		public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, ParamOfTransactionModel paramOfTransaction)
		{
			return true;
		}

		public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
		{
		}

		public override void SetDealTradeList(BaseRobotModel brm)
		{
		}

		public override void GetStatusAndBalanceOrder(BaseRobotModel ld)
		{
		}

		public override void GetPositionFromTradeList(BaseRobotModel brm)
		{
		}
		public override void SubScribeTickAndQuote(BaseRobotModel brm)
		{
		}

		public override List<ISecurity> GetTableCurrentParam()
		{
			return null;
		}

		public override List<BelbeNor.Table.ITick> GetTableAllTradesOrTick()
		{
			return null;
		}

		public override List<IOrders> GetTableOrders()
		{
			return null;
		}

		public override List<IStop> GetTableStopOrders()
		{
			return null;
		}

		public override List<IDeals> GetTableDeals()
		{
			return null;
		}

		public override List<ISecurity> GetTableOptions()
		{
			return null;
		}

		public override List<BelbeNor.Table.IMoneyShares> GetTableLimitMoneyShares()
		{
			return null;
		}

		public override List<IPositionShares> GetTablePositionShares()
		{
			return null;
		}

		public override List<IMoneyFutures> GetTableLimitMoneyFurures()
		{
			return null;
		}

		public override List<IPositionFutures> GetTablePositionFutures()
		{
			return null;
		}

		public override DateTime GetServerTime()
		{
			// default(DateTime) is DateTime.MinValue, not a clock reading. Callers get that value
			// whether or not Connect succeeded.
			return default(DateTime);
		}

		#endregion cgate

		#region Добавление таблиц в Cgate

		public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
		{
			return true;
		}

		public override bool CheckAddSecurityToAll(BelbeNor.Table.ISecurity secItem)
		{
			return true;
		}

		public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
		{
			return true;
		}

		public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
		{
			return true;
		}

		public override bool AddMoneyShare(List<BelbeNor.Table.IMoneyShares> moneyShareTable, BelbeNor.Table.IMoneyShares moneyTiem)
		{
			return true;
		}

		public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
		{
			return true;
		}

		public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
		{
			return true;
		}

		public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
		{
			return true;
		}

		public override bool AddStop(List<IStop> stopTable, IStop stopItem)
		{
			return true;
		}

		#endregion Добавление таблиц в Cgate

		#region Данные

		public override List<string> GetTimeFramesSupplyData()
		{
			return null;
		}

		public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
		{
			return null;
		}

		public override void GetSymbolsSupplyData()
		{
		}

		#region Данные Cgate

		private void ua(string channel, string feed, Type type, dynamic obj)
		{
		}

		#endregion Данные Cgate

		#endregion Данные
	}
}
