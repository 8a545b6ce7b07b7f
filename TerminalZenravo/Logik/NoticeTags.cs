using System;
using System.ComponentModel;

namespace BelbeNor.CommonSettings.TimeLimit
{
    /// <summary>
    /// Теги формата сигнала в файле; описание - текст тега в формате
    /// </summary>
    public enum Tag
    {
        [Description("{ACTION}")] R_ACTION,
        [Description("{DEAL}")] R_DEAL,
        [Description("{DIR}")] R_DIR,
        [Description("{ORDERNUM}")] R_ORDERNUM,
        [Description("{STRATEGY}")] R_STRATEGY,
        [Description("{TIMEFRAME}")] R_TIMEFRAME,
        [Description("{VOLUME}")] R_VOLUME,
        [Description("{PRICE}")] R_PRICE,
        [Description("{SYMBOL}")] R_SYMBOL,
        [Description("{BOARD}")] R_BOARD,
        [Description("{POSITION}")] R_POSITION,
        [Description("{STATEPOS}")] R_STATEPOS,
        [Description("{OPENTYPE}")] R_OPENTYPE,
        [Description("{DATEENTR}")] R_DATEENTR,
        [Description("{TIMEENTR}")] R_TIMEENTR,
        [Description("{PRICEENTR}")] R_PRICEENTR,
        [Description("{DATE}")] R_DATE,
        [Description("{TIME}")] R_TIME,
        [Description("{POS}")] R_POS,
        [Description("{SL_SET}")] R_SL_SET,
        [Description("{SL_PRICE}")] R_SL_PRICE,
        [Description("{SL_FIXED}")] R_SL_FIXED,
        [Description("{TP_SET}")] R_TP_SET,
        [Description("{TP_VOLUME}")] R_TP_VOLUME,
        [Description("{TP_PRICE}")] R_TP_PRICE,
        [Description("{TP_FIXED}")] R_TP_FIXED
    }

    public static class TagExtension
    {
        public static string GetEnumDescription(this Tag tag)
        {
            var field = typeof(Tag).GetField(tag.ToString());
            return ((DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute))).Description;
        }

        public static string GetEnumName(this Tag tag)
        {
            return tag.ToString();
        }
    }

    /// <summary>
    /// Значения для пробной записи сигнала
    /// </summary>
    public class TestValue
    {
        public string ActionType { get; set; } = "Buy";
        public long DealId { get; set; } = 1;
        public int Dir { get; set; } = 1;
        public long OrderNum { get; set; } = 1;
        public string StrategyName { get; set; } = "Strategy";
        public string Timeframe { get; set; } = "M1";
        public double Volume { get; set; } = 1;
        public double Price { get; set; } = 100;
        public string Symbol { get; set; } = "SBER";
        public string Board { get; set; } = "TQBR";
        public double Position { get; set; } = 1;
        public double Pl { get; set; }
        public string Opentype { get; set; } = "Market";
        public DateTime DateEntr { get; set; } = DateTime.Today;
        public TimeSpan TimeEntr { get; set; } = DateTime.Now.TimeOfDay;
        public double PriceEntr { get; set; } = 100;
        public DateTime Date { get; set; } = DateTime.Today;
        public TimeSpan Time { get; set; } = DateTime.Now.TimeOfDay;
        public double PositionStp { get; set; }
        public double PriceStp { get; set; }
        public double FactCostStp { get; set; }
        public double PositionTkp { get; set; }
        public double VolumeTkp { get; set; }
        public double PriceTkp { get; set; }
        public double FactCostTkp { get; set; }
    }
}
