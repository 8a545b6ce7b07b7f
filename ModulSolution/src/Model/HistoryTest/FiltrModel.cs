/*
 * Holds one filter's settings for a bindable view model: name, description, a code fragment, a
 * condition string, an enabled flag and a colour. Each property setter stores a new value only
 * when it differs from the current one, then notifies through the base class's OnPropertyChanged.
 * Binary serialization goes through ISerializable: GetObjectData writes named entries and the
 * two-argument constructor reads them back. ListTriger and the FiltrCompile Instance, whose
 * Execute yields a list of booleans, are kept only in memory.
 */
using BelbeNor;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows;
using System.Drawing;
using DralaTec.Model;

namespace ModulSolution.Model.HistoryTest
{
    /// <summary>
    /// Because the class implements ISerializable, a formatter uses GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor instead of copying fields, so a new
    /// property is persisted only if both sides handle it.
    /// </summary>
    [Serializable]
    public class FiltrModel:ViewModelBase,ISerializable
    {
        private string _name;
        /// <summary>
        /// Имя фильтра
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance changes nothing and raises no notification.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }

        private string _discriprion;
        /// <summary>
        /// Описание фильтра
        /// </summary>
        public string Description
        {
            get
            {
                return _discriprion;
            }
            set
            {
                if (_discriprion != value)
                {
                    _discriprion = value;
                    OnPropertyChanged(() => Description);
                }
            }
        }

        private string _code;
        /// <summary>
        /// Фрагмент кода фильтра
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (_code != value)
                {
                    _code = value;
                    OnPropertyChanged(() => Code);
                }
            }
        }

        private string _condition;
        /// <summary>
        /// Используемое условие
        /// </summary>
        public string Condition
        {
            get
            {
                return _condition;
            }
            set
            {
                if (_condition != value)
                {
                    _condition = value;
                    OnPropertyChanged(() => Condition);
                }
            }
        }

        /// <summary>
        /// The initializer runs before either constructor body, so new filters start enabled.
        /// </summary>
        private bool _isUse=true;
        /// <summary>
        /// Используется ли фильтр
        /// </summary>
        public bool IsUse
        {
            get
            {
                return _isUse;
            }
            set
            {
                if (_isUse != value)
                {
                    _isUse = value;
                    OnPropertyChanged(() => IsUse);
                }
            }
        }

        
        private List<bool> _listTriger;
        /// <summary>
        /// Результаты выполнения фильтров
        /// </summary>
        [XmlIgnore]
        public List<bool> ListTriger
        {
            get
            {
                return _listTriger;
            }
            set
            {
                // This compares references, so editing the current list in place raises no
                // notification; only assigning a different list does.
                if (_listTriger != value)
                {
                    _listTriger = value;
                    OnPropertyChanged(() => ListTriger);
                }
            }
        }

        
        [XmlIgnore]
        private Color _color;
        /// <summary>
        /// Цвет фильтра
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged(() => Color);
                }
            }
        }

        /// <summary>
        /// ColorA to ColorB are plain ints, separate from Color: setting one does not change Color,
        /// and nothing limits them to the 0 to 255 range.
        /// </summary>
        private int _colorA;
        /// <summary>
        /// Цвет фильтра альфа канал
        /// </summary>
        public int ColorA
        {
            get
            {
                return _colorA;
            }
            set
            {
                if (_colorA != value)
                {
                    _colorA = value;
                    OnPropertyChanged(() => ColorA);
                }
            }
        }

        private int _colorR;
        /// <summary>
        /// Цвет фильтра красный канал
        /// </summary>
        public int ColorR
        {
            get
            {
                return _colorR;
            }
            set
            {
                if (_colorR != value)
                {
                    _colorR = value;
                    OnPropertyChanged(() => ColorR);
                }
            }
        }

        private int _colorG;
        /// <summary>
        /// Цвет фильтра зеленый канал
        /// </summary>
        public int ColorG
        {
            get
            {
                return _colorG;
            }
            set
            {
                if (_colorG != value)
                {
                    _colorG = value;
                    OnPropertyChanged(() => ColorG);
                }
            }
        }

        private int _colorB;
        /// <summary>
        /// Цвет фильтра синий канал
        /// </summary>
        public int ColorB
        {
            get
            {
                return _colorB;
            }
            set
            {
                if (_colorB != value)
                {
                    _colorB = value;
                    OnPropertyChanged(() => ColorB);
                }
            }
        }

        /// <summary>
        /// GetObjectData does not write this, so a deserialized filter has a null Instance until
        /// one is assigned.
        /// </summary>
        private FiltrCompile _instance;
        /// <summary>
        /// Экземпляр для фильтра
        /// </summary>
        public FiltrCompile Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                // Unlike the other setters, this one calls no OnPropertyChanged, so a new instance
                // is not announced to listeners.
                if (_instance!= value)
                {
                    _instance= value;
                }
            }
        }
        /// <summary>
        /// Leaves the strings null, Color at its default value and IsUse true.
        /// </summary>
        public FiltrModel()
        { }

        public FiltrModel(SerializationInfo info, StreamingContext context)
        {
            // Without this check, the GetInt32 calls below would dereference a null info. GetInt32
            // still throws if any of the four colour keys is missing, unlike the optional keys
            // handled in the loop.
            if (info == null)
            {
                return;
            }
            // The colour, name, description, code, condition and IsUse are restored from the stream;
            // the ColorA to ColorB fields keep their defaults, and IsUse stays true when absent.
            Color = Color.FromArgb(info.GetInt32("ColorA"), info.GetInt32("ColorR"), info.GetInt32("ColorG"), info.GetInt32("ColorB"));
            // The loop walks the entries instead of looking each name up, so a missing key simply
            // leaves its field unset. Keys not listed, such as the colour ones, fall through the
            // switch. Backing fields are set directly, so no change notification fires during
            // construction.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "Name": _name = (string)entry.Value; break;
                    case "Description": _discriprion = (string)entry.Value; break;
                    case "Code": _code = (string)entry.Value; break;
                    case "Condition": _condition = (string)entry.Value; break;
                    // The unboxing cast throws if the stored IsUse value is not a bool.
                    case "IsUse": _isUse = (bool)entry.Value; break;
                }
            }
        }

        /// <summary>
        /// Writes nine named entries that the constructor reads back by the same names. Renaming a
        /// key on only one side breaks the round trip.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the four channel bytes of Color, not the ColorA to ColorB properties, so
            // those properties are never what gets saved here.
            info.AddValue("Name", this.Name);
            info.AddValue("Description", this.Description);
            info.AddValue("Code", this.Code);
            info.AddValue("Condition", this.Condition);
            info.AddValue("IsUse", this.IsUse);
            // The channels are stored as bytes and read back with GetInt32. For example, stored
            // values 255, 0, 128, 0 rebuild the colour as Color.FromArgb(255, 0, 128, 0).
            info.AddValue("ColorA", this.Color.A);
            info.AddValue("ColorR", this.Color.R);
            info.AddValue("ColorG", this.Color.G);
            info.AddValue("ColorB", this.Color.B);
        }
    }
   
}
