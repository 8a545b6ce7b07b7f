/*
 * Keeps the settings for sending mail (sender, recipient, display name, server, port, SSL flag and
 * password) as properties whose setters call the base class's OnPropertyChanged only when the
 * value really changes. GetObjectData writes every property under its own name, and the
 * serialization constructor hands info and context to the base class first, then reads the same
 * names back through the setters. The password is the only value changed on the way: Protect turns
 * it into Base64 DPAPI ciphertext when written, and Unprotect turns it back into text when read.
 */
#region using

using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

#endregion

namespace BelbeNor.CommonSettings.Notice
{
    /// <summary>
    /// Настройки для работы с email
    /// </summary>
    [Serializable]
    [SecurityCritical]
    public class EmailNotice : ViewModelBase, ISerializable
    {
        #region Fields

        /// <summary>
        /// These defaults only hold for an instance made by the parameterless constructor; the
        /// serialization constructor overwrites every one of them.
        /// </summary>
        private string _mailFrom = "from@mail.ru"; // от кого
        /// <summary>
        /// Has no default, so it is null until set; Protect and Unprotect pass null through
        /// unchanged.
        /// </summary>
        private string _mailPassword;
        private int _mailPort = 25;
        private string _mailServer = "smtp.mail.ru";
        private string _mailName = "NameUser";
        /// <summary>
        /// Кому
        /// </summary>
        private string _mailTo = "to@mail.ru";
        private bool _useSsl = true;

        #endregion

        #region Properties

        /// <summary>
        /// от кого
        /// </summary>
        public string MailFrom
        {
            get { return _mailFrom; }
            set
            {
                // String comparison is by value, so setting the same text again raises no change
                // notification; every setter below follows the same pattern.
                if (value == _mailFrom) return;
                _mailFrom = value;
                OnPropertyChanged("MailFrom");
            }
        }

        /// <summary>
        /// The property holds the password as plain text in memory; only the form written by
        /// GetObjectData is encrypted.
        /// </summary>
        public string MailPassword
        {
            get { return _mailPassword; }
            set
            {
                if (value == _mailPassword) return;
                _mailPassword = value;
                OnPropertyChanged("MailPassword");
            }
        }

        public int MailPort
        {
            get { return _mailPort; }
            set
            {
                if (value == _mailPort) return;
                _mailPort = value;
                OnPropertyChanged("MailPort");
            }
        }
        /// <summary>
        /// sever
        /// </summary>
        public string MailServer
        {
            get { return _mailServer; }
            set
            {
                if (value == _mailServer) return;
                _mailServer = value;
                OnPropertyChanged("MailServer");
            }
        }
        /// <summary>
        /// Name
        /// </summary>
        public string MailName
        {
            get { return _mailName; }
            set
            {
                if (value == _mailName) return;
                _mailName = value;
                OnPropertyChanged("MailName");
            }
        }
        /// <summary>
        /// Кому
        /// </summary>
        public string MailTo
        {
            get { return _mailTo; }
            set
            {
                if (value == _mailTo) return;
                _mailTo = value;
                OnPropertyChanged("MailTo");
            }
        }
        /// <summary>
        /// Используется ssl
        /// </summary>
        public bool UseSsl
        {
            get { return _useSsl; }
            set
            {
                if (value == _useSsl) return;
                _useSsl = value;
                OnPropertyChanged("UseSsl");
            }
        }

        #endregion

        #region Constructors

        public EmailNotice()
        {
        }

        /// <summary>
        /// SerializationInfo looks values up by name, so the order of reads need not match the
        /// order of writes, but a name missing from the stream makes the Get call throw
        /// SerializationException.
        /// </summary>
        public EmailNotice(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MailFrom = info.GetString("MailFrom");
            MailName = info.GetString("MailName");
            MailPassword = Unprotect(info.GetString("MailPassword"));
            MailPort = info.GetInt32("MailPort");
            MailServer = info.GetString("MailServer");
            MailTo = info.GetString("MailTo");
            UseSsl = info.GetBoolean("UseSsl");
        }
        /// <summary>
        /// Every name written here must match one read by the serialization constructor; the
        /// LinkDemand requires immediate callers to hold the serialization formatter permission.
        /// </summary>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("MailFrom", MailFrom);
            info.AddValue("MailName", MailName);
            // The password is written encrypted for the current Windows user, not in plain text.
            info.AddValue("MailPassword", Protect(MailPassword));
            info.AddValue("MailPort", MailPort);
            info.AddValue("MailServer", MailServer);
            info.AddValue("MailTo", MailTo);
            info.AddValue("UseSsl", UseSsl);
        }

        /// <summary>
        /// Encrypts the password for the current Windows user (DPAPI); null and empty stay as they are.
        /// </summary>
        private static string Protect(string password)
        {
            // For example "abc" becomes three UTF-8 bytes, DPAPI wraps them in a larger binary
            // blob with no extra entropy, and Base64 turns that blob into text that AddValue can
            // store as a string.
            return string.IsNullOrEmpty(password)
                ? password
                : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Decrypts what Protect wrote; a password saved in plain text by earlier versions is not
        /// such data and is taken as read.
        /// </summary>
        private static string Unprotect(string stored)
        {
            try
            {
                // Text that is not valid Base64 fails in FromBase64String with FormatException;
                // text that happens to be valid Base64 decodes to bytes that DPAPI rejects with
                // CryptographicException, and ciphertext written under another Windows user fails
                // the same way, so in each case the stored string itself comes back.
                return string.IsNullOrEmpty(stored)
                    ? stored
                    : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
            }
            catch (FormatException) { return stored; }
            catch (CryptographicException) { return stored; }
        }

        #endregion
    }
}
