/*
 * Holds application-wide options (automatic and debug update checks, an export template path, two
 * save flags and a list of strings) as bindable properties, and saves and restores them through
 * custom ISerializable serialization. Each setter stores its value and then passes the property's
 * own name to OnPropertyChanged from ViewModelBase. GetObjectData writes six named entries, and
 * the serialization constructor reads the same six keys back, so renaming a key on one side means
 * renaming it on the other.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace BelbeNor.CommonSettings.Common
{

    // Global settings
    [KnownType(typeof(List<string>))]
    [Serializable]
    public class CommonSetting : ViewModelBase, ISerializable
    {
        private bool _checkAutoUpdate;

        private bool _checkDebugUpdate;

        private string _pathExportTemplate;

        /// <summary>
        /// Held by reference: the setter stores the caller's own list, so later changes to that
        /// list show through ListUpdate without any change notification.
        /// </summary>
        private List<string> _listUpdate;

        private bool _isSaveTradeListInRobot;

        private bool _isSaveClasterVolume;


        public string PathExportTemplate
        {
            get { return _pathExportTemplate; }
            set
            {
                _pathExportTemplate = value;
                OnPropertyChanged("PathExportTemplate");
            }
        }

        public bool CheckAutoUpdate
        {
            get { return _checkAutoUpdate; }
            set
            {
                _checkAutoUpdate = value;
                OnPropertyChanged(@"CheckAutoUpdate");
            }
        }

        public bool CheckDebugUpdate
        {
            get { return _checkDebugUpdate; }
            set
            {
                _checkDebugUpdate = value;
                OnPropertyChanged(@"CheckDebugUpdate");
            }
        }

        public bool IsSaveClasterVolume
        {
            get { return _isSaveClasterVolume; }
            set
            {
                _isSaveClasterVolume = value;
                OnPropertyChanged(@"IsSaveClasterVolume");
            }
        }

        public bool IsSaveTradeListInRobot
        {
            get { return _isSaveTradeListInRobot; }
            set
            {
                _isSaveTradeListInRobot = value;
                OnPropertyChanged(@"IsSaveTradeListInRobot");
            }
        }

        public List<string> ListUpdate
        {
            get { return _listUpdate; }
            set
            {
                _listUpdate = value;
                OnPropertyChanged(@"ListUpdate");
            }
        }

        public CommonSetting()
        {
        }

        /// <summary>
        /// The formatter calls this when restoring an object, and every key must be present,
        /// because SerializationInfo.GetValue throws SerializationException for a missing name.
        /// Values go through the setters, so each one raises its notification while loading.
        /// </summary>
        public CommonSetting(SerializationInfo info, StreamingContext context)
        {
            PathExportTemplate = (string)info.GetValue(@"PathExportTemplate", typeof(string));
            CheckAutoUpdate = (bool)info.GetValue(@"CheckAutoUpdate", typeof(bool));
            CheckDebugUpdate = (bool)info.GetValue(@"CheckDebugUpdate", typeof(bool));
            IsSaveClasterVolume = (bool)info.GetValue(@"IsSaveClasterVolume", typeof(bool));
            IsSaveTradeListInRobot = (bool)info.GetValue(@"IsSaveTradeListInRobot", typeof(bool));
            ListUpdate = (List<string>)info?.GetValue(@"ListUpdate", typeof(List<string>));
        }

        /// <summary>
        /// The attribute demands SerializationFormatter permission from callers of this method
        /// under code access security.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(@"PathExportTemplate", PathExportTemplate);
            info.AddValue(@"CheckAutoUpdate", CheckAutoUpdate);
            info.AddValue(@"CheckDebugUpdate", CheckDebugUpdate);
            info.AddValue(@"IsSaveClasterVolume", IsSaveClasterVolume);
            info.AddValue(@"IsSaveTradeListInRobot", IsSaveTradeListInRobot);
            info.AddValue(@"ListUpdate", ListUpdate);
        }

    }
}
