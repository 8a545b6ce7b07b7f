/*
 * Shows a grid of scanner robots and, for the selected robot, two live log lists: personal and
 * common. When the selection changes, the panel detaches from the previous scanner's events, loads
 * both lists from the new scanner, attaches to its add and clear events and rebinds the grids.
 * Scanner events are passed from a new thread to the dispatcher given to the constructor, then
 * queued on the grid's own dispatcher. As a result, the bound collections are changed only on UI
 * threads. The common list is trimmed to a configured size, while the personal list is not.
 */
namespace ModulSolution.View.ScanersView
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Adapter;
    using DevExpress.Xpf.Docking;
    using Logic;
    using Model;
    using VALTATRALogicWork.BiometricsHelp;
    using DralaTec.Model;
    using DralaTec.Settings;
    using Solution.Settings;

    public partial class AllScanersWin : DocumentPanel
    {
        private LogicModuls _logicModul;
        /// <summary>
        /// Used by SetPersonalLogToForm and SetCommonLogToForm to move scanner events off the
        /// raising thread.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Holds the selected robot so its handlers can be removed when another robot is selected.
        /// </summary>
        private RobotsItem _robotsItem;
        /// <summary>
        /// The scanner's list replaces this collection on every selection. The handlers read it
        /// through PersonalLogs, so new entries always go to the list that is currently bound.
        /// </summary>
        private ObservableCollection<PersonalLog> _personalLogs = new ObservableCollection<PersonalLog>();
        private ObservableCollection<PersonalLog> _commonLogs = new ObservableCollection<PersonalLog>();
        #region ctor

        public AllScanersWin(ObservableCollection<RobotsItem> scanerList, AllTerminals term, LogicModuls logicModul,
            Dispatcher dispatcher)
        {
            InitializeComponent();
            _logicModul = logicModul;
            _dispatcher = dispatcher;
            // The grid is bound to the caller's collection itself, so robots added or removed
            // there show up without rebinding.
            DtgdAllScaners.ItemsSource = scanerList;
        }

        #endregion

        #region Events

        private void DtgdAllScaners_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(StaticMessages.ExceptionText + " Класс: AllScannersWin. Метод: DtgdScanersCurrent_OnMouseDoubleClick" +
                    ex.Message, "DevExpress", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void DtgdAllScaners_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdAllScaners.SelectedItem != null)
            {
                // Detaching first stops the previous scanner from still writing into the lists now
                // shown for this robot.
                if (_robotsItem != null)
                {
                    _robotsItem.BaseScaner.OnAddPersonalLog -= SetPersonalLogToForm;
                    _robotsItem.BaseScaner.OnAddCommonLog -= SetCommonLogToForm;
                    _robotsItem.BaseScaner.OnClearPersonalLog -= BaseScaner_OnClearPersonalLog;
                }

                _robotsItem = (RobotsItem)DtgdAllScaners.SelectedItem;

                // Binding the emptied lists first blanks both grids until the new robot's logs
                // arrive.
                _personalLogs.Clear();
                DtgdDynamicTable.ItemsSource = _personalLogs;

                _commonLogs.Clear();
                UcInfoCommonLogs.DtgdCommonLog.ItemsSource = _commonLogs;

                // Both getters run at once, and Invoke returns only when both are done. The
                // results replace the fields, not the bound collections, so the grids are rebound
                // further down.
                Parallel.Invoke(
                  () => _personalLogs = _robotsItem.BaseScaner.GetPersonalLogs(),
                  () => _commonLogs = _robotsItem.BaseScaner.GetCommonLogs());
               _robotsItem.BaseScaner.OnAddPersonalLog += SetPersonalLogToForm;
               _robotsItem.BaseScaner.OnAddCommonLog += SetCommonLogToForm;
               _robotsItem.BaseScaner.OnClearPersonalLog += BaseScaner_OnClearPersonalLog;

                DtgdDynamicTable.ItemsSource = _personalLogs;
                UcInfoCommonLogs.DtgdCommonLog.ItemsSource = _commonLogs;
                TbcInfo.IsEnabled = true;
                UcInfoPersonalLogs.IsEnabled = true;
                UcInfoCommonLogs.IsEnabled = true;
            }
            else
            {
                // With nothing selected, the panels are only disabled. The last robot's handlers
                // stay attached and the lists keep their entries.
                TbcInfo.IsEnabled = false;
                UcInfoPersonalLogs.IsEnabled = false;
                UcInfoCommonLogs.IsEnabled = false;
             }
        }


        #endregion

        #region Methods

        private void BaseScaner_OnClearPersonalLog()
        {
            // Queued on the grid's dispatcher so the scanner can raise the clear event from any
            // thread.
            DtgdDynamicTable.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => PersonalLogs.Clear()));
        }

        #endregion
        #region Properties

        public ObservableCollection<PersonalLog> PersonalLogs
        {
            get { return _personalLogs; }
            set
            {
                _personalLogs = value;
            }
        }

        public ObservableCollection<PersonalLog> CommonLogs
        {
            get { return _commonLogs; }
            set
            {
                _commonLogs = value;
                // Measure with unbounded space, then Arrange at the desired size, resizes the text
                // block at once to fit a count such as "[12]".
                TxblCountCommonLogs.Text = "[" + _commonLogs.Count.ToString() + "]";
                TxblCountCommonLogs.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                TxblCountCommonLogs.Arrange(new System.Windows.Rect(new System.Windows.Size(TxblCountCommonLogs.DesiredSize.Width,
                    TxblCountCommonLogs.DesiredSize.Height)));
            }
        }
        #endregion
        private void SetPersonalLogToForm(PersonalLog log)
        {
            // A new thread is started for each event, so the scanner's thread does not block on
            // this synchronous Invoke. That thread waits until AddPersonalLog has run on
            // _dispatcher.
            new Thread(() => _dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => AddPersonalLog(log)))).Start();
        }

        private void AddPersonalLog(PersonalLog log)
        {
            // Inserting at index 0 keeps the newest entry at the top of the grid.
            DtgdDynamicTable.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => PersonalLogs.Insert(0, log)));
        }

        private void SetCommonLogToForm(PersonalLog log)
        {
            new Thread(() => _dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => AddCommonLog(log)))).Start();
        }

        private void AddCommonLog(PersonalLog log)
        {
            UcInfoCommonLogs.DtgdCommonLog.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                                                                                                              {
                                                                                                                  CommonLogs.Insert(0, log);
                                                                                                                  // With CommonLogCount 100, an insert that makes
                                                                                                                  // Count 101 calls RemoveAt(100), which drops the
                                                                                                                  // oldest entry at the end. Only one entry is removed
                                                                                                                  // per insert.
                                                                                                                  if (CommonLogs.Count > AppSettingsStatic.CommonLogCount)
                                                                                                                      CommonLogs.RemoveAt(AppSettingsStatic.CommonLogCount);
                                                                                                              }));
        }
    }
}
