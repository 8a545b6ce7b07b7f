namespace ModulRiskManager
{
    /// <summary>
    /// Тексты сообщений окон модуля
    /// </summary>
    public static class LocalizationStrings
    {
        public static string NameRiskDeleteRisk = "Удалить выбранные риски?";
        public static string StrQuestion = "Вопрос";
        public static string TxbInstrVisible = "Изменение лимита инструмента";
        public static string MsgWarnInstrumentDontChose = "Не выбран инструмент";
        public static string MsgWarningHeader = "Предупреждение";
    }
}
