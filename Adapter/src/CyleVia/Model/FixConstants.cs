namespace CyleVia.Model
{
    /// <summary>
    /// Типы сообщений и теги FIX под именами, которыми их пишут построители сообщений
    /// </summary>
    public static class FixConstants
    {
        /// <summary> Разделитель пар tag=value </summary>
        public const char SOH = '\u0001';

        /// <summary>
        /// Heartbeat and logon take their values from MessageTypes; logout, new order and cancel
        /// request are the literal FIX MsgType values 5, D and F.
        /// </summary>
        public const string MT_HEARTBEAT = MessageTypes.Heartbeat;
        public const string MT_LOGON = MessageTypes.Logon;
        public const string MT_LOGOUT = "5";
        public const string MT_NEW_ORDER = "D";
        public const string MT_ORDER_CANCEL_REQUEST = "F";

        /// <summary>
        /// Each tag follows FixTags, so changing a value there changes what the message builders
        /// write under these names.
        /// </summary>
        public const int Account = FixTags.ACCOUNT;
        public const int ClOrderID = FixTags.CL_ORDER_ID;
        public const int OrderID = FixTags.ORDER_ID;
        public const int OrderQty = FixTags.ORDER_QUANTITY;
        public const int OrdType = FixTags.ORDER_TYPE;
        public const int Price = FixTags.PRICE;
        public const int Side = FixTags.SIDE;
        public const int Symbol = FixTags.SYMBOL;
        public const int Text = FixTags.TEXT;
        public const int TimeInForce = FixTags.TIME_IN_FORCE;
        public const int TransactTime = FixTags.TRANSACT_TIME;
        public const int HeartBtInt = FixTags.HEART_BEAT_INTERVAL;
        public const int MaxFloor = FixTags.MAX_FLOOR;
        public const int TestReqID = FixTags.TEST_REQUEST_ID;
        public const int ResetSeqNumFlag = FixTags.RESET_SEQUENCE_NUMBER_FLAG;
        /// <summary>
        /// CxlType is given directly as FIX tag number 125 instead of through FixTags.
        /// </summary>
        public const int CxlType = 125;
        public const int CashOrderQty = FixTags.CASH_ORDER_QUANTITY;
        public const int SecurityType = FixTags.SECURITY_TYPE;
        public const int EffectiveTime = FixTags.NEW_ORDER_EFFECTIVE_TIME;
        public const int TradingSessionID = FixTags.TRADING_SESSION_ID;
        public const int PriceType = FixTags.PRICE_TYPE;
        public const int PartyIDSource = FixTags.PARTY_ID_SOURCE;
        public const int PartyID = FixTags.PARTY_ID;
        public const int PartyRole = FixTags.PARTY_ROLE;
        public const int NoPartyIDs = FixTags.NUMBER_OF_PARTY_IDS;
        public const int Product = FixTags.PRODUCT;
        public const int CFICode = FixTags.CFI_CODE;
        public const int SecondaryClOrderID = FixTags.SECONDARY_CL_ORDER_ID;
        public const int Password = FixTags.PASSWORD;
    }
}
