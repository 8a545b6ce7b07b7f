/*
 * Holds one row of the base-asset parameters table from a replication stream and fills it from a
 * stream message or from a list of field values. The static Parse and the list constructor both
 * pass into the private SetValue. SetValue walks a caller-supplied list of field descriptors,
 * matches each Name against literal column names and copies only the columns the message reports
 * as set. Every property setter goes through the inherited Set with a lambda naming the property,
 * so values assigned while parsing take that path too. Columns that are not listed, or not set in
 * the message, keep whatever the object already held.
 */
using BelbeNor;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Параметры базового актива
    /// 90 fut_base_sys
    /// </summary>
    public class Table90FortsInfoBaseContractsParamsModel : ViewModelBase
    {
        #region repl state field

        /// <summary>
        /// Номер записи в потоке репликации ОС
        /// </summary>
        private long _replId;
        /// <summary>
        /// ReplId, ReplRev and ReplAct are read as 64-bit integers from replID, replRev and replAct
        /// and stored as received; nothing in this class interprets them.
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
        /// Код базового актива FORTS
        /// 90 fut_vcb
        /// </summary>
        private string _codeVcb;
        /// <summary>
        /// Filled from fut_vcb with surrounding whitespace trimmed, so a padded value such as "ABC
        /// " is stored as "ABC".
        /// </summary>
        public string CodeVcb
        {
            get { return _codeVcb; }
            set { Set(ref _codeVcb, value, () => CodeVcb); }
        }

        /// <summary>
        /// Код базового актива Urkarus (MICEX)
        /// 90 fut_ucode
        /// </summary>
        private string _codeMcs;
        /// <summary>
        /// Filled from fut_ucode and trimmed the same way; nothing here links or checks this code
        /// against CodeVcb.
        /// </summary>
        public string CodeMcs
        {
            get { return _codeMcs; }
            set { Set(ref _codeMcs, value, () => CodeMcs); }
        }

        /// <summary>
        /// Количество считаемых волатильностей
        /// 90 fut_volat_num
        /// </summary>
        private int _volatNum;
        /// <summary>
        /// Read with GetInt; on a fresh object it stays 0 when the column is missing or unset, so a
        /// real 0 cannot be told apart from absent data.
        /// </summary>
        public int VolatNum
        {
            get { return _volatNum; }
            set { Set(ref _volatNum, value, () => VolatNum); }
        }

        /// <summary>
        /// Количество точек дискретизации на кривой НРВ
        /// 90 fut_points_num
        /// </summary>
        private int _pointsNum;
        public int PointsNum
        {
            get { return _pointsNum; }
            set { Set(ref _pointsNum, value, () => PointsNum); }
        }

        /// <summary>
        /// Шаг ставки риска в суммах
        /// 90 subrisk_step
        /// </summary>
        private double _subriskStep;
        /// <summary>
        /// Read with GetDouble; IsPercent says how it is meant, but this class stores both values
        /// and applies neither.
        /// </summary>
        public double SubriskStep
        {
            get { return _subriskStep; }
            set { Set(ref _subriskStep, value, () => SubriskStep); }
        }

        /// <summary>
        /// Признак того, что ставки риска заданы в процентах
        /// 90 is_percent
        /// 0 0: Ставки заданы в суммах
        /// 1 !=0: Ставки заданы в процентах
        /// </summary>
        private int _isPercent;
        /// <summary>
        /// Kept as the raw int rather than a bool, so callers must compare against zero; a value of
        /// 2 still counts as nonzero.
        /// </summary>
        public int IsPercent
        {
            get { return _isPercent; }
            set { Set(ref _isPercent, value, () => IsPercent); }
        }

        /// <summary>
        /// Ставка риска (в процентах) при ставках, заданных в процентах
        /// 90 percent_rate
        /// </summary>
        private double _percentRate;
        public double PercentRate
        {
            get { return _percentRate; }
            set { Set(ref _percentRate, value, () => PercentRate); }
        }

        /// <summary>
        /// Волатильность рубля
        /// 90 currency_volat
        /// </summary>
        private double _currencyVolat;
        public double CurrencyVolat
        {
            get { return _currencyVolat; }
            set { Set(ref _currencyVolat, value, () => CurrencyVolat); }
        }

        /// <summary>
        /// IS_USD
        /// 90 is_usd
        /// </summary>
        private int _isUsd;
        public int IsUsd
        {
            get { return _isUsd; }
            set { Set(ref _isUsd, value, () => IsUsd); }
        }

        /// <summary>
        /// Rnmc радиус
        /// 90 usd_rate_curv_radius
        /// </summary>
        private double _usdRateCurvRadius;
        public double UsdRateCurvRadius
        {
            get { return _usdRateCurvRadius; }
            set { Set(ref _usdRateCurvRadius, value, () => UsdRateCurvRadius); }
        }

        /// <summary>
        /// The somc
        /// 90 somc
        /// </summary>
        private double _somc;
        public double Somc
        {
            get { return _somc; }
            set { Set(ref _somc, value, () => Somc); }
        }

        #endregion

        #region method

        /// <summary>
        /// Leaves numbers at 0 and both codes null; Parse starts from this state.
        /// </summary>
        public Table90FortsInfoBaseContractsParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table90FortsInfoBaseContractsParamsModel(System.Collections.Generic.List<FieldMessage> fields)
        {
            // The list is first turned into a message by FieldMessage.ToMessage and then read back
            // through the same SetValue, so both construction paths use the same name matching and
            // set-field checks.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates a fresh instance and fills it from a message that has already been received;
        /// each descriptor's Field is what gets passed to the message accessors.
        /// </summary>
        public static Table90FortsInfoBaseContractsParamsModel Parse(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            var res = new Table90FortsInfoBaseContractsParamsModel();
            res.SetValue(mes, fieldsName);
            return res;
        }

        /// <summary>
        /// Handles descriptors in list order. A Name listed twice is applied twice, and the last
        /// set value wins. Matching is case-sensitive, so "ReplID" would not match "replID".
        /// Unknown names are skipped silently, and an empty list leaves the object unchanged.
        /// </summary>
        private void SetValue(StreamDataMessage mes, System.Collections.Generic.List<FieldMessage> fieldsName)
        {
            foreach (var fn in fieldsName)
            {
                switch (fn.Name)
                {
                    case "replID":
                        if (mes.IsFieldSet(fn.Field)) ReplId = mes.GetLong(fn.Field);
                        break;
                    case "replRev":
                        if (mes.IsFieldSet(fn.Field)) ReplRev = mes.GetLong(fn.Field);
                        break;
                    case "replAct":
                        if (mes.IsFieldSet(fn.Field)) ReplAct = mes.GetLong(fn.Field);
                        break;
                    case "fut_vcb":
                        if (mes.IsFieldSet(fn.Field)) CodeVcb = mes.GetString(fn.Field).Trim();
                        break;
                    case "fut_ucode":
                        if (mes.IsFieldSet(fn.Field)) CodeMcs = mes.GetString(fn.Field).Trim();
                        break;

                    // Each case uses the accessor that matches its property's C# type: GetInt for
                    // int properties and GetDouble for double ones.
                    case "fut_volat_num":
                        if (mes.IsFieldSet(fn.Field)) VolatNum = mes.GetInt(fn.Field);
                        break;
                    case "fut_points_num":
                        if (mes.IsFieldSet(fn.Field)) PointsNum = mes.GetInt(fn.Field);
                        break;
                    case "subrisk_step":
                        if (mes.IsFieldSet(fn.Field)) SubriskStep = mes.GetDouble(fn.Field);
                        break;
                    case "is_percent":
                        if (mes.IsFieldSet(fn.Field)) IsPercent = mes.GetInt(fn.Field);
                        break;
                    case "percent_rate":
                        if (mes.IsFieldSet(fn.Field)) PercentRate = mes.GetDouble(fn.Field);
                        break;
                    case "currency_volat":
                        if (mes.IsFieldSet(fn.Field)) CurrencyVolat = mes.GetDouble(fn.Field);
                        break;

                    case "is_usd":
                        if (mes.IsFieldSet(fn.Field)) IsUsd = mes.GetInt(fn.Field);
                        break;
                    case "usd_rate_curv_radius":
                        if (mes.IsFieldSet(fn.Field)) UsdRateCurvRadius = mes.GetDouble(fn.Field);
                        break;
                    case "somc":
                        if (mes.IsFieldSet(fn.Field)) Somc = mes.GetDouble(fn.Field);
                        break;
                }
            }
        }

        #endregion
    }
}
