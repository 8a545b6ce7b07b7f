using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using HistoryStorage.Model;

namespace BelbeNor.Models
{
    /// <summary>
    /// Хранилище истории: файлы истории по категориям и таймфреймам и параметры хранения
    /// </summary>
    public class HistoryStorageModel
    {
        public string Name { get; set; } = "Storage";

        public ObservableCollection<DataSourceItemModel> DataSourceItems { get; } = new ObservableCollection<DataSourceItemModel>();

        /// <summary>
        /// Терминал хранилища
        /// </summary>
        public object TerminalId { get; set; }

        public int Priority { get; set; }

        public string StgName { get; set; }

        public string StgVersion { get; set; }

        public int DataType { get; set; }

        public bool FilesOptimize { get; set; }

        public bool NotDelHistory { get; set; }

        public int DeepKeepHistory { get; set; }

        /// <summary>
        /// Добавить файл; -1, если файл той же категории и таймфрейма уже есть
        /// </summary>
        public int Add(DataSourceItemModel item)
        {
            if (DataSourceItems.Any(it => it.Category == item.Category && it.TimeFrame == item.TimeFrame))
                return -1;
            DataSourceItems.Add(item);
            return DataSourceItems.Count - 1;
        }
    }

    /// <summary>
    /// Файлы хранилища истории (*.dump): одна запись - одна строка
    /// </summary>
    public static class HistoryStorageService
    {
        public static int GetRecordCount(string file)
        {
            return File.ReadLines(file).Count(line => line.Trim().Length > 0);
        }

        /// <summary>
        /// Открыть файл хранилища; его имя - имя хранилища
        /// </summary>
        public static string GetHistoryStorage(string file)
        {
            using (File.OpenRead(file))
                return Path.GetFileName(file);
        }
    }

    /// <summary>
    /// Папки программы: эксперты, сценарии, установленные терминалы
    /// </summary>
    public static class ConnectortoDB
    {
        public static string BaseDirectory { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public static string PathExps { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public static string TerminalInstallDir { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }
}

namespace BelbeNor.Models.View
{
    /// <summary>
    /// Журнал ошибок окон хранилища: пишет в трассировку
    /// </summary>
    public static class Logger
    {
        public static void Error(string message, Exception exception)
        {
            Trace.TraceError(message + Environment.NewLine + exception);
        }
    }
}
