/*
 * Shows a robot's equity curve in a DevExpress WinForms chart hosted inside a WPF user control.
 * The constructor must run first, because it creates the chart and places it in FormsHost. Both
 * LoadParam overloads then bind the chart to an EquityPoint collection. The one-argument overload
 * also styles the axes and legend, turns on scrolling and zoom, and attaches two event handlers
 * whose bodies are empty, as are those of Close and SaveParam.
 */
using System.Drawing;
using System.Windows.Controls;
using DevExpress.XtraCharts;
using DralaTec.Model;
using DralaTec.Model.Statistics;

namespace ModulSolution.View.Charts
{
    /// <summary>
    /// Логика взаимодействия для UcChartEuqity.xaml
    /// </summary>
    public partial class UcChartEuqity : UserControl
    {
        private ChartControl chart;

        # region [.04 Конструктор]

        public UcChartEuqity()
        {
            InitializeComponent();

            // FormsHost takes the chart as its child, and DockStyle.Fill stretches the chart over
            // the host's whole area.
            chart = new ChartControl();
            chart.Dock = System.Windows.Forms.DockStyle.Fill;
            FormsHost.Child = chart;
        }

        #endregion

        /// <summary>
        /// Needs brm.Statistic to be set, since its EquityPoint collection becomes the data source
        /// before any styling is applied.
        /// </summary>
        public void LoadParam(BaseRobotModel brm)
        {
            // Задаем источник данных для графика
            chart.DataSource = brm.Statistic.EquityPoint;

            #region Настройки внешнего вида диаграммы

            // Задаем общий стиль для всей диаграммы
            ((XYDiagram)chart.Diagram).DefaultPane.BackColor = Color.White;

            ((XYDiagram)chart.Diagram).AxisX.Label.Visible = true;
            ((XYDiagram)chart.Diagram).AxisX.Label.Staggered = false;

            ((XYDiagram)chart.Diagram).AxisY.Label.Staggered = false;

            ((XYDiagram)chart.Diagram).AxisX.Label.Angle = -90;

            ((XYDiagram)chart.Diagram).AxisX.Label.BackColor = Color.White;

            ((XYDiagram)chart.Diagram).AxisX.Label.TextPattern = "{A : dd MMM}";

            ((XYDiagram)chart.Diagram).AxisX.GridLines.Visible = true;
            ((XYDiagram)chart.Diagram).AxisY.GridLines.Visible = true;

            // Настройки осей X и Y
            ((XYDiagram)chart.Diagram).AxisY.Alignment = AxisAlignment.Near;
            ((XYDiagram)chart.Diagram).AxisY.MinorCount = 3;
            ((XYDiagram)chart.Diagram).AxisY.Title.Visible = true;
            ((XYDiagram)chart.Diagram).AxisY.Title.Text = "Прибыль";
            ((XYDiagram)chart.Diagram).AxisY.Title.Font = new System.Drawing.Font("Calibri", 11, System.Drawing.FontStyle.Regular);

            ((XYDiagram)chart.Diagram).AxisX.Title.Visible = true;
            ((XYDiagram)chart.Diagram).AxisX.Title.Text = "Дата";
            ((XYDiagram)chart.Diagram).AxisX.Title.Font = new System.Drawing.Font("Calibri", 11, System.Drawing.FontStyle.Regular);


            #region Настройка внешнего вида легенды

            // Отображение внешнего вида легенды
            chart.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Right;
            chart.Legend.Visible = true;
            chart.Legend.Direction = LegendDirection.BottomToTop;
            chart.Legend.BackColor = Color.LightBlue;
            // Checkboxes let the user hide or show each series from the legend, and each toggle
            // raises LegendItemChecked.
            chart.Legend.UseCheckBoxes = true;

            #endregion

            // Включаем прокрутку и масштабирование
            ((XYDiagram)chart.Diagram).EnableAxisXScrolling = true;
            ((XYDiagram)chart.Diagram).EnableAxisYScrolling = true;
            ((XYDiagram)chart.Diagram).EnableAxisXZooming = true;
            ((XYDiagram)chart.Diagram).EnableAxisYZooming = true;

            // Включаем показ кросхейр-курсора (вспомогательные линии)
            chart.CrosshairOptions.ShowCrosshairLabels = true;

            // Handlers are attached on every call, so calling LoadParam twice makes each event run
            // its handler twice.
            chart.LegendItemChecked += chart_LegendItemChecked;
            chart.CustomDrawCrosshair += chart_CustomDrawCrosshair;

            #endregion
        }

        /// <summary>
        /// With an empty body, a legend toggle does nothing beyond the chart's own handling.
        /// </summary>
        private void chart_LegendItemChecked(object sender, LegendItemCheckedEventArgs e)
        {
        }

        public void Close()
        {
        }

        public void SaveParam()
        {

        }

        /// <summary>
        /// With an empty body, crosshair labels keep their default look.
        /// </summary>
        private void chart_CustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
        }

        /// <summary>
        /// Загрузка значений статистики
        /// </summary>
        public void LoadParam(BaseRobotModel brm, Statistic stat)
        {
            // Only the data source changes, and brm is not read, so the styling and handlers stay
            // as the one-argument overload left them.
            chart.DataSource = stat.EquityPoint;
        }
    }
}
