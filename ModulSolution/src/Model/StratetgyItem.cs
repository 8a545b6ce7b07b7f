/*
 * Holds one strategy's descriptive metadata together with its runtime state, such as flags, the
 * selected trade, the logic instance, the script type, UI controls and logs, and exposes three
 * events that outside code raises through the Raise_ methods. Every property is a plain backing
 * field with no change notification and no validation. Members marked XmlIgnore are left out of
 * XML serialization, so that format carries only the unmarked public members: module flags, column
 * lists, filters and the text metadata. Folder paths come from the application base directory, not
 * from the stored Path.
 */
using BelbeNor;
using System;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;
using DralaTec.Logic;
using DralaTec.Model;
using ModulSolution.Model.Interface;
using ModulSolution.Model.HistoryTest;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.ScanerModel;
using System.Windows;
using ModulSolution.Model;
using DralaTec;
namespace ModulSolution.Model
{
    /// <summary>Класс стандартной стратегии
    /// </summary>
    [Serializable]
    public partial class StratetgyItem : ViewModelBase, ISerializable
    {
       bool _isModul;
       public bool IsModul
        {
            get { return _isModul; }
            set { _isModul = value; }
        }
        string _nameModul;
        public string NameModul
        {
            get { return _nameModul; }
            set { _nameModul = value; }
        }
        /// <summary>
        /// This public field has no initializer, so it stays null until assigned. It is not marked
        /// XmlIgnore, so XML serialization includes it.
        /// </summary>
        public List<ColumnModel> ColumnDetails;

        /// <summary>отображать результаты теста или нет
        /// </summary>
        bool _isTest;
       [XmlIgnore]
        /// <summary>тестируем или нет
        /// </summary>
        public bool IsTest
        {
            get { return _isTest; }
            set { _isTest = value; }
        }

        /// <summary>Параметры для создания динамичесикх колонок в таблице дины по открытым позициям
        /// </summary>
        List<ScanerParamModel> _robotDynamicTableColumns = new List<ScanerParamModel>();
        /// <summary>
        /// The backing list starts empty for each instance. The setter replaces the reference
        /// instead of copying the items.
        /// </summary>
        public List<ScanerParamModel> RobotDynamicTableColumns
        {
            get { return _robotDynamicTableColumns; }
            set { _robotDynamicTableColumns = value; }
        }

        /// <summary>Обновление динамических колонок в основной таблице
        /// </summary>
        public List<ScanerParamModel> MainTableColumns = new List<ScanerParamModel>();

        /// <summary>Надо обновить динамические колонки по следующему REFRESHу
        /// </summary>
        bool _isRobotDynamicTableColumnsUpdate;
        /// <summary>
        /// The setter only stores the flag. Nothing in this class reads it or resets it.
        /// </summary>
        public bool IsRobotDynamicTableColumnsUpdate
        {
            get { return _isRobotDynamicTableColumnsUpdate; }
            set { _isRobotDynamicTableColumnsUpdate = value; }
        }

        #region UpdateInterface
        public delegate void UpdateInterface();
        public event UpdateInterface OnUpdateInterface;
        /// <summary>
        /// With no subscribers the event field is null, and the call does nothing.
        /// Raise_ChangeStratetgy and Raise_Execute follow the same pattern.
        /// </summary>
        public void Raise_UpdateInterface()
        {
            if (OnUpdateInterface != null)
                OnUpdateInterface();
        }
        #endregion
        #region ChangeStratetgy
        public delegate void ChangeStratetgy(bool isChange);

        public event ChangeStratetgy OnChangeStratetgy;
        /// <summary>
        /// The flag is passed through unchanged. Raising the event does not set IsStratetgyChange
        /// or any other change flag.
        /// </summary>
        public void Raise_ChangeStratetgy(bool isChange)
        {
            if (OnChangeStratetgy != null)
                OnChangeStratetgy(isChange);
        }
        #endregion

        #region Execute
        public delegate void Execute();
        public event Execute OnExecute;
        public void Raise_Execute()
        {
            if (OnExecute != null)
                OnExecute();
        }
        #endregion

        /// <summary>
        /// This field holds runtime-only state and is excluded from XML serialization.
        /// </summary>
        TradesOpen _tradeSelectedByStratetgy;
        [XmlIgnore]
        public TradesOpen TradeSelectedByStratetgy
        {
            set { _tradeSelectedByStratetgy = value; }
            get { return _tradeSelectedByStratetgy; }
        }

        bool _isPortfel;
        [XmlIgnore]
        public bool IsPortfel
        {
            get { return _isPortfel; }
            set { _isPortfel = value; }
        }

        /// <summary>
        /// The default is false. The next flag, _isdemkaOrder, defaults to true, so a new item
        /// starts with these two flags opposite.
        /// </summary>
        bool _isdemka = false;

        [XmlIgnore]
        public bool IsDemka
        {
            get { return _isdemka; }
            set { _isdemka = value; }
        }

        bool _isdemkaOrder = true;

        [XmlIgnore]
        public bool IsDemkaOrder
        {
            get { return _isdemkaOrder; }
            set { _isdemkaOrder = value; }
        }

        bool _islicens= false;

        [XmlIgnore]
        public bool IsLicens
        {
            get { return _islicens; }
            set { _islicens = value; }
        }

        /// <summary>
        /// InstanceModLogic and ScriptInstance are set only from outside this class. ScriptInstance
        /// stores a Type, not an object.
        /// </summary>
        InstanceLogic _instanceModLogic;
        [XmlIgnore]
        public InstanceLogic InstanceModLogic
        {
            get { return _instanceModLogic; }
            set { _instanceModLogic = value; }
        }
        
        Type _scriptInstance;
        [XmlIgnore]
        public Type ScriptInstance
        {
            get { return _scriptInstance; }
            set { _scriptInstance = value; }
        }

        /// <summary>
        /// This field starts as an empty string rather than null.
        /// </summary>
        string _other = "";
        [XmlIgnore]
        public string Other
        {
            get { return _other; }
            set { _other = value; }
        }

        bool _isStratetgyChange;
        [XmlIgnore]
        public bool IsStratetgyChange
        {
            get { return _isStratetgyChange; }
            // The setter does not raise OnChangeStratetgy or PropertyChanged. The code and
            // description change flags below behave the same way.
            set
            {
                _isStratetgyChange = value;
            }
        }

        bool _isStratetgyCodeChange;
        [XmlIgnore]
        public bool IsStratetgyCodeChange
        {
            get { return _isStratetgyCodeChange; }
            set
            {
                _isStratetgyCodeChange = value;

            }
        }
        bool _isStratetgyDescriptionChange;
        [XmlIgnore]
        public bool IsStratetgyDescriptionChange
        {
            get { return _isStratetgyDescriptionChange; }
            set
            {
                _isStratetgyDescriptionChange = value;
            }
        }


        /// <summary>
        /// Параметры по умолчанию для новых роботов стратегии (задает окно робота модуля)
        /// </summary>
        [XmlIgnore]
        public BaseRobotModel DefaultParamOpt { get; set; } = new BaseRobotModel();

        [XmlIgnore]
        ObservableCollection<String> _templates;
        [XmlIgnore]
        public ObservableCollection<String> Templates
        {
            get { return _templates; }
            set { _templates = value; }
        }

        ObservableCollection<FiltrModel> _filtrs;

        /// <summary>
        /// Filtrs is not excluded from XML serialization, but it has no initializer and stays null
        /// until assigned.
        /// </summary>
        public ObservableCollection<FiltrModel> Filtrs
        {
            get { return _filtrs; }
            set { _filtrs = value; }
        }        

        [XmlIgnore]
        ContainerInfoModel _containerInfo;
        [XmlIgnore]
        public ContainerInfoModel ContainerInfo
        {
            get { return _containerInfo; }
            set { _containerInfo = value; }
        }

        /// <summary>
        /// The controls list starts empty. UserControlsList, CommonLogs, Templates and
        /// ContainerInfo start as null.
        /// </summary>
        List<IGetUc> _getControlsList = new List<IGetUc>();
        [XmlIgnore]
        public List<IGetUc> GetControlsList
        {
            get { return _getControlsList; }
            set { _getControlsList = value; }
        }
        List<UserControl> _userControlsList;
        [XmlIgnore]
        public List<UserControl> UserControlsList
        {
            get { return _userControlsList; }
            set { _userControlsList = value; }
        }

        /// <summary>
        /// This initializer runs during construction. GetCallingAssembly returns the assembly of
        /// the code that invoked the constructor. Its CodeBase URI is converted to a local file
        /// path, and that file's last write time is formatted with the current culture's date
        /// format.
        /// </summary>
        string _processingTime = System.IO.File.GetLastWriteTime(new Uri(System.Reflection.Assembly.GetCallingAssembly().GetName().CodeBase).LocalPath).ToString();

        [XmlIgnore]
        public string ProcessingTime
        {
            get { return _processingTime; }
            set { _processingTime = value; }
        }

        List<PersonalLog> _commonLogs;
        [XmlIgnore]
        public List<PersonalLog> CommonLogs
        {
            get { return _commonLogs; }
            set { _commonLogs = value; }
        }

        string _author;
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }
        string _nameStratetgy;
        public string NameStratetgy
        {
            get { return _nameStratetgy; }
            set { _nameStratetgy = value; }
        }
        string _dateRelease;
        public string DateRelease
        {
            get { return _dateRelease; }
            set { _dateRelease = value; }
        }
        string _dateChange;
        public string DateChange
        {
            get { return _dateChange; }
            set { _dateChange = value; }
        }
        string _path;
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        string _change;
        public string Change
        {
            get { return _change; }
            set { _change = value; }
        }

        string _nameSpace;
        public string NameSpace
        {
            get { return _nameSpace; }
            set { _nameSpace = value; }
        }
        string _nameClass;
        public string NameClass
        {
            get { return _nameClass; }
            set { _nameClass = value; }
        }
        /// <summary>
        /// Relies on BaseDirectory ending with a path separator, because the folder is joined by
        /// plain string concatenation.
        /// </summary>
        /// <summary>
        /// Путь сохранения робота стратегии
        /// </summary>
        public void SetPath(string path)
        {
            // This only stores the value. GetPathDir and GetPathDirUnitTest do not read Path.
            Path = path;
        }
        public string GetPathDir()
        {
            // The folder is built from the current base directory on every call. For example, a
            // base of D:\Robot\ gives D:\Robot\Configurations\Custom compiler\.
            return AppDomain.CurrentDomain.BaseDirectory + @"Configurations\Custom compiler\";
        }
        public string GetPathDirUnitTest()
        {
            // This returns the Stratetgys subfolder of the GetPathDir folder. With the same base,
            // it gives D:\Robot\Configurations\Custom compiler\Stratetgys\.
            return AppDomain.CurrentDomain.BaseDirectory + @"Configurations\Custom compiler\Stratetgys\";
        }
        string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        string _typeStratetgy;
        public string TypeStratetgy
        {
            get { return _typeStratetgy; }
            set { _typeStratetgy = value; }
        }
        /// <summary>
        /// After construction, only the field initializers have run: empty column and control
        /// lists, a new DefaultParamOpt, an empty Other string, and IsDemkaOrder set to true.
        /// </summary>
        public StratetgyItem()
            : base()
        {
        }
        public StratetgyItem(SerializationInfo info, StreamingContext context)
        {
           
        }


        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
