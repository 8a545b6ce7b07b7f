using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock {
    /// <summary>
    /// Класс Отчет по результату выполнения обработки Заявки на снятие группы заявок (<see cref="OrderMassCancelRequest"/>).
    /// </summary>
    public class OrderMassCancelReport {
        /// <summary>
        /// Инструмент - спот.
        /// </summary>
        public const string ST_SPOT = "FXSPOT"; 

        /// <summary>
        /// Инструмент - своп.
        /// </summary>
        public const string ST_SWAP = "FXSWAP"; 

        /// <summary>
        /// Инструмент - форвард.
        /// </summary>
        public const string ST_FWD = "FXFWD"; 

        /// <summary>
        /// Инструмент - корзина.
        /// </summary>
        public const string ST_BKT = "FXBKT";

        /// <summary>
        /// Инструмент - РЕПО с ЦК.
        /// </summary>
        public const string ST_REPO_CCP = "REPO_CCP";

        /// <summary>
        /// Сторона - покупка.
        /// </summary>
        public const string SIDE_BUY = "1"; 
        
        /// <summary>
        /// Сторона - продажа.
        /// </summary>
        public const string SIDE_SELL = "2";

        /// <summary>
        /// Результат обработки запроса группы заявок - отказ.
        /// </summary>
        public const string MCRT_REJECTED = "0";

        /// <summary>
        /// Результат обработки запроса группы заявок - заявки сняты по инструменту.
        /// </summary>
        public const string MCRT_BY_SYMBOL = "1";

        /// <summary>
        /// Результат обработки запроса группы заявок - заявки сняты по всем инструментам.
        /// </summary>
        public const string MCRT_ALL = "7";

        /// <summary>
        /// Result of a mass-cancel request. Like the other model classes it is a passive holder,
        /// filled by a parser and read by callers.
        /// </summary>
        private DateTime? _updated;
        private string _clOrderId;
        private string _secondaryClOrderId;
        private string _orderId;
        private string _massCancelRequestType;
        private string _massCancelResponse;
        /// <summary>
        /// This RejectReasons is the nested enum of this class, not the one in OrderCancelReject.
        /// Its default 0 is NOT_SUPPORTED, so an unset reason reads as "not supported".
        /// </summary>
        private RejectReasons _rejectReason;
        private string _tradingSessionId;
        private string _symbol;
        /// <summary>
        /// Documented codes are 4 and 7, but any int or null is accepted.
        /// </summary>
        private int? _product;
        private string _cfiCode;
        /// <summary>
        /// ST_REPO_CCP is declared above but is not listed in the SecurityType summary. Values are
        /// free-form strings.
        /// </summary>
        private string _securityType;
        private string _side;
        private string _account;
        /// <summary>
        /// Starts out null, not as an empty list. Readers must check for null before iterating.
        /// </summary>
        private List<Party> _parties;
        private string _text;
        private DateTime? _transactTime;
        /// <summary>
        /// Time kept as an int, not a DateTime. The shown code does not define its encoding.
        /// </summary>
        private int? _origTime;
        
        /// <summary>
        /// Дата и время получения сообщения класса <see cref="OrderMassCancelReport"/> в рыночной подсистеме MicexFX.
        /// </summary>
        public DateTime ? Updated {
          get { return _updated; }
          set { _updated = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код заявки на снятие группы заявок.
        /// </summary>
        public string ClOrderID {
            get { return _clOrderId; }
            set { _clOrderId = value; }
        }
        
        /// <summary>
        /// Возвращает или задает альтернативный код заявки на снятие группы заявок.
        /// </summary>
        public string SecondaryClOrderID {
            get { return _secondaryClOrderId; }
            set { _secondaryClOrderId = value; }
        }

        /// <summary>
        /// Возвращает или задает системный код заявки на снятие группы заявок в торговой системе Срочного рынка.
        /// </summary>
        public string OrderID {
            get { return _orderId; }
            set { _orderId = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код запроса на снятие группы заявок.
        /// </summary>
        public string MassCancelRequestType {
            get { return _massCancelRequestType; }
            set { _massCancelRequestType = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код результата обработки Заявки на снятие группы заявок (<see cref="OrderMassCancelRequest"/>):
        /// <list type="bullet">
        ///   <item>
        ///     <description><see cref="MCRT_REJECTED"/> - Отказ выполнения заявки на снятие группы заявок,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="MCRT_BY_SYMBOL"/> - Все заявки по выбранному инструменту сняты (все отправленные клиентом заявки по этому инструменту со статусом отличным от "Не исполнена" сняты),</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="MCRT_ALL"/> - Все заявки в открытых торговых сессиях сняты (все отправленные клиентом в открытых торговых сессиях заявки по всем торгуемым инструментам со статусом отличным от "Не исполнена" сняты).</description>
        ///   </item>
        /// </list>
        /// </summary>
        public string MassCancelResponse {
            // A compared value of MCRT_REJECTED ("0") is the case in which RejectReason and Text
            // are expected to carry meaning.
            get { return _massCancelResponse; }
            set { _massCancelResponse = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код причины отказа Заявки на снятие группы заявок (<see cref="OrderMassCancelRequest"/>):
        /// <list type="bullet">
        ///   <item>
        ///     <description><see cref="RejectReasons.NOT_SUPPORTED"/> - запрос на снятие группы заявок не поддерживается,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="RejectReasons.BAD_SYMBOL"/> - не найден инструмент с указанным кодом, снятие групп заявок по этому инструменту не выполняется,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="RejectReasons.OTHER"/> - причина отказа не определена.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public RejectReasons RejectReason {
            get { return _rejectReason; }
            set { _rejectReason = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код торговой сессии, в которой была подана Заявка на снятие группы заявок (<see cref="OrderMassCancelRequest"/>).
        /// </summary>
        public string TradingSessionID {
            get { return _tradingSessionId; }
            set { _tradingSessionId = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код инструмента.
        /// </summary>
        public string Symbol {
            get { return _symbol; }
            set { _symbol = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код группы инструментов:
        /// <list type="bullet">
        ///   <item>
        ///     <description><code>4</code> - Валюта (например, USDRUB_TOM),</description>
        ///   </item>
        ///   <item>
        ///     <description><code>7</code> - Пара (например, USDKZT/RUB_TOM).</description>
        ///   </item>
        /// </list>
        /// </summary>
        public int? Product {
            get { return _product; }
            set { _product = value; }
        }
        
        /// <summary>
        /// Возвращает или задает флаг типа инструмента в формате ISO 10962:
        /// <list type="bullet">
        ///   <item>
        ///     <description><code>FXXXXX</code> - инструмент сформирован из валют,</description>
        ///   </item>
        ///   <item>
        ///     <description><code>FMXXXX</code> - инструмент сформирован из другого инструмента,</description>
        ///   </item>
        ///   <item>
        ///     <description><code>FUXXXX</code> - любой другой инструмент.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public string CFICode {
            get { return _cfiCode; }
            set { _cfiCode = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код типа инструмента:
        /// <list type="bullet">
        ///   <item>
        ///     <description><see cref="ST_SPOT"/> - спот,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="ST_SWAP"/> - своп,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="ST_FWD"/> - форвард,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="ST_BKT"/> - корзина.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public string SecurityType {
            get { return _securityType; }
            set { _securityType = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код операции сделки по заявке, которая выставлена на снятие группы заявок:
        /// <list type="bullet">
        ///   <item>
        ///     <description><see cref="SIDE_BUY"/> - покупка,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="SIDE_SELL"/> - продажа.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public string Side {
            get { return _side; }
            set { _side = value; }
        }
        
        /// <summary>
        /// Возвращает или задает счет, по которому должны быть сняты заявки с выбранного инструмента или по всем инструментам.
        /// </summary>
        public string Account {
            get { return _account; }
            set { _account = value; }
        }
        
        /// <summary>
        /// Возвращает или задает список дополнительных реквизитов.
        /// </summary>
        public List<Party> Parties {
            // The setter stores the caller's list reference as is. Later changes made through that
            // reference show up here.
            get { return _parties; }
            set { _parties = value; }
        }
        
        /// <summary>
        /// Возвращает или задает текст сообщения, содержащий подробное описание причины отказа.
        /// </summary>
        public string Text {
            get { return _text; }
            set { _text = value; }
        }
        
        /// <summary>
        /// Возвращает или задает дату и время снятия группы заявок.
        /// </summary>
        public DateTime ? TransactTime {
          get { return _transactTime; }
          set { _transactTime = value; }
        }
        
        /// <summary>
        /// Возвращает или задает время регистрации сообщения клиентом при отправке.
        /// </summary>
        public int ? OrigTime {
            get { return _origTime; }
            set { _origTime = value; }
        }

        /// <summary>
        /// Конструктор. Инициализация новой пустой заявки <see cref="OrderMassCancelReport"/>.
        /// </summary>
        public OrderMassCancelReport() { }

        /// <summary>
        /// Доп реквизиты.
        /// </summary>
        [XmlType(TypeName="Party8", Namespace="urn:order_mass_cancel_report:1.0")]
        public class Party { 
            /// <summary>
            /// The XmlType name "Party8" and its namespace keep this nested type apart from other
            /// Party types during XML serialization.
            /// </summary>
            private string _partyId;
            private string _partyIdSource;
            /// <summary>
            /// Stored as int rather than PartyRoles, so codes outside that enum are kept unchanged.
            /// </summary>
            private int _partyRole;

            /// <summary>
            /// Код реквизита.
            /// </summary>
            public string PartyID {
                get { return _partyId; }
                set { _partyId = value; }
            }
            
            /// <summary>
            /// Код источника кода реквизита.
            /// </summary>
            public string PartyIDSource {
                get { return _partyIdSource; }
                set { _partyIdSource = value; }
            }
            
            /// <summary>
            /// Код типа реквизита.
            /// </summary>
            public int PartyRole {
                get { return _partyRole; }
                set { _partyRole = value; }
            }
        }
        
        /// <summary>
        /// Код типа реквизита.
        /// </summary> 
        [XmlType(TypeName="PartyRoles8", Namespace="urn:order_mass_cancel_report:1.0")]
        public enum PartyRoles {
            /// <summary>
            /// Код типа реквизита - Клиентский код компании-исполнителя, для которой регистрируется заявка.
            /// </summary>
            EXECUTIVE_COMPANY = 1,
            
            /// <summary>
            /// Код типа реквизита - Внутренний код клиента-владельца счета в компании-инициаторе (используется в том случае, когда компания-участник является технической и заявки на ней регистрируются от имени ее нескольких клиентов).
            /// </summary>
            CLIENT_IDENTIFIER = 3,
            
            /// <summary>
            /// Код типа реквизита - Код трейдера клиента, исполнившего сделку через ETS.
            /// </summary>
            EXECUTIVE_TRADER = 12,
            
            /// <summary>
            /// Код типа реквизита - Клиентский код компании - контрагента заключенной сделки.
            /// </summary>
            CONTRAGENT_COMPANY = 17
        }
        
        /// <summary>
        /// Код причины отказа Заявки на снятие группы заявок.
        /// </summary>
        public enum RejectReasons {
            /// <summary>
            /// Не исполнен. Запрос на снятие группы заявок не поддерживается.
            /// </summary>
            NOT_SUPPORTED = 0,

            /// <summary>
            /// Не исполнен. Не найден инструмент с указанным кодом, снятие групп заявок по этому инструменту не выполняется.
            /// </summary>
            BAD_SYMBOL = 1,

            /// <summary>
            /// Не исполнен. Прочее.
            /// </summary>
            OTHER = 99,

            /// <summary>
            /// Не исполнен. Неизвестная ошибка в системе.
            /// </summary>
            UNKNOWN = -1
        }
    }
}
