using System;
using BelbeNor.Portfel;
using BelbeNor;
namespace DralaTec.Model.Portfels
{
    /// <summary>
    /// Portfolio money figures exposed through IPortfelMoney. No setter derives one figure from
    /// another, so SumInPoz, SumFree, SummPortfel and PercentOfSumm agree only when callers set
    /// them together.
    /// </summary>
    [Serializable]
    public class PortfelMoneyModel : ViewModelBase, System.Runtime.Serialization.ISerializable,IPortfelMoney
    {

        /// <summary>
        /// Сумма вложений в позиции
        /// </summary>
        private double _sumInPoz;
        /// <summary>
        /// Свободная сумма
        /// </summary>
        private double _sumFree;
        /// <summary>
        /// Сумма портфеля
        /// </summary>
        private double _summPortfel;
        /// <summary>
        /// Процент вложений в портфеле
        /// </summary>
        private double _percentOfSumm;
        /// <summary>
        /// Источник учета процента сумы от портфеля
        /// </summary>
        private string _sourcePercentSummPortfel;

        public double SumInPoz { get { return _sumInPoz; } set { _sumInPoz = value; OnPropertyChanged(); } }
        public double SumFree { get { return _sumFree; } set { _sumFree = value; OnPropertyChanged(); } }
        public double SummPortfel { get { return _summPortfel; } set { _summPortfel = value; OnPropertyChanged(); } }
        public double PercentOfSumm { get { return _percentOfSumm; } set { _percentOfSumm = value; OnPropertyChanged(); } }
        public string SourcePercentSummPortfel { get { return _sourcePercentSummPortfel; } set { _sourcePercentSummPortfel = value; OnPropertyChanged(); } }
        /// <summary>
        /// Деньги робота из портфеля: доля PercentOfSumm (в процентах) от суммы портфеля
        /// </summary>
        public double GetMoney(string clientCode, string typeMoney)
        {
            return SummPortfel * PercentOfSumm / 100;
        }
        /// <summary>
        /// Under ISerializable this method decides what is written, and the (info, context)
        /// constructor below decides what is read back.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

        }
        /// <summary>
        /// The parameterless constructor is used for ordinary creation; all figures start at zero
        /// and SourcePercentSummPortfel starts null.
        /// </summary>
        public PortfelMoneyModel()
        {

        }

        public PortfelMoneyModel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

        }
    }
}
