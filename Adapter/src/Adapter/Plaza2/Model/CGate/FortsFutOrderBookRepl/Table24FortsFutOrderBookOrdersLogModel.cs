/*
 * Holds one row of an order-log replication table as bindable properties and fills it from a CGate
 * stream message. The constructor that takes a field list first builds a StreamDataMessage from
 * that list with FieldMessage.ToMessage. It then hands the message and the list to SetValue, which
 * walks the list and copies each recognised column into the matching property. Every property
 * setter forwards to the base class's SetField, so values written while parsing go through the
 * same path as any later assignment. A property whose column is not in the list keeps its type
 * default.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFutOrderBookRepl
{
    /// <summary>
    /// Every property below is written only through ViewModelBase.SetField. An instance built with
    /// the parameterless constructor starts with zero numbers, null strings and default(DateTime)
    /// times.
    /// </summary>
    public class Table24FortsFutOrderBookOrdersLogModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// The three replication columns are longs read with GetLong. SetValue matches the first of
        /// them only under the exact, case-sensitive name replID.
        /// </summary>
        private long _replId; // "replId" field
        private long _replRev; // "replRev" field
        private long _replAct; // "replAct" field
        private long _idOrd; // "id_ord" field
        private int _sessId; // "sess_id" field
        private string _clientCode; // "client_code" field
        /// <summary>
        /// Filled through GetTime. It stays default(DateTime) when the list carries no moment
        /// column.
        /// </summary>
        private DateTime _moment; // "moment" field
        private long _xstatus; // "xstatus" field
        private int _status; // "status" field
        private int _action; // "action" field
        private int _isinId; // "isin_id" field
        private int _dir; // "dir" field
        /// <summary>
        /// This is the only double in this table and is read with GetDouble. The amount, status and
        /// code columns around it are ints read with GetInt.
        /// </summary>
        private double _price; // "price" field
        private int _amount; // "amount" field
        private int _amountRest; // "amount_rest" field
        private string _comment; // "comment" field
        private int _hedge; // "hedge" field
        private int _trust; // "trust" field
        private int _extId; // "ext_id" field
        private string _loginFrom; // "login_from" field
        private string _brokerTo; // "broker_to" field
        private string _brokerToTelsavel; // "broker_to_telsavel" field
        private DateTime _dateExp; // "date_exp" field
        private long _idOrd1; // "id_ord1" field
        private string _brokerFromTelsavel; // "broker_from_telsavel" field
        private DateTime _initMoment; // "init_moment" field
        /// <summary>
        /// Filled from the init_amount column with GetInt.
        /// </summary>
        private int _initAmount;

        #endregion

        #region Public properties

        /// <summary>
        /// Each property follows the same pattern. The getter returns the backing field, and the
        /// setter passes that field by reference, the new value and a lambda naming the property to
        /// SetField. Because the property name comes from code rather than a string literal,
        /// renaming the property also changes the lambda.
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

        public long IdOrd
        {
            get { return _idOrd; }
            set { SetField(ref _idOrd, value, () => IdOrd); }
        }

        public int SessId
        {
            get { return _sessId; }
            set { SetField(ref _sessId, value, () => SessId); }
        }

        public string ClientCode
        {
            get { return _clientCode; }
            set { SetField(ref _clientCode, value, () => ClientCode); }
        }

        public DateTime Moment
        {
            get { return _moment; }
            set { SetField(ref _moment, value, () => Moment); }
        }

        public long Xstatus
        {
            get { return _xstatus; }
            set { SetField(ref _xstatus, value, () => Xstatus); }
        }

        public int Status
        {
            get { return _status; }
            set { SetField(ref _status, value, () => Status); }
        }

        public int Action
        {
            get { return _action; }
            set { SetField(ref _action, value, () => Action); }
        }

        public int IsinId
        {
            get { return _isinId; }
            set { SetField(ref _isinId, value, () => IsinId); }
        }

        public int Dir
        {
            get { return _dir; }
            set { SetField(ref _dir, value, () => Dir); }
        }

        /// <summary>
        /// Held as a double, as GetDouble returns it, so it carries binary floating-point rounding.
        /// </summary>
        public double Price
        {
            get { return _price; }
            set { SetField(ref _price, value, () => Price); }
        }

        public int Amount
        {
            get { return _amount; }
            set { SetField(ref _amount, value, () => Amount); }
        }

        public int AmountRest
        {
            get { return _amountRest; }
            set { SetField(ref _amountRest, value, () => AmountRest); }
        }

        public string Comment
        {
            get { return _comment; }
            set { SetField(ref _comment, value, () => Comment); }
        }

        public int Hedge
        {
            get { return _hedge; }
            set { SetField(ref _hedge, value, () => Hedge); }
        }

        public int Trust
        {
            get { return _trust; }
            set { SetField(ref _trust, value, () => Trust); }
        }

        public int ExtId
        {
            get { return _extId; }
            set { SetField(ref _extId, value, () => ExtId); }
        }

        public string LoginFrom
        {
            get { return _loginFrom; }
            set { SetField(ref _loginFrom, value, () => LoginFrom); }
        }

        public string BrokerTo
        {
            get { return _brokerTo; }
            set { SetField(ref _brokerTo, value, () => BrokerTo); }
        }

        public string BrokerToTelsavel
        {
            get { return _brokerToTelsavel; }
            set { SetField(ref _brokerToTelsavel, value, () => BrokerToTelsavel); }
        }

        public DateTime DateExp
        {
            get { return _dateExp; }
            set { SetField(ref _dateExp, value, () => DateExp); }
        }

        public long IdOrd1
        {
            get { return _idOrd1; }
            set { SetField(ref _idOrd1, value, () => IdOrd1); }
        }

        public string BrokerFromTelsavel
        {
            get { return _brokerFromTelsavel; }
            set { SetField(ref _brokerFromTelsavel, value, () => BrokerFromTelsavel); }
        }

        public DateTime InitMoment
        {
            get { return _initMoment; }
            set { SetField(ref _initMoment, value, () => InitMoment); }
        }

        public int InitAmount
        {
            get { return _initAmount; }
            set { SetField(ref _initAmount, value, () => InitAmount); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves every property at its default: for example Price is 0, ClientCode is null and
        /// Moment is default(DateTime).
        /// </summary>
        public Table24FortsFutOrderBookOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table24FortsFutOrderBookOrdersLogModel(List<FieldMessage> fields)
        {
            // ToMessage has to run first, because SetValue reads each value from the message by
            // its field's Index. The same list supplies both those indexes and the names to match.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table24FortsFutOrderBookOrdersLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            return new Table24FortsFutOrderBookOrdersLogModel();
        }

        /// <summary>
        /// Loops once over the list in order and compares each entry's Name against the case
        /// labels. On a match it reads the value at that entry's Index with the getter that fits
        /// the property's type. Names without a case are skipped, since there is no default branch,
        /// and a repeated name lets the later entry overwrite the earlier one. Example: with
        /// entries (price, 3) and (foo, 4), Price becomes mes.GetDouble(3) and foo is ignored.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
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
                    case "id_ord":
                        IdOrd = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(field.Index);
                        break;
                    // The time columns moment, date_exp and init_moment are read with GetTime into
                    // DateTime properties.
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "xstatus":
                        Xstatus = mes.GetLong(field.Index);
                        break;
                    case "status":
                        Status = mes.GetInt(field.Index);
                        break;
                    case "action":
                        Action = mes.GetInt(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "dir":
                        Dir = mes.GetInt(field.Index);
                        break;
                    // price is the only case in this table that uses GetDouble.
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    case "amount_rest":
                        AmountRest = mes.GetInt(field.Index);
                        break;
                    case "comment":
                        Comment = mes.GetString(field.Index);
                        break;
                    case "hedge":
                        Hedge = mes.GetInt(field.Index);
                        break;
                    case "trust":
                        Trust = mes.GetInt(field.Index);
                        break;
                    case "ext_id":
                        ExtId = mes.GetInt(field.Index);
                        break;
                    case "login_from":
                        LoginFrom = mes.GetString(field.Index);
                        break;
                    case "broker_to":
                        BrokerTo = mes.GetString(field.Index);
                        break;
                    case "broker_to_telsavel":
                        BrokerToTelsavel = mes.GetString(field.Index);
                        break;
                    case "date_exp":
                        DateExp = mes.GetTime(field.Index);
                        break;
                    case "id_ord1":
                        IdOrd1 = mes.GetLong(field.Index);
                        break;
                    case "broker_from_telsavel":
                        BrokerFromTelsavel = mes.GetString(field.Index);
                        break;
                    case "init_moment":
                        InitMoment = mes.GetTime(field.Index);
                        break;
                    // This is the last case. Any column name not listed above, including a
                    // differently cased spelling of a listed one, passes through the switch with
                    // no effect.
                    case "init_amount":
                        InitAmount = mes.GetInt(field.Index);
                        break;
                }
            }
        }
    }

    #endregion
}
