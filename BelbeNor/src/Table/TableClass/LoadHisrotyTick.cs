using System;

namespace BelbeNor.Table.TableClass
{
    /// <summary>
    /// Загрузка истории и тиков инструмента с криптобиржи: состояние соединения
    /// </summary>
    [Serializable]
    public class LoadHisrotyTick
    {
        [NonSerialized]
        private Terminals.ITerminal _terminal;

        public LoadHisrotyTick()
        {
        }

        /// <summary>
        /// Пара криптобиржи terminal
        /// </summary>
        public LoadHisrotyTick(Terminals.ITerminal terminal)
        {
            _terminal = terminal;
        }

        /// <summary>
        /// Пара подключена к бирже
        /// </summary>
        public bool Connected { get; set; }

        /// <summary>
        /// Класс (площадка) пары
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// Код пары на бирже, например btcusd
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Лучшие цены покупки и продажи
        /// </summary>
        public double BuyPrice { get; set; }

        public double SellPrice { get; set; }

        /// <summary>
        /// Бумага пары с её текущими ценами
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Security Security => new Security(_terminal, Code, Code) { ClassCode = Class, Bid = BuyPrice, Offer = SellPrice };

        /// <summary>
        /// Тики пары по времени и по номеру сделки
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TickSeries TimeSeries { get; } = new TickSeries();

        [System.Xml.Serialization.XmlIgnore]
        public TickSeries _ticks { get; } = new TickSeries();

        public bool IsConnect { get; set; }

        /// <summary>
        /// Время последней смены соединения
        /// </summary>
        public DateTime TimeConnect { get; set; }

        /// <summary>
        /// Загрузка включена ("On"/"Off")
        /// </summary>
        public string Status { get; set; }

        public string CodeClass { get; set; }

        /// <summary>
        /// Пара биржи, например BTC_USDT
        /// </summary>
        public string NameSecurity { get; set; }

        public int Interval { get; set; }

        /// <summary>
        /// Период свечей, например M1
        /// </summary>
        public string Period { get; set; }

        public string HistoryType { get; set; }

        /// <summary>
        /// Время последнего сохраненного тика
        /// </summary>
        public DateTime Save_load { get; set; }

        public string ProgressLoad { get; set; }

        /// <summary>
        /// Шаг цены пары
        /// </summary>
        public double multipl { get; set; }
    }

    /// <summary>
    /// Тик пары: номер сделки, время, цена, объем
    /// </summary>
    [Serializable]
    public class TickRow
    {
        public long Id { get; set; }
        public DateTime Time { get; set; }
        public double Price { get; set; }
        public long Volume { get; set; }
    }

    /// <summary>
    /// Тики пары в порядке поступления
    /// </summary>
    [Serializable]
    public class TickSeries : System.Collections.Generic.List<TickRow>
    {
        public bool ContainsKey(long id)
        {
            return Exists(t => t.Id == id);
        }

        public void Add(long id, double price, long volume, DateTime time)
        {
            Add(new TickRow { Id = id, Time = time, Price = price, Volume = volume });
        }

        public void Add(DateTime time, double price, long volume, long id, int flags)
        {
            Add(new TickRow { Id = id, Time = time, Price = price, Volume = volume });
        }
    }

    /// <summary>
    /// Поля строки сделки в ответе биржи
    /// </summary>
    public enum TickInfoYobit
    {
        tid,
        timestamp,
        amount,
        price
    }
}
