using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace CyleVia.Model.Builders
{
	/// <summary> Сборка новой заявки в формате FIX </summary>
	public class NewOrderBuilder : BaseBuilder
	{
		#region Types

		/// <summary> Варианты формата цены </summary>
		[XmlType(TypeName = "PriceTypes", Namespace = "urn:new_order_builder:1.0")]
		public enum PriceTypes
		{
			/// <summary> Неизвестный </summary>
			UNKNOWN = -1,

			/// <summary> Процентная ставка </summary>
			PERCENTS = 1,

			/// <summary> Цена за единицу </summary>
			PER_SHARE = 2,

			/// <summary> По доходности </summary>
			PROFITABILITY = 9
		}

		/// <summary> Параметры сторон (участников) сделки </summary>
		[XmlType(TypeName = "PartyRoles", Namespace = "urn:new_order_builder:1.0")]
		public enum PartyRoles
		{
			/// <summary> Исполняющая фирма </summary>
			EXECUTIVE_COMPANY = 1, 
			/// <summary> Идентификатор клиента </summary>
			CLIENT_IDENTIFIER = 3, 
			/// <summary> Исполняющий трейдер </summary>
			EXECUTIVE_TRADER = 12,
			/// <summary> Фирма контрагента </summary>
			CONTRAGENT_COMPANY = 17
		}



		/// <summary> Параметры сторон (участников сделки) </summary>
		[XmlRoot("Party", Namespace = "urn:new_order_builder:1.0")]
		public class Party
		{
			private string _partyId;
			private string _partyIdSource;
			private int _partyRole;

			/// <summary> id of (party)participant of trade session </summary>
			public string PartyID { get { return _partyId; } set { _partyId = value; } }
			/// <summary> source of id PartyID </summary>
			public string PartyIDSource { get { return _partyIdSource; } set { _partyIdSource = value; } }
			/// <summary> PartyRole (интерпретация PartyID) </summary>
			public int PartyRole { get { return _partyRole; } set { _partyRole = value; } }
		}
		#endregion

		#region Fields

		// Constant section

		/// <summary> Type of trading session: SPOT - спот (срок исполнения - T+2) </summary>
		public const string ST_SPOT = "FXSPOT";

		/// <summary> Type of trading session: SWAP - своп </summary>
		public const string ST_SWAP = "FXSWAP";

		/// <summary> Type of trading session: FORWARD - форвард (срок исполнения - более T+2)</summary>
		public const string ST_FWD = "FXFWD";

		/// <summary> Type of trading session: BASKET - бакет </summary>
		public const string ST_BKT = "FXBKT";

		/// <summary> Type of trading session: REPO_CCP </summary>
		public const string ST_REPO_CCP = "REPO_CCP";

		/// <summary> Side of Buy trades </summary>
		public const string SIDE_BUY = "1";

		/// <summary> Side of Selling trades </summary>
		public const string SIDE_SELL = "2";

		/// <summary> Market Order Type</summary>
		public const string OT_MARKET = "1";

		/// <summary> Limit Order Type</summary>
		public const string OT_LIMIT = "2";

		/// <summary> Weighted Average Order Type</summary>
		public const string OT_WEIGHTED_AVERAGE = "W";

		/// <summary> Снимается в конце торгового дня</summary>
		public const string TIF_IN_DAY = "0";

		/// <summary> Часть исполнилась, остальное - снимается </summary>
		public const string TIF_DROP_REMAINDER = "3";

		/// <summary> Если нельзя исполнить всю, то снимается вся</summary>
		public const string TIF_FULL_OR_DROP = "4";
		#endregion

		/// <summary>
		/// The trailing numbers name the FIX tag each field fills, e.g. 38 for the order quantity.
		/// </summary>
		private string             _clOrderId;              //  11: ID заявки
		private List<Party>        _parties;                // A15: список сторон
		private string             _account;                //  1: код субфонда, по которой необходимо связать заявку
		private int?               _maxFloor;               //111: максимальный показываемый объём
		private string             _secondaryClOrderId;     // 526: единый номер заявки для связывания
		private List<string>       _tradingSessionIds;      // 336: идентификаторы торговых сессий
		private string             _symbol;                 //  55: Код инструмента
		private int?               _product;                // 460: Код типа инструмента
		private string             _cfiCode;                // 461: Код типа инструмента
		private string             _securityType;           //167: Код типа инструмента
		private string             _side;                   // 54: Покупка/Продажа
		private DateTime           _transactTime;           // 60: Реальное локальное время регистрации заявки
		private int                _orderQuantity;          // 38: Объём покупки или продажи
		private double?            _cashOrderQuantity;      // 152: Объём покупки или продажи (в валюте расчётов)
		private string             _orderType;              // 40: Тип заявки
		private PriceTypes         _priceType = PriceTypes.UNKNOWN; // 423: Формат цены
		private decimal            _price;                  // 44: Цена
		private string             _timeInForce;            // 59: Срок действия заявки
		private DateTime?          _effectiveTime;          // 168: Время вступления в силу

		/// <summary> ID заявки </summary>
		public string        ClOrderID { get { return _clOrderId; } set { _clOrderId = value; } }
		/// <summary> Список сторон </summary>
		public List<Party>   Parties { get { return _parties; } set { _parties = value; } }
		/// <summary> вход: код субфонда, по которой необходимо связать заявку </summary>
		public string        Account { get { return _account; } set { _account = value; } }
		/// <summary> Максимальный показываемый объём </summary>
		public int?          MaxFloor { set { _maxFloor = value; } get { return _maxFloor; } }
		/// <summary> Единый номер (для связывания встречных позиций) </summary>
		public string        SecondaryClOrderID { get { return _secondaryClOrderId; } set { _secondaryClOrderId = value; } }
		/// <summary> Список идентификаторов торговых сессий </summary>
		public List<string>  TradingSessionIDs { get { return _tradingSessionIds; } set { _tradingSessionIds = value; } }
		/// <summary> Код инструмента </summary>
		public string        Symbol { get { return _symbol; } set { _symbol = value; } }
		/// <summary> Продукт </summary>
		public int?          Product { set { _product = value; } get { return _product; } }
		/// <summary> Код CFI </summary>
		public string        CFICode { get { return _cfiCode; } set { _cfiCode = value; } }
		/// <summary> Код типа инструмента </summary>
		public string        SecurityType { get { return _securityType; } set { _securityType = value; } }
		/// <summary> Покупка/продажа вход/выход: клиент покупает или продаёт валюту сделки</summary>
		public string        Side { get { return _side; } set { _side = value; } }
		/// <summary> Реальное локальное (рабочее) время регистрации заявки </summary>
		public DateTime      TransactTime { get { return _transactTime; } set { _transactTime = value; } }
		/// <summary>Количество </summary>
		public int           OrderQuantity { get { return _orderQuantity; } set { _orderQuantity = value; } }
		/// <summary> Объём покупки или продажи (в валюте расчётов) </summary>
		public double?       CashOrderQuantity { set { _cashOrderQuantity = value; } get { return _cashOrderQuantity; } }
		/// <summary> Тип заявки</summary>
		public string        OrderType { get { return _orderType; } set { _orderType = value; } }
		/// <summary> Способ задания цены </summary>
		public PriceTypes    PriceType { get { return _priceType; } set { _priceType = value; } }
		/// <summary> Цена для сделки приведена как задано в параметре PriceType.</summary>
		public decimal       Price { get { return _price; } set { _price = value; } }
		/// <summary> Срок действия заявки </summary>
		public string        TimeInForce { get { return _timeInForce; } set { _timeInForce = value; } }
		/// <summary> Время вступления в силу </summary>
		public DateTime?     EffectiveTime { set { _effectiveTime = value; } get { return _effectiveTime; } }


		/// <summary> ctor </summary>
		public NewOrderBuilder()
		{
			MessageType = FixConstants.MT_NEW_ORDER;
		}

		///  <summary> Собрать тело сообщения </summary>
		public override void MainData(FixMessage msg)
		{
			if (msg == null) return;

			//ID транзакции
			if (ClOrderID != null) msg[FixConstants.ClOrderID] = ClOrderID;

			//Теги FIX
			if (SecondaryClOrderID   != null) msg[FixConstants.SecondaryClOrderID  ] = SecondaryClOrderID;
			if (TradingSessionIDs    != null)
			{
				foreach (var tradingSessionId in TradingSessionIDs)
					msg[FixConstants.TradingSessionID] = tradingSessionId;
			}
			if (SecurityType         != null) msg[FixConstants.SecurityType        ] = SecurityType;
			if (CFICode              != null) msg[FixConstants.CFICode             ] = CFICode;
			if (Account              != null) msg[FixConstants.Account             ] = Account;
			// The nullable's ToString gives the number text, e.g. 500 becomes "500".
			if (MaxFloor             != null) msg[FixConstants.MaxFloor            ] = MaxFloor.ToString();
			if (Product              != null) msg[FixConstants.Product             ] = Product.ToString();
			if (Symbol               != null) msg[FixConstants.Symbol              ] = Symbol;
			if (Side                 != null) msg[FixConstants.Side                ] = Side;
			if (OrderType            != null) msg[FixConstants.OrdType             ] = OrderType;
			if (TimeInForce          != null) msg[FixConstants.TimeInForce         ] = TimeInForce;
			// EffectiveTime is written only when it has a value and goes through the same
			// formatter as TransactTime.
			if (EffectiveTime        != null) msg[FixConstants.EffectiveTime       ] = Utils.DateTimeToTagToStr(EffectiveTime.Value);
			// Zero or negative quantity is treated as unset and the OrderQty tag is left out.
			if (OrderQuantity         > 0   ) msg[FixConstants.OrderQty            ] = OrderQuantity.ToString();
			// The double is formatted with the invariant culture, so a fraction like 1.5 always
			// comes out with a dot separator.
			if (CashOrderQuantity    != null) msg[FixConstants.CashOrderQty        ] = CashOrderQuantity.Value.ToString(CultureInfo.InvariantCulture);
			// An unassigned TransactTime stays at DateTime.MinValue and is skipped rather than
			// sent as that date.
			if (TransactTime        != default(DateTime))
				                             msg[FixConstants.TransactTime         ] = Utils.DateTimeToTagToStr(TransactTime);
			// UNKNOWN suppresses the tag; any other value is sent as its number, e.g. PER_SHARE
			// becomes "2". A new builder starts at UNKNOWN, so it sends no tag unless
			// PriceType is assigned.
			if (PriceType            != PriceTypes.UNKNOWN)
				                             msg[FixConstants.PriceType            ] = ((int) PriceType).ToString();
			// Price goes out only when positive, so a zero or negative price never appears; the
			// text comes from decimal.ToString with the invariant culture, so the decimal
			// separator is a dot.
			if (Price                 > 0   ) msg[FixConstants.Price                ] = Price.ToString(CultureInfo.InvariantCulture);
			if (Parties              != null)
			{
				for (var i = 0; i < Parties.Count; ++i)
				{
					// The group count is written once before the entries, only when the list is
					// non-empty; an empty list sends no NoPartyIDs tag.
					if (i == 0) msg[FixConstants.NoPartyIDs] = Parties.Count.ToString();

					// Each party repeats the same three tags, so order matters: source, id, role
					// per entry, in list order. A null PartyIDSource or PartyID is assigned as
					// null.
					msg[FixConstants.PartyIDSource] = Parties[i].PartyIDSource;
					msg[FixConstants.PartyID      ] = Parties[i].PartyID;
					// PartyRole is a plain int, so any value is sent; the PartyRoles enum only
					// names the common ones, e.g. CLIENT_IDENTIFIER is 3.
					msg[FixConstants.PartyRole    ] = Parties[i].PartyRole.ToString();
				}
			}
			
		}
	}
}
