/*
 * Holds one arbitrage instrument as a bindable object whose values can be saved and restored
 * through .NET serialization. Each property setter stores a new value only when it differs from
 * the current one. For the two doubles, the value must differ by more than CfgBelbeNor.MyEpsilon.
 * The setter then calls RaisePropertyChanged with the property's name. GetObjectData writes every
 * value under its property name, and the serialization constructor reads the same names back
 * through the setters, so both methods must use the same keys and types.
 */
using BelbeNor.Config;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace ModulArbitrage.Models
{
    /// <summary>
    /// Инструмент для арбитража
    /// </summary>
    [Serializable]
    public class NewArbiInstrModel : BelbeNor.ViewModelBase, ISerializable
    {
        /// <summary>
        /// Группа
        /// </summary>
        public string Group
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _group;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // String inequality compares by value, so assigning an equal string, or null over
                // null, stores nothing and raises no notification. Market, ClassCode, Symbol, Dir
                // and Tag use the same guard.
                if (_group != value)
                {
                    _group = value;
                    RaisePropertyChanged(nameof(Group));
                }
            }
        }
        /// <summary>
        /// Only the setter writes this field, and the other backing fields work the same way, so
        /// writing a field directly would change the value without any notification.
        /// </summary>
        private string _group;

        /// <summary>
        /// Рынок
        /// </summary>
        public string Market
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _market;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_market != value)
                {
                    _market = value;
                    RaisePropertyChanged(nameof(Market));
                }
            }
        }
        private string _market;

        public string ClassCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _classCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_classCode != value)
                {
                    _classCode = value;
                    RaisePropertyChanged(nameof(ClassCode));
                }
            }
        }
        private string _classCode;

        /// <summary>
        /// Инструмент
        /// </summary>
        public string Symbol
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _symbol;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    RaisePropertyChanged(nameof(Symbol));
                }
            }
        }
        private string _symbol;

        /// <summary>
        /// Направление
        /// </summary>
        public string Dir
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _dir;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_dir != value)
                {
                    _dir = value;
                    RaisePropertyChanged(nameof(Dir));
                }
            }
        }
        private string _dir;

        /// <summary>
        /// Кол-во
        /// </summary>
        public double Qty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _qty;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A new quantity within CfgBelbeNor.MyEpsilon of the current one is dropped, so
                // the stored value keeps the old number and no notification is raised. If the
                // epsilon were 0.001, changing 10 to 10.0005 would be ignored. Because the test is
                // on the difference between the old and new value, a NaN on either side compares
                // false, so NaN is never stored and nothing is stored over a NaN.
                if (Math.Abs(_qty - value) > CfgBelbeNor.MyEpsilon)
                {
                    _qty = value;
                    RaisePropertyChanged(nameof(Qty));
                }
            }
        }
        private double _qty;

        /// <summary>
        /// Проскальзывание
        /// </summary>
        public int Slippage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _slippage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The integer test is exact, so any change, even by 1, is stored and reported.
                if (_slippage != value)
                {
                    _slippage = value;
                    RaisePropertyChanged(nameof(Slippage));
                }
            }
        }
        private int _slippage;

        /// <summary>
        /// Проверяемая цена
        /// </summary>
        public double TimeCheckPrice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _timeCheckPrice;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Uses the same epsilon rule as Qty. A price change smaller than
                // CfgBelbeNor.MyEpsilon is neither stored nor reported to the screen.
                if (Math.Abs(_timeCheckPrice - value) > CfgBelbeNor.MyEpsilon)
                {
                    _timeCheckPrice = value;
                    RaisePropertyChanged(nameof(TimeCheckPrice));
                }
            }
        }
        private double _timeCheckPrice;

        public string Tag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _tag;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    RaisePropertyChanged(nameof(Tag));
                }
            }
        }
        private string _tag;

        /// <summary>
        /// Leaves every string null and every number zero. A later Qty or TimeCheckPrice assignment
        /// within CfgBelbeNor.MyEpsilon of zero therefore leaves the stored value at zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NewArbiInstrModel()
        {

        }

        /// <summary>
        /// Конструктор для загрузки дополнительных данных
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NewArbiInstrModel(SerializationInfo info, StreamingContext context) : base()
        {
            // Each value goes through its public setter, so any value that differs from the
            // default raises a change notification during construction, and a saved Qty or
            // TimeCheckPrice within CfgBelbeNor.MyEpsilon of zero stays zero. The
            // SerializationInfo getters throw SerializationException when a name is absent, so
            // data lacking any of these nine keys cannot be loaded.
            Group = info.GetString(nameof(Group));
            Market = info.GetString(nameof(Market));
            ClassCode = info.GetString(nameof(ClassCode));            
            Symbol = info.GetString(nameof(Symbol));
            Dir = info.GetString(nameof(Dir));
            Qty = info.GetDouble(nameof(Qty));
            Slippage = info.GetInt32(nameof(Slippage));
            TimeCheckPrice = info.GetDouble(nameof(TimeCheckPrice));
            Tag = info.GetString(nameof(Tag));
        }

        /// <summary>
        /// Метод для сохранения дополнительных данных
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {            
            // Keys come from nameof, so renaming a property also renames its key, and data written
            // under the old name no longer matches what the constructor asks for. Values are read
            // through the getters, so a null string is written as null and GetString returns it as
            // null.
            info.AddValue(nameof(Group), Group);
            info.AddValue(nameof(Market), Market);
            info.AddValue(nameof(ClassCode), ClassCode);            
            info.AddValue(nameof(Symbol), Symbol);            
            info.AddValue(nameof(Dir), Dir);            
            info.AddValue(nameof(Qty), Qty);            
            info.AddValue(nameof(Slippage), Slippage);            
            info.AddValue(nameof(TimeCheckPrice), TimeCheckPrice);            
            // SerializationInfo finds values by name, so the order of these AddValue calls does
            // not have to match the order of the reads in the constructor.
            info.AddValue(nameof(Tag), Tag);
        }
    }
}
