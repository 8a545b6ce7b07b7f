/*
 * Holds one row of a replicated market-maker futures table as a bindable object, with every
 * property assigned through the base class's Set helper. SetValue fills a row by position: entry k
 * of the field list gives the message index for the k-th property, so the list must be in that
 * order and hold at least 28 entries. There are two ways to build a row. The static Parse reads
 * from a live StreamDataMessage. The constructor that takes a field list first turns that list
 * into a message with FieldMessage.ToMessage. Neither path catches exceptions, so a short field
 * list or a failed read reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsMmRepl
{
    /// <summary>
    /// Each public property pairs with a private backing field, and the setter routes through Set.
    /// Integer columns are read as 64-bit values; all except the three Repl columns are then
    /// narrowed to Int32.
    /// </summary>
    public class Table68FortsMmFutMmInfoModel : ViewModelBase
    {
        /// <summary>
        /// The Repl columns stay Int64 end to end, so unlike the other integer columns they are
        /// never narrowed.
        /// </summary>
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

        private Double _spread;

        /// <summary>
        /// RO|S|Текущий_СПРЕД
        /// </summary>
        public Double Spread { get { return _spread; } set { Set(ref _spread, value); } }

        private Double _priceEdgeSell;

        /// <summary>
        /// RO|S|Тек_разм_относ_зад_цены_на_продажу
        /// </summary>
        public Double PriceEdgeSell { get { return _priceEdgeSell; } set { Set(ref _priceEdgeSell, value); } }

        private Int32 _amountSells;

        /// <summary>
        /// RO|S|Тек_разм_объем_зад_цены_на_продажу
        /// </summary>
        public Int32 AmountSells { get { return _amountSells; } set { Set(ref _amountSells, value); } }

        private Double _priceEdgeBuy;

        /// <summary>
        /// RO|S|Тек_разм_относ_зад_цены_на_покупку
        /// </summary>
        public Double PriceEdgeBuy { get { return _priceEdgeBuy; } set { Set(ref _priceEdgeBuy, value); } }

        private Int32 _amountBuys;

        /// <summary>
        /// RO|S|Тек_разм_объем_зад_цены_на_покупку
        /// </summary>
        public Int32 AmountBuys { get { return _amountBuys; } set { Set(ref _amountBuys, value); } }

        private Double _mmSpread;

        /// <summary>
        /// RO|S|Выполн_треб_по_СПРЕДУ_объем
        /// </summary>
        public Double MmSpread { get { return _mmSpread; } set { Set(ref _mmSpread, value); } }

        private Int32 _mmAmount;

        /// <summary>
        /// RO|S|Выполн_треб_по_АМУ_числу_заявок
        /// </summary>
        public Int32 MmAmount { get { return _mmAmount; } set { Set(ref _mmAmount, value); } }

        private Int32 _spreadSign;

        /// <summary>
        /// RO|S|Признак_выполн_треб_по_СПРЕДУ
        /// </summary>
        public Int32 SpreadSign { get { return _spreadSign; } set { Set(ref _spreadSign, value); } }

        private Int32 _amountSign;

        /// <summary>
        /// RO|S|Признак_выполн_треб_по_АМУ
        /// </summary>
        public Int32 AmountSign { get { return _amountSign; } set { Set(ref _amountSign, value); } }

        private Double _percentTime;

        /// <summary>
        /// RO|S|Выполн_треб_по_ОБЕСП_ВРЕМЕНИ
        /// </summary>
        public Double PercentTime { get { return _percentTime; } set { Set(ref _percentTime, value); } }

        private DateTime _periodStart;

        /// <summary>
        /// RO|S|Начало_пер_подсчета_ВРЕМЕНИ
        /// </summary>
        public DateTime PeriodStart { get { return _periodStart; } set { Set(ref _periodStart, value); } }

        private DateTime _periodEnd;

        /// <summary>
        /// RO|S|Конец_пер_подсчета_ВРЕМЕНИ
        /// </summary>
        public DateTime PeriodEnd { get { return _periodEnd; } set { Set(ref _periodEnd, value); } }

        private String _clientCode;

        /// <summary>
        /// RO|S|Код_клиента_НКЦ
        /// </summary>
        public String ClientCode { get { return _clientCode; } set { Set(ref _clientCode, value); } }

        private Int32 _activeSign;

        /// <summary>
        /// RO|S|Признак_АКТИВНОГО_договора
        /// (0 – активен, не 0 – не активен)
        /// </summary>
        public Int32 ActiveSign { get { return _activeSign; } set { Set(ref _activeSign, value); } }

        private Int32 _agmtId;

        /// <summary>
        /// RO|S|Уникальный_ид_договора_ММ
        /// </summary>
        public Int32 AgmtId { get { return _agmtId; } set { Set(ref _agmtId, value); } }

        private Double _fulfilMin;

        /// <summary>
        /// RO|S|Процент_дохода_при_исполнении_минимальных_обязательств
        /// </summary>
        public Double FulfilMin { get { return _fulfilMin; } set { Set(ref _fulfilMin, value); } }

        private Double _fulfilPartial;

        /// <summary>
        /// RO|S|Процент_дохода_при_частичном_исполнении_обязательств
        /// </summary>
        public Double FulfilPartial { get { return _fulfilPartial; } set { Set(ref _fulfilPartial, value); } }

        private Double _fulfilTotal;

        /// <summary>
        /// RO|S|Процент_дохода_при_полном_исполнении_обязательств
        /// </summary>
        public Double FulfilTotal { get { return _fulfilTotal; } set { Set(ref _fulfilTotal, value); } }

        private Int32 _isFulfilMin;

        /// <summary>
        /// RO|S|Минимальные_обязательства_исполнены
        /// </summary>
        public Int32 IsFulfilMin { get { return _isFulfilMin; } set { Set(ref _isFulfilMin, value); } }

        private Int32 _isFulfilPartial;

        /// <summary>
        /// RO|S|Частичное_исполнение_обязательств
        /// </summary>
        public Int32 IsFulfilPartial { get { return _isFulfilPartial; } set { Set(ref _isFulfilPartial, value); } }

        private Int32 _isFulfilTotal;

        /// <summary>
        /// RO|S|Признак_полного_исполнения_обязательств
        /// </summary>
        public Int32 IsFulfilTotal { get { return _isFulfilTotal; } set { Set(ref _isFulfilTotal, value); } }

        private Int32 _isRf;

        /// <summary>
        /// RO|S|Признак_расчета_дохода
        /// </summary>
        public Int32 IsRf { get { return _isRf; } set { Set(ref _isRf, value); } }

        private Int32 _idGroup;

        /// <summary>
        /// RO|S|ИД_группы_условий_мои_заявки
        /// </summary>
        public Int32 IdGroup { get { return _idGroup; } set { Set(ref _idGroup, value); } }

        /// <summary>
        /// Leaves every property at its default until SetValue or the setters run: zero for
        /// numbers, null for ClientCode and DateTime.MinValue for both period dates. Parse relies
        /// on this constructor.
        /// </summary>
        public Table68FortsMmFutMmInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table68FortsMmFutMmInfoModel(List<FieldMessage> fields)
        {
            // The same list is used twice here: it is converted into the message the values are
            // read from, and its Index entries locate each column inside that message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Builds a blank model and fills it from the given message. There is no try/catch, so any
        /// exception from SetValue reaches the caller and this method never returns null.
        /// </summary>
        public static Table68FortsMmFutMmInfoModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var t31Fortzeromsg = new Table68FortsMmFutMmInfoModel();
            t31Fortzeromsg.SetValue(mes, fieldsName);

            return t31Fortzeromsg;
        }

        /// <summary>
        /// Mapping is purely positional. For example, if fieldsName[5].Index is 12, then Spread is
        /// read from slot 12 of the message. Reordering the list silently moves values into the
        /// wrong properties.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            ReplId = mes.GetLong(fieldsName[0].Index);
            ReplRev = mes.GetLong(fieldsName[1].Index);
            ReplAct = mes.GetLong(fieldsName[2].Index);
            // In the default unchecked context this cast keeps only the low 32 bits, so 4294967297
            // becomes 1. The same applies to every (int) cast below.
            IsinId = (int) mes.GetLong(fieldsName[3].Index);
            SessId = (int) mes.GetLong(fieldsName[4].Index);
            // Double columns are read through Plaza2Helper.GetDoubleValue, not a direct message
            // getter, so any conversion they get is defined in that helper.
            Spread = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[5].Index);
            PriceEdgeSell = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[6].Index);
            AmountSells = (int) mes.GetLong(fieldsName[7].Index);
            PriceEdgeBuy = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[8].Index);
            AmountBuys = (int) mes.GetLong(fieldsName[9].Index);
            MmSpread = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[10].Index);
            MmAmount = (int) mes.GetLong(fieldsName[11].Index);
            SpreadSign = (int) mes.GetLong(fieldsName[12].Index);
            AmountSign = (int) mes.GetLong(fieldsName[13].Index);
            PercentTime = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[14].Index);
            // Both period bounds come from GetTime independently. Nothing here checks that
            // PeriodStart precedes PeriodEnd.
            PeriodStart = mes.GetTime(fieldsName[15].Index);
            PeriodEnd = mes.GetTime(fieldsName[16].Index);
            // ClientCode is the only string column and is stored exactly as GetString returns it.
            ClientCode = mes.GetString(fieldsName[17].Index);
            ActiveSign = (int) mes.GetLong(fieldsName[18].Index);
            AgmtId = (int) mes.GetLong(fieldsName[19].Index);
            FulfilMin = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[20].Index);
            FulfilPartial = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[21].Index);
            FulfilTotal = plaza2.Plaza2Helper.GetDoubleValue(mes, fieldsName[22].Index);
            IsFulfilMin = (int) mes.GetLong(fieldsName[23].Index);
            IsFulfilPartial = (int) mes.GetLong(fieldsName[24].Index);
            IsFulfilTotal = (int) mes.GetLong(fieldsName[25].Index);
            IsRf = (int) mes.GetLong(fieldsName[26].Index);
            // Index 27 is the last one read. A list with fewer entries throws
            // ArgumentOutOfRangeException at the first missing position, after the earlier
            // properties have already been set on the object.
            IdGroup = (int) mes.GetLong(fieldsName[27].Index);
        }
    }
}
