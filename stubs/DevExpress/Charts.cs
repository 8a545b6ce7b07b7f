// Stand-in for DevExpress.Xpf.Charts: a WPF chart that holds a 2D diagram with its series and axes
// and draws the series from their points or data source (bars, candles, otherwise lines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    public enum ScaleType
    {
        Auto,
        Numerical,
        Qualitative
    }

    public enum RangeSide
    {
        Left,
        Right
    }

    public enum AxisAlignment
    {
        Near,
        Far
    }

    /// <summary>A point of a series: argument and value.</summary>
    public class SeriesPoint
    {
        public SeriesPoint(object argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public object Argument { get; }
        public double Value { get; }
    }

    /// <summary>Bounds of an axis; unset bounds follow the data.</summary>
    public class Range
    {
        internal Action Changed;
        private object _minValue;
        private object _maxValue;
        private RangeSide _side;

        public object MinValue { get => _minValue; set { _minValue = value; Changed?.Invoke(); } }
        public object MaxValue { get => _maxValue; set { _maxValue = value; Changed?.Invoke(); } }

        /// <summary>Which end of the data the visible range keeps to.</summary>
        public RangeSide Side { get => _side; set { _side = value; Changed?.Invoke(); } }

        /// <summary>How far the visible range may be scrolled.</summary>
        public Range ScrollingRange => _scrollingRange ?? (_scrollingRange = new Range());
        private Range _scrollingRange;

        public void SetMaxValue(object value) => MaxValue = value;

        internal double? Min => ToDouble(MinValue);
        internal double? Max => ToDouble(MaxValue);

        private static double? ToDouble(object value) => value == null ? (double?)null : Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    public abstract class Axis2D : DependencyObject
    {
        internal Action Changed;
        private Range _range;
        private Range _wholeRange;

        /// <summary>The visible range.</summary>
        public Range Range { get => _range ?? (Range = new Range()); set { _range = value; _range.Changed = () => Changed?.Invoke(); Changed?.Invoke(); } }

        /// <summary>The whole range of the axis.</summary>
        public Range WholeRange { get => _wholeRange ?? (WholeRange = new Range()); set { _wholeRange = value; _wholeRange.Changed = () => Changed?.Invoke(); Changed?.Invoke(); } }

        /// <summary>
        /// In this stub Alignment is stored but never used in drawing, so every axis is drawn on
        /// its near side. DevExpress moves an axis with Far alignment to the opposite side.
        /// </summary>
        public AxisAlignment Alignment { get; set; }

        internal double? Min => _range?.Min ?? _wholeRange?.Min;
        internal double? Max => _range?.Max ?? _wholeRange?.Max;
    }

    public class AxisX2D : Axis2D
    {
    }

    public class AxisY2D : Axis2D
    {
    }

    public abstract class Series : DependencyObject
    {
        internal Action Changed;
        private object _dataSource;

        public string DisplayName { get; set; }

        /// <summary>The items the points are read from (by the data members); null takes the chart's DataSource.</summary>
        public object DataSource { get => _dataSource; set { _dataSource = value; Changed?.Invoke(); } }

        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }
        public ScaleType ArgumentScaleType { get; set; }

        /// <summary>Tool tip text of a point: {A} argument, {V} value.</summary>
        public string ToolTipPointPattern { get; set; }

        /// <summary>Points set directly, used when there is no data source.</summary>
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();

        internal static object Read(object item, string member)
        {
            if (string.IsNullOrEmpty(member)) return null;
            return item.GetType().GetProperty(member)?.GetValue(item) ?? item.GetType().GetField(member)?.GetValue(item);
        }

        internal static double ToDouble(object value)
        {
            try { return value == null ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is InvalidCastException || e is FormatException) { return double.NaN; }
        }
    }

    public class BarSideBySideSeries2D : Series
    {
    }

    public class LineSeries2D : Series
    {
    }

    public class CandleStickSeries2D : Series
    {
        public string OpenValueDataMember { get; set; }
        public string HighValueDataMember { get; set; }
        public string LowValueDataMember { get; set; }
        public string CloseValueDataMember { get; set; }
    }

    public class XYDiagram2DScrollEventArgs : EventArgs
    {
    }

    public class XYDiagram2DZoomEventArgs : EventArgs
    {
    }

    public abstract class Diagram : DependencyObject, ISupportInitialize
    {
        internal ChartControl Chart { get; set; }

        /// <summary>
        /// In this stub BeginInit does nothing and EndInit only redraws. Redraws triggered by
        /// property changes during initialization still happen.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit() => Chart?.InvalidateVisual();
    }

    /// <summary>The plot area with an X and a Y axis and the series drawn on them.</summary>
    [ContentProperty(nameof(Series))]
    public class XYDiagram2D : Diagram
    {
        private AxisX2D _axisX;
        private AxisY2D _axisY;

        public XYDiagram2D()
        {
            Series = new ObservableCollection<Series>();
            Series.CollectionChanged += (s, e) =>
            {
                foreach (var series in Series) series.Changed = Redraw;
                Redraw();
            };
            AxisX = new AxisX2D();
            AxisY = new AxisY2D();
        }

        public ObservableCollection<Series> Series { get; }

        public AxisX2D AxisX { get => _axisX; set { _axisX = value; value.Changed = Redraw; Redraw(); } }
        public AxisY2D AxisY { get => _axisY; set { _axisY = value; value.Changed = Redraw; Redraw(); } }

        /// <summary>The visible X range may be moved with the mouse wheel.</summary>
        public bool EnableAxisXNavigation { get; set; }

        public event EventHandler<XYDiagram2DScrollEventArgs> Scroll;
        /// <summary>
        /// This stub never raises Zoom, while DevExpress raises it whenever the diagram is zoomed.
        /// </summary>
        public event EventHandler<XYDiagram2DZoomEventArgs> Zoom;

        /// <summary>Width of the plot area.</summary>
        public double Width => Chart == null ? 0 : Math.Max(0, Chart.ActualWidth - ChartControl.PlotMargin.Left - ChartControl.PlotMargin.Right);

        /// <summary>A point of the chart control in plot area coordinates.</summary>
        public Point PointToDiagram(Point point) => new Point(point.X - ChartControl.PlotMargin.Left, point.Y - ChartControl.PlotMargin.Top);

        private void Redraw() => Chart?.InvalidateVisual();

        /// <summary>Moves the visible X range by a number of arguments.</summary>
        internal void ScrollX(double delta)
        {
            if (!EnableAxisXNavigation || AxisX.Range.Min == null && AxisX.Range.Max == null) return;
            double min = AxisX.Range.Min ?? 0, max = AxisX.Range.Max ?? min;
            double limit = AxisX.Range.ScrollingRange.Max ?? double.MaxValue;
            if (max + delta > limit) delta = limit - max;
            if (min + delta < 0) delta = -min;
            AxisX.Range.MinValue = min + delta;
            AxisX.Range.MaxValue = max + delta;
            Scroll?.Invoke(this, new XYDiagram2DScrollEventArgs());
        }
    }

    /// <summary>Draws its diagram's series.</summary>
    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        internal static readonly Thickness PlotMargin = new Thickness(50, 10, 10, 20);

        public static readonly DependencyProperty DiagramProperty =
            DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, (d, e) =>
            {
                if (e.OldValue is Diagram old) old.Chart = null;
                if (e.NewValue is Diagram diagram) diagram.Chart = (ChartControl)d;
            }));
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(nameof(DataSource), typeof(object), typeof(ChartControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public ChartControl()
        {
            Background = Brushes.White;
            ClipToBounds = true;
        }

        public Diagram Diagram { get => (Diagram)GetValue(DiagramProperty); set => SetValue(DiagramProperty, value); }

        /// <summary>The items read by series that have no data source of their own.</summary>
        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }

        /// <summary>
        /// In this stub ToolTipEnabled is stored but no tool tips are shown, and
        /// ToolTipPointPattern is ignored. DevExpress shows point tool tips when this is set.
        /// </summary>
        public bool ToolTipEnabled { get; set; }

        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            (Diagram as XYDiagram2D)?.ScrollX(e.Delta > 0 ? -10 : 10);
            base.OnMouseWheel(e);
        }

        private class Bar
        {
            public double X, Open, High, Low, Close;
            public object Argument;
        }

        private List<Bar> Read(Series series)
        {
            var bars = new List<Bar>();
            var candle = series as CandleStickSeries2D;
            if ((series.DataSource ?? DataSource) is IEnumerable items && !(items is string))
            {
                int index = 0;
                foreach (var item in items)
                {
                    var argument = Series.Read(item, series.ArgumentDataMember);
                    var bar = new Bar { Argument = argument, X = series.ArgumentScaleType == ScaleType.Numerical || argument is double || argument is int ? Series.ToDouble(argument) : index };
                    if (double.IsNaN(bar.X)) bar.X = index;
                    if (candle != null)
                    {
                        bar.Open = Series.ToDouble(Series.Read(item, candle.OpenValueDataMember));
                        bar.High = Series.ToDouble(Series.Read(item, candle.HighValueDataMember));
                        bar.Low = Series.ToDouble(Series.Read(item, candle.LowValueDataMember));
                        bar.Close = Series.ToDouble(Series.Read(item, candle.CloseValueDataMember));
                    }
                    else
                        bar.Open = bar.High = bar.Low = bar.Close = Series.ToDouble(Series.Read(item, series.ValueDataMember));
                    bars.Add(bar);
                    index++;
                }
            }
            else
            {
                int index = 0;
                foreach (var point in series.Points)
                {
                    double x = Series.ToDouble(point.Argument);
                    bars.Add(new Bar { Argument = point.Argument, X = double.IsNaN(x) ? index : x, Open = point.Value, High = point.Value, Low = point.Value, Close = point.Value });
                    index++;
                }
            }
            bars.RemoveAll(b => double.IsNaN(b.Close) || double.IsNaN(b.High) || double.IsNaN(b.Low));
            return bars;
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background, null, new Rect(RenderSize));
            var diagram = Diagram as XYDiagram2D;
            var plot = new Rect(PlotMargin.Left, PlotMargin.Top,
                Math.Max(0, ActualWidth - PlotMargin.Left - PlotMargin.Right), Math.Max(0, ActualHeight - PlotMargin.Top - PlotMargin.Bottom));
            var axisPen = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            if (diagram == null || plot.Width <= 0 || plot.Height <= 0) return;

            var data = diagram.Series.Select(s => (Series: s, Bars: Read(s))).Where(d => d.Bars.Count > 0).ToList();
            if (data.Count == 0) return;
            var all = data.SelectMany(d => d.Bars).ToList();
            bool bars = data.Any(d => d.Series is BarSideBySideSeries2D);
            double xMin = diagram.AxisX.Min ?? all.Min(b => b.X) - (bars ? 0.5 : 0);
            double xMax = diagram.AxisX.Max ?? all.Max(b => b.X) + (bars ? 0.5 : 0);
            if (diagram.AxisX.Min == null && diagram.AxisX.Max != null && diagram.AxisX.Range.Side == RangeSide.Right)
                xMin = Math.Max(all.Min(b => b.X), all.Max(b => b.X) - (xMax - all.Min(b => b.X)));
            double yMin = diagram.AxisY.Min ?? Math.Min(bars ? 0 : double.MaxValue, all.Min(b => b.Low));
            double yMax = diagram.AxisY.Max ?? all.Max(b => b.High);
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) yMax = yMin + 1;

            double X(double x) => plot.Left + (x - xMin) / (xMax - xMin) * plot.Width;
            double Y(double y) => plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height;

            var culture = CultureInfo.CurrentCulture;
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            foreach (var y in new[] { yMin, (yMin + yMax) / 2, yMax })
                dc.DrawText(new FormattedText(y.ToString("0.##", culture), culture, FlowDirection.LeftToRight, typeface, 10, Brushes.Gray, 1.0), new Point(2, Y(y) - 6));

            dc.PushClip(new RectangleGeometry(plot));
            var colors = new[] { Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.DarkOrange };
            int barSeries = data.Count(d => d.Series is BarSideBySideSeries2D), barIndex = 0;
            for (int i = 0; i < data.Count; i++)
            {
                var (series, points) = data[i];
                var brush = colors[i % colors.Length];
                double step = plot.Width / Math.Max(1, xMax - xMin);
                if (series is CandleStickSeries2D)
                {
                    foreach (var b in points)
                    {
                        var candleBrush = b.Close >= b.Open ? Brushes.SeaGreen : Brushes.IndianRed;
                        dc.DrawLine(new Pen(candleBrush, 1), new Point(X(b.X), Y(b.High)), new Point(X(b.X), Y(b.Low)));
                        double top = Y(Math.Max(b.Open, b.Close)), bottom = Y(Math.Min(b.Open, b.Close));
                        dc.DrawRectangle(candleBrush, null, new Rect(X(b.X) - step * 0.35, top, step * 0.7, Math.Max(1, bottom - top)));
                    }
                }
                else if (series is BarSideBySideSeries2D)
                {
                    double width = step * 0.8 / barSeries;
                    foreach (var b in points)
                    {
                        double left = X(b.X) - step * 0.4 + barIndex * width;
                        double top = Y(Math.Max(0, b.Close)), bottom = Y(Math.Min(0, b.Close));
                        dc.DrawRectangle(brush, null, new Rect(left, top, Math.Max(1, width), Math.Max(1, bottom - top)));
                    }
                    barIndex++;
                }
                else
                {
                    var pen = new Pen(brush, 1.5);
                    for (int p = 1; p < points.Count; p++)
                        dc.DrawLine(pen, new Point(X(points[p - 1].X), Y(points[p - 1].Close)), new Point(X(points[p].X), Y(points[p].Close)));
                }
            }
            dc.Pop();
        }
    }
}
