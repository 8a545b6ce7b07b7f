using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Adapter.Telradex.Enumeration.Telradex;

namespace Adapter.Telradex.Model.Schedule
{
    /// <summary>
    /// Расписание загрузки: что, за какой период и куда скачивать
    /// </summary>
    [Serializable]
    public class Schedule
    {
        public ObservableCollection<EmitentsItemSchedule> Items { get; set; } = new ObservableCollection<EmitentsItemSchedule>();
    }

    /// <summary>
    /// Загрузка одного эмитента
    /// </summary>
    [Serializable]
    public class EmitentsItemSchedule
    {
        /// <summary>
        /// ID эмитента на складе эмитентов
        /// </summary>
        public int IdeaID { get; set; }

        public ImtsDownloaderItemPeriod Period { get; set; }

        /// <summary>
        /// Создавать папки раздела и эмитента
        /// </summary>
        public ScheduleValue CreateDir { get; set; } = new ScheduleValue();

        /// <summary>
        /// Папка в "Документах"
        /// </summary>
        public ScheduleValue Dir { get; set; } = new ScheduleValue();

        /// <summary>
        /// Расширение файла (txt, csv)
        /// </summary>
        public ScheduleValue OutputFormat { get; set; } = new ScheduleValue();

        /// <summary>
        /// Имя файла без дат периода
        /// </summary>
        public ScheduleValue DateTimeSave { get; set; } = new ScheduleValue();

        /// <summary>
        /// Начало периода, yyyyMMdd
        /// </summary>
        public ScheduleValue From { get; set; } = new ScheduleValue();

        /// <summary>
        /// Конец периода, yyyyMMdd
        /// </summary>
        public ScheduleValue To { get; set; } = new ScheduleValue();
    }

    /// <summary>
    /// Значение настройки расписания
    /// </summary>
    [Serializable]
    public class ScheduleValue
    {
        public string ValueString { get; set; }

        public bool ValueBool => bool.TryParse(ValueString, out var value) && value;

        public DateTime ValueDate => DateTime.ParseExact(ValueString, "yyyyMMdd", CultureInfo.InvariantCulture);
    }
}
