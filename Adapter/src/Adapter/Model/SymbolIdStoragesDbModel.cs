/*
 * Plain serializable record for one symbol. It holds an integer IdSymbol, the Symbol and ClassCode
 * strings, a SecId, and two long counters named LastNumberTick and LastNumberOrdersLog. Every
 * property is a direct wrapper over its field.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Adapter.Model
{
    /// <summary>
    /// Because ISerializable is implemented, formatter-based serialization relies on GetObjectData
    /// and the (SerializationInfo, StreamingContext) constructor rather than on automatic field
    /// copying, so any new field needs handling in both.
    /// </summary>
    [Serializable()]
    public class SymbolIdStoragesDbModel : ISerializable
    {
        private int _idSymbol;
        private string _symbol;
        private string _classCode;
        private int _secId;
        private long _lastNumberTick;
        private long _lastNumberOrdersLog;

        public int IdSymbol
        {
            get { return _idSymbol; }
            set { _idSymbol = value; }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public string ClassCode
        {
            get { return _classCode; }
            set { _classCode = value; }
        }

        public int SecId
        {
            get { return _secId; }
            set { _secId = value; }
        }

        /// <summary>
        /// Both counters are long and start at 0 on a new instance.
        /// </summary>
        public long LastNumberTick
        {
            get { return _lastNumberTick; }
            set { _lastNumberTick = value; }
        }

        public long LastNumberOrdersLog
        {
            get { return _lastNumberOrdersLog; }
            set { _lastNumberOrdersLog = value; }
        }

        public SymbolIdStoragesDbModel()
        {            
        }

        public SymbolIdStoragesDbModel(SerializationInfo info, StreamingContext context)
        {
  
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {            
        }
    }
}
