/*
 * Holds one row of variation margin per instrument and client, taken from a CGate replication
 * stream. Parse and the list constructor both end in SetValue. SetValue matches each field name in
 * the list against six column names and reads the value at that field's Index with the getter
 * suited to the property type. The properties only store and return their backing fields, so
 * columns missing from the list leave 0 or null.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 40 - Информация о вариационной марже в разрезе финансового инструмента.
    /// </summary>
    public class Table40FortsFutInfoFutInterclInfoModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// Идентификатор записи.
        /// </summary>
        private long _replId;

        /// <summary>
        /// Each property here stores and returns its backing field with nothing done in between, so
        /// a value reaches it only through SetValue or a direct assignment.
        /// </summary>
        public long
            ReplId
        {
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

        /// <summary>
        /// Номер ревизии в бинарном логе.
        /// </summary>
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

        /// <summary>
        /// Признак актуальности записи.
        /// </summary>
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
        /// Код клиента.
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
        /// Вариационная маржа.
        /// </summary>
        private double _vmIntercl;

        /// <summary>
        /// Read with GetDouble, so the margin keeps fractional amounts. Switching this to decimal
        /// or long would also require changing the matching getter call in SetValue.
        /// </summary>
        public double
            VmIntercl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _vmIntercl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _vmIntercl = value;
            }
        }

        public Table40FortsFutInfoFutInterclInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table40FortsFutInfoFutInterclInfoModel(List<FieldMessage> fields)
        {
            // The same list builds the message through FieldMessage.ToMessage and then serves as
            // the name-to-index map for reading it back.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table40FortsFutInfoFutInterclInfoModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // A new row is made on every call, so rows never share fields.
            var row = new Table40FortsFutInfoFutInterclInfoModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // Walks the list in order. An empty list leaves all six properties at their defaults,
            // a null list throws on the foreach, and a repeated name lets the later entry
            // overwrite the earlier one.
            foreach (var field in fieldsName)
            {
                // Names must match exactly, including the capital ID in replID; unknown names fall
                // through without effect.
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
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(field.Index);
                        break;
                    case "vm_intercl":
                        VmIntercl = mes.GetDouble(field.Index);
                        break;
                }
            }
        }
    }
}
