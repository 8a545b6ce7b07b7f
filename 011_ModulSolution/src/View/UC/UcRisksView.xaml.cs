using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using DralaTec.Model.ModelsForRobots;
using DralaTec.View;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcRisksView.xaml
    /// </summary>
    public partial class UcRisksView
    {
        public UcRisksView()
        {
            InitializeComponent();
        }

        public void LoadInitialSettings(RiskRobotModel risk)
        {
            // IsChecked is set before SetControl runs, so the limits grid enables to match the
            // loaded flag.
            ChbxIsStopTradeRobot.IsChecked = risk.IsStopLimitLossDeals;
            TxbxDrowDawnDay.TboxValue = risk.MaxPermissibleLoss;
            TxbxProfitDay.TboxValue = risk.MaxProfit;
            TxbxMaxCountDealsDay.TboxValue = risk.MaxCountDealsForDay;

            TxbxMaxCountLossDealsDay.TboxValue = risk.MaximCountLossDealsForDay;

            TxbxMaxCountLossContractDealsDay.TboxValue = risk.MaxCountLossLotForDay;

            ChbxCloseAndKillOrders.IsChecked = risk.IsClouseAndKillTreminalOpenedOrders;

            SetControl();
        }

        public void SetControl()
        {
            // The cast throws if the checkbox ever holds the indeterminate null state, so it must
            // stay two-state.
            var show = (bool)ChbxIsStopTradeRobot.IsChecked;
            GridStopRobots.IsEnabled = show;
        }

        public void SaveInitialSettings(RiskRobotModel risk)
        {
            // The null checks guard against a call made before InitializeComponent has created the
            // controls; an unchecked box saves false.
            if (ChbxIsStopTradeRobot!=null)
                risk.IsStopLimitLossDeals = (bool) ChbxIsStopTradeRobot.IsChecked;
            if (TxbxDrowDawnDay!=null)
                risk.MaxPermissibleLoss = TxbxDrowDawnDay.TboxValue;

            if (TxbxProfitDay != null) { 
    

                risk.MaxProfit = TxbxProfitDay.TboxValue;

            }

            if (TxbxMaxCountDealsDay != null)
                risk.MaxCountDealsForDay = TxbxMaxCountDealsDay.TboxValue;

            if (TxbxMaxCountLossDealsDay != null)
                risk.MaximCountLossDealsForDay = TxbxMaxCountLossDealsDay.TboxValue;

            if (TxbxMaxCountLossContractDealsDay != null)
                risk.MaxCountLossLotForDay = TxbxMaxCountLossContractDealsDay.TboxValue;

            if (ChbxCloseAndKillOrders != null)
                risk.IsClouseAndKillTreminalOpenedOrders = (bool)ChbxCloseAndKillOrders.IsChecked;
        }

        /// <summary>
        /// Both Checked and Unchecked are handled so the limits grid is enabled only while stopping
        /// the robot on limits is switched on.
        /// </summary>
        private void IsStopTradeRobot_OnUnchecked(object sender, RoutedEventArgs e)
        {
            SetControl();
        }

        private void IsStopTradeRobot_OnChecked(object sender, RoutedEventArgs e)
        {
            SetControl();

        }
    }
}
