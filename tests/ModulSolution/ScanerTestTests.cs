using System;
using System.Collections.ObjectModel;
using System.Linq;
using BelbeNor.Models.TimeFrameTransformModel;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model.Interfaces;
using DralaTec.ScanerModel;
using ModulSolution.Logic;
using Xunit;

namespace Tests.ModulSolutionTests
{
    [Collection("ModulSolution")]
    public class ScanerTestTests
    {
        // Сканер теста: в таблицу - изменение цены инструмента с первой свечи
        class ChangeScaner : Scaner
        {
            public override void Execute()
            {
                foreach (var fin in FinInfoList)
                {
                    var row = new RowTableScaner(0, true);
                    // Change is the last close minus the first. For SBER 100, 104, 97 this gives
                    // 0, 4, -3 as the history advances.
                    row.ColumnTable.Add(new ScanerParamModel { Name = "Change", Value = fin.Candles.Close.Last() - fin.Candles.Close[0] });
                    // Each run leaves exactly one row per instrument; without Clear the rows of
                    // earlier candles would pile up.
                    fin.TableScanerRow.Clear();
                    fin.TableScanerRow.Add(row);
                }
            }
        }

        static FinInfoInstrument Fin(string seccode, params double[] closes)
        {
            var fin = new FinInfoInstrument { Seccode = seccode, ClassCode = "TQBR", Candles = new CandlesSeries() };
            for (int i = 0; i < closes.Length; i++)
                fin.Candles.Add(new CandleModel { DateTime = new DateTime(2024, 1, 1).AddDays(i), Open = closes[i], High = closes[i], Low = closes[i], Close = closes[i] });
            return fin;
        }

        [Fact]
        public void ScanerOverHistory_KeepsItsTableValuesForEachCandle()
        {
            var bsm = new BaseScanerModel
            {
                ScriptScaner = new ChangeScaner(),
                FinInfoList = new ObservableCollection<IFinInfoInstrument> { Fin("SBER", 100, 104, 97), Fin("GAZP", 200, 210) }
            };
            var test = new LogicTestScanerHistory(null, null, null, null, null, bsm);
            var stop = false;

            test.TestRobots(ref stop, null);

            var sber = test.GetHistoryTableAndChart("TQBR", "SBER", "D1", "2024-01-01", "2024-01-31").Single().ListScanerChart.Single();
            // The range starts at the second GAZP candle, so only its value, 210 - 200 = 10, comes
            // back.
            var gazp = test.GetHistoryTableAndChart("TQBR", "GAZP", "D1", "2024-01-02", "2024-01-31").Single().ListScanerChart.Single();
            Assert.Equal(new double[] { 0, 4, -3 }, sber.DataAxisY);
            Assert.Equal(new double[] { 10 }, gazp.DataAxisY);
        }
    }
}
