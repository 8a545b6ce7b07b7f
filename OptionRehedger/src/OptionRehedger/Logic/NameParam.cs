using OptionRehedger.Config;

namespace OptionRehedger.Logic
{
    /// <summary>
    /// Значения уровней и сетки: те же строки пишет панель уровней (UcRobotParam)
    /// </summary>
    internal static class Constants
    {
        public const string Buy = "BUY";
        public const string Sell = "SELL";
        public const string LevelLimit = "Лимитная";
        /// <summary>
        /// Level type value, unrelated to the key NameParam.LevelStop.
        /// </summary>
        public const string LevelStop = "Стоп";

        /// <summary>
        /// Read from CfgLedder when the type is first used. Being static readonly rather than
        /// const, these cannot serve as switch case labels.
        /// </summary>
        public static readonly string Progressia = CfgLedder.TypeGridSimple;
        public static readonly string UnlimitGrid = CfgLedder.TypeGridUnlimit;
        // имя параметра типа сетки
        public const string ProgressiaArifmetika = "TYPEGRID";

        // способ расстановки уровней по умолчанию и имя его параметра
        public const string Limit = "Фиксированная";
        /// <summary>
        /// Holds the parameter name for the placement mode, while Limit above holds its default
        /// value.
        /// </summary>
        public const string Stop = "TYPELOTCOUNT";

        public const string StandartStop = "StandartStop";
        public const string StopLoss = "StopLoss";
        public const string TimePosClose = "TimePosClose";
        public const string ClosePosOnRisk = "ClosePosOnRisk";
    }

    /// <summary>
    /// Имена параметров робота, по ним их читают и пишут окна модуля
    /// </summary>
    internal static class NameParam
    {
        public const string Level = "LEVELS";
        public const string LevelProfit = "PROFITLEVELS";
        public const string LevelStop = "STOPLEVELS";
        public const string LevelDir = "OPERATIONLEVELS";
        public const string LevelQty = "QTYLEVELS";
        public const string LevelType = "TYPEORDERLEVELS";
        public const string LevelAction = "TYPELEVELACTION";
        public const string LevelCurAction = "TYPECURLEVELACTION";
        public const string LevelLastActionTime = "LEVELLASTACTIONTIME";
        public const string LevelCreate = "CREATELEVELS";
        public const string PriceStart = "PRICESTART";
        /// <summary>
        /// CountActiveLevel is bound to this same key, so both names read and write one parameter.
        /// </summary>
        public const string CountLevel = "COUNTLEVERLEDGE";
        public const string Qty = "QTY";
        public const string StepGrid = "STEPLADDER";
        public const string Profit = "PROFIT";
        public const string IsLimit = "TYPEORDER";
        public const string IsStop = "ISSTOPORDER";
        public const string DistanceActiveStopLimit = "PROGRESSEXIT";
        public const string DistanceActiveOpenOrderLevel = "DISTANCEMARKETADD";
        public const string DistanceActiveCloseOrderLevel = "DISTANCEMARKETCLOSE";
        /// <summary>
        /// A look-alike Latin letter in these Cyrillic keys makes a different string, and so a
        /// different key.
        /// </summary>
        public const string IsKillOrderAndStopOrderOnStopRobot = "КиллЗаявкиИСтопЗаявокПриОстановкеРоботаЛогически";
        public const string IsFullComplete = "ФормироватьЗаявкуПолностью";
        // уровни бесконечной сетки - количество уровней панели
        public const string CountActiveLevel = CountLevel;
    }

    internal static class NameGroup
    {
        public const string Action = "Действия";
    }
}
