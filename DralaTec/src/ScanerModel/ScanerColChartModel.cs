using System;
using System.Collections.Generic;

namespace DralaTec.ScanerModel
{
    /// <summary>
    /// описания последовательность данных на оси X
    /// </summary>
    public class ScanerColChartModel
    {
        /// <summary>
        /// The first letter of this name is a Cyrillic "С", not a Latin "C". Code searching for the
        /// name with a Latin letter will not find it.
        /// </summary>
        private string _сhartName;
        /// <summary>
        /// Selects which of the three X lists is read. Only the matching list needs to be filled,
        /// and it should have the same number of points as the Y data of each series.
        /// </summary>
        private int _typeAxisX; // 0 - int 1 - DateTime 2 - string
        private List<int> _dataAxisXint;
        private List<DateTime> _dataAxisXdateTIme;
        private List<string> _dataAxisXstring;

        /// <summary>
        /// Series drawn against this X axis.
        /// </summary>
        private List<ScanerChartModel> _listScanerChart;// описания линий рисовать

        /// <summary>
        /// Panels used for drawing. Each series' Pane value refers to one of them.
        /// </summary>
        private List<ScanerPaneModel> _panes;//количество панелей для вывода
        /// <summary>
        /// Sizes of the panels, listed in the same order as Panes.
        /// </summary>
        private List<int> _sizePanes;//размер панелей для вывода

        /// <summary>
        /// Настройки линий графика, сохраняемые пользователем, и линии самого графика
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ChartLineSettingScanerModel> ChartSettings { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ChartLineSettingScanerModel>();
        public System.Collections.ObjectModel.ObservableCollection<ChartLineSettingScanerModel> ColChartLine { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ChartLineSettingScanerModel>();

        /// <summary>
        /// Оси графика
        /// </summary>
        public ScanerAxisModel Axis { get; set; } = new ScanerAxisModel();

        /// <summary>
        /// Фон графика; прозрачный - фон не закрашивается
        /// </summary>
        public System.Drawing.Color ColorFon { get; set; } = System.Drawing.Color.Transparent;

        /// <summary>
        /// Положение легенды; Center - легенда скрыта
        /// </summary>
        public LegendAlignment LegendAlignment { get; set; }

        public string СhartName
        {
            get { return _сhartName; }
            set { _сhartName = value; }
        }

        public int TypeAxisX
        {
            get { return _typeAxisX; }
            set { _typeAxisX = value; }
        }

        public List<int> SizePanes
        {
            get { return _sizePanes; }
            set { _sizePanes = value; }
        }
        public List<ScanerPaneModel> Panes
        {
            get { return _panes; }
            set { _panes = value; }
        }

        public List<int> DataAxisXint
        {
            get { return _dataAxisXint; }
            set { _dataAxisXint = value; }
        }

        public List<DateTime> DataAxisXdateTIme
        {
            get { return _dataAxisXdateTIme; }
            set { _dataAxisXdateTIme = value; }
        }

        public List<string> DataAxisXstring
        {
            get { return _dataAxisXstring; }
            set { _dataAxisXstring = value; }
        }

        public List<ScanerChartModel> ListScanerChart
        {
            get { return _listScanerChart; }
            set { _listScanerChart = value; }
        }
    }

    public enum LegendAlignment { Center, Left, Right }

    /// <summary>
    /// Панель графика сканера: заголовок, подсказка и фон
    /// </summary>
    public class ScanerPaneModel
    {
        public string TextTitle { get; set; } = "";
        public string ToolTip { get; set; }
        public System.Drawing.Color ColorFon { get; set; } = System.Drawing.Color.Transparent;
    }

    /// <summary>
    /// Настройки осей графика сканера: сетка, метки и отступы по X, логарифм и сетка по Y
    /// </summary>
    public class ScanerAxisModel
    {
        public bool NetLinesXmajor { get; set; }
        public bool NetLinesXminor { get; set; }
        public int SpacingX { get; set; }
        public int ValueMarkersXmajor { get; set; }
        public int ValueMarkersXminor { get; set; }
        public double SideMarginsX { get; set; }
        public bool EnabledScaleX { get; set; }
        public bool LogScaleY { get; set; }
        public bool NetLinesYmajor { get; set; }
        public bool NetLinesYminor { get; set; }
    }
}
