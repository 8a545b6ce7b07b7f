/*
 * A serializable view model that holds one rule tying an instrument of a master account to an
 * instrument of a sub-account. It stores a client code, the two instruments, a volume type, an
 * operation type, a volume, a codirection flag, a slippage and a use flag. Each setter stores a
 * new value only when it differs from the current one, then raises RaisePropertyChanged from the
 * base class with the property name. Serialization goes through ISerializable: GetObjectData
 * writes nine named values and the deserialization constructor reads the same names back.
 */
using System;
using System.Runtime.Serialization;
using BelbeNor.Config;
using BelbeNor;
using DralaTec;

namespace ModulEldaTro.Models
{
    /// <summary>Модель инструмента дочернего счета.</summary>
    [Serializable]
    public class InstrumentSubAccountModel : ViewModelBase, ISerializable
    {
        #region Свойства

        private string _subClientCode;
        /// <summary>Клиентский код под счета подчинения по инструменту.</summary>
        public string SubClientCode
        {
            get { return _subClientCode; }
            set
            {
                // The != operator on strings compares contents ordinally and case-sensitively, so
                // assigning an equal string, or null over null, raises nothing; every string
                // property here uses the same guard.
                if (_subClientCode != value)
                {
                    _subClientCode = value;
                    RaisePropertyChanged("SubClientCode");
                }
            }
        }

        private string _masterInstrument;
        /// <summary>Инструмент основного счета.</summary>
        public string MasterInstrument
        {
            get { return _masterInstrument; }
            set
            {
                if (_masterInstrument != value)
                {
                    _masterInstrument = value;
                    RaisePropertyChanged("MasterInstrument");
                }
            }
        }

        private string _subInstrument;
        /// <summary>Инструмент субсчета.</summary>
        public string SubInstrument
        {
            get { return _subInstrument; }
            set
            {
                if (_subInstrument != value)
                {
                    _subInstrument = value;
                    RaisePropertyChanged("SubInstrument");
                }
            }
        }

        private string _typeVolume;
        /// <summary>Тип объема инструмента.</summary>
        public string TypeVolume
        {
            get { return _typeVolume; }
            set
            {
                if (_typeVolume != value)
                {
                    _typeVolume = value;
                    RaisePropertyChanged("TypeVolume");
                }
            }
        }

        private string _typeTorg;
        /// <summary>Тип операции с инструментом.</summary>
        public string TypeTorg
        {
            get { return _typeTorg; }
            set
            {
                if (_typeTorg != value)
                {
                    _typeTorg = value;
                    RaisePropertyChanged("TypeTorg");
                }
            }
        }

        /// <summary>
        /// Both double setters test Math.Abs(old - new) &gt; epsilon, and any comparison with NaN
        /// is false, so assigning NaN is never stored and never notified.
        /// </summary>
        private double _volume;
        /// <summary>Объем в рублях, лотах, штуках для инструмента субсчета.</summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                // Differences no larger than CfgBelbeNor.MyEpsilon count as no change: the old
                // value stays and no notification is raised, so a tiny edit to the volume is
                // dropped.
                if (Math.Abs(_volume - value) > CfgBelbeNor.MyEpsilon)
                {
                    _volume = value;
                    RaisePropertyChanged("Volume");                    
                }
            }
        }

        private string _codirectional;
        /// <summary>Признак сонаправленного субсчета.</summary>
        public string Codirectional
        {
            get { return _codirectional; }
            set
            {
                if (_codirectional != value)
                {
                    _codirectional = value;
                    RaisePropertyChanged("Codirectional");
                }
            }
        }

        private double _slippage;
        /// <summary>Проскальзывание по инструменту в пунктах.</summary>
        public double Slippage
        {
            get { return _slippage; }
            set
            {
                // double.Epsilon is the smallest positive double, so unlike Volume almost any
                // change counts here: moving from 0.5 to 0.5000001 is stored and raises a
                // notification.
                if (Math.Abs(_slippage - value) > double.Epsilon)
                {
                    _slippage = value;
                    RaisePropertyChanged("Slippage");
                }
            }
        }

        private bool _isUse;
        /// <summary>Признак необходимости использования правила.</summary>
        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                if (_isUse != value)
                {
                    _isUse = value;
                    RaisePropertyChanged("IsUse");
                }
            }
        }

        #endregion

        #region Конструктор

        /// <summary>Конструктор.</summary>
        public InstrumentSubAccountModel()
        {
        }

        #endregion

        #region Сериализация

        /// <summary>Сериализация.</summary>
        public InstrumentSubAccountModel(SerializationInfo info, StreamingContext context)
        {
            // Values are assigned through the property setters rather than the fields, so each
            // value that differs from the field default raises a change notification while the
            // object is being built. A key absent from the stream makes the SerializationInfo
            // getter throw.
            SubClientCode = info.GetString("SubClientCode");
            MasterInstrument = info.GetString("MasterInstrument");
            SubInstrument = info.GetString("SubInstrument");
            TypeVolume = info.GetString("TypeVolume");
            TypeTorg = info.GetString("TypeTorg");
            // Passing through the Volume setter, a stored volume whose absolute value is no more
            // than CfgBelbeNor.MyEpsilon leaves the field at its default of 0.
            Volume = info.GetDouble("Volume");
            Codirectional = info.GetString("Codirectional");
            Slippage = info.GetDouble("Slippage");
            IsUse = info.GetBoolean("IsUse");
        }

        /// <summary>Получить данные для сериализации.</summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names written here must match those read in the deserialization constructor
            // one for one. Volume and Slippage are written as doubles and IsUse as a boolean,
            // which matches the typed getters used when reading.
            info.AddValue("SubClientCode", SubClientCode);
            info.AddValue("MasterInstrument", MasterInstrument);
            info.AddValue("SubInstrument", SubInstrument);
            info.AddValue("TypeVolume", TypeVolume);
            info.AddValue("TypeTorg", TypeTorg);
            info.AddValue("Volume", Volume);
            info.AddValue("Codirectional", Codirectional);
            info.AddValue("Slippage", Slippage);
            info.AddValue("IsUse", IsUse);
        }

        #endregion
    }
}
