using System;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock {
    /// <summary>
    /// Connection and session status notice. Status defaults to 0, which is not a member of
    /// TradingSessionStatuses, so a new object holds neither a named status nor UNKNOWN.
    /// </summary>
    public class TradingSessionStatus {
        private DateTime? _updated;
        private TradingSessionStatuses _tradingSessionStatus;
        private string _text;
        private string _tradingSessionId;

        /// <summary>
        /// Дата и время получения запроса в рыночной ФАСТ подсистеме.
        /// </summary>
        public DateTime? Updated {
            get { return _updated; }
            set { _updated = value; }
        }
        
        /// <summary>
        /// Статус соединения. Коды статусов:
        /// <list type="bullet">
        ///   <item>
        ///     <description><code>100</code> - установлено,</description>
        ///   </item>
        ///   <item>
        ///     <description><code>101</code> - потеряно,</description>
        ///   </item>
        ///   <item>
        ///     <description><code>102</code> - восстановлено без сброса номеров сообщений,</description>
        ///   </item>
        ///   <item>
        ///     <description><code>103</code> - восстановлено со сбросом номеров сообщений.</description>
        ///   </item>
        /// </list>
        /// </summary>
        public TradingSessionStatuses Status {
            // The codes 100 to 103 match the enum values, so a raw numeric code can be cast
            // straight to the enum.
            get { return _tradingSessionStatus; }
            set { _tradingSessionStatus = value; }
        }
        
        /// <summary>
        /// Сообщение с расшифровкой причины разрыва соединения (при разрыве соединения).
        /// </summary>
        public string Text {
            get { return _text; }
            set { _text = value; }
        }
        
        /// <summary>
        /// Код открытой торговой сессии.
        /// </summary>
        public string TradingSessionID {
            get { return _tradingSessionId; }
            set { _tradingSessionId = value; }
        }
        
        /// <summary>
        /// Конструктор. Инициализация нового пустого статуса.
        /// </summary>
        public TradingSessionStatus() { }

        /// <summary>
        /// Статус соединения. 
        /// </summary>
        public enum TradingSessionStatuses {
            /// <summary>
            /// Установлено.
            /// </summary>
            ESTABLISHED = 100,

            /// <summary>
            /// Потеряно.
            /// </summary>
            LOST = 101,

            /// <summary>
            /// Возобновлено без сброса номеров сообщений.
            /// </summary>
            RESTORED_NO_RESTART = 102,

            /// <summary>
            /// Возобновлено со сбросом номеров сообщений.
            /// </summary>
            RESTORED_RESTARTED = 103,

            /// <summary>
            /// Неизвестно.
            /// </summary>
            UNKNOWN = -1,

            Open = 1,

            Closed = 2,

            Halted = 3,

            PreOpen = 21,

            RandomClose = 24,

            Unknown = UNKNOWN
         } 
        }
}
