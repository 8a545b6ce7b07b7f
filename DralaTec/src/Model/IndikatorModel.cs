/*
 * Stores the display and calculation settings of one chart indicator line, together with its
 * calculated price series, and saves them through ISerializable. GetObjectData writes each of the
 * thirteen fields under a fixed key, and the protected constructor reads the same thirteen keys
 * back with typed getters and casts. The two lists must stay in step: a new field has to be added
 * to both under the same key, or saving and loading will disagree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BelbeNor.Config;
using static DralaTec.Indicators.ParamIndicators;
using BelbeNor;

namespace DralaTec.Model
{
    /// <summary>
    /// индикатор на графике (MA,Ema,Bollinger и пр.)
    /// </summary>
    public class IndikatorModel : ViewModelBase, ISerializable
    {
        public IndikatorModel()
        {
        }

        /// <summary>
        /// Called by the serializer; each Get call throws if its key is absent, so data saved
        /// without any one of these keys cannot be loaded by this constructor.
        /// </summary>
        protected IndikatorModel(SerializationInfo info, StreamingContext context)
        {
            _name = info.GetDouble("Name");
            _width = info.GetDouble("Width");
            // Color is a struct, so GetValue returns a boxed value that the cast unboxes; the enum
            // values below are read the same way.
            _colorLine = (Color)info.GetValue("ColorLine", typeof(Color));
            _typeLine = (CfgBelbeNor.EnumTypeLine)info.GetValue("TypeLine", typeof(CfgBelbeNor.EnumTypeLine));
            _colorLineForHistogramm = info.GetBoolean("ColorLineForHistogramm");
            _colorLineUpHistoram = (Color)info.GetValue("ColorLineUpHistoram", typeof(Color));
            // The key ends in Histogramm while the property is ColorLineDownHistogram; only the
            // key links this line to GetObjectData, so it must not be renamed on one side alone.
            _colorLineDownHistogramm = (Color)info.GetValue("ColorLineDownHistogramm", typeof(Color));
            _enumPriceSeries = (EnumPriceSeries)info.GetValue("TypePriceSeries", typeof(EnumPriceSeries));
            // A list saved as null comes back as null, so code reading PriceSeries after loading
            // must allow for that.
            _priceSeries = (List<double>)info.GetValue("PriceSeries", typeof(List<double>));
            _enumMethodCalcultaion = (EnumMethodCalcultaion)info.GetValue("MethodCalculation", typeof(EnumMethodCalcultaion));
            _period = info.GetInt32("Period");
            _interval = info.GetInt32("Interval");
            _shift = info.GetInt32("Shift");
        }

        double _name;
        public double Name
        {
            get { return _name; }
            set { _name = value; }
        }

        double _width;
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        Color _colorLine;
        public Color ColorLine
        {
            get { return _colorLine; }
            set { _colorLine = value; }
        }

        CfgBelbeNor.EnumTypeLine _typeLine;
        public CfgBelbeNor.EnumTypeLine TypeLine
        {
            get { return _typeLine; }
            set { _typeLine = value; }
        }

        /// <summary>
        /// true - условия для цвета линии
        /// </summary>
        bool _colorLineForHistogramm;
        /// <summary>
        /// This class only stores the flag and the two colors below; it does not choose between
        /// them itself.
        /// </summary>
        public bool ColorLineForHistogramm
        {
            get { return _colorLineForHistogramm; }
            set { _colorLineForHistogramm = value; }
        }

        /// <summary>
        /// цвет линии при условии роста. (для отметки сигнала)
        /// </summary>
        Color _colorLineUpHistoram;
        public Color ColorLineUpHistoram
        {
            get { return _colorLineUpHistoram; }
            set { _colorLineUpHistoram = value; }
        }
        /// <summary>
        /// цвет линии при условии падения. (для отметки сигнала)
        /// </summary>
        Color _colorLineDownHistogramm;
        public Color ColorLineDownHistogram
        {
            get { return _colorLineDownHistogramm; }
            set { _colorLineDownHistogramm = value; }
        }

        EnumPriceSeries _enumPriceSeries;
        /// <summary>
        /// ценовой вектор (Close, Median и пр)
        /// </summary>
        public EnumPriceSeries TypePriceSeries
        {
            get { return _enumPriceSeries; }
            set { _enumPriceSeries = value; }
        }

        /// <summary>
        /// Holds computed values rather than settings, yet it is serialized in full, so saved data
        /// grows with the number of points in the series.
        /// </summary>
        List<double> _priceSeries;
        /// <summary>
        /// расчитанный ценовой ряд для индикатора. напр ценовой ряд  Median
        /// </summary>
        public List<double> PriceSeries
        {
            get { return _priceSeries; }
            set { _priceSeries = value; }
        }

        EnumMethodCalcultaion _enumMethodCalcultaion;
        /// <summary>
        /// метод расчета (SMA,EMA,SMMA,Weighted)
        /// </summary>
        public EnumMethodCalcultaion MethodCalculation
        {
            get { return _enumMethodCalcultaion; }
            set { _enumMethodCalcultaion = value; }
        }

        /// <summary>
        /// Период индикатора
        /// </summary>
        int _period;
        public int Period
        {
            get { return _period; }
            set { _period = value; }
        }

        /// <summary>
        /// интервал. Показывает сколько сдвинуть ценовой ряд (PriceSeries)
        /// теоретически он используется при расширении графика. 
        /// </summary>
        int _interval;
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }

        int _shift;
        /// <summary>
        /// применяется для индикаторов, не показывающих максимум, минимум. 
        /// показывает сдвиг относительно основного графика.
        /// </summary>
        public int Shift
        {
            get { return _shift; }
            set { _shift = value; }
        }

        #region ISerializable Members

        /// <summary>
        /// Keys written here must match those read in the protected constructor exactly; property
        /// names play no part in loading this class, unlike the reflection-based loading of the
        /// commission models.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", _name);
            info.AddValue("Width", _width);
            info.AddValue("ColorLine", _colorLine);
            info.AddValue("TypeLine", _typeLine);
            info.AddValue("ColorLineForHistogramm", _colorLineForHistogramm);
            info.AddValue("ColorLineUpHistoram", _colorLineUpHistoram);
            info.AddValue("ColorLineDownHistogramm", _colorLineDownHistogramm);
            info.AddValue("TypePriceSeries", _enumPriceSeries);
            // Stores the list reference; the serializer writes its elements, and a null list is
            // written as null.
            info.AddValue("PriceSeries", _priceSeries);
            info.AddValue("MethodCalculation", _enumMethodCalcultaion);
            info.AddValue("Period", _period);
            info.AddValue("Interval", _interval);
            info.AddValue("Shift", _shift);
        }

        #endregion
    }
}
