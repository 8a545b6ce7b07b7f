// Точки, которые представления ставят на график (сделки): точка графика с подсказкой, направлением и временем.
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Charts;

namespace StyleAndControls.Style.UserControls
{
    public class ChartPoint
    {
        public ChartPoint(SeriesPoint point, string toolTip)
        {
            Point = point;
            ToolTip = toolTip;
        }

        public SeriesPoint Point { get; }
        public string ToolTip { get; }
        public string Direction { get; internal set; }
        public DateTime Time { get; internal set; }
    }

    public class ChartPointCollection : List<ChartPoint>
    {
        public void Add(ChartPoint point, string direction, DateTime time)
        {
            point.Direction = direction;
            point.Time = time;
            Add(point);
        }
    }

    public static class ChartSource
    {
        /// <summary>
        /// Точки сделок для графика.
        /// </summary>
        public static ChartPointCollection DataPointStatic { get; } = new ChartPointCollection();
    }
}
