/*
 * Holds the Plaza2 connection settings together with the cGate entries kept in Users. Save writes
 * the settings object and the Users list to two separate XML files in one directory, through
 * HistoryPlaza2. Rebuilding the full state therefore needs both HistoryPlaza2.Load and
 * LoadCgateItems, with the loaded entries assigned back to Users.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Adapter.Plaza2.Model;
using BelbeNor;

namespace Adapter.Plaza2.Settings
{
    [Serializable]
    public class SettingPlaza2 : ISerializable
    {
        private string _login;
        private string _password;
        private int _id;
        private DateTime _dateUpdateId;
        private bool _isOption;
        private string _typeData;

        /// <summary> Autoconnect</summary>
        public bool IsAutoConnect { get; set; }
        /// <summary> Time Start Reconnect</summary>
        public DateTime TimeStartReconnect { get; set; }
        /// <summary> Time End Reconnect</summary>
        public DateTime TimeStopReconnect { get; set; }
        /// <summary> Date Update Id</summary>
        public DateTime DateUpdateId
        {
            // DateUpdateId, Login, Id, IsOption and TypeData are plain field-backed properties
            // with no notification or validation, and all of them are written to the settings
            // file.
            get { return _dateUpdateId; }
            set { _dateUpdateId = value; }
        }
        /// <summary> Login</summary>
        public string Login
        {
            get { return _login; }
            set { _login = value; }
        }
        /// <summary> Password</summary>
        [XmlIgnore]
        public string Password
        {
            // Password is XmlIgnore, so it is never written to the settings file and is null after
            // a load until set again.
            get { return _password; }
            set { _password = value; }
        }
        /// <summary> Id</summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary> IsOption</summary>
        public bool IsOption
        {
            get { return _isOption; }
            set { _isOption = value; }
        }
        /// <summary> Type Data</summary>
        public string TypeData
        {
            get { return _typeData; }
            set { _typeData = value; }
        }

        /// <summary/>
        /// <summary> Потоки CGate, которые читает коннектор </summary>
        public System.Collections.ObjectModel.ObservableCollection<Adapter.Plaza2.Model.CGate.StreamCGateModel> StreamsCGate { get; set; } =
            new System.Collections.ObjectModel.ObservableCollection<Adapter.Plaza2.Model.CGate.StreamCGateModel>();

        /// <summary> Подключения (хранятся отдельным файлом) </summary>
        [XmlIgnore]
        public System.Collections.Generic.List<CgateItem> Users { get; set; } = new System.Collections.Generic.List<CgateItem>();

        /// <summary> Сдвиг времени сервера от местного, секунды </summary>
        public int ShiftServerTime { get; set; }

        /// <summary>
        /// Writes the settings first and then Users, both into the directory named by path. If
        /// Users has been set to null, SetXmlData returns early and the previous entries file stays
        /// on disk unchanged.
        /// </summary>
        public void Save(string path)
        {
            var history = new HistoryPlaza2();
            history.Save(this, path);
            history.SaveCgateItems(Users, path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
