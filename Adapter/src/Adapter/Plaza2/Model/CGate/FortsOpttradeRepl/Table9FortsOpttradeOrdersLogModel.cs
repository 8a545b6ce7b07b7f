/*
 * Holds one trade-stream order-log row as plain typed properties and fills it from a CGate
 * StreamDataMessage by field name. Parse and the list constructor both hand a message and its
 * field descriptors to SetValue. SetValue walks the descriptors in order, matches each Name
 * exactly and reads the value at its Index with the getter for the property's type. Besides the
 * order columns, this model takes a deal id, a deal price and a local stamp, and it has no init
 * columns. A list naming init_moment or init_amount therefore throws here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeNor;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOpttradeRepl
{
    /// <summary>
    /// Таблица активных заявок и заявок журнала отменённых (9)
    /// </summary>
    public class Table9FortsOpttradeOrdersLogModel : ViewModelBase
    {
        private long _replId;
        /// <summary>
        /// Номер реплики
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            // Returns early when the new value equals the stored one. The stored value ends up the
            // same either way, and the other setters assign unconditionally.
            set
            {
                if (_replId == value) return;
                _replId = value;
            }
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

        private int _isinId;

        public int IsinId
        {
            get { return _isinId; }
            set { _isinId = value; }
        }

        private int _amount;

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private int _amountRest;

        public int AmountRest
        {
            get { return _amountRest; }
            set { _amountRest = value; }
        }
        /// <summary>
        /// Filled from "id_deal" as a 64-bit value; this column exists only in this trade-stream
        /// model among the three in this document.
        /// </summary>
        private long _idDeal;

        public long IdDeal
        {
            get { return _idDeal; }
            set { _idDeal = value; }
        }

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

        /// <summary>
        /// Price and DealPrice below are separate doubles read from "price" and "deal_price";
        /// nothing here derives one from the other.
        /// </summary>
        private double _price;

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        private DateTime _moment;

        public DateTime Moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        /// <summary>
        /// Dir and Action are stored as raw ints; no meaning is attached to their values in this
        /// class.
        /// </summary>
        private int _dir;

        public int Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        private int _action;

        public int Action
        {
            get { return _action; }
            set { _action = value; }
        }

        private double _dealPrice;

        public double DealPrice
        {
            get { return _dealPrice; }
            set { _dealPrice = value; }
        }

        /// <summary>
        /// String columns keep whatever GetString returns and stay null when their name is not in
        /// the descriptor list.
        /// </summary>
        private string _clientCode;

        public string ClientCode
        {
            get { return _clientCode; }
            set { _clientCode = value; }
        }

        private string _loginFrom;

        public string LoginFrom
        {
            get { return _loginFrom; }
            set { _loginFrom = value; }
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

        private string _brokerTo;

        public string BrokerTo
        {
            get { return _brokerTo; }
            set { _brokerTo = value; }
        }

        private string _brokerToTelsavel;

        public string BrokerToTelsavel
        {
            get { return _brokerToTelsavel; }
            set { _brokerToTelsavel = value; }
        }

        private string _brokerFromTelsavel;

        public string BrokerFromTelsavel
        {
            get { return _brokerFromTelsavel; }
            set { _brokerFromTelsavel = value; }
        }

        private DateTime _dateExp;

        public DateTime DateExp
        {
            get { return _dateExp; }
            set { _dateExp = value; }
        }

        private long _idOrd1;

        public long IdOrd1
        {
            get { return _idOrd1; }
            set { _idOrd1 = value; }
        }

        /// <summary>
        /// Filled from "local_stamp" through GetTime, like Moment and DateExp; absent from the
        /// list, it stays at default(DateTime).
        /// </summary>
        private DateTime _localStamp;

        public DateTime LocalStamp
        {
            get { return _localStamp; }
            set { _localStamp = value; }
        }

        /// <summary>
        /// Leaves numbers at zero, strings null and times at default(DateTime); Parse fills this
        /// instance.
        /// </summary>
        public Table9FortsOpttradeOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table9FortsOpttradeOrdersLogModel(List<FieldMessage> fields)
        {
            // The list is turned into a message by FieldMessage.ToMessage, and the same list then
            // drives SetValue's reads.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// The descriptors must match the layout of mes, because their Index values are used
        /// directly to read it.
        /// </summary>
        public static Table9FortsOpttradeOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table9FortsOpttradeOrdersLogModel();

            result.SetValue(mes, fieldsName);

            return result;
        }

        
        /// <summary>
        /// Applies entries in list order: a duplicated name is read twice and the later value wins,
        /// and an empty list leaves every default in place.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var fieldName in fieldsName)
            {
                // Matching is exact and case-sensitive, so "replID" differs from "replid" and
                // "replId".
                switch (fieldName.Name)
                {
                    case "replID":
                        // Each getter must match the property type: replID is a long through
                        // GetInt64, and sess_id or isin_id is an int through GetInt32.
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
                    case "isin_id":
                        IsinId = mes.GetInt32(fieldName.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt32(fieldName.Index);
                        break;
                    case "amount_rest":
                        AmountRest = mes.GetInt32(fieldName.Index);
                        break;
                    case "id_deal":
                        IdDeal = mes.GetInt64(fieldName.Index);
                        break;
                    case "xstatus":
                        Xstatus = mes.GetInt64(fieldName.Index);
                        break;
                    case "status":
                        Status = mes.GetInt32(fieldName.Index);
                        break;
                    case "price":
                        Price = mes.GetDouble(fieldName.Index);
                        break;
                    case "moment":
                        Moment = mes.GetTime(fieldName.Index);
                        break;
                    case "dir":
                        Dir = mes.GetInt32(fieldName.Index);
                        break;
                    case "action":
                        Action = mes.GetInt32(fieldName.Index);
                        break;
                    case "deal_price":
                        DealPrice = mes.GetDouble(fieldName.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(fieldName.Index);
                        break;
                    case "login_from":
                        LoginFrom = mes.GetString(fieldName.Index);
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
                    case "broker_to":
                        BrokerTo = mes.GetString(fieldName.Index);
                        break;
                    case "broker_to_telsavel":
                        BrokerToTelsavel = mes.GetString(fieldName.Index);
                        break;
                    case "broker_from_telsavel":
                        BrokerFromTelsavel = mes.GetString(fieldName.Index);
                        break;
                    case "date_exp":
                        DateExp = mes.GetTime(fieldName.Index);
                        break;
                    case "id_ord1":
                        IdOrd1 = mes.GetInt64(fieldName.Index);
                        break;
                    case "local_stamp":
                        LocalStamp = mes.GetTime(fieldName.Index);
                        break;
                    default:
                        // Stops on the first unknown name and leaves earlier assignments in place;
                        // the message text comes from formatting the FieldMessage object itself.
                        throw new Exception(string.Format("Table9FortsOpttradeOrdersLogModel Неизвестное поле {0}", fieldName));

                }
            }
        }
    }
}
