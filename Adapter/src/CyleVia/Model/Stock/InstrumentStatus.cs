/*
 * Plain data holder for a status update on one symbol: a time, a trading session ID and sub-ID, a
 * trading status, and an optional auction flag. Each is a pass-through property over a private
 * field with no checks. The TSSID codes and the status enum repeat those in InstrumentDefinition
 * with identical values, but this enum is a separate type, so moving a status between the two
 * models needs an explicit cast.
 */
using System;
using System.Xml.Serialization;

namespace CyleVia.Model.Stock
{
    public class InstrumentStatus
    {
        public const string TSSID_NO_TRADES = "NA";
        public const string TSSID_OPENING = "O";
        public const string TSSID_CLOSING = "C";
        public const string TSSID_CLOSING_FINAL = "F";
        public const string TSSID_NORMAL = "N";
        public const string TSSID_CLOSING_AUCTION = "L";
        public const string TSSID_DISCRETE_AUCTION = "I";
        public const string TSSID_LARGE_VOLUME_ACTION = "D";
        public const string TSSID_CLOSING_PRICE_TRADES = "E";

        /// <summary>
        /// Mapped in XML as SecurityTradingStatuses2 in its own namespace. Here too, 18 names both
        /// NO_TRADES and TRADES_CLOSED, and a new object holds 0, which is not a member.
        /// </summary>
        [XmlType(TypeName = "SecurityTradingStatuses2", Namespace = "urn:instrument_status:1.0")]
        public enum SecurityTradingStatuses : int
        {
            NO_TRADES = 18,
            OPENING_PERIOD = 118,
            TRADES_CLOSED = 18, /*!< Основные торги закрыты */
            CLOSING_PERIOD = 103,
            TRADE_PAUSE = 2,
            NORMAL_TRADE = 17,
            CLOSING_AUCTION = 102,
            LARGE_VOLUME_AUCTION = 106,
            DISCRETE_AUCTION = 107,
            CLOSING_PRICE_TRADES = 120,
            UNKNOWN = -1
        }

        private DateTime? _updated;
        private string _symbol;
        private string _tradingSessionId;
        private string _tradingSessionSubId;
        private SecurityTradingStatuses _securityTradingStatus;
        /// <summary>
        /// Has three states: null when no flag was set, otherwise true or false.
        /// </summary>
        private bool? _auctionIndicator;

        public DateTime? Updated { get => _updated; set => _updated = value; }
        public string Symbol { get => _symbol; set => _symbol = value; }
        public string TradingSessionID { get => _tradingSessionId; set => _tradingSessionId = value; }
        public string TradingSessionSubID { get => _tradingSessionSubId; set => _tradingSessionSubId = value; }
        public SecurityTradingStatuses SecurityTradingStatus { get => _securityTradingStatus; set => _securityTradingStatus = value; }
        public bool? AuctionIndicator { get => _auctionIndicator; set => _auctionIndicator = value; }
    }
}
