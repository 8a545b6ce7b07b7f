/*
 * Holds one row of the additional-information table from a CGate order book replication stream.
 * The row carries the replication header values, the info record id and its revision, the
 * instrument's life number, and the change time. Parse and the list constructor both finish in
 * SetValue, which matches field names against seven column names and reads each value at the
 * field's Index with the getter that matches the property type. Columns absent from the list keep
 * their defaults, which for Moment is DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutOrderBookRepl
{
    /// <summary>
    /// Таблица 25 - Дополнительная информация FORTS. Срочный рынок.
    /// </summary>
    public class Table25FortsFutOrderBookInfoModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// Идентификатор записи.
        /// </summary>
        private long _replId;

        /// <summary>
        /// Like the rest, this property only reads and writes its backing field; nothing here ties
        /// InfoId, LogRev or LifeNum to one another.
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
        /// Идентификатор записи.
        /// </summary>
        private long _infoId;

        /// <summary>
        /// InfoId and ReplId are both described as the record identifier, but they are separate
        /// columns read from info_id and replID, and each keeps whatever its own column holds.
        /// </summary>
        public long
            InfoId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _infoId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _infoId = value;
            }
        }

        /// <summary>
        /// Номер ревизии записи в списке "Дополнительной информации" для соответствующего контракта.
        /// </summary>
        private long _logRev;

        /// <summary>
        /// Read with GetLong, so the revision is kept at 64 bits even though LifeNum next to it is
        /// an int.
        /// </summary>
        public long
            LogRev
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _logRev;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _logRev = value;
            }
        }

        /// <summary>
        /// Номер жизни инструмента.
        /// </summary>
        private int _lifeNum;

        public int
            LifeNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _lifeNum;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lifeNum = value;
            }
        }

        /// <summary>
        /// Время изменения записи.
        /// </summary>
        private DateTime _moment;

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
        /// Leaves all seven values at their defaults until SetValue or the setters fill them; Parse
        /// relies on this.
        /// </summary>
        public Table25FortsFutOrderBookInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table25FortsFutOrderBookInfoModel(List<FieldMessage> fields)
        {
            // One list both builds the message through FieldMessage.ToMessage and guides the
            // reading of it, so each Index must point at the value for that entry's name.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table25FortsFutOrderBookInfoModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // Each call makes a new row, so rows from different messages do not share values.
            var row = new Table25FortsFutOrderBookInfoModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // Entries are handled in list order. An empty list changes nothing, a null list throws
            // on the foreach, and a duplicate name keeps the value from its last entry.
            foreach (var field in fieldsName)
            {
                // Matching is exact and case-sensitive; any column name not listed below is
                // skipped.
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
                    case "info_id":
                        InfoId = mes.GetLong(field.Index);
                        break;
                    case "log_rev":
                        LogRev = mes.GetLong(field.Index);
                        break;
                    case "life_num":
                        LifeNum = mes.GetInt(field.Index);
                        break;
                    case "moment":
                        // Moment comes through GetTime as a DateTime; if the list lacks "moment",
                        // the property stays at DateTime.MinValue.
                        Moment = mes.GetTime(field.Index);
                        break;
                }
            }
        }
    }
}
