/*
 * PatternModel stores one pattern: its name, a trade type string, a list of CandlePatternModel
 * items, two analysis depths, short and full descriptions, and a flag that hides it from the
 * patterns robot. It takes part in custom binary serialization through ISerializable:
 * GetObjectData writes eight named values and the serialization constructor reads the same eight
 * keys back. Both constructors call InitializeDefaults first, so values read during
 * deserialization overwrite whatever it assigns to these properties. NamePattern, TypeTorg,
 * ShortDescription and DontShowInPatternsRobot raise PropertyChanged on a real change; the other
 * properties notify no one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ModulLevelCandle.Models
{
    [Serializable]
    public partial class PatternModel : ISerializable, INotifyPropertyChanged
    {
        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // When no handler is subscribed the event is null, and this check skips the call that
            // would otherwise throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Конструкторы
        public PatternModel()
        {
            InitializeDefaults(this);
        }

        #endregion

        public PatternModel(SerializationInfo info, StreamingContext context)
        {
            // Defaults are applied before reading so the loaded values win for every property set
            // below.
            InitializeDefaults(this);

            // Each key must match a name written in GetObjectData; SerializationInfo.GetValue
            // throws SerializationException when a key is absent from the stream.
            ShortDescription = (string)info.GetValue("ShortDescription", typeof(string));
            FullDescription = (string)info.GetValue("FullDescription", typeof(string));
            DeepDaysAnalize = (int)info.GetValue("DeepDaysAnalize", typeof(int));
            NamePattern = (string)info.GetValue("NamePattern", typeof(string));
            // If a null list was stored, the property getter later replaces it with a new empty
            // list on first access.
            CandlePatternModelsList = (List<CandlePatternModel>)info.GetValue("CandlePatternModelsList", typeof(List<CandlePatternModel>));
            TypeTorg = (string)info.GetValue("TypeTorg", typeof(string));
            DeepCandleAnalize = (int)info.GetValue("DeepCandleAnalize", typeof(int));
            // These assignments go through the property setters, so the notifying ones raise
            // PropertyChanged on the new object, normally before anyone has subscribed.
            DontShowInPatternsRobot = (bool)info.GetValue("DontShowInPatternsRobot", typeof(bool));
        }

        /// <summary>Заполняет переданный SerializationInfo данными, необходимыми для сериализации текущего объекта.Этот метод вызывается во время сериализации.</summary><param name="info">Объект <see cref="T:System.Runtime.Serialization.SerializationInfo" />, который необходимо заполнить данными.</param><param name="context">Назначение сериализации.</param>
        /// <exception cref="T:System.Security.SecurityException">Вызывающий объект не имеет необходимого разрешения.</exception>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Values are looked up by name when read, so the order of these calls does not have to
            // match the constructor.
            info.AddValue("DeepCandleAnalize", DeepCandleAnalize);
            info.AddValue("DeepDaysAnalize", DeepDaysAnalize);
            info.AddValue("TypeTorg", TypeTorg);
            info.AddValue("NamePattern", NamePattern);
            info.AddValue("CandlePatternModelsList", CandlePatternModelsList);
            info.AddValue("ShortDescription", ShortDescription);
            info.AddValue("FullDescription", FullDescription);
            info.AddValue("DontShowInPatternsRobot", DontShowInPatternsRobot);
        }

        #region Поля и свойства

        private string _namePattern;
        public string NamePattern
        {
            get { return _namePattern; }
            set
            {
                // String inequality compares text, so assigning an equal string raises no event.
                if (value != _namePattern)
                {
                    _namePattern = value;
                    RaisePropertyChanged(nameof(NamePattern));
                }
            }
        }

        private string _typeTorg;
        public string TypeTorg
        {
            get { return _typeTorg; }
            set
            {
                if (value != _typeTorg)
                {
                    _typeTorg = value;
                    RaisePropertyChanged(nameof(TypeTorg));
                }
            }
        }
        private List<CandlePatternModel> _candlePatternModelsList;
        public List<CandlePatternModel> CandlePatternModelsList
        {
            // Lazily creates the list, so callers never receive null, even after the setter was
            // given null.
            get { return _candlePatternModelsList ?? (_candlePatternModelsList = new List<CandlePatternModel>()); }
            set { _candlePatternModelsList = value; }
        }

        //Глубина анализа источника данных свечей
        private int _deepCandleAnalize;
        /// <summary>
        /// Changes here raise no PropertyChanged, so bound views are not told about a new depth.
        /// </summary>
        public int DeepCandleAnalize
        {
            get { return _deepCandleAnalize; }
            set { _deepCandleAnalize = value; }
        }

        //Глубина дней для анализа для графических фигур
        private int _deepDaysAnalize;
        /// <summary>
        /// Like DeepCandleAnalize, this setter stores any int without range checks or notification.
        /// </summary>
        public int DeepDaysAnalize
        {
            get { return _deepDaysAnalize; }
            set { _deepDaysAnalize = value; }
        }

        private string _shortDescription;
        public string ShortDescription
        {
            get { return _shortDescription; }
            set
            {
                if (value != _shortDescription)
                {
                    _shortDescription = value;
                    RaisePropertyChanged(nameof(ShortDescription));
                }
            }
        }

        private string _fullDescription;
        public string FullDescription
        {
            get { return _fullDescription; }
            // Unlike ShortDescription, this setter never raises PropertyChanged.
            set { _fullDescription = value; }
        }

        /// <summary>
        /// НЕ показывать паттерн в алгоритме
        /// </summary> 
        private bool _dontShowInPatternsRobot;
        public bool DontShowInPatternsRobot
        {
            get { return _dontShowInPatternsRobot; }
            set
            {
                // True means the pattern is excluded; the event fires only when the flag actually
                // flips.
                if (_dontShowInPatternsRobot != value)
                {
                    _dontShowInPatternsRobot = value;
                    RaisePropertyChanged(nameof(DontShowInPatternsRobot));
                }
            }
        }
        #endregion


    }
}
