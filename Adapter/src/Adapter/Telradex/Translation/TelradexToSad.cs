using System;
using Adapter.Telradex.Model.Schedule;

namespace Adapter.Telradex.Translation.TelradexToSad
{
    /// <summary>
    /// Перевод расписания в адрес экспорта Telradex
    /// </summary>
    public static class ScheduleToTelradex
    {
        /// <summary>
        /// Адрес экспорта данных (настройка)
        /// </summary>
        public static string ExportUrl { get; set; } = "http://export.telradex.ru/";

        public static string ToTelradexUrl(this EmitentsItemSchedule sched, int market, int em)
        {
            return sched.ToTelradexUrl(market, em, sched.From.ValueDate, sched.To.ValueDate);
        }

        /// <summary>
        /// Месяц в запросе считается с нуля
        /// </summary>
        public static string ToTelradexUrl(this EmitentsItemSchedule sched, int market, int em, DateTime from, DateTime to)
        {
            return string.Format("{0}data.{1}?market={2}&em={3}&df={4}&mf={5}&yf={6}&dt={7}&mt={8}&yt={9}&p={10}&e=.{1}",
                ExportUrl, sched.OutputFormat.ValueString, market, em,
                from.Day, from.Month - 1, from.Year, to.Day, to.Month - 1, to.Year, (int)sched.Period);
        }
    }
}
