using System;

namespace CyleVia.Connection
{
    /// <summary>
    ///  Класс, отвечающий за конфигурационные данные FIX - соединения
    /// </summary>
    public class FixConnectorConfig
    {
        /// <summary>
        ///  Версия FIX - протокола
        /// </summary>
        private string _fixString;
        /// <summary>
        ///  IP-адрес, на который перенаправляются FIX - пакеты
        /// </summary>
        private string _fixIp;
        /// <summary>
        ///  Идентификатор отправителя
        /// </summary>
        private string _senderComputerId;
        /// <summary>
        ///  Пароль для FIX - соединения
        /// </summary>
        private string _password;
        /// <summary>
        ///  Порт FIX - торгов по облигациям/акциям
        /// </summary>
        private Int32 _fondMFixTradePort;
        /// <summary>
        ///  Порт входящего потока сделок по облигациям/акциям
        /// </summary>
        private Int32 _fondMFixTradeCapturePort;
        /// <summary>
        ///  Порт для приёма извещений по облигациям/акциям
        /// </summary>
        private Int32 _fondDropCopyPort;
        /// <summary>
        ///  Порт FIX - торгов по валюте
        /// </summary>
        private Int32 _currMFixTradePort;
        /// <summary>
        ///  Порт входящего потока сделок по валюте
        /// </summary>
        private Int32 _currMFixTradeCapturePort;
        /// <summary>
        ///  Порт для приёма извещений по валютным инструментам
        /// </summary>
        private Int32 _currDropCopyPort;

        /// <summary>
        ///  TargetCompID FIX - торгов по облигациям/акциям
        /// </summary>
        private string _fondMFixTadeTargetCompId;
        /// <summary>
        ///  TargetCompID входящего потока сделок по облигациям/акциям
        /// </summary>
        private string _fondMFixTradeCaptureTargetCompId;
        /// <summary>
        ///  TargetCompID приёма извещений по облигациям/акциям
        /// </summary>
        private string _fondDropCopyTargetCompId;
        /// <summary>
        ///  TargetCompID FIX - торгов по валюте
        /// </summary>
        private string _currMFixTradeTargetCompId;
        /// <summary>
        ///  TargetCompID входящего потока сделок по валюте
        /// </summary>
        private string _currMFixTradeCaptureTargetCompId;
        /// <summary>
        ///  TargetCompID для приёма извещений по валютным инструментам
        /// </summary>
        private string _currDropCopyTargetCompId;


        /// <summary>
        ///  Период передачи тестового запроса (пульса)
        /// </summary>
        private UInt32 _heartbeatInterval;
        private bool _addressSameAsSpot;
        #region Public properties

        /// <summary>
        /// Plain get/set pair with no validation, so every value the caller assigns is stored as
        /// is; null, empty or malformed strings reach the reader unchanged.
        /// </summary>
        public string FixString
        {
            get { return _fixString; }
            set { _fixString = value; }
        }

        /// <summary>
        /// Holds the address as text only; nothing here parses or checks it, so a bad value
        /// surfaces only when a connection is attempted.
        /// </summary>
        public string FixIp
        {
            get { return _fixIp; }
            set { _fixIp = value; }
        }

        public string SenderComputerID
        {
            get { return _senderComputerId; }
            set { _senderComputerId = value; }
        }

        /// <summary>
        /// Kept in memory as an ordinary string and returned unchanged by the getter, so anything
        /// that logs or serialises this object exposes it.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Ports are stored as signed int and never range-checked, so zero, negative or values
        /// above 65535 are accepted and only fail later at connect time.
        /// </summary>
        public int FondMFixTradePort
        {
            get { return _fondMFixTradePort; }
            set { _fondMFixTradePort = value; }
        }

        public int FondMFixTradeCapturePort
        {
            get { return _fondMFixTradeCapturePort; }
            set { _fondMFixTradeCapturePort = value; }
        }

        public int FondDropCopyPort
        {
            get { return _fondDropCopyPort; }
            set { _fondDropCopyPort = value; }
        }

        public int CurrMFixTradePort
        {
            get { return _currMFixTradePort; }
            set { _currMFixTradePort = value; }
        }

        public int CurrMFixTradeCapturePort
        {
            get { return _currMFixTradeCapturePort; }
            set { _currMFixTradeCapturePort = value; }
        }

        public int CurrDropCopyPort
        {
            get { return _currDropCopyPort; }
            set { _currDropCopyPort = value; }
        }

        /// <summary>
        /// Backed by a field spelled differently from the property; renaming either one must keep
        /// the two in step.
        /// </summary>
        public string FondMFixTradeTargetCompID
        {
            get { return _fondMFixTadeTargetCompId; }
            set { _fondMFixTadeTargetCompId = value; }
        }

        public string FondMFixTradeCaptureTargetCompID
        {
            get { return _fondMFixTradeCaptureTargetCompId; }
            set { _fondMFixTradeCaptureTargetCompId = value; }
        }

        public string FondDropCopyTargetCompID
        {
            get { return _fondDropCopyTargetCompId; }
            set { _fondDropCopyTargetCompId = value; }
        }

        /// <summary>
        /// Securities and currency markets each carry three separate port and target identifier
        /// pairs; mixing up a pair sends a session to the wrong target.
        /// </summary>
        public string CurrMFixTradeTargetCompID
        {
            get { return _currMFixTradeTargetCompId; }
            set { _currMFixTradeTargetCompId = value; }
        }

        public string CurrMFixTradeCaptureTargetCompID
        {
            get { return _currMFixTradeCaptureTargetCompId; }
            set { _currMFixTradeCaptureTargetCompId = value; }
        }

        public string CurrDropCopyTargetCompID
        {
            get { return _currDropCopyTargetCompId; }
            set { _currDropCopyTargetCompId = value; }
        }

        /// <summary>
        /// Unsigned, so negative intervals cannot be stored, but zero is accepted and nothing here
        /// enforces a minimum.
        /// </summary>
        public uint HeartbeatInterval
        {
            get { return _heartbeatInterval; }
            set { _heartbeatInterval = value; }
        }
        #endregion

        /// <summary> Сессии фондового рынка идут по адресам и портам валютного </summary>
        public bool AddressSameAsSpot
        {
            get { return _addressSameAsSpot; }
            set { _addressSameAsSpot = value; }
        }
    }
}
