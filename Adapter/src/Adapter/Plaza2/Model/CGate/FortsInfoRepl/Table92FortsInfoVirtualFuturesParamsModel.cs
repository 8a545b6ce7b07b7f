/*
 * Holds one row of the virtual futures parameters table and fills it from replication data. Parse
 * and the list constructor both end in SetValue. SetValue loops over caller-supplied descriptors,
 * maps each known column name to one property and copies the value only when the message marks
 * that field as set. Most columns are numeric coefficients read with GetDouble. The flags and
 * counters are read with GetInt, the two identifiers are trimmed strings, and the expiry is read
 * as a time. Every assignment passes through the inherited Set.
 */
using BelbeNor;
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// 92 Параметры виртуальных фьючерсов
    /// </summary>
    public class Table92FortsInfoVirtualFuturesParamsModel : ViewModelBase
    {
        #region repl state field

        /// <summary>
        /// Номер записи в потоке репликации ОС
        /// </summary>
        private long _replId;
        /// <summary>
        /// Same replication triple as the other tables: 64-bit values from replID, replRev and
        /// replAct.
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set { Set(ref _replId, value, () => ReplId); }
        }

        /// <summary>
        /// Номер ревизии потока репликации ОС
        /// </summary>
        private long _replRev;
        public long ReplRev
        {
            get { return _replRev; }
            set { Set(ref _replRev, value, () => ReplRev); }
        }

        /// <summary>
        /// Действие с записью
        /// </summary>
        private long _replAct;
        public long ReplAct
        {
            get { return _replAct; }
            set { Set(ref _replAct, value, () => ReplAct); }
        }

        #endregion

        #region field

        /// <summary>
        /// 92 isin
        /// </summary>
        private string _isin;
        /// <summary>
        /// Trimmed string from column isin; unlike the futures table, the property here is
        /// capitalised.
        /// </summary>
        public string Isin
        {
            get { return _isin; }
            set { Set(ref _isin, value, () => Isin); }
        }

        /// <summary>
        /// isin_base
        /// </summary>
        private string _isinBase;
        /// <summary>
        /// Trimmed string from isin_base.
        /// </summary>
        public string IsinBase
        {
            get { return _isinBase; }
            set { Set(ref _isinBase, value, () => IsinBase); }
        }

        /// <summary>
        /// is_net_positive
        /// 0 0 = Позиции по фьючерсу нельзя нетировать, 1 – можно нетировать (join).
        /// </summary>
        private int _isNetPositive;
        /// <summary>
        /// Kept as the raw int from is_net_positive, with no bool conversion or range check.
        /// </summary>
        public int IsNetPositive
        {
            get { return _isNetPositive; }
            set { Set(ref _isNetPositive, value, () => IsNetPositive); }
        }

        /// <summary>
        /// volat_range
        /// </summary>
        private double _volatRange;
        /// <summary>
        /// Read with GetDouble from volat_range.
        /// </summary>
        public double VolatRange
        {
            get { return _volatRange; }
            set { Set(ref _volatRange, value, () => VolatRange); }
        }

        /// <summary>
        /// t_squared
        /// </summary>
        private double _tSquared;
        /// <summary>
        /// Read with GetDouble from t_squared.
        /// </summary>
        public double TSquared
        {
            get { return _tSquared; }
            set { Set(ref _tSquared, value, () => TSquared); }
        }

        /// <summary>
        /// max_addrisk
        /// </summary>
        private double _maxAddrisk;
        /// <summary>
        /// Read with GetDouble from max_addrisk.
        /// </summary>
        public double MaxAddrisk
        {
            get { return _maxAddrisk; }
            set { Set(ref _maxAddrisk, value, () => MaxAddrisk); }
        }

        /// <summary>
        /// A
        /// </summary>
        private double _a;
        /// <summary>
        /// Fed from column "A". This property keeps the capital letter, while the properties for
        /// columns B through E and S are lowercase.
        /// </summary>
        public double A
        {
            get { return _a; }
            set { Set(ref _a, value, () => A); }
        }

        /// <summary>
        /// B
        /// </summary>
        private double _b;
        /// <summary>
        /// Fed from column "B". The switch maps each uppercase column letter to its lowercase
        /// property, so renaming the property needs only the case body changed, but changing the
        /// case label breaks the mapping without any error.
        /// </summary>
        public double b
        {
            get { return _b; }
            set { Set(ref _b, value, () => b); }
        }

        /// <summary>
        /// C
        /// </summary>
        private double _c;
        /// <summary>
        /// Fed from column "C" with GetDouble.
        /// </summary>
        public double c
        {
            get { return _c; }
            set { Set(ref _c, value, () => c); }
        }

        /// <summary>
        /// D
        /// </summary>
        private double _d;
        /// <summary>
        /// Fed from column "D" with GetDouble.
        /// </summary>
        public double d
        {
            get { return _d; }
            set { Set(ref _d, value, () => d); }
        }

        /// <summary>
        /// E
        /// </summary>
        private double _e;
        /// <summary>
        /// Fed from column "E" with GetDouble.
        /// </summary>
        public double e
        {
            get { return _e; }
            set { Set(ref _e, value, () => e); }
        }

        /// <summary>
        /// S
        /// </summary>
        private double _s;
        /// <summary>
        /// Fed from column "S" with GetDouble.
        /// </summary>
        public double s
        {
            get { return _s; }
            set { Set(ref _s, value, () => s); }
        }

        /// <summary>
        /// exp_date
        /// </summary>
        private DateTime _expDate;
        /// <summary>
        /// Read with GetTime. It keeps the default DateTime when exp_date is not set, so an unset
        /// expiry cannot be told apart from a stored one.
        /// </summary>
        public DateTime ExpDate
        {
            get { return _expDate; }
            set { Set(ref _expDate, value, () => ExpDate); }
        }

        /// <summary>
        /// fut_type
        /// </summary>
        private int _futType;
        /// <summary>
        /// Stored as the raw int from fut_type, with no mapping to named values.
        /// </summary>
        public int FutType
        {
            get { return _futType; }
            set { Set(ref _futType, value, () => FutType); }
        }

        /// <summary>
        /// use_null_volat
        /// </summary>
        private int _useNullVolat;
        /// <summary>
        /// Raw int from use_null_volat; any meaning of its values is left to callers.
        /// </summary>
        public int UseNullVolat
        {
            get { return _useNullVolat; }
            set { Set(ref _useNullVolat, value, () => UseNullVolat); }
        }

        /// <summary>
        /// exp_clearings_bf
        /// </summary>
        private int _expClearingsBf;
        /// <summary>
        /// ExpClearingsBf and ExpClearingsCc are separate int columns; nothing here compares or
        /// combines them.
        /// </summary>
        public int ExpClearingsBf
        {
            get { return _expClearingsBf; }
            set { Set(ref _expClearingsBf, value, () => ExpClearingsBf); }
        }

        /// <summary>
        /// exp_clearings_cc
        /// </summary>
        private int _expClearingsCc;
        public int ExpClearingsCc
        {
            get { return _expClearingsCc; }
            set { Set(ref _expClearingsCc, value, () => ExpClearingsCc); }
        }

        #endregion

        #region method

        /// <summary>
        /// Leaves numbers at 0, both strings null and ExpDate at its default.
        /// </summary>
        public Table92FortsInfoVirtualFuturesParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table92FortsInfoVirtualFuturesParamsModel(List<FieldMessage> fields)
        {
            // Turns the list into a message with FieldMessage.ToMessage and then reads it through
            // SetValue, so list input and stream input are handled by the same code.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Each call builds a fresh object; the caller keeps ownership of mes and fieldsName.
        /// </summary>
        public static Table92FortsInfoVirtualFuturesParamsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var res = new Table92FortsInfoVirtualFuturesParamsModel();
            res.SetValue(mes, fieldsName);
            return res;
        }

        /// <summary>
        /// Handles every descriptor once, in list order. A known Name whose field is set overwrites
        /// the property, and a duplicate Name lets the later set value win. An unknown or
        /// differently cased Name, such as "a" instead of "A", is skipped without error, and an
        /// empty list changes nothing.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var fn in fieldsName)
            {
                switch (fn.Name)
                {
                    // The column is spelled replID with a capital ID, unlike the property ReplId.
                    case "replID":
                        if (mes.IsFieldSet(fn.Field)) ReplId = mes.GetLong(fn.Field);
                        break;
                    case "replRev":
                        if (mes.IsFieldSet(fn.Field)) ReplRev = mes.GetLong(fn.Field);
                        break;
                    case "replAct":
                        if (mes.IsFieldSet(fn.Field)) ReplAct = mes.GetLong(fn.Field);
                        break;
                    case "isin":
                        if (mes.IsFieldSet(fn.Field)) Isin = mes.GetString(fn.Field).Trim();
                        break;
                    case "isin_base":
                        // The feed name is isin_base, and the value is read with GetString and
                        // trimmed into IsinBase, a string. This differs from the futures table,
                        // where isin_id is read as an int into IsinId, so keys from the two tables
                        // are not the same type.
                        if (mes.IsFieldSet(fn.Field)) IsinBase = mes.GetString(fn.Field).Trim();
                        break;
                    case "is_net_positive":
                        if (mes.IsFieldSet(fn.Field)) IsNetPositive = mes.GetInt(fn.Field);
                        break;
                    case "volat_range":
                        if (mes.IsFieldSet(fn.Field)) VolatRange = mes.GetDouble(fn.Field);
                        break;

                    case "t_squared":
                        if (mes.IsFieldSet(fn.Field)) TSquared = mes.GetDouble(fn.Field);
                        break;
                    case "max_addrisk":
                        if (mes.IsFieldSet(fn.Field)) MaxAddrisk = mes.GetDouble(fn.Field);
                        break;
                    // The single-letter labels are case-sensitive strings; only the uppercase
                    // forms match.
                    case "A":
                        if (mes.IsFieldSet(fn.Field)) A = mes.GetDouble(fn.Field);
                        break;
                    case "B":
                        if (mes.IsFieldSet(fn.Field)) b = mes.GetDouble(fn.Field);
                        break;
                    case "C":
                        if (mes.IsFieldSet(fn.Field)) c = mes.GetDouble(fn.Field);
                        break;

                    case "D":
                        if (mes.IsFieldSet(fn.Field)) d = mes.GetDouble(fn.Field);
                        break;
                    case "E":
                        if (mes.IsFieldSet(fn.Field)) e = mes.GetDouble(fn.Field);
                        break;
                    case "S":
                        if (mes.IsFieldSet(fn.Field)) s = mes.GetDouble(fn.Field);
                        break;
                    // The same GetTime read as the futures table, so both tables store their
                    // expiry as DateTime.
                    case "exp_date":
                        if (mes.IsFieldSet(fn.Field)) ExpDate = mes.GetTime(fn.Field);
                        break;
                    case "fut_type":
                        if (mes.IsFieldSet(fn.Field)) FutType = mes.GetInt(fn.Field);
                        break;

                    case "use_null_volat":
                        if (mes.IsFieldSet(fn.Field)) UseNullVolat = mes.GetInt(fn.Field);
                        break;
                    case "exp_clearings_bf":
                        if (mes.IsFieldSet(fn.Field)) ExpClearingsBf = mes.GetInt(fn.Field);
                        break;
                    // This is the last column handled; any other column in fieldsName falls
                    // through the switch unused.
                    case "exp_clearings_cc":
                        if (mes.IsFieldSet(fn.Field)) ExpClearingsCc = mes.GetInt(fn.Field);
                        break;
                }
            }
        }

        #endregion
    }
}
