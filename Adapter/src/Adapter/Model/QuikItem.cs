/*
 * Holds the settings and live state of one terminal connection as a view-model item that also
 * implements ITerminalInfo. XmlSerializer writes and reads only the properties without
 * [XmlIgnore]: Name, Path, Terminal, TypeTerminal, IsUse, GuidAccountsPair, AccountsPairs and
 * AccountsString. The [XmlIgnore] properties hold runtime status such as connection flags, the
 * status colour, comment, extra info and transaction timing. Each property wraps one field, and
 * its setter only assigns that field.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.Terminals;
using BelbeNor.Table;

namespace Adapter.Model
{
    /// <summary>
    /// Because the class implements ISerializable, formatter-based serialization goes through
    /// GetObjectData and the protected (SerializationInfo, StreamingContext) constructor instead of
    /// copying fields on its own, so any field that must survive that path has to be handled in
    /// those two members.
    /// </summary>
    [Serializable()]
    public class QuikItem : ViewModelBase, ISerializable, ITerminalInfo
    {
        private string _name;
        private bool _is64Bit;
        private string _path;
        private bool _isConn;
        private bool _isConnTerminalToSever;
        private ObservableCollection<AccountsPair> _accountsPairs;
        private string _accountsString;
        private Guid _guidAccountsPair;
        private bool _isConnect;
        private bool _isUse;
        private string _comment;
        private string _terminal;
        private string _typeTerminal;
        private string _addInfo;
        private string _colorStatusConnection;

        /// <summary>
        /// Transaction timing values that are kept out of XML; a new instance starts with 0.0
        /// seconds and a count of 0.
        /// </summary>
        private double _totalSecond;
        private int _curCounTransaction;


        [XmlIgnore]
        public string ColorStatusConnection
        {
            get { return _colorStatusConnection; }
            set { _colorStatusConnection = value; }
        }

        [XmlIgnore]
        public string AddInfo
        {
            get { return _addInfo; }
            set { _addInfo = value; }
        }

        [XmlIgnore]
        public bool IsConnect
        {
            get { return _isConnect; }
            set { _isConnect = value;  }
        }

        /// <summary>
        /// Unlike the connection flags around it, IsUse has no [XmlIgnore], so its value is saved
        /// and restored with the item.
        /// </summary>
        public bool IsUse
        {
            get { return _isUse; }
            set { _isUse = value; }
        }

        [XmlIgnore]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value;}
        }

        /// <summary>
        /// Имя терминала
        /// </summary>
        public string Terminal
        {
            get { return _terminal; }
            set { _terminal = value; }
        }


        /// <summary>
        /// КВиК или Транзак
        /// </summary>
        public string TypeTerminal
        {
            get { return _typeTerminal; }
            set { _typeTerminal = value; }
        }

        [XmlIgnore]
        public double TotalSecond
        {
            get { return _totalSecond; }
            set { _totalSecond = value;  }
        }

        [XmlIgnore]
        public int CurCounTransaction
        {
            get { return _curCounTransaction; }
            set { _curCounTransaction = value; }
        }


        /// <summary>
        /// Holds Guid.Empty until it is assigned.
        /// </summary>
        public Guid GuidAccountsPair
        {
            get { return _guidAccountsPair; }
            set { _guidAccountsPair = value; }
        }


        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public bool Is64Bit
        {
            get { return _is64Bit; }
            set { _is64Bit = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        [XmlIgnore]
        public bool IsConnTerminalToSever
        {
            get { return _isConnTerminalToSever; }
            set { _isConnTerminalToSever = value; }
        }

        [XmlIgnore]
        public bool IsConn
        {
            get { return _isConn; }
            set { _isConn = value; }
        }

        /// <summary>
        /// Starts as null because no constructor creates it, so a caller must assign a collection
        /// before adding pairs to it.
        /// </summary>
        public ObservableCollection<AccountsPair> AccountsPairs
        {
            get { return _accountsPairs; }
            set { _accountsPairs = value; }
        }

        public string AccountsString
        {
            get { return _accountsString; }
            set { _accountsString = value; }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild items when it reads
        /// saved XML.
        /// </summary>
        public QuikItem()
        {
            DispatcherHelper.Init();
        }

        protected QuikItem(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
