/*
 * Window for editing a robot's strategy settings in a portfolio test. The main constructor builds
 * one StratetgyItem from a copy of the robot's item and hands it to the embedded robot,
 * time-frame, trading-time, order and stop views through their start methods. It makes the
 * time-frame fields read-only, hides the open-position choice and fills and then locks the
 * strategy-name list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using ModulSolution.Model;
using BelbeNor;
using ModulSolution.View.UC;
using ModulSolution.ViewModel;
using BelbeNor.Models;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.MessageBox;

namespace ModulSolution.View.PortfelTest
{
    /// <summary>
    /// Interaction logic for EditPortfelRobot.xaml
    /// </summary>
    public partial class EditPortfelRobot : Window
    {
        private StratetgyItem _stratetgyItem;
        private DralaTec.Script _script;
        private DataRobots _dataRobots;
        private PortfelTestRobotlAndScanerModel _ptrasm;
        private AvalibleInstrumentsModel aval;
        private DralaTec.Model.PositionSizeModel dh;
        private HistoryStorage.Model.DataSourceItemModel _lastDataSource;
        /// <summary>
        /// Builds only the controls, so every model field, including _dataRobots and
        /// _stratetgyItem, stays null.
        /// </summary>
        public EditPortfelRobot()
        {
            WhiteForegroundTxbl();
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: InitializeComponent must run before any named control such as
        /// UcRobotView or OrdersView is touched, and _stratetgyItem must exist before the views
        /// receive it.
        /// </summary>
        public EditPortfelRobot(PortfelTestRobotlAndScanerModel ptrasm, Adapter.AllTerminals absAbsTerminal,
            DataRobots dataRobots, Storages storage, ObservableCollection<AllInstrForTrwModel> avalibleInstrumentsModels)
        {
            WhiteForegroundTxbl();
            InitializeComponent();
            _dataRobots = dataRobots;
            // The item is built from Utils.Utils.Copy of the robot's StratetgyItem rather than
            // from the object itself.
            _stratetgyItem = new StratetgyItem(Utils.Utils.Copy(_dataRobots.StratetgyItem));
            // A new model is built from the passed-in one through its constructor, and the window
            // keeps that instance.
            _ptrasm = new PortfelTestRobotlAndScanerModel(ptrasm);
            
            ButtonAccept.Click += ButtonAccept_Click;

            UcRobotView.StartInitModelData(_stratetgyItem);

            // Time frame, synchronisation and formator can be seen here but not typed into.
            UcTf.TbxTimeFrame.IsReadOnly = true;
            UcTf.TbxSinhro.IsReadOnly = true;
            UcTf.TbxFormator.IsReadOnly = true;
            UcTf.TimeFrameComponent.StartSetModelAndView(_stratetgyItem);

            // Both the open-position combo box and its label are collapsed, so the trading-time
            // view shows no open-position setting.
            UcTimeTrade.Cmb_OpenPosition.Visibility = Visibility.Collapsed;
            UcTimeTrade.TextBlock_OpenPosition.Visibility = Visibility.Collapsed;
            UcTimeTrade.StartSetModelAndView(_stratetgyItem);

            _newStratetgyItem = _stratetgyItem;
            // TypeTime is set only after the time-frame and trading-time views have already been
            // given the item.
            _newStratetgyItem.StrategySetting.TypeTime = TypeTimeForStrategy.AnyTimeForAnyTf;

            CmbxNamesStratetgy.ItemsSource = storage.ListScriptNET;
            // Selects the first script only when the list has entries.
            if (storage.ListScriptNET.Count > 0)
                CmbxNamesStratetgy.SelectedIndex = 0;



            // Инструменты и класскоды
            if (avalibleInstrumentsModels != null)
            {
                // Each view gets the instrument list before its StartSetModelAndView call. When
                // avalibleInstrumentsModels is null, neither view is set up.
                OrdersView.AvalibleInstrumentsModels = avalibleInstrumentsModels;
                StopsView.AvalibleInstrumentsModels = avalibleInstrumentsModels;
                OrdersView.StartSetModelAndView(_stratetgyItem);
                StopsView.StartSetModelAndView(_stratetgyItem);
            }

            // Disabled after the selection is made, so the strategy shown is fixed for this
            // window.
            CmbxNamesStratetgy.IsEnabled = false;

        }

        public void WhiteForegroundTxbl()
        {
        }
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
        }

        private StratetgyItem _newStratetgyItem;
        private void Save()
        {
        }

        private bool ResetStratetgy(string robot, string control)
        {
            return true;
        }

        private void SetErrorTxbl(List<int> exeptionListName)
        {
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CmbxTypeClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private DralaTec.Model.PositionSizeModel PosSize
        {
            get { return null; }
            set { }
        }

        private void Button_Path_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SetPosition()
        {
        }

        private void CmbxTypeInstrument_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void CmbxDirectory_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void CmbxNamesStratetgy_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void SetParamTymeFrameForInstrument(string name, string folder)
        {
        }

        private void SetStringPeriod()
        {
        }

        private void BtnPeriodTests_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
