/*
 * Supplies named string values for the adapter's operations. Each one is a static read-only field,
 * set by calling fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW with a numeric argument. The
 * fields fall into connectivity and time checks, market data, spot and margin trading and account
 * calls, futures calls, and user-stream calls. Several fields pass the same argument as another
 * field, and callers read the fields directly.
 */
using System.Runtime.CompilerServices;

namespace Adapter.CryptoMarket.CryptoBinance
{
    /// <summary>
    /// A static class cannot be instantiated, so every value is reached through the type name, such
    /// as EndPoints.NewOrder.
    /// </summary>
    public static class EndPoints
    {

        /// <summary>
        /// Static field initializers run in textual order during type initialization, so each
        /// lookup call runs once, and the field cannot be reassigned afterwards.
        /// </summary>
        public static readonly string TestConnectivity = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154020);
        public static readonly string CheckServerTime = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154048);
        /// <summary>
        /// The futures time check passes its own argument, 154076, rather than reusing the 154048
        /// passed for CheckServerTime.
        /// </summary>
        public static readonly string CheckServerTimeFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154076);
        //market
        public static readonly string OrderBook = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154106);
        public static readonly string PublicTrades = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154136);
        public static readonly string AggregateTrades = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154168);
        public static readonly string Candlesticks = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154206);
        public static readonly string TickerPriceChange24H = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154238);
        public static readonly string AllPrices = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154280);
        public static readonly string OrderBookTicker = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154332);

        public static readonly string TradingRules = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154394);
        public static readonly string NewOrder = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154438);
        /// <summary>
        /// CancelOrder passes 154438, the same argument as NewOrder, so changing only one of the
        /// two numbers separates these fields.
        /// </summary>
        public static readonly string CancelOrder = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154438);
        public static readonly string AllOrders = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154468);
        public static readonly string AccountInformation = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154506);
        public static readonly string TradeList = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154540);
        public static readonly string HistoryTrades = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154576);
        public static readonly string Withdraw = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154628);
        public static readonly string DepositAdress = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154676);
        public static readonly string AssetDetail = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154736);
        public static readonly string NewOrderMargin = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154790);
        /// <summary>
        /// CancelOrderMargin pairs with NewOrderMargin through the shared argument 154790, the same
        /// pattern as the spot order and cancel fields.
        /// </summary>
        public static readonly string CancelOrderMargin = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154790);
        public static readonly string CurrentOpenOrders = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154836);
        public static readonly string AllOrdersMargin = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154892);
        public static readonly string AccountInformationMargin = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154946);
        public static readonly string TradeListMargin = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(154996);

        /////======================FUTURES============================
        //TRADE API ENDPOINTS
        public static readonly string NewOrderFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155048);
        /// <summary>
        /// CancelOrderFutures passes 155048, the same argument as NewOrderFutures.
        /// </summary>
        public static readonly string CancelOrderFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155048);
        public static readonly string CurrentOpenOrdersFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155128);
        public static readonly string AllOrdersFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155218);
        public static readonly string AccountInformationFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155306);
        public static readonly string TradeListFutures = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155390);
        //STREAMING

        public static readonly string StartUserStream = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155480);
        /// <summary>
        /// KeepAliveUserStream passes 155480, the same argument as StartUserStream.
        /// </summary>
        public static readonly string KeepAliveUserStream = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155480);
        /// <summary>
        /// CloseUserStream also passes 155480, making it the third user-stream field on that
        /// argument, so all three change together if that number changes.
        /// </summary>
        public static readonly string CloseUserStream = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(155480);
    }
}
