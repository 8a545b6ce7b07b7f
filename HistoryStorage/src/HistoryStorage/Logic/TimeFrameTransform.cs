using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor.Config;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;
using DralaTec.Logic;
using HistoryStorage.Model;

namespace HistoryStorage.Logic
{
    /// <summary>
    /// Конвертация свечей теста в другой таймфрейм или в стики (свечи из заданного числа тиков)
    /// </summary>
    public class TimeFrameTransform
    {
        /// <summary>
        /// Свечи test в таймфрейм period типа typeIndex (номер в dTimeFrame.TypeNames); стики - по
        /// clasterTime тиков в свече
        /// </summary>
        public CandlesSeries StartTimeFrameTransform(TimeFrameTestItem test, int typeIndex, int period, FinInfoInstrument execute,
            bool isStick, int clasterTime, int clasterHigh)
        {
            string type;
            if (isStick)
            {
                type = CfgBelbeNor.TypeTimeFrameTicks;
                period = clasterTime;
            }
            else
                switch (dTimeFrame.TypeNames[typeIndex])
                {
                    case nameof(DescriptionEnum.MilliSeconds): type = CfgBelbeNor.TypeTimeFrameTicks; break;
                    case nameof(DescriptionEnum.Hours): type = CfgBelbeNor.TypeTimeFrameMinutes; period *= 60; break;
                    case nameof(DescriptionEnum.Day): type = CfgBelbeNor.TypeTimeFrameDays; break;
                    case nameof(DescriptionEnum.Week): type = CfgBelbeNor.TypeTimeFrameWeek; break;
                    case nameof(DescriptionEnum.Month): type = CfgBelbeNor.TypeTimeFrameMonth; break;
                    default: type = CfgBelbeNor.TypeTimeFrameMinutes; break;
                }
            var series = StepTestingLogic.Compress(test.Candles, period, type, null);
            execute.TimeFrame = new TimeFrameItem { Period = period, Type = type, Symbol = test.TestDataTimeFrame?.Symbol };
            execute.CandlesCompress = series;
            return series;
        }

        /// <summary>
        /// Имя папки конвертированных данных по среднему размаху свечи таймфрейма и шага цены
        /// </summary>
        public string GetFileName(decimal averageTimeFrame, decimal averagePriceStep, bool isStick, bool isClaster, int clasterHigh, int clasterTime)
        {
            var name = string.Format("{0:0.####}_{1:0.####}", averageTimeFrame, averagePriceStep);
            return isStick || isClaster ? string.Format("{0}_{1}_{2}", name, clasterHigh, clasterTime) : name;
        }
    }

    /// <summary>
    /// Запросы к хранилищу
    /// </summary>
    public class RequestToStorage
    {
        private readonly Storages _storages;

        public RequestToStorage(Storages storages)
        {
            _storages = storages;
        }

        /// <summary>
        /// Средний размах свечи источников по инструменту и периоду, последний день истории
        /// </summary>
        public void SetAverageHistories()
        {
            foreach (var source in _storages.SourceData.Where(s => s.Symbol != null && s.SeriesOfCandles != null && s.SeriesOfCandles.Candles.Length > 0))
            {
                Dictionary<int, double> averages;
                if (!AllScriptSetting.AverageHistoryOne.TryGetValue(source.Symbol, out averages))
                    AllScriptSetting.AverageHistoryOne.Add(source.Symbol, averages = new Dictionary<int, double>());
                var candles = source.SeriesOfCandles.Candles;
                averages[source.Period] = candles.Average(c => (double)(c.High - c.Low));
                var lastDay = candles.Max(c => c.Date).Date;
                if (lastDay > AllScriptSetting.LastDay)
                    AllScriptSetting.LastDay = lastDay;
            }
        }
    }
}
