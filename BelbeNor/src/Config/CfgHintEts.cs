namespace BelbeNor.Config
{
    /// <summary>
    /// Подсказки окна риска к типам риска и единицам изменения (CfgBelbeNor.RiskType*)
    /// </summary>
    public class CfgHintEts
    {
        /// <summary>
        /// Each risk type has a main hint. Where it needs them, it also has a Condition hint for
        /// the activation threshold and a Change hint for the trigger level.
        /// </summary>
        public static string RiskTypeProfitFact = "Прибыль по факту: результат дня";
        public static string RiskTypeProfitFactChange = "Прибыль, при которой срабатывает действие";
        public static string RiskTypeDrowDawnFact = "Просадка по факту: убыток дня";
        public static string RiskTypeDrowDawnFactChange = "Убыток, при котором срабатывает действие";

        /// <summary>
        /// Trailing triggers on a pullback from the day's peak profit. Defense triggers when profit
        /// falls under a fixed level.
        /// </summary>
        public static string RiskTypeTrallingProfitFact = "Трейлинг прибыли по факту: после активации следит за максимумом прибыли дня";
        public static string RiskTypeTrallingProfitFactCondition = "Прибыль, при которой трейлинг включается";
        public static string RiskTypeTrallingProfitFactChange = "Откат от максимума прибыли, при котором срабатывает действие";
        public static string RiskTypeTrallingProfitFix = "Трейлинг фиксированной прибыли: то же по результату дня в пунктах";
        public static string RiskTypeTrallingProfitFixCondition = "Прибыль в пунктах, при которой трейлинг включается";
        public static string RiskTypeTrallingProfitFixChange = "Откат от максимума в пунктах, при котором срабатывает действие";

        public static string RiskTypeDefenseProfitFact = "Защита прибыли по факту: после активации не даёт прибыли дня опуститься ниже порога";
        public static string RiskTypeDefenseProfitFactCondition = "Прибыль, при которой защита включается";
        public static string RiskTypeDefenseProfitFactChange = "Прибыль, ниже которой срабатывает действие";
        public static string RiskTypeDefenseProfitFix = "Защита фиксированной прибыли: то же по результату дня в пунктах";
        public static string RiskTypeDefenseProfitFixCondition = "Прибыль в пунктах, при которой защита включается";
        public static string RiskTypeDefenseProfitFixChange = "Прибыль в пунктах, ниже которой срабатывает действие";

        /// <summary>
        /// Percnet keeps the spelling of CfgBelbeNor.RiskTypePointChangePercnet.
        /// </summary>
        public static string RiskTypePointChangePercnetCondition = "Условие в процентах от входящих средств";
        public static string RiskTypePointChangePercnetChange = "Изменение в процентах от входящих средств";
        public static string RiskTypePointChangeMoneyCondition = "Условие в деньгах";
        public static string RiskTypePointChangeMoneyChange = "Изменение в деньгах";
        public static string RiskTypePointChangeStepCondition = "Условие в шагах цены";
        public static string RiskTypePointChangeStepChange = "Изменение в шагах цены";
    }
}
