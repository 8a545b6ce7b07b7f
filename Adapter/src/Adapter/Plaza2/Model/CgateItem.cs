/*
 * Holds one cGate connection entry, made of saved setup values and runtime-only state such as
 * connection status and parsing context. Every setter stores its value and then calls
 * OnPropertyChanged with the property's own name. It never compares the old and new values, so
 * assigning the same value again still notifies. Properties marked XmlIgnore are left out when
 * XmlHistoryPlaza2 writes the entry list. Only the remaining public read-write properties survive
 * a save and reload, through HistoryPlaza2.SaveCgateItems and LoadCgateItems.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Terminals;

namespace Adapter.Plaza2.Model
{
    /// <summary> Класс для работы с cGate</summary>
    public class CgateItem : ViewModelBase, ISerializable, ITerminalInfo
    {
        /// <summary> Использовать журнал заявок </summary>
        private bool _isUseOrdersLog;
        /// <summary> Работа с опционами </summary>
        private bool _isUseOption;
        /// <summary> Работа с тестовым полигоном </summary>
        private bool _isTestPoligon;
        private string _name;
        private string _path;
        /// <summary>
        /// Starts as null and nothing in this class creates the collection, so AccountsPairs and
        /// Accounts both return null until a collection is assigned.
        /// </summary>
        private ObservableCollection<AccountsPair> _accountsPairs;
        private string _accountsString;
        private bool _isConnect;
        private bool _isUse;
        private string _comment;
        private string _terminal;
        private string _typeTerminal;
        private string _addInfo;
        private string _colorStatusConnection;

        /// <summary> Использовать журнал заявок </summary>
        public bool IsUseOrdersLog
        {
            get { return _isUseOrdersLog; }
            set
            {
                _isUseOrdersLog = value;
                OnPropertyChanged("IsUseOrdersLog");
            }
        }

        /// <summary> Работа с опционами </summary>
        public bool IsUseOption
        {
            get { return _isUseOption; }
            set
            {
                _isUseOption = value;
                OnPropertyChanged("IsUseOption");
            }
        }

        /// <summary> Работа с тестовым полигоном </summary>
        public bool IsTestPoligon
        {
            get { return _isTestPoligon; }
            set
            {
                _isTestPoligon = value;
                OnPropertyChanged("IsTestPoligon");
            }
        }

        /// <summary>
        /// ColorStatusConnection, AddInfo, IsConnect and Comment are XmlIgnore, so after a reload
        /// they are null or false and must be filled in again at run time.
        /// </summary>
        [XmlIgnore]
        public string ColorStatusConnection
        {
            get { return _colorStatusConnection; }
            set
            {
                _colorStatusConnection = value;
                OnPropertyChanged("ColorStatusConnection");
            }
        }

        [XmlIgnore]
        public string AddInfo
        {
            get { return _addInfo; }
            set
            {
                _addInfo = value;
                OnPropertyChanged("AddInfo");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                OnPropertyChanged("Path");
            }
        }

        /// <summary>
        /// Assigning a new collection notifies under AccountsPairs, but adding or removing pairs
        /// inside the existing collection does not pass through this setter.
        /// </summary>
        public ObservableCollection<AccountsPair> AccountsPairs
        {
            get { return _accountsPairs; }
            set
            {
                _accountsPairs = value;
                OnPropertyChanged("AccountsPairs");
            }
        }

        public string AccountsString
        {
            get { return _accountsString; }
            set
            {
                _accountsString = value;
                OnPropertyChanged("AccountsString");
            }
        }

        [XmlIgnore]
        public bool IsConnect
        {
            get { return _isConnect; }
            set
            {
                _isConnect = value;
                OnPropertyChanged("IsConnect");
            }
        }

        /// <summary>
        /// IsUse is saved while IsConnect is not, so whether an entry is enabled survives a restart
        /// but its connection state does not.
        /// </summary>
        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                OnPropertyChanged("IsUse");
            }
        }

        [XmlIgnore]
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Terminal and TypeTerminal are stored as given, with no check on their text or against
        /// each other.
        /// </summary>
        public string Terminal
        {
            get { return _terminal; }
            set
            {
                _terminal = value;
                OnPropertyChanged("Terminal");
            }
        }

        public string TypeTerminal
        {
            get { return _typeTerminal; }
            set
            {
                _typeTerminal = value;
                OnPropertyChanged("TypeTerminal");
            }
        }

        /// <summary>
        /// TotalSecond and CurCounTransaction are plain auto-properties, so changing them raises no
        /// notification, and neither is saved.
        /// </summary>
        [XmlIgnore]
        public double TotalSecond { get; set; }

        [XmlIgnore]
        public int CurCounTransaction { get; set; }

        /// <summary> Журнал заявок, опционы и счета под именами окна добавления терминала </summary>
        [XmlIgnore]
        public bool IsOrdersLog { get { return IsUseOrdersLog; } set { IsUseOrdersLog = value; } }

        /// <summary>
        /// IsOption forwards to IsUseOption, and IsOrdersLog above forwards to IsUseOrdersLog. A
        /// change through either alias therefore notifies under the underlying name, never the
        /// alias name. Both aliases are XmlIgnore, so each flag is written once.
        /// </summary>
        [XmlIgnore]
        public bool IsOption { get { return IsUseOption; } set { IsUseOption = value; } }

        /// <summary>
        /// Returns the same collection instance that AccountsPairs holds, not a copy. Replacing
        /// AccountsPairs changes what Accounts returns, yet only an AccountsPairs notification is
        /// raised.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<AccountsPair> Accounts => AccountsPairs;

        /// <summary> Поля записи потока, ожидающей разбора (Data.CreateStreamCGate) </summary>
        [XmlIgnore]
        public System.Collections.Generic.List<Adapter.Plaza2.Model.CGate.FieldMessage> Fields { get; set; }

        /// <summary> Раздел записи и поток, из которого она пришла </summary>
        [XmlIgnore]
        public string TableName { get; set; }

        /// <summary>
        /// Fields, TableName and Stream are plain XmlIgnore auto-properties with no notification.
        /// They are never saved, so a reloaded entry has them at null.
        /// </summary>
        [XmlIgnore]
        public Adapter.Plaza2.Model.CGate.StreamCGateModel Stream { get; set; }

        /// <summary> Конструктор </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CgateItem() { }

        /// <summary/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CgateItem(SerializationInfo info, StreamingContext context) { }

        /// <summary/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
