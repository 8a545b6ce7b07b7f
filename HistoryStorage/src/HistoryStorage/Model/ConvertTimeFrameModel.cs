using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;

namespace HistoryStorage.Model
{
    /// <summary>
    /// Типы свечей и таймфреймов окна конвертации
    /// </summary>
    public enum DescriptionEnum
    {
        Kline,
        Stick,
        Tick,
        MilliSeconds,
        Minutes,
        Hours,
        Day,
        Week,
        Month
    }

    /// <summary>
    /// Короткие имена таймфреймов
    /// </summary>
    public static class dTimeFrame
    {
        /// <summary>
        /// Типы таймфреймов по порядку их номеров (маски периода)
        /// </summary>
        public static readonly string[] TypeNames =
        {
            DescriptionEnum.MilliSeconds.ToString(), DescriptionEnum.Minutes.ToString(), DescriptionEnum.Hours.ToString(),
            DescriptionEnum.Day.ToString(), DescriptionEnum.Week.ToString(), DescriptionEnum.Month.ToString()
        };

        /// <summary>
        /// Номер типа таймфрейма по его имени
        /// </summary>
        public static Dictionary<string, int> ReverseShortDescriptionDictionaryTimeFrame { get; } =
            TypeNames.Select((name, i) => new { name, i }).ToDictionary(t => t.name, t => t.i);
    }

    /// <summary>
    /// Цена, с которой строки файла истории пишутся коротко (тиком)
    /// </summary>
    public static class PriceStepMasks
    {
        public static decimal Def { get; set; }
    }

    /// <summary>
    /// Сведения об истории для скриптов: последний день и средний размах свечи по инструменту
    /// и таймфрейму
    /// </summary>
    public static class AllScriptSetting
    {
        public static DateTime LastDay { get; set; }

        public static Dictionary<string, Dictionary<int, double>> AverageHistoryOne { get; } = new Dictionary<string, Dictionary<int, double>>();
    }

    /// <summary>
    /// Таймфрейм теста источника и его свечи
    /// </summary>
    public class TimeFrameTestItem
    {
        public TimeFrameItem TestDataTimeFrame { get; set; }

        public List<CandleModel> Candles { get; set; } = new List<CandleModel>();
    }

    /// <summary>
    /// Что сохранять из подробного анализа и показывать ли его в таблице
    /// </summary>
    public class RadioSetTypeDataSource
    {
        public bool Опенсохранитьподробныйанализ { get; set; }

        public bool Опенпоказыватьвтаблицеподробныйанализ { get; set; }
    }

    /// <summary>
    /// Запись свечей инструмента в текстовый файл истории (он же файл хранилища *.dump) и чтение из
    /// него: заголовок, метка &lt;DATA&gt;, строка имен полей и строки полей через "|"
    /// </summary>
    public class StockReaderWriter
    {
        private readonly DataSourceItemModel _model;

        public StockReaderWriter(DataSourceItemModel model)
        {
            _model = model;
        }

        public void WriteFile(string pathAndFileName, FinInfoInstrument finInfo, SymbolDetailModel detailModel)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(pathAndFileName));
            var s = CultureInfo.InvariantCulture;
            var lines = new List<string>
            {
                "Symbol:" + (detailModel?.Symbol ?? _model.Symbol),
                "Period:" + _model.PeriodTimeFrame,
                "WithStep:" + _model.WithStep,
                Path.GetFileNameWithoutExtension(pathAndFileName),
                "Step:" + _model.PriceStep.ToString(s),
                "<DATA>",
                "N|Open|Value|High|Low|Close|Date|Volume|Oi|||||BidCount|AskCount|Spread"
            };
            var candles = (_model.SeriesOfCandles ?? finInfo.SeriesOfCandles)?.Candles ?? new ServerTime[0];
            lines.AddRange(candles.Select((c, i) => string.Join("|", i, c.Open.ToString(s), c.Value.ToString(s), c.High.ToString(s),
                c.Low.ToString(s), c.Close.ToString(s), c.Date.ToString("yyyy-MM-dd HH:mm:ss.fff", s), c.Volume, c.Oi,
                c.ClasterHigh, c.ClasterTime, "", "", c.BidCount, c.AskCount, c.Spread.ToString(s))));
            File.WriteAllLines(pathAndFileName, lines);
        }

        /// <summary>
        /// Свечи файла; инструмент, период и шаг цены заголовка - в модель
        /// </summary>
        public List<CandleModel> ReadFile(string pathAndFileName)
        {
            var s = CultureInfo.InvariantCulture;
            var lines = File.ReadAllLines(pathAndFileName);
            var data = Array.IndexOf(lines, "<DATA>");
            if (data < 0)
                throw new FormatException(pathAndFileName + ": нет метки <DATA>");
            foreach (var field in lines.Take(data).Select(l => l.Split(new[] { ':' }, 2)).Where(f => f.Length == 2))
                switch (field[0])
                {
                    case "Symbol": _model.Symbol = field[1]; break;
                    case "Period": _model.PeriodTimeFrame = int.Parse(field[1], s); break;
                    case "Step": _model.PriceStep = double.Parse(field[1], s); break;
                }
            return lines.Skip(data + 2).Where(l => l.Trim().Length > 0).Select(l => l.Split('|')).Select(f => new CandleModel
            {
                Open = double.Parse(f[1], s), High = double.Parse(f[3], s), Low = double.Parse(f[4], s), Close = double.Parse(f[5], s),
                DateTime = DateTime.Parse(f[6], s), Volume = double.Parse(f[7], s)
            }).ToList();
        }
    }
}
