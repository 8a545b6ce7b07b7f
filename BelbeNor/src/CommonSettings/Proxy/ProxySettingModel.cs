using System;
using System.Runtime.Serialization;
using System.Windows;

namespace BelbeNor.CommonSettings.Proxy
{
    /// <summary>
    /// Настройки для прокси-сервера
    /// </summary>
    [Serializable]
    public class ProxySettingModel : ViewModelBase, ISerializable
    {
        #region Поля

        /// <summary>
        /// Update-rate setting. No unit is fixed in this class, and no range is enforced.
        /// </summary>
        private int _frequencyUpdateData;

        #endregion

        #region Свойства

        /// <summary>
        /// Текущая частота обновления данных
        /// </summary>
        public int FrequencyUpdateData
        {
            get
            {
                return this._frequencyUpdateData;
            }
            set
            {
                if (value == this._frequencyUpdateData) return;
                this._frequencyUpdateData = value;
                OnPropertyChanged("FrequencyUpdateData");
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Default
        /// </summary>
        public ProxySettingModel()
        {
            // Default of 1 applies only to new instances. A deserialized object takes whatever
            // value was stored and does not fall back to 1.
            FrequencyUpdateData = 1;
        }

        /// <summary>
        /// Ctor с сериализацией
        /// </summary>
        public ProxySettingModel(SerializationInfo info, StreamingContext context)
        {
            // Throws if the key is absent from the stream, so there is no fallback to the default
            // of 1.
            FrequencyUpdateData = (int)info.GetValue("FrequencyUpdateData", typeof(int));
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Заполняет SerializationInfo значениями свойств объекта для сериализации.
        /// </summary>
        /// <param name="info">Параметры объекта, который сериализуется</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FrequencyUpdateData", FrequencyUpdateData);
        }

        #endregion
    }
}
