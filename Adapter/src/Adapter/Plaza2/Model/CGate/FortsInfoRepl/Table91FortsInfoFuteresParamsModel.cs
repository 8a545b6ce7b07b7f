/*
 * Holds one row of the futures parameters table and fills it from replication data through the
 * same route as the other tables. Parse fills a new instance from a received message. The list
 * constructor first converts field values into a message, and both routes then run SetValue.
 * SetValue compares each descriptor's Name against fixed column names and copies a field only when
 * the message marks it as set, using the accessor that matches the property type. Every property
 * assignment goes through the inherited Set.
 */
using BelbeNor;
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Таблица 91 Параметры фьючерсов
    /// </summary>
    public class Table91FortsInfoFuteresParamsModel : ViewModelBase
    {
        #region repl state field

        /// <summary>
        /// Номер записи в потоке репликации ОС
        /// </summary>
        private long _replId;
        /// <summary>
        /// The replication triple uses the same column names and 64-bit reads as the other tables
        /// in this namespace.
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
        /// ISIN - идентификатор
        /// 91 isin
        /// </summary>
        private string _isin;
        /// <summary>
        /// Trimmed string from column isin. The property name is lowercase, and the lambda passed
        /// to Set refers to that name.
        /// </summary>
        public string isin
        {
            get { return _isin; }
            set { Set(ref _isin, value, () => isin); }
        }

        /// <summary>
        /// 0208 Идентификатор инструмента
        /// 91 isin_id
        /// </summary>
        private int _isinId;
        /// <summary>
        /// Read as an int from isin_id; it defaults to 0 when that column is absent.
        /// </summary>
        public int IsinId
        {
            get { return _isinId; }
            set { Set(ref _isinId, value, () => IsinId); }
        }

        /// <summary>
        /// Код базового актива
        /// 91 short_isin
        /// </summary>
        private string _codeVcb;
        /// <summary>
        /// Filled from short_isin, not from fut_vcb as in the base-asset table, though both
        /// properties are named CodeVcb.
        /// </summary>
        public string CodeVcb
        {
            get { return _codeVcb; }
            set { Set(ref _codeVcb, value, () => CodeVcb); }
        }

        /// <summary>
        /// Лимит позиции по инструменту
        /// 91 limit
        /// </summary>
        private double _limit;
        /// <summary>
        /// Read with GetDouble and stored without range checks.
        /// </summary>
        public double limit
        {
            get { return _limit; }
            set { Set(ref _limit, value, () => limit); }
        }

        /// <summary>
        /// Расчетная цена
        /// 91 settl_price
        /// </summary>
        private double _settlPrice;
        public double SettlPrice
        {
            get { return _settlPrice; }
            set { Set(ref _settlPrice, value, () => SettlPrice); }
        }

        /// <summary>
        /// Признак аспекта спреда
        /// 91 spread_aspect
        /// 1 0 (false) нижний, 1 (true) верхний
        /// </summary>
        private int _spreadAspect;
        /// <summary>
        /// Stored as the raw int; no conversion to bool is made.
        /// </summary>
        public int SpreadAspect
        {
            get { return _spreadAspect; }
            set { Set(ref _spreadAspect, value, () => SpreadAspect); }
        }

        /// <summary>
        /// Ставка риска
        /// 91 subrisk
        /// </summary>
        private int _subrisk;
        /// <summary>
        /// Read with GetInt into an int, while subrisk_step in the base-asset table is read as a
        /// double.
        /// </summary>
        public int subrisk
        {
            get { return _subrisk; }
            set { Set(ref _subrisk, value, () => subrisk); }
        }

        /// <summary>
        /// Шаг цены
        /// 91 step_price
        /// </summary>
        private double _stepPrice;
        public double StepPrice
        {
            get { return _stepPrice; }
            set { Set(ref _stepPrice, value, () => StepPrice); }
        }

        /// <summary>
        /// Размер базового актива
        /// 91 is_go_base
        /// </summary>
        private double _baseGo;
        /// <summary>
        /// Read with GetDouble from is_go_base.
        /// </summary>
        public double BaseGo
        {
            get { return _baseGo; }
            set { Set(ref _baseGo, value, () => BaseGo); }
        }

        /// <summary>
        /// Дата экспирации
        /// 91 exp_date
        /// </summary>
        private DateTime _expDate;
        /// <summary>
        /// Read with GetTime. On a fresh object it keeps the default DateTime when exp_date is
        /// missing or unset, so callers cannot tell a missing date from a stored one.
        /// </summary>
        public DateTime ExpDate
        {
            get { return _expDate; }
            set { Set(ref _expDate, value, () => ExpDate); }
        }

        /// <summary>
        /// Процент спотовой составляющей фьючерсного контракта
        /// 91 spot_sigma
        /// </summary>
        private int _spotSigns;
        /// <summary>
        /// Filled with GetInt from spot_sigma.
        /// </summary>
        public int SpotSigns
        {
            get { return _spotSigns; }
            set { Set(ref _spotSigns, value, () => SpotSigns); }
        }

        /// <summary>
        /// Резервное поле8.
        /// 91 settl_price_real
        /// 16^5 Уведомление о дивиденде, отрицательное значение – дано, фактическая расчетная цена = settle_price – settle_price_real (при положительном значении – Расчетная цена в процентах).
        /// </summary>
        private double _settlPriceReal;
        /// <summary>
        /// Stored apart from SettlPrice, and no adjustment is computed here. Under the formula in
        /// its summary, a settlement price of 100 with a value of -2 would give 100 - (-2) = 102,
        /// but a caller must do that.
        /// </summary>
        public double SettlPriceReal
        {
            get { return _settlPriceReal; }
            set { Set(ref _settlPriceReal, value, () => SettlPriceReal); }
        }

        /// <summary>
        /// Резервное поле 9.
        /// 91 min_step
        /// </summary>
        private double _minStep;
        /// <summary>
        /// Read with GetDouble from min_step; it is independent of StepPrice, and nothing here
        /// compares the two.
        /// </summary>
        public double MinStep
        {
            get { return _minStep; }
            set { Set(ref _minStep, value, () => MinStep); }
        }

        #endregion

        #region method

        /// <summary>
        /// Leaves numbers at 0, strings null and ExpDate at its default.
        /// </summary>
        public Table91FortsInfoFuteresParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table91FortsInfoFuteresParamsModel(List<FieldMessage> fields)
        {
            // Converts the list with FieldMessage.ToMessage and then reuses SetValue, so values
            // reach the properties exactly as they would from a stream message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Each call returns a new object, so repeated calls do not share state.
        /// </summary>
        public static Table91FortsInfoFuteresParamsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var res = new Table91FortsInfoFuteresParamsModel();
            res.SetValue(mes, fieldsName);
            return res;
        }

        /// <summary>
        /// Goes through fieldsName in order. Names that match no case are ignored, a duplicate name
        /// lets the later set value overwrite the earlier one, and matching is case-sensitive.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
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
                    case "isin":
                        if (mes.IsFieldSet(fn.Field)) isin = mes.GetString(fn.Field).Trim();
                        break;
                    case "isin_id":
                        if (mes.IsFieldSet(fn.Field)) IsinId = mes.GetInt(fn.Field);
                        break;
                    // String columns are trimmed before storing, so fixed-width padding does not
                    // end up in the properties.
                    case "short_isin":
                        if (mes.IsFieldSet(fn.Field)) CodeVcb = mes.GetString(fn.Field).Trim();
                        break;
                    case "limit":
                        if (mes.IsFieldSet(fn.Field)) limit = mes.GetDouble(fn.Field);
                        break;

                    case "settl_price":
                        if (mes.IsFieldSet(fn.Field)) SettlPrice = mes.GetDouble(fn.Field);
                        break;
                    case "spread_aspect":
                        if (mes.IsFieldSet(fn.Field)) SpreadAspect = mes.GetInt(fn.Field);
                        break;
                    case "subrisk":
                        if (mes.IsFieldSet(fn.Field)) subrisk = mes.GetInt(fn.Field);
                        break;
                    case "step_price":
                        if (mes.IsFieldSet(fn.Field)) StepPrice = mes.GetDouble(fn.Field);
                        break;
                    case "is_go_base":
                        if (mes.IsFieldSet(fn.Field)) BaseGo = mes.GetDouble(fn.Field);
                        break;

                    // The only date column in this table, read with GetTime instead of a numeric
                    // accessor.
                    case "exp_date":
                        if (mes.IsFieldSet(fn.Field)) ExpDate = mes.GetTime(fn.Field);
                        break;
                    case "spot_sigma":
                        if (mes.IsFieldSet(fn.Field)) SpotSigns = mes.GetInt(fn.Field);
                        break;
                    case "settl_price_real":
                        if (mes.IsFieldSet(fn.Field)) SettlPriceReal = mes.GetDouble(fn.Field);
                        break;
                    case "min_step":
                        if (mes.IsFieldSet(fn.Field)) MinStep = mes.GetDouble(fn.Field);
                        break;
                }
            }
        }

        #endregion

    }
}
