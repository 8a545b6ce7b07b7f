using System;
using System.Collections.Generic;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Строка таблицы текущих параметров (инструмент криптобиржи)
    /// </summary>
    [Serializable]
    public class Security : ISecurity
    {
        public string Isin { get; set; }
        public string Seccode { get; set; }
        public string ShortName { get; set; }
        public string ClassCode { get; set; }
        public int Accuracy { get; set; }
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        public double MinStep { get; set; }
        public double MaxPrice { get; set; }
        public double MinPrice { get; set; }
        public double LastPrice { get; set; }
        public double LastChangePercent { get; set; }
        public double ClosePrice { get; set; }
        public double OpenPrice { get; set; }
        public double GoSell { get; set; }
        public double GoBuy { get; set; }
        public double PointCost { get; set; }
        public string TradingStatus { get; set; }
        public string Status { get; set; }
        public bool IsTrade { get; set; }
        public double LotSize { get; set; }
        public double Bid { get; set; }
        public double Offer { get; set; }
        public DateTime TimeLastChange { get; set; }
        public double PriceQuotation { get; set; }
        public double TheorPrice { get; set; }
        public string BaseActive { get; set; }
        public string TypeOption { get; set; }
        public double Strike { get; set; }
        public double Volatility { get; set; }
        public DateTime DateExpire { get; set; }
        public double PrevLastPrice { get; set; }
        public string LastNumberTrade { get; set; }
        public Dictionary<string, object> DicValue { get; set; }
        public int NumBids { get; set; }
        public int NumOffers { get; set; }
        public int NumTrades { get; set; }
        public double VolatToday { get; set; }
        public DateTime NextCoupon { get; set; }
        public DateTime MatDate { get; set; }
        public int CouponPeriod { get; set; }
        public double Yield { get; set; }
        public double Duration { get; set; }
        public double Accuedint { get; set; }
        public double SecFaceValue { get; set; }
        public double CouponValue { get; set; }
        public string SecType { get; set; }
        public string QuotesBasis { get; set; }
        public string TypePriceBond { get; set; }
        public int DaysToMatDateBond { get; set; }
        public double MinNational { get; set; }
        public bool IsCrypto { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. With it, every property starts
        /// at its default, DicValue is null and every date is DateTime.MinValue.
        /// </summary>
        public Security()
        {
        }

        /// <summary>
        /// Пара криптобиржи terminal
        /// </summary>
        public Security(Terminals.ITerminal terminal, string name, string code)
        {
            // Only these four members are set here. Prices, steps, ClassCode and DicValue stay at
            // their defaults, and Board stays Spot.
            Terminal = terminal;
            ShortName = name;
            Seccode = code;
            IsCrypto = true;
        }

        /// <summary>
        /// This field is not serialized, so after binary deserialization Terminal is null and must
        /// be assigned again before use.
        /// </summary>
        [NonSerialized]
        private Terminals.ITerminal _terminal;

        /// <summary>
        /// It is also kept out of XML serialization, so saved security data carries no terminal.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Terminals.ITerminal Terminal { get => _terminal; set => _terminal = value; }

        /// <summary>
        /// Spot is the enum's only value and its zero value, so a new Security always reads
        /// Board.Spot.
        /// </summary>
        public Board Board { get; set; }

        public double MinStepPrice { get; set; }

        /// <summary>
        /// This is decimal, unlike MinStep and the double prices, so mixing them needs an explicit
        /// cast.
        /// </summary>
        public decimal PriceStep { get; set; }
    }

    /// <summary>
    /// Площадка пары: спот
    /// </summary>
    public enum Board
    {
        /// <summary>
        /// Spot has value 0, so adding a member before it changes both the default Board and any
        /// stored numeric values.
        /// </summary>
        Spot
    }
}
