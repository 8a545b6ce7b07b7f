using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Adapter;
using BelbeNor.CommonSettings;
using BelbeNor.Models;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec.Data;
using DralaTec.ScanerModel;
using ModulSolution.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Тест сканера на истории: свечи инструментов сканера поступают ему по одной, после каждой свечи
    /// сканер исполняется, а значения строк его таблицы запоминаются по времени свечи.
    /// </summary>
    public class LogicTestScanerHistory
    {
        private readonly BaseScanerModel _bsm;
        private readonly Dictionary<string, List<KeyValuePair<DateTime, List<ScanerParamModel>>>> _history =
            new Dictionary<string, List<KeyValuePair<DateTime, List<ScanerParamModel>>>>();

        public LogicTestScanerHistory(AllTerminals allTerminals, StratetgyItem strategyItem, DataRobots dataRobots,
            Storages storages, MainSettingsModel mainSetting, BaseScanerModel bsm)
        {
            _bsm = bsm;
        }

        /// <summary>
        /// Прогон сканера по свечам его инструментов (до конца истории или до breakTesting)
        /// </summary>
        public void TestRobots(ref bool breakTesting, BackgroundWorker woker)
        {
            _history.Clear();
            var scaner = _bsm.ScriptScaner;
            scaner.Bsm = _bsm;
            var fins = _bsm.FinInfoList.Cast<FinInfoInstrument>().ToList();
            var candles = fins.Select(f => f.Candles.Candles.ToList()).ToList();
            foreach (var fin in fins)
            {
                fin.Candles = new CandlesSeries();
                fin.ScanerRowTable = fin.ScanerRowTable ?? new List<RowTableScaner>();
                _history[Key(fin.ClassCode, fin.Seccode)] = new List<KeyValuePair<DateTime, List<ScanerParamModel>>>();
            }
            scaner.FinInfoList = _bsm.FinInfoList;

            var count = candles.Max(c => c.Count);
            for (int bar = 0; bar < count && !breakTesting; bar++)
            {
                for (int i = 0; i < fins.Count; i++)
                    if (bar < candles[i].Count)
                        fins[i].Candles.Add(candles[i][bar]);
                scaner.Execute();
                for (int i = 0; i < fins.Count; i++)
                    if (bar < candles[i].Count)
                        _history[Key(fins[i].ClassCode, fins[i].Seccode)].Add(new KeyValuePair<DateTime, List<ScanerParamModel>>(
                            candles[i][bar].DateTime, fins[i].TableScanerRow.SelectMany(r => r.ColumnTable).ToList()));
                woker?.ReportProgress(100 * (bar + 1) / count);
            }
        }

        /// <summary>
        /// Значения колонок таблицы сканера по инструменту за период (даты - строки в инвариантной
        /// культуре): по линии на колонку, ось X - время свечей
        /// </summary>
        public List<ScanerColChartModel> GetHistoryTableAndChart(string classCode, string secCode, string timeFrame, string dateFrom, string dateTo)
        {
            List<KeyValuePair<DateTime, List<ScanerParamModel>>> rows;
            if (!_history.TryGetValue(Key(classCode, secCode), out rows))
                return new List<ScanerColChartModel>();
            var from = DateTime.Parse(dateFrom, CultureInfo.InvariantCulture);
            var to = DateTime.Parse(dateTo, CultureInfo.InvariantCulture);
            rows = rows.Where(r => r.Key >= from && r.Key <= to).ToList();
            var chart = new ScanerColChartModel
            {
                СhartName = secCode + " " + timeFrame,
                TypeAxisX = 1,
                DataAxisXdateTIme = rows.Select(r => r.Key).ToList(),
                ListScanerChart = new List<ScanerChartModel>()
            };
            foreach (var name in rows.SelectMany(r => r.Value).Select(c => c.Name).Distinct())
                chart.ListScanerChart.Add(new ScanerChartModel
                {
                    Name = name,
                    DataAxisY = rows.Select(r => r.Value.FirstOrDefault(c => c.Name == name)?.Value ?? double.NaN).ToList()
                });
            return new List<ScanerColChartModel> { chart };
        }

        private static string Key(string classCode, string secCode)
        {
            return classCode + " " + secCode;
        }
    }
}
