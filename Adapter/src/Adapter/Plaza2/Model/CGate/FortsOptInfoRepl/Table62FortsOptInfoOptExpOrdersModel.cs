/*
 * Holds one record of expiration orders from a CGate replication stream, in ten properties. A
 * record comes either from Parse, which reads a StreamDataMessage, or from the list constructor,
 * which builds a message with FieldMessage.ToMessage. Both hand off to SetValue, where entry i of
 * the field list supplies the column index for the i-th property in the order declared below.
 * Setters only store a value when it differs from the current one.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table62FortsOptInfoOptExpOrdersModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Backing fields in SetValue's order. Integers start at 0, _clientCode at null and _date
        /// at DateTime.MinValue.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private long _exporderId;
        private string _clientCode;
        private int _isinId;
        private int _amount;
        private int _sessId;
        /// <summary>
        /// _date backs the property named date, which is the only lower-case member name in this
        /// class.
        /// </summary>
        private System.DateTime _date;
        private int _amountApply;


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
        /// Код заявки на экспирацию
        /// </summary>
        public long ExporderId
        {
            get { return _exporderId; }
            set
            {
                if (_exporderId == value) return;

                _exporderId = value;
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
                // String == compares contents ordinally, and null matches only null.
                if (_clientCode == value) return;

                _clientCode = value;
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
        /// Объём, лотов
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
        /// Дата
        /// </summary>
        public System.DateTime date
        {
            get { return _date; }
            set
            {
                // DateTime equality looks at ticks only, so a value differing just in DateTimeKind
                // is treated as unchanged and not stored.
                if (_date == value) return;

                _date = value;
            }
        }

        /// <summary>
        /// Применяемый объём, лотов
        /// </summary>
        public int AmountApply
        {
            get { return _amountApply; }
            set
            {
                if (_amountApply == value) return;

                _amountApply = value;
            }
        }

        #endregion

        #region Заявки на экспирацию

        /// <summary>
        /// Leaves every field at its default. Parse needs it to create the object before SetValue
        /// fills it.
        /// </summary>
        public Table62FortsOptInfoOptExpOrdersModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table62FortsOptInfoOptExpOrdersModel(List<FieldMessage> fields)
        {
            // The same list becomes the message via FieldMessage.ToMessage and also serves as the
            // index map, so each Index refers to a column of that built message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор потокового сообщения
        /// </summary>
        /// <param name="mes">Сообщение</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        /// <returns>Модель записи</returns>
        public static Table62FortsOptInfoOptExpOrdersModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Each call returns a new object, and earlier results are not reused.
            var result = new Table62FortsOptInfoOptExpOrdersModel();

            // An exception from SetValue, such as a too-short list, propagates out of Parse, so no
            // partly filled object is returned.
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
            // Positional read: if fieldsName[0].Index is 2, ReplId takes column 2 of mes. The list
            // needs at least 10 entries (0 to 9). A shorter one throws ArgumentOutOfRangeException
            // after the earlier properties are set, and further entries are ignored.
            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            ExporderId = mes.GetLong(fieldsName[3].Index);
            ClientCode = mes.GetString(fieldsName[4].Index);
            IsinId = mes.GetInt(fieldsName[5].Index);
            Amount = mes.GetInt(fieldsName[6].Index);
            SessId = mes.GetInt(fieldsName[7].Index);
            // Entry 8 feeds the lower-case date property through GetDateTime.
            date = mes.GetDateTime(fieldsName[8].Index);
            // AmountApply is read from its own column at entry 9. Nothing here relates it to
            // Amount or checks one against the other.
            AmountApply = mes.GetInt(fieldsName[9].Index);
        }

        #endregion
    }
}
