using BelbeNor.Config;

namespace ModulEldaTro.View
{
    /// <summary>
    /// Тексты окна робота копирования сделок
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// This value is copied once, when Config is first initialized. A later reassignment of
        /// CfgBelbeNor.TypeTorgLongAndShort does not reach this field.
        /// </summary>
        public static string TypeTorgLongAndShort = CfgBelbeNor.TypeTorgLongAndShort;
        public static string TitleWarning = "Внимание!";
        public static string TextDataErrorAddRobot = "Не заполнены параметры робота";
        public static string DateMessageInLog = "Робот копирования мастера ";
        public static string DescriptionMessageInLog = " перенесен на ";
        public static string CopiedSuccessfully = ": сделки и логи очищены";
    }
}
