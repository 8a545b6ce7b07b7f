/*
 * Holds FIX MsgType (tag 35) codes for session and application messages, kept as strings rather
 * than chars.
 */
namespace CyleVia.Model
{
    public class MessageTypes
    {
        public const string Logon = "A";

        public const string Heartbeat = "0";

        public const string TestRequest = "1";

        public const string ResendRequest = "2";

        public const string TradingSessionStatus = "h";

        public const string ExecutionReport = "8";

        public const string OrderMassCancelReport = "r";

        public const string OrderCancelReject = "9";
    }
}
