using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using BelbeNor.Models.ConfigStorages;
using BelbeNor.Models.TimeFrameTransformModel;

namespace BelbeNor.Models.FileSettingsModel
{
    /// <summary>
    /// Чтение текстовых (ASCII) файлов свечей по настройкам мастера.
    /// </summary>
    public static class FileService
    {
        /// <summary>
        /// Свечи из строк файла с SkipRows по StayRows (пустые строки не считаются); строка
        /// с иным числом полей пропускается. Дата берется по формату format, время сдвигается
        /// на TimeZone часов; дробная часть цен (через точку или запятую) - через десятичный
        /// разделитель системы.
        /// </summary>
        public static ObservableCollection<CandleModel> ReadFileAscii(string path, string format, FormatFileSettingsModel settings)
        {
            var candles = new ObservableCollection<CandleModel>();
            var separator = CfgStorages.GetSeparatorField(settings.SeparatorField);
            var rows = File.ReadAllLines(path).Where(l => l != "").ToList();
            for (int i = settings.SkipRows; i < settings.StayRows && i < rows.Count; i++)
            {
                var fields = rows[i].Split(separator);
                var candle = CfgStorages.GetRowdata(fields, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (candle == null)
                    continue;
                candle.DataStringArray = fields;
                CfgStorages.GetDateFromString(candle, format);
                candle.DateTime = candle.DateTime.AddHours(settings.TimeZone);
                candle.Timeframe = settings.Timeframe;
                candles.Add(candle);
            }
            return candles;
        }

        /// <summary>
        /// Таблица свечей для предпросмотра
        /// </summary>
        public static DataView CandleToCandleView(IEnumerable<CandleModel> candles)
        {
            var table = new DataTable();
            table.Columns.Add("DateTime", typeof(System.DateTime));
            table.Columns.Add("Open", typeof(double));
            table.Columns.Add("High", typeof(double));
            table.Columns.Add("Low", typeof(double));
            table.Columns.Add("Close", typeof(double));
            table.Columns.Add("Volume", typeof(double));
            foreach (var candle in candles)
                table.Rows.Add(candle.DateTime, candle.OpenBid, candle.MaxBid, candle.MinBid, candle.CloseBid, candle.Volume);
            return table.DefaultView;
        }
    }
}
