/*
 * Holds one option record from the FortsMmRepl stream as plain properties and fills them from a
 * CGate StreamDataMessage. The FieldMessage-list constructor converts its list with
 * FieldMessage.ToMessage and then calls the private SetValue. The static Parse starts from the
 * empty constructor and calls SetValue on a message it is given. SetValue reads 29 keys, one per
 * property, and picks GetLong, GetInt, GetDouble, GetTime or GetString to match each property's
 * declared type. If a property's type changes, the getter on its line must change with it.
 */
using System;
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsMmRepl
{
    public class Table69FortsMmOptMmInfoModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _isinId;
        private int _sessId;
        private double _spread;
        private double _priceEdgeSell;
        private int _amountSells;
        private double _priceEdgeBuy;
        private int _amountBuys;
        private double _mmSpread;
        private int _mmAmount;
        private int _spreadSign;
        private int _amountSign;
        private double _percentTime;
        /// <summary>
        /// Until SetValue runs, the two DateTime fields hold DateTime.MinValue and the string field
        /// holds null, so an instance from the empty constructor exposes those defaults.
        /// </summary>
        private DateTime _periodStart;
        private DateTime _periodEnd;
        private string _clientCode;
        private double _cstrikeOffset;
        private int _activeSign;
        private int _agmtId;
        private double _fulfilMin;
        private double _fulfilPartial;
        private double _fulfilTotal;
        private int _isFulfilMin;
        private int _isFulfilPartial;
        private int _isFulfilTotal;
        private int _isRf;
        private int _idGroup;

        public long ReplId
        {
            get => _replId;
            set => _replId = value;
        }

        public long ReplRev
        {
            get => _replRev;
            set => _replRev = value;
        }

        public long ReplAct
        {
            get => _replAct;
            set => _replAct = value;
        }

        public int IsinId
        {
            get => _isinId;
            set => _isinId = value;
        }

        public int SessId
        {
            get => _sessId;
            set => _sessId = value;
        }

        public double Spread
        {
            get => _spread;
            set => _spread = value;
        }

        public double PriceEdgeSell
        {
            get => _priceEdgeSell;
            set => _priceEdgeSell = value;
        }

        public int AmountSells
        {
            get => _amountSells;
            set => _amountSells = value;
        }

        public double PriceEdgeBuy
        {
            get => _priceEdgeBuy;
            set => _priceEdgeBuy = value;
        }

        public int AmountBuys
        {
            get => _amountBuys;
            set => _amountBuys = value;
        }

        public double MmSpread
        {
            get => _mmSpread;
            set => _mmSpread = value;
        }

        public int MmAmount
        {
            get => _mmAmount;
            set => _mmAmount = value;
        }

        public int SpreadSign
        {
            get => _spreadSign;
            set => _spreadSign = value;
        }

        public int AmountSign
        {
            get => _amountSign;
            set => _amountSign = value;
        }

        public double PercentTime
        {
            get => _percentTime;
            set => _percentTime = value;
        }

        public DateTime PeriodStart
        {
            get => _periodStart;
            set => _periodStart = value;
        }

        public DateTime PeriodEnd
        {
            get => _periodEnd;
            set => _periodEnd = value;
        }

        public string ClientCode
        {
            get => _clientCode;
            set => _clientCode = value;
        }

        public double CstrikeOffset
        {
            get => _cstrikeOffset;
            set => _cstrikeOffset = value;
        }

        public int ActiveSign
        {
            get => _activeSign;
            set => _activeSign = value;
        }

        public int AgmtId
        {
            get => _agmtId;
            set => _agmtId = value;
        }

        public double FulfilMin
        {
            get => _fulfilMin;
            set => _fulfilMin = value;
        }

        public double FulfilPartial
        {
            get => _fulfilPartial;
            set => _fulfilPartial = value;
        }

        public double FulfilTotal
        {
            get => _fulfilTotal;
            set => _fulfilTotal = value;
        }

        public int IsFulfilMin
        {
            get => _isFulfilMin;
            set => _isFulfilMin = value;
        }

        public int IsFulfilPartial
        {
            get => _isFulfilPartial;
            set => _isFulfilPartial = value;
        }

        public int IsFulfilTotal
        {
            get => _isFulfilTotal;
            set => _isFulfilTotal = value;
        }

        public int IsRf
        {
            get => _isRf;
            set => _isRf = value;
        }

        public int IdGroup
        {
            get => _idGroup;
            set => _idGroup = value;
        }

        /// <summary>
        /// The empty constructor leaves every field at its default, and Parse relies on it to get
        /// an instance to fill.
        /// </summary>
        public Table69FortsMmOptMmInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table69FortsMmOptMmInfoModel(List<FieldMessage> fields)
        {
            // The list is converted to a message first so that this path and Parse share one
            // SetValue; if conversion or reading throws, no instance is produced.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Парсит ответ сервера в модель <see cref="Table69FortsMmOptMmInfoModel"/>
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        public static Table69FortsMmOptMmInfoModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table69FortsMmOptMmInfoModel();

            // Parse fills the instance in place before returning it; an exception in any getter
            // propagates, so no partly filled model reaches the caller.
            result.SetValue(mes, fieldsName);

            return result;
        }

        /// <summary>
        /// Устанавливает значения объекта из полей ответа с сервера
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Keys are passed exactly as written, so "replID" keeps its capital ID although the
            // property is ReplId; changing a key's spelling or case changes which field is
            // requested.
            ReplId = mes.GetLong("replID");
            ReplRev = mes.GetLong("replRev");
            ReplAct = mes.GetLong("replAct");
            IsinId = mes.GetInt("isin_id");
            SessId = mes.GetInt("sess_id");
            // Each GetDouble line feeds a double property and each GetInt line feeds an int
            // property. Swapping one getter for the other without changing the property type would
            // no longer compile or would change the stored type.
            Spread = mes.GetDouble("spread");
            PriceEdgeSell = mes.GetDouble("price_edge_sell");
            AmountSells = mes.GetInt("amount_sells");
            PriceEdgeBuy = mes.GetDouble("price_edge_buy");
            AmountBuys = mes.GetInt("amount_buys");
            // MM_Spread, MM_Amount, Spread_Sign, Amount_Sign, Cstrike_offset, Active_sign and
            // is_RF use mixed case, unlike most keys here. They are passed verbatim, so
            // normalising their case would request different fields.
            MmSpread = mes.GetDouble("MM_Spread");
            MmAmount = mes.GetInt("MM_Amount");
            SpreadSign = mes.GetInt("Spread_Sign");
            AmountSign = mes.GetInt("Amount_Sign");
            PercentTime = mes.GetDouble("percent_time");
            // The two period keys are the only ones read with GetTime, and they produce the
            // DateTime values for PeriodStart and PeriodEnd.
            PeriodStart = mes.GetTime("period_start");
            PeriodEnd = mes.GetTime("period_end");
            // client_code is the only key read with GetString, and the result is stored unchanged
            // in ClientCode.
            ClientCode = mes.GetString("client_code");
            CstrikeOffset = mes.GetDouble("Cstrike_offset");
            ActiveSign = mes.GetInt("Active_sign");
            AgmtId = mes.GetInt("agmt_id");
            FulfilMin = mes.GetDouble("fulfil_min");
            FulfilPartial = mes.GetDouble("fulfil_partial");
            FulfilTotal = mes.GetDouble("fulfil_total");
            // The three is_fulfil keys are stored as int rather than bool, so any flag meaning
            // lies in their numeric values.
            IsFulfilMin = mes.GetInt("is_fulfil_min");
            IsFulfilPartial = mes.GetInt("is_fulfil_partial");
            IsFulfilTotal = mes.GetInt("is_fulfil_total");
            IsRf = mes.GetInt("is_RF");
            IdGroup = mes.GetInt("id_group");
        }
    }
}
