///A set of the main common Settings

#region

using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using BelbeNor.CommonSettings.Chart;
using BelbeNor.CommonSettings.Forvard;
using BelbeNor.CommonSettings.Testing;
using BelbeNor.CommonSettings.Trading;
using BelbeNor.CommonSettings.Notice;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.CommonSettings.Proxy;
using BelbeNor.CommonSettings.DataSource;
using System.Runtime.CompilerServices;
using BelbeNor.CommonSettings.Common;
using BelbeNor.CommonSettings.Storages;

#endregion

namespace BelbeNor.CommonSettings
{
    [KnownType(typeof(CommonSetting))]
    [KnownType(typeof(StoragesSettingModel))]
    [KnownType(typeof(TestSetting))]
    [KnownType(typeof(ForvardSettingModel))]
    [KnownType(typeof(OptimizationSettingModel))]
    [KnownType(typeof(TestComisSetting))]
    [KnownType(typeof(CommonTradingSetting))]
    [KnownType(typeof(SettingChartModel))]
    [KnownType(typeof(NoticeSetting))]
    [KnownType(typeof(TerminalSettngModel))]
    [KnownType(typeof(ProxySettingModel))]
    [KnownType(typeof(DataSourceSettingModel))]
    [KnownType(typeof(ObservableCollection<TerminalStorages>))]
    [KnownType(typeof(ObservableCollection<SymbolStoragesSettingModel>))]
    [Serializable]
    public partial class MainSettingsModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Backing field for IsUpdateForeignInst; false until it is set or restored from serialized
        /// data by the reflection loop in the deserialization constructor.
        /// </summary>
        private bool _isUpdateForeignInst;

        /// <summary>
        /// Window the settings belong to; GetObjectData stores null in its place, so after a
        /// serialization round trip this field is null and has to be assigned again.
        /// </summary>
        private Window _owner;

        /// <summary>
        /// Instrument list for the scanner; hidden from XML serialization but, as a public
        /// property, still written by GetObjectData and restored by name.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> _scanerInstruments;

        /// <summary>
        /// Save location; like the other XmlIgnore members, it survives the ISerializable round
        /// trip because GetObjectData walks all public properties.
        /// </summary>
        private string _pathSave;

        #region Events

        /// <summary>
        /// Raised by Raise_OnOpenMenu, which passes the menu name to subscribers unchanged; with no
        /// subscribers the call does nothing.
        /// </summary>
        public event OpenMenu OnOpenMenu;

        /// <summary>
        /// Parameterless notification raised by Raise_OnSave; events are not properties, so
        /// GetProperties skips them and subscribers are never written by GetObjectData.
        /// </summary>
        public event Save OnSave;

        /// <summary>
        /// Raised by Raise_SaveStratetgies under the same null check as the other two events.
        /// </summary>
        public event SaveStratetgies OnSaveStratetgies;

        #endregion

        #region Common Setting

        private string _commonTimeJob;

        /// <summary>
        /// Like every settings object below, neither constructor creates it, so it stays null
        /// unless assigned or found under the name ComSetting in serialized data.
        /// </summary>
        private CommonSetting _comSetting;

        #endregion

        /// <summary>
        /// Stored under the key StoragesSetting, the name of its property, which is the name the
        /// deserialization constructor matches on.
        /// </summary>
        private StoragesSettingModel _storagesSetting;

        private TestSetting _testingSetting;

        private TestComisSetting _comisTestSetting;

        private ForvardSettingModel _forvardSetting;

        private OptimizationSettingModel _optimizationSetting;

        private NoticeSetting _noticeSet;
        private CommonTradingSetting _commonTradingSet;
        private SettingChartModel _chartModelSet;

        private TerminalSettngModel _terminalSettng;
        private ProxySettingModel _proxySettings;
        private DataSourceSettingModel _dataSourceSetting;

        /// <summary>
        /// XmlIgnore members are still written and read by the ISerializable path below (the owner window as null).
        /// </summary>
        [XmlIgnore]
        public bool IsUpdateForeignInst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isUpdateForeignInst; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isUpdateForeignInst = value; }
        }

        [XmlIgnore]
        public Window Owner
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _owner; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _owner = value; }
        }

        [XmlIgnore]
        public ObservableCollection<AllInstrForTrwModel> ScanerInstruments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _scanerInstruments; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _scanerInstruments = value; }
        }

        [XmlIgnore]
        public string PathSave
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _pathSave; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _pathSave = value; }
        }
        #region Methods for Events

        #region Wrapper

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Raise_OnOpenMenu(string nameOpenMenu)
        {
            var handler = OnOpenMenu;
            // Without subscribers the event is null, so this check keeps the call from throwing
            // NullReferenceException.
            if (handler != null)
            {
                OnOpenMenu(nameOpenMenu);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Raise_OnSave()
        {
            // A call with no handlers attached returns without doing anything.
            if (OnSave != null)
                OnSave();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Raise_SaveStratetgies()
        {
            if (OnSaveStratetgies != null)
                OnSaveStratetgies();
        }

        #endregion

        #endregion


        #region Common

        /// <summary>
        /// Carries XmlIgnore, yet GetObjectData still writes it because that method selects
        /// properties by reflection, not by XML attributes.
        /// </summary>
        [XmlIgnore]
        public string CommonTimeJob
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _commonTimeJob; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _commonTimeJob = value; }
        }

        //Общие настройки
        public CommonSetting ComSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _comSetting = value; }
        }

        #endregion


        #region Setting

        public StoragesSettingModel StoragesSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _storagesSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _storagesSetting = value; }
        }

        /// <summary>
        /// Хранилища истории терминала в БД
        /// </summary>
        public ObservableCollection<TerminalStorages> AllTerminalStoragesList { get; set; } = new ObservableCollection<TerminalStorages> { new TerminalStorages() };

        /// <summary>
        /// Настройки хранилища по классам инструментов
        /// </summary>
        public ObservableCollection<SymbolStoragesSettingModel> AllSymbolStoragesSettingList { get; set; } = new ObservableCollection<SymbolStoragesSettingModel>();

        /// <summary>
        /// The testing, forward, optimization and commission settings below follow the same
        /// pattern: a plain get/set over a field, no change notification in the setter, null by
        /// default.
        /// </summary>
        public TestSetting TestingSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _testingSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _testingSetting = value; }
        }

        public ForvardSettingModel ForvardSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _forvardSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _forvardSetting = value; }
        }

        public OptimizationSettingModel OptimizationSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _optimizationSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _optimizationSetting = value; }
        }

        public TestComisSetting ComisTestSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _comisTestSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _comisTestSetting = value; }
        }

        #region Notice Settings

        public CommonTradingSetting CommonTradingSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _commonTradingSet; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _commonTradingSet = value; }
        }

        public SettingChartModel ChartModelSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _chartModelSet; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _chartModelSet = value; }
        }

        public NoticeSetting NoticeSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _noticeSet; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _noticeSet = value; }
        }

        #endregion

        /// <summary>
        /// Each property here becomes one entry in GetObjectData, keyed by its exact name, so after
        /// a rename, older saved data under the old name leaves the property null.
        /// </summary>
        public TerminalSettngModel TerminalSettng
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _terminalSettng; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _terminalSettng = value; }
        }

        public ProxySettingModel ProxySettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _proxySettings; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _proxySettings = value; }
        }

        public DataSourceSettingModel DataSourceSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dataSourceSetting; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dataSourceSetting = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs the property initializers and nothing else: AllTerminalStoragesList starts with one
        /// default TerminalStorages, AllSymbolStoragesSettingList starts empty, and all other
        /// settings stay null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MainSettingsModel()
        {
        }


        /// <summary>
        /// Deserialization constructor of the ISerializable contract. The initializers run first,
        /// so any property missing from the stored data keeps its default; for example, data
        /// lacking AllTerminalStoragesList still yields a one-element list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MainSettingsModel(SerializationInfo info, StreamingContext context)
        {
            #region Add for old version

            // Uses typeof rather than GetType, so it reads the public properties of this class,
            // including inherited public ones, but not those a derived type adds.
            var fields = typeof(MainSettingsModel).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Each property scans the stored entries from the start, so loading costs properties
            // times entries; stored names with no matching property are ignored.
            foreach (var field in fields)
            {
                // The try is per property: a failed conversion or assignment for one property is
                // logged, and the loop moves on so the rest still load.
                try
                {
                    // A new enumerator for each property restarts the scan at the first stored
                    // entry.
                    SerializationInfoEnumerator enumerator = info.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Name == field.Name)
                        {
                            // Enums are rebuilt from the stored value's text; Enum.Parse accepts
                            // either a member name or a numeric string, and an unknown name throws
                            // into the catch below.
                            if (field.PropertyType.IsEnum)
                            {
                                //Пробуем обработать enum
                                field.SetValue(this, Enum.Parse(field.PropertyType, enumerator.Value.ToString()), null);
                            }
                            else if (field.PropertyType.IsArray)
                            {
                                //Пробуем обработать Array
                                field.SetValue(this, Convert.ChangeType(enumerator.Value, field.PropertyType), null);
                            }
                            else
                            {
                                // Everything else, including the settings objects and collections,
                                // is assigned as stored; a value of the wrong type makes SetValue
                                // throw, which the catch logs. A null entry, such as the one
                                // written for Owner, sets the property to null.
                                field.SetValue(this, enumerator.Value, null);
                            }

                            // AddValue rejects duplicate names, so there is at most one match and
                            // the scan can stop.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the exception message and stack trace and continues with the next
                    // property; errors inside the per-property block are not rethrown.
                    WriteLogErrorInFile(
                        String.Format("MainSettingsModel {0} {1}", ex.Message, ex.StackTrace));
                }
            }

            #endregion
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes one entry per public instance property, named after the property, which is the
        /// key the deserialization constructor looks up; XmlIgnore has no effect here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // GetType includes the properties of a derived runtime type; the deserialization
            // constructor only looks for those of MainSettingsModel, so such extra entries are
            // written but ignored on read.
            var fields = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var field in fields)
            {
                // FullName is null only for types such as generic parameters. Properties of those
                // types are not written.
                // The owner window cannot be serialized, so it is written as null.
                if (field.PropertyType.FullName != null)
                {
                    // IsAssignableFrom also covers Window subclasses, so any such property is
                    // stored as null; for every other property the getter's result is added as it
                    // is.
                    info.AddValue(field.Name, typeof(Window).IsAssignableFrom(field.PropertyType) ? null : field.GetValue(this, null));
                }

            }


        }

        #endregion
    }
}
