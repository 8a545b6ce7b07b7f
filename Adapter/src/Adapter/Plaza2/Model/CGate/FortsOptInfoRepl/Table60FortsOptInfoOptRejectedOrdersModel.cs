/*
 * Holds one record of rejected option orders from a CGate replication stream, as nineteen plain
 * properties. A record is built in one of two ways. The static Parse reads a live
 * StreamDataMessage. The list constructor first turns the field list into a message with
 * FieldMessage.ToMessage. Both paths end in SetValue, which reads columns by position: entry i of
 * the field list gives the column index for the i-th property, so the list must follow the
 * property order below. Setters only store the value, skip the write when it is equal, and call
 * nothing else.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table60FortsOptInfoOptRejectedOrdersModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Backing fields, in the same order in which SetValue fills them. Until SetValue or a
        /// caller sets them, numbers are 0, strings are null and dates hold default(DateTime),
        /// which is DateTime.MinValue.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _orderId;
        private int _sessId;
        private string _clientCode;
        private System.DateTime _moment;
        private System.DateTime _momentReject;
        private int _isinId;
        private int _dir;
        private int _amount;
        private double _price;
        private System.DateTime _dateExp;
        private long _idOrd1;
        private int _retCode;
        private string _retMessage;
        private string _comment;
        private string _loginFrom;
        private int _extId;

        #endregion

        #region Свойства

        /// <summary>
        /// Реплерикационный номер
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set
            {
                // For these value types, returning early on an equal value leaves the same state
                // as assigning it, so the check only skips a redundant write.
                if (_replId == value) return;

                _replId = value;
            }
        }

        /// <summary>
        /// Номер ревизии записи
        /// </summary>
        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                if (_replRev == value) return;

                _replRev = value;
            }
        }

        /// <summary>
        /// Признак актуальности записи
        /// </summary>
        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                if (_replAct == value) return;

                _replAct = value;
            }
        }

        /// <summary>
        /// Код заявки (присваивается Системой)
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
            set
            {
                if (_orderId == value) return;

                _orderId = value;
            }
        }

        /// <summary>
        /// Код режима торгов
        /// </summary>
        public int SessId
        {
            get { return _sessId; }
            set
            {
                if (_sessId == value) return;

                _sessId = value;
            }
        }

        /// <summary>
        /// Торговый код клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                // String == compares contents ordinally, so an equal string from a new message
                // keeps the old instance, and null equals only null.
                if (_clientCode == value) return;

                _clientCode = value;
            }
        }

        /// <summary>
        /// Время заявки
        /// </summary>
        public System.DateTime Moment
        {
            get { return _moment; }
            set
            {
                // DateTime equality compares ticks only. A new Moment that differs from the stored
                // one only in DateTimeKind therefore counts as equal and is not written.
                if (_moment == value) return;

                _moment = value;
            }
        }

        /// <summary>
        /// Время отклонения
        /// </summary>
        public System.DateTime MomentReject
        {
            get { return _momentReject; }
            set
            {
                if (_momentReject == value) return;

                _momentReject = value;
            }
        }

        /// <summary>
        /// Код инструмента
        /// </summary>
        public int IsinId
        {
            get { return _isinId; }
            set
            {
                if (_isinId == value) return;

                _isinId = value;
            }
        }

        /// <summary>
        /// Направление заявки
        /// </summary>
        public int Dir
        {
            get { return _dir; }
            set
            {
                if (_dir == value) return;

                _dir = value;
            }
        }

        /// <summary>
        /// Количество, лотов
        /// </summary>
        public int Amount
        {
            get { return _amount; }
            set
            {
                if (_amount == value) return;

                _amount = value;
            }
        }

        /// <summary>
        /// Цена
        /// </summary>
        public double Price
        {
            get { return _price; }
            set
            {
                // Double equality: NaN never equals itself, so a NaN price is always written
                // again. 0.0 and -0.0 compare equal, so the sign of the stored zero is kept.
                if (_price == value) return;

                _price = value;
            }
        }

        /// <summary>
        /// Срок действия заявки
        /// </summary>
        public System.DateTime DateExp
        {
            get { return _dateExp; }
            set
            {
                if (_dateExp == value) return;

                _dateExp = value;
            }
        }

        /// <summary>
        /// Код первой заявки
        /// </summary>
        public long IdOrd1
        {
            get { return _idOrd1; }
            set
            {
                if (_idOrd1 == value) return;

                _idOrd1 = value;
            }
        }

        /// <summary>
        /// Код ошибки
        /// </summary>
        public int RetCode
        {
            get { return _retCode; }
            set
            {
                if (_retCode == value) return;

                _retCode = value;
            }
        }

        /// <summary>
        /// Текст сообщения об ошибке
        /// </summary>
        public string RetMessage
        {
            get { return _retMessage; }
            set
            {
                if (_retMessage == value) return;

                _retMessage = value;
            }
        }

        /// <summary>
        /// Комментарий к заявке
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;

                _comment = value;
            }
        }

        /// <summary>
        /// Unlike its neighbours, LoginFrom has no summary, but SetValue fills it like the rest,
        /// from entry 17 of the field list.
        /// </summary>
        public string LoginFrom
        {
            get { return _loginFrom; }
            set
            {
                if (_loginFrom == value) return;

                _loginFrom = value;
            }
        }

        /// <summary>
        /// Внешний идентификатор заявки
        /// </summary>
        public int ExtId
        {
            get { return _extId; }
            set
            {
                if (_extId == value) return;

                _extId = value;
            }
        }

        #endregion

        #region Отклонённые заявки

        /// <summary>
        /// Leaves every field at its default. Parse uses it before calling SetValue, and callers
        /// can also fill the public properties themselves.
        /// </summary>
        public Table60FortsOptInfoOptRejectedOrdersModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table60FortsOptInfoOptRejectedOrdersModel(List<FieldMessage> fields)
        {
            // The same list is used twice: FieldMessage.ToMessage turns it into a message, and it
            // also serves as the index map. Each entry's Index is therefore read against that
            // built message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор потокового сообщения
        /// </summary>
        /// <param name="mes">Сообщение</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        /// <returns>Модель записи</returns>
        public static Table60FortsOptInfoOptRejectedOrdersModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each call makes a new instance, so no record is shared between two Parse calls.
            var result = new Table60FortsOptInfoOptRejectedOrdersModel();

            // If SetValue throws partway through, the exception leaves Parse and the half-filled
            // object is never returned.
            result.SetValue(mes, fieldsName);

            return result;
        }

        /// <summary>
        /// Установка значения поля
        /// </summary>
        /// <param name="mes">Сообщения</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Positional read: fieldsName[0].Index is a column number in mes, so if entry 0 has
            // Index 4, ReplId takes column 4. The list needs at least 19 entries (0 to 18). A
            // shorter list throws ArgumentOutOfRangeException at the first missing position, after
            // the earlier properties are already set. Extra entries are ignored.
            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            OrderId = mes.GetLong(fieldsName[3].Index);
            SessId = mes.GetInt(fieldsName[4].Index);
            ClientCode = mes.GetString(fieldsName[5].Index);
            // Moment, MomentReject and DateExp all go through GetDateTime, at entries 6, 7 and 12.
            Moment = mes.GetDateTime(fieldsName[6].Index);
            MomentReject = mes.GetDateTime(fieldsName[7].Index);
            IsinId = mes.GetInt(fieldsName[8].Index);
            Dir = mes.GetInt(fieldsName[9].Index);
            Amount = mes.GetInt(fieldsName[10].Index);
            // Price is this table's only fractional column. It is read with GetDecimal and stored
            // in the double property.
            Price = mes.GetDecimal(fieldsName[11].Index);
            DateExp = mes.GetDateTime(fieldsName[12].Index);
            IdOrd1 = mes.GetLong(fieldsName[13].Index);
            RetCode = mes.GetInt(fieldsName[14].Index);
            RetMessage = mes.GetString(fieldsName[15].Index);
            Comment = mes.GetString(fieldsName[16].Index);
            LoginFrom = mes.GetString(fieldsName[17].Index);
            // ExtId is the last column read. A list with exactly 19 entries is enough, and
            // position 18 must describe this column.
            ExtId = mes.GetInt(fieldsName[18].Index);
        }

        #endregion
    }
}
