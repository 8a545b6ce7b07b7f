using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// Each stored point is a date paired with a value, and both are exposed as notifying
    /// properties so bound views refresh when either changes.
    /// </summary>
    [Serializable]
    public class ItemSaveDataSeries : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Дата значения в памяти
        /// </summary>
        private DateTime _date;

        /// <summary>
        /// Дата значения в памяти
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                // This raises a change notification on every assignment, even when the new date
                // equals the old one.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Значение, хранимое в памяти
        /// </summary>
        private double _value;
        /// <summary>
        /// Значение, хранимое в памяти
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        public ItemSaveDataSeries() : base()
        {

        }

        /// <summary>
        /// Deserialization reads no fields of its own here; restoring state goes through the base
        /// constructor only.
        /// </summary>
        public ItemSaveDataSeries(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }
    }
}
