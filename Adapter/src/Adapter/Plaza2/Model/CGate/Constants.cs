/*
 * Holds the Plaza2 stream table column names as compile-time string constants. The replID,
 * replRev, replAct, event_id, sess_id, event_type and message values equal the keys that the
 * system-events row reads from mes.table, though it writes them there as literals rather than
 * using these constants.
 */
namespace Adapter.Plaza2.Model.CGate
{
    /// <summary>
    /// Имена полей таблиц потоков Plaza2
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Being const, these values are copied into referencing code at compile time, so a change
        /// here reaches other assemblies only when they are rebuilt.
        /// </summary>
        public const string ReplId = "replID";
        public const string ReplRev = "replRev";
        public const string ReplAct = "replAct";
        public const string SessId = "sess_id";
        public const string ClientCode = "client_code";
        public const string SettlementAccount = "settlement_account";
        public const string Share = "share";
        public const string AmountBeg = "amount_beg";
        public const string Vm = "vm";
        public const string Premium = "premium";
        public const string Pay = "pay";
        public const string FeeFut = "fee_fut";
        public const string FeeOpt = "fee_opt";
        public const string Go = "go";
        public const string AmountEnd = "amount_end";
        public const string Free = "free";
        public const string ExtReserve = "ext_reserve";
        public const string RateId = "rate_id";
        public const string Rate = "rate";
        public const string Moment = "moment";
        public const string Signs = "signs";
        public const string EventId = "event_id";
        public const string EventType = "event_type";
        public const string Message = "message";
        /// <summary>
        /// This is only a column name string; it shares its name with Adapter.ServerTime, which
        /// holds a DateTime value.
        /// </summary>
        public const string ServerTime = "server_time";
    }
}
