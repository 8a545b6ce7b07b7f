using System;
using System.Globalization;

namespace BelbeNor.ConvertData
{
    /// <summary>
    /// Время из полей файлов свечей
    /// </summary>
    public static class UtilsForData
    {
        /// <summary>
        /// Дата и время MetaTrader: "2014.01.02" и "10:00" или "10:00:00"
        /// </summary>
        public static DateTime ParseDateTime(string date, string time)
        {
            return DateTime.ParseExact(date + " " + time, new[] { "yyyy.MM.dd HH:mm", "yyyy.MM.dd HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// Метка времени вида "20140102T100000"
        /// </summary>
        public static DateTime ParseDateTime(string timeStamp)
        {
            return DateTime.ParseExact(timeStamp, "yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
        }
    }
}
