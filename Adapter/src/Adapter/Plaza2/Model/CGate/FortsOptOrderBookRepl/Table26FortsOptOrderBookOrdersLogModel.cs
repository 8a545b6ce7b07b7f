/*
 * Holds one order-log row as plain typed properties and fills them from a CGate StreamDataMessage
 * by field name. Both Parse and the list constructor lead into SetValue. SetValue walks the given
 * field descriptors in order, matches each Name against a fixed set of strings, and reads the
 * value at that descriptor's Index using the getter for the property's type. Fields missing from
 * the list keep their defaults. Any name outside the set stops the fill with an exception, so the
 * descriptor list may name only columns this class handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeNor;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOptOrderBookRepl
{
    /// <summary>
    /// Таблица активных заявок и заявок журнала отменённых (26)
    /// </summary>
    public class Table26FortsOptOrderBookOrdersLogModel : ViewModelBase
    {
        /// <summary>
        /// The properties below only store and return their backing field; none of them raises a
        /// change notification here, even though the class derives from ViewModelBase.
        /// </summary>
        private long _replId;
        public long ReplId
        {
            get { return _replId; }
            set { _replId = value; }
        }

        private long _replRev;

        public long ReplRev
        {
            get { return _replRev; }
            set { _replRev = value; }
        }

        private long _replAct;

        public long ReplAct
        {
            get { return _replAct; }
            set { _replAct = value; }
        }

        /// <summary>
        /// Filled from "id_ord" through GetInt64, so it holds a 64-bit value, while the session and
        /// instrument ids further down are read as 32-bit ints.
        /// </summary>
        private long _idOrd;

        public long IdOrd
        {
            get { return _idOrd; }
            set { _idOrd = value; }
        }

        private int _sessId;

        public int SessId
        {
            get { return _sessId; }
            set { _sessId = value; }
        }

        private string _clientCode;

        public string ClientCode
        {
            get { return _clientCode; }
            set { _clientCode = value; }
        }

        /// <summary>
        /// Filled from "moment" through GetTime; if that name is not in the descriptor list it
        /// stays at default(DateTime).
        /// </summary>
        private DateTime _moment;

        public DateTime Moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        /// <summary>
        /// Xstatus is read as a 64-bit value with GetInt64, while Status below is read as an int
        /// with GetInt32; changing either property's type also means changing its getter in
        /// SetValue.
        /// </summary>
        private long _xstatus;

        public long Xstatus
        {
            get { return _xstatus; }
            set { _xstatus = value; }
        }

        private int _status;

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private int _action;

        public int Action
        {
            get { return _action; }
            set { _action = value; }
        }

        private int _isinId;

        public int IsinId
        {
            get { return _isinId; }
            set { _isinId = value; }
        }

        private int _dir;

        public int Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        /// <summary>
        /// Filled from "price" through GetDouble, so the value arrives as a binary double rather
        /// than a decimal.
        /// </summary>
        private double _price;

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        private int _amount;

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// AmountRest and Amount are read independently from "amount_rest" and "amount"; nothing
        /// here relates one to the other.
        /// </summary>
        private int _amountRest;

        public int AmountRest
        {
            get { return _amountRest; }
            set { _amountRest = value; }
        }

        private string _comment;

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private int _hedge;

        public int Hedge
        {
            get { return _hedge; }
            set { _hedge = value; }
        }

        private int _trust;

        public int Trust
        {
            get { return _trust; }
            set { _trust = value; }
        }

        private int _extId;

        public int ExtId
        {
            get { return _extId; }
            set { _extId = value; }
        }

        private string _loginFrom;

        public string LoginFrom
        {
            get { return _loginFrom; }
            set { _loginFrom = value; }
        }

        private string _brokerTo;

        public string BrokerTo
        {
            get { return _brokerTo; }
            set { _brokerTo = value; }
        }

        /// <summary>
        /// Filled from "broker_to_telsavel"; the matching "broker_from_telsavel" column goes to
        /// BrokerFromTelsavel further down.
        /// </summary>
        private string _brokerToTelsavel;

        public string BrokerToTelsavel
        {
            get { return _brokerToTelsavel; }
            set { _brokerToTelsavel = value; }
        }

        private DateTime _dateExp;

        public DateTime DateExp
        {
            get { return _dateExp; }
            set { _dateExp = value; }
        }

        /// <summary>
        /// Filled from "id_ord1" through GetInt64, separately from IdOrd, which comes from
        /// "id_ord".
        /// </summary>
        private long _idOrd1;

        public long IdOrd1
        {
            get { return _idOrd1; }
            set { _idOrd1 = value; }
        }

        private string _brokerFromTelsavel;

        public string BrokerFromTelsavel
        {
            get { return _brokerFromTelsavel; }
            set { _brokerFromTelsavel = value; }
        }

        /// <summary>
        /// InitMoment and InitAmount come from "init_moment" and "init_amount". These names appear
        /// in this order-book model but not in the trade-stream model in this document.
        /// </summary>
        private DateTime _initMoment;

        public DateTime InitMoment
        {
            get { return _initMoment; }
            set { _initMoment = value; }
        }

        private int _initAmount;

        public int InitAmount
        {
            get { return _initAmount; }
            set { _initAmount = value; }
        }

        /// <summary>
        /// Leaves every number at zero, every string null and every DateTime at default(DateTime);
        /// Parse starts from this state and overwrites only the listed fields.
        /// </summary>
        public Table26FortsOptOrderBookOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table26FortsOptOrderBookOrdersLogModel(List<FieldMessage> fields)
        {
            // The list is used twice: FieldMessage.ToMessage turns it into a message, and the same
            // list then tells SetValue which names and indexes to read from that message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Factory for a message that already exists. fieldsName must describe the layout of mes,
        /// because SetValue reads mes at each descriptor's Index with no check of its own.
        /// </summary>
        public static Table26FortsOptOrderBookOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table26FortsOptOrderBookOrdersLogModel();

            result.SetValue(mes, fieldsName);

            return result;
        }

        
        /// <summary>
        /// Sets properties in list order. A name listed twice is read twice and the later read
        /// wins. An empty list sets nothing and throws nothing.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var fieldName in fieldsName)
            {
                // The switch compares names by exact, case-sensitive string match, so "replID" and
                // "replid" are different; any other spelling falls to the default branch.
                switch (fieldName.Name)
                {
                    case "replID":
                        // Each case pairs one name with one typed getter that must fit the
                        // property, for example replID as a long through GetInt64 and sess_id as
                        // an int through GetInt32.
                        ReplId = mes.GetInt64(fieldName.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetInt64(fieldName.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetInt64(fieldName.Index);
                        break;
                    case "id_ord":
                        IdOrd = mes.GetInt64(fieldName.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt32(fieldName.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(fieldName.Index);
                        break;
                    case "moment":
                        // The three time columns moment, date_exp and init_moment all go through
                        // GetTime.
                        Moment = mes.GetTime(fieldName.Index);
                        break;
                    case "xstatus":
                        Xstatus = mes.GetInt64(fieldName.Index);
                        break;
                    case "status":
                        Status = mes.GetInt32(fieldName.Index);
                        break;
                    case "action":
                        Action = mes.GetInt32(fieldName.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt32(fieldName.Index);
                        break;
                    case "dir":
                        Dir = mes.GetInt32(fieldName.Index);
                        break;
                    case "price":
                        Price = mes.GetDouble(fieldName.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt32(fieldName.Index);
                        break;
                    case "amount_rest":
                        AmountRest = mes.GetInt32(fieldName.Index);
                        break;
                    case "comment":
                        Comment = mes.GetString(fieldName.Index);
                        break;
                    case "hedge":
                        Hedge = mes.GetInt32(fieldName.Index);
                        break;
                    case "trust":
                        Trust = mes.GetInt32(fieldName.Index);
                        break;
                    case "ext_id":
                        ExtId = mes.GetInt32(fieldName.Index);
                        break;
                    case "login_from":
                        LoginFrom = mes.GetString(fieldName.Index);
                        break;
                    case "broker_to":
                        BrokerTo = mes.GetString(fieldName.Index);
                        break;
                    case "broker_to_telsavel":
                        BrokerToTelsavel = mes.GetString(fieldName.Index);
                        break;
                    case "date_exp":
                        DateExp = mes.GetTime(fieldName.Index);
                        break;
                    case "id_ord1":
                        IdOrd1 = mes.GetInt64(fieldName.Index);
                        break;
                    case "broker_from_telsavel":
                        BrokerFromTelsavel = mes.GetString(fieldName.Index);
                        break;
                    case "init_moment":
                        InitMoment = mes.GetTime(fieldName.Index);
                        break;
                    case "init_amount":
                        InitAmount = mes.GetInt32(fieldName.Index);
                        break;
                    default:
                        // The message is formatted from the fieldName object itself, so its text
                        // depends on FieldMessage's string form. Properties set by earlier entries
                        // in this call stay set on the partly filled object, and Parse does not
                        // return it.
                        throw new Exception(string.Format("Table26FortsOptOrderBookOrdersLogModel Неизвестное поле {0}", fieldName));

                }
            }
        }
    }
}
