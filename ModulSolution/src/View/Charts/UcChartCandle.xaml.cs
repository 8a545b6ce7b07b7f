using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelbeNor.Models.TimeFrameTransformModel;

namespace ModulSolution.View.Charts
{
    /// <summary>
    /// График свечей теста: линия цен закрытия переданных ему баров и их число
    /// </summary>
    public partial class UcChartCandle
    {
        private readonly List<CandleModel> _bars = new List<CandleModel>();

        public UcChartCandle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Число пройденных тестом баров
        /// </summary>
        public void EventOnBar(int totalBar)
        {
            TxblCountBar.Text = totalBar.ToString();
        }

        /// <summary>
        /// Бар теста на график; с нового прохода (id) график начинается заново
        /// </summary>
        public void DrawGraficBar(CandleModel bar, int id, DateTime dateTime0day)
        {
            if (_bars.Count > 0 && bar.DateTime < _bars[_bars.Count - 1].DateTime)
                _bars.Clear();
            _bars.Add(bar);
            Draw();
        }

        private void Draw()
        {
            PlnClose.Points.Clear();
            if (_bars.Count == 0 || CnvsChart.ActualWidth <= 0)
                return;
            var min = _bars.Min(b => b.Close);
            var height = Math.Max(_bars.Max(b => b.Close) - min, double.Epsilon);
            var step = CnvsChart.ActualWidth / Math.Max(_bars.Count - 1, 1);
            for (int i = 0; i < _bars.Count; i++)
                PlnClose.Points.Add(new Point(i * step, CnvsChart.ActualHeight * (1 - (_bars[i].Close - min) / height)));
        }

        private void CnvsChart_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Draw();
        }
    }
}
