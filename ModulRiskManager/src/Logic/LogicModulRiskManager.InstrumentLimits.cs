/*
 * Enforces per-instrument position limits on account positions. Limit entries are built from three
 * parallel settings lists and tied to account positions, and CheckLimit walks them each pass. In
 * robot mode, a position beyond its long or short limit gets a market order for the excess. In
 * advisor mode it gets only an alert plus a marker trade, and the entry keeps that trade until the
 * order fills or the position goes flat. CheckDeal collects symbols of deals on instruments with
 * no limit entry, and SendAlertSymbol reports them and empties the collection. Test robots skip
 * both checks.
 */
using System;
using System.Collections.Generic;
using BelbeNor.Config;
using BelbeNor.Table;
using Adapter.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;

namespace ModulRiskManager.Logic
{
	public partial class LogicModulRiskManager : ModulScriptModel
	{
		#region Перегрузка stand

		/// <summary>
		/// Создаёт лимитный инструмента
		/// </summary>
		private void CreateLimitInstrRm()
		{
			// The list is rebuilt only for a test robot or while synchronization is unconfirmed;
			// otherwise the existing entries and their position bindings are kept.
			if (RobotModel.TypeRobot == ConfigTermins.TypeRobotTest || !_isChekSynch)
			{
				_limitInstRm = new List<LimitInst>();
				// The three settings lists are read in parallel by index, so the long and short
				// limit lists must be at least as long as the symbol list or indexing throws.
				for (var i = 0; i < SymbolList.ListString.Count; i++)
					_limitInstRm.Add(new LimitInst
					{
						Symbol = SymbolList.ListString[i],
						LimitLong = LimiListLong.ListInt[i],
						LimitShort = LimiListShort.ListInt[i],
						PosAcc = GetPositionAccount(SymbolList.ListString[i])
					});
			}
		}

		/// <summary>
		/// Привязка лимит инструмента к позиции по счету
		/// </summary>
		/// <param name="pos"></param>
		private void SetNewLimit(PositionsAccount pos)
		{
			// Every entry with the matching symbol is rebound, so duplicate symbols all end up
			// sharing the new position.
			for (var a = 0; a < _limitInstRm.Count; a++)
			{
				if (_limitInstRm[a].Symbol != pos.Symbol) continue;
				_limitInstRm[a].PosAcc = pos;
			}
		}

		/// <summary>
		/// Проверка сделки попадающий на счет
		/// </summary>
		/// <param name="deal"></param>
		private void CheckDeal(IDeals deal)
		{
			if (RobotModel.TypeRobot == ConfigTermins.TypeRobotTest) return;
			if (!UseRmLimitInstr.ValueBool) return;

			if (_clearStatistic)
			{
				if (deal == null) return;

				// A deal whose symbol matches any entry's bound position is covered by a limit and
				// raises no alert.
				var isAlert = false;
				foreach (var limitInstrument in _limitInstRm)
				{
					if (limitInstrument.PosAcc.Symbol == deal.Symbol)
					{
						isAlert = true;
					}
				}
				if (isAlert) return;

				// Each uncovered symbol is queued once, so repeated deals before the next flush
				// produce a single alert.
				var isNeedAlert = true;
				foreach (var alert in _alertInstr)
				{
					if (alert == deal.Symbol)
					{
						isNeedAlert = false;
					}
				}
				if (!isNeedAlert) return;

				_alertInstr.Add(deal.Symbol);
			}
		}

		/// <summary>
		/// Отправка аллертов
		/// </summary>
		private void SendAlertSymbol()
		{
			if (_alertInstr.Count > 0)
			{
				foreach (var alert in _alertInstr)
				{
					AddLogAndAlert(alert + StyleAndControls.Properties.Resource.LimitifHasBeenExceeded);
				}
				// Replacing the list after reporting lets the same symbol be queued and alerted
				// again on later deals.
				_alertInstr = new List<string>();
			}
		}

		/// <summary>
		/// Проверка не является ли позиция позицией робота или советника  если это так то позиция обнуляется
		/// </summary>
		/// <param name="posAcc"></param>
		private void CheckSovetnicOrRobot(PositionsAccount posAcc)
		{
			if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic) return;
			if (posAcc.Trade == null) return;
			// Outside advisor mode, a trade whose open signal equals the account-position comment
			// is detached, so the checks below treat the position as untracked.
			if (posAcc.Trade.SignalOpen != StyleAndControls.Properties.Resource.PositionAccountCommentName) return;

			posAcc.Trade = null;
		}

		/// <summary>
		/// Проверка лимитов, и если они сняты выставляет робот задачу на закрытие данного лимита
		/// </summary>
		private void CheckLimit()
		{
			if (RobotModel.TypeRobot == ConfigTermins.TypeRobotTest) return;
			if (!UseRmLimitInstr.ValueBool) return;

			for (var a = 0; a < _limitInstRm.Count; a++)
			{
				CheckSovetnicOrRobot(_limitInstRm[a].PosAcc);

				// A flat position with no tracked trade needs no action; an advisor's flat position
				// needs none either, and the advisor clears its marker here, which re-arms the alert.
				if (_limitInstRm[a].PosAcc.Security == null || !_limitInstRm[a].PosAcc.Security.IsTrade ||
				    (Math.Abs(_limitInstRm[a].PosAcc.CurPos) < CfgBelbeNor.MyEpsilon && (_limitInstRm[a].PosAcc.Trade == null || RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)))
				{
					if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						_limitInstRm[a].PosAcc.Trade = null;
					}
					continue;
				}

				// A non-null trade means a reduction order is already under way (robot) or the
				// breach was already alerted (advisor), so no new order or alert is issued.
				if (_limitInstRm[a].PosAcc.Trade != null)
				{
					if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						var order = _limitInstRm[a].PosAcc.Trade.OpenTradeModel;
						// Once the opening order or its linked order is performed, the trade is
						// dropped from the trade list and statistics and the change is raised, so
						// a later pass can act again if the limit is still exceeded.
						if (order.Status == ConfigTermins.Performed ||
						    (order.RefOnOrder != null && order.RefOnOrder.Status == ConfigTermins.Performed))
						{
							RobotModel.TradeList.Remove(_limitInstRm[a].PosAcc.Trade);
							RobotModel.Statistic.TradeDealsList.Remove(_limitInstRm[a].PosAcc.Trade.Statistic);
							_limitInstRm[a].PosAcc.Trade = null;
							RobotModel.Raise_AddTradesOpen(RobotModel.TradeList);
						}
					}
					continue;
				}

				// Security parameters are refreshed from the position's instrument info before any
				// order is sent.
				SetParamSecurity(_limitInstRm[a].PosAcc.FinInfo);
				UpdateParamFinInfo(_limitInstRm[a].PosAcc.FinInfo);

				// Example: CurPos 15 with LimitLong 10 sells 5, the amount by which the position
				// exceeds the long limit.
				if (Math.Abs(_limitInstRm[a].PosAcc.CurPos) > _limitInstRm[a].LimitLong && _limitInstRm[a].PosAcc.CurPos > 0)
				{
					if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						ShortAtMarket(_limitInstRm[a].PosAcc.FinInfo, 0, Math.Abs(_limitInstRm[a].PosAcc.CurPos - _limitInstRm[a].LimitLong), _limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntLong, null);
					}
					if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						// The empty trade is only a marker, so the advisor is alerted once until
						// the position goes flat.
						_limitInstRm[a].PosAcc.Trade = new TradesOpen();
					}
					AddLogAndAlert(_limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntLong);

					if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						// The backward loop does not stop at a match, so with several tagged
						// trades the one nearest the start of the list is assigned last and kept.
						for (var e = RobotModel.TradeList.Count - 1; e >= 0; e--)
						{
							if (RobotModel.TradeList[e].OpenTradeModel.Tag == _limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntLong &&
							    RobotModel.TradeList[e].Symbol == _limitInstRm[a].PosAcc.Symbol)
							{
								_limitInstRm[a].PosAcc.Trade = RobotModel.TradeList[e];
							}
						}
					}
				}

				// Example: CurPos -12 with LimitShort 5 buys 7. Since the sign of CurPos differs,
				// this branch and the long one never both run for an entry.
				if (Math.Abs(_limitInstRm[a].PosAcc.CurPos) > _limitInstRm[a].LimitShort && _limitInstRm[a].PosAcc.CurPos < 0)
				{
					if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						BuyAtMarket(_limitInstRm[a].PosAcc.FinInfo, 0, Math.Abs(_limitInstRm[a].PosAcc.CurPos) - _limitInstRm[a].LimitShort, _limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntShort, null);
					}
					if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						_limitInstRm[a].PosAcc.Trade = new TradesOpen();
					}
					AddLogAndAlert(_limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntShort);

					if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						for (var f = RobotModel.TradeList.Count - 1; f >= 0; f--)
						{
							if (RobotModel.TradeList[f].OpenTradeModel.Tag == _limitInstRm[a].PosAcc.Symbol + StyleAndControls.Properties.Resource.LimitInstrumenntShort &&
							    RobotModel.TradeList[f].Symbol == _limitInstRm[a].PosAcc.Symbol)
							{
								_limitInstRm[a].PosAcc.Trade = RobotModel.TradeList[f];
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
