/*
 * Holds the state of one scanner: its script name, instrument code lists, eight parameter tables
 * with their display lists, trade and stop lists, personal and common logs, and chart and panel
 * settings. A UI control and script code are notified through the parameterless and log-carrying
 * events raised by the Raise_ methods. Persistence runs through ISerializable. GetObjectData
 * writes a fixed set of named keys, and the deserialization constructor reads them back, rebuilds
 * one parameter list from its saved table, points that table at the rebuilt list, and resets stale
 * choice values. LoadParam copies a subset of members from another model by reference, so the two
 * models then share those lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor;

namespace DralaTec.ScanerModel
{

    /// <summary>
    /// Persisted through ISerializable. The binary formatter stores only the keys written in
    /// GetObjectData. The XmlIgnore attributes here affect XmlSerializer only, not that path.
    /// </summary>
    [Serializable]
    public class BaseScanerModel : ViewModelBase, ISerializable
    {
        #region VarDeclarations

        #region Переменные для тестирования
        /// <summary>
        /// Test-run state. It is not among the keys written by GetObjectData, so it is lost on save
        /// and restore.
        /// </summary>
        private List<string> _alerts;

        /// <summary>
        /// Exposes the backing field directly. The setter only stores the reference and raises
        /// nothing, so code that watches the model for changes is not told when the list is
        /// replaced.
        /// </summary>
        [XmlIgnore]
        public List<string> Alerts
        {
            get { return _alerts; }
            set { _alerts = value; }
        }

        /// <summary>
        /// A public field rather than a property. XmlSerializer also writes public fields, so the
        /// attribute is what keeps it out of XML output. GetObjectData does not write it either, so
        /// after loading it is false.
        /// </summary>
        [XmlIgnore]
        public bool isTest;

        [XmlIgnore]
        public bool isOptimization;

        /// <summary>
        /// Starts at 0 on every construction path. Nothing in the serialization pair reads or
        /// writes it.
        /// </summary>
        private double _timeSpeedHistoryTest;

        [XmlIgnore]
        public double TimeSpeedHistoryTest
        {
            get { return _timeSpeedHistoryTest; }
            set { _timeSpeedHistoryTest = value; }
        }

        #endregion Переменные для тестирования

        #region Внутренние события для контрола UC_Scaner
        /// <summary>
        /// Carries no arguments, so subscribers learn only that settings changed and must read the
        /// current values from the model themselves.
        /// </summary>
        public delegate void UpdateSetting();
        public event UpdateSetting OnUpdateSetting;
        public void Raise_UpdateSetting()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot turn the call into a null invocation.
            UpdateSetting handler = OnUpdateSetting;
            if (handler != null) handler();
        }

        public delegate void AddPersonalLog(PersonalLog log);
        public event AddPersonalLog OnAddPersonalLog;
        /// <summary>
        /// AddLog calls this after inserting the entry at the front of PersonalLogs, so a handler
        /// that reads PersonalLogs or calls GetPersonalLogs already sees the new entry.
        /// </summary>
        public void Raise_OnAddPersonalLog(PersonalLog log)
        {
            var handler = OnAddPersonalLog;
            if (handler != null) OnAddPersonalLog(log);
        }

        public delegate void ClearPersonalLog();
        public event ClearPersonalLog OnClearPersonalLog;
        public void Raise_ClearPersonalLog()
        {
            var handler = OnClearPersonalLog;
            if (handler != null) OnClearPersonalLog();
        }

        public delegate void AddCommonLog(PersonalLog log);
        public event AddCommonLog OnAddCommonLog;
        /// <summary>
        /// Unlike the personal-log path, this raiser stores the entry itself before notifying.
        /// Callers should not also insert into CommonLogs, or the entry would appear twice.
        /// </summary>
        public void Raise_AddCommonLog(PersonalLog log)
        {
            // Inserting at index 0 keeps CommonLogs newest-first, the same order AddLog uses for
            // PersonalLogs. CommonLogs is initialised at construction and has no setter, so this
            // call needs no null check.
            CommonLogs.Insert(0, log);
            var handler = OnAddCommonLog;
            if (handler != null) OnAddCommonLog(log);
        }

        /// <summary>
        /// The four row-visibility events are independent. Each raiser fires only its own event and
        /// passes no data, so a handler cannot tell from the call which table or row is meant.
        /// </summary>
        public delegate void VisibleRow();
        public event VisibleRow OnVisibleRow;
        public void Raise_OnVisibleRow()
        {
            var handler = OnVisibleRow;
            if (handler != null) OnVisibleRow();
        }

        public delegate void VisibleRow2();
        public event VisibleRow2 OnVisibleRow2;
        public void Raise_OnVisibleRow2()
        {
            var handler = OnVisibleRow2;
            if (handler != null) OnVisibleRow2();
        }

        public delegate void VisibleRow3();
        public event VisibleRow3 OnVisibleRow3;
        public void Raise_OnVisibleRow3()
        {
            var handler = OnVisibleRow3;
            if (handler != null) OnVisibleRow3();
        }

        public delegate void VisibleRow4();
        public event VisibleRow4 OnVisibleRow4;
        public void Raise_OnVisibleRow4()
        {
            var handler = OnVisibleRow4;
            if (handler != null) OnVisibleRow4();
        }

        /// <summary>
        /// A parameterless notification for column updates. The IsUpdateCol flags below are
        /// separate plain properties, and this raiser neither reads nor sets them.
        /// </summary>
        public delegate void UpdateCol1();
        public event UpdateCol1 OnUpdateCol1;
        public void Raise_OnUpdateCol1()
        {
            var handler = OnUpdateCol1;
            if (handler != null) OnUpdateCol1();
        }

        /// <summary>
        /// Raised only on request through Raise_OnRefreshBinding. No setter in this class calls it.
        /// </summary>
        public delegate void RefreshBinding();
        public event RefreshBinding OnRefreshBinding;
        public void Raise_OnRefreshBinding()
        {
            var handler = OnRefreshBinding;
            if (handler != null) OnRefreshBinding();
        }
        #endregion Внутренние события для контрола UC_Scaner

        #region Диаграммы для скриптов
        /// <summary>
        /// The panel and chart names are set at run time by script code. None are written by
        /// GetObjectData, so a loaded model starts with them null and IsCommonPanel1 false.
        /// </summary>
        [XmlIgnore]
        public string PanelName1 { get; set; }
        [XmlIgnore]
        public bool IsCommonPanel1 { get; set; }
        [XmlIgnore]
        public string PanelName2 { get; set; }
        [XmlIgnore]
        public string PanelName3 { get; set; }
        [XmlIgnore]
        public string PanelName4 { get; set; }
        [XmlIgnore]
        public string PanelName5 { get; set; }
        [XmlIgnore]
        public string PanelName6 { get; set; }
        [XmlIgnore]
        public string PanelName7 { get; set; }
        [XmlIgnore]
        public string PanelName8 { get; set; }
        [XmlIgnore]
        public string ChartName1 { get; set; }
        [XmlIgnore]
        public string ChartName2 { get; set; }
        [XmlIgnore]
        public string ChartName3 { get; set; }
        [XmlIgnore]
        public string ChartName4 { get; set; }
        /// <summary>
        /// Not marked XmlIgnore, unlike the chart and panel names around it, so XmlSerializer would
        /// include it. It is still not among the GetObjectData keys.
        /// </summary>
        public bool UpdateChart { get; set; }
        #endregion Диаграммы для скриптов

        #region Внутренние переменные для контрола UCScaner
        /// <summary>
        /// Runtime links used by the scanner control. None of these are written by GetObjectData,
        /// so a restored model starts with their defaults.
        /// </summary>
        [XmlIgnore]
        public List<BaseScanerModel> listScaner { get; set; }
        /// <summary>
        /// A runtime flag only. It is absent from the serialization keys and starts false on both
        /// construction paths.
        /// </summary>
        [XmlIgnore]
        public bool IsChangeApplay { get; set; }
        /// <summary>
        /// Настройки линий графиков и колонок таблицы сканера закрыты для правки
        /// </summary>
        public bool LineVisible { get; set; }
        /// <summary>
        /// Like LineVisible, this has no XmlIgnore, so XML output would include it. GetObjectData
        /// does not write it, so a binary save and load returns it to false.
        /// </summary>
        public bool ColumnVisible { get; set; }
        [XmlIgnore]
        public bool IsRefresh { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol2 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol3 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol4 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol5 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol6 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol7 { get; set; }
        [XmlIgnore]
        public bool IsUpdateCol8 { get; set; }
        /// <summary>
        /// A plain flag with no logic attached here. It is not persisted and starts false after
        /// loading.
        /// </summary>
        [XmlIgnore]
        public bool IsGetDataFromDb { get; set; }
        #endregion Внутренние переменные для контрола UCScaner

        #region Внешние параметры от робота

        [XmlIgnore]
        private bool _isAcceptNewParamScript;
        #endregion Внешние параметры от робота

        #region Внутренние параметры для робота
        [XmlIgnore]
        public bool IsAcceptNewParamScript { get; set; }
        /// <summary>
        /// Plain auto-property kept apart from the private field above. Setting one does not change
        /// the other.
        /// </summary>
        [XmlIgnore]
        public int StartIndexOrderLogPlaza2 { get; set; }
        /// <summary>
        /// Like StartIndexOrderLogPlaza2, this is not among the saved keys, so it is 0 after a load
        /// until something assigns it.
        /// </summary>
        [XmlIgnore]
        public int EndIndexOrderLogPlaza2 { get; set; }
        #endregion Внутренние параметры для робота

        #region Общие параметры робота

        // название скрипта
        private string _nameScript;

        // логи заявок для Плазы2
        private List<IOrdersLog> _ordersLogPlaza2;

        // виды графиков
        private ChartSettingScanerModel _chartSettings;

        /// <summary>
        /// Persisted under the key "NameScript". A null name is stored and restored as null.
        /// </summary>
        public string NameScript
        {
            get { return _nameScript; }
            set { _nameScript = value; }
        }

        /// <summary>
        /// Written as one value of the serialized graph under "ChartSettings", so its type must
        /// itself be serializable by the formatter in use, or saving throws from the formatter.
        /// </summary>
        public ChartSettingScanerModel ChartSettings
        {
            get { return _chartSettings; }
            set { _chartSettings = value; }
        }

        /// <summary>
        /// Neither constructor creates this list, so it stays null until assigned, and it is not
        /// saved.
        /// </summary>
        [XmlIgnore]
        public List<IOrdersLog> OrdersLogPlaza2
        {
            get { return _ordersLogPlaza2; }
            set { _ordersLogPlaza2 = value; }
        }

        #endregion Общие параметры робота
        #endregion VarDeclarations

        #region Параметры робота, необходимые для моделирования и отображения

        /// <summary>Параметры оптимизации</summary>
        public List<ParamOptimization> ParamOptimizationsRobot { get; set; }

        /// <summary>Список запущенных инструментов у робота</summary>
        [XmlIgnore]
        public ObservableCollection<IFinInfoInstrument> FinInfoList { get; set; }

        /// <summary>Параметры робота для отображения пользователю или оптимизации</summary>
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList { get; set; }
        /// <summary>
        /// The eight tables are addressed by a zero-based index elsewhere: 0 is ScanerTable, 1 is
        /// ScanerTable2, and so on up to 7 for ScanerTable8. Rows rebuilt during deserialization
        /// carry that index in their ScanerTable field.
        /// </summary>
        public List<ScanerParamModel> ScanerTable { get; set; }
        /// <summary>
        /// Each of the seven tables is saved and restored under its own key. After a load, exactly
        /// one of the eight tables, chosen by the rebuild index, is replaced by the matching
        /// ScanerParamList object. The others keep the lists read from the file.
        /// </summary>
        public List<ScanerParamModel> ScanerTable2 { get; set; }
        public List<ScanerParamModel> ScanerTable3 { get; set; }
        public List<ScanerParamModel> ScanerTable4 { get; set; }
        public List<ScanerParamModel> ScanerTable5 { get; set; }
        public List<ScanerParamModel> ScanerTable6 { get; set; }
        public List<ScanerParamModel> ScanerTable7 { get; set; }
        public List<ScanerParamModel> ScanerTable8 { get; set; }
        #endregion Параметры робота, необходимые для моделирования и отображения

        #region Параметры сканера

        // персональные логи
        [XmlIgnore]
        public List<PersonalLog> PersonalLogs { get; set; }

        [XmlIgnore]
        public Scaner ScriptScaner { get; set; }

        [XmlIgnore]
        public bool FirstInit { get; set; }

        /// <summary>
        /// Persisted under "IsNotCalculation" and restored before the table rebuild, so it survives
        /// a failure later in the load.
        /// </summary>
        public bool IsNotCalculation { get; set; }

        /// <summary>
        /// Saved as is, so a model saved while IsRun was true comes back with IsRun true. Nothing
        /// in the constructor resets it.
        /// </summary>
        public bool IsRun { get; set; }
        /// <summary>
        /// Persisted by GetObjectData and read back in the deserialization constructor under the
        /// same key name.
        /// </summary>
        public List<string> SeccodeList { get; set; }
        /// <summary>
        /// Persisted, and also shared by reference through LoadParam. After LoadParam both models
        /// point at the same list, so adding a code on one shows on the other.
        /// </summary>
        public List<string> ClassCodeList { get; set; }
        /// <summary>
        /// An int copied by value in LoadParam and persisted under "Priority".
        /// </summary>
        public int Priority { get; set; }
        /// <summary>
        /// Copied by reference in LoadParam but not written by GetObjectData, so it is null after
        /// loading unless assigned.
        /// </summary>
        public List<string> ListNameScaner { get; set; }
        [XmlIgnore]
        public ScanerColChartModel ScanerChart1 { get; set; }
        [XmlIgnore]
        public ScanerColChartModel ScanerChart2 { get; set; }
        [XmlIgnore]
        public ScanerColChartModel ScanerChart3 { get; set; }
        [XmlIgnore]
        public ScanerColChartModel ScanerChart4 { get; set; }
        #endregion Параметры сканера

        /// <summary>
        /// Номер сканера, открыто ли его окно и таблицы сделок сканера
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Persisted under "IsOpenWindow", so the saved open or closed state of the window is
        /// restored with the model.
        /// </summary>
        public bool IsOpenWindow { get; set; }
        /// <summary>
        /// Property initialisers run for both constructors, including the deserialization one, so
        /// these four trade lists start empty rather than null even though they are never saved.
        /// LoadParam can later replace them with another model's lists, which may be null.
        /// </summary>
        [XmlIgnore]
        public List<TradesOpen> TransactionTable { get; set; } = new List<TradesOpen>();
        [XmlIgnore]
        public List<TradesOpen> TransactionTable12 { get; set; } = new List<TradesOpen>();
        [XmlIgnore]
        public List<TradesOpen> TransactionTable13 { get; set; } = new List<TradesOpen>();
        [XmlIgnore]
        public List<TradesOpen> TransactionTable14 { get; set; } = new List<TradesOpen>();
        /// <summary>
        /// Restored near the end of the load. If an earlier read throws, it keeps the default
        /// DateTime value.
        /// </summary>
        public DateTime DateEngagementMax { get; set; }
        /// <summary>
        /// The empty initial list is replaced during loading by whatever was saved. A null saved
        /// value therefore leaves this property null after the load.
        /// </summary>
        public List<AStopModel> AStopsList { get; set; } = new List<AStopModel>();
        public List<MTransModel> MTransList { get; set; } = new List<MTransModel>();
        /// <summary>
        /// Read and written only through this field by the serialization pair, so it is 0 until a
        /// load assigns the saved decimal.
        /// </summary>
        private decimal _totalProfitAndLoss;

        /// <summary>
        /// Параметры сканера (то же, что ScanerParamList) и параметры таблиц 2..8
        /// </summary>
        [XmlIgnore]
        public List<ScanerParamModel> ScanerColumn
        {
            // Both accessors forward to ScanerParamList, so assigning either name replaces the
            // same list and the two names always show the same object.
            get { return ScanerParamList; }
            set { ScanerParamList = value; }
        }
        /// <summary>
        /// ScanerParamList2 to ScanerParamList8 are not saved, and neither constructor creates
        /// them. They hold values only once assigned elsewhere or rebuilt during loading.
        /// </summary>
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList2 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList3 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList4 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList5 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList6 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList7 { get; set; }
        [XmlIgnore]
        public List<ScanerParamModel> ScanerParamList8 { get; set; }

        /// <summary>
        /// Графики сканера
        /// </summary>
        [XmlIgnore]
        public List<ScanerColChartModel> ScanerColChart { get; set; } = new List<ScanerColChartModel>();

        /// <summary>
        /// Общий лог сканера (не сохраняется)
        /// </summary>
        [XmlIgnore]
        public List<PersonalLog> CommonLogs { get; } = new List<PersonalLog>();

        /// <summary>
        /// Returns a new collection filled from the current entries. Adding to or removing from the
        /// result does not change PersonalLogs, but the PersonalLog objects are shared. A null
        /// PersonalLogs gives an empty collection without creating the list.
        /// </summary>
        public ObservableCollection<PersonalLog> GetPersonalLogs()
        {
            return new ObservableCollection<PersonalLog>(PersonalLogs ?? new List<PersonalLog>());
        }

        /// <summary>
        /// A snapshot in the current newest-first order. Entries added after this call do not
        /// appear in the returned collection.
        /// </summary>
        public ObservableCollection<PersonalLog> GetCommonLogs()
        {
            return new ObservableCollection<PersonalLog>(CommonLogs);
        }

        /// <summary>
        /// Запись в личный лог сканера
        /// </summary>
        public void AddLog(PersonalLog log)
        {
            // Needed because PersonalLogs can be null: it is not created by either constructor,
            // and a load may restore a null. The catch in the deserialization constructor calls
            // AddLog before PersonalLogs has been read.
            if (PersonalLogs == null)
                PersonalLogs = new List<PersonalLog>();
            // Index 0 keeps the log newest-first, so the entry appears at the top before handlers
            // are notified.
            PersonalLogs.Insert(0, log);
            Raise_OnAddPersonalLog(log);
        }

        #region Методы

        /// <summary>
        /// Only ScanerChart1 is created here; ScanerChart2 to ScanerChart4 stay null until
        /// assigned. The deserialization constructor does not chain to this one, so a model
        /// restored from a file has ScanerChart1 null as well.
        /// </summary>
        public BaseScanerModel()
        {

            // Runs only for direct construction. Deserialization bypasses this constructor, which
            // is why loaded models need this chart assigned separately.
            ScanerChart1 = new ScanerColChartModel();

        }

        /// <summary>
        /// Copies references only, so the list-valued members are shared with bsm afterwards:
        /// adding to PersonalLogs on one model shows on the other. Members not listed here keep
        /// their current values.
        /// </summary>
        public void LoadParam(BaseScanerModel bsm)
        {
            // bsm must not be null. The first member access on it would throw before any member is
            // copied.
            TransactionTable = bsm.TransactionTable;
            TransactionTable12 = bsm.TransactionTable12;
            TransactionTable13 = bsm.TransactionTable13;
            TransactionTable14 = bsm.TransactionTable14;
            ClassCodeList = bsm.ClassCodeList;
            DateEngagementMax = bsm.DateEngagementMax;
            ListNameScaner = bsm.ListNameScaner;
            PersonalLogs = bsm.PersonalLogs;
            Priority = bsm.Priority;
        }

        /// <summary>
        /// Deserialization constructor, invoked by the formatter for ISerializable types. Every key
        /// is read by name and must match a key written in GetObjectData. A missing key throws from
        /// GetValue. That lands in the catch below, and every member after the failing read keeps
        /// its default, so newly added keys are best read last.
        /// </summary>
        public BaseScanerModel(SerializationInfo info, StreamingContext context)
        {

            // One try covers every read, the table rebuild and the value check. Any exception
            // aborts the rest and lands in the single catch at the end.
            try
            {

                // Read order does not matter to SerializationInfo, since lookup is by name. It
                // only matters for how far loading gets before an exception.
                ClassCodeList = (List<string>)info.GetValue("ClassCodeList", typeof(List<string>));

                // The key names here are the contract with GetObjectData. A typo in either place
                // makes GetValue throw for that key and ends the load at this point.
                NameScript = (string)info.GetValue("NameScript", typeof(string));
                IsOpenWindow = (bool)info.GetValue("IsOpenWindow", typeof(bool));
                IsRun = (bool)info.GetValue("IsRun", typeof(bool));
                IsNotCalculation = (bool)info.GetValue("IsNotCalculation", typeof(bool));

                SeccodeList = (List<string>)info.GetValue("SeccodeList", typeof(List<string>));

                ScanerParamList = (List<ScanerParamModel>)info.GetValue("ScanerParamList", typeof(List<ScanerParamModel>));

                ChartSettings = (ChartSettingScanerModel)info.GetValue("ChartSettings", typeof(ChartSettingScanerModel));
                // The cast unboxes the value returned by GetValue, so it needs the requested type
                // to match what was stored, here an int.
                Priority = (int)info.GetValue("Priority", typeof(int));

                // The eight tables must be read before the rebuild below, because the rebuild uses
                // them as the source rows.
                ScanerTable = (List<ScanerParamModel>)info.GetValue("ScanerTable", typeof(List<ScanerParamModel>));
                ScanerTable2 = (List<ScanerParamModel>)info.GetValue("ScanerTable2", typeof(List<ScanerParamModel>));
                ScanerTable3 = (List<ScanerParamModel>)info.GetValue("ScanerTable3", typeof(List<ScanerParamModel>));
                ScanerTable4 = (List<ScanerParamModel>)info.GetValue("ScanerTable4", typeof(List<ScanerParamModel>));
                ScanerTable5 = (List<ScanerParamModel>)info.GetValue("ScanerTable5", typeof(List<ScanerParamModel>));
                ScanerTable6 = (List<ScanerParamModel>)info.GetValue("ScanerTable6", typeof(List<ScanerParamModel>));
                ScanerTable7 = (List<ScanerParamModel>)info.GetValue("ScanerTable7", typeof(List<ScanerParamModel>));
                ScanerTable8 = (List<ScanerParamModel>)info.GetValue("ScanerTable8", typeof(List<ScanerParamModel>));

                // Selects which of the eight tables is rebuilt into a parameter list. It rises by
                // one for each ScanerParamList, ScanerParamList2, … that is already filled. It
                // stops at the first list that is null or empty, or at 7.
                int index = 0;
                // When the saved parameter list is empty, it is rebuilt from ScanerTable with
                // every row tagged as table 0.
                if (ScanerParamList == null || ScanerParamList.Count < 1)
                {
                    // Stays null if index falls outside 0..7. The foreach below then throws and
                    // the load ends in the catch.
                    List<ScanerParamModel> sp = null;

                    switch (index)
                    {
                        case 0:
                            sp = ScanerTable;
                            break;
                        case 1:
                            sp = ScanerTable2;
                            break;
                        case 2:
                            sp = ScanerTable3;
                            break;
                        case 3:
                            sp = ScanerTable4;
                            break;
                        case 4:
                            sp = ScanerTable5;
                            break;
                        case 5:
                            sp = ScanerTable6;
                            break;
                        case 6:
                            sp = ScanerTable7;
                            break;
                        case 7:
                            sp = ScanerTable8;
                            break;
                    }

                    // The selected table must not be null here. Iterating a null list throws, and
                    // the rest of the load is skipped.
                    foreach (var item in sp)
                    {
                        // Created lazily on the first row, so an empty source table leaves the
                        // list null rather than empty.
                        if (ScanerParamList == null) ScanerParamList = new List<ScanerParamModel>();

                        // Each row is rebuilt as a new ScanerParamModel with ScanerTable set to
                        // the source index. Only the properties listed are carried over; any other
                        // property of the source row takes its default.
                        ScanerParamList.Add(new ScanerParamModel
                        {
                            ScanerTable = index,
                            NameColorRow = item.NameColorRow,
                            ForegroundColorRow = item.ForegroundColorRow,
                            NameColorRow2 = item.NameColorRow2,
                            ForegroundColorRow2 = item.ForegroundColorRow2,
                            IsUpdate = item.IsUpdate,
                            InputId = item.InputId,
                            InputName = item.InputName,
                            InputValue = item.InputValue,
                            InputValue1 = item.InputValue1,
                            InputValue2 = item.InputValue2,
                            InputValues = item.InputValues,
                            InputTypeTextBox = item.InputTypeTextBox,
                            InputTypeCheckBox = item.InputTypeCheckBox,
                            InputChecked = item.InputChecked,
                            InputLongText = item.InputLongText,
                            InputValuesName = item.InputValuesName,
                        });

                    }
                }
                else
                {
                    // Reached only when ScanerParamList already has rows. Example: ScanerParamList
                    // filled and ScanerParamList2 empty gives index 1, so ScanerTable2's rows are
                    // copied into ScanerParamList2, tagged 1.
                    index++;
                    // A numbered list counts as filled only when it is non-null and has at least
                    // one row. Null and empty are treated the same, so a saved empty list is
                    // rebuilt just like a missing one.
                    if (ScanerParamList2 == null || ScanerParamList2.Count < 1)
                    {
                        List<ScanerParamModel> sp = null;

                        switch (index)
                        {
                            case 0:
                                sp = ScanerTable;
                                break;
                            case 1:
                                sp = ScanerTable2;
                                break;
                            case 2:
                                sp = ScanerTable3;
                                break;
                            case 3:
                                sp = ScanerTable4;
                                break;
                            case 4:
                                sp = ScanerTable5;
                                break;
                            case 5:
                                sp = ScanerTable6;
                                break;
                            case 6:
                                sp = ScanerTable7;
                                break;
                            case 7:
                                sp = ScanerTable8;
                                break;
                        }

                        // If ScanerTable2 was saved as an empty list, no row is added and
                        // ScanerParamList2 stays null. The final switch then sets ScanerTable2 to
                        // that null.
                        foreach (var item in sp)
                        {
                            if (ScanerParamList2 == null) ScanerParamList2 = new List<ScanerParamModel>();

                            // Every level copies the same fixed property list. A property added to
                            // ScanerParamModel survives this rebuild only if it is added in all
                            // eight initialisers.
                            ScanerParamList2.Add(new ScanerParamModel
                            {
                                ScanerTable = index,
                                NameColorRow = item.NameColorRow,
                                ForegroundColorRow = item.ForegroundColorRow,
                                NameColorRow2 = item.NameColorRow2,
                                ForegroundColorRow2 = item.ForegroundColorRow2,
                                IsUpdate = item.IsUpdate,
                                InputId = item.InputId,
                                InputName = item.InputName,
                                InputValue = item.InputValue,
                                InputValue1 = item.InputValue1,
                                InputValue2 = item.InputValue2,
                                InputValues = item.InputValues,
                                InputTypeTextBox = item.InputTypeTextBox,
                                InputTypeCheckBox = item.InputTypeCheckBox,
                                InputChecked = item.InputChecked,
                                InputLongText = item.InputLongText,
                                InputValuesName = item.InputValuesName,
                            });

                        }
                    }
                    else
                    {
                        // Same step for the third table. It is reached only when ScanerParamList
                        // and ScanerParamList2 both hold rows, which makes index 2.
                        index++;
                        if (ScanerParamList3 == null || ScanerParamList3.Count < 1)
                        {
                            List<ScanerParamModel> sp = null;

                            // Each nested level repeats the full eight-way switch, although its
                            // index is fixed by how deep it sits. Changing which table feeds which
                            // list means editing all eight switches and the final switch together.
                            switch (index)
                            {
                                case 0:
                                    sp = ScanerTable;
                                    break;
                                case 1:
                                    sp = ScanerTable2;
                                    break;
                                case 2:
                                    sp = ScanerTable3;
                                    break;
                                case 3:
                                    sp = ScanerTable4;
                                    break;
                                case 4:
                                    sp = ScanerTable5;
                                    break;
                                case 5:
                                    sp = ScanerTable6;
                                    break;
                                case 6:
                                    sp = ScanerTable7;
                                    break;
                                case 7:
                                    sp = ScanerTable8;
                                    break;
                            }

                            foreach (var item in sp)
                            {
                                // As at the other levels, the list is created only when the source
                                // table has at least one row.
                                if (ScanerParamList3 == null) ScanerParamList3 = new List<ScanerParamModel>();

                                ScanerParamList3.Add(new ScanerParamModel
                                {
                                    ScanerTable = index,
                                    NameColorRow = item.NameColorRow,
                                    ForegroundColorRow = item.ForegroundColorRow,
                                    NameColorRow2 = item.NameColorRow2,
                                    ForegroundColorRow2 = item.ForegroundColorRow2,
                                    IsUpdate = item.IsUpdate,
                                    InputId = item.InputId,
                                    InputName = item.InputName,
                                    InputValue = item.InputValue,
                                    InputValue1 = item.InputValue1,
                                    InputValue2 = item.InputValue2,
                                    InputValues = item.InputValues,
                                    InputTypeTextBox = item.InputTypeTextBox,
                                    InputTypeCheckBox = item.InputTypeCheckBox,
                                    InputChecked = item.InputChecked,
                                    InputLongText = item.InputLongText,
                                    InputValuesName = item.InputValuesName,
                                });

                            }
                        }
                        else
                        {
                            // Fourth level, index 3, reading ScanerTable4 into ScanerParamList4.
                            index++;
                            // Reached only after ScanerParamList through ScanerParamList3 have all
                            // been found non-empty, with index now 3.
                            if (ScanerParamList4 == null || ScanerParamList4.Count < 1)
                            {
                                List<ScanerParamModel> sp = null;

                                switch (index)
                                {
                                    case 0:
                                        sp = ScanerTable;
                                        break;
                                    case 1:
                                        sp = ScanerTable2;
                                        break;
                                    case 2:
                                        sp = ScanerTable3;
                                        break;
                                    case 3:
                                        sp = ScanerTable4;
                                        break;
                                    case 4:
                                        sp = ScanerTable5;
                                        break;
                                    case 5:
                                        sp = ScanerTable6;
                                        break;
                                    case 6:
                                        sp = ScanerTable7;
                                        break;
                                    case 7:
                                        sp = ScanerTable8;
                                        break;
                                }

                                foreach (var item in sp)
                                {
                                    if (ScanerParamList4 == null) ScanerParamList4 = new List<ScanerParamModel>();

                                    ScanerParamList4.Add(new ScanerParamModel
                                    {
                                        ScanerTable = index,
                                        NameColorRow = item.NameColorRow,
                                        ForegroundColorRow = item.ForegroundColorRow,
                                        NameColorRow2 = item.NameColorRow2,
                                        ForegroundColorRow2 = item.ForegroundColorRow2,
                                        IsUpdate = item.IsUpdate,
                                        InputId = item.InputId,
                                        InputName = item.InputName,
                                        InputValue = item.InputValue,
                                        InputValue1 = item.InputValue1,
                                        InputValue2 = item.InputValue2,
                                        InputValues = item.InputValues,
                                        InputTypeTextBox = item.InputTypeTextBox,
                                        InputTypeCheckBox = item.InputTypeCheckBox,
                                        InputChecked = item.InputChecked,
                                        InputLongText = item.InputLongText,
                                        InputValuesName = item.InputValuesName,
                                    });

                                }
                            }
                            else
                            {
                                // Fifth level, index 4, reading ScanerTable5 into
                                // ScanerParamList5.
                                index++;
                                // Same null-or-empty test, with index 4, so ScanerTable5 is the
                                // source if this list needs rebuilding.
                                if (ScanerParamList5 == null || ScanerParamList5.Count < 1)
                                {
                                    List<ScanerParamModel> sp = null;

                                    switch (index)
                                    {
                                        case 0:
                                            sp = ScanerTable;
                                            break;
                                        case 1:
                                            sp = ScanerTable2;
                                            break;
                                        case 2:
                                            sp = ScanerTable3;
                                            break;
                                        case 3:
                                            sp = ScanerTable4;
                                            break;
                                        case 4:
                                            sp = ScanerTable5;
                                            break;
                                        case 5:
                                            sp = ScanerTable6;
                                            break;
                                        case 6:
                                            sp = ScanerTable7;
                                            break;
                                        case 7:
                                            sp = ScanerTable8;
                                            break;
                                    }

                                    foreach (var item in sp)
                                    {
                                        if (ScanerParamList5 == null) ScanerParamList5 = new List<ScanerParamModel>();

                                        ScanerParamList5.Add(new ScanerParamModel
                                        {
                                            ScanerTable = index,
                                            NameColorRow = item.NameColorRow,
                                            ForegroundColorRow = item.ForegroundColorRow,
                                            NameColorRow2 = item.NameColorRow2,
                                            ForegroundColorRow2 = item.ForegroundColorRow2,
                                            IsUpdate = item.IsUpdate,
                                            InputId = item.InputId,
                                            InputName = item.InputName,
                                            InputValue = item.InputValue,
                                            InputValue1 = item.InputValue1,
                                            InputValue2 = item.InputValue2,
                                            InputValues = item.InputValues,
                                            InputTypeTextBox = item.InputTypeTextBox,
                                            InputTypeCheckBox = item.InputTypeCheckBox,
                                            InputChecked = item.InputChecked,
                                            InputLongText = item.InputLongText,
                                            InputValuesName = item.InputValuesName,
                                        });

                                    }
                                }
                                else
                                {
                                    // Sixth level, index 5, reading ScanerTable6 into
                                    // ScanerParamList6.
                                    index++;
                                    // Same test at index 5, with ScanerTable6 as the source.
                                    if (ScanerParamList6 == null || ScanerParamList6.Count < 1)
                                    {
                                        List<ScanerParamModel> sp = null;

                                        switch (index)
                                        {
                                            case 0:
                                                sp = ScanerTable;
                                                break;
                                            case 1:
                                                sp = ScanerTable2;
                                                break;
                                            case 2:
                                                sp = ScanerTable3;
                                                break;
                                            case 3:
                                                sp = ScanerTable4;
                                                break;
                                            case 4:
                                                sp = ScanerTable5;
                                                break;
                                            case 5:
                                                sp = ScanerTable6;
                                                break;
                                            case 6:
                                                sp = ScanerTable7;
                                                break;
                                            case 7:
                                                sp = ScanerTable8;
                                                break;
                                        }

                                        foreach (var item in sp)
                                        {
                                            if (ScanerParamList6 == null) ScanerParamList6 = new List<ScanerParamModel>();

                                            ScanerParamList6.Add(new ScanerParamModel
                                            {
                                                ScanerTable = index,
                                                NameColorRow = item.NameColorRow,
                                                ForegroundColorRow = item.ForegroundColorRow,
                                                NameColorRow2 = item.NameColorRow2,
                                                ForegroundColorRow2 = item.ForegroundColorRow2,
                                                IsUpdate = item.IsUpdate,
                                                InputId = item.InputId,
                                                InputName = item.InputName,
                                                InputValue = item.InputValue,
                                                InputValue1 = item.InputValue1,
                                                InputValue2 = item.InputValue2,
                                                InputValues = item.InputValues,
                                                InputTypeTextBox = item.InputTypeTextBox,
                                                InputTypeCheckBox = item.InputTypeCheckBox,
                                                InputChecked = item.InputChecked,
                                                InputLongText = item.InputLongText,
                                                InputValuesName = item.InputValuesName,
                                            });

                                        }
                                    }
                                    else
                                    {
                                        // Seventh level, index 6, reading ScanerTable7 into
                                        // ScanerParamList7.
                                        index++;
                                        // Same test at index 6, with ScanerTable7 as the source.
                                        if (ScanerParamList7 == null || ScanerParamList7.Count < 1)
                                        {
                                            List<ScanerParamModel> sp = null;

                                            switch (index)
                                            {
                                                case 0:
                                                    sp = ScanerTable;
                                                    break;
                                                case 1:
                                                    sp = ScanerTable2;
                                                    break;
                                                case 2:
                                                    sp = ScanerTable3;
                                                    break;
                                                case 3:
                                                    sp = ScanerTable4;
                                                    break;
                                                case 4:
                                                    sp = ScanerTable5;
                                                    break;
                                                case 5:
                                                    sp = ScanerTable6;
                                                    break;
                                                case 6:
                                                    sp = ScanerTable7;
                                                    break;
                                                case 7:
                                                    sp = ScanerTable8;
                                                    break;
                                            }

                                            foreach (var item in sp)
                                            {
                                                if (ScanerParamList7 == null) ScanerParamList7 = new List<ScanerParamModel>();

                                                ScanerParamList7.Add(new ScanerParamModel
                                                {
                                                    ScanerTable = index,
                                                    NameColorRow = item.NameColorRow,
                                                    ForegroundColorRow = item.ForegroundColorRow,
                                                    NameColorRow2 = item.NameColorRow2,
                                                    ForegroundColorRow2 = item.ForegroundColorRow2,
                                                    IsUpdate = item.IsUpdate,
                                                    InputId = item.InputId,
                                                    InputName = item.InputName,
                                                    InputValue = item.InputValue,
                                                    InputValue1 = item.InputValue1,
                                                    InputValue2 = item.InputValue2,
                                                    InputValues = item.InputValues,
                                                    InputTypeTextBox = item.InputTypeTextBox,
                                                    InputTypeCheckBox = item.InputTypeCheckBox,
                                                    InputChecked = item.InputChecked,
                                                    InputLongText = item.InputLongText,
                                                    InputValuesName = item.InputValuesName,
                                                });

                                            }
                                        }
                                        else
                                        {
                                            // Last level, index 7. If ScanerParamList8 is also
                                            // filled, nothing is copied and index stays 7 for the
                                            // switch below.
                                            index++;
                                            // The last test, at index 7. No deeper branch exists,
                                            // so index cannot pass 7 and the final switch always
                                            // finds a matching case.
                                            if (ScanerParamList8 == null || ScanerParamList8.Count < 1)
                                            {
                                                List<ScanerParamModel> sp = null;

                                                switch (index)
                                                {
                                                    case 0:
                                                        sp = ScanerTable;
                                                        break;
                                                    case 1:
                                                        sp = ScanerTable2;
                                                        break;
                                                    case 2:
                                                        sp = ScanerTable3;
                                                        break;
                                                    case 3:
                                                        sp = ScanerTable4;
                                                        break;
                                                    case 4:
                                                        sp = ScanerTable5;
                                                        break;
                                                    case 5:
                                                        sp = ScanerTable6;
                                                        break;
                                                    case 6:
                                                        sp = ScanerTable7;
                                                        break;
                                                    case 7:
                                                        sp = ScanerTable8;
                                                        break;
                                                }

                                                // As at the other levels, rows come from
                                                // ScanerTable8 and each new row is tagged 7.
                                                foreach (var item in sp)
                                                {
                                                    if (ScanerParamList8 == null) ScanerParamList8 = new List<ScanerParamModel>();

                                                    ScanerParamList8.Add(new ScanerParamModel
                                                    {
                                                        ScanerTable = index,
                                                        NameColorRow = item.NameColorRow,
                                                        ForegroundColorRow = item.ForegroundColorRow,
                                                        NameColorRow2 = item.NameColorRow2,
                                                        ForegroundColorRow2 = item.ForegroundColorRow2,
                                                        IsUpdate = item.IsUpdate,
                                                        InputId = item.InputId,
                                                        InputName = item.InputName,
                                                        InputValue = item.InputValue,
                                                        InputValue1 = item.InputValue1,
                                                        InputValue2 = item.InputValue2,
                                                        InputValues = item.InputValues,
                                                        InputTypeTextBox = item.InputTypeTextBox,
                                                        InputTypeCheckBox = item.InputTypeCheckBox,
                                                        InputChecked = item.InputChecked,
                                                        InputLongText = item.InputLongText,
                                                        InputValuesName = item.InputValuesName,
                                                    });

                                                }
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }

                }

                // Uses the index left by the cascade above. With ScanerParamList filled and
                // ScanerParamList2 empty, index is 1, so ScanerTable2 becomes ScanerParamList2,
                // the list just rebuilt from its rows. With both
                // empty, index is 0 and ScanerTable becomes the list just rebuilt from it.
                switch (index)
                {
                    case 0:
                        // Assigns the same list object, not a copy, so later edits through
                        // ScanerParamList also change this table.
                        ScanerTable = ScanerParamList;
                        break;
                    // Replaces ScanerTable2 with the rebuilt list object. Example: ScanerParamList
                    // saved with rows and ScanerTable2 saved with three rows gives a new three-row
                    // ScanerParamList2, and ScanerTable2 then points to it.
                    case 1:
                        ScanerTable2 = ScanerParamList2;
                        break;
                    case 2:
                        ScanerTable3 = ScanerParamList3;
                        break;
                    case 3:
                        ScanerTable4 = ScanerParamList4;
                        break;
                    case 4:
                        ScanerTable5 = ScanerParamList5;
                        break;
                    case 5:
                        ScanerTable6 = ScanerParamList6;
                        break;
                    case 6:
                        ScanerTable7 = ScanerParamList7;
                        break;
                    // When ScanerParamList8 already held rows, nothing was rebuilt at this level,
                    // and ScanerTable8 simply takes over that existing list.
                    case 7:
                        ScanerTable8 = ScanerParamList8;
                        break;
                }

                // Requires ScanerParamList to be non-null at this point. A null list throws and
                // skips the remaining reads, including AStopsList, PersonalLogs and
                // ParamOptimizationsRobot.
                foreach (var item in ScanerParamList)
                {
                    // Rows without a value list are left as loaded; only rows with a choice list
                    // are checked.
                    if (item.InputValues != null)
                    {
                        // Set only when the stored value matches one of the allowed choices. It
                        // starts false, so a row with no match falls through to the reset below.
                        bool ex = false;
                        // A linear scan that stops at the first match, so duplicate choices do not
                        // change the result.
                        foreach (var item2 in item.InputValues)
                        {
                            // Compared with ==. For string values this is content equality; for
                            // other element types it depends on the declared types.
                            if (item.InputValue == item2)
                            {
                                ex = true;
                                break;
                            }
                        }
                        // A stored value that is no longer among the allowed choices falls back to
                        // the first choice. Example: choices {"A","B"} with stored "C" becomes
                        // "A". A non-null but empty choice list has no element 0 and throws here.
                        if (!ex)
                            item.InputValue = item.InputValues[0];
                    }
                }

                // Read after the parameter-table rebuild, so any exception above leaves these
                // members at their defaults.
                AStopsList = (List<AStopModel>)info.GetValue("AStopsList", typeof(List<AStopModel>));
                // Like AStopsList, this replaces the empty list created by the initialiser with
                // the saved value, which may be null.
                MTransList = (List<MTransModel>)info.GetValue("MTransList", typeof(List<MTransModel>));

                // Replaces any list AddLog might have created. A saved null leaves PersonalLogs
                // null until the next AddLog creates a new one.
                PersonalLogs = (List<PersonalLog>)info.GetValue("PersonalLogs", typeof(List<PersonalLog>));
                // Read into the backing field directly rather than through a property, matching
                // the write in GetObjectData.
                _totalProfitAndLoss = (decimal)info.GetValue("TotalProfitAndLoss", typeof(decimal));
                // Read after the profit field. A missing key here leaves this value and
                // ParamOptimizationsRobot at their defaults.
                DateEngagementMax = (DateTime)info.GetValue("DateEngagementMax", typeof(DateTime));

                // Last read. A file written before this key existed fails only here, after every
                // other member has been restored.
                ParamOptimizationsRobot = (List<ParamOptimization>)info.GetValue("ParamOptimizationsRobot", typeof(List<ParamOptimization>));
            }
            catch (Exception ex)
            {

                // Load errors are not rethrown. The object is still constructed, partly filled,
                // and the failure shows up only as a personal log entry.
                AddLog(new PersonalLog
                {
                    IdScaner = ID,
                    TimeLog = DateTime.Now,
                    Log = "ScanerContoi.cs): При загрузке робота из файла - " + ex.Message,
                    ExceptionString = ex.TargetSite.ToString()
                });
            }
        }

        #region Методы для сериализации
        /// <summary>
        /// Writes every persisted member by key name. Each key here must be read under the same
        /// name in the deserialization constructor, and renaming a key breaks loading of files
        /// saved earlier. Members not listed are not saved.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys are written in the same order the constructor reads them. The formatter does
            // not need that order, but keeping it makes mismatched names easier to spot.
            info.AddValue("ClassCodeList", ClassCodeList);

            // NameScript is the only string key, and it is stored as is, null included.
            info.AddValue("NameScript", NameScript);
            info.AddValue("IsOpenWindow", IsOpenWindow);
            info.AddValue("IsRun", IsRun);
            info.AddValue("IsNotCalculation", IsNotCalculation);

            info.AddValue("SeccodeList", SeccodeList);

            // Saved alongside the eight tables. On load, a non-empty saved list is what makes the
            // constructor move on to the numbered lists instead of rebuilding from ScanerTable.
            info.AddValue("ScanerParamList", ScanerParamList);

            // The whole settings object is handed to the formatter, which walks it as part of the
            // graph.
            info.AddValue("ChartSettings", ChartSettings);

            // Priority is a value type, so it is written as its number and restored with the same
            // int unboxing cast.
            info.AddValue("Priority", Priority);

            // After a load, one of these tables and its matching ScanerParamList are the same
            // object, so both keys refer to that one list when the model is saved again.
            info.AddValue("ScanerTable", ScanerTable);
            info.AddValue("ScanerTable2", ScanerTable2);
            info.AddValue("ScanerTable3", ScanerTable3);
            info.AddValue("ScanerTable4", ScanerTable4);
            info.AddValue("ScanerTable5", ScanerTable5);
            info.AddValue("ScanerTable6", ScanerTable6);
            info.AddValue("ScanerTable7", ScanerTable7);
            info.AddValue("ScanerTable8", ScanerTable8);

            // Written even when empty or null. On load a null here replaces the initialiser's
            // empty list.
            info.AddValue("AStopsList", AStopsList);
            info.AddValue("MTransList", MTransList);

            // Only PersonalLogs is saved. CommonLogs is not written, so the common log starts
            // empty after every load.
            info.AddValue("PersonalLogs", PersonalLogs);
            // Stored from the backing field under the property-style name the constructor reads
            // back.
            info.AddValue("TotalProfitAndLoss", _totalProfitAndLoss);
            info.AddValue("DateEngagementMax", DateEngagementMax);

            // Written last, matching its position as the last read, so a file saved without this
            // key still restores every other member.
            info.AddValue("ParamOptimizationsRobot", ParamOptimizationsRobot);

        }
        #endregion Методы для сериализации

        #endregion Методы
    }
}
