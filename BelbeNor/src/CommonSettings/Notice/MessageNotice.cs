/*
 * Serializable notice settings that hold no values of their own: GetObjectData adds no entries and
 * the serialization constructor reads none. Change notification is implemented here directly, with
 * RaisePropertyChanged as the one place that raises PropertyChanged.
 */
#region using

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

#endregion

namespace BelbeNor.CommonSettings.Notice
{
    /// <summary>
    /// Настройки для сообщений
    /// </summary>
    [Serializable]
    [SecurityCritical]
    public class MessageNotice : INotifyPropertyChanged, ISerializable
    {
        public MessageNotice()
        {
        }

        public MessageNotice(SerializationInfo info, StreamingContext context)
        {
        }
        [SecurityCritical]
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Function

        /// <summary>
        /// Тригер на изменения свойств
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber that leaves between the
            // null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
