/*
 * Holds one record of a CGate replication stream table: three replication columns, an instrument
 * id, a client code and the VmIntercl amount. Parse fills a new instance from a StreamDataMessage.
 * The list constructor does the same from a message built by FieldMessage.ToMessage. Both go
 * through SetValue, which maps entry i of the field list to the i-th property. Setters store the
 * value, skip equal ones and do nothing more.
 */
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptInfoRepl
{
    public class Table61FortsOptInfoOptInterclInfoModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Six backing fields, defaulting to 0 and null until SetValue runs.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _isinId;
        private string _clientCode;
        private double _vmIntercl;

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
        /// Торговый код клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                // String == compares contents, so an equal client code leaves the stored instance
                // in place.
                if (_clientCode == value) return;

                _clientCode = value;
            }
        }

        /// <summary>
        /// Вариационная маржа промежуточного клиринга
        /// </summary>
        public double VmIntercl
        {
            get { return _vmIntercl; }
            set
            {
                // VmIntercl compares as a double, so 0.0 and -0.0 count as the same value and a
                // NaN is always rewritten.
                if (_vmIntercl == value) return;

                _vmIntercl = value;
            }
        }

        #endregion

        #region Промежуточный клиринг

        /// <summary>
        /// Leaves all six fields at their defaults. Parse depends on it before it calls SetValue.
        /// </summary>
        public Table61FortsOptInfoOptInterclInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table61FortsOptInfoOptInterclInfoModel(List<FieldMessage> fields)
        {
            // One list serves as both the source of the built message and the index map that
            // SetValue reads it with.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор потокового сообщения
        /// </summary>
        /// <param name="mes">Сообщение</param>
        /// <param name="fieldsName">Перечень полей сообщения</param>
        /// <returns>Модель записи</returns>
        public static Table61FortsOptInfoOptInterclInfoModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A new object is made on every call, and nothing is cached.
            var result = new Table61FortsOptInfoOptInterclInfoModel();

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
            // Entries 0 to 5 are required, and a shorter list throws ArgumentOutOfRangeException
            // after the earlier properties are set. Only the position in the list decides which
            // column feeds which property: if entries 3 and 4 were swapped, IsinId would read the
            // client-code column's index with GetInt.
            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            IsinId = mes.GetInt(fieldsName[3].Index);
            ClientCode = mes.GetString(fieldsName[4].Index);
            // The fractional margin column is read with GetDecimal into the double property.
            VmIntercl = mes.GetDecimal(fieldsName[5].Index);
        }

        #endregion
    }
}
