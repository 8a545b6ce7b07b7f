using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Terminals;

namespace Adapter.SuppliesData
{
    /// <summary>
    /// Connection entry shown in the list. Members marked XmlIgnore hold live state only and are
    /// rebuilt at run time instead of being read from the saved file.
    /// </summary>
    [Serializable]
    public partial class SuppliesModel : ViewModelBase, ITerminalInfo, ISerializable
    {
        private string _login;
        private string _password;
        private string _version;
        private bool _saveLoginInfo;
        private bool _autoConnect;

        private ObservableCollection<AccountsPair> _accountsPairs;
        private string _accountsString;

        private bool _isConnect;

        private bool _isUse;

        private string _comment;

        private string _terminal;
        private string _typeTerminal;
        private string _addInfo;

        private string _colorStatusConnection;

        private double _totalSecond;
        private int _curCounTransaction;

        public string Login
        {
            get { return _login; }
            set { SetProperty("Login", out _login, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty("Password", out _password, value); }
        }

        public string Version
        {
            get { return _version; }
            set { SetProperty("Version", out _version, value); }
        }

        public bool SaveLoginInfo
        {
            get { return _saveLoginInfo; }
            set { SetProperty("SaveLoginInfo", out _saveLoginInfo, value); }
        }

        public bool AutoConnect
        {
            get { return _autoConnect; }
            set { SetProperty("AutoConnect", out _autoConnect, value); }
        }

        public string NameConnection
        {
            get { return _nameConnection; }
            set { SetProperty("NameConnection", out _nameConnection, value); }
        }

        public string Type
        {
            get { return _type; }
            set { SetProperty("Type", out _type, value); }
        }

        private string _nameConnection;
        private string _type;

        #region Не сохраняемое в файл

        /// <summary>
        /// Status colour for display. It is recomputed from the live state and never saved.
        /// </summary>
        [XmlIgnore]
        public string ColorStatusConnection
        {
            get { return _colorStatusConnection; }
            set { SetProperty("ColorStatusConnection", out _colorStatusConnection, value); }
        }

        [XmlIgnore]
        public string AddInfo
        {
            get { return _addInfo; }
            set { SetProperty("AddInfo", out _addInfo, value); }
        }

        #endregion

        #region terminalInfo

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", out _name, value); }
        }

        public string Path
        {
            get { return _path; }
            set { SetProperty("Path", out _path, value); }
        }

        public ObservableCollection<AccountsPair> AccountsPairs
        {
            get { return _accountsPairs; }
            set { SetProperty("AccountsPairs", out _accountsPairs, value); }
        }

        public string AccountsString
        {
            get { return _accountsString; }
            set { SetProperty("AccountsString", out _accountsString, value); }
        }

        /// <summary>
        /// Not saved, so every loaded entry starts as false (not connected), whatever it was when
        /// saved.
        /// </summary>
        [XmlIgnore]
        public bool IsConnect
        {
            get { return _isConnect; }
            set { SetProperty("IsConnect", out _isConnect, value); }
        }

        /// <summary>
        /// Saved with the entry, unlike IsConnect.
        /// </summary>
        public bool IsUse
        {
            get { return _isUse; }
            set { SetProperty("IsUse", out _isUse, value); }
        }

        /// <summary>
        /// Free-text note for the current session. It is dropped on save.
        /// </summary>
        [XmlIgnore]
        public string Comment
        {
            get { return _comment; }
            set { SetProperty("Comment", out _comment, value); }
        }

        private string _name;
        private string _path;

        public string Terminal
        {
            get { return _terminal; }
            set { SetProperty("Terminal", out _terminal, value); }
        }

        public string TypeTerminal
        {
            get { return _typeTerminal; }
            set { SetProperty("TypeTerminal", out _typeTerminal, value); }
        }

        #endregion

        /// <summary>
        /// Per-session counters. They are not saved and start at zero after a load.
        /// </summary>
        [XmlIgnore]
        public double TotalSecond
        {
            get { return _totalSecond; }
            set { SetProperty("TotalSecond", out _totalSecond, value); }
        }

        [XmlIgnore]
        public int CurCounTransaction
        {
            get { return _curCounTransaction; }
            set { SetProperty("CurCounTransaction", out _curCounTransaction, value); }
        }

        #region ISerializable

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs to build entries on load.
        /// </summary>
        public SuppliesModel()
        {

        }

        public SuppliesModel(SerializationInfo info, StreamingContext context)
        {

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }

        #endregion
    }
}
