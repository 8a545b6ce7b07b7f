/*
 * Hosts a DevExpress XtraCharts ChartControl in a WPF UserControl for a strategy item, a robot
 * model and main settings. The constructor builds the XAML, then calls CreateChart and LoadCandle
 * in that order with an empty panel name. Hosts use LoadCandle, SetMinMaxAxisY, Close and the
 * _lastEnd and _barClick properties, while the crosshair, zoom and scroll handlers take the
 * chart's events.
 */
namespace ModulSolution.View.HistoryTest
{
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using DevExpress.XtraCharts;
    using ModulSolution.Model;
    using DralaTec.Model;
    using BelbeNor.CommonSettings;
    using BelbeNor.Models;

    /// <summary>
    /// Логика взаимодействия для UcChart.xaml
    /// </summary>
    public partial class UcChart : UserControl
    {
        private ChartControl chart;
        private AxisBase AxisYmain;

        private int _visualPoint;
        private int _startPoint;
        private int _prevCandleCount;

        private ModulSolution.Model.StratetgyItem _stratetgyItem;

        private MainSettingsModel _mainSetting;
        private Stopwatch sWatchAll;
        private string dir;
        private string _namePanel;
        private SecondaryAxisY secondaryYvol;

        public UcChart(
            ModulSolution.Model.StratetgyItem stratetgyItem,
            BaseRobotModel brm,
            MainSettingsModel mainSetting)
        {
            this.InitializeComponent();

            // LoadCandle gets string.Empty here as namePanel, while callers of the public
            // LoadCandle can pass another panel name.
            CreateChart();
            LoadCandle(stratetgyItem, brm, mainSetting, string.Empty);
        }

        private void UpdateChart(Dispatcher dispatcher)
        {
        }

        private void UpdateChartTest()
        {
        }

        public int _lastEnd { get; set; }

        private void Update()
        {
        }

        /// <summary>
        /// Returns true for every series name.
        /// </summary>
        private bool CheckSeries(string name)
        {
            return true;
        }

        public void LoadCandle(ModulSolution.Model.StratetgyItem stratetgyItem, BaseRobotModel brm,
            MainSettingsModel mainSetting, string namePanel)
        {
        }

        private void CreateChart()
        {
        }

        private void SetTypeCandle(string item)
        {
        }

        /// <summary>
        /// new ViewType() is the enum's zero default, returned whatever item is given.
        /// </summary>
        private ViewType GetTypeCandle(string item)
        {
            return new ViewType();
        }

        public void SetMinMaxAxisY()
        {
        }

        /// <summary>
        /// Returns 0 for any pane number.
        /// </summary>
        private int GetPane(int numberPane)
        {
            return 0;
        }

        public int _barClick { get; set; }

        private void chart_CustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
        }

        /// <summary>
        /// Returns 0 whatever count is passed.
        /// </summary>
        private int GetMaxIndexForTestChart(int count)
        {
            return 0;
        }

        private void AddSeriesOnChart(string nameSeries)
        {
        }

        private void AddSeries()
        {
        }

        /// <summary>
        /// Returns null for all arguments, so callers receive no SecondaryAxisY from it.
        /// </summary>
        private SecondaryAxisY CheckPanes(SecondaryAxisY _secondaryY, XYDiagram panes, int numberPanel)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 for every input; for example, both double.NaN and 5.0 map to 0.
        /// </summary>
        private double CheckDoubleOnNan(double value)
        {
            return 0;
        }

        private void SetMianXaxis()
        {
        }

        private void UpdatePanels()
        {
        }

        private void AddToPanel(Series lineDeal, XYDiagram panes, int paneNumber, int sizePane, string typeLine, bool isVisible)
        {
        }

        /// <summary>
        /// Static, so it works only through its parameters and touches no chart fields.
        /// </summary>
        private static void SetParamLine(Color color, Series lineDeal, string typeLine, int width)
        {
        }

        private void AddNewPane(XYDiagram panes, int numberPanel)
        {
        }

        /// <summary>
        /// Like GetTypeCandle, returns the ViewType enum's default value for any type string.
        /// </summary>
        private ViewType GetTypeChart(string type)
        {
            return new ViewType();
        }

        private void chart_Zoom(object sender, ChartZoomEventArgs e)
        {
        }

        private void chart_Scroll(object sender, ChartScrollEventArgs e)
        {
        }

        public void Close()
        {
        }
    }
}
