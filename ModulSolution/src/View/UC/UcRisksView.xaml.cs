/*
 * Edits the daily risk limits of a RiskRobotModel. LoadInitialSettings copies the model into check
 * boxes and numeric inputs, and SaveInitialSettings writes the control values back into a model.
 * The stop-trade check box enables or disables the GridStopRobots panel through SetControl, which
 * runs after loading and on every check or uncheck.
 */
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
            ChbxIsStopTradeRobot.IsChecked = risk.IsStopLimitLossDeals;
            TxbxDrowDawnDay.Value = risk.DrowDawnDay;
            TxbxProfitDay.Value = risk.ProfitDay;
            TxbxMaxCountDealsDay.Value = risk.MaxCountDealDay;

            TxbxMaxCountLossDealsDay.Value = risk.MaxCountLossDealDay;

            TxbxMaxCountLossContractDealsDay.Value = risk.MaxCountLossContractDealDay;

            ChbxCloseAndKillOrders.IsChecked = risk.IsCloseAndKillOrdersOnRobot;

            // The Checked and Unchecked events fire only when the value changes, so this call
            // makes the panel state match the model even when loading leaves the check box as it
            // was.
            SetControl();
        }

        public void SetControl()
        {
            // When the box is checked, the limits panel can be edited; when it is unchecked, the
            // panel is disabled.
            var show = (bool)ChbxIsStopTradeRobot.IsChecked;
            GridStopRobots.IsEnabled = show;
        }

        /// <summary>
        /// Writes back each control that exists, and a null control leaves its model field as it
        /// was. The three count fields go through an int cast, while drawdown and profit are
        /// assigned directly.
        /// </summary>
        public void SaveInitialSettings(RiskRobotModel risk)
        {
            if (ChbxIsStopTradeRobot!=null)
                risk.IsStopLimitLossDeals = (bool) ChbxIsStopTradeRobot.IsChecked;
            if (TxbxDrowDawnDay!=null)
                risk.DrowDawnDay = TxbxDrowDawnDay.Value;

            if (TxbxProfitDay != null) { 
    

                risk.ProfitDay = TxbxProfitDay.Value;

            }

            if (TxbxMaxCountDealsDay != null)
                risk.MaxCountDealDay = (int)TxbxMaxCountDealsDay.Value;

            if (TxbxMaxCountLossDealsDay != null)
                risk.MaxCountLossDealDay = (int)TxbxMaxCountLossDealsDay.Value;

            if (TxbxMaxCountLossContractDealsDay != null)
                risk.MaxCountLossContractDealDay = (int)TxbxMaxCountLossContractDealsDay.Value;

            if (ChbxCloseAndKillOrders != null)
                risk.IsCloseAndKillOrdersOnRobot = (bool)ChbxCloseAndKillOrders.IsChecked;
        }

        /// <summary>
        /// Both check events call SetControl, so the panel follows the check box at once and not
        /// only at load time.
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
