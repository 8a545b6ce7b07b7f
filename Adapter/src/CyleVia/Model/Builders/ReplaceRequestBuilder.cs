using System;
using System.Collections.Generic;
using System.Globalization;

namespace CyleVia.Model.Builders
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and can be used only inside its own
    /// assembly.
    /// </summary>
    class ReplaceRequestBuilder : BaseBuilder
    {
        #region Types
        public enum PartyRoles
        {
            EXECUTIVE_COMPANY = 1,
            CLIENT_IDENTIFIER = 3,
            EXECUTIVE_TRADER = 12,
            CONTRAGENT_COMPANY = 17
        }

        public enum PriceTypes
        {
            PERCENTS = 1,
            PER_SHARE = 2,
            PROFITABILITY = 9,
            UNKNOWN = -1
        }

        /// <summary>
        /// Party data for the replace request's party group. Its IDs are held as object behind
        /// String properties, so each getter casts back whatever its setter stored.
        /// </summary>
        public class Party
        {
            private object _partyId;
            private object _partyIdSource;
            private int _partyRole;

            public String PartyID
            {
                get { return (String)_partyId; }
                set { _partyId = value; }
            }
            public String PartyIDSource
            {
                get { return (String)_partyIdSource; }
                set { _partyIdSource = value; }
            }
            public int PartyRole
            {
                get { return _partyRole; }
                set { _partyRole = value; }
            }
        }
        #endregion Types

        #region Private Fields
        /// <summary>
        /// The string-valued fields are typed object, but they are only assigned through String
        /// properties. So the (String) casts in the getters and in MainData always succeed,
        /// including on null.
        /// </summary>
        object _clOrderId;
        object _origClOrderId;
        object _orderId;
        object _account;
        List<Party> _parties;
        object _symbol;
        int? _product;
        object _cfiCode;
        object _securityType;
        /// <summary>
        /// Price and OrderQuantity are value types with no unset state, so a builder that never
        /// sets them writes 0 for both.
        /// </summary>
        decimal _price;
        int _orderQuantity;
        object _secondaryClOrderId;
        object _cancelOrigOnReject;
        /// <summary>
        /// A null list leaves the session group out. An empty list writes a count of "0" with no
        /// entries.
        /// </summary>
        List<String> _tradingSessionIds;
        object _orderType;
        object _side;
        /// <summary>
        /// Defaults to DateTime.MinValue when never set, and MainData writes it regardless.
        /// </summary>
        DateTime _transactTime;
        #endregion Private Fields

        #region Public Properties
        public String ClOrderID
        {
            get { return (String)_clOrderId; }
            set { _clOrderId = value; }
        }
        public String OrigClOrderID
        {
            get { return (String)_origClOrderId; }
            set { _origClOrderId = value; }
        }
        public String OrderID
        {
            get { return (String)_orderId; }
            set { _orderId = value; }
        }
        public String Account
        {
            get { return (String)_account; }
            set { _account = value; }
        }
        public List<Party> Parties
        {
            get { return _parties; }
            set { _parties = value; }
        }
        public String Symbol
        {
            get { return (String)_symbol; }
            set { _symbol = value; }
        }
        public int? Product
        {
            set { _product = value; }
            get { return _product; }
        }
        public String CFICode
        {
            get { return (String)_cfiCode; }
            set { _cfiCode = value; }
        }
        public String SecurityType
        {
            get { return (String)_securityType; }
            set { _securityType = value; }
        }
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        public int OrderQuantity
        {
            get { return _orderQuantity; }
            set { _orderQuantity = value; }
        }
        public String SecondaryClOrderID
        {
            get { return (String)_secondaryClOrderId; }
            set { _secondaryClOrderId = value; }
        }
        public String CancelOrigOnReject
        {
            get { return (String)_cancelOrigOnReject; }
            set { _cancelOrigOnReject = value; }
        }
        public List<String> TradingSessionIDs
        {
            get { return _tradingSessionIds; }
            set { _tradingSessionIds = value; }
        }
        public String OrderType
        {
            get { return (String)_orderType; }
            set { _orderType = value; }
        }
        public String Side
        {
            get { return (String)_side; }
            set { _side = value; }
        }
        public DateTime TransactTime
        {
            get { return _transactTime; }
            set { _transactTime = value; }
        }
        #endregion Public Properties

        #region Constructors
        public ReplaceRequestBuilder()
        {
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Reads the private fields directly, so property values must be assigned before the call.
        /// Parties are written right after Account and before the instrument fields.
        /// </summary>
        public override void MainData(FixMessage msg)
        {
            if (_orderId != null)
                msg.Set(FixTags.ORDER_ID, (String)_orderId);
            if (_clOrderId != null)
                msg.Set(FixTags.CL_ORDER_ID, (String)_clOrderId);
            if (_origClOrderId != null)
                msg.Set(FixTags.ORIGINAL_CLIENT_ORDER_ID, (String)_origClOrderId);
            if (_account != null)
                msg.Set(FixTags.ACCOUNT, (String)_account);
            // The party group follows the same rule as in the mass cancel builder. The index is the
            // party's position, and the count tag is written last from the number of parties.
            if (_parties != null)
            {
                int grCount = 0;
                foreach (var item in _parties)
                {
                    if (item.PartyID != null)
                    {
                        msg.Set(FixTags.PARTY_ID, item.PartyID, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    }
                    if (item.PartyIDSource != null)
                    {
                        msg.Set(FixTags.PARTY_ID_SOURCE, item.PartyIDSource, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    }
                    msg.Set(FixTags.PARTY_ROLE, "" + item.PartyRole, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    ++grCount;
                }
                msg.Set(FixTags.NUMBER_OF_PARTY_IDS, "" + grCount);
            }
            if (_symbol != null)
                msg.Set(FixTags.SYMBOL, (String)_symbol);
            if (_product != null)
                msg.Set(FixTags.PRODUCT, "" + _product);
            if (_cfiCode != null)
                msg.Set(FixTags.CFI_CODE, (String)_cfiCode);
            if (_securityType != null)
                msg.Set(FixTags.SECURITY_TYPE, (String)_securityType);
            // The decimal becomes text with the invariant culture, so the string keeps the decimal's
            // own scale. For example, 1.50m is written as "1.50".
            msg.Set(FixTags.PRICE, _price.ToString(CultureInfo.InvariantCulture));
            // Passed as an int rather than as text, unlike Product, which is first turned into a
            // string with "" +.
            msg.Set(FixTags.ORDER_QUANTITY, _orderQuantity);
            if (_secondaryClOrderId != null)
                msg.Set(FixTags.SECONDARY_CL_ORDER_ID, (String)_secondaryClOrderId);
            // Written under numeric tag 1369 only when set. The text is passed on unchanged.
            if (_cancelOrigOnReject != null)
                msg.Set(1369, (String)_cancelOrigOnReject);
            // Each session ID goes in at its list position with 1208 as the group's count tag, and
            // the count is set last. For two IDs "A" and "B", the entries get indices 0 and 1 and
            // the count is "2".
            if (_tradingSessionIds != null)
            {
                int grCount = 0;
                foreach (var id in _tradingSessionIds)
                {
                    msg.Set(FixTags.TRADING_SESSION_ID, id, grCount, 1208, 1);
                    ++grCount;
                }
                msg.Set(1208, "" + grCount);
            }
            if (_orderType != null)
                msg.Set(FixTags.ORDER_TYPE, (String)_orderType);
            // Unlike the optional strings above, Side has no null test before Set, and
            // TransactTime follows it as the final field.
            msg.Set(FixTags.SIDE, (String)_side);
            msg.Set(FixTags.TRANSACT_TIME, _transactTime);
        }
        #endregion Public Methods
    }
}
