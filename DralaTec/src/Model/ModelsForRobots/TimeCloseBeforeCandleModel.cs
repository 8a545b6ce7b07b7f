/*
 * Holds timing settings for a robot: second counts, a close-type string, parallel-named start and
 * end time lists with descriptions, and a restoration check flag with its period. Each property
 * with a backing field raises a property-change notification with its own name when set. Copy and
 * the copy constructor duplicate the saved settings into fresh lists, while the SerializationInfo
 * constructor reads them back by property name. LastCandleCheckRestore and IsRostorePos are
 * XmlIgnore runtime state that neither Copy nor the reading constructor touches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    [Serializable]
    public class TimeCloseBeforeCandleModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Second counts are read back unchanged by the getters below; no range is checked, so zero
        /// or negative values pass through as given.
        /// </summary>
        private int _secondBeforeCloseCandleForOpenPos;
        private int _secondBeforeCloseCandleForClosePos;

        private int _secondsDurationFixClose;

        private string _typeByClose;

        /// <summary>
        /// TimeStart, TimeEnd and Description start empty from the parameterless constructor but
        /// can be null after the copy or reading constructors.
        /// </summary>
        private List<DateTime> _timeStart;

        private List<DateTime> _timeEnd;

        private List<string> _description;

        private bool _isCheckRestorationPos;

        private int _checkPeriodRestorationPos;

        /// <summary>
        /// Time opening positions
        /// </summary>
        public int SecondBeforeCloseCandleForOpenPos
        {
            get { return _secondBeforeCloseCandleForOpenPos; }
            set 
            { 
                _secondBeforeCloseCandleForOpenPos = value;
                OnPropertyChanged("SecondBeforeCloseCandleForOpenPos");
            }
        }

        /// <summary>
        /// Time closing positions
        /// </summary>
        public int SecondBeforeCloseCandleForClosePos
        {
            get { return _secondBeforeCloseCandleForClosePos; }
            set 
            { 
                _secondBeforeCloseCandleForClosePos = value;
                OnPropertyChanged("SecondBeforeCloseCandleForClosePos");
            }
        }
        /// <summary>
        /// Время торгового окна, после повторного открытия свечки 
        /// </summary>
        public int SecondsDurationFixClose
        {
            get { return _secondsDurationFixClose; }
            set 
            { 
                _secondsDurationFixClose = value;
                OnPropertyChanged("SecondsDurationFixClose");
            }
        }
        /// <summary>
        /// По какому типу закрытия свечи работать параметры: ClosePrice
        /// </summary>
        public string TypeByClose
        {
            get { return _typeByClose; }
            set 
            { 
                _typeByClose = value;
                OnPropertyChanged("TypeByClose");
            }
        }
        /// <summary>
        /// Время начала работы торгов
        /// </summary>
        public List<DateTime> TimeStart
        {
            get { return _timeStart; }
            set 
            { 
                _timeStart = value;
                OnPropertyChanged("TimeStart");
            }
        }

        /// <summary>
        /// Время конца работы торгов
        /// </summary>
        public List<DateTime> TimeEnd
        {
            get { return _timeEnd; }
            set 
            { 
                _timeEnd = value;
                OnPropertyChanged("TimeEnd");
            }
        }

        public List<string> Description
        {
            get { return _description; }
            set 
            { 
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public bool IsCheckRestorationPos
        {
            get { return _isCheckRestorationPos; }
            set 
            { 
                _isCheckRestorationPos = value;
                OnPropertyChanged("IsCheckRestorationPos");
            }
        }

        public int CheckPeriodRestorationPos
        {
            get { return _checkPeriodRestorationPos; }
            set 
            { 
                _checkPeriodRestorationPos = value;
                OnPropertyChanged("CheckPeriodRestorationPos");
            }
        }

        /// <summary>
        /// Not written by XmlSerializer and not copied by Copy, so it starts at zero in every new
        /// instance, copies included.
        /// </summary>
        [XmlIgnore]
        public int LastCandleCheckRestore { get; set; }

        /// <summary>
        /// The initializer runs in every constructor, so copied and deserialized instances also
        /// start with true, whatever the source held.
        /// </summary>
        [XmlIgnore]
        public bool IsRostorePos { get; set; } = true;


        /// <summary>
        /// The base writes every public property without XmlIgnore under its own name, which are
        /// the names the reading constructor below asks for.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Delegates entirely to the base; the reading constructor below expects the keys it
            // asks for, and GetValue throws SerializationException for any key that is missing.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Only this constructor allocates empty lists; the others leave them to Copy or to the
        /// stored values.
        /// </summary>
        public TimeCloseBeforeCandleModel()
        {
            TimeStart = new List<DateTime>();
            TimeEnd = new List<DateTime>();
            Description = new List<string>();
        }

        /// <summary>
        /// Does not chain to the parameterless constructor; Copy sets every saved field, and a null
        /// argument throws NullReferenceException on the first read.
        /// </summary>
        public TimeCloseBeforeCandleModel(TimeCloseBeforeCandleModel tim)
        {
            this.Copy(tim);
        }

        /// <summary>
        /// TimeStart, TimeEnd and Description are copied into new lists, so an edit through either
        /// object does not show in the other.
        /// </summary>
        public void Copy(TimeCloseBeforeCandleModel tim)
        {
            // Scalars and the TypeByClose string are assigned directly; strings are immutable, so
            // sharing the reference cannot let one object change the other's value.
            this.SecondBeforeCloseCandleForOpenPos = tim.SecondBeforeCloseCandleForOpenPos;
            this.SecondBeforeCloseCandleForClosePos = tim.SecondBeforeCloseCandleForClosePos;

            this.SecondsDurationFixClose = tim.SecondsDurationFixClose;
            this.TypeByClose = tim.TypeByClose;
            // A null source list stays null rather than becoming empty, so readers of the copy
            // must still handle null.
            this.TimeStart = tim.TimeStart == null ? null : new List<DateTime>(tim.TimeStart);
            this.TimeEnd = tim.TimeEnd == null ? null : new List<DateTime>(tim.TimeEnd);
            this.Description = tim.Description == null ? null : new List<string>(tim.Description);

            this.IsCheckRestorationPos = tim.IsCheckRestorationPos;
            this.CheckPeriodRestorationPos = tim.CheckPeriodRestorationPos;
        }


        // Загрузка для последующего сохранения
        public TimeCloseBeforeCandleModel(SerializationInfo info, StreamingContext context)
        {
            // With null info the object is left with zero values, null lists and IsRostorePos
            // true, since no other constructor runs.
            if (info == null)
            {
                return;
            }

            // Each key matches the property name; renaming a property without changing its key
            // here stops saved data from being read back.
            this.SecondBeforeCloseCandleForOpenPos = (int)info.GetValue("SecondBeforeCloseCandleForOpenPos", typeof(int));
            this.SecondBeforeCloseCandleForClosePos = (int)info.GetValue("SecondBeforeCloseCandleForClosePos", typeof(int));

            this.SecondsDurationFixClose = (int)info.GetValue("SecondsDurationFixClose", typeof(int));
            this.TypeByClose = (string)info.GetValue("TypeByClose", typeof(string));
            // The lists are cast from whatever was stored, so a saved null list stays null.
            this.TimeStart = (List<DateTime>)info.GetValue("TimeStart", typeof(List<DateTime>));
            this.TimeEnd = (List<DateTime>)info.GetValue("TimeEnd", typeof(List<DateTime>));
            this.Description = (List<string>)info.GetValue("Description", typeof(List<string>));

            this.IsCheckRestorationPos = (bool)info.GetValue("IsCheckRestorationPos", typeof(bool));
            this.CheckPeriodRestorationPos = (int)info.GetValue("CheckPeriodRestorationPos", typeof(int));

        }

    }
}
