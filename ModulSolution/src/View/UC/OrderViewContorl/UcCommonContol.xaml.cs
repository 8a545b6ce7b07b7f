/*
 * Binds two check boxes to the common settings of the orders view's current model. The boxes are
 * filled once in the constructor and written back only when the orders view raises OnCloseForm.
 * Both directions go through the view's CurrentOrderOpenCloseTypeModel, not through the mod
 * argument kept in _mod.
 */
using System;
using System.Windows.Controls;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Interaction logic for UcCommonContol.xaml
    /// </summary>
    public partial class UcCommonService : UserControl
    {
        private UcOrdersView _ucUcOrdersView;
        private OrderOpenCloseTypeModel _mod;


        public UcCommonService()
        {

        }

        public UcCommonService(OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView)
        {
            InitializeComponent();
            _ucUcOrdersView = ucOrdersView;
            _mod = mod;
            LoadInitialSettings();
            _ucUcOrdersView.OnCloseForm += ucOrdersView_OnCloseForm;
            QuanelinHelperService.Localization(this);
        }

        private void ucOrdersView_OnCloseForm()
        {
            SaveInitialSettings();
        }

        public void LoadInitialSettings()
        {
            ChbxSaveHandRobotTrades.IsChecked = _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.CommonSetting.IsAddTradesHandRobot;
            ChbxClosePosUserStopRobot.IsChecked = _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.CommonSetting.IsClosePosAfterStopRobot;
        }

        public void SaveInitialSettings()
        {
            // IsChecked.Value needs each box to hold true or false; an indeterminate (null) state
            // would throw here.
            _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.CommonSetting.IsAddTradesHandRobot = ChbxSaveHandRobotTrades.IsChecked.Value;
            _ucUcOrdersView.CurrentOrderOpenCloseTypeModel.CommonSetting.IsClosePosAfterStopRobot = ChbxClosePosUserStopRobot.IsChecked.Value;
        }
    }
}
