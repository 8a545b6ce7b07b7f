
namespace ModulEldaTro.UserControl
{
    /// <summary>
    /// Тексты вкладки инструментов робота копирования сделок; имена столбцов - имена параметров LogicCopyDeals
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Every value here is const and is copied into the calling code at compile time, so
        /// changed texts appear only after the callers are rebuilt.
        /// </summary>
        public const string Master = "Инструменты мастера";
        public const string MasterSlave = "Инструменты дочернего";
        public const string RobotType = "Тип торгуемых сторон";
        public const string ComboBoxVol = "Тип расчета объема";
        public const string ComboBoxTorg = "Тип торгов";
        public const string TotalVolume = "Объем";
        public const string RoundPrice = "Сколько пунктов сдвига в лимитных ордерах";
        public const string Delete = "Удаление";
        public const string Delete_youAar_sure = "Удалить отмеченные инструменты?";
        public const string ChooseInstrumentForDelete = "Отметьте инструменты для удаления";
    }
}
