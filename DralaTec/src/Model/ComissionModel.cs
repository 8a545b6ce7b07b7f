using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using DralaTec;

namespace DralaTec.Model
{
    [Serializable]
    public class ComissionModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Код Класса. напр. SPBFUT
        /// </summary>
        string _classCode;
        public string ClassCode
        {
            get { return _classCode; }
            set { _classCode = value; }
        }

        /// <summary>
        /// Код инструмента напр.  N623+N24jd
        /// </summary>
        string _symbol;
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        /// <summary>
        /// % или ₽
        /// </summary>
        string _typeComis;
        public string TypeComis
        {
            get { return _typeComis; }
            set { _typeComis = value; }
        }

        /// <summary>
        /// Stored as a bare number. Whether it is a percent or a money amount is decided by
        /// TypeComis.
        /// </summary>
        double _comission;
        /// <summary>
        /// Коммисия отностительно цены входа в сделку "от стоимости"
        /// </summary>
        public double Comission
        {
            get { return _comission; }
            set { _comission = value; }
        }

        /// <summary>
        /// знаков после запятой
        /// </summary>
        int _accuracy;
        /// <summary>
        /// Number of digits after the decimal point. For example, with 2, an amount of 1.2345 shows
        /// as 1.23.
        /// </summary>
        public int Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }

        /// <summary>
        /// Доп комиссия на сделку (%) 
        /// </summary>
        string _addComission;
        public string AddComission
        {
            get { return _addComission; }
            set { _addComission = value; }
        }

        /// <summary>
        /// % или ₽
        /// </summary>
        string _maxTypeComis;
        public string MaxTypeComis
        {
            get { return _maxTypeComis; }
            set { _maxTypeComis = value; }
        }

        /// <summary>
        /// Максимальная комиссия за сделку (не зависимо от суммы и процента). если 0 - то не учитывается
        /// </summary>
        double _maxComis;
        /// <summary>
        /// A value of 0 means no maximum is applied, and the same holds for MinComis.
        /// </summary>
        public double MaxComis
        {
            get { return _maxComis; }
            set { _maxComis = value; }
        }

        double _minComis;
        /// <summary>
        /// Минимальная комиссия за сделку (не зависимо от суммы и процента)
        /// если 0 - то не учитывается
        /// </summary>
        public double MinComis
        {
            get { return _minComis; }
            set { _minComis = value; }
        }

        #region ISerializable Members

        /// <summary>
        /// Each key must equal its property name, because the restoring constructor assigns values
        /// by name through reflection.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ClassCode", _classCode);
            info.AddValue("Symbol", _symbol);
            info.AddValue("TypeComis", _typeComis);
            info.AddValue("Comission", _comission);
            info.AddValue("Accuracy", _accuracy);
            // The extra commission is kept as text and is saved and restored unchanged.
            info.AddValue("AddComission", _addComission);
            info.AddValue("MaxTypeComis", _maxTypeComis);
            info.AddValue("MaxComis", _maxComis);
            info.AddValue("MinComis", _minComis);
        }

        #endregion

        public ComissionModel() { }
        /// <summary>
        /// Field-by-field copy. Every member is a string or a number, so the copy shares no mutable
        /// state with the source.
        /// </summary>
        public ComissionModel(ComissionModel com)
        {
            _classCode = com._classCode;
            _symbol = com._symbol;
            _typeComis = com._typeComis;
            _comission = com._comission;
            _accuracy = com._accuracy;
            _addComission = com._addComission;
            _maxTypeComis = com._maxTypeComis;
            _maxComis = com._maxComis;
            _minComis = com._minComis;
        }

        /// <summary>
        /// Для десериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ComissionModel(SerializationInfo info, StreamingContext context)
        {
            //трансфер старых сохранок - чтобы не терялись данные
            Type type = this.GetType();
            // Restores by matching saved entry names to public property names. Entries with no
            // matching property are ignored, and missing ones leave the default: null for strings
            // and 0 for numbers.
            foreach (var item in info)
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    if (item.Name == property.Name)
                    {
                        // SetValue does no conversion, so a saved value whose type differs from
                        // the property's type throws here.
                        property.SetValue(this, item.Value, null);
                    }
                }
            }
        }
    }
}
