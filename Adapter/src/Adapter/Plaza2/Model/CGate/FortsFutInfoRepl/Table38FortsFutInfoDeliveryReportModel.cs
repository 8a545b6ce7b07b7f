/*
 * Holds one row of a delivery report table taken from a CGate replication stream and fills it from
 * a message by column name. Parse and the list constructor both end in SetValue. SetValue walks
 * the field list, matches each name against a fixed set of column names, and reads the value at
 * that field's Index with the getter that matches the property's type. The properties only wrap
 * their backing fields, so a row is only as complete as the field list passed in. Columns missing
 * from the list keep their type defaults.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using System.Runtime.CompilerServices;


namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Таблица 38 - Информация об исполнении по срочному рынку FORTS.
    /// </summary>
    public class Table38FortsFutInfoDeliveryReportModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// Идентификатор записи.
        /// </summary>
        private long _replId;

        /// <summary>
        /// Every property in this class has the same shape: the getter returns the backing field
        /// and the setter stores the value as given, with no range check, conversion or other call.
        /// Whatever SetValue reads from the message lands here unchanged.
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
        /// Дата.
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// Stays at default(DateTime), which is DateTime.MinValue, when the field list has no
        /// "date" entry, so this value can mean that the column was never supplied.
        /// </summary>
        public DateTime
            Date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _date;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _date = value;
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
        /// Тип клиента:
        /// "C" - Обычный
        /// "H" - С режимом HEDGE
        /// "R" - С режимом RISK_FREE.
        /// </summary>
        private string _type;

        /// <summary>
        /// The setter stores any string, including null or values other than the three letters
        /// listed above; nothing in this class checks or maps the code.
        /// </summary>
        public string
            Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _type;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _type = value;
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
        /// Входящие позиции.
        /// </summary>
        private int _pos;

        /// <summary>
        /// Pos, PosExcl, PosUnexec and Unexec are all read with GetInt, so each holds a 32-bit
        /// value; the class neither relates them to one another nor derives any of them.
        /// </summary>
        public int
            Pos
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _pos;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _pos = value;
            }
        }

        /// <summary>
        /// Входящие незасчитываемые позиции.
        /// </summary>
        private int _posExcl;

        public int
            PosExcl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _posExcl;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _posExcl = value;
            }
        }

        /// <summary>
        /// Входящие незасчитываемые неисполненные позиции.
        /// </summary>
        private int _posUnexec;

        public int
            PosUnexec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _posUnexec;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _posUnexec = value;
            }
        }

        /// <summary>
        /// Входящие неисполненные позиции.
        /// </summary>
        private int _unexec;

        public int
            Unexec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _unexec;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _unexec = value;
            }
        }

        /// <summary>
        /// Код расчетной пары.
        /// </summary>
        private string _settlPair;

        public string
            SettlPair
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _settlPair;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _settlPair = value;
            }
        }

        /// <summary>
        /// Код актива.
        /// </summary>
        private string _assetCode;

        public string
            AssetCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _assetCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _assetCode = value;
            }
        }

        /// <summary>
        /// Код выпуска ценных бумаг.
        /// </summary>
        private string _issueCode;

        public string
            IssueCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _issueCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _issueCode = value;
            }
        }

        /// <summary>
        /// Обязательство по расчетам, руб.
        /// </summary>
        private double _obligRur;

        /// <summary>
        /// Rouble amounts are doubles while the matching quantities, ObligQty and FulfilQty, are
        /// longs. SetValue reads each one with GetDouble or GetLong to match, so changing one of
        /// these types means changing its getter call as well.
        /// </summary>
        public double
            ObligRur
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obligRur;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obligRur = value;
            }
        }

        /// <summary>
        /// Обязательство по расчетам, кол-во.
        /// </summary>
        private long _obligQty;

        public long
            ObligQty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _obligQty;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _obligQty = value;
            }
        }

        /// <summary>
        /// Исполнено на, руб.
        /// </summary>
        private double _fulfilRur;

        public double
            FulfilRur
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fulfilRur;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fulfilRur = value;
            }
        }

        /// <summary>
        /// Исполнено на, кол-во.
        /// </summary>
        private long _fulfilQty;

        public long
            FulfilQty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fulfilQty;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fulfilQty = value;
            }
        }

        /// <summary>
        /// Номер шага.
        /// </summary>
        private int _step;

        public int
            Step
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _step;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _step = value;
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
        /// Идентификатор генератора событий.
        /// </summary>
        private int _idGen;

        public int
            IdGen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _idGen;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _idGen = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default (0, null or DateTime.MinValue). Parse calls it before
        /// filling the row, and it can also be used to build an empty row directly.
        /// </summary>
        public Table38FortsFutInfoDeliveryReportModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table38FortsFutInfoDeliveryReportModel(List<FieldMessage> fields)
        {
            // Uses the same list twice. FieldMessage.ToMessage first turns it into a message, and
            // SetValue then uses it as the name-to-index map for reading that message, so each
            // entry's Index has to point at its own value in the built message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Makes a fresh row on every call, so rows parsed from successive messages never share
        /// state. The caller supplies the column list that maps names to positions in mes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Table38FortsFutInfoDeliveryReportModel Parse(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var row = new Table38FortsFutInfoDeliveryReportModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Fills properties in the order the fields appear in the list. Fields are matched by Name
        /// but read by Index, so the list's order does not have to follow the message layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetValue(
            StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            // An empty list leaves the row untouched, and a null list makes the foreach throw
            // NullReferenceException before any property is set. When a name appears twice, the
            // later entry wins: given pos at Index 7 and then pos at Index 9, Pos ends with the
            // value read at 9.
            foreach (var field in fieldsName)
            {
                // Matching is exact and case-sensitive, and there is no default case. A name that
                // is not listed here is skipped silently, so an extra or renamed column is ignored
                // instead of raising an error.
                switch (field.Name)
                {
                    // This name is written with a capital ID, unlike the snake_case names below.
                    // "replId" or "repl_id" would fall through and leave ReplId at 0.
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "date":
                        // Read with GetTime, so the value arrives as a DateTime with no conversion
                        // done in this class.
                        Date = mes.GetTime(field.Index);
                        break;
                    case "client_code":
                        // String columns are assigned exactly as GetString returns them; no
                        // trimming or null substitution is done.
                        ClientCode = mes.GetString(field.Index);
                        break;
                    case "type":
                        Type = mes.GetString(field.Index);
                        break;
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "pos":
                        Pos = mes.GetInt(field.Index);
                        break;
                    case "pos_excl":
                        PosExcl = mes.GetInt(field.Index);
                        break;
                    case "pos_unexec":
                        PosUnexec = mes.GetInt(field.Index);
                        break;
                    case "unexec":
                        Unexec = mes.GetInt(field.Index);
                        break;
                    case "settl_pair":
                        SettlPair = mes.GetString(field.Index);
                        break;
                    case "asset_code":
                        AssetCode = mes.GetString(field.Index);
                        break;
                    case "issue_code":
                        IssueCode = mes.GetString(field.Index);
                        break;
                    case "oblig_rur":
                        ObligRur = mes.GetDouble(field.Index);
                        break;
                    case "oblig_qty":
                        ObligQty = mes.GetLong(field.Index);
                        break;
                    case "fulfil_rur":
                        FulfilRur = mes.GetDouble(field.Index);
                        break;
                    case "fulfil_qty":
                        FulfilQty = mes.GetLong(field.Index);
                        break;
                    case "step":
                        Step = mes.GetInt(field.Index);
                        break;
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "id_gen":
                        // id_gen is the last case. Adding a column to the model needs a new
                        // backing field, a property and a case here; without the case the column
                        // is silently ignored.
                        IdGen = mes.GetInt(field.Index);
                        break;
                }
            }
        }
    }
}
