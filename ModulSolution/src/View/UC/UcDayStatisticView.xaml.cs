using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;
using DralaTec.Model.Portfels;
using DralaTec.Model.Statistics;

namespace ModulSolution.View.UC
{
	/// <summary>
	///     Логика взаимодействия для UcDayStatisticView.xaml
	/// </summary>
	public partial class UcDayStatisticView : UserControl
	{
		public UcDayStatisticView()
		{
			InitializeComponent();
		}

		public void SetParam(BaseRobotModel brm)
		{
			// brm, its StatisticDay and its position size must all be non-null, or this throws
			// part-way with some fields already filled.
			StatisticDayModel st = brm.StatisticDay;
			TxblEnterMoney.Text = Convert.ToString(Math.Round(st.MoneyEnterOnAccount, 3)); // входящие средства
			TxblCurMoney.Text = Convert.ToString(Math.Round(st.MoneyOnAccount, 3)); // Текущее кол-во ср-ств
			// Hides the portfolio risk field in case the panel last showed a portfolio; TxblRisk
			// is never made visible again here, so after a portfolio it stays hidden.
			TxblRiskPortfel.Visibility = Visibility.Hidden;

			//открытые и закрытые сделки генерим вместе
			TxblDeals.Text = Convert.ToString(st.TradeDealsOpenList.Count) + " / " +
			                 Convert.ToString(st.TradeDealsCloseList.Count); // открытых сделок / закрытых сделок

			//изменение позиций
			TxblChangeMoney.Text = Math.Round(st.NetProfitLoss, 4) + " / " + Math.Round(st.RealNetProfitLoss, 4);
			// Most fields show "total / real" as a pair, and the neighbouring "Real" fields repeat
			// the right-hand value alone.
			TxblChangeMoneyPercent.Text = Math.Round(st.ChangeMoneyPercent, 4) + " / " +
			                              Math.Round(st.RealCurProfitLossDayPercentFromEnterMoney, 4); // изменения позиций в процентах

			// Values round to 2 or 4 places with banker's rounding, so 1.125 shows as 1.12; they
			// print in the current culture, so the decimal sign can be a comma.
			TxblSlippageOpen.Text = Convert.ToString(Math.Round(st.SlippageOpen, 2)); //проскальзывание при открытии
			TxblSlippageClose.Text = Convert.ToString(Math.Round(st.SlippageClose, 2)); //проскальзывание при закрытии

			TxblMaxDd.Text = Math.Round(st.MaxDrownDown, 2) + " / " + Math.Round(st.RealMaxDrownDown, 2);
			TxblMaxProfit.Text = Math.Round(st.MaxProfit, 2) + " / " + Math.Round(st.RealMaxProfit, 2);

			TxblWin.Text = st.ProfitDeals.ToString();
			// This and TxblCurStreakProfit show the same pair of streak counts.
			TxblCurStreakDealProfit.Text = st.CurStreakDealProfit.ToString();
			TxblGrossProfit.Text = Math.Round(st.GrossProfit, 2) + " / " + Math.Round(st.RealGrossProfit, 2);

			TxblAvgProfit.Text = Math.Round(st.AvaregeProfit, 2) + " / " + Math.Round(st.RealAvaregeProfit, 2);
			TxblAvgProfitPercent.Text = Math.Round(st.AvaregeProfitPercent, 2) + " / " +
			                            Math.Round(st.RealAvaregeProfitPercent, 2);

			// общая деятельность сделок
			TxblProftiLossPoint.Text = Convert.ToString(Math.Round(st.NetProfitLossPoint, 2)) + " / " +
			                           Convert.ToString(Math.Round(st.RealNetProfitLossPoint, 2)); // total profit in point


			// общая прибыль
			TxblProftiLoss.Text = Convert.ToString(Math.Round(st.NetProfitLoss, 4)) + " / " +
			                      Convert.ToString(Math.Round(st.RealNetProfitLoss, 4));

			// общая прибыль
			TxblRealProftiLoss.Text = Convert.ToString(Math.Round(st.RealNetProfitLoss, 4));

			// средняя деятельность сделок
			TxblAvgProftiLoss.Text = Convert.ToString(Math.Round(st.AvaregeProfitLossPoint, 4)) + " / " +
			                         Convert.ToString(Math.Round(st.RealAvaregeProfitLossPoint, 4));

			// средняя прибыль
			TxblAvgRealProftiLoss.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitLossPoint, 4));

			// средняя общая деятельность сделок проценты
			TxblAbgProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvaregeProfitPercent, 4)) + " / " +
			                                 Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 4));


			// средняя общая деятельность сделок проценты
			TxblAbgRealProfitLossPercents.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 4));

			//  вин
			TxblWinPercent.Text = Convert.ToString(Math.Round(st.ProfitDealsPercents, 2));


			// сколько в серии выиграло сделок
			TxblCurStreakProfit.Text = Convert.ToString(st.CurStreakDealProfit);


			TxblRealGrossProfit.Text = Convert.ToString(Math.Round(st.RealGrossProfit, 2));


			TxblRealAvgProfit.Text = Convert.ToString(Math.Round(st.RealAvaregeProfit, 2));


			//  % от профитных сделок
			TxblRealAvgProfitPercent.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 2));

			//  %  убыточности сделок
			TxblLossDealsPercent.Text = Convert.ToString(Math.Round(st.LossDealsPercents, 2));


			// сколько серии проиграло сделок
			TxbxCurStreakLossPoint.Text = Convert.ToString(st.CurStreakDealLoss);


			// макс пересечение отрицательно броска
			TxbxMaxStreakDealLoss.Text = Convert.ToString(st.MaxStreakDealLoss);


			//  общ  убыточности сделок
			TxblLossDeals.Text = Convert.ToString(st.LossDeals);


			TxblGrossLoss.Text = Convert.ToString(Math.Round(st.GrossLoss, 2)) + " / " +
			                     Convert.ToString(Math.Round(st.RealGrossLoss, 2));


			TxblRealGrossLoss.Text = Convert.ToString(Math.Round(st.RealGrossLoss, 2));


			TxblAvgLoss.Text = Convert.ToString(Math.Round(st.AvaregeLoss, 2)) + " / " +
			                   Convert.ToString(Math.Round(st.RealAvaregeLoss, 2));


			TxblRealAvgLoss.Text = Convert.ToString(Math.Round(st.RealAvaregeLoss, 2));


			TxblAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvaregeLossPercent, 2)) + " / " +
			                          Convert.ToString(Math.Round(st.RealAvaregeLossPercent, 2));


			TxblRealAvgLossPercent.Text = Convert.ToString(Math.Round(st.RealAvaregeLossPercent, 2));

			// Robot risk per trade is the position size as a percentage of the deposit.
			TxblRisk.Text = Convert.ToString(Math.Round(brm.PosSize.PercentsOfDeposit, 2));
		}


		/// <summary>
		///     добавление данных для статистики по портфелю
		/// </summary>
		/// <param name="portfel"></param>
		public void SetParam(PortfelRobotModel portfel)
		{
			// Swaps the robot risk field for the portfolio risk field; all other figures come from
			// the portfolio's day statistic.
			TxblRisk.Visibility = Visibility.Hidden; //риск на сделку
			TxblRiskPortfel.Visibility = Visibility.Visible; //риск на сделку в портфеле

			StatisticDayModel st = portfel.StatisticDay;
			TxblEnterMoney.Text = Convert.ToString(Math.Round(st.MoneyEnterOnAccount, 3)); // входящие средства
			TxblCurMoney.Text = Convert.ToString(Math.Round(st.MoneyOnAccount, 3)); // Текущее кол-во ср-ств
			// The robot's share of the portfolio, in percent, with no rounding and the invariant
			// culture, always with a dot.
			TxblRiskPortfel.Text = portfel.MoneyPortfel.PercentOfSumm.ToString(CultureInfo.InvariantCulture); //риск на сделку

			//открытые и закрытые сделки генерим вместе
			TxblDeals.Text = Convert.ToString(st.CountDeals); // всего сделок

			//изменение позиций
			TxblChangeMoney.Text = Math.Round(st.NetProfitLoss, 4) + " / " + Math.Round(st.RealNetProfitLoss, 4);
			TxblChangeMoneyPercent.Text = Math.Round(st.ChangeMoneyPercent, 4) + " / " +
			                              Math.Round(st.RealCurProfitLossDayPercentFromEnterMoney, 4); // изменения позиций в процентах

			TxblSlippageOpen.Text = Convert.ToString(Math.Round(st.SlippageOpen, 2)); //проскальзывание при открытии
			TxblSlippageClose.Text = Convert.ToString(Math.Round(st.SlippageClose, 2)); //проскальзывание при закрытии

			TxblMaxDd.Text = Math.Round(st.MaxDrownDown, 2) + " / " + Math.Round(st.RealMaxDrownDown, 2);
			TxblMaxProfit.Text = Math.Round(st.MaxProfit, 2) + " / " + Math.Round(st.RealMaxProfit, 2);

			TxblWin.Text = st.ProfitDeals.ToString();
			TxblCurStreakDealProfit.Text = st.CurStreakDealProfit.ToString();
			TxblGrossProfit.Text = Math.Round(st.GrossProfit, 2) + " / " + Math.Round(st.RealGrossProfit, 2);

			TxblAvgProfit.Text = Math.Round(st.AvaregeProfit, 2) + " / " + Math.Round(st.RealAvaregeProfit, 2);
			TxblAvgProfitPercent.Text = Math.Round(st.AvaregeProfitPercent, 2) + " / " +
			                            Math.Round(st.RealAvaregeProfitPercent, 2);

			// общая деятельность сделок
			TxblProftiLossPoint.Text = Convert.ToString(Math.Round(st.NetProfitLossPoint, 2)) + " / " +
			                           Convert.ToString(Math.Round(st.RealNetProfitLossPoint, 2)); // total profit in point


			// общая прибыль
			TxblProftiLoss.Text = Convert.ToString(Math.Round(st.NetProfitLoss, 4)) + " / " +
			                      Convert.ToString(Math.Round(st.RealNetProfitLoss, 4));

			// общая прибыль
			TxblRealProftiLoss.Text = Convert.ToString(Math.Round(st.RealNetProfitLoss, 4));

			// средняя деятельность сделок
			TxblAvgProftiLoss.Text = Convert.ToString(Math.Round(st.AvaregeProfitLossPoint, 4)) + " / " +
			                         Convert.ToString(Math.Round(st.RealAvaregeProfitLossPoint, 4));

			// средняя прибыль
			TxblAvgRealProftiLoss.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitLossPoint, 4));

			// средняя общая деятельность сделок проценты
			TxblAbgProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvaregeProfitPercent, 4)) + " / " +
			                                 Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 4));


			// средняя общая деятельность сделок проценты
			TxblAbgRealProfitLossPercents.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 4));

			//  вин
			TxblWinPercent.Text = Convert.ToString(Math.Round(st.ProfitDealsPercents, 2));


			// сколько в серии выиграло сделок
			TxblCurStreakProfit.Text = Convert.ToString(st.CurStreakDealProfit);


			TxblRealGrossProfit.Text = Convert.ToString(Math.Round(st.RealGrossProfit, 2));


			TxblRealAvgProfit.Text = Convert.ToString(Math.Round(st.RealAvaregeProfit, 2));


			//  % от профитных сделок
			TxblRealAvgProfitPercent.Text = Convert.ToString(Math.Round(st.RealAvaregeProfitPercent, 2));

			//  %  убыточности сделок
			TxblLossDealsPercent.Text = Convert.ToString(Math.Round(st.LossDealsPercents, 2));


			// сколько серии проиграло сделок
			TxbxCurStreakLossPoint.Text = Convert.ToString(st.CurStreakDealLoss);


			// макс пересечение отрицательно броска
			TxbxMaxStreakDealLoss.Text = Convert.ToString(st.MaxStreakDealLoss);


			//  общ  убыточности сделок
			TxblLossDeals.Text = Convert.ToString(st.LossDeals);


			TxblGrossLoss.Text = Convert.ToString(Math.Round(st.GrossLoss, 2)) + " / " +
			                     Convert.ToString(Math.Round(st.RealGrossLoss, 2));


			TxblRealGrossLoss.Text = Convert.ToString(Math.Round(st.RealGrossLoss, 2));


			TxblAvgLoss.Text = Convert.ToString(Math.Round(st.AvaregeLoss, 2)) + " / " +
			                   Convert.ToString(Math.Round(st.RealAvaregeLoss, 2));


			TxblRealAvgLoss.Text = Convert.ToString(Math.Round(st.RealAvaregeLoss, 2));


			TxblAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvaregeLossPercent, 2)) + " / " +
			                          Convert.ToString(Math.Round(st.RealAvaregeLossPercent, 2));


			TxblRealAvgLossPercent.Text = Convert.ToString(Math.Round(st.RealAvaregeLossPercent, 2));
		}
	}
}
