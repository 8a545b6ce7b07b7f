using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelbeNor.Config
{
    /// <summary>
    /// Общие константы ядра: направления, статусы, типы таймфреймов, риски, точность расчётов.
    /// Значения, которые встречаются и в Adapter.Config.ConfigTermins и DralaTec.Config.Cfg,
    /// совпадают с ними.
    /// </summary>
    public class CfgBelbeNor
    {
        /// <summary>
        /// Погрешность сравнения цен и объёмов
        /// </summary>
        public static double MyEpsilon = 0.0000001;

        /// <summary>
        /// Количество знаков при округлении объёмов
        /// </summary>
        public static int RoundTo = 8;

        #region Операции и направления

        public static string Buy = "B";
        public static string Sell = "S";

        /// <summary>
        /// Same codes as Buy and Sell, so a direction string compares equal to the matching
        /// operation string.
        /// </summary>
        public static string DirectionLong = "B";
        public static string DirectionShort = "S";
        /// <summary>
        /// Display text with no B/S code, so it matches neither Buy nor Sell.
        /// </summary>
        public static string DirectionOnlyCalc = "Только расчёт";

        public static string TypeTorgLong = "Long";
        public static string TypeTorgShort = "Short";
        public static string TypeTorgLongAndShort = "Long и Short";

        #endregion

        #region Статусы заявок

        public static string Unknown = "X";
        public static string Active = "Active";
        public static string Performed = "Performed";
        public static string Cancel = "Canceled";

        #endregion

        #region Типы роботов и заявок

        public static string TypeRobotRobot = "Робот";
        public static string TypeRobotSovetnic = "Советник";
        public static string TypeRobotDebug = "Отладка";

        public static string OrderLimit = "Лимитированный";
        public static string OrderMarket = "По рынку";
        /// <summary>
        /// Static fields initialize in textual order, so OrderMarket and OrderLimit must stay
        /// declared above this list. Assigning them later does not change the list contents.
        /// </summary>
        public static List<string> TypeOrdersOpenClose = new List<string> { OrderMarket, OrderLimit };

        /// <summary>
        /// Same text as RiskTypePointChangePercnet, so the two cannot be told apart by value.
        /// </summary>
        public static string StopsTypePricePercent = "Проценты";
        public static string StopsTypePricePoint = "Пункты";

        public static string TypeOptionPut = "Пут";
        public static string TypeOptionCall = "Колл";

        /// <summary>
        /// Часть кода класса опционов
        /// </summary>
        public static string ClasscodeOption = "OPT";

        #endregion

        #region Таймфреймы

        /// <summary>
        /// ND is not offered in TypeTimeFrame. CandlesSeries treats it like a null type and does no
        /// regrouping. It compares type strings with these values, so changing one changes which
        /// grouping a series takes.
        /// </summary>
        public static string TypeTimeFrameNotUse = "ND";
        public static string TypeTimeFrameTicks = "Ticks";
        public static string TypeTimeFrameSeconds = "Seconds";
        public static string TypeTimeFrameMinutes = "Minutes";
        public static string TypeTimeFrameDays = "Days";
        public static string TypeTimeFrameWeek = "Weeks";
        public static string TypeTimeFrameMonth = "Monthes";

        /// <summary>
        /// Типы таймфреймов для выбора; минуты стоят под индексом 2
        /// </summary>
        public static List<string> TypeTimeFrame = new List<string>
        {
            TypeTimeFrameTicks, TypeTimeFrameSeconds, TypeTimeFrameMinutes, TypeTimeFrameDays, TypeTimeFrameWeek, TypeTimeFrameMonth
        };

        #endregion

        #region Время работы

        public static string TypeTimeActionOpen = "Открытие";
        public static string TypeTimeActionClose = "Закрытие";
        public static string TypeTimeActionKillAndClose = "Снятие заявок и закрытие";

        #endregion

        #region Риски

        public static string RiskTypeDrowDawn = "Просадка";
        public static string RiskTypeDrowDawnFact = "Просадка по факту";
        public static string RiskTypeProfit = "Прибыль";
        public static string RiskTypeProfitFact = "Прибыль по факту";
        public static string RiskTypeDefenseProfit = "Защита прибыли";
        public static string RiskTypeDefenseProfitFact = "Защита прибыли по факту";
        public static string RiskTypeDefenseProfitFix = "Защита фиксированной прибыли";
        public static string RiskTypeTrallingProfit = "Трейлинг прибыли";
        public static string RiskTypeTrallingProfitFact = "Трейлинг прибыли по факту";
        public static string RiskTypeTrallingProfitFix = "Трейлинг фиксированной прибыли";
        public static string RiskTypeCountDeals = "Количество сделок";
        public static string RiskTypeCountLossDeals = "Количество убыточных сделок";
        public static string RiskTypeCountLossDealsSeries = "Серия убыточных сделок";
        public static string RiskTypeCountProfitDealSeries = "Серия прибыльных сделок";
        public static string RiskTypeDdByAccount = "Просадка по счёту";
        public static string RiskTypeChangeByAccount = "Изменение по счёту";

        public static string RiskTypePointChangePercnet = "Проценты";
        public static string RiskTypePointChangeRubles = "Рубли";
        public static string RiskTypePointChangeMoney = "Деньги";
        public static string RiskTypePointChangeStep = "Шаг цены";

        public static string RiskTypeActionPausaSeconds = "Пауза в секундах";
        public static string RiskTypeActionStopEndDay = "Остановка до конца дня";
        public static string RiskTypeActionStopEndTimeRisk = "Остановка до конца времени риска";

        #endregion

        /// <summary>
        /// Справочники ребалансировки (загружаются и сохраняются модулем ребалансировки)
        /// </summary>
        public static ObservableCollection<RebalanceDirectoryModel> ListRebalanceDirectory = new ObservableCollection<RebalanceDirectoryModel>();

        #region Перечисления

        public enum EnumTypeOrders
        {
            Market,
            Limit,
            Stop,
            StopMarket
        }

        public enum EnumStatusOrders
        {
            Unknown,
            Pending,
            Active,
            PendingCancel,
            Performed,
            Executed,
            Cancelled,
            /// <summary>
            /// Canceled is an alias with the same value 6 as Cancelled, so ToString on that value
            /// may give either name.
            /// </summary>
            Canceled = Cancelled
        }

        public enum EnumScanerParamType
        {
            Bool,
            Int,
            Double,
            String
        }

        public enum EnumTypeLine
        {
            Line,
            SolidLine,
            Dots,
            Histogram,
            Candle,
            Shape,
            Color,
            NORMAL,
            UP,
            DOWN
        }

        public enum EnumTypeShape
        {
            Cross
        }

        #endregion

        /// <summary>
        /// Округлить объём до точности размера лота: 1.23456 при лоте 0.01 даёт 1.23.
        /// </summary>
        public static double GetLotAccuracy(double volume, double lotSize)
        {
            // Counts the decimal places of lotSize: 0.01 becomes 0.1 and then 1, giving 2.
            var digits = 0;
            // Multiplying a decimal by ten is exact, so the loop stops once the lot reaches a
            // whole number. A NaN or infinite lotSize throws OverflowException here.
            var step = (decimal)lotSize;
            // The cap of 15 ends the loop for any lot and keeps digits within what
            // Math.Round(double, int) accepts.
            while (step != decimal.Truncate(step) && digits < 15)
            {
                step *= 10;
                digits++;
            }

            // Rounds to a number of places, not to a multiple of the lot: at lot 0.05, 1.23 stays
            // 1.23, and at lot 10 or 0 the volume rounds to a whole number. Midpoints go to the
            // even digit.
            return Math.Round(volume, digits);
        }
    }
}
