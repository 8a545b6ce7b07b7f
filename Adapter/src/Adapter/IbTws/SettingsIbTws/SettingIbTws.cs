using System;
using System.Runtime.Serialization;

namespace Adapter.IbTws.SettingsIbTws
{
    /// <summary>
    /// Настройки коннектора
    /// </summary>
    [Serializable]
    public class SettingIbTws : ISerializable
    {
        #region Поля
        /// <summary>
        /// Сохранять настройки перед закрытием
        /// </summary>
        private bool _saveSettings;

        /// <summary>
        /// IP адрес TWS Workstation
        /// </summary>
        private string _ipAdress;

        /// <summary>
        /// Торговый порт TWS Workstation
        /// </summary>
        private int _port;
        #endregion

        #region Свойства
        /// <summary>
        /// Сохранять настройки перед закрытием
        /// </summary>
        public bool SaveSettings {get; set; }

        /// <summary>
        /// IP адрес TWS Workstation
        /// </summary>
        public string IpAdress {get; set; }

        /// <summary>
        /// Торговый порт TWS Workstation
        /// </summary>
        public int Port {get; set; }
        #endregion

        /// <summary>
        /// Because the class implements ISerializable, only what is added to info here is
        /// serialized; default field serialization does not apply.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
        }
    }
}
