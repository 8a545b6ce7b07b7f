/*
 * Handles the dialog's save button: the earlier label highlighting is cleared, the entered
 * settings are applied to the robot model through ApplyRobotSettings, and then two flags are
 * copied from the strategy item before the window closes with a positive result.
 */
using System.Runtime.CompilerServices;
using DralaTec.Model;
using StyleAndControls;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ModulSolution.Model;
using StyleAndControls.MessageBoxShow;


namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    ///     AddNewRobotPairTrade.xaml逻辑
    /// </summary>
    public partial class AddNewRobotPairTrade
    {
        #region 白色控件

        /// <summary>
        ///     白色控件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WhiteForegroundTxbl()
        {
            // Puts both label pairs back to white with their error texts hidden, so each save
            // attempt starts with no highlighting left from a previous attempt.
            this.TxblTypeClientCode.Foreground = Brushes.White;
            this.TxblTypeClientCodeError.Visibility = Visibility.Hidden;
            this.TxblTypeInstrument.Foreground = Brushes.White;
            this.TxblTypeInstrumentError.Visibility = Visibility.Hidden;
        }

        #endregion 白色控件

        #region 确定

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            WhiteForegroundTxbl();
            this.Tag = false;
            try
            {
                // A true result returns at once, before the flags are copied or DialogResult is
                // set, so the window stays open.
                if (this.ApplyRobotSettings(this.robotModel))
                {
                    return;
                }
                this.robotModel.IsDemka = this.strategyItem.IsDemka;
                this.robotModel.IsLicens = this.strategyItem.IsLicens;
                // Setting DialogResult to true marks a successful save for the code that opened
                // the window.
                this.DialogResult = true;
                this.Close();
            }
            catch {  }
        }
        #endregion 确定
    }
}
