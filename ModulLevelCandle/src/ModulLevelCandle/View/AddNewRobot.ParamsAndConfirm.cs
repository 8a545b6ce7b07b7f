/*
 * Code-behind for a robot-setup dialog that fills its stop, order, risk, time-trade and parameter
 * controls from a robot model, derives bar-compression settings from the chosen timeframe, and
 * confirms the dialog after saving. ApplyRobotParams pushes one robot into every control, drawing
 * on the window's terminals and strategyItem fields. OnConfirm first clears the error display,
 * then runs the save steps in order and closes only when all of them pass.
 */
#pragma warning disable 1591
using System.Windows;
using System.Windows.Media;

namespace ModulLevelCandle.View {
    
    
    public partial class AddNewRobot : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyRobotParams(DralaTec.Model.BaseRobotModel robot) {
            InitStop(StopsView);
            LoadStop(StopsView, robot);
            LoadOrders(OrdersView, terminals, strategyItem, robot, Adapter.Config.ConfigTermins.ModulNameLevelCandle);
            LoadRisk(UcRisk, robot, GetMainSettings(terminals));
            LoadTimeTrade(UcTimeTrade, GetTimeTradeModel(robot));
            UpdatePositionSizeText();
            // A robot with no script gets the window's RobotScript; a script it already has is
            // kept.
            if (GetScriptRobot(robot) == null)
            {
                SetScriptRobot(robot, RobotScript);
            }
            // Both parameter controls load from the same robot with the same null and false
            // arguments.
            UcrobotParam.LoadRobotParam(robot, null, false);
            UcrobotParamPatternList.LoadRobotParam(robot, null, false);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WhiteForegroundTxbl() {
            // Resets the client-code and instrument labels to white and hides their error markers,
            // so each confirm attempt starts with no error shown.
            TxblTypeClientCode.Foreground = Brushes.White;
            TxblTypeInstrument.Foreground = Brushes.White;
            TxblTypeClientCodeError.Visibility = Visibility.Hidden;
            TxblTypeInstrumentError.Visibility = Visibility.Hidden;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCompressControls() {
            // SelectedItem must not be null, and TxbxTimeframe.Text must hold an integer, or
            // Convert.ToInt32 throws FormatException.
            var type = CmbxTypeTimeframe.SelectedItem.ToString();
            var t = System.Convert.ToInt32(TxbxTimeframe.Text);
            // Compression is on when ticks, days, week or month use a count other than 1, for any
            // seconds value, or when minutes use a count outside 1, 5, 10, 15, 30, 60, 120 and
            // 240. Because && binds tighter than ||, the minute checks form one clause. For
            // example, 3 days turns it on, while 15 minutes turns it off and returns.
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameTicks && t != 1 ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameDays && t != 1 ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameWeek && t != 1 ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMonth && t != 1 ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameSeconds ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMinutes &&
                t != 1 && t != 5 && t != 10 && t != 15 && t != 30 && t != 60 && t != 120 && t != 240)
            {
                ChbxIsCompress.IsChecked = true;
            }
            else
            {
                ChbxIsCompress.IsChecked = false;
                return;
            }

            // Tick counts above 1 and every seconds timeframe are built from single ticks.
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameTicks && t != 1 ||
                type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameSeconds)
            {
                CmbxTypeTimeframeCompress.SelectedItem = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameTicks;
                CmbxTimeframeCompress.SelectedItem = 1;
            }
            // Multi-day, multi-week and multi-month timeframes are built from one bar of the same
            // unit.
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameDays && t != 1)
            {
                CmbxTypeTimeframeCompress.SelectedItem = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameDays;
                CmbxTimeframeCompress.SelectedItem = 1;
            }
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameWeek && t != 1)
            {
                CmbxTypeTimeframeCompress.SelectedItem = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameWeek;
                CmbxTimeframeCompress.SelectedItem = 1;
            }
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMonth && t != 1)
            {
                CmbxTypeTimeframeCompress.SelectedItem = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMonth;
                CmbxTimeframeCompress.SelectedItem = 1;
            }
            if (type == BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMinutes)
            {
                CmbxTypeTimeframeCompress.SelectedItem = BelbeNor.Config.CfgBelbeNor.TypeTimeFrameMinutes;
                // Picks the largest of 240, 120, 60, 30, 15, 10 and 5 that divides t evenly,
                // falling back to 1. For example, t = 90 fails 240, 120 and 60, then 90 % 30 == 0
                // selects 30; t = 7 selects 1.
                if (t % 240 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 240;
                    return;
                }
                if (t % 120 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 120;
                    return;
                }
                if (t % 60 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 60;
                    return;
                }
                if (t % 30 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 30;
                    return;
                }
                if (t % 15 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 15;
                    return;
                }
                if (t % 10 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 10;
                    return;
                }
                if (t % 5 == 0)
                {
                    CmbxTimeframeCompress.SelectedItem = 5;
                    return;
                }
                CmbxTimeframeCompress.SelectedItem = 1;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnConfirm(object sender, System.Windows.RoutedEventArgs e) {
            WhiteForegroundTxbl();
            // DialogResult stays unset unless every save step below succeeds, so any exit through
            // the early return or the catch leaves the dialog open and not confirmed.
            try
            {
                // A true result from SaveRobot ends the handler before settings, parameters or
                // DialogResult are touched.
                if (SaveRobot(robotModel)) return;
                SetRobotSetting(robotModel, GetRobotPatternParam(strategyItem));
                SetRobotParam(robotModel, GetRobotParam(strategyItem));
                // DialogResult is set before Close so the caller sees the dialog as confirmed.
                DialogResult = true;
                Close();
            }
            catch
            {
            }
        }
    }
}
#pragma warning restore 1591
