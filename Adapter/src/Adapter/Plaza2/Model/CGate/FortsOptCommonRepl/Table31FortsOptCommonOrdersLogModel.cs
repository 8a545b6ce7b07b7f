/*
 * Holds one row of a replicated options table of order-book and last-trade figures as a bindable
 * object, with every property assigned through the base class's Set helper. SetValue reads 30
 * columns by position, so entry k of the field list must describe the k-th property. Four price
 * columns are first checked with Double.TryParse on their string form and fall back to 0 when that
 * check fails. Parse wraps SetValue in a try/catch and turns any failure into null. The list-based
 * constructor has no such guard and lets exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsOptCommonRepl
{
    /// <summary>
    /// Property setters all go through Set. Integer columns other than the three Repl ones are read
    /// as 64-bit values and narrowed to Int32.
    /// </summary>
    public class Table31FortsOptCommonOrdersLogModel : ViewModelBase
    {
        private Int64 _replId;

        /// <summary>
        /// RO|S|Номер_записи
        /// </summary>
        public Int64 ReplId { get { return _replId; } set { Set(ref _replId, value); } }

        private Int64 _replRev;

        /// <summary>
        /// RO|S|Номер_версии_записи
        /// </summary>
        public Int64 ReplRev { get { return _replRev; } set { Set(ref _replRev, value); } }

        private Int64 _replAct;

        /// <summary>
        /// RO|S|Признак_удаления_записи
        /// (0 - удалена, не 0 - активная запись)
        /// </summary>
        public Int64 ReplAct { get { return _replAct; } set { Set(ref _replAct, value); } }

        private Int32 _isinId;

        /// <summary>
        /// RO|S|ID_инструмента
        /// </summary>
        public Int32 IsinId { get { return _isinId; } set { Set(ref _isinId, value); } }

        private Int32 _sessId;

        /// <summary>
        /// RO|S|ID_сессии
        /// </summary>
        public Int32 SessId { get { return _sessId; } set { Set(ref _sessId, value); } }

        private Double _bestSell;

        /// <summary>
        /// RO|S|Лучшая_заявка_на_продажу
        /// </summary>
        public Double BestSell { get { return _bestSell; } set { Set(ref _bestSell, value); } }

        private Int32 _amountSell;

        /// <summary>
        /// RO|S|Количество_в_лучшей_заявке_на_продажу
        /// </summary>
        public Int32 AmountSell { get { return _amountSell; } set { Set(ref _amountSell, value); } }

        private Double _bestBuy;

        /// <summary>
        /// RO|S|Лучшая_заявка_на_покупку
        /// </summary>
        public Double BestBuy { get { return _bestBuy; } set { Set(ref _bestBuy, value); } }

        private Int32 _amountBuy;

        /// <summary>
        /// RO|S|Количество_в_лучшей_заявке_на_покупку
        /// </summary>
        public Int32 AmountBuy { get { return _amountBuy; } set { Set(ref _amountBuy, value); } }

        private Double _price;

        /// <summary>
        /// RO|S|Цена_последней_сделки
        /// </summary>
        public Double Price { get { return _price; } set { Set(ref _price, value); } }

        private Double _trend;

        /// <summary>
        /// RO|S|Направление_последней_сделки
        /// (-1 - вниз, 0 - неопределено, 1 - вверх)
        /// </summary>
        public Double Trend { get { return _trend; } set { Set(ref _trend, value); } }

        private Int32 _amount;

        /// <summary>
        /// RO|S|Объем_последней_сделки
        /// </summary>
        public Int32 Amount { get { return _amount; } set { Set(ref _amount, value); } }

        private DateTime _dealTime;

        /// <summary>
        /// RO|S|Время_последней_сделки
        /// </summary>
        public DateTime DealTime { get { return _dealTime; } set { Set(ref _dealTime, value); } }

        private Double _minPrice;

        /// <summary>
        /// RO|S|Минимальная_цена_сделки_за_день
        /// </summary>
        public Double MinPrice { get { return _minPrice; } set { Set(ref _minPrice, value); } }

        private Double _maxPrice;

        /// <summary>
        /// RO|S|Максимальная_цена_сделки_за_день
        /// </summary>
        public Double MaxPrice { get { return _maxPrice; } set { Set(ref _maxPrice, value); } }

        private Double _avrPrice;

        /// <summary>
        /// RO|S|Средняя_цена_сделок_с_начала_дня
        /// </summary>
        public Double AvrPrice { get { return _avrPrice; } set { Set(ref _avrPrice, value); } }

        private Double _oldKotir;

        /// <summary>
        /// RO|S|Котировочная_стоимость_вчерашнего_дня
        /// </summary>
        public Double OldKotir { get { return _oldKotir; } set { Set(ref _oldKotir, value); } }

        private Int32 _dealCount;

        /// <summary>
        /// RO|S|Число_сделок
        /// </summary>
        public Int32 DealCount { get { return _dealCount; } set { Set(ref _dealCount, value); } }

        private Int32 _contrCount;

        /// <summary>
        /// RO|S|Число_договоров
        /// </summary>
        public Int32 ContrCount { get { return _contrCount; } set { Set(ref _contrCount, value); } }

        private Double _capital;

        /// <summary>
        /// RO|S|Сумма_сделок_с_начала_дня
        /// </summary>
        public Double Capital { get { return _capital; } set { Set(ref _capital, value); } }

        private Int32 _pos;

        /// <summary>
        /// RO|S|Суммарная_позиция
        /// </summary>
        public Int32 Pos { get { return _pos; } set { Set(ref _pos, value); } }

        private DateTime _modTime;

        /// <summary>
        /// RO|S|Время_модификации_стакана
        /// </summary>
        public DateTime ModTime { get { return _modTime; } set { Set(ref _modTime, value); } }

        private Int32 _isinIsSpec;

        /// <summary>
        /// RO|S|Признак_спец._периода_торгуемого_инструмента
        /// </summary>
        public Int32 IsinIsSpec { get { return _isinIsSpec; } set { Set(ref _isinIsSpec, value); } }

        private Int32 _ordersSellQty;

        /// <summary>
        /// RO|S|Количество_заявок_в_стакане_на_продажу
        /// </summary>
        public Int32 OrdersSellQty { get { return _ordersSellQty; } set { Set(ref _ordersSellQty, value); } }

        private Int32 _ordersSellAmount;

        /// <summary>
        /// RO|S|Объём_заявок_в_стаканане_на_продажу
        /// </summary>
        public Int32 OrdersSellAmount { get { return _ordersSellAmount; } set { Set(ref _ordersSellAmount, value); } }

        private Int32 _ordersBuyQty;

        /// <summary>
        /// RO|S|Количество_заявок_в_стакане_на_покупку
        /// </summary>
        public Int32 OrdersBuyQty { get { return _ordersBuyQty; } set { Set(ref _ordersBuyQty, value); } }

        private Int32 _ordersBuyAmount;

        /// <summary>
        /// RO|S|Объём_заявок_в_стакане_на_покупку
        /// </summary>
        public Int32 OrdersBuyAmount { get { return _ordersBuyAmount; } set { Set(ref _ordersBuyAmount, value); } }

        private Double _openPrice;

        /// <summary>
        /// RO|S|Цена_открытия
        /// </summary>
        public Double OpenPrice { get { return _openPrice; } set { Set(ref _openPrice, value); } }

        private Double _closePrice;

        /// <summary>
        /// RO|S|Цена_закрытия
        /// </summary>
        public Double ClosePrice { get { return _closePrice; } set { Set(ref _closePrice, value); } }

        private DateTime _localTime;

        /// <summary>
        /// RO|S|Локальное_время_ИС
        /// </summary>
        public DateTime LocalTime { get { return _localTime; } set { Set(ref _localTime, value); } }

        /// <summary>
        /// Leaves every field at its default, with zero prices and DateTime.MinValue times, until
        /// SetValue runs; Parse depends on this.
        /// </summary>
        public Table31FortsOptCommonOrdersLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table31FortsOptCommonOrdersLogModel(List<FieldMessage> fields)
        {
            // Unlike Parse, this path is not wrapped in try/catch, so a short list or a failed
            // read throws out of the constructor.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Any exception during filling makes this return null, and the exception detail is
        /// discarded. Callers must null-check, and cannot tell a short field list apart from a bad
        /// value.
        /// </summary>
        public static Table31FortsOptCommonOrdersLogModel Parse(StreamDataMessage mes,List<FieldMessage> fieldsName)
        {
            try
            {
                var t31Fortzeromsg = new Table31FortsOptCommonOrdersLogModel();
                t31Fortzeromsg.SetValue(mes, fieldsName);

                return t31Fortzeromsg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The field list must hold at least 30 entries in property order; index 29 is the last one
        /// read.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {

            // Receives the TryParse output only because an out argument is required. The stored
            // value is always taken from the helper, never from this variable.
            double test;

            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            // In the default unchecked context a 64-bit value outside Int32 range keeps only its
            // low 32 bits, so 4294967297 becomes 1. This holds for every (int) cast in this
            // method.
            IsinId = (int) mes.GetLong(fieldsName[3].Index);
            SessId = (int) mes.GetLong(fieldsName[4].Index);
            // BestSell is read twice. First its string form must parse with Double.TryParse, which
            // uses the current culture's number format. Only if that succeeds is the value read
            // again through GetDoubleValue. Text that is not a number stores 0 without calling the
            // helper.
            BestSell = Double.TryParse(mes.GetString(fieldsName[5].Index), out test) ? plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[5].Index) :0;
            AmountSell = (int) mes.GetLong(fieldsName[6].Index);
            // Same guard as BestSell, applied to the best buy price column.
            BestBuy = Double.TryParse(mes.GetString(fieldsName[7].Index), out test) ? plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[7].Index) : 0;
            AmountBuy = (int) mes.GetLong(fieldsName[8].Index);
            // Last-trade price uses the same guard, so unparseable text becomes 0 rather than an
            // exception.
            Price = Double.TryParse(mes.GetString(fieldsName[9].Index), out test) ? plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[9].Index) : 0;
            // Trend and the other unguarded double columns go straight to the helper, so whatever
            // that helper does on bad input applies to them unchanged.
            Trend = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[10].Index);
            Amount = (int) mes.GetLong(fieldsName[11].Index);
            // Times are read with GetTime; DealTime, ModTime and LocalTime are stored as returned,
            // with no ordering check between them.
            DealTime = mes.GetTime(fieldsName[12].Index);
            MinPrice = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[13].Index);
            MaxPrice = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[14].Index);
            AvrPrice = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[15].Index);
            // OldKotir is the fourth and last guarded column; it gets 0 when its string form does
            // not parse.
            OldKotir = Double.TryParse(mes.GetString(fieldsName[16].Index), out test) ? plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[16].Index) : 0;
            DealCount = (int) mes.GetLong(fieldsName[17].Index);
            ContrCount = (int) mes.GetLong(fieldsName[18].Index);
            // Capital is an unguarded double read through the helper, with no range check.
            Capital = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[19].Index);
            Pos = (int) mes.GetLong(fieldsName[20].Index);
            ModTime = mes.GetTime(fieldsName[21].Index);
            IsinIsSpec = (int) mes.GetLong(fieldsName[22].Index);
            OrdersSellQty = (int) mes.GetLong(fieldsName[23].Index);
            OrdersSellAmount = (int) mes.GetLong(fieldsName[24].Index);
            OrdersBuyQty = (int) mes.GetLong(fieldsName[25].Index);
            OrdersBuyAmount = (int) mes.GetLong(fieldsName[26].Index);
            OpenPrice = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[27].Index);
            ClosePrice = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[28].Index);
            // If the list is shorter than 30 entries, the indexer throws here or earlier. Inside
            // Parse that becomes a null result, and the properties already set on the discarded
            // object are lost.
            LocalTime = mes.GetTime(fieldsName[29].Index);
        }
    }
}
