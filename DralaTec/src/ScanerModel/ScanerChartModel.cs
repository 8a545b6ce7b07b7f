using BelbeNor.Models.TimeFrameTransformModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using C = System.Drawing.Color;

namespace DralaTec.ScanerModel
{
    /// <summary>
    /// Модель линии на графике
    /// </summary>
    public class ScanerChartModel
    {
        /// <summary>
        /// Какую панель занимает серия линии
        /// </summary>
        private int _pane;
        /// <summary>
        /// Size of the panel this series is drawn in.
        /// </summary>
        private int _sizePane;
        private string _name;
        private int _thickness;
        private C _color;
        /// <summary>
        /// Used for a plain line. When IsCandle is true the series is drawn from Candles instead.
        /// </summary>
        private List<double> _dataAxisY;  // данные для оси Y
        /// <summary>
        /// When true the series uses a secondary Y axis instead of the main one.
        /// </summary>
        private bool _isUseSecodaryAxisY;
        private bool _isNotVisible;// надо ли прятать
        private bool _isCandle;// надо выводить в виде свечей
        /// <summary>
        /// Only meaningful when IsCandle is true.
        /// </summary>
        private List<ICandle> _candles;// данные свечей для вывода на график
        /// <summary>
        /// One flag per point. Null until assigned.
        /// </summary>
        private List<bool> _chartArea;

        /// <summary>
        /// Свечи для вывода
        /// </summary>
        [XmlIgnore]
        public List<ICandle> Candles
        {
            // Plain property with no change notification. A chart bound to it must be redrawn
            // explicitly.
            get { return _candles; }
            set { _candles = value; }
        }
        /// <summary>
        /// Area для вывода
        /// </summary>
        public List<bool> ChartArea
        {
            get { return _chartArea; }
            set { _chartArea = value; }
        }
        public bool IsCandle
        {
            get { return _isCandle; }
            set { _isCandle = value; }
        }
        public int SizePane
        {
            get { return _sizePane; }
            set { _sizePane = value; }
        }

        /// <summary>
        /// Index of the panel this series is drawn in. It should match an entry in the parent
        /// chart's Panes list.
        /// </summary>
        public int Pane
        {
            get { return _pane; }
            set { _pane = value; }
        }

        public bool IsNotVisible
        {
            get { return _isNotVisible; }
            set { _isNotVisible = value; }
        }

        public  string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public  int Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        /// <summary>
        /// Цвет всплывающей подсказки линии
        /// </summary>
        public C BalloonColor { get; set; }

        public  C Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public  List<double> DataAxisY
        {
            get { return _dataAxisY; }
            set { _dataAxisY = value; }
        }
        public bool IsUseSecodaryAxisY
        {
            get { return _isUseSecodaryAxisY; }
            set { _isUseSecodaryAxisY = value; }
        }
    }
}
