/*
 * Shows up to four chart descriptions in fixed dock panels by hosting a WinForms chart control in
 * each panel's WindowsFormsHost. Load walks the list in order. For each model it makes the panel
 * visible, styles the legend, matches the diagram panes to the model, applies titles, colours and
 * axis settings, and attaches the chart to its host. The four chart controls live as long as this
 * control and are reused by every Load, so CleaerData resets their background, titles and pane
 * layout and hides them between loads.
 */
namespace ModulSolution.View.UC
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using DevExpress.Xpf.Docking;
    using DevExpress.XtraCharts;
    using System.Windows.Forms.Integration;
    using DralaTec.ScanerModel;
    using scaner = DralaTec.ScanerModel;
    using DevExpress.Utils;
    using DralaTec;
    using Color = System.Drawing.Color;
    

    /// <summary>
    /// UcTables.xaml
    /// </summary>
    public partial class UcTables : UserControl
    {
        /// <summary>
        /// Created once and reused by every Load; chart1 to chart4 pair with LtplPanel1 to
        /// LtplPanel4 and FormsHost to FormsHost4 in that order.
        /// </summary>
        private ChartControl chart1 = new DevExpress.XtraCharts.ChartControl();
        private ChartControl chart2 = new DevExpress.XtraCharts.ChartControl();
        private ChartControl chart3 = new DevExpress.XtraCharts.ChartControl();
        private ChartControl chart4 = new DevExpress.XtraCharts.ChartControl();

        public UcTables()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// создаёт панели, если их нет
        /// наполняет панели данными
        /// отображает изменения
        /// </summary>
        public void Load(List<ScanerColChartModel> chatrs)
        {
            // Binds by position: model 0 goes to panel 1, model 1 to panel 2, and so on. A list of
            // 6 fills all four panels and ignores the last two. An empty list only hides TbgPanes.
            // Panels past the end of the list are not hidden here.
            var chatrsCount = chatrs.Count;

            TbgPanes.Hide();

            if (chatrsCount > 0)
            {
                BindingAndCreateInterface(chatrs[0], LtplPanel1, FormsHost, chart1);
                if (chatrsCount > 1)
                {
                    BindingAndCreateInterface(chatrs[1], LtplPanel2, FormsHost2, chart2);

                    if (chatrsCount > 2)
                    {
                        BindingAndCreateInterface(chatrs[2], LtplPanel3, FormsHost3, chart3);

                        if (chatrsCount > 3)
                        {
                            BindingAndCreateInterface(chatrs[3], LtplPanel4, FormsHost4, chart4);
                        }
                    }
                }
            }
        }

        public void CleaerData()
        {
            // Resets what a load sets: background, titles and pane layout. Panes, series and panel
            // visibility are left as they are.
            chart1.BackColor = Color.Transparent;
            chart2.BackColor = Color.Transparent;
            chart3.BackColor = Color.Transparent;
            chart4.BackColor = Color.Transparent;

            chart1.Titles.Clear();
            chart2.Titles.Clear();
            chart3.Titles.Clear();
            chart4.Titles.Clear();

            // The null check skips charts without a diagram, so the XYDiagram cast runs only when
            // a diagram exists.
            if (chart1.Diagram != null)
                ((XYDiagram)chart1.Diagram).PaneLayoutDirection = PaneLayoutDirection.Horizontal;
            if (chart2.Diagram != null)
                ((XYDiagram)chart2.Diagram).PaneLayoutDirection = PaneLayoutDirection.Horizontal;
            if (chart3.Diagram != null)
                ((XYDiagram)chart3.Diagram).PaneLayoutDirection = PaneLayoutDirection.Horizontal;
            if (chart4.Diagram != null)
                ((XYDiagram)chart4.Diagram).PaneLayoutDirection = PaneLayoutDirection.Horizontal;

            // Hides only the WinForms charts; the dock panels keep their visibility until the next
            // Load.
            chart1.Hide();
            chart2.Hide();
            chart3.Hide();
            chart4.Hide();
        }

        /// <summary>
        /// заполняет графики данными
        /// связывает формы и панели
        /// показывает формы и панели
        /// </summary>
        private void BindingAndCreateInterface(ScanerColChartModel chart, LayoutPanel panel, WindowsFormsHost formhost, ChartControl chartControl)
        {
            panel.Visibility = Visibility.Visible;
            chartControl.Show();
            chartControl.Tag = -1;

            switch (chart.LegendAlignment)
            {
                case LegendAlignment.Left:
                    chartControl.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Left;
                    break;
                case LegendAlignment.Right:
                    chartControl.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Right;
                    break;
                // Any other alignment centres the legend and hides it. The Left and Right branches
                // set only the alignment, not the visibility.
                default:
                    chartControl.Legend.AlignmentHorizontal = LegendAlignmentHorizontal.Center;
                    chartControl.Legend.Visibility = DefaultBoolean.False;
                    break;
            }

            ((XYDiagram)chartControl.Diagram).Panes.Clear(); // чтобы панели корректно добавлялись надо их полностью очистить

            // Every series in the model gets the same grey balloon colour (128, 128, 128) before
            // drawing.
            foreach (var serie in chart.ListScanerChart)
            {
                serie.BalloonColor = Color.FromArgb(128, 128, 128);
            }

            // UpdateChart runs here and again inside InitChart, so titles and pane settings are
            // written twice per load.
            UpdateChart(chartControl, chart);
            InitChart(chartControl, chart, formhost);
        }

        private void InitChart(ChartControl chart, ScanerColChartModel col, WindowsFormsHost host)
        {
            AddPanes(chart, col);
            UpdateChart(chart, col);
            // Hooks the handler that blanks crosshair label text on this chart.
            chart.CustomDrawCrosshair += chart_CustomDrawCrosshair;

            // A non-transparent model colour is copied by its A, R, G and B parts. Transparent
            // keeps the chart see-through over the WPF panel.
            if (col.ColorFon != Color.Transparent)
                chart.BackColor = Color.FromArgb(col.ColorFon.A, col.ColorFon.R, col.ColorFon.G, col.ColorFon.B);
            else
                chart.BackColor = Color.Transparent;

            // The chart is put into the WindowsFormsHost last, after its panes and styling are
            // set.
            host.Child = chart;
        }

        /// <summary>
        /// обновляет график
        /// удаляет пропавшие или добавляет новые панели из связанного с графиком объекта с описанием графика
        /// подставляет новые настройки
        /// </summary>
        private void UpdateChart(ChartControl chart, ScanerColChartModel colChartModel)
        {
            // Cleared first so repeated calls leave exactly one title. The loop runs once and adds
            // the chart name as a hidden title.
            chart.Titles.Clear();

            for (int i = 0; i < 1; i++)
            {
                chart.Titles.Add(new ChartTitle { Text = colChartModel.СhartName, Visibility = DefaultBoolean.False });
            }

            // Matching the pane count first keeps index p valid for GetPane and Panes[...] below.
            // For example, a model with 3 panes on a diagram with 1 pane gets 2 panes added.
            AddPanes(chart, colChartModel);

            for (int p = 0; p < colChartModel.Panes.Count; p++)
            {
                var pane = GetPane(chart, colChartModel, p);
                ((XYDiagram)chart.Diagram).Panes[pane].ToolTipTitle = colChartModel.Panes[p].ToolTip;

                ((XYDiagram)chart.Diagram).Panes[pane].Title.Text = Syntax.RestoreSourceString(
                   ((XYDiagram)chart.Diagram).Panes[pane].Title.Text.Replace("⏎⏎", "⏎"));

                // A non-empty TextTitle replaces the restored text and shows the title; an empty
                // one hides whatever text is already there.
                if (colChartModel.Panes[p].TextTitle != "")
                {
                    ((XYDiagram)chart.Diagram).Panes[pane].Title.Visibility = DefaultBoolean.True;
                    ((XYDiagram)chart.Diagram).Panes[pane].Title.Text = colChartModel.Panes[p].TextTitle;
                }
                else
                {
                    ((XYDiagram)chart.Diagram).Panes[pane].Title.Visibility = DefaultBoolean.False;
                }

                ((XYDiagram)chart.Diagram).Panes[pane].Title.Alignment = StringAlignment.Center;
                ((XYDiagram)chart.Diagram).Panes[pane].Title.Dock = ChartTitleDockStyle.Top;
                ((XYDiagram)chart.Diagram).Panes[pane].Title.TextColor = Color.White;
                ((XYDiagram)chart.Diagram).Panes[pane].Title.Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Bold);
                ((XYDiagram)chart.Diagram).Panes[pane].BackColor = Color.FromArgb
                    (
                        colChartModel.Panes[p].ColorFon.A,
                        colChartModel.Panes[p].ColorFon.R,
                        colChartModel.Panes[p].ColorFon.G,
                        colChartModel.Panes[p].ColorFon.B
                    );

                // Axis settings belong to the whole diagram, so the same values are written on
                // every pane iteration. A model with no panes gets no axis settings at all.
                var xAxis = ((XYDiagram) chart.Diagram).AxisX;
                xAxis.WholeRange.SideMarginsValue = 0;
                xAxis.Alignment = AxisAlignment.Near; //!!! - см описание к colChartModel.Axis.AxisXposition
                xAxis.Tickmarks.MinorVisible = colChartModel.Axis.NetLinesXmajor;
                xAxis.Tickmarks.Visible = colChartModel.Axis.NetLinesXminor;
                xAxis.GridSpacing = colChartModel.Axis.SpacingX;
                xAxis.Tickmarks.Length = colChartModel.Axis.ValueMarkersXmajor;
                xAxis.Tickmarks.MinorLength = colChartModel.Axis.ValueMarkersXminor;
                // SideMarginsValue was set to 0 above. Auto margins are then switched off and the
                // model's SideMarginsX is written, and that is the value that stays.
                xAxis.WholeRange.AutoSideMargins = false;
                xAxis.WholeRange.SideMarginsValue = colChartModel.Axis.SideMarginsX;

                // With EnabledScaleX, major tickmarks are hidden whatever NetLinesXminor says, and
                // labels are never staggered, hidden or rotated to resolve overlap.
                if (colChartModel.Axis.EnabledScaleX)
                {
                    xAxis.Tickmarks.Visible = false;
                    xAxis.Label.ResolveOverlappingOptions.AllowStagger = false;
                    xAxis.Label.ResolveOverlappingOptions.AllowHide = false;
                    xAxis.Label.ResolveOverlappingOptions.AllowRotate = false;
                }

                // For Y, only the log scale, alignment and tickmark visibility come from the
                // model; spacing and margins are not set.
                var yAxis = ((XYDiagram) chart.Diagram).AxisY;
                yAxis.Logarithmic = colChartModel.Axis.LogScaleY;
                yAxis.DateTimeScaleOptions.ScaleMode = ScaleMode.Automatic;
                yAxis.Alignment = AxisAlignment.Near; //!!! - см описание к colChartModel.Axis.AxisYposition
                yAxis.Tickmarks.MinorVisible = colChartModel.Axis.NetLinesYmajor;
                yAxis.Tickmarks.Visible = colChartModel.Axis.NetLinesYminor;
            }
        }

        /// <summary>
        /// Empties the text of each crosshair label but leaves the crosshair itself; elements with
        /// no label element are skipped.
        /// </summary>
        private void chart_CustomDrawCrosshair(object sender, CustomDrawCrosshairEventArgs e)
        {
            // это черта при наведении мыши на ось
            foreach (var group in e.CrosshairElementGroups)
            {
                foreach (var element in group.CrosshairElements)
                {
                    if (element.LabelElement == null) continue;
                    element.LabelElement.Text = "";
                }
            }
        }

        /// <summary>
        /// добавляет или удаляет панели, чтобы их число совпадало с описанием графика
        /// </summary>
        private void AddPanes(ChartControl chart, ScanerColChartModel colChartModel)
        {
            // Appends new empty panes at the end until the counts match, so existing panes keep
            // their positions and settings.
            while (((XYDiagram)chart.Diagram).Panes.Count < colChartModel.Panes.Count)
            {
                ((XYDiagram)chart.Diagram).Panes.Add(new XYDiagramPane());
            }
            // Removes from the end, so the first panes survive. Exceptions from Remove are caught
            // and ignored.
            while (((XYDiagram)chart.Diagram).Panes.Count > colChartModel.Panes.Count)
            {
                try
                {
                    ((XYDiagram)chart.Diagram).Panes.Remove(((XYDiagram)chart.Diagram).Panes[((XYDiagram)chart.Diagram).Panes.Count - 1]);
                }
                catch (System.Exception) { }
            }
        }

        private int GetPane(ChartControl chart, ScanerColChartModel colChartModel, int numberPane)
        {
            // numberPane must be below Panes.Count; UpdateChart ensures this by calling AddPanes
            // first. The returned Index is then used by UpdateChart to address Panes again.
            return ((XYDiagram)chart.Diagram).Panes[numberPane].Index;
        }
    }
}
