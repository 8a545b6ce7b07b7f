using System.Windows;
using BelbeNor.CommonSettings;
using DevExpress.Xpf.Charts;
using DralaTec.Model;

namespace ModulSolution.View
{
    /// <summary>
    /// Окно графика робота (из окон роботов модулей): свечи инструмента робота
    /// </summary>
    public class TestGrafik : Window
    {
        public TestGrafik(BaseRobotModel robot, MainSettingsModel mainSettings)
        {
            Title = robot.Name;
            var diagram = new XYDiagram2D();
            // The data members name properties of the candle items; renaming them in the candle
            // type leaves the chart empty without an error.
            diagram.Series.Add(new CandleStickSeries2D
            {
                ArgumentDataMember = "DateTime",
                OpenValueDataMember = "Open",
                HighValueDataMember = "High",
                LowValueDataMember = "Low",
                CloseValueDataMember = "Close"
            });
            // A missing FinInfo or candle list gives a null DataSource and an empty chart.
            // FinInfoBaseInstruments itself must not be null.
            Content = new ChartControl { Diagram = diagram, DataSource = robot.FinInfoBaseInstruments.FinInfo?.Candles?.Candles };
        }
    }
}
