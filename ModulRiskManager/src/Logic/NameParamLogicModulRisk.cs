namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Имена параметров риск-менеджера (NameParam), по ним окна настроек робота находят параметры
    /// </summary>
    public static class NameParamLogicModulRisk
    {
        public const string SizeLot = "SizeLot";
        public const string Symbol = "lstDicStr";
        public const string UseRmLimitInstr = "chbxLimOn.IsChecked";
        public const string LimiListLong = "list.Long";
        public const string LimiListShort = "list.Short";
        public const string ViolationIsRunList = "ЗапускРискМенеджера";
        public const string ViolationNumberList = "ЧислоНарушений";
        public const string ViolationActionList = "ДействиеПриНарушении";
        public const string ViolationPausaList = "ПаузаДействия";
        public const string ViolationDecreaseLimitList = "СнижениеЛимита";
        public const string ViolationPeriodDecreaseLimitList = "СнижениеЛимитаПериод";
        public const string ViolationClosePosList = "ЗакрыватьПозиции";
        public const string ViolationCount = "ТекущаяЧислоНарушений";
        public const string ViolationLastUse = "ViolationLastUse";
        public const string ViolationStartTimePausa = "ViolationStartTimePausa";
        public const string ViolationEndTimePausa = "ViolationEndTimePausa";
        public const string ViolationStartTimeDecreaseLimit = "ViolationStartTimeDecreaseLimit";
        public const string ViolationEndTimeDecreaseLimit = "ViolationEndTimeDecreaseLimit";
        public const string BlockingIsRunList = "IsRun";
        public const string BlockingPeriodUchetaList = "TypePeriodBlocking";
        public const string BlockingCountBlockList = "CountBlock";
        public const string BlockingRuleList = "RuleBlocking";
        public const string BlockingTypeBlockList = "ActionBlockingOnPeriod";
        public const string BlockingPeriodBlockList = "PeriodBlocking";
        public const string BlockingCount = "CurrentBlock";
        public const string BlockingLastUse = "BlockingLastUse";
        public const string BlockingStartTimePausa = "BlockingStartTimePausa";
        public const string BlockingEndTimePausa = "BlockingEndTimePausa";
    }

    /// <summary>
    /// Имена служебных параметров риск-менеджера
    /// </summary>
    public static class LocalData
    {
        public const string Restart = "Restart";
        public const string Off = "Status";
    }
}
