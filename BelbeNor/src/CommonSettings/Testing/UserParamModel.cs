/*
 * Describes one user parameter by a name, a current value, an optimization flag, a weight, and a
 * minimum and maximum. Each setter stores its value and then passes the property name to
 * OnPropertyChanged. Serialization defers to ViewModelBase through the ISerializable pair.
 */
using System;

namespace BelbeNor.CommonSettings.Testing
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    public class UserParamModel : ViewModelBase, ISerializable
    {
        #region private memebers

        /// <summary>
        /// All fields start at their defaults, so a new instance has a null Name and zero for every
        /// number.
        /// </summary>
        private string _name;
        private double _value;
        private bool _isOptimization;
        private double _weight;
        private double _minValue;
        private double _maxValue;

        #endregion private members

        #region public properties

        public string Name
        {
            get { return _name; }
            set 
            { 
                _name = value; 
                OnPropertyChanged("Name"); 
            }
        }

        public double Value
        {
            get { return _value; }
            set 
            { 
                _value = value; 
                OnPropertyChanged("Value");
            }
        }
 
        public bool IsOptimization
        {
            get { return _isOptimization; }
            set 
            { 
                _isOptimization = value; 
                OnPropertyChanged("IsOptimization"); 
            }
        }

        public double Weight
        {
            get { return _weight; }
            set 
            { 
                _weight = value;
                OnPropertyChanged("Weight");
            }
        }

        public double MinValue
        {
            get { return _minValue; }
            // No setter compares MinValue with MaxValue or clamps Value between them. Each value
            // is stored as given, even if MinValue ends up above MaxValue.
            set { _minValue = value; OnPropertyChanged("MinValue"); }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; OnPropertyChanged("MaxValue"); }
        }

        #endregion public properties

        #region Конструкторы

        /// <summary>
        /// Создать реэкземпляр.
        /// </summary>
        public UserParamModel()
        {
        }

        /// <summary>
        /// Runtime formatters call this during deserialization; field values come only from
        /// GetSerializable.
        /// </summary>
        public UserParamModel(SerializationInfo info, StreamingContext context)
        {
            base.GetSerializable(info, context);
        }

        #endregion Конструкторы

        #region custom serializing
        /// <summary>
        /// No entries are written here beyond what ViewModelBase's GetObjectData adds.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
