/*
 * Holds one row of a user multileg deal replication table as bindable properties and fills it from
 * a CGate stream message. Most columns come in buy and sell pairs, such as order ids, statuses,
 * codes, comments, trust, hedge and logins, and each side maps to its own property. The
 * constructor that takes a field list builds a StreamDataMessage from that list and passes both to
 * SetValue. SetValue copies each recognised column by index through the property setters, and all
 * of those setters route through the base class's SetField. Columns missing from the list leave
 * their properties at type defaults.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFuttradeRepl
{
    /// <summary>
    /// All property writes go through ViewModelBase.SetField. A parameterless instance has zero ids
    /// and amounts, null strings and default(DateTime) for Moment.
    /// </summary>
    public class Table8FortsFuttradeUserMultilegDealModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// The replication columns are longs read with GetLong. SetValue matches the first of them
        /// only under the exact, case-sensitive name replID.
        /// </summary>
        private long _replId; // "replId" field
        private long _replRev; // "replRev" field
        private long _replAct; // "replAct" field
        private int _sessId; // "sess_id" field
        private int _isinId; // "isin_id" field
        /// <summary>
        /// Deal ids are longs read with GetLong, while the isin id columns next to them are ints
        /// read with GetInt.
        /// </summary>
        private long _idDeal; // "id_deal" field
        private int _isinIdRd; // "isin_id_rd" field
        private int _isinIdRb; // "isin_id_rb" field
        private int _isinIdRepo; // "isin_id_repo" field
        private int _duration; // "duration" field
        private long _idDealRd; // "id_deal_rd" field
        private long _idDealRb; // "id_deal_rb" field
        private long _idOrdBuy; // "id_ord_buy" field
        private long _idOrdSell; // "id_ord_sell" field
        private int _amount; // "amount" field
        /// <summary>
        /// Four columns here are doubles read with GetDouble: price, rate_price, swap_price and
        /// buyback_amount. buyback_amount is a double even though amount is an int.
        /// </summary>
        private double _price; // "price" field
        private double _ratePrice; // "rate_price" field
        private double _swapPrice; // "swap_price" field
        private double _buybackAmount; // "buyback_amount" field
        /// <summary>
        /// This is the only DateTime in this table and is read with GetTime.
        /// </summary>
        private DateTime _moment; // "moment" field
        private int _nosystem; // "nosystem" field
        /// <summary>
        /// From here on the columns come in buy/sell pairs. Each side has its own field, so setting
        /// one side never changes the other.
        /// </summary>
        private long _xstatusBuy; // "xstatus_buy" field
        private long _xstatusSell; // "xstatus_sell" field
        private int _statusBuy; // "status_buy" field
        private int _statusSell; // "status_sell" field
        private int _extIdBuy; // "ext_id_buy" field
        private int _extIdSell; // "ext_id_sell" field
        private string _codeBuy; // "code_buy" field
        private string _codeSell; // "code_sell" field
        private string _commentBuy; // "comment_buy" field
        private string _commentSell; // "comment_sell" field
        private int _trustBuy; // "trust_buy" field
        private int _trustSell; // "trust_sell" field
        private int _hedgeBuy; // "hedge_buy" field
        private int _hedgeSell; // "hedge_sell" field
        private string _loginBuy; // "login_buy" field
        private string _loginSell; // "login_sell" field
        private string _codeTelsavelBuy; // "code_telsavel_buy" field
        private string _codeTelsavelSell; // "code_telsavel_sell" field

        #endregion

        #region Public properties

        /// <summary>
        /// Each property follows the same pattern. The getter returns the backing field, and the
        /// setter passes that field by reference, the new value and a lambda naming this property
        /// to SetField. Because the name comes from code rather than a string literal, it follows
        /// the property if it is renamed.
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set { SetField(ref _replId, value, () => ReplId); }
        }

        public long ReplRev
        {
            get { return _replRev; }
            set { SetField(ref _replRev, value, () => ReplRev); }
        }

        public long ReplAct
        {
            get { return _replAct; }
            set { SetField(ref _replAct, value, () => ReplAct); }
        }

        public int SessId
        {
            get { return _sessId; }
            set { SetField(ref _sessId, value, () => SessId); }
        }

        public int IsinId
        {
            get { return _isinId; }
            set { SetField(ref _isinId, value, () => IsinId); }
        }

        public long IdDeal
        {
            get { return _idDeal; }
            set { SetField(ref _idDeal, value, () => IdDeal); }
        }

        public int IsinIdRd
        {
            get { return _isinIdRd; }
            set { SetField(ref _isinIdRd, value, () => IsinIdRd); }
        }

        public int IsinIdRb
        {
            get { return _isinIdRb; }
            set { SetField(ref _isinIdRb, value, () => IsinIdRb); }
        }

        public int IsinIdRepo
        {
            get { return _isinIdRepo; }
            set { SetField(ref _isinIdRepo, value, () => IsinIdRepo); }
        }

        public int Duration
        {
            get { return _duration; }
            set { SetField(ref _duration, value, () => Duration); }
        }

        public long IdDealRd
        {
            get { return _idDealRd; }
            set { SetField(ref _idDealRd, value, () => IdDealRd); }
        }

        public long IdDealRb
        {
            get { return _idDealRb; }
            set { SetField(ref _idDealRb, value, () => IdDealRb); }
        }

        /// <summary>
        /// The buy and sell order ids are independent longs. If the list carries only one side's
        /// column, the other side stays 0.
        /// </summary>
        public long IdOrdBuy
        {
            get { return _idOrdBuy; }
            set { SetField(ref _idOrdBuy, value, () => IdOrdBuy); }
        }

        public long IdOrdSell
        {
            get { return _idOrdSell; }
            set { SetField(ref _idOrdSell, value, () => IdOrdSell); }
        }

        public int Amount
        {
            get { return _amount; }
            set { SetField(ref _amount, value, () => Amount); }
        }

        /// <summary>
        /// Held as a double, as GetDouble returns it, so it carries binary floating-point rounding.
        /// The same holds for RatePrice, SwapPrice and BuybackAmount.
        /// </summary>
        public double Price
        {
            get { return _price; }
            set { SetField(ref _price, value, () => Price); }
        }

        public double RatePrice
        {
            get { return _ratePrice; }
            set { SetField(ref _ratePrice, value, () => RatePrice); }
        }

        public double SwapPrice
        {
            get { return _swapPrice; }
            set { SetField(ref _swapPrice, value, () => SwapPrice); }
        }

        /// <summary>
        /// Unlike the int Amount, this is a double read with GetDouble.
        /// </summary>
        public double BuybackAmount
        {
            get { return _buybackAmount; }
            set { SetField(ref _buybackAmount, value, () => BuybackAmount); }
        }

        public DateTime Moment
        {
            get { return _moment; }
            set { SetField(ref _moment, value, () => Moment); }
        }

        public int Nosystem
        {
            get { return _nosystem; }
            set { SetField(ref _nosystem, value, () => Nosystem); }
        }

        public long XstatusBuy
        {
            get { return _xstatusBuy; }
            set { SetField(ref _xstatusBuy, value, () => XstatusBuy); }
        }

        public long XstatusSell
        {
            get { return _xstatusSell; }
            set { SetField(ref _xstatusSell, value, () => XstatusSell); }
        }

        public int StatusBuy
        {
            get { return _statusBuy; }
            set { SetField(ref _statusBuy, value, () => StatusBuy); }
        }

        public int StatusSell
        {
            get { return _statusSell; }
            set { SetField(ref _statusSell, value, () => StatusSell); }
        }

        public int ExtIdBuy
        {
            get { return _extIdBuy; }
            set { SetField(ref _extIdBuy, value, () => ExtIdBuy); }
        }

        public int ExtIdSell
        {
            get { return _extIdSell; }
            set { SetField(ref _extIdSell, value, () => ExtIdSell); }
        }

        /// <summary>
        /// The code, comment, login and code_telsavel pairs are strings. A column absent from the
        /// list leaves its property null, not empty.
        /// </summary>
        public string CodeBuy
        {
            get { return _codeBuy; }
            set { SetField(ref _codeBuy, value, () => CodeBuy); }
        }

        public string CodeSell
        {
            get { return _codeSell; }
            set { SetField(ref _codeSell, value, () => CodeSell); }
        }

        public string CommentBuy
        {
            get { return _commentBuy; }
            set { SetField(ref _commentBuy, value, () => CommentBuy); }
        }

        public string CommentSell
        {
            get { return _commentSell; }
            set { SetField(ref _commentSell, value, () => CommentSell); }
        }

        public int TrustBuy
        {
            get { return _trustBuy; }
            set { SetField(ref _trustBuy, value, () => TrustBuy); }
        }

        public int TrustSell
        {
            get { return _trustSell; }
            set { SetField(ref _trustSell, value, () => TrustSell); }
        }

        public int HedgeBuy
        {
            get { return _hedgeBuy; }
            set { SetField(ref _hedgeBuy, value, () => HedgeBuy); }
        }

        public int HedgeSell
        {
            get { return _hedgeSell; }
            set { SetField(ref _hedgeSell, value, () => HedgeSell); }
        }

        public string LoginBuy
        {
            get { return _loginBuy; }
            set { SetField(ref _loginBuy, value, () => LoginBuy); }
        }

        public string LoginSell
        {
            get { return _loginSell; }
            set { SetField(ref _loginSell, value, () => LoginSell); }
        }

        public string CodeTelsavelBuy
        {
            get { return _codeTelsavelBuy; }
            set { SetField(ref _codeTelsavelBuy, value, () => CodeTelsavelBuy); }
        }

        public string CodeTelsavelSell
        {
            get { return _codeTelsavelSell; }
            set { SetField(ref _codeTelsavelSell, value, () => CodeTelsavelSell); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves every property at its default: for example Amount is 0, CodeBuy is null and
        /// Moment is default(DateTime).
        /// </summary>
        public Table8FortsFuttradeUserMultilegDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table8FortsFuttradeUserMultilegDealModel(List<FieldMessage> fields)
        {
            // ToMessage has to run first, because SetValue reads each value from the resulting
            // message by its field's Index. The same list supplies both the indexes and the names
            // to match.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table8FortsFuttradeUserMultilegDealModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            return new Table8FortsFuttradeUserMultilegDealModel();
        }

        /// <summary>
        /// Loops once over the list in order and compares each entry's Name against the case
        /// labels. On a match it reads the value at that entry's Index with the getter that fits
        /// the property's type. Unknown names are skipped, since there is no default branch.
        /// Example: entries (amount, 5) and (price, 6) set Amount to mes.GetInt(5) and Price to
        /// mes.GetDouble(6), and every other property keeps its default.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.Name)
                {
                    // Case labels are exact, case-sensitive column names, so a spelling such as
                    // replId does not reach this case.
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    // id_deal, id_deal_rd and id_deal_rb are read with GetLong, while the isin_id
                    // columns are read with GetInt.
                    case "id_deal":
                        IdDeal = mes.GetLong(field.Index);
                        break;
                    case "isin_id_rd":
                        IsinIdRd = mes.GetInt(field.Index);
                        break;
                    case "isin_id_rb":
                        IsinIdRb = mes.GetInt(field.Index);
                        break;
                    case "isin_id_repo":
                        IsinIdRepo = mes.GetInt(field.Index);
                        break;
                    case "duration":
                        Duration = mes.GetInt(field.Index);
                        break;
                    case "id_deal_rd":
                        IdDealRd = mes.GetLong(field.Index);
                        break;
                    case "id_deal_rb":
                        IdDealRb = mes.GetLong(field.Index);
                        break;
                    case "id_ord_buy":
                        IdOrdBuy = mes.GetLong(field.Index);
                        break;
                    case "id_ord_sell":
                        IdOrdSell = mes.GetLong(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    // The four double columns are the only cases in this table that use GetDouble.
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
                    case "rate_price":
                        RatePrice = mes.GetDouble(field.Index);
                        break;
                    case "swap_price":
                        SwapPrice = mes.GetDouble(field.Index);
                        break;
                    case "buyback_amount":
                        BuybackAmount = mes.GetDouble(field.Index);
                        break;
                    // moment is the only case in this table that uses GetTime.
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "nosystem":
                        Nosystem = mes.GetInt(field.Index);
                        break;
                    // Buy and sell columns are separate cases, so the order of entries matters
                    // only when a name repeats; then the later entry overwrites the earlier one.
                    case "xstatus_buy":
                        XstatusBuy = mes.GetLong(field.Index);
                        break;
                    case "xstatus_sell":
                        XstatusSell = mes.GetLong(field.Index);
                        break;
                    case "status_buy":
                        StatusBuy = mes.GetInt(field.Index);
                        break;
                    case "status_sell":
                        StatusSell = mes.GetInt(field.Index);
                        break;
                    case "ext_id_buy":
                        ExtIdBuy = mes.GetInt(field.Index);
                        break;
                    case "ext_id_sell":
                        ExtIdSell = mes.GetInt(field.Index);
                        break;
                    case "code_buy":
                        CodeBuy = mes.GetString(field.Index);
                        break;
                    case "code_sell":
                        CodeSell = mes.GetString(field.Index);
                        break;
                    case "comment_buy":
                        CommentBuy = mes.GetString(field.Index);
                        break;
                    case "comment_sell":
                        CommentSell = mes.GetString(field.Index);
                        break;
                    case "trust_buy":
                        TrustBuy = mes.GetInt(field.Index);
                        break;
                    case "trust_sell":
                        TrustSell = mes.GetInt(field.Index);
                        break;
                    case "hedge_buy":
                        HedgeBuy = mes.GetInt(field.Index);
                        break;
                    case "hedge_sell":
                        HedgeSell = mes.GetInt(field.Index);
                        break;
                    case "login_buy":
                        LoginBuy = mes.GetString(field.Index);
                        break;
                    case "login_sell":
                        LoginSell = mes.GetString(field.Index);
                        break;
                    case "code_telsavel_buy":
                        CodeTelsavelBuy = mes.GetString(field.Index);
                        break;
                    // This is the last case. Any name not listed passes through the switch with no
                    // effect and no error.
                    case "code_telsavel_sell":
                        CodeTelsavelSell = mes.GetString(field.Index);
                        break;
                }
            }
        }
    }

    #endregion
}
