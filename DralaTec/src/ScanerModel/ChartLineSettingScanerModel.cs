/*
 * Holds the display settings of one chart line: its name, type, thickness, colour components,
 * visibility and candle flag. Each setter stores the new value and then raises OnPropertyChanged,
 * so bound views see every change. Color is not derived automatically from ColorA, ColorR, ColorG
 * and ColorB; CreateColor must be called after those four are set to rebuild it. Name and
 * ShowColum store nothing of their own and pass through the NameLine and IsNotVisible setters.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml.Serialization;
using DralaTec.Model;
using BelbeNor;

namespace DralaTec.ScanerModel
{
    [Serializable]
    public class ChartLineSettingScanerModel : ViewModelBase, ISerializable
    {
        [XmlIgnore]
        private System.Drawing.Color _color;
        private string _nameLine;
        private string _typeLine;
        private int _thickness;
        /// <summary>
        /// ColorA through ColorB are the alpha, red, green and blue inputs to CreateColor. Their
        /// setters accept any int, so a value outside 0..255 is stored and only fails once
        /// CreateColor runs.
        /// </summary>
        private int _colorA;
        private int _colorR;
        private int _colorG;
        private int _colorB;
        private bool _isNotVisible;
        private bool _isCandle;

       
        /// <summary>
        /// Setting Color directly leaves ColorA through ColorB unchanged, so a later CreateColor
        /// call overwrites it with the colour built from those four components.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged();
            }
        }
        public string NameLine
        {
            get { return _nameLine; }
            set
            {
                _nameLine = value;
                OnPropertyChanged();
            }
        }
        public string TypeLine
        {
            get { return _typeLine; }
            set
            {
                _typeLine = value;
                OnPropertyChanged();
            }
        }
        public int Thickness
        {
            get { return _thickness; }
            set
            {
                _thickness = value;
                OnPropertyChanged();
            }
        }

        public int ColorA
        {
            get { return _colorA; }
            set
            {
                _colorA = value;
                OnPropertyChanged();
            }
        }
        public int ColorR
        {
            get { return _colorR; }
            set
            {
                _colorR = value;
                OnPropertyChanged();
            }
        }
        public int ColorG
        {
            get { return _colorG; }
            set
            {
                _colorG = value;
                OnPropertyChanged();
            }
        }
        public int ColorB
        {
            get { return _colorB; }
            set
            {
                _colorB = value;
                OnPropertyChanged();
            }
        }
        public bool IsNotVisible
        {
            get { return _isNotVisible; }
            set
            {
                _isNotVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsCandle
        {
            get { return _isCandle; }
            set
            {
                _isCandle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Имя линии (то же, что NameLine) и ее видимость (обратное IsNotVisible)
        /// </summary>
        public string Name
        {
            // Reads and writes go through NameLine, so a change made through Name also passes
            // through the NameLine setter.
            get { return NameLine; }
            set { NameLine = value; }
        }

        /// <summary>
        /// Inverted view of IsNotVisible: setting ShowColum to true stores IsNotVisible = false,
        /// and reading it returns true while the line is visible.
        /// </summary>
        public bool ShowColum
        {
            get { return !IsNotVisible; }
            set { IsNotVisible = !value; }
        }
       
        public ChartLineSettingScanerModel()
        {
        }
        public ChartLineSettingScanerModel(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }
        /// <summary>
        /// готоит System.Drawing.Color - нужен для отрисовки линий графика
        /// </summary>
        public void CreateColor()
        {
                // Builds the colour from the four stored components; for example A=255, R=0,
                // G=128, B=0 gives opaque green. FromArgb throws ArgumentException if any
                // component lies outside 0..255.
                Color = System.Drawing.Color.FromArgb(ColorA, ColorR, ColorG, ColorB);
        }
    }
}
