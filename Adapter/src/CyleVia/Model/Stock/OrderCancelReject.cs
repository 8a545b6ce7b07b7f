using System;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock {
    /// <summary>
    /// Класс Отказ в отмене заявки (<see cref="Order"/>).
    /// </summary>
    public class OrderCancelReject {
        /// <summary>
        /// Статус отменяющее заявки (<see cref="Order"/>) - отказан.
        /// </summary>
        public const string OS_REJECTED = "8";

        /// <summary>
        /// Статус отменяющее заявки (<see cref="Order"/>) - исполнена.
        /// </summary>
        public const string OS_EXECUTED = "2";

        /// <summary>
        /// Статус отменяющее заявки (<see cref="Order"/>) - отменена.
        /// </summary>
        public const string OS_CANCELLED = "4";

        /// <summary>
        /// Тип - заявка на отмену заявки (<see cref="Order"/>).
        /// </summary>
        public const string RRT_CANCEL_REQUEST = "1";

        /// <summary>
        /// Тип - заявка на изменение параметров заявки (<see cref="Order"/>).
        /// </summary>
        public const string RRT_REPLACE_REQUEST = "2";

        /// <summary>
        /// Holds the exchange's refusal to cancel or replace an order. Every member is a plain
        /// get/set pair with no checks, so any string may be stored, including codes outside the
        /// OS_ and RRT_ constants.
        /// </summary>
        private DateTime? _updated;
        private string _orderId;
        private string _clOrderId;
        private string _origClOrderId;
        private string _orderStatus;
        private string _cancelRejectResponseTo;
        /// <summary>
        /// An enum field defaults to 0, which is TOO_LATE. An object that never had its reason set
        /// therefore reads as "too late", not as UNKNOWN (-1).
        /// </summary>
        private RejectReasons _cancelRejectReason;
        private string _text;
        /// <summary>
        /// Nullable, so a missing or unparsable transaction time stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _transactTime;
        /// <summary>
        /// This is a time stored as an int, not a DateTime. The shown code does not fix its unit or
        /// format.
        /// </summary>
        private int? _origTime;
        
        /// <summary>
        /// Дата и время получения сообщения класса <see cref="OrderCancelReject"/> в рыночной подсистеме.
        /// </summary>
        public DateTime? Updated {
          get { return _updated; }
          set { _updated = value; }
        }
        
        /// <summary>
        /// Возвращает или задает код отменяющей заявки.
        /// </summary>
        public string OrderID {
            get { return _orderId; }
            set { _orderId = value; }
        }

        /// <summary>
        /// Возвращает или задает присвоенный инициатором идентификатор отвечающей заявки.
        /// </summary>
        public string ClOrderID {
            get { return _clOrderId; }
            set { _clOrderId = value; }
        }

        /// <summary>
        /// Возвращает или задает присвоенный инициатором идентификатор отменяющей заявки.
        /// </summary>
        public string OrigClOrderID {
            get { return _origClOrderId; }
            set { _origClOrderId = value; }
        }

        /// <summary>
        /// Возвращает или задает статус отменяющей заявки. 
        /// </summary>
        public string OrderStatus {
            get { return _orderStatus; }
            set { _orderStatus = value; }
        }

        /// <summary>
        /// Возвращает или задает тип отвечаемого запроса:
        /// <list type="bullet">
        ///   <item>
        ///     <description><see cref="RRT_CANCEL_REQUEST"/> - запрос на отмену заявки,</description>
        ///   </item>
        ///   <item>
        ///     <description><see cref="RRT_REPLACE_REQUEST"/> - запрос на изменение параметров заявки.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public string CancelRejectResponseTo {
            // Meant to hold RRT_CANCEL_REQUEST or RRT_REPLACE_REQUEST, but nothing here rejects
            // other values.
            get { return _cancelRejectResponseTo; }
            set { _cancelRejectResponseTo = value; }
        }

        /// <summary>
        /// Возвращает или задает код причины отказа отменяющей заявки в исполнении.
        /// </summary>
        public RejectReasons CancelRejectReason {
            // The enum values are not contiguous (0, 1, 3, 6, 11, 99, -1). Casting a raw code with
            // no named member still succeeds and yields an unnamed enum value.
            get { return _cancelRejectReason; }
            set { _cancelRejectReason = value; }
        }

        /// <summary>
        /// Возвращает или задает текст сообщения, содержащий подробное описание причины отказа.
        /// </summary>
        public string Text {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Дата и время отказа в исполнении запроса.
        /// </summary>
        public DateTime? TransactTime {
          get { return _transactTime; }
          set { _transactTime = value; }
        }

        /// <summary>
        /// Возвращает или задает время регистрации сообщения клиентом при отправке.
        /// </summary>
        public int? OrigTime {
            get { return _origTime; }
            set { _origTime = value; }
        }

        /// <summary>
        /// Конструктор. Инициализация новой пустой заявки <see cref="OrderCancelReject"/>.
        /// </summary>
        public OrderCancelReject() { }
        
        /// <summary>
        /// Код причины отказа в исполнении заявки (<see cref="Order"/>).
        /// </summary>
        [XmlType(TypeName="RejectReasons1", Namespace="urn:order_candel_reject:1.0")]
        public enum RejectReasons {
            /// <summary>
            /// Не исполнен. Опоздали.
            /// </summary>
            TOO_LATE = 0,

            /// <summary>
            /// Не исполнен. Неизвестная заявка.
            /// </summary>
            UNKNOWN_REQUEST = 1,

            /// <summary>
            /// Не исполнен.
            /// </summary>
            AWAITING_REPLACE = 3,

            /// <summary>
            /// Не исполнен. Дублирующий запрос.
            /// </summary>
            DUPLICATE_REQUEST = 6,

            /// <summary>
            /// Не исполнен. Переполнение идентификатора.
            /// </summary>
            CL_ORDER_ID_OVERFLOW = 11,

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
