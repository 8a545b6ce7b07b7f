using System;

namespace CyleVia.Model.Stock
{
    /// <summary>
    /// A type class used to serialize FIX logon information
    /// </summary>
    public class Logon
    {
        /// <summary>
        /// No setter validates or converts its value, so each field holds exactly what was last
        /// assigned, including null for strings.
        /// </summary>
        private string _targetCompId;
        /// <summary>
        /// Stays DateTime.MinValue until assigned; the Kind is kept as given, so local and UTC
        /// times are not told apart here.
        /// </summary>
        private DateTime _updated;
        /// <summary>
        /// Any int is accepted, including zero or negative values; the unit is whatever the caller
        /// supplies.
        /// </summary>
        private int _heartbeatInterval;
        private string _username;
        /// <summary>
        /// The password is stored and returned as plain text, so anything that serializes or logs
        /// this object carries it too.
        /// </summary>
        private string _password;
        private string _defaultAppVersionId;
        /// <summary>
        /// Gets or sets the target company Id.
        /// </summary>
        /// <value>
        /// The target company id.
        /// </value>
        public string TargetCompID
        {
            get { return _targetCompId; }
            set { _targetCompId = value; }
        }
        /// <summary>
        /// Gets or sets the logon time.
        /// </summary>
        /// <value>
        /// The logon time.
        /// </value>
        public DateTime Updated
        {
            get { return _updated; }
            set { _updated = value; }
        }
        /// <summary>
        /// Gets or sets the heartbeat interval.
        /// </summary>
        /// <value>
        /// The heartbeat interval.
        /// </value>
        public int HeartbeatInterval
        {
            get { return _heartbeatInterval; }
            set { _heartbeatInterval = value; }
        }
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username for this logon, used to identify the user
        /// </value>
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        /// <summary>
        /// Gets or sets the default application version id.
        /// </summary>
        /// <value>
        /// The default application version id.
        /// </value>
        public string DefaultAppVersionID
        {
            get { return _defaultAppVersionId; }
            set { _defaultAppVersionId = value; }
        }
    }
}
