/*
 * Describes one scenario by its name, symbol, source folder and file name, along with a robot
 * account, terminal name, number and PositionInCycle, and writes it to an XML file.
 * AddScenariesToLib copies the name and symbol and a split source path from a ScenariesInstruments
 * item, and Save serializes the whole object with XmlSerializer. Comment, Load, Check and the
 * instrument list are marked XmlIgnore, so they never reach the saved XML.
 */
using System;
using System.Collections.Generic;
using BelbeNor.Models.Structure;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace BelbeNor.Models.Model
{
    [Serializable]
    public class ScenariesModel : ViewModelBase, ISerializable
    {
        #region private Field

        private bool _check;
        private String _nameScenario;
        private String _symbol;
        private String _source;
        private String _fileName;
        private String _comment;
        private int _load;
        #endregion

        #region public Propriety

        [XmlIgnore]
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
               
            }
        }

        [XmlIgnore]
        public int Load
        {
            get { return _load; }
            set
            {
                _load = value;
         
            }
        }

        [XmlIgnore]
        public bool Check
        {
            get { return _check; }
            set
            {
                _check = value;
                
            }
        }

        public string NameScenario
        {
            get { return _nameScenario; }
            set
            {
                _nameScenario = value;
             
            }
        }

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                
            }
        }

        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
                
            }
        }

         public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
               
            }
        }
        /// <summary>
        /// Instruments of the scenario; the last one added is the scenario's own.
        /// </summary>
        [XmlIgnore]
        public List<ScenariesInstruments> ScenariesInstruments { get; } = new List<ScenariesInstruments>();

        /// <summary>
        /// Takes the scenario's name, symbol, source and file from the added instrument.
        /// </summary>
        public void AddScenariesToLib(ScenariesInstruments scenaries)
        {
            NameScenario = scenaries.NameScenaries;
            Symbol = scenaries.Symbol;
            // The path is split at its last backslash: C:\data\eurusd.csv gives Source C:\data and
            // FileName eurusd.csv. With no backslash LastIndexOf returns -1 and Substring(0, -1)
            // throws ArgumentOutOfRangeException, after the name and symbol are already set.
            var index = scenaries.SourceDataPath.LastIndexOf('\\');
            Source = scenaries.SourceDataPath.Substring(0, index);
            FileName = scenaries.SourceDataPath.Substring(index + 1);
        }
        #endregion

        #region Робот сценария

        /// <summary>
        /// Unlike Comment, Load and Check, the members of this region carry no XmlIgnore, so Save
        /// writes all of them.
        /// </summary>
        public int NumberScenries { get; set; }

        /// <summary>
        /// Робот, который торгует по сценарию
        /// </summary>
        public RobotAccount Account { get; set; }

        public string TerminalName { get; set; }

        /// <summary>
        /// Место робота в цикле роботов терминала
        /// </summary>
        public int PositionInCycle { get; set; }

        /// <summary>
        /// Записать сценарий в файл XML
        /// </summary>
        public void Save(string file)
        {
            // The serializer is built from the runtime type, so a derived class is written with
            // its own members; File.Create overwrites any existing file, and the stream is closed
            // even if serialization throws.
            using (var stream = System.IO.File.Create(file))
                new XmlSerializer(GetType()).Serialize(stream, this);
        }

        #endregion

       #region ctor

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build the type when saving.
        /// </summary>
        public ScenariesModel()
        {
            
        }

        public ScenariesModel(SerializationInfo info, StreamingContext context)

        {
           
        }

        #endregion
        
        #region ISerialization

        public void GetObjectData(SerializationInfo info, StreamingContext context)

        {
           
        }
        #endregion

       
    }
}
