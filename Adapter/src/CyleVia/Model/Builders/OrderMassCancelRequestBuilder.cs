using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CyleVia.Model;

namespace CyleVia.Model.Builders
{
    public class OrderMassCancelRequestBuilder : BaseBuilder
    {
        #region Constants
        /// <summary>
        /// Ready-made string values for the string properties. MainData writes a property's text as
        /// it is, so a value outside these constants is sent just the same.
        /// </summary>
        public const String ST_SPOT = "FXSPOT";
        public const String ST_SWAP = "FXSWAP";
        public const String ST_FWD = "FXFWD";
        public const String ST_BKT = "FXBKT";
        public const String ST_REPO_CCP = "REPO_CCP";

        public const String SIDE_BUY = "1";
        public const String SIDE_SELL = "2";

        public const String MCRT_BY_SYMBOL = "1";
        public const String MCRT_ALL = "7";
        #endregion Constants

        #region Private Fields
        private String _clOrderId;
        private String _secondaryClOrderId;
        private String _massCancelRequestType;
        private String _tradingSessionId;
        private String _symbol;
        /// <summary>
        /// Nullable so that an unset product can be left out. When set, MainData writes it as
        /// decimal text, so 5 becomes "5".
        /// </summary>
        private int? _product;
        private String _cfiCode;
        private String _securityType;
        private String _side;
        /// <summary>
        /// A DateTime cannot be null, so if TransactTime is never set, MainData still writes
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _transactTime;
        private String _account;
        /// <summary>
        /// When this is null, the party group is skipped entirely. An empty list still writes a
        /// count of "0" with no entries.
        /// </summary>
        private List<Party> _parties;
        #endregion Private Fields

        #region Public Properties
        public String ClOrderID 
        {
            get { return _clOrderId; }
            set { _clOrderId = value; } 
        }
        public String SecondaryClOrderID
        { 
            get { return _secondaryClOrderId; }
            set { _secondaryClOrderId = value; }
        }
        public String MassCancelRequestType 
        {
            get { return _massCancelRequestType; }
            set { _massCancelRequestType = value; }
        }
        public String TradingSessionID 
        { 
            get { return _tradingSessionId; }
            set { _tradingSessionId = value; }
        }
        public String Symbol 
        {
            get { return _symbol; }
            set { _symbol = value; }
        }
        public int? Product 
        { 
            set { _product = value; }
            get { return _product; }
        }
        public String CFICode
        {
            get { return _cfiCode; }
            set { _cfiCode = value; }
        }
        public String SecurityType 
        {
            get { return _securityType; }
            set { _securityType = value; }
        }
        public String Side 
        {
            get { return _side; }
            set { _side = value; }
        }
        public DateTime TransactTime 
        {
            get { return _transactTime; }
            set { _transactTime = value; }
        }
        public String Account
        { 
            get { return _account; }
            set { _account = value; }
        }
        public List<Party> Parties
        {
            get { return _parties; }
            set { _parties = value; }
        }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Of the builders here, only this constructor sets the inherited MessageType; the others
        /// have empty constructors.
        /// </summary>
        public OrderMassCancelRequestBuilder()
        {
            // Order mass cancel request
            MessageType = "q";
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Copies the builder's state into msg in a fixed order: the scalar fields first, then
        /// TransactTime, Account and last the party group.
        /// </summary>
        public override void MainData(FixMessage msg)
        {
            if (_clOrderId != null)
                msg.Set(FixTags.CL_ORDER_ID, _clOrderId);
            if (_secondaryClOrderId != null)
                msg.Set(FixTags.SECONDARY_CL_ORDER_ID, _secondaryClOrderId);
            if (_massCancelRequestType != null)
                msg.Set(FixTags.MASS_CANCEL_REQUEST_TYPE, _massCancelRequestType);
            if (_tradingSessionId != null)
                msg.Set(FixTags.TRADING_SESSION_ID, _tradingSessionId);
            if (_symbol != null)
                msg.Set(FixTags.SYMBOL, _symbol);
            if (_product != null)
                msg.Set(FixTags.PRODUCT, ""+ _product);
            if (_cfiCode != null)
                msg.Set(FixTags.CFI_CODE, _cfiCode);
            if (_securityType != null)
                msg.Set(FixTags.SECURITY_TYPE, _securityType);
            if (_side != null)
                msg.Set(FixTags.SIDE, _side);
            msg.Set(FixTags.TRANSACT_TIME, _transactTime);
            if (_account != null)
                msg.Set(FixTags.ACCOUNT, _account);
            if (_parties != null)
            {
                // A FIX group starts with its count tag, so the count goes before the entries.
                msg.Set(FixTags.NUMBER_OF_PARTY_IDS, "" + _parties.Count);
                // The counter is the party's position. It is passed as the index for each Set call
                // and advances after each party.
                int grCount = 0;
                foreach (var item in _parties)
                {
                    // PartyID and PartyIDSource are each written only when set, so a party can add
                    // one, two or three fields.
                    if (item.PartyID != null)
                    {
                        msg.Set(FixTags.PARTY_ID, item.PartyID, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    }
                    if (item.PartyIDSource != null)
                    {
                        msg.Set(FixTags.PARTY_ID_SOURCE, item.PartyIDSource, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    }
                    // PartyRole is an int with no null state, so it is written for every party, as
                    // "0" when never set. A role of 12 is written as "12".
                    msg.Set(FixTags.PARTY_ROLE, "" + item.PartyRole, grCount, FixTags.NUMBER_OF_PARTY_IDS, 1);
                    ++grCount;
                }
                // Set replaces the count written before the entries with the final value of the
                // counter, so the count stays in front of them.
                msg.Set(FixTags.NUMBER_OF_PARTY_IDS, "" + grCount);
            }
        }
        #endregion Public Methods

        #region Types
        /// <summary>
        /// The XmlType name and namespace give this nested Party its own XML type name.
        /// XmlSerializer can then tell it apart from other types named Party in the program, such
        /// as the one in ReplaceRequestBuilder.
        /// </summary>
        [XmlType(TypeName = "Party7", Namespace = "urn:order_mass_cancel_request:1.0")]
        public class Party
        {
            #region Private Fields
            private String _partyId;
            private String _partyIdSource;
            private int _partyRole;
            #endregion Private Fields

            #region Public Properties
            public String PartyID 
            { 
                get { return _partyId; }
                set { _partyId = value; }
            }
            public String PartyIDSource 
            {
                get { return _partyIdSource; }
                set { _partyIdSource = value; }
            }
            public int PartyRole 
            { 
                get { return _partyRole; }
                set { _partyRole = value; }
            }
            #endregion Public Properties
        }

        /// <summary>
        /// Named int values. Party.PartyRole is a plain int, so a member must be cast to be stored
        /// there: (int)PartyRoles.EXECUTIVE_TRADER gives 12, which MainData writes as "12".
        /// </summary>
        [XmlType(TypeName = "PartyRoles7", Namespace = "urn:order_mass_cancel_request:1.0")]
        public enum PartyRoles
        {
            EXECUTIVE_COMPANY = 1,
            CLIENT_IDENTIFIER = 3,
            EXECUTIVE_TRADER = 12,
            CONTRAGENT_COMPANY = 17
        }
        #endregion Types
    }
}
