/*
 * Computes and stores per-instrument trade statistics for a robot model: price excursions of a
 * deal, daily risk counters, profit/loss coefficients and per-deal derived figures.
 * SetStaticsParam and SetVariableStatisticParam both take the aggregated temporary parameters and
 * the current deal from GetTmpResult. They then find or create one Statistic per instrument key in
 * brm.StatictDeals and pass existing entries through StatisticParam. Stored data is read and
 * written through _commonFunction.IxroliaSerialization, and day reports are built by the shared
 * _logikStatisticDay instance. Every method catches its own exceptions and logs them through the
 * terminal instead of rethrowing, so a failure midway leaves the earlier steps applied and skips
 * the later ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Adapter.Logic.Model;
using Adapter.Logic.Model.TS;
using CS.Lib.DataConverter;
using CS.Lib.Interface.Trade;
using DralaTec.Common.Events;
using DralaTec.Data;
using DralaTec.Data.Robot;
using DralaTec.Logic.Test;
using DralaTec.Model;
using DralaTec.Model.Parametrs;
using DralaTec.Model.Statistics;
using DralaTec.Model.UniAccounting;
using Tws.Common;

namespace Adapter.Logic
{
	public partial class StatisticLogik {

		/// <summary>
		/// Terminal used for error logging, for the parameter controller read via
		/// qParam.PController, and for recomputing market parameters after a deal.
		/// </summary>
		AbstractTerminal _absTerm;
		/// <summary>
		/// Provides IxroliaSerialization, which performs every file read and write in this class.
		/// </summary>
		CommonFunction _commonFunction;
		/// <summary>
		/// Builds day statistics and summary reports; one instance is created per StatisticLogik
		/// and reused across calls.
		/// </summary>
		LogikStatisticDay _logikStatisticDay;


		/// <summary>
		/// Both dependencies are stored as given; only the day-statistic helper is created here.
		/// </summary>
		public StatisticLogik(AbstractTerminal abstractTerminal, CommonFunction common) {
			_absTerm = abstractTerminal;
			_commonFunction = common;
			_logikStatisticDay = new LogikStatisticDay();
		}

		/// <summary>
		/// Fills Mae, Mfe, MaeRub and MfeRub of the deal from the distance between its StartPrice
		/// and the current normalized price, with MaeMfeDir choosing the sign convention. Example,
		/// Item type, ascending: StartPrice 100, price 98, ContractSize 10, Amount 2 gives mae =
		/// -2, mfe = 20, maeRub = -40, mfeRub = 40.
		/// </summary>
		private void SetMaeMfe(BaseRobotModel brmodel, StatisticDeals deal, FinInfoInstrument finInfo) {
			try {

				//Посчитаем MAE и MFE и сформируем P+L и коммиссию НА КОНЕЦ СДЕЛКИ!!!
				/*
        M A E (Maximum Adverse Excursion, Максимальные потери; к примеру, MAE равно 2% означает, сделка была в убытке 2% пока не закрылась)
        M F E (Maximum Favorable Excursion, Максимальная прибыль; к примеру, MFE равно 2% означает, сделка была приносила 2% прибыли пока не закрылась)
          */
				var prc = finInfo.PriceType;
				// These stay zero for the Points type and for unknown price types, and the deal
				// fields are still overwritten with those zeros.
				double _mae = 0, _mfe = 0, _maeRub = 0, _mfeRub = 0;

				// An open position (ActivePosition non-zero) is valued at the last trade price;
				// otherwise the theoretical price is used. Both go through GetPriceQoutation, so
				// they are in the same units as the normalization for the price type.
				double price = deal.ActivePosition != 0 ? GetPriceQoutation(finInfo.LastTradePrice, finInfo) : GetPriceQoutation(finInfo.TheorPrice, finInfo);

				if (deal.MaeMfeDir == ListSortDirection.Ascending) {
					//тут обрабатываем условия КУП
					switch (prc) {
						// Percent type: the money values scale the difference by FaceValue *
						// Amount / 100, while mfe scales it by ContractSize / FaceValue and mae
						// keeps the raw difference.
						case SystemPriceType.Percent:
							//Максимальные потери
							_mae = price - deal.TradeParametrs.StartPrice;
							//Максимальная прибыль
							_mfe = (deal.TradeParametrs.StartPrice - price) * (finInfo.ContractSize / finInfo.FaceValue);
							//в рубли
							_maeRub = (price - deal.TradeParametrs.StartPrice) * finInfo.FaceValue * deal.TradeParametrs.Amount / 100;
							_mfeRub = (deal.TradeParametrs.StartPrice - price) * finInfo.FaceValue * deal.TradeParametrs.Amount / 100;
							break;
						// Currency type: mae is the raw difference, while mfe and both money
						// values are multiplied by Amount, so maeRub and mfeRub always have
						// opposite signs.
						case SystemPriceType.Currency:
							//Максимальные потери
							_mae = price - deal.TradeParametrs.StartPrice;
							//Максимальная прибыль
							_maeRub = (price - deal.TradeParametrs.StartPrice) * deal.TradeParametrs.Amount;
							_mfe = (deal.TradeParametrs.StartPrice - price) * deal.TradeParametrs.Amount;
							//в рубли
							_mfeRub = (deal.TradeParametrs.StartPrice - price) * deal.TradeParametrs.Amount;
							break;
						// Item type: mfe scales by ContractSize, and the money values scale by
						// ContractSize and Amount.
						case SystemPriceType.Item:
							//Максимальные потери
							_mae = price - deal.TradeParametrs.StartPrice;
							//Максимальная прибыль
							_mfe = (deal.TradeParametrs.StartPrice - price) * finInfo.ContractSize;
							//в рубли
							_maeRub = (price - deal.TradeParametrs.StartPrice) * finInfo.ContractSize * deal.TradeParametrs.Amount;
							_mfeRub = (deal.TradeParametrs.StartPrice - price) * finInfo.ContractSize * deal.TradeParametrs.Amount;
							break;
						// Points type produces no excursion values.
						case SystemPriceType.Points:
							break;
						default:break;
					}
					//по новой формуле просто ненужно будет формировать General P+L и колическо PLPP
					deal.Mfe = _mfe;
					deal.Mae = _mae;
					deal.MfeRub = _mfeRub;
					deal.MaeRub = _maeRub;
				}
				else if (deal.MaeMfeDir == ListSortDirection.Descending) {
					//тут обрабатываем условия ПРОД
					switch (prc) {
						// Descending direction swaps the order of every subtraction. Example, Item
						// type: StartPrice 100, price 103, ContractSize 10, Amount 1 gives mae =
						// -3, mfe = 30, maeRub = -30, mfeRub = 30.
						case SystemPriceType.Percent:

							//Максимальные потери
							_mae = deal.TradeParametrs.StartPrice - price;
							//Максимальная прибыль
							_mfe = (price - deal.TradeParametrs.StartPrice) * (finInfo.ContractSize / finInfo.FaceValue);
							//в рубли
							_maeRub = (deal.TradeParametrs.StartPrice - price) * finInfo.FaceValue * deal.TradeParametrs.Amount / 100;
							_mfeRub = (price - deal.TradeParametrs.StartPrice) * finInfo.FaceValue * deal.TradeParametrs.Amount / 100;
							break;
						case SystemPriceType.Currency:

							//Максимальные потери
							_mae = deal.TradeParametrs.StartPrice - price;
							//Максимальная прибыль
							_maeRub = (deal.TradeParametrs.StartPrice - price) * deal.TradeParametrs.Amount;
							_mfe = (price - deal.TradeParametrs.StartPrice) * deal.TradeParametrs.Amount;
							//в рубли
							_mfeRub = (price - deal.TradeParametrs.StartPrice) * deal.TradeParametrs.Amount;
							break;
						case SystemPriceType.Item:
							//Максимальные потери
							_mae = deal.TradeParametrs.StartPrice - price;
							//Максимальная прибыль
							_mfe = (price - deal.TradeParametrs.StartPrice) * finInfo.ContractSize;
							//в рубли
							_maeRub = (deal.TradeParametrs.StartPrice - price) * finInfo.ContractSize * deal.TradeParametrs.Amount;
							_mfeRub = (price - deal.TradeParametrs.StartPrice) * finInfo.ContractSize * deal.TradeParametrs.Amount;
							break;
						case SystemPriceType.Points:
							break;
						default:break;
					}
					deal.Mfe = _mfe;
					deal.Mae = _mae;
					deal.MfeRub = _mfeRub;
					deal.MaeRub = _maeRub;
				}

			}
			catch (Exception ex) {
				// The error is only logged; the deal keeps whatever values it had before the
				// failure.
				_absTerm.DoLogList(string.Format("StatisticLogik: SetMaeMfe {0}", ex.ToString()), EventType.Error);
			}
		}


		/// <summary>
		/// Resets the day statistics, but only for risk entries whose ActiveRestriction is set;
		/// inactive entries keep the previous day's deals and counters. A null model does nothing.
		/// </summary>
		public void ClearPrevDayStatForRiskDay(BaseRobotModel brmodel) {
			try {

				if (brmodel != null) {

					#region Дневные ограничения по P&L активные
					for (int i = 0; i < brmodel.RiskDayRobotInfoList.Count; i++) {
						if (brmodel.RiskDayRobotInfoList[i].ActiveRestriction) {
							// The day's deal list is emptied, and each day counter below is set
							// back to zero, so the next day starts from a clean state.
							brmodel.RiskDayRobotInfoList[i].DayStatiscDeals.Clear();
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_AVGPROFIT = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_DOWN = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_GENERALPL = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_MOUNTGRAPH = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_NINSDELDAY = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_PL_LOSS = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_PLUSHIH = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_PPGPLLOSTD = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_PROF_LOSS = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_PROFITINDAY = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_SUMLOSS = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_SUMPROFIT = 0;
							brmodel.RiskDayRobotInfoList[i].DayStatisticRisk.D_UP = 0;
						}
					}
					#endregion

				}
			}
			catch (Exception ex) {
				_absTerm.DoLogList(string.Format("StatisticLogik: ClearPrevDayStatForRiskDay {0}", ex.ToString()), EventType.Error);
			}
		}

		/// <summary>
		/// Runs only when inn has a non-empty statistic list, and takes the instrument symbol from
		/// its first element. The day statistic is built only when IsStatisticDay is enabled. After
		/// that come the netting-exit list save, the lot-multiplier and LastChanceInfo saves, and
		/// the rebuild of both model reports.
		/// </summary>
		public void SetInitialStatistic(BaseRobotModel brmodel, InnerClassForTranslateParam inn) {
			

			try {
				if (inn != null) {
					if (inn.statistic != null) {
						if (inn.statistic.Count > 0) {
							//дневная статистика
							if (_absTerm.qParam.PController.IsStatisticDay) {
								_logikStatisticDay.MakeDayStatistic(inn);
							}
							//вывод из неттинга
							if (brmodel.UniAccountingInfo.ExitFromNetting) {

								// The full incoming statistic list is written only while the model
								// is flagged as exiting netting.
								_commonFunction.IxroliaSerialization.SerializationListStatisticFile(
									brmodel._ppgName,
									inn.statistic[0].psymbol,
									inn.statistic);
							}
							// The flag is cleared unconditionally, so later calls skip the list
							// save until the flag is set again.
							brmodel.UniAccountingInfo.ExitFromNetting = false;
							//сохранение множителя, вывод из неттинга
							_commonFunction.IxroliaSerialization.SerealLotControllerForAlreadyRun(brmodel, inn.statistic[0].psymbol);
							//сохранение LastChanceInfo, вывод из неттинга
							_commonFunction.IxroliaSerialization.SerealLastChanceInfoForAlreadyRun(
								brmodel.LastChanceInfoList,
								brmodel._ppgName, 
								inn.statistic[0].psymbol);

							//брмодел. свойства отчет за текущий торговый день и текущие выбранные сделки!
							brmodel.DaySummaryReport = _logikStatisticDay.MakeDaySummary(brmodel);
							// Both reports are rebuilt from brmodel after the saves above; they do
							// not depend on inn.
							brmodel.SelecteDealsReport = _logikStatisticDay.MakeSelectedStatic(brmodel);

						}
					}
				}
			}
			catch (Exception ex) {
				// The error is only logged, and any steps after the failing one are skipped.
				_absTerm.DoLogList(string.Format("StatisticLogik: SetInitialStatistic {0}", ex.ToString()), EventType.Error);
			}
		}

		//теоретическая цена корректируется в соотвествии с типом инструмента
		private double GetPriceQoutation(double price, FinInfoInstrument finInfo) {
			
			// Normalizes a quoted price by price type. Percent divides by 100 (98.5 becomes
			// 0.985). Points and Item multiply by FaceValue and divide by ContractSize (150 with
			// FaceValue 1 and ContractSize 10 becomes 15). Currency divides by FaceValue.
			try {
				if (finInfo != null) {
					if (finInfo.PriceType == SystemPriceType.Percent) {
						return (price / 100.0);
					}
					else if ((finInfo.PriceType == SystemPriceType.Points ||
						finInfo.PriceType == SystemPriceType.Item)) {
						return (price * finInfo.FaceValue) / finInfo.ContractSize;
					}
					else if (finInfo.PriceType == SystemPriceType.Currency) {
						return (price / finInfo.FaceValue);
					}
				}
			}
			catch (Exception ex) {
				_absTerm.DoLogList(string.Format("StatisticLogik: GetPriceQoutation {0}", ex.ToString()), EventType.Error);
			}
			// Returned for a null finInfo, for any other price type, and after a logged exception.
			return 0;
		}

		/// <summary>
		/// Derives win and loss percentages from the stored profit/loss statistic, optionally
		/// limited to the given dates. These are converted into SProfit and SLoss for each traded
		/// instrument, creating a Statistic for instruments that have none yet. Example: DecimalPlc
		/// 2, profit 150, loss 80, CostToVariation 0.5 gives val 0.01, percWin 2.5 and percLoss
		/// 2.1.
		/// </summary>
		public void SetStaticsParam(BaseRobotModel brm, List<DateTime> dates = null) {

			
            try {

				//Расчет coefwin======================================================================
				double percWin = 0, percLoss = 0;
				// Each value array holds the profit total at index 0 and the loss total at index
				// 1.
				MyDictionary<InstrumentInfo, double[]> dict = _commonFunction.IxroliaSerialization.GetProfitLossStatistic(brm, dates);

				if (dict != null) {
					if (dict.Count > 0) {
						double profit = 0, loss = 0;

						// Only instruments present in both the model and the statistic dictionary
						// contribute to the totals.
						foreach (var key in brm.InstrumentDictionary.Keys) {
							if (dict.ContainsKey(key)) {
								profit += dict[key][0];
								loss += dict[key][1];
							}
						}

						//Для этого средняя выигрыш и убыток по всем торгуемым инструментам, умножаем на минимальный шаг цены инструмента. 
						//Суммируем, вычитаем (1+BRK%). 
						double val = Math.Pow(10, -_absTerm.qParam.PController.DecimalPlc);

						// A zero or negative total leaves its percentage at 0. The cost is
						// subtracted from the win side but added to the loss side.
						if (profit > 0)
							percWin = 2 * profit * val - _absTerm.qParam.PController.CostToVariation;
						else
							percWin = 0;

						if (loss > 0)
							percLoss = 2 * loss * val + _absTerm.qParam.PController.CostToVariation;
						else
							percLoss = 0;
					}
				}

				// When either percentage is zero, including a null or empty dictionary, no
				// statistic is updated or created.
				if (percWin != 0 && percLoss != 0) {

					// The first element is used as the aggregated temporary parameters and the
					// second as the current deal.
					var ary = GetTmpResult(brm);

					StatisticTmpParam tmpParam = ary[0];
					StatisticDeals item = ary[1];

					Statistic curStat;
					//реальные сделки делим по инструментам
					foreach (var key in brm.InstrumentDictionary.Keys) {
						// Only the first Statistic whose psymbol matches the instrument name is
						// updated.
						curStat = (from d in brm.StatictDeals where d.psymbol == key.SpecialName select d).FirstOrDefault();

						if (curStat != null) {
							curStat.TmpResult = tmpParam;

							// The per-deal fields are filled only when a current deal exists.
							if (item != null)
								StatisticParam(curStat, tmpParam, item, brm);

							var _key = (from k in dict.Keys where k.SpecialName == curStat.psymbol select k).FirstOrDefault();

							if (_key != null) {
								// Example: percWin 2.5 and priceStep 10 give SProfit 25; percLoss
								// 2.1 gives SLoss 21.
								curStat.SProfit = Math.Round(percWin * _key.priceStep, 2);
								curStat.SLoss = Math.Round(percLoss * _key.priceStep, 2);
							}
							else {
								// When the exact name is not a dictionary key, "-12." is inserted
								// before the first hyphen and the lookup is retried. For example,
								// "ABC-3" becomes "ABC-12.-3". Without a hyphen, SProfit and SLoss
								// stay unset.
								if (key.SpecialName.ToLower().Contains("-")) {
									var idx_1 = key.SpecialName.IndexOf("-");

									var newKey = key.SpecialName.Insert(idx_1, "-12.");

									var _key2 = (from k in dict.Keys where k.SpecialName == newKey select k).FirstOrDefault();

									if (_key2 != null) {
										curStat.SProfit = Math.Round(percWin * _key2.priceStep, 2);
										curStat.SLoss = Math.Round(percLoss * _key2.priceStep, 2);
									}
								}
							}
						}
						else {

							// With no Statistic yet for this instrument, its stored temporary
							// parameters are loaded from the file built from the model name and
							// the instrument name.
							var statTmpParam2 = _commonFunction.IxroliaSerialization.DeserializatonStatisticFile<StatisticTmpParam>(
								brm._ppgName+"_",
								key.SpecialName,
								"-1_StatTmpParam_.tmp");

							// Without a stored entry, the shared tmpParam object itself is
							// attached, so later changes to it are visible through this statistic.
							StatisticTmpParam instrTmpParam = tmpParam;
							if (statTmpParam2 != null && statTmpParam2.Count > 0) {

								// The newest stored temporary parameter is used for this instrument
								// only, with its lot multiplier forced to 1.
								instrTmpParam = statTmpParam2[statTmpParam2.Count - 1];
								// Only the newest stored entry is used, and its lot multiplier is
								// forced to 1 on the deserialized object, not on the shared
								// tmpParam.
								instrTmpParam.LotController = 1;
							}

							// The new entry is not passed through StatisticParam here; only the
							// netting markers, the symbol and SProfit/SLoss are set.
							Statistic _stat = new Statistic();

							//Кооличество контрактов посчитает ниже!

							_stat.Netting = 1;

							_stat.TmpResult = instrTmpParam;
							_stat.Exitfromnetting = 1;
							_stat.psymbol = key.SpecialName;

							var _key = (from k in dict.Keys where k.SpecialName == key.SpecialName select k).FirstOrDefault();

							if (_key != null) {
								_stat.SProfit = Math.Round(percWin * _key.priceStep, 2);
								_stat.SLoss = Math.Round(percLoss * _key.priceStep, 2);
							}
							else {
								if (_stat.psymbol.ToLower().Contains("-")) {
									var idx_1 = _stat.psymbol.IndexOf("-");

									var newKey = _stat.psymbol.Insert(idx_1, "-12.");

									var _key2 = (from k in dict.Keys where k.SpecialName == newKey select k).FirstOrDefault();

									if (_key2 != null) {
										_stat.SProfit = Math.Round(percWin * _key2.priceStep, 2);
										_stat.SLoss = Math.Round(percLoss * _key2.priceStep, 2);
									}
								}
							}
							// After it is added, later calls find this entry through the psymbol
							// lookup and update it instead of creating another.
							brm.StatictDeals.Add(_stat);

						}



					}
					//реальные сделки делим по инструментам
				}

            } catch (Exception ex) {

                _absTerm.DoLogList(string.Format("StatisticLogik: SetStaticsParam {0}", ex.ToString()), EventType.Error);
			}
		}

		/// <summary>
		/// CoefWin = round((SProfit / SLoss) * (AverageNegativPoints / AveragePoints), 0), computed
		/// only when both averages are non-zero and share a sign; otherwise it is 0. When SProfit
		/// or SLoss is zero, CoefWin is left unchanged. Example: 25 / 21 * (-4 / -2) = 2.38, which
		/// rounds to 2.
		/// </summary>
		private void CalcCoef(Statistic stat) {

			try {

				if ((stat != null && stat.SProfit != 0 && stat.SLoss != 0)) {

					if (Math.Abs(stat.TmpResult.AveragePoints) > 0 && ((stat.TmpResult.AverageNegativPoints * stat.TmpResult.AveragePoints) > 0)) {
						stat.CoefWin = Math.Round(
							(stat.SProfit / stat.SLoss) * (stat.TmpResult.AverageNegativPoints / stat.TmpResult.AveragePoints),
							0);
					}
					else {
						stat.CoefWin = 0;
					}
				}
			} catch (Exception ex) {

				_absTerm.DoLogList(string.Format("StatisticLogik: CalcCoef {0}", ex.ToString()), EventType.Error);

			}
		}

		/// <summary>
		/// Updates statistics after a deal and persists the intermediate state. Lots are
		/// recalculated when enabled, then each instrument's Statistic is updated or created. Lots
		/// are pushed to the deal's strategy, files are written, the accounting balance is
		/// computed, and market parameters are recalculated last. The current deal must exist: item
		/// is dereferenced below without a check, and otherwise the exception is logged and the
		/// remaining steps are skipped.
		/// </summary>
		public void SetVariableStatisticParam(BaseRobotModel brm, InnerClassForTranslateParam inn) {

			try
			{
				var ary = GetTmpResult(brm);

				StatisticTmpParam tmpParam = ary[0];
				StatisticDeals item = ary[1];

				if (brm.PPG.CalculateLotIs) {
					// Lots are recomputed only when lot calculation is enabled on the PPG and the
					// strategy's lot controller is on.
					if (brm.StrategyLotCalculate.LotController) {
						brm.StrategyLotCalculate.GetLots(brm);
					}
				}

				Statistic curStat;

				//разделение сделок по инструментам
				foreach (var key in brm.InstrumentDictionary.Keys) {

					// Same lookup as in SetStaticsParam: only the first Statistic per instrument
					// name is used.
					curStat = (from d in brm.StatictDeals where d.psymbol == key.SpecialName select d).FirstOrDefault();
					//разделение сделок по инструментам

					if (curStat != null) {
						curStat.TmpResult = tmpParam;

						if (item != null) {

							StatisticParam(curStat, tmpParam, item, brm);
						}
					}
					else {
						// New entries are created exactly as in SetStaticsParam, from the newest
						// stored temporary parameter with its lot multiplier set to 1, but without
						// SProfit/SLoss.
						var statTmpParam2 = _commonFunction.IxroliaSerialization.DeserializatonStatisticFile<StatisticTmpParam>(brm._ppgName + "_", key.SpecialName, "-1_StatTmpParam_.tmp");

						StatisticTmpParam instrTmpParam = tmpParam;
						if (statTmpParam2 != null && statTmpParam2.Count > 0) {

							instrTmpParam = statTmpParam2[statTmpParam2.Count - 1];
							instrTmpParam.LotController = 1;
						}

						Statistic _stat = new Statistic();

						//Кооличество контрактов посчитает ниже!

						_stat.Netting = 1;

						_stat.TmpResult = instrTmpParam;
						_stat.Exitfromnetting = 1;
						_stat.psymbol = key.SpecialName;

						brm.StatictDeals.Add(_stat);
					}

					// Lots are sent only for the deal's own instrument, and only when its last
					// deal time exactly equals the instrument key's LastTime. The deal's Deals
					// list must be non-empty.
					if (String.CompareOrdinal(key.SpecialName, item.Instrument) == 0 && item.Deals[item.Deals.Count - 1].DealTime.CompareTo(key.LastTime) == 0) {

						TradeParametrs parametrs = new TradeParametrs();
						//решил проблему неттинга
						parametrs.Lots = tmpParam.LotController;

						// The new lot count is the aggregated LotController, applied through the
						// strategy that owns the deal's account.
						brm.StrategiesDictionary[item.Account].ChangeDealParam(parametrs, key.SpecialName, -1);

					}
				}
				//разделение сделок по инструментам

				#region Запись промежуточных данных в файл
				_commonFunction.IxroliaSerialization.SerializationStatisticFile(brm.StatictDeals[brm.StatictDeals.Count - 1], brm._ppgName);
				// Writes, in order: the last Statistic in the list, the temporary parameters and
				// lot property under the deal's instrument, then the whole statistic list.
				_commonFunction.IxroliaSerialization.SerializationTmpStatisticFile(tmpParam, brm._ppgName, item.Instrument);
				_commonFunction.IxroliaSerialization.SerialLotControllerProperty(brm, item.Instrument);
				_commonFunction.IxroliaSerialization.SerializationListStatisticFile(brm._ppgName, item.Instrument, brm.StatictDeals);
				#endregion

				//с помошью акк лог. формулы получаем прибыль за сделку (считаем скормую комиссию и цену закрытия позиции)
				AccountingLogik accounting = new AccountingLogik(_absTerm);

				//деньги
				double balance = accounting.AccountingLogFormula(item, item.TradeParametrs.StopCloseTime, tmpParam.Stake, 0,
					brm.AccountsList.FirstOrDefault(q => q.Num == item.Account) != null ?
					brm.AccountsList.FirstOrDefault(q => q.Num == item.Account).AccountType : 0,
					brm.InstrumentDictionary[brm.StrategiesDictionary[item.Account].Instrument]);

				// Quotes and LastChanceInfo are persisted after the accounting formula has run.
				_commonFunction.IxroliaSerialization.SerializationToFileQuotDeals(item.Quots, brm._ppgName);
				_commonFunction.IxroliaSerialization.SerialLastChanceInfo(brm.LastChanceInfoList, brm, item.Instrument);

				// Market parameters are recalculated for the deal's strategy only after all the
				// files above are written.
				_absTerm.CalculateVariableMarketParam(brm.StrategiesDictionary[item.Account]);

			} catch (Exception ex) {

				_absTerm.DoLogList(string.Format("StatisticLogik: SetVariableStatisticParam {0}", ex.ToString()), EventType.Error);

			}
		}

		/// <summary>
		/// Fills the derived fields of one Statistic from the aggregated parameters, the current
		/// deal and the model. It writes LotController = 1 into tmpParam when it is 0, which
		/// changes the caller's shared object.
		/// </summary>
		private void StatisticParam(Statistic stat, StatisticTmpParam tmpParam, StatisticDeals item, BaseRobotModel brm) {

			try {

				//Процент от ликвидности в стакане используемый для расчета объемов ордеров

				//Отступ от стоп лосса в процентах при срабатывании которого ПГ встает в позицию


				if (stat != null) {

					// The filter name is compared as an exact string; any other name takes the
					// PPG-level offset and a zero productivity coefficient.
					if (stat.FilterTypeName == "FilterPriceRange") {
						stat.Bprfr_KProductiv = brm.PPG.FilterBookRange.PercentProductive;
						stat.OffsetProfitPerc = brm.PPG.FilterBookRange.OffsetProfitPerc;
					}
					else {
						stat.OffsetProfitPerc = brm.PPG.OffsetProfitPerc;
						stat.Bprfr_KProductiv = 0;
					}
					// Replacing zero with 1 keeps the divisions by LotController below from
					// dividing by zero; negative or fractional values pass through unchanged.
					if (tmpParam.LotController == 0) {
						tmpParam.LotController = 1;
					}

					// TridingLots 1 gives 1 contract, 2 or 3 give twice LotController, and any
					// other value gives LotController. Example: LotController 3 with TridingLots 2
					// gives 6.
					if (item.TridingLots == 1)
						stat.Kolichestvo_kontraktov = 1;
					else {
						stat.Kolichestvo_kontraktov = tmpParam.LotController + ((item.TridingLots == 3 || item.TridingLots == 2) ? tmpParam.LotController : 0);
					}

					// Without netting, the profit figures depend on the filter type.
					if (!brm.UniAccountingInfo.Netting) {

						switch (stat.FilterTypeName) {
							case "FilterPriceRange":
								// With OffNetting, both values are zeroed, so the fallback below
								// always replaces them with the point-based values.
								if (brm.PPG.FilterBookRange.PpgProcessingOfFilteredOrders == FilterPriceRangeEnum.OffNetting) {
									stat.PppProfit = 0;
									stat.MinusPpgProfit = 0;
								}
								else if (brm.PPG.FilterBookRange.PpgProcessingOfFilteredOrders == FilterPriceRangeEnum.UseNetting) {
									stat.PppProfit = Math.Round((item.NettingVol / tmpParam.LotController) * tmpParam.AveragePpp, 0);
									stat.MinusPpgProfit = Math.Round((item.NettingVol / tmpParam.LotController) * tmpParam.AveragePppMinus, 0);
								}

								//если нет прибыли то расчет другой! иначе та же формула
								if (stat.PppProfit == 0 && stat.MinusPpgProfit == 0) {
									// Fallback: (NettingVol / LotController) * (LotController *
									// average points). Example: NettingVol 4, LotController 2,
									// AveragePoints 5 gives 20.
									stat.PppProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AveragePoints), 0);
									stat.MinusPpgProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AverageNegativPoints), 0);
								}
								break;
							case "FilterPpgIsQuotInMinusNumberOfPpg":
								//если нет прибыли то расчет другой! иначе та же формула
								if (stat.PppProfit == 0 && stat.MinusPpgProfit == 0) {
									stat.PppProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AveragePoints), 0);
									stat.MinusPpgProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AverageNegativPoints), 0);
								}
								break;
							case "FilterPpgIsQuotInMinusNumberOfPpgAndTransaction":
								//если нет прибыли то расчет другой! иначе та же формула
								if ((stat.PppProfit == 0 && stat.MinusPpgProfit == 0) || tmpParam.LotController < 1) {
									stat.PppProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AveragePoints), 0);
									stat.MinusPpgProfit =
										Math.Round((item.NettingVol / tmpParam.LotController) *
										(tmpParam.LotController * tmpParam.AverageNegativPoints), 0);
								}
								break;
							// Unknown filter names leave PppProfit and MinusPpgProfit as they
							// were.
							default:
								break;
						}

					}
					else {
						//по новому для неттинга
						stat.PppProfit = Math.Round((item.NettingVol / item.Volume) * ((item.NettingVol / tmpParam.LotController) * tmpParam.AveragePpp), 2);
						// With netting, both values are weighted by the netted share NettingVol /
						// Volume and rounded to 2 decimals. Example: NettingVol 2, Volume 4,
						// LotController 1, AveragePpp 10 gives 0.5 * 20 = 10.
						stat.MinusPpgProfit = Math.Round((item.NettingVol / item.Volume) * ((item.NettingVol / tmpParam.LotController) * tmpParam.AveragePppMinus), 2);

						//если нет прибыли то расчет другой! иначе та же формула
						if (stat.PppProfit == 0 && stat.MinusPpgProfit == 0) {
							// When both netting values come out zero, they fall back to the
							// point-based formula and are rounded to whole numbers.
							stat.PppProfit =
								Math.Round(((item.NettingVol / tmpParam.LotController) *
								(tmpParam.LotController * tmpParam.AveragePoints)), 0);
							stat.MinusPpgProfit =
								Math.Round(((item.NettingVol / tmpParam.LotController) *
								(tmpParam.LotController * tmpParam.AverageNegativPoints)), 0);
						}

					}

					//wprofit
					stat.WinProfit = tmpParam.WinProfit;
					FinInfoInstrument finfo;

					// The instrument is looked up by name and netting flag. If it is missing,
					// finfo is null and the next line throws, so the remaining fields are left
					// unset and the error is logged.
					brm.InstrumentDictionary.TryGetValue(
						new InstrumentKey(item.Instrument, item.IsNetting),
						out finfo);

					// Absolute distance from the deal's start price to the theoretical price,
					// rounded to RoundSize decimals with banker's rounding.
					stat.PercentProfifit = Math.Abs(Math.Round(finfo.TheorPrice - item.TradeParametrs.StartPrice, finfo.RoundSize, MidpointRounding.ToEven));
					stat.Nom_sdel = tmpParam.NumberOfDeal;

					#region неттинг наконечнику стат. 
					// Transferred quote prices are added only when netting transfer is enabled and
					// the deal has no active position.
					if ((brm.PPG.NettingType
						&& brm.NettingTypeProperty.TransferOrdersByNetting) && (item.ActivePosition == 0)) {
						//ппп с активных ордеров!

						var ar = item.Quots.Where(q => q.netting).ToList();

						if (ar.Count > 0) {
							foreach (QuotationModelDeal m in ar)
								stat.PercentProfifit += Convert.ToInt32(m.price_transferred);
						}
					}
					#endregion неттинг наконечнику стат.

					//объем в рублях контрактов
					stat.Nom_sdel1 = (finfo.PriceType == SystemPriceType.Percent ? Math.Round(stat.Nom_sdel * finfo.LastTradePrice * finfo.BOCost / 100, 2) : stat.Nom_sdel * finfo.FaceValue);

					//======Формула доходности по сделке================================================
					double PRibytSdel = 0;

					// Opposite signs give the plain sum, e.g. 30 + (-10) = 20. Otherwise the
					// absolute values are added (30 and 10 give 40), or subtracted when the
					// account trades more than one lot (30 and 10 give 20).
					if ((tmpParam.WinProfit > 0 && stat.PppProfit < 0) || (tmpParam.WinProfit < 0 && stat.PppProfit > 0)) {
						//приб по сдел = wprofit + ppg_profit
						PRibytSdel = tmpParam.WinProfit + stat.PppProfit;
					}
					else {
						//приб по сдел = (|wprofit| + |ppg_profit|) или = (|wprofit| - | ppg_profit|)
						PRibytSdel = Math.Abs(tmpParam.WinProfit) + Math.Abs(stat.PppProfit);

						if (brm.GetLots(item.Account) > 1) {
							//по новой формуле:

							//====Формула доходности по сделке

							PRibytSdel = Math.Abs(tmpParam.WinProfit) - Math.Abs(stat.PppProfit);
						}
					}
					//====Формула доходности по сделке

					//форма min оборота
					double MinOborot = Math.Round(PRibytSdel * 2 * 500 * stat.Stavka_brok / 100, 2);

					// Min_oborot equals PRibytSdel * 10 * Stavka_brok, rounded to 2 decimals; e.g.
					// 20 with Stavka_brok 0.05 gives 10.
					stat.Min_oborot = MinOborot;
					stat.Prib_sdel = PRibytSdel;
					//======Формула доходности по сделке================================================

					//Средний убыток по демонстрационной сделке * волатильность = Средний поинт (∆)
					stat.AverageAlfa = (tmpParam.AverageNegativPoints / 2) * item.PseVolat;
					//Средний убыток по демонстрационной сделке * волатильность = Средний поинт (∆) * размер тика (скоуп)
					stat.MarketPos = (tmpParam.AverageNegativPoints / 2) * item.PseVolat -
						(stat.Nom_sdel * finfo.RoundSize);

					// Both values are fixed and do not depend on the deal or the model.
					stat.Mainer = 3;//Миним. кол-во контр., необходимое для покрытия ГО (п.1.19)
					stat.BalanceMainer = -143;

					// The PSE rounds to 2 decimals the sum of the deal's volatility, the average
					// points and WinProfit.
					stat.OutQuot = tmpParam.PlusOtherQuotation;
					//движение 1 контракта в пунктах - + изменения рыночной позиции (мартингейл)
					stat.PSE = Math.Round(item.PseVolat + tmpParam.AveragePoints + tmpParam.WinProfit, 2);

					//Отступ от стоп лосса в процентах при срабатывании которого ПГ закрывает позицию

					stat.Bskst_percent_slippage = (item.ActivePosition == 1 ? item.Card.PercOffActiveOrder : item.Card.PercentOutOfLiq);

					//Время до закрытия торговой сессии, при котором ПГ закрывает позицию

					stat.StopCloseTime = brm.StopCloseTime;

					// An open position sets the exit marker to 0. Otherwise the marker changes
					// only while the model is exiting netting: 1 when more than one exit was
					// counted, else 0; without that flag it keeps its earlier value.
					if (item.ActivePosition < 1) {
						//отметка о выводе из неттинга
						if (brm.UniAccountingInfo.ExitFromNetting) {
							if (brm.UniAccountingInfo.CountExitFromNetting > 1) {
								stat.Exitfromnetting = 1;
							}
							else {
								stat.Exitfromnetting = 0;
							}
						}
					}
					else {
						stat.Exitfromnetting = 0;
					}
				}

			} catch (Exception ex) {

				// The error is logged, and the fields after the failing step keep their previous
				// values.
				_absTerm.DoLogList(string.Format("StatisticLogik: StatisticParam {0}", ex.ToString()), EventType.Error);

			}
		}
	}
}
