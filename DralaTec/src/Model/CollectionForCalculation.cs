/*
 * Holds one named series for calculation and plotting: price lists, range bars, per-bar open,
 * close, high and low lists, profit and stop lists, and display settings such as line colour,
 * width, transparency and panel number. Only the display settings raise change notification
 * through the inherited OnPropertyChanged. The list properties, the names and the LastTripsUpdate
 * field store silently, so replacing or editing a list alerts no listener. The constructor creates
 * four lists empty and turns on IsDefaultCollapse, IsPlotSeries and IsAdd, while the other lists
 * and FinInfoPlotCandle start null.
 */
using DralaTec.Model.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using BelbeNor;

namespace DralaTec.Model
{
    public class CollectionForCalculation : ViewModelBase
    {
        /// <summary>
        /// A public field rather than a property, so it has no setter and never raises a change
        /// notification.
        /// </summary>
        public int LastTripsUpdate;

        private string _nameCol;
        public string NameCol
        {
            get { return _nameCol; }
            set { _nameCol = value; }
        }

        /// <summary>
        /// Created empty by the constructor, so it is not null on a new instance; assigning a new
        /// list through the setter raises no notification.
        /// </summary>
        private List<Collection> _collectionDouble;
        public List<Collection> CollectionDouble
        {
            get { return _collectionDouble; }
            set { _collectionDouble = value; }
        }



        private List<double> _colPrice;
        public List<double> ColPrice
        {
            get { return _colPrice; }
            set { _colPrice = value; }
        }

        private List<int> _colPriceInt;
        public List<int> ColPriceInt
        {
            get { return _colPriceInt; }
            set { _colPriceInt = value; }
        }

        private List<RangeBarCol> _rangeBarCol;
        public List<RangeBarCol> RangeBarCol
        {
            get { return _rangeBarCol; }
            set { _rangeBarCol = value; }
        }

        private string _nameColForGrafik;
        public string NameColForGrafik
        {
            get { return _nameColForGrafik; }
            set { _nameColForGrafik = value; }
        }


        private Color _colorLine;
        public Color ColorLine
        {
            get { return _colorLine; }
            set
            {
                _colorLine = value;
                // The name passed to OnPropertyChanged is a string literal that must match the
                // property name; renaming the property without changing it breaks notification for
                // listeners keyed on that name.
                OnPropertyChanged("ColorLine");
            }
        }

        private int _width;
        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// A byte, so values are limited to 0 to 255; a wider number must be clamped or cast by the
        /// caller before it can be assigned.
        /// </summary>
        private byte _transparency;
        public byte Transparency
        {
            get { return _transparency; }
            set
            {
                _transparency = value;
                OnPropertyChanged("Transparency");
            }
        }
        private string _typeLine;
        public string TypeLine
        {
            get { return _typeLine; }
            set
            {
                _typeLine = value;
                OnPropertyChanged("TypeLine");
            }
        }

        private int _deepUpdate;
        public int DeepUpdate
        {
            get { return _deepUpdate; }
            set
            {
                _deepUpdate = value;
                OnPropertyChanged("DeepUpdate");
            }
        }

        private bool _isPlotSeries;
        public bool IsPlotSeries
        {
            get { return _isPlotSeries; }
            set
            {
                _isPlotSeries = value;
                OnPropertyChanged("IsPlotSeries");
            }
        }
        private int _numberPanel;
        public int NumberPanel
        {
            get { return _numberPanel; }
            set
            {
                _numberPanel = value;
                OnPropertyChanged("NumberPanel");
            }
        }
        private bool _isDefaultCollapse;
        public bool IsDefaultCollapse
        {
            get { return _isDefaultCollapse; }
            set
            {
                _isDefaultCollapse = value;
                OnPropertyChanged("IsDefaultCollapse");
            }
        }

        private double _horizontalPlotLine;
        public double HorizontalPlotLine
        {
            get { return _horizontalPlotLine; }
            set
            {
                _horizontalPlotLine = value;
                OnPropertyChanged("HorizontalPlotLine");
            }
        }

        private IFinInfoInstrument _finInfoPlotCandle;
        public IFinInfoInstrument FinInfoPlotCandle
        {
            get { return _finInfoPlotCandle; }
            set { _finInfoPlotCandle = value; }
        }

        /// <summary>
        /// Starts null, because the constructor creates only CollectionDouble, ColPrice,
        /// ColPriceInt and RangeBarCol; these nested lists must be assigned before any element is
        /// read or added.
        /// </summary>
        private List<List<double>> _listProfits;
        public List<List<double>> ListProfits
        {
            get { return _listProfits; }
            set { _listProfits = value; }
        }

        private List<List<double>> _listStops;
        public List<List<double>> ListStops
        {
            get { return _listStops; }
            set { _listStops = value; }
        }

        private List<int> _barNumbers;
        public List<int> BarNumbers
        {
            get { return _barNumbers; }
            set { _barNumbers = value; }
        }

        /// <summary>
        /// Open, Close, High and Low are separate lists that start null; nothing here ties their
        /// lengths to each other or to BarNumbers.
        /// </summary>
        private List<double> _open;
        public List<double> Open
        {
            get { return _open; }
            set { _open = value; }
        }
        private List<double> _close;
        public List<double> Close
        {
            get { return _close; }
            set { _close = value; }
        }
        private List<double> _high;
        public List<double> High
        {
            get { return _high; }
            set { _high = value; }
        }
        private List<double> _low;
        public List<double> Low
        {
            get { return _low; }
            set { _low = value; }
        }

        private bool _isAdd;
        public bool IsAdd
        {
            get { return _isAdd; }
            set { _isAdd = value; }
        }

        /// <summary>
        /// IsDefaultCollapse and IsPlotSeries are assigned through their setters, so
        /// OnPropertyChanged already runs during construction; IsAdd has no notification.
        /// </summary>
        public CollectionForCalculation()
        {
            CollectionDouble = new List<Collection>();
            ColPrice = new List<double>();
            ColPriceInt = new List<int>();
            RangeBarCol = new List<RangeBarCol>();
            IsDefaultCollapse = true;
            IsPlotSeries = true;
            IsAdd = true;
        }
    }
}
