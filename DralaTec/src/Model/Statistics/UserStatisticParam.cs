using BelbeNor;
namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// One user-defined statistic parameter. Each setter raises a change only for its own property.
    /// Value and ValueString are stored separately, so setting one never updates the other.
    /// </summary>
    public class UserStatisticParam : ViewModelBase
    {
        /// <summary>
        /// Название параметра
        /// </summary>
        private string _name;
        /// <summary>
        /// Значение параметра
        /// </summary>
        private double _value;
        /// <summary>
        /// Значение параметра в виде строки
        /// </summary>
        private string _valueString;
        /// <summary>
        /// Параметр участвует в оптимизации
        /// </summary>
        private bool _isOptimization;
        /// <summary>
        /// Норма для проверки
        /// </summary>
        private double _norma;

        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public double Value { get { return _value; } set { _value = value; OnPropertyChanged(); } }
        public string ValueString { get { return _valueString; } set { _valueString = value; OnPropertyChanged(); } }
        public bool IsOptimization { get { return _isOptimization; } set { _isOptimization = value; OnPropertyChanged(); } }
        public double Norma { get { return _norma; } set { _norma = value; OnPropertyChanged(); } }
    }
}
