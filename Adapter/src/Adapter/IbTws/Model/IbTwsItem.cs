/*
 * Holds one terminal connection's settings (address, port, path, name, terminal type and account
 * list) together with runtime display values such as connection color, comment, elapsed seconds
 * and transaction count. Every property setter passes its own backing field to the base class's
 * RaiseAndSetIfChanged. The runtime values are marked XmlIgnore, so XML serialization writes only
 * the settings. ISerializable support is left entirely to the base class, through the protected
 * constructor and GetObjectData.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BelbeNor.Table;
using BelbeNor.Terminals;

namespace Adapter.IbTws.Model
{
    public class IbTwsItem : BelbeNor.ViewModelBase, ISerializable, ITerminalInfo
    {
        private string _ipAdress;

        public string IpAdress
        {
            get => _ipAdress;
            set => this.RaiseAndSetIfChanged(ref _ipAdress, value);
        }

        private int _port;
        public int Port
        {
            get => _port;
            set => this.RaiseAndSetIfChanged(ref _port, value);
        }
        private string _name;
        
        private string _path;
        public string Path
        {
            get => _path;
            set => this.RaiseAndSetIfChanged(ref _path, value);
        }

        /// <summary>
        /// XmlIgnore keeps this display value out of XML output, so it is unset after the item is
        /// loaded from XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ColorStatusConnection
        {
            get => _colorStatusConnection;
            set => this.RaiseAndSetIfChanged(ref _colorStatusConnection, value);
        }

        private string _colorStatusConnection;

        [System.Xml.Serialization.XmlIgnore]
        public string AddInfo
        {
            get => _addInfo;
            set => this.RaiseAndSetIfChanged(ref _addInfo, value);
        }

        private string _addInfo;

        public string Name { get => _name; set => this.RaiseAndSetIfChanged(ref _name, value); }
        private ObservableCollection<AccountsPair> _accountsPairs;
        /// <summary>
        /// There is no initializer, so the collection stays null until a caller assigns one.
        /// </summary>
        public ObservableCollection<AccountsPair> AccountsPairs { get => _accountsPairs; set => this.RaiseAndSetIfChanged(ref _accountsPairs, value); }
        private string _accountsString;
        public string AccountsString { get => _accountsString; set => this.RaiseAndSetIfChanged(ref _accountsString, value); }
        /// <summary>
        /// Starts true, so a new item counts as connected until told otherwise; because IsConnect
        /// is XmlIgnored, it goes back to true after loading from XML.
        /// </summary>
        private bool _isConnect = true;
        
        /// <summary>
        /// Defaults to true; unlike IsConnect it is written to XML, so a saved false survives a
        /// reload.
        /// </summary>
        private bool _isUse = true;
        /// <summary>
        /// Соединение активно и терминал должен подключаться к системе
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsConnect { get => _isConnect; set => this.RaiseAndSetIfChanged(ref _isConnect, value); }
        /// <summary>
        /// Соединение с терминалом выбранно и терминал должен подключаться к системе
        /// </summary>
        public bool IsUse { get => _isUse; set => this.RaiseAndSetIfChanged(ref _isUse, value); }
        private string _comment;
        [System.Xml.Serialization.XmlIgnore]
        public string Comment { get => _comment; set => this.RaiseAndSetIfChanged(ref _comment, value); }
        private string _terminal;
        public string Terminal { get => _terminal; set => this.RaiseAndSetIfChanged(ref _terminal, value); }
        private string _typeTerminal;
        public string TypeTerminal { get => _typeTerminal; set => this.RaiseAndSetIfChanged(ref _typeTerminal, value); }

        /// <summary>
        /// Runtime-only value; like CurCounTransaction it is left out of XML and is zero again
        /// after loading from XML.
        /// </summary>
        private double _totalSecond;

        [System.Xml.Serialization.XmlIgnore]
        public double TotalSecond
        {
            get { return this._totalSecond; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._totalSecond, value);
            }
        }

        private int _curCounTransaction;

        [System.Xml.Serialization.XmlIgnore]
        public int CurCounTransaction
        {
            get { return this._curCounTransaction; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._curCounTransaction, value);
            }
        }

        /// <inheritdoc />
        public IbTwsItem()
        {
        }

        /// <inheritdoc />
        protected IbTwsItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Implementation of ISerializable

        /// <inheritdoc />
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base class writes values here, and this class adds none of its own fields.
            // Because the class lists ISerializable again, a call through the interface maps to
            // this hiding method rather than the base one.
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
