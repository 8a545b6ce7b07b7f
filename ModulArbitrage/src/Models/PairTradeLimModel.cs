using System;
using BelbeNor.Config;
using BelbeNor;
using System.Runtime.Serialization;

namespace ModulArbitrage.Models
{
/// <summary>
/// Описание лимита
/// </summary>
    public class PairTradeLimModel : BelbeNor.ViewModelBase, ISerializable
    {
    /// <summary>
    /// Условия
    /// </summary>
        public string Condition
        {
            get { return _condition; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no
                // notification.
                if (_condition == value)
                    return;
                _condition = value;
                RaisePropertyChanged("Condition");
            }
        }
        private string _condition;
    /// <summary>
    /// Направление
    /// </summary>
        public string Dir
        {
            get { return _dir; }
            set
            {
                if (_dir == value) 
                    return;
                _dir = value;
                RaisePropertyChanged("Dir");
            }
        }
        private string _dir;
    /// <summary>
    /// Реальная цена для отслеживания
    /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
            // Changes within CfgBelbeNor.MyEpsilon of the current value are ignored, so tiny
            // floating-point differences raise no PropertyChanged and cause no UI refresh. NaN
            // also never passes this test, since any comparison with NaN is false.
            if (!(Math.Abs(_value - value) > CfgBelbeNor.MyEpsilon))
                    return;
                _value = value;
                RaisePropertyChanged("Value");
            }
        }
        private double _value;
    /// <summary>
    /// Минимальное значение для контроля при поиске
    /// </summary>
        public double Min
        {
            get { return _min; }
            set
            {
            if (!(Math.Abs(_min - value) > CfgBelbeNor.MyEpsilon))
                return;
                _min = value;
                RaisePropertyChanged("Min");
            }
        }
        private double _min;
    /// <summary>
    /// Максимальное значение для контроля при поиске
    /// </summary>
        public double Max
        {
            get { return _max; }
            set
            {
            if (!(Math.Abs(_max - value) > CfgBelbeNor.MyEpsilon))
                return;
                _max = value;
                RaisePropertyChanged("Max");
            }
        }
        private double _max;
    /// <summary>
    /// Шаг по которому перемещаться по диапазону
    /// </summary>
        public double Step
        {
            get { return _step; }
            set             {
            if (!(Math.Abs(_step - value) > CfgBelbeNor.MyEpsilon))
                    return;
                _step = value;
                RaisePropertyChanged("Step");
            }
        }
        private double _step;
        /// <summary>
        /// Parameterless constructor for creating a new rule from code or the UI; all doubles start
        /// at 0 and both strings at null.
        /// </summary>
        public PairTradeLimModel()
        {
        }

        /// <summary>
        /// Restores the rule through the property setters rather than the fields. On a fresh object
        /// the doubles start at 0, so a saved value within MyEpsilon of zero leaves the field at 0
        /// and raises no notification.
        /// </summary>
        public PairTradeLimModel(SerializationInfo info,StreamingContext context)
        {
            Condition = info.GetString("Condition");
            Dir = info.GetString("Dir");
            Value = info.GetDouble("Value");
            Min = info.GetDouble("Min");
            Max = info.GetDouble("Max");
            Step = info.GetDouble("Step");
        }

        /// <summary>
        /// The keys written here must match those read by the deserializing constructor; renaming
        /// one breaks loading of rules already saved.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Condition", Condition);
            info.AddValue("Dir", Dir);
            info.AddValue("Value", Value);
            info.AddValue("Min", Min);
            info.AddValue("Max", Max);
            info.AddValue("Step", Step);
        }
    }
}
