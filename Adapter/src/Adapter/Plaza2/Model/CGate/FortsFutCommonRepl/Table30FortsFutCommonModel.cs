using System;
using System.Collections.Generic;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsFutCommonRepl
{
    /// <summary>
    ///Общая информация по срочному рынку. Объемы торгов.
    /// </summary>
    public class Table30FortsFutCommonModel : ViewModelBase
    {
        /// <summary>
        /// None of the underscore fields is read or assigned; every value lives in the
        /// auto-property of the same name.
        /// </summary>
        private long _replId;

        /// <summary>
        /// Номер записи в таблице.
        /// </summary>
        public long ReplId { get; set; }

        private long _replRev;

        /// <summary>
        /// Номер ревизии записи.
        /// </summary>
        public long ReplRev { get; set; }

        private long _replAct;

        /// <summary>
        /// Признак активности записи.
        /// </summary>
        public long ReplAct { get; set; }

        private int _isinId;

        /// <summary>
        /// Internal FUTTRADE instrument identifier.
        /// </summary>
        public int IsinId { get; set; }

        private int _sessId;

        /// <summary>
        /// Internal FUTTRADE session identifier.
        /// </summary>
        public int SessId { get; set; }

        private double _bestSell;

        /// <summary>
        /// Sell order best price.
        /// </summary>
        public double BestSell { get; set; }

        private int _amountSell;

        /// <summary>
        /// Amount (volume) of contracts for sell orders.
        /// </summary>
        public int AmountSell { get; set; }

        private double _bestBuy;

        /// <summary>
        /// Buy order best price.
        /// </summary>
        public double BestBuy { get; set; }

        private int _amountBuy;

        /// <summary>
        /// Amount (volume) of contracts for buy orders.
        /// </summary>
        public int AmountBuy { get; set; }

        private double _price;

        /// <summary>
        /// Deal last price.
        /// </summary>
        public double Price { get; set; }

        private double _trend;

        /// <summary>
        /// Current settlement price.
        /// </summary>
        public double Trend { get; set; }

        private int _amount;

        /// <summary>
        /// Deal last/best volume.
        /// </summary>
        public int Amount { get; set; }

        private DateTime _dealTime;

        /// <summary>
        /// Time of last deal.
        /// </summary>
        public DateTime DealTime { get; set; }

        private double _minPrice;

        /// <summary>
        /// Minimal deal price (for trading day).
        /// </summary>
        public double MinPrice { get; set; }

        private double _maxPrice;

        /// <summary>
        /// Maximal deal price (for trading day).
        /// </summary>
        public double MaxPrice { get; set; }

        private double _avrPrice;

        /// <summary>
        /// Average deal price (for trading day).
        /// </summary>
        public double AvrPrice { get; set; }

        private double _oldKotir;

        /// <summary>
        /// Settlement price (based on deal) for the trading day preceding the last trading day.
        /// </summary>
        public double OldKotir { get; set; }

        private int _dealCount;

        /// <summary>
        /// Number of deals (for trading day).
        /// </summary>
        public int DealCount { get; set; }

        private int _contrCount;

        /// <summary>
        /// Total volume of all deals (for trading day).
        /// </summary>
        public int ContrCount { get; set; }

        private double _capital;

        /// <summary>
        /// Total amount of all deals (for trading day, FORTS money).
        /// </summary>
        public double Capital { get; set; }

        private int _pos;

        /// <summary>
        /// Open position.
        /// </summary>
        public int Pos { get; set; }

        private DateTime _modTime;

        /// <summary>
        /// Time of last update.
        /// </summary>
        public DateTime ModTime { get; set; }

        private double _curKotir;

        /// <summary>
        /// Settlement price for current day (forecast).
        /// </summary>
        public double CurKotir { get; set; }

        private double _curKotirReal;

        /// <summary>
        /// Settlement price for current day.
        /// </summary>
        public double CurKotirReal { get; set; }

        private int _ordersSellQty;

        /// <summary>
        /// Number of sell orders.
        /// </summary>
        public int OrdersSellQty { get; set; }

        private int _ordersSellAmount;

        /// <summary>
        /// Amount (volume) of contracts for all sell orders.
        /// </summary>
        public int OrdersSellAmount { get; set; }

        private int _ordersBuyQty;

        /// <summary>
        /// Number of buy orders.
        /// </summary>
        public int OrdersBuyQty { get; set; }

        private int _ordersBuyAmount;

        /// <summary>
        /// Amount (volume) of contracts for all buy orders.
        /// </summary>
        public int OrdersBuyAmount { get; set; }

        private double _openPrice;

        /// <summary>
        /// Open price.
        /// </summary>
        public double OpenPrice { get; set; }

        private double _closePrice;

        /// <summary>
        /// Close price.
        /// </summary>
        public double ClosePrice { get; set; }

        private DateTime _localTime;

        /// <summary>
        /// FORTS Administration system local time.
        /// </summary>
        public DateTime LocalTime { get; set; }

        public Table30FortsFutCommonModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table30FortsFutCommonModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates the summary row from one message. Properties whose field is not in fieldsName
        /// keep their defaults: 0 for numbers and DateTime.MinValue for times.
        /// </summary>
        public static Table30FortsFutCommonModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var f = new Table30FortsFutCommonModel();
            f.SetValue(mes, fieldsName);
            return f;
        }

        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {

            // Each listed field is applied in order; a duplicate name overwrites the earlier one,
            // and unmatched names are ignored.
            for (int i = 0; i < fieldsName.Count; i++)
            {
                var field = fieldsName[i];
                // Assignments without a cast rely on the runtime binder: a boxed int fits a double
                // property, but a boxed string or a missing implicit conversion throws during
                // parsing.
                dynamic value = mes[field.Name];
                switch (field.Name)
                {
                    case "replID":
                        {
                            ReplId = (long)value;
                            break;
                        }
                    case "replRev":
                        {
                            ReplRev = (long)value;
                            break;
                        }
                    case "replAct":
                        {
                            ReplAct = (long)value;
                            break;
                        }
                    case "isin_id":
                        {
                            IsinId = (int)value;
                            break;
                        }
                    case "sess_id":
                        {
                            SessId = (int)value;
                            break;
                        }
                    case "bestsell":
                        {
                            // Left uncast, so any numeric type that converts implicitly to double
                            // is accepted here.
                            BestSell = value;
                            break;
                        }
                    case "amountsell":
                        {
                            // Volumes use an explicit int cast, so a boxed long or decimal fails
                            // at run time.
                            AmountSell = (int)value;
                            break;
                        }
                    case "bestbuy":
                        {
                            BestBuy = value;
                            break;
                        }
                    case "amountbuy":
                        {
                            AmountBuy = (int)value;
                            break;
                        }
                    case "price":
                        {
                            Price = value;
                            break;
                        }
                    case "trend":
                        {
                            Trend = value;
                            break;
                        }
                    case "amount":
                        {
                            Amount = (int)value;
                            break;
                        }
                    case "dealtime":
                        {
                            // Works only if the boxed value is already a DateTime; no parsing from
                            // text is done.
                            DealTime = value;
                            break;
                        }
                    case "minprice":
                        {
                            MinPrice = value;
                            break;
                        }
                    case "maxprice":
                        {
                            MaxPrice = value;
                            break;
                        }
                    case "avrprice":
                        {
                            AvrPrice = value;
                            break;
                        }
                    case "oldkotir":
                        {
                            OldKotir = value;
                            break;
                        }
                    case "dealcount":
                        {
                            DealCount = (int)value;
                            break;
                        }
                    case "contrcount":
                        {
                            ContrCount = (int)value;
                            break;
                        }
                    case "capital":
                        {
                            Capital = value;
                            break;
                        }
                    case "pos":
                        {
                            Pos = (int)value;
                            break;
                        }
                    case "modtime":
                        {
                            ModTime = value;
                            break;
                        }
                    case "curkotir":
                        {
                            CurKotir = value;
                            break;
                        }
                    case "curkotirreal":
                        {
                            CurKotirReal = value;
                            break;
                        }
                    case "orderssellqty":
                        {
                            OrdersSellQty = (int)value;
                            break;
                        }
                    case "orderssellamount":
                        {
                            OrdersSellAmount = (int)value;
                            break;
                        }
                    case "ordersbuyqty":
                        {
                            OrdersBuyQty = (int)value;
                            break;
                        }
                    case "ordersbuyamount":
                        {
                            OrdersBuyAmount = (int)value;
                            break;
                        }
                    // These two names are matched in camel case while the other keys are lower
                    // case; switch matching is ordinal and case-sensitive, so "openprice" would
                    // not match.
                    case "openPrice":
                        {
                            OpenPrice = value;
                            break;
                        }
                    case "closePrice":
                        {
                            ClosePrice = value;
                            break;
                        }
                    case "localtime":
                        {
                            // Taken as sent; no time-zone conversion is applied.
                            LocalTime = value;
                            break;
                        }
                }
            }
        }
    }
}
