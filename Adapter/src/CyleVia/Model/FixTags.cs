namespace CyleVia.Model
{
public class FixTags
{
    public const int ACCOUNT	= 1;
    public const int AVERAGE_PRICE	= 6;
    /// <summary>
    /// Tags 7 and 16 bound the sequence numbers asked for in a resend request; in the standard, 16
    /// set to 0 means no upper bound.
    /// </summary>
    public const int BEGIN_SEQUENCE_NUMBER	= 7;
    /// <summary>
    /// Tags 8, 9 and 10 frame a standard FIX message: 8 comes first, 9 holds the body length in
    /// bytes, and 10 comes last with the checksum.
    /// </summary>
    public const int BEGIN_STRING	= 8;
    public const int BODY_LENGTH	= 9;
    public const int CHECKSUM	= 10;
    /// <summary>
    /// Tags 11, 37, 38, 39, 40, 44 and 54 describe orders and their execution reports. Tag 41 names
    /// the earlier client order id that a cancel or replace request refers to.
    /// </summary>
    public const int CL_ORDER_ID	= 11;
    public const int COMMISSION	= 12;
    public const int COMMISSION_TYPE	= 13;
    public const int CUMULATIVE_QUANTITY	= 14;
    public const int CURRENCY	= 15;
    public const int END_SEQUENCE_NUMBER	= 16;
    public const int EXECUTION_ID	= 17;
    public const int SECURITY_ID_SOURCE	= 22;
    public const int LAST_PRICE	= 31;
    public const int LAST_QUANTITY	= 32;
    /// <summary>
    /// Tags 34, 49, 52 and 56 are standard header fields: sequence number, sender, sending time and
    /// target.
    /// </summary>
    public const int MESSAGE_SEQUENCE_NUMBER	= 34;
    public const int MSG_TYPE	= 35;
    public const int ORDER_ID	= 37;
    public const int ORDER_QUANTITY	= 38;
    public const int ORDER_STATUS	= 39;
    public const int ORDER_TYPE	= 40;
    public const int ORIGINAL_CLIENT_ORDER_ID	= 41;
    public const int PRICE	= 44;
    public const int SENDER_COMPUTER_ID	= 49;
    /// <summary>
    /// Declared after 49. Declaration order has no effect, since each constant is used by name.
    /// </summary>
    public const int SECURITY_ID	= 48;
    public const int SENDING_TIME	= 52;
    public const int SIDE	= 54;
    public const int SYMBOL	= 55;
    public const int TARGET_COMPUTER_ID	= 56;
    public const int TEXT	= 58;
    public const int TIME_IN_FORCE	= 59;
    public const int TRANSACT_TIME	= 60;
    public const int SETTL_DATE	= 64;
    public const int REPEAT_SEQUENCE	= 83;
    /// <summary>
    /// In the standard, 98, 108 and 141 are logon fields; 553 and 554 also travel in logon.
    /// </summary>
    public const int ENCRYPT_METHOD	= 98;
    /// <summary>
    /// Tags 102 and 103 carry reason codes in cancel rejects and rejected execution reports.
    /// </summary>
    public const int CANCEL_REJECT_REASON	= 102;
    public const int ORDER_REJECT_REASON	= 103;
    public const int SECURITY_DESC	= 107;
    public const int HEART_BEAT_INTERVAL	= 108;
    public const int MAX_FLOOR	= 111;
    public const int TEST_REQUEST_ID	= 112;
    public const int SETTL_CURRENCY	= 120;
    public const int NUMBER_OF_MISC_FEES	= 136;
    public const int MISC_FEE_AMOUNT	= 137;
    public const int MISC_FEE_TYPE	= 139;
    public const int RESET_SEQUENCE_NUMBER_FLAG	= 141;
    public const int EXECUTION_TYPE	= 150;
    public const int LEAVES_QUANTITY	= 151;
    public const int CASH_ORDER_QUANTITY	= 152;
    public const int ACQUIRED_INTEREST_AMOUNT	= 159;
    public const int SECURITY_TYPE	= 167;
    public const int NEW_ORDER_EFFECTIVE_TIME	= 168;
    public const int COUPON_RATE	= 223;
    public const int COUPON_PAYMENT_DATE	= 224;
    public const int YEILD	= 236;
    /// <summary>
    /// Tag 268 counts market data entries, each made of tags from the 269 to 279 block below.
    /// FindByTag with an advancing start walks them in order.
    /// </summary>
    public const int NUMBER_OF_MARKET_DATA_ENTRIES = 268;
    public const int MD_ENTRY_TYPE = 269;
    public const int MD_ENTRY_PRICE = 270;
    public const int MD_ENTRY_SIZE = 271;
    public const int MD_ENTRY_DATE = 272;
    public const int MD_ENTRY_TIME = 273;
    public const int QUOTE_CONDITION = 276;
    public const int TRADE_CONDITION = 277;
    public const int MD_ENTRY_ID = 278;
    public const int MD_UPDATE_ACTION = 279;
    public const int OPEN_CLOSE_SETTL_FLAG = 286;
    public const int SECURITY_TRADING_STATUS = 326;
    public const int TRADING_SESSION_ID	= 336;
    public const int TRADING_SESSION_STATUS	= 340;
    public const int MESSAGE_ENCODING	= 347;
    public const int ENCODED_SECURITY_DESC	= 351;
    public const int EXECUTION_RESTATEMENT_REASON	= 378;
    /// <summary>
    /// Like every NUMBER_OF tag here, 386 is the entry count of a repeating group.
    /// </summary>
    public const int NUMBER_OF_TRADING_SESSIONS = 386;
    public const int PRICE_TYPE	= 423;
    public const int CANCEL_REJECT_RESPONSE_TO	= 434;
    public const int PARTY_ID_SOURCE	= 447;
    public const int PARTY_ID	= 448;
    public const int NET_CHANGE_WITH_PREVIOUS_DAY	= 451;
    public const int PARTY_ROLE	= 452;
    /// <summary>
    /// Tag 453 counts parties, each given by 448, 447 and 452.
    /// </summary>
    public const int NUMBER_OF_PARTY_IDS = 453;
    public const int PRODUCT	= 460;
    public const int CFI_CODE	= 461;
    public const int SECONDARY_CL_ORDER_ID	= 526;
    public const int MASS_CANCEL_REQUEST_TYPE	= 530;
    public const int MASS_CANCEL_RESPONSE	= 531;
    public const int MASS_CANCEL_REJECT_REASON	= 532;
    public const int MATURITY_DATE	= 541;
    public const int USERNAME	= 553;
    public const int PASSWORD	= 554;
    public const int ROUND_LOT	= 561;
    public const int TRADING_SESSION_SUB_ID	= 625;
    public const int WORKING_INDICATOR	= 636;
    /// <summary>
    /// Tag 768 counts entries made of 769 and 770.
    /// </summary>
    public const int NUMBER_OF_TRADE_REGISTRATION_TIMESTAMPS	= 768;
    public const int TRADE_REGISTRATION_TIMESTAMP	= 769;
    public const int TRADE_REGISTRATION_TYPE	= 770;
    /// <summary>
    /// Tag 870 counts entries made of 871 and 872.
    /// </summary>
    public const int NUMBER_OF_INSTRUMENT_ATTRIBUTES	= 870;
    public const int INSTRUMENT_ATTRIBUTE_TYPE	= 871;
    public const int INSTRUMENT_ATTRIBUTE_VALUE	= 872;
    public const int MIN_PRICE_INCREMENT	= 969;
    /// <summary>
    /// Tags 1128 and 1137 carry application version ids; in the standard, 1137 is sent in logon.
    /// </summary>
    public const int APPLICATION_VERSION_ID	= 1128;
    public const int DEFAULT_APPLICATION_VERSION_ID	= 1137;
    /// <summary>
    /// Tags 1309 and 1310 are also entry counts of repeating groups.
    /// </summary>
    public const int NUMBER_OF_TRADING_SESSION_RULES	= 1309;
    public const int NUMBER_OF_MARKET_SEGMENTS	= 1310;
    public const int MD_SECURITY_TRADING_STATUS	= 1682;
    /// <summary>
    /// Tags from 5000 to 9999 lie in the FIX user-defined range, so their meaning comes from the
    /// counterparty's specification, not the standard.
    /// </summary>
    public const int OPTION_SETTL_DATE	= 5020;
    public const int CX_FLAG	= 5154;
    public const int INSTITUTION_ID	= 5155;
    public const int STATE_SECURITY_ID	= 5217;
    public const int BID_MARKET_SIZE	= 5292;
    public const int ASK_MARKET_SIZE	= 5293;
    public const int ENCODED_SHORT_SECURITY_DESC	= 5383;
    public const int HIGH_ACQUIRED_INTEREST_AMOUNT	= 5384;
    public const int MARKET_CODE	= 5385;
    public const int MARKET_SHARE_LIMIT	= 5387;
    public const int MARKET_SHARE_THRESHOLD	= 5388;
    public const int MAX_ORDERS_VALUE	= 5389;
    public const int SETTL_TYPE	= 5459;
    public const int PRICE_MOVEMENT_LIMIT	= 5470;
    public const int FACE_VALUE	= 5508;
    public const int AUCTION_INDICATOR	= 5509;
    public const int CHANGE_FROM_WEIGHTED_AVERAGE_PRICE	= 5510;
    public const int CHANGE_OPEN_INTEREST	= 5511;
    public const int BASE_SWAP_PRICE	= 5556;
    public const int BUY_BACK_PRICE	= 5558;
    public const int BUY_BACK_DATE	= 5559;
    public const int REPO_TO_PRICE	= 5677;
    public const int TOTAL_VOLUME	= 5791;
    public const int ORIG_ISSUE_AMOUNT	= 5850;
    public const int EFFECTIVE_TIME	= 5902;
    public const int CURRENCY_CODE	= 6029;
    public const int TOTAL_NUMBER_OF_TRADES	= 6139;
    public const int TRADE_VALUE	= 6143;
    public const int STIPULATION_VALUE	= 6636;
    public const int VOLUME_INDICATOR	= 7017;
    public const int NUMBER_OF_SHARES_ISSUED	= 7595;
    public const int CLIENT_ACCOUNT_ID	= 7693;
    public const int COVER_ID	= 7695;
    public const int ROUTE_FIRST	= 7944;
    public const int SETTL_FIXING_DATE	= 9119;
    public const int QUEUED_OFFER_COUNT	= 9168;
    public const int BID_OFFER_COUNT	= 9169;
    public const int TRADE_ISSUE_DATE	= 9173;
    public const int HIGH_LIMIT	= 9199;
    public const int LOW_LIMIT	= 9200;
    public const int NOMINAL_VALUE	= 9280;
    public const int ORIG_TIME	= 9412;
    public const int PARENT_ID	= 9580;
    public const int CANCEL_ORIGINAL_ON_REJECT	= 9619;
    public const int ORDER_NOTE	= 9680;
    public const int QUOTE_TEXT	= 9696;
    public const int CHANGE_FROM_SETTLMENT	= 9750;
    public const int START_TIME	= 9820;
    public const int DEAL_NUMBER	= 9885;
    public const int ORIGINAL_ORDER_ID	= 9945;
    public const int DIVIDEND_NET_PRICE	= 9982;
    /// <summary>
    /// Tags from 10000 upward lie in the range FIX sets aside for internal use.
    /// </summary>
    public const int SUM_QUANTITY_OF_BEST	= 10503;
    public const int ORDER_SIDE	= 10504;
    public const int HIGH_ORDER_STATUS	= 10505;
    public const int NUMBER_OF_DAYS_TO_MATURITY	= 10508;
    public const int MIN_CURRENT_PRICE	= 10509;
    public const int MIN_CURRENT_PRICE_CHANGE_TIME	= 10510;
}
}
