/*
 * Holds the summary of one test session for binding: a session directory, a strategy kept both as
 * a name and as an object, the collection of single tests, a color code and three counters. Each
 * property setter stores the value and then calls OnPropertyChanged with no equality check, so
 * assigning an equal value still makes the call. Nothing here derives Sucsess, Fail or CountTest
 * from the collection, so callers must set them.
 */
using ModulSolution.Model.UnitTestModels;
using DralaTec.Model;
using BelbeNor;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;

namespace ModulSolution.Model.UnitTestModels
{
    public class UnitTestInfoModel : ViewModelBase, ISerializable
    {
        private String _directory;
        private String _stratetgyName;
        /// <summary>
        /// The Stratetgy property is marked XmlIgnore, so an XmlSerializer round trip leaves this
        /// null while StratetgyName is kept.
        /// </summary>
        private StratetgyItem _stratetgy;
        /// <summary>
        /// Starts null because neither constructor creates a collection, so a caller must assign
        /// one before adding tests.
        /// </summary>
        private ObservableCollection<UnitTestModel> _unitTestModels;
        private Int32 _color;
        private Int32 _sucsess;
        private Int32 _fail;
        private Int32 _countTest;

        /// <summary>
        /// Директория сессии
        /// </summary>
        public string Directory
        {
            get
            {
                return _directory;
            }
            set
            {
                _directory = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Имя стратегии
        /// </summary>
        public string StratetgyName
        {
            get
            {
                return _stratetgyName;
            }

            set
            {
                _stratetgyName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Стратегия
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public StratetgyItem Stratetgy
        {
            get { return _stratetgy; }
            set
            {
                _stratetgy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Список тестов
        /// </summary>
        public ObservableCollection<UnitTestModel> UnitTestModels
        {
            get { return _unitTestModels; }
            set
            {
                _unitTestModels = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Цвет
        /// </summary>
        public Int32 Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Кол-во успешных тестов
        /// </summary>
        public Int32 Sucsess
        {
            get
            {
                return _sucsess;
            }

            set
            {
                _sucsess = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Количество не успешных тестов
        /// </summary>
        public Int32 Fail
        {
            get
            {
                return _fail;
            }

            set
            {
                _fail = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Кол-во тестов
        /// </summary>
        public Int32 CountTest
        {
            get
            {
                return _countTest;
            }

            set
            {
                _countTest = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one leaves references null
        /// and counters at zero.
        /// </summary>
        public UnitTestInfoModel()
        {
        }

        /// <summary>
        /// Десериализация
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>

        protected UnitTestInfoModel(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Writes a single entry, the test collection under the key "UnitTestModels". Directory,
        /// strategy name, color and counters are not written, and the deserialization constructor
        /// reads no keys, so an object built through this path has every field at its default.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null collection is stored as null, and each contained UnitTestModel is handled by
            // its own GetObjectData.
            info.AddValue("UnitTestModels", _unitTestModels);
        }
    }
}
