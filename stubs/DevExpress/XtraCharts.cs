// Stand-in for DevExpress.XtraCharts: a WinForms chart (hosted in WPF through WindowsFormsHost) that holds
// its diagram, panes, axes, legend and titles as the program sets them, and paints its visible titles and panes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.XtraCharts
{
    public enum ViewType { Line, Bar, CandleStick }
    public enum LegendAlignmentHorizontal { Left, Center, Right }
    public enum LegendDirection { TopToBottom, BottomToTop }
    public enum AxisAlignment { Near, Far }
    public enum ScaleMode { Automatic, Manual }
    public enum ChartTitleDockStyle { Top, Bottom }
    public enum PaneLayoutDirection { Vertical, Horizontal }

    public class Series
    {
    }

    public interface INumericMeasureUnitsCalculator
    {
        double CalculateMeasureUnit(IEnumerable<Series> series, double axisLength, int pixelsPerUnit, double visualMin, double visualMax, double wholeMin, double wholeMax);
    }

    public class ChartTitle
    {
        public string Text { get; set; }
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
    }

    public class PaneTitle : ChartTitle
    {
        public StringAlignment Alignment { get; set; }
        public ChartTitleDockStyle Dock { get; set; }
        public Color TextColor { get; set; } = Color.Black;
        public Font Font { get; set; }
    }

    public class XYDiagramPane
    {
        internal List<XYDiagramPane> Owner;

        public Color BackColor { get; set; } = Color.Empty;
        public string ToolTipTitle { get; set; }
        public PaneTitle Title { get; } = new PaneTitle { Text = "" };

        /// <summary>Position of the pane in its diagram.</summary>
        public int Index => Owner?.IndexOf(this) ?? -1;
    }

    public class XYDiagramPaneCollection : List<XYDiagramPane>
    {
        public new void Add(XYDiagramPane pane)
        {
            pane.Owner = this;
            base.Add(pane);
        }
    }

    public class ResolveOverlappingOptions
    {
        public bool AllowStagger { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowRotate { get; set; } = true;
    }

    public class AxisLabel
    {
        public bool Visible { get; set; } = true;
        public bool Staggered { get; set; }
        public int Angle { get; set; }
        public Color BackColor { get; set; }
        public string TextPattern { get; set; }
        public ResolveOverlappingOptions ResolveOverlappingOptions { get; } = new ResolveOverlappingOptions();
    }

    public class AxisTitle
    {
        public bool Visible { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
    }

    public class GridLines
    {
        public bool Visible { get; set; }
    }

    public class WholeAxisRange
    {
        public double SideMarginsValue { get; set; }
        public bool AutoSideMargins { get; set; } = true;
    }

    public class Tickmarks
    {
        public bool Visible { get; set; } = true;
        public bool MinorVisible { get; set; } = true;
        public int Length { get; set; }
        public int MinorLength { get; set; }
    }

    public class DateTimeScaleOptions
    {
        public ScaleMode ScaleMode { get; set; }
    }

    public abstract class AxisBase
    {
        public AxisLabel Label { get; } = new AxisLabel();
        public AxisTitle Title { get; } = new AxisTitle();
        public GridLines GridLines { get; } = new GridLines();
        public WholeAxisRange WholeRange { get; } = new WholeAxisRange();
        public Tickmarks Tickmarks { get; } = new Tickmarks();
        public DateTimeScaleOptions DateTimeScaleOptions { get; } = new DateTimeScaleOptions();
        public AxisAlignment Alignment { get; set; }
        public int MinorCount { get; set; }
        public double GridSpacing { get; set; } = 1;
        public bool Logarithmic { get; set; }
    }

    public class AxisX : AxisBase
    {
    }

    public class AxisY : AxisBase
    {
    }

    public class SecondaryAxisY : AxisY
    {
    }

    public abstract class Diagram
    {
    }

    public class XYDiagram : Diagram
    {
        public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();
        public XYDiagramPaneCollection Panes { get; } = new XYDiagramPaneCollection();
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();
        public PaneLayoutDirection PaneLayoutDirection { get; set; }
        public bool EnableAxisXScrolling { get; set; }
        public bool EnableAxisYScrolling { get; set; }
        public bool EnableAxisXZooming { get; set; }
        public bool EnableAxisYZooming { get; set; }
    }

    public class Legend
    {
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
        public bool Visible { get; set; } = true;
        public LegendDirection Direction { get; set; }
        public Color BackColor { get; set; }
        public bool UseCheckBoxes { get; set; }
    }

    public class CrosshairOptions
    {
        public bool ShowCrosshairLabels { get; set; } = true;
    }

    public class CrosshairLabelElement
    {
        public string Text { get; set; }
    }

    public class CrosshairElement
    {
        public CrosshairLabelElement LabelElement { get; set; }
    }

    public class CrosshairElementGroup
    {
        public List<CrosshairElement> CrosshairElements { get; } = new List<CrosshairElement>();
    }

    public class CustomDrawCrosshairEventArgs : EventArgs
    {
        public List<CrosshairElementGroup> CrosshairElementGroups { get; } = new List<CrosshairElementGroup>();
    }

    public class ChartZoomEventArgs : EventArgs
    {
    }

    public class ChartScrollEventArgs : EventArgs
    {
    }

    public class LegendItemCheckedEventArgs : EventArgs
    {
    }

    public delegate void CustomDrawCrosshairEventHandler(object sender, CustomDrawCrosshairEventArgs e);
    public delegate void LegendItemCheckedEventHandler(object sender, LegendItemCheckedEventArgs e);
    public delegate void ChartZoomEventHandler(object sender, ChartZoomEventArgs e);
    public delegate void ChartScrollEventHandler(object sender, ChartScrollEventArgs e);

    public class ChartControl : Control
    {
        public ChartControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Diagram Diagram { get; } = new XYDiagram();
        public object DataSource { get; set; }
        public List<ChartTitle> Titles { get; } = new List<ChartTitle>();
        public Legend Legend { get; } = new Legend();
        public CrosshairOptions CrosshairOptions { get; } = new CrosshairOptions();

        public event CustomDrawCrosshairEventHandler CustomDrawCrosshair;
        public event LegendItemCheckedEventHandler LegendItemChecked;
        public event ChartZoomEventHandler Zoom;
        public event ChartScrollEventHandler Scroll;

        /// <summary>Visible titles at the top, then the panes side by side or one under another.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var area = ClientRectangle;
            foreach (var title in Titles)
            {
                if (title.Visibility == DefaultBoolean.False || string.IsNullOrEmpty(title.Text)) continue;
                var size = e.Graphics.MeasureString(title.Text, Font);
                e.Graphics.DrawString(title.Text, Font, Brushes.Black, area.Left + (area.Width - size.Width) / 2, area.Top);
                area = new Rectangle(area.Left, area.Top + (int)size.Height, area.Width, Math.Max(0, area.Height - (int)size.Height));
            }
            var diagram = (XYDiagram)Diagram;
            var panes = new List<XYDiagramPane> { diagram.DefaultPane };
            panes.AddRange(diagram.Panes);
            bool horizontal = diagram.PaneLayoutDirection == PaneLayoutDirection.Horizontal;
            for (int i = 0; i < panes.Count; i++)
            {
                var rect = horizontal
                    ? new Rectangle(area.Left + area.Width * i / panes.Count, area.Top, area.Width / panes.Count, area.Height)
                    : new Rectangle(area.Left, area.Top + area.Height * i / panes.Count, area.Width, area.Height / panes.Count);
                if (panes[i].BackColor != Color.Empty)
                    using (var brush = new SolidBrush(panes[i].BackColor)) e.Graphics.FillRectangle(brush, rect);
                e.Graphics.DrawRectangle(Pens.Gray, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                var title = panes[i].Title;
                if (title.Visibility == DefaultBoolean.True && !string.IsNullOrEmpty(title.Text))
                    using (var brush = new SolidBrush(title.TextColor))
                        e.Graphics.DrawString(title.Text, title.Font ?? Font, brush, rect, new StringFormat { Alignment = title.Alignment });
            }
        }
    }
}
