namespace BelbeNor.Models.FileSettingsModel
{
    /// <summary>
    /// Как читать текстовый файл свечей: разделитель полей, строки, таймфрейм и сдвиг времени.
    /// </summary>
    public class FormatFileSettingsModel
    {
        public int DateFormat { get; set; }

        public int DivideDateFormat { get; set; }

        /// <summary>
        /// Сдвиг времени файла в часах
        /// </summary>
        public int TimeZone { get; set; }

        /// <summary>
        /// Сколько строк пропустить в начале файла
        /// </summary>
        public int SkipRows { get; set; }

        /// <summary>
        /// Номер последней читаемой строки
        /// </summary>
        public int StayRows { get; set; }

        public int Timeframe { get; set; }

        public string SeparatorField { get; set; }
    }
}
