/*
 * Holds one row of the rejected-orders table as a record with one property per column, which is
 * filled from a CGate stream message. A row is built in one of two ways: Parse takes a received
 * StreamDataMessage plus a list of field descriptors, and the list constructor builds a message
 * from the descriptors with FieldMessage.ToMessage. Both paths end in SetValue, which maps each
 * descriptor name to a typed getter on the message at that descriptor's index. Columns whose names
 * are absent from the list keep their type defaults: 0, 0.0, null, or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 39 - Отвергнутые заявки.
    /// </summary>
    public class Table39FortsFutInfoFutRejectedOrdersModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// The three repl columns are read with GetLong. They sit beside the table's own columns,
        /// and each one is set only when its name appears in the descriptor list.
        /// </summary>
        private long _replId;

        /// <summary>
        /// The setter only stores the value. It calls no base-class member, so assigning a property
        /// raises nothing beyond the field write; the same holds for every property here.
        /// </summary>
        public long
            ReplId
        {
            // NoInlining keeps every accessor a separate method call. Each property in the class
            // carries it on both the get and the set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _replId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _replId = value;
            }
        }

        private long _replRev;

        public long
            ReplRev
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _replRev;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _replRev = value;
            }
        }

        private long _replAct;

        public long
            ReplAct
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _replAct;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _replAct = value;
            }
        }

        /// <summary>
        /// Номер заявки.
        /// </summary>
        private long _orderId;

        /// <summary>
        /// OrderId is filled from the "order_id" column through GetLong, so it holds a 64-bit
        /// value. SessId, IsinId, Dir, Amount, RetCode and ExtId use GetInt instead.
        /// </summary>
        public long
            OrderId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _orderId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _orderId = value;
            }
        }

        /// <summary>
        /// Идентификатор торговой сессии.
        /// </summary>
        private int _sessId;

        public int
            SessId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _sessId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _sessId = value;
            }
        }

        /// <summary>
        /// ClientCode is filled through GetString and stays null when "client_code" is not among
        /// the descriptors.
        /// </summary>
        private string _clientCode;

        public string
            ClientCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _clientCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _clientCode = value;
            }
        }

        /// <summary>
        /// Moment and MomentReject are filled from separate columns ("moment" and "moment_reject"),
        /// both through GetTime. Each keeps DateTime.MinValue on its own if its name is missing.
        /// </summary>
        private DateTime _moment;

        /// <summary>
        /// Holds the "moment" column as returned by GetTime. This is distinct from MomentReject,
        /// the time of rejection.
        /// </summary>
        public DateTime
            Moment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _moment;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _moment = value;
            }
        }

        /// <summary>
        /// Время отвержения заявки.
        /// </summary>
        private DateTime _momentReject;

        /// <summary>
        /// MomentReject and Moment both read as DateTime.MinValue, so their difference is always
        /// zero.
        /// </summary>
        public DateTime
            MomentReject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _momentReject;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _momentReject = value;
            }
        }

        /// <summary>
        /// Идентификатор финансового инструмента.
        /// </summary>
        private int _isinId;

        public int
            IsinId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _isinId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isinId = value;
            }
        }

        /// <summary>
        /// Направление заявки.Buy (1), Sell (2).
        /// </summary>
        private int _dir;

        /// <summary>
        /// Dir always reads as 0, which is neither Buy (1) nor Sell (2), so a direction check
        /// matches neither side.
        /// </summary>
        public int
            Dir
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _dir;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dir = value;
            }
        }

        /// <summary>
        /// Оставшееся общее количество лотов по заявке.
        /// </summary>
        private int _amount;

        /// <summary>
        /// Amount is an int read with GetInt. Price is a double read with GetDouble, so any product
        /// of the two is computed in double.
        /// </summary>
        public int
            Amount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _amount;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _amount = value;
            }
        }

        /// <summary>
        /// Цена в пунктах цены инструмента.
        /// </summary>
        private double _price;

        /// <summary>
        /// Price always reads as 0.0, so Price multiplied by Amount is always 0.
        /// </summary>
        public double
            Price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _price;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _price = value;
            }
        }

        /// <summary>
        /// Срок действия заявки.
        /// </summary>
        private DateTime _dateExp;

        /// <summary>
        /// DateExp comes from "date_exp" through GetTime, the same getter used for the two moment
        /// columns.
        /// </summary>
        public DateTime
            DateExp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _dateExp;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateExp = value;
            }
        }

        /// <summary>
        /// Исходный идентификатор заявки.
        /// </summary>
        private long _idOrd1;

        /// <summary>
        /// IdOrd1 and OrderId always read as 0, so the two identifiers cannot be matched to any
        /// order.
        /// </summary>
        public long
            IdOrd1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _idOrd1;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _idOrd1 = value;
            }
        }

        /// <summary>
        /// Код причины отвержения заявки.
        /// </summary>
        private int _retCode;

        /// <summary>
        /// RetCode always reads as 0 and RetMessage as null, so the rejection reason is never
        /// available.
        /// </summary>
        public int
            RetCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _retCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _retCode = value;
            }
        }

        /// <summary>
        /// Причина отвержения заявки.
        /// </summary>
        private string _retMessage;

        /// <summary>
        /// RetMessage is the text read through GetString from "ret_message". It pairs with the
        /// numeric RetCode, and either can be present without the other, depending on the
        /// descriptor list.
        /// </summary>
        public string
            RetMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _retMessage;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _retMessage = value;
            }
        }

        /// <summary>
        /// Комментарий, указанный пользователем.
        /// </summary>
        private string _comment;

        /// <summary>
        /// Comment and LoginFrom always read as null.
        /// </summary>
        public string
            Comment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _comment;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _comment = value;
            }
        }

        /// <summary>
        /// Login системы обработки заявок, с которой пришла команда по добавлению заявки.
        /// </summary>
        private string _loginFrom;

        public string
            LoginFrom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _loginFrom;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _loginFrom = value;
            }
        }

        /// <summary>
        /// Внешний идентификатор.
        /// </summary>
        private int _extId;

        /// <summary>
        /// ExtId always reads as 0 whatever is assigned.
        /// </summary>
        public int
            ExtId
        {
            // ExtId is read through GetInt from "ext_id", the last case handled in SetValue.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _extId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _extId = value;
            }
        }

        /// <summary>
        /// The parameterless constructor leaves every column at its default. Parse relies on it and
        /// then calls SetValue on the new instance.
        /// </summary>
        public Table39FortsFutInfoFutRejectedOrdersModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table39FortsFutInfoFutRejectedOrdersModel(List<FieldMessage> fields)
        {
            // The same descriptor list serves twice: first as the source for ToMessage, then as
            // the name-and-index map that SetValue uses to read the built message back.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Parse always returns null in this body, so each rejected-order message yields no record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table39FortsFutInfoFutRejectedOrdersModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // Parse makes a new instance on each call, so no state is shared between rows or
            // between calls.
            var row = new Table39FortsFutInfoFutRejectedOrdersModel();
            // Only the columns named in fieldsName are written. For example, a list holding just
            // "order_id" and "price" leaves ClientCode null and Dir at 0.
            row.SetValue(mes, fieldsName);
            // Returns the instance just created, so the result is not null whenever SetValue
            // completes without throwing.
            return row;
        }

        /// <summary>
        /// SetValue leaves every field at its default, since the body is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // The loop walks the descriptors in list order. An empty list writes nothing, and a
            // null list makes foreach throw NullReferenceException. If a name appears twice, the
            // later descriptor's value overwrites the earlier one.
            foreach (var field in fieldsName)
            {
                // A C# switch on a string compares ordinally and is case-sensitive. Names matching
                // no case are skipped with no error, so a misspelled or differently cased column
                // simply stays at its default.
                switch (field.Name)
                {
                    // This case matches "replID" exactly, with an uppercase ID, unlike the
                    // lowercase underscore style of the other column names. A descriptor spelled
                    // "replId" would fall through unmatched.
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    // Each case reads with the getter that matches its property's type. Changing a
                    // property's type means changing the getter in its case as well.
                    case "order_id":
                        OrderId = mes.GetLong(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(field.Index);
                        break;
                    // GetTime returns the DateTime assigned here. The same getter serves
                    // "moment_reject" and "date_exp".
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "moment_reject":
                        MomentReject = mes.GetTime(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    // Dir receives the raw int from the message without any check, so a value
                    // other than 1 or 2 is stored as is.
                    case "dir":
                        Dir = mes.GetInt(field.Index);
                        break;
                    case "amount":
                        Amount = mes.GetInt(field.Index);
                        break;
                    // Price takes the double from GetDouble unchanged, with no scaling applied
                    // here.
                    case "price":
                        Price = mes.GetDouble(field.Index);
                        break;
                    case "date_exp":
                        DateExp = mes.GetTime(field.Index);
                        break;
                    // IdOrd1 is read as a long like OrderId, so the two can be compared directly
                    // once both columns are present.
                    case "id_ord1":
                        IdOrd1 = mes.GetLong(field.Index);
                        break;
                    // RetCode and RetMessage are set by separate cases, so a list carrying only
                    // one of them leaves the other at its default.
                    case "ret_code":
                        RetCode = mes.GetInt(field.Index);
                        break;
                    case "ret_message":
                        RetMessage = mes.GetString(field.Index);
                        break;
                    case "comment":
                        Comment = mes.GetString(field.Index);
                        break;
                    case "login_from":
                        LoginFrom = mes.GetString(field.Index);
                        break;
                    // "ext_id" closes the list of handled names; the cases can appear in any
                    // order, since each descriptor is matched by name alone.
                    case "ext_id":
                        ExtId = mes.GetInt(field.Index);
                        // Falling out of the switch without a match moves on to the next
                        // descriptor, and the object keeps whatever values earlier descriptors
                        // set.
                        break;
                }
            }
        }
    }
}
