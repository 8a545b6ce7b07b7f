/*
 * Holds one deal row of the options-trade replication stream. The row carries the replication
 * values, session and instrument ids, the deal id and multileg deal id, position, amount, price
 * and moment. Most other columns appear twice, once for the buy side and once for the sell side.
 * Rows are built like the heartbeat and system-event rows: Parse, or the list-only constructor via
 * FieldMessage.ToMessage, passes a message and a field list to SetValue. SetValue fills only the
 * properties whose field names appear in that list. Every setter raises OnPropertyChanged on each
 * assignment.
 */
using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOpttradeRepl
{
    /// <summary>
    /// Таблица Сделки
    /// </summary>
    public class Table13FortsOpttradeUserDealModel : ViewModelBase
    {
        /// <summary>
        /// Filled from the "replID", "replRev" and "replAct" fields with GetLong, the same mapping
        /// the heartbeat and system-event rows use.
        /// </summary>
        private long _replId;

        public long ReplId
        {
            get { return _replId; }
            set
            {
                _replId = value;
                OnPropertyChanged();
            }
        }

        private long _replRev;

        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                _replRev = value;
                OnPropertyChanged();
            }
        }

        private long _replAct;

        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                _replAct = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SessId and IsinId are read with GetInt, so they are 32-bit here, whereas the deal and
        /// order ids below are read with GetLong.
        /// </summary>
        private int _sessId;

        public int SessId
        {
            get { return _sessId; }
            set
            {
                _sessId = value;
                OnPropertyChanged();
            }
        }

        private int _isinId;

        public int IsinId
        {
            get { return _isinId; }
            set
            {
                _isinId = value;
                OnPropertyChanged();
            }
        }

        private long _idDeal;

        public long IdDeal
        {
            get { return _idDeal; }
            set
            {
                _idDeal = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set from "id_deal_multileg"; it stays 0 when that field is not in the list.
        /// </summary>
        private long _idDealMultileg;

        public long IdDealMultileg
        {
            get { return _idDealMultileg; }
            set
            {
                _idDealMultileg = value;
                OnPropertyChanged();
            }
        }

        private int _pos;

        public int Pos
        {
            get { return _pos; }
            set
            {
                _pos = value;
                OnPropertyChanged();
            }
        }

        private int _amount;

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// From here most columns come in buy/sell pairs, each set from its own field name. One
        /// side can therefore be filled while the other keeps its default.
        /// </summary>
        private long _idOrdBuy;

        public long IdOrdBuy
        {
            get { return _idOrdBuy; }
            set
            {
                _idOrdBuy = value;
                OnPropertyChanged();
            }
        }

        private long _idOrdSell;

        public long IdOrdSell
        {
            get { return _idOrdSell; }
            set
            {
                _idOrdSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read with GetDouble, so the value is binary floating point and equality against a
        /// decimal literal may not hold exactly.
        /// </summary>
        private double _price;

        public double Price
        {
            get { return _price; }
            set
            {
                _price = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read with GetTime. It stays DateTime.MinValue, the DateTime default, when the "moment"
        /// field is absent.
        /// </summary>
        private DateTime _moment;

        public DateTime Moment
        {
            get { return _moment; }
            set
            {
                _moment = value;
                OnPropertyChanged();
            }
        }

        private int _nosystem;

        public int Nosystem
        {
            get { return _nosystem; }
            set
            {
                _nosystem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The xstatus pair is read with GetLong, while the status pair below is read with GetInt.
        /// Each case must keep the getter that matches its property type.
        /// </summary>
        private long _xstatusBuy;

        public long XstatusBuy
        {
            get { return _xstatusBuy; }
            set
            {
                _xstatusBuy = value;
                OnPropertyChanged();
            }
        }

        private long _xstatusSell;

        public long XstatusSell
        {
            get { return _xstatusSell; }
            set
            {
                _xstatusSell = value;
                OnPropertyChanged();
            }
        }

        private int _statusBuy;

        public int StatusBuy
        {
            get { return _statusBuy; }
            set
            {
                _statusBuy = value;
                OnPropertyChanged();
            }
        }

        private int _statusSell;

        public int StatusSell
        {
            get { return _statusSell; }
            set
            {
                _statusSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ExtIdBuy and ExtIdSell are 32-bit and read with GetInt.
        /// </summary>
        private int _extIdBuy;

        public int ExtIdBuy
        {
            get { return _extIdBuy; }
            set
            {
                _extIdBuy = value;
                OnPropertyChanged();
            }
        }

        private int _extIdSell;

        public int ExtIdSell
        {
            get { return _extIdSell; }
            set
            {
                _extIdSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// All string members of this class are null until assigned. That includes codes, comments,
        /// logins and CodeTelsavel values on both sides. Bindings and comparisons must allow for null on
        /// either side.
        /// </summary>
        private string _codeBuy;

        public string CodeBuy
        {
            get { return _codeBuy; }
            set
            {
                _codeBuy = value;
                OnPropertyChanged();
            }
        }

        private string _codeSell;

        public string CodeSell
        {
            get { return _codeSell; }
            set
            {
                _codeSell = value;
                OnPropertyChanged();
            }
        }

        private string _commentBuy;

        public string CommentBuy
        {
            get { return _commentBuy; }
            set
            {
                _commentBuy = value;
                OnPropertyChanged();
            }
        }

        private string _commentSell;

        public string CommentSell
        {
            get { return _commentSell; }
            set
            {
                _commentSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The trust and hedge pairs are read with GetInt and stay 0 for any side whose field is
        /// missing.
        /// </summary>
        private int _trustBuy;

        public int TrustBuy
        {
            get { return _trustBuy; }
            set
            {
                _trustBuy = value;
                OnPropertyChanged();
            }
        }

        private int _trustSell;

        public int TrustSell
        {
            get { return _trustSell; }
            set
            {
                _trustSell = value;
                OnPropertyChanged();
            }
        }

        private int _hedgeBuy;

        public int HedgeBuy
        {
            get { return _hedgeBuy; }
            set
            {
                _hedgeBuy = value;
                OnPropertyChanged();
            }
        }

        private int _hedgeSell;

        public int HedgeSell
        {
            get { return _hedgeSell; }
            set
            {
                _hedgeSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The fee pair is read with GetDouble, like Price.
        /// </summary>
        private double _feeBuy;

        public double FeeBuy
        {
            get { return _feeBuy; }
            set
            {
                _feeBuy = value;
                OnPropertyChanged();
            }
        }

        private double _feeSell;

        public double FeeSell
        {
            get { return _feeSell; }
            set
            {
                _feeSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read with GetString from "login_buy" and "login_sell".
        /// </summary>
        private string _loginBuy;

        public string LoginBuy
        {
            get { return _loginBuy; }
            set
            {
                _loginBuy = value;
                OnPropertyChanged();
            }
        }

        private string _loginSell;

        public string LoginSell
        {
            get { return _loginSell; }
            set
            {
                _loginSell = value;
                OnPropertyChanged();
            }
        }

        private string _codeTelsavelBuy;

        public string CodeTelsavelBuy
        {
            get { return _codeTelsavelBuy; }
            set
            {
                _codeTelsavelBuy = value;
                OnPropertyChanged();
            }
        }

        private string _codeTelsavelSell;

        public string CodeTelsavelSell
        {
            get { return _codeTelsavelSell; }
            set
            {
                _codeTelsavelSell = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Leaves all numbers at 0, strings at null and Moment at DateTime.MinValue; Parse relies
        /// on this before calling SetValue.
        /// </summary>
        public Table13FortsOpttradeUserDealModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table13FortsOpttradeUserDealModel(List<FieldMessage> fields)
        {
            // The message comes from FieldMessage.ToMessage over this same list, and SetValue then
            // walks that list again for names and indices.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a fresh row for each call, so rows parsed from different messages share no state.
        /// </summary>
        public static Table13FortsOpttradeUserDealModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table13FortsOpttradeUserDealModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Example: entries ("amount", 3), ("price", 5) and ("code_buy", 7) give Amount =
        /// GetInt(3), Price = GetDouble(5) and CodeBuy = GetString(7). Every other property keeps
        /// its default. Adding a column takes a backing field, a notifying property and a case
        /// here, with a getter that matches the property type.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Fields are applied in list order, and each assignment raises its own notification. A
            // repeated name overwrites the earlier value.
            foreach (var field in fieldsName)
            {
                // Names are matched exactly and case-sensitively, using the stream's underscore
                // spelling. Unknown names are ignored.
                switch (field.Name)
                {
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
                    case "id_deal":
                        IdDeal = mes.GetLong(field.Index);
                        break;
                    case "id_deal_multileg":
                        IdDealMultileg = mes.GetLong(field.Index);
                        break;
                    case "pos":
                        Pos = mes.GetInt(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    case "id_ord_buy":
                        IdOrdBuy = mes.GetLong(field.Index);
                        break;
                    case "id_ord_sell":
                        IdOrdSell = mes.GetLong(field.Index);
                        break;
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
                    // Moment is the only time column in this table and the only case that uses
                    // GetTime.
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "nosystem":
                        Nosystem = mes.GetInt(field.Index);
                        break;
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
                    // The string columns are read with GetString. The existing null note on the
                    // string fields covers what happens when a field is absent.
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
                    case "fee_buy":
                        FeeBuy = mes.GetDouble(field.Index);
                        break;
                    case "fee_sell":
                        FeeSell = mes.GetDouble(field.Index);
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
                    // Closes the mapping; a column named in the list but without a case here is
                    // dropped without error.
                    case "code_telsavel_sell":
                        CodeTelsavelSell = mes.GetString(field.Index);
                        break;
                }
            }
        }
    }
}
