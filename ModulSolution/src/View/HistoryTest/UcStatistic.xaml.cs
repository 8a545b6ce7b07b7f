/*
 * Fills a table of backtest statistics labels from a BaseRobotModel. Each metric occupies four
 * labels: all deals, long deals, short deals and buy-and-hold. SetStatisticParam sends every value
 * to one of four private helpers, which decide its format and whether the label is coloured.
 * Colour depends only on sign: strictly positive values get ColorStorage's green brush, while zero
 * and negative values get its red brush. The control keeps no state of its own, so each call
 * overwrites every listed label with the new model's figures. As with any WPF control, calls must
 * come from the UI thread.
 */
using System.Windows.Controls;
using DralaTec.Model;
using ModulSolution.Utils;

namespace ModulSolution.View.HistoryTest
{
    /// <summary>
    /// Логика взаимодействия для UcStatistic.xaml
    /// </summary>
    public partial class UcStatistic : UserControl
    {
        /// <summary>
        /// Labels keep their designer content until SetStatisticParam is first called.
        /// </summary>
        public UcStatistic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Акулируем таблицу производительности
        /// </summary>
        public void SetStatisticParam(BaseRobotModel brm)
        {
            // A null model leaves every label as it was, so the previous figures stay visible.
            if (brm == null) return;

            #region Общий профит
            #region NetProfitLoss
            // Net results are shown as plain numbers without fixed decimals and are coloured, e.g.
            // 1250.5 in green and -300 in red.
            SetContentAndForeground(LblAllNetProfitLoss, brm.NetProfitLossAllDeal);
            SetContentAndForeground(LblLongNetProfitLoss, brm.NetProfitLossLongDeal);
            SetContentAndForeground(LblShortNetProfitLoss, brm.NetProfitLossShortDeal);
            SetContentAndForeground(LblBuyHoldNetProfitLoss, brm.NetProfitLossBuyHold);
            #endregion

            #region NetProfitLossPercents
            // Percent rows become text with two decimals, e.g. 7.5 shows as "7.50 %", and take the
            // same sign colour.
            SetContentAndForegroundPercents(LblAllNetProfitLossPercents, brm.NetProfitLossAllPercentsDeals);
            SetContentAndForegroundPercents(LblLongNetProfitLossPercents, brm.NetProfitLossLongPercentsDeals);
            SetContentAndForegroundPercents(LblShortNetProfitLossPercents, brm.NetProfitLossShortPercentsDeals);
            SetContentAndForegroundPercents(LblBuyHoldNetProfitLossPercents, brm.NetProfitLossBuyHoldPercents);
            #endregion

            #region CountDeals
            // Counts are passed as doubles and left uncoloured; whole numbers display without
            // decimals, e.g. 42 as "42".
            SetContent(LblAllCountDeals, brm.CountAllDeals);
            SetContent(LblLongCountDeals, brm.CountLongDeals);
            SetContent(LblShortCountDeals, brm.CountShortDeals);
            SetContent(LblSBuyHoldCountDeals, brm.CountBuyHold);
            #endregion
            #endregion

            #region Прибыль
            #region AvaregeProfitLoss
            // These are coloured by sign, so an average of exactly 0 still shows red.
            SetContentAndForeground(LblAllAvaregeProfitLoss, brm.AvaregeNetProfitLossAllDeals);
            SetContentAndForeground(LblLongAvaregeProfitLoss, brm.AvaregeNetProfitLossLongDeals);
            SetContentAndForeground(LblShortAvaregeProfitLoss, brm.AvaregeNetProfitLossShortDeals);
            SetContentAndForeground(LblBuyHoldAvaregeProfitLoss, brm.AvaregeNetProfitLossBuyHold);
            #endregion

            #region AvaregeProfitLossPercents
            SetContentAndForegroundPercents(LblAllAvaregeProfitLossPercents, brm.AvaregeNetProfitLossAllPercentsDeals);
            SetContentAndForegroundPercents(LblLongAvaregeProfitLossPercents, brm.AvaregeNetProfitLossLongPercentsDeals);
            SetContentAndForegroundPercents(LblShortAvaregeProfitLossPercents, brm.AvaregeNetProfitLossShortPercentsDeals);
            SetContentAndForegroundPercents(LblBuyHoldAvaregeProfitLossPercents, brm.AvaregeNetProfitLossBuyHoldPercents);
            #endregion

            #region ProfitDeals
            // Counts of profitable deals, uncoloured like the other counts.
            SetContent(LblAllprofitDeals, brm.CountAllDealsProfit);
            SetContent(LblLongprofitDeals, brm.CountLongDealsProfit);
            SetContent(LblShortprofitDeals, brm.CountShortDealsProfit);
            SetContent(LblBuyHoldprofitDeals, brm.CountDealsBuyHoldProfit);
            #endregion

            #region ProfitDealsPercents
            // A share of 0 shows as "0.00 %" in red, and any positive share shows in green.
            SetContentAndForegroundPercents(LblAllProfitDealsPercents, brm.CountAllPercentsDealsProfit);
            SetContentAndForegroundPercents(LblLongProfitDealsPercents, brm.CountLongPercentsDealsProfit);
            SetContentAndForegroundPercents(LblShortProfitDealsPercents, brm.CountShortPercentsDealsProfit);
            SetContentAndForegroundPercents(LblBuyHoldProfitDealsPercents, brm.CountPercentsBuyHoldProfit);
            #endregion

            #region GrossProfit
            // Gross figures use the current culture's "C" format, so symbol, separators and
            // decimals follow regional settings, e.g. 1500 as "$1,500.00" under en-US. These
            // labels are never coloured.
            SetContentCurrency(LblAllGrossProfit, brm.GrossProfitAllDeals);
            SetContentCurrency(LblLongGrossProfit, brm.GrossProfitLongDeals);
            SetContentCurrency(LblShortGrossProfit, brm.GrossProfirShortDeals);
            SetContentCurrency(LblProfitGrossProfit, brm.GrossProfirBuyHold);
            #endregion

            #region AvaregeProfit
            // Average profit values, coloured by sign through the same helper as the net results.
            SetContentAndForeground(LblAllAvaregeProfit, brm.AveragegProfitAllDeals);
            SetContentAndForeground(LblLongAvaregeProfit, brm.AveragegProfitLongDeals);
            SetContentAndForeground(LblShortAvaregeProfit, brm.AveragegProfitShortDeals);
            SetContentAndForeground(LblBuyHoldAvaregeProfit, brm.AveragegProfitBuyHold);
            #endregion

            #region AvaregeProfitPercent
            SetContentAndForegroundPercents(LblAllAvaregeProfitPercent, brm.AveragegProfitPercentsAllDeals);
            SetContentAndForegroundPercents(LblLongAvaregeProfitPercent, brm.AveragegProfitPercentsLongDeals);
            SetContentAndForegroundPercents(LblShortAvaregeProfitPercent, brm.AveragegProfitPercentsShortDeals);
            SetContentAndForegroundPercents(LblBuyHoldAvaregeProfitPercent, brm.AveragegProfitPercentsBuyHold);
            #endregion

            #region MaxStreakProfit
            // Lengths of the longest runs of consecutive profitable deals, shown uncoloured.
            SetContent(LblAllMaxStreakProfit, brm.MaxConsecutiveProfit);
            SetContent(LblLongMaxStreakProfit, brm.LongMaxConsecutiveProfit);
            SetContent(LblShortMaxStreakProfit, brm.ShortMaxConsecutiveProfit);
            SetContent(LblBuyHoldMaxStreakProfit, brm.BuyHoldMaxConsecutiveProfit);
            #endregion
            #endregion

            #region Убыток
            #region LossDeals
            // Loss rows use the same helpers as the profit rows, so the same formatting and colour
            // rules apply.
            SetContent(LblAlllossDeals, brm.CountAllLossDeals);
            SetContent(LblLonglossDeals, brm.CountLongLossDeals);
            SetContent(LblShortlossDeals, brm.CountShortLossDeals);
            SetContent(LblBuyHoldlossDeals, brm.CountBuyHoldLossDeals);
            #endregion
            #region LossDealsPercents
            // Colour follows the sign alone, so any nonzero share of losing deals appears green
            // and only 0 % appears red.
            SetContentAndForegroundPercents(LblAllLossDealsPercents, brm.CountPercentsAllLoss);
            SetContentAndForegroundPercents(LblLongLossDealsPercents, brm.CountPercentsLongLoss);
            SetContentAndForegroundPercents(LblShortLossDealsPercents, brm.CountPercentsShortLoss);
            SetContentAndForegroundPercents(LblBuyHoldLossDealsPercents, brm.CountPercentsBuyHoldLoss);
            #endregion

            #region GrossLoss
            // Currency formatting keeps the sign, so a negative gross loss is displayed with the
            // culture's negative currency pattern.
            SetContentCurrency(LblAllGrossLoss, brm.GrossLossAllDeals);
            SetContentCurrency(LblLongGrossLoss, brm.GrossLossLongDeals);
            SetContentCurrency(LblShortGrossLoss, brm.GrossLossShortDeals);
            SetContentCurrency(LblBuyHoldGrossLoss, brm.GrossLossBuyHold);
            #endregion

            #region AverageLoss
            // Coloured by sign, so a negative average loss appears red and a positive one green.
            SetContentAndForeground(LblAllAvaregeLoss, brm.AveragegLossAllDeals);
            SetContentAndForeground(LblLongAvaregeLoss, brm.AveragegLossLongDeals);
            SetContentAndForeground(LblShortAvaregeLoss, brm.AveragegLossShortDeals);
            SetContentAndForeground(LblBuyHoldAvaregeLoss, brm.AveragegLossBuyHold);
            #endregion

            #region AverageLossPercent
            SetContentAndForegroundPercents(LblAllAvaregeLossPercent, brm.AveragegLossPercentsAllDeals);
            SetContentAndForegroundPercents(LblLongAvaregeLossPercent, brm.AveragegLossPercentsLongDeals);
            SetContentAndForegroundPercents(LblShortAvaregeLossPercent, brm.AveragegLossPercentsShortDeals);
            SetContentAndForegroundPercents(LblBuyHoldAvaregeLossPercent, brm.AveragegLossPercentsBuyHold);
            #endregion

            #region MaxStreakLoss
            // Lengths of the longest losing streaks, uncoloured.
            SetContent(LblAllMaxStreakLoss, brm.MaxConsecutiveLoss);
            SetContent(LblLongMaxStreakLoss, brm.LongMaxConsecutiveLoss);
            SetContent(LblShortMaxStreakLoss, brm.ShortMaxConsecutiveLoss);
            SetContent(LblBuyHoldMaxStreakLoss, brm.BuyHoldMaxConsecutiveLoss);
            #endregion
            #endregion

            #region Просадка капитала
            #region MaxDrownDown
            // Drawdown amounts are formatted as currency and left uncoloured; the percent row
            // below is coloured by sign.
            SetContentCurrency(LblAllMaxDrownDown, brm.DrowDownAllDeals);
            SetContentCurrency(LblLongMaxDrownDown, brm.DrowDownLongDeals);
            SetContentCurrency(LblShortMaxDrownDown, brm.DrowDownShortDeals);
            SetContentCurrency(LblBuyHoldMaxDrownDown, brm.DrowDownBuyHold);
            #endregion

            #region MaxDrownDownpercents
            SetContentAndForegroundPercents(LblAllMaxDrownDownPercent, brm.DrowDownPercentsAllDeals);
            SetContentAndForegroundPercents(LblLongMaxDrownDownPercent, brm.DrowDownPercentsLongDeals);
            SetContentAndForegroundPercents(LblShortMaxDrownDownPercent, brm.DrowDownPercentsShortDeals);
            SetContentAndForegroundPercents(LblBuyHoldMaxDrownDownPercent, brm.DrowDownPercentsBuyHold);
            #endregion
            #endregion

            #region Изменение торгового капитала
            #region InitialCapital
            // Starting and ending capital for each column are shown as currency without colour.
            SetContentCurrency(LblAllInitialCapital, brm.InitialCapitalAllDeals);
            SetContentCurrency(LblLongInitialCapital, brm.InitialCapitalLong);
            SetContentCurrency(LblShortInitialCapital, brm.InitialCapitalShort);
            SetContentCurrency(LblBuyHoldInitialCapital, brm.InitialCapitalBuyHold);
            #endregion
            #region EndingCapital
            SetContentCurrency(LblAllEndingCapital, brm.EndingCapitalAllDeals);
            SetContentCurrency(LblLongEndingCapital, brm.EndingCapitalLongDeals);
            SetContentCurrency(LblShortEndingCapital, brm.EndingCapitalShortDeals);
            SetContentCurrency(LblBuyHoldEndingCapital, brm.EndingCapitalBuyHold);
            #endregion
            #endregion
        }

        /// <summary>
        /// Puts the raw double into Content, so WPF renders it through its default string
        /// conversion, then picks the brush by sign.
        /// </summary>
        private void SetContentAndForeground(Label label, double value)
        {
            label.Content = value;
            // The comparison is strict, so 0 falls to the red brush.
            label.Foreground = value > 0 ? ColorStorage.BrushGrean : ColorStorage.BrushRed;
        }

        private void SetContentAndForegroundPercents(Label label, double value)
        {
            // "F2" rounds to two decimals and a space and percent sign are appended, e.g. -3.456
            // becomes "-3.46 %".
            label.Content = value.ToString("F2") + " %";
            label.Foreground = value > 0 ? ColorStorage.BrushGrean : ColorStorage.BrushRed;
        }

        private void SetContentCurrency(Label label, double value)
        {
            // The foreground is left untouched, so the label keeps the colour its XAML gave it.
            label.Content = value.ToString("C");
        }

        /// <summary>
        /// Applies no formatting or colour; used for counts and streak lengths.
        /// </summary>
        private void SetContent(Label label, double value)
        {
            label.Content = value;
        }
    }
}
