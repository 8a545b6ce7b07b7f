using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;
using DralaTec.Model.Portfels;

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
			// brm, its StatisticSt and the nested settings read on the last line must all be
			// non-null, or this throws part-way with some fields already filled.
			Statistic st = brm.StatisticSt;
			TxblEnterMoney.Text = Convert.ToString(Math.Round(brm.StartMoney, 3)); // входящие средства
			TxblCurMoney.Text = Convert.ToString(Math.Round(brm.TotalMoney, 3)); // Текущее кол-во ср-ств
			// Hides the portfolio risk field in case the panel last showed a portfolio; TxblRisk
			// is never made visible again here, so after a portfolio it stays hidden.
			TxblRiskPortfel.Visibility = Visibility.Hidden;

			//открытые и закрытые сделки генерим вместе
			TxblDeals.Text = Convert.ToString(st.OpenSellPosition + st.OpenBuyPosition) + " / " +
			                 Convert.ToString(st.TotalCloseDeals); // открытых сделок / закрытых сделок

			//изменение позиций
			TxblChangeMoney.Text = Math.Round(st.TotalProfit, 4) + " / " + Math.Round(st.TotalRealProfit, 4);
			// Most fields show "total / real" as a pair, and the neighbouring "Real" fields repeat
			// the right-hand value alone.
			TxblChangeMoneyPercent.Text = Math.Round(st.TotalProfitPercent, 4) + " / " +
			                              Math.Round(st.TotalRealProfitPercent, 4); // изменения позиций в процентах

			// Values round to 2 or 4 places with banker's rounding, so 1.125 shows as 1.12; they
			// print in the current culture, so the decimal sign can be a comma.
			TxblSlippageOpen.Text = Convert.ToString(Math.Round(brm.SlOpenPoz, 2)); //проскальзывание при открытии
			TxblSlippageClose.Text = Convert.ToString(Math.Round(brm.SlClosePoz, 2)); //проскальзывание при закрытии

			TxblMaxDd.Text = Math.Round(st.MaxDraw, 2) + " / " + Math.Round(st.MaxRealDraw, 2);
			TxblMaxProfit.Text = Math.Round(st.MaxProfit, 2) + " / " + Math.Round(st.MaxRealProfit, 2);

			TxblWin.Text = st.WiningDeals.ToString() + " / " + st.WiningRealDeals;
			// This and TxblCurStreakProfit show the same pair of streak counts.
			TxblCurStreakDealProfit.Text = st.CurPositiveDealStreak.ToString() + " / " +
			                               st.CurRealPositiveDealStreak;
			TxblGrossProfit.Text = Math.Round(st.GrossProfit, 2) + " / " + Math.Round(st.GrossRealProfit, 2);

			TxblAvgProfit.Text = Math.Round(st.AvgTradeProfit, 2) + " / " + Math.Round(st.AvgRealTradeProfit, 2);
			TxblAvgProfitPercent.Text = Math.Round(st.AvgProfitPercent, 2) + " / " +
			                            Math.Round(st.AvgRealProfitPercent, 2);

			// общая деятельность сделок
			TxblProftiLossPoint.Text = Convert.ToString(Math.Round(st.TotalPipeProfit, 2)) + " / " +
			                           Convert.ToString(Math.Round(st.TotalRealPipeProfit, 2)); // total profit in point


			// общая прибыль
			TxblProftiLoss.Text = Convert.ToString(Math.Round(st.TotalProfit, 4)) + " / " +
			                      Convert.ToString(Math.Round(st.TotalRealProfit, 4));

			// общая прибыль
			TxblRealProftiLoss.Text = Convert.ToString(Math.Round(st.TotalRealProfit, 4));

			// средняя деятельность сделок
			TxblAvgProftiLoss.Text = Convert.ToString(Math.Round(st.AvgPipeProfit, 4)) + " / " +
			                         Convert.ToString(Math.Round(st.AvgRealPipeProfit, 4));

			// средняя прибыль
			TxblAvgRealProftiLoss.Text = Convert.ToString(Math.Round(st.AvgRealPipeProfit, 4));

			// средняя общая деятельность сделок проценты
			TxblAbgProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvgProfitPercent, 4)) + " / " +
			                                 Convert.ToString(Math.Round(st.AvgRealProfitPercent, 4));


			// средняя общая деятельность сделок проценты
			TxblAbgRealProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvgRealProfitPercent, 4));

			//  вин
			TxblWinPercent.Text = Convert.ToString(Math.Round(st.ProfitablePercent, 2));


			// сколько в серии выиграло сделок
			TxblCurStreakProfit.Text = Convert.ToString(st.CurPositiveDealStreak) + " / " +
			                           Convert.ToString(st.CurRealPositiveDealStreak);


			TxblRealGrossProfit.Text = Convert.ToString(Math.Round(st.GrossRealProfit, 2));


			TxblRealAvgProfit.Text = Convert.ToString(Math.Round(st.AvgRealTradeProfit, 2));


			//  % от профитных сделок
			TxblRealAvgProfitPercent.Text = Convert.ToString(Math.Round(st.AvgRealProfitPercent, 2));

			//  %  убыточности сделок
			TxblLossDealsPercent.Text = Convert.ToString(Math.Round(st.LossPercent, 2));


			// сколько серии проиграло сделок
			TxbxCurStreakLossPoint.Text = Convert.ToString(st.CurLossNegativeDealStreak) + " / " +
			                              Convert.ToString(st.CurRealNegativeDealStreak);


			// макс пересечение отрицательно броска
			TxbxMaxStreakDealLoss.Text = Convert.ToString(st.MaxNegativeDealStreak) + " / " +
			                             Convert.ToString(st.MaxRealNegativeDealStreak);


			//  общ  убыточности сделок
			TxblLossDeals.Text = Convert.ToString(st.LossingDeals) + " / " +
			                     Convert.ToString(st.LossingRealDeals);


			TxblGrossLoss.Text = Convert.ToString(Math.Round(st.GrossLose, 2)) + " / " +
			                     Convert.ToString(Math.Round(st.GrossRealLose, 2));


			TxblRealGrossLoss.Text = Convert.ToString(Math.Round(st.GrossRealLose, 2));


			TxblAvgLoss.Text = Convert.ToString(Math.Round(st.AvgTradeLose, 2)) + " / " +
			                   Convert.ToString(Math.Round(st.AvgRealTradeLose, 2));


			TxblRealAvgLoss.Text = Convert.ToString(Math.Round(st.AvgRealTradeLose, 2));


			TxblAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvgLosePercent, 2)) + " / " +
			                          Convert.ToString(Math.Round(st.AvgRealLosePercent, 2));


			TxblRealAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvgRealLosePercent, 2));

			// Robot risk is shown as stored, not multiplied by 100 like the portfolio risk.
			TxblRisk.Text = Convert.ToString(Math.Round(brm.StrategySettingsModel.TimerModels.SetsModels.RiskOnTrade, 2));
		}


		/// <summary>
		///     добавление данных для статистики по портфелю
		/// </summary>
		/// <param name="portfel"></param>
		public void SetParam(PortfelRobotModel portfel)
		{
			// Swaps the robot risk field for the portfolio risk field; all other figures come from
			// the portfolio's BaseRobotModel.
			TxblRisk.Visibility = Visibility.Hidden; //риск на сделку
			TxblRiskPortfel.Visibility = Visibility.Visible; //риск на сделку в портфеле

			BaseRobotModel brm = portfel.BaseRobotModel;

			Statistic st = brm.StatisticSt;
			TxblEnterMoney.Text = Convert.ToString(Math.Round(brm.StartMoney, 3)); // входящие средства
			TxblCurMoney.Text = Convert.ToString(Math.Round(brm.TotalMoney, 3)); // Текущее кол-во ср-ств
			// Shown ×100 as a percentage with no rounding and the invariant culture: 0.015 shows
			// "1.5", always with a dot.
			TxblRiskPortfel.Text = (portfel.RiskOnPortfel * 100).ToString(CultureInfo.InvariantCulture); //риск на сделку

			//открытые и закрытые сделки генерим вместе
			TxblDeals.Text = Convert.ToString(st.TotalDeals); // всего сделок

			//изменение позиций
			TxblChangeMoney.Text = Math.Round(st.TotalProfit, 4) + " / " + Math.Round(st.TotalRealProfit, 4);
			TxblChangeMoneyPercent.Text = Math.Round(st.TotalProfitPercent, 4) + " / " +
			                              Math.Round(st.TotalRealProfitPercent, 4); // изменения позиций в процентах

			TxblSlippageOpen.Text = Convert.ToString(Math.Round(brm.SlOpenPoz, 2)); //проскальзывание при открытии
			TxblSlippageClose.Text = Convert.ToString(Math.Round(brm.SlClosePoz, 2)); //проскальзывание при закрытии

			TxblMaxDd.Text = Math.Round(st.MaxDraw, 2) + " / " + Math.Round(st.MaxRealDraw, 2);
			TxblMaxProfit.Text = Math.Round(st.MaxProfit, 2) + " / " + Math.Round(st.MaxRealProfit, 2);

			TxblWin.Text = st.WiningDeals.ToString() + " / " + st.WiningRealDeals;
			TxblCurStreakDealProfit.Text = st.CurPositiveDealStreak.ToString() + " / " +
			                               st.CurRealPositiveDealStreak;
			TxblGrossProfit.Text = Math.Round(st.GrossProfit, 2) + " / " + Math.Round(st.GrossRealProfit, 2);

			TxblAvgProfit.Text = Math.Round(st.AvgTradeProfit, 2) + " / " + Math.Round(st.AvgRealTradeProfit, 2);
			TxblAvgProfitPercent.Text = Math.Round(st.AvgProfitPercent, 2) + " / " +
			                            Math.Round(st.AvgRealProfitPercent, 2);

			// общая деятельность сделок
			TxblProftiLossPoint.Text = Convert.ToString(Math.Round(st.TotalPipeProfit, 2)) + " / " +
			                           Convert.ToString(Math.Round(st.TotalRealPipeProfit, 2)); // total profit in point


			// общая прибыль
			TxblProftiLoss.Text = Convert.ToString(Math.Round(st.TotalProfit, 4)) + " / " +
			                      Convert.ToString(Math.Round(st.TotalRealProfit, 4));

			// общая прибыль
			TxblRealProftiLoss.Text = Convert.ToString(Math.Round(st.TotalRealProfit, 4));

			// средняя деятельность сделок
			TxblAvgProftiLoss.Text = Convert.ToString(Math.Round(st.AvgPipeProfit, 4)) + " / " +
			                         Convert.ToString(Math.Round(st.AvgRealPipeProfit, 4));

			// средняя прибыль
			TxblAvgRealProftiLoss.Text = Convert.ToString(Math.Round(st.AvgRealPipeProfit, 4));

			// средняя общая деятельность сделок проценты
			TxblAbgProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvgProfitPercent, 4)) + " / " +
			                                 Convert.ToString(Math.Round(st.AvgRealProfitPercent, 4));


			// средняя общая деятельность сделок проценты
			TxblAbgRealProfitLossPercents.Text = Convert.ToString(Math.Round(st.AvgRealProfitPercent, 4));

			//  вин
			TxblWinPercent.Text = Convert.ToString(Math.Round(st.ProfitablePercent, 2));


			// сколько в серии выиграло сделок
			TxblCurStreakProfit.Text = Convert.ToString(st.CurPositiveDealStreak) + " / " +
			                           Convert.ToString(st.CurRealPositiveDealStreak);


			TxblRealGrossProfit.Text = Convert.ToString(Math.Round(st.GrossRealProfit, 2));


			TxblRealAvgProfit.Text = Convert.ToString(Math.Round(st.AvgRealTradeProfit, 2));


			//  % от профитных сделок
			TxblRealAvgProfitPercent.Text = Convert.ToString(Math.Round(st.AvgRealProfitPercent, 2));

			//  %  убыточности сделок
			TxblLossDealsPercent.Text = Convert.ToString(Math.Round(st.LossPercent, 2));


			// сколько серии проиграло сделок
			TxbxCurStreakLossPoint.Text = Convert.ToString(st.CurLossNegativeDealStreak) + " / " +
			                              Convert.ToString(st.CurRealNegativeDealStreak);


			// макс пересечение отрицательно броска
			TxbxMaxStreakDealLoss.Text = Convert.ToString(st.MaxNegativeDealStreak) + " / " +
			                             Convert.ToString(st.MaxRealNegativeDealStreak);


			//  общ  убыточности сделок
			TxblLossDeals.Text = Convert.ToString(st.LossingDeals) + " / " +
			                     Convert.ToString(st.LossingRealDeals);


			TxblGrossLoss.Text = Convert.ToString(Math.Round(st.GrossLose, 2)) + " / " +
			                     Convert.ToString(Math.Round(st.GrossRealLose, 2));


			TxblRealGrossLoss.Text = Convert.ToString(Math.Round(st.GrossRealLose, 2));


			TxblAvgLoss.Text = Convert.ToString(Math.Round(st.AvgTradeLose, 2)) + " / " +
			                   Convert.ToString(Math.Round(st.AvgRealTradeLose, 2));


			TxblRealAvgLoss.Text = Convert.ToString(Math.Round(st.AvgRealTradeLose, 2));


			TxblAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvgLosePercent, 2)) + " / " +
			                          Convert.ToString(Math.Round(st.AvgRealLosePercent, 2));


			TxblRealAvgLossPercent.Text = Convert.ToString(Math.Round(st.AvgRealLosePercent, 2));
		}
	}
}
