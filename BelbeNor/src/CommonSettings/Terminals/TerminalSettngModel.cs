/*
 * Bundles the three per-terminal setting models into one object and serializes them as named
 * entries through ISerializable. GetObjectData writes each model under a FieldNames key. The
 * deserialization constructor walks the stored entries and reads back only those whose names match
 * a known key, so an entry absent from the data leaves that property null.
 */
using System;

namespace BelbeNor.CommonSettings.Terminals
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    using BelbeNor.Table;

    /// <summary>
    /// KnownType tells a DataContractSerializer which concrete model types may appear in this
    /// object's data.
    /// </summary>
    [KnownType(typeof(QuikSettingModel))]
    [KnownType(typeof(TrConSettingModel))]
    [KnownType(typeof(CgateSettingModel))]
    [Serializable]
    public class TerminalSettngModel : ISerializable
    {
        private QuikSettingModel _quikSetting;
        /// <summary>
        /// XmlIgnore only affects XmlSerializer; GetObjectData below still writes this entry.
        /// </summary>
        [XmlIgnore]
        public QuikSettingModel QuikSetting
        {
            get { return _quikSetting; }
            set { _quikSetting = value; }
        }

        private TrConSettingModel _trConSetting;
        public TrConSettingModel TrConSetting
        {
            get { return _trConSetting; }
            set { _trConSetting = value; }
        }


        private CgateSettingModel _cgateSetting;
        public CgateSettingModel CgateSetting
        {
            get { return _cgateSetting; }
            set { _cgateSetting = value; }
        }

        #region Конструкторы

        /// <summary>
        /// Создать реэкземпляр.
        /// </summary>
        public TerminalSettngModel()
        {
        }

        public TerminalSettngModel(SerializationInfo info, StreamingContext context)
        {
            // Looping over the stored entries, rather than asking for each key, avoids an
            // exception when the data lacks one of them. Names with no matching case are skipped.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case FieldNames.QuikSetting:
                        QuikSetting = (QuikSettingModel)info.GetValue(FieldNames.QuikSetting, typeof(QuikSettingModel));
                        break;

                    case FieldNames.TrConSetting:
                        TrConSetting = (TrConSettingModel)info.GetValue(FieldNames.TrConSetting, typeof(TrConSettingModel));
                        break;

                    case FieldNames.CgateSetting:
                        CgateSetting = (CgateSettingModel)info.GetValue(FieldNames.CgateSetting, typeof(CgateSettingModel));
                        break;
                }
            }
        }
        #endregion Конструкторы

        #region custom serializing
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An exception from any AddValue call is caught and dropped, leaving in info only the
            // entries added before it.
            try
            {
                info.AddValue(FieldNames.QuikSetting, QuikSetting);
                info.AddValue(FieldNames.TrConSetting, TrConSetting);
                info.AddValue(FieldNames.CgateSetting, CgateSetting);
            }
            catch (Exception) { }
        }

        #endregion

    }
}
