using System.Collections.Generic;
using DralaTec.Indicators;

namespace DralaTec.Config
{
    /// <summary>
    /// Хранилище глобальных переменных
    /// </summary>
    public class Cfg
    {
        /// <summary>
        /// Тип таймфрейма - отсутствует
        /// </summary>
        public static string TypeTimeFrameNotUse = "ND";

        /// <summary>
        /// Тип таймфрейма - тики
        /// </summary>
        public static string TypeTimeFrameTicks = "Ticks";

        /// <summary>
        /// Тип таймфрейма - секунды
        /// </summary>
        public static string TypeTimeFrameSeconds = "Seconds";

        /// <summary>
        /// Тип таймфрейма - минуты
        /// </summary>
        public static string TypeTimeFrameMinutes = "Minutes";

        /// <summary>
        /// Тип таймфрейма - дни
        /// </summary>
        public static string TypeTimeFrameDays = "Days";

        /// <summary>
        /// Тип таймфрейма - недели
        /// </summary>
        public static string TypeTimeFrameWeek = "Weeks";

        /// <summary>
        /// Тип таймфрейма - месяцы
        /// </summary>
        public static string TypeTimeFrameMonth = "Monthes";

        /// <summary>
        /// Оставить текущую позицию, закрыть сигнал, открыть новый сигнал 
        /// </summary>
        public static string SynCloseCurAndOpenNew = "CloseCurSignalAndOpenNewOne";

        /// <summary>
        /// Закрыть текущую позицию, закрыть текущий сигнал, открыть новый сигнал
        /// </summary>
        public static string SynClearCurAndOpenNew = "ClearCurSignalAndOpenNewOne";

        /// <summary>
        /// Оставить текущую позицию, закрыть сигнал, ждать присвоение нового сигнала
        /// </summary>
        public static string SynNotCloseCurAndWaitOpenNew = "NotCloseCurSignalOnlyWaitSetNew";

        /// <summary>
        /// Закрыть текущую позицию, закрыть сигнал, ждать присвоение нового сигнала
        /// </summary>
        public static string SynNotClearCurAndWaitOpenNew = "NotClearCurSignalAnfWaitSetNew";

        /// <summary>
        /// Оставить текущую позицию, закрыть сигнал, закрыть стоп-ордера, перестать реагировать эвенты от
        /// стратегии, ждать присвоение нового сигнала
        /// </summary>
        public static string SynNotCloseNotCurAndWatiSignal = "NotCloseCurPosAndWaitOff";

        /// <summary>
        /// Синхронизация при накорпелении разницы - не делать ничего, позиция распределения оставить разной
        /// </summary>
        public static string SynPositionDif = "PositionDif";

        /// <summary>
        /// Синхронизация при суммарно на всех сигналов позиции различны - не делать ничего, позиция распределения оставить разной
        /// </summary>
        public static string SynSignalDif = "SignalDif";

        /// <summary>
        /// Первоначальная синхронизация робота
        /// </summary>
        public static string SynPositonZero = "PositionZero";

        /// <summary>
        /// Синхронизация при допущении, что позиция каждого сигнала не равна нулю
        /// </summary>
        public static string SynPositionNotAllSignal = "NotАllSignal";

        /// <summary>
        /// Цена открытия свечи
        /// </summary>
        public static string TypeCandlePriceOpen = "Open";

        /// <summary>
        /// Цена закрытия свечи
        /// </summary>
        public static string TypeCandlePriceClose = "Close";

        /// <summary>
        /// Цена макса свечи
        /// </summary>
        public static string TypeCandlePriceHigh = "High";

        /// <summary>
        /// Цена мина свечи
        /// </summary>
        public static string TypeCandlePriceLow = "Low";

        /// <summary>
        /// Picks which traded volume to read. Both sides together is 0, buys only is 1 and sells
        /// only is 2.
        /// </summary>
        public enum EnumGetValue     
        {
            VolBuySell = 0,
            VolBuy = 1,
            VolSell = 2,
        }


        /// <summary>
        /// Each member carries an explicit number, so adding or reordering members keeps the
        /// existing values unless they are edited by hand.
        /// </summary>
        public enum EnumCommand
        {
            Statistika = 0,
            CommonWorkTime = 1,
            StatMaeMfeEuqity = 2, // Собрать статистику эквити, MAE, MFE
            RiskRobot = 3, // Отправка статистики по параметрам
            LogRobot = 4, // Отправка общей информации по роботу
            LogRobotSystem = 5,  // Отправка лога по системе
            LogRobotPersonalSystem = 6, // Отправка лога по струтураам
            /// <summary>
            /// This is the highest value at 7. A new command should take 8 so that no number is
            /// shared.
            /// </summary>
            CompressTimeFrame = 7 // Сжатие таймфрейма

        }
        /// <summary>
        /// Values run in blocks. Buy is 0–4, Sell (long exit) is 5–12, Short is 13–17, Cover (short
        /// exit) is 18–25, order cancels are 26–31, order merge and split are 32–34, and sending is
        /// 35–36.
        /// </summary>
        public enum EnumTypeCommand //Тип команды - для получения параметров
        {
            BuyAtClose = 0,
            BuyAtLimit = 1,
            BuyGreater = 2,
            BuyAtMarket = 3,
            BuyAtTrallingStop = 4,

            /// <summary>
            /// Sell here closes a long. It is kept apart from Short, which opens a new short
            /// position.
            /// </summary>
            SellAtClose = 5,
            SellAtProfit = 6,
            SellAtTrallingProfit = 7,
            SellAtStop = 8,
            SellAtMarket = 9,
            SellLinkedStop = 10,
            SellStopAndTrallingProfit = 11,
            SellAtStopSetting = 12,

            /// <summary>
            /// The Short block mirrors Buy: ShortLess stands where BuyGreater stands, and the other
            /// four match by name.
            /// </summary>
            ShortAtClose = 13,
            ShortAtLimit = 14,
            ShortLess = 15,
            ShortAtMarket = 16,
            ShortAtTrallingStop = 17,

            /// <summary>
            /// The Cover block mirrors the Sell block member for member, in the same order, for
            /// closing a short.
            /// </summary>
            CoverAtClose = 18,
            CoverAtProfit = 19,
            CoverAtTrallingProfit = 20,
            CoverAtStop = 21,
            CoverAtMarket = 22,
            CoverLinkedStop = 23,
            CoverStopAndTrallingProfit = 24,
            CoverAtStopSetting = 25,

            /// <summary>
            /// The Open and Close variants are limited to entry or exit orders. KillOrder and
            /// KillStopOrder carry no such limit.
            /// </summary>
            KillOrderOpen = 26,
            KillStopOrderOpen = 27,
            KillOrderClose = 28,
            KillStopOrderClose = 29,
            KillOrder = 30,
            KillStopOrder = 31,

            MergeTwoOpenOrder = 32,
            MergeOpenOrder = 33,
            DivisionOpenOrder = 34,

            /// <summary>
            /// These are the last values. New kinds added after them keep all earlier numbers
            /// intact.
            /// </summary>
            SendALert = 35,
            SendOrder = 36,
            SetPrice = 37,
            SetPriceClose = 38,
            SetPriceAndQuantityLimit = 39,
            SetPriceAndQuantityLimitClose = 40,
        }

        // Список всех индикаторов пользователя
        internal static List<AbstractIndicators> UserIndicators = new List<AbstractIndicators>();

        public static object DeepClone(object obj)
        {
            return null;
        }
    }

    /// <summary>
    /// Типы цен свечи (Cfg) под именем, под которым их читают модули
    /// </summary>
    public class CandleSettings : Cfg
    {
    }
}
