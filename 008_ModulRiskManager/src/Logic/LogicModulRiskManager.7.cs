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
			// The list is rebuilt only in testing or while synchronisation has not been checked,
			// so existing limit entries and their tracked trades survive later calls.
			if (RobotSettings.IsTesting || !_isChekSynch)
			{
				_limitInstRm = new List<LimitInst>();
				// Symbols and both limit lists are read by the same index, so entry i pairs symbol
				// i with long limit i and short limit i.
				for (var i = 0; i < SymbolList.ListString.Count; i++)
					_limitInstRm.Add(new LimitInst
					{
						NameSecurity = SymbolList.ListString[i],
						LimiLong = LimiListLong.ListInt[i],
						LimiShort = LimiListShort.ListInt[i],
						Pos = GetPositionAccount(SymbolList.ListString[i])
					});
			}
		}

		/// <summary>
		/// Привязка лимит инструмента к позиции по счету
		/// </summary>
		/// <param name="pos"></param>
		private void SetNewLimit(PositionsAccount pos)
		{
			for (var a = 0; a < _limitInstRm.Count; a++)
			{
				// Every entry with a matching security name gets the position, not just the first
				// one.
				if (_limitInstRm[a].NameSecurity != pos.Seccode) continue;
				_limitInstRm[a].Pos = pos;
			}
		}

		/// <summary>
		/// Проверка сделки попадающий на счет
		/// </summary>
		/// <param name="deal"></param>
		private void CheckDeal(IDeals deal)
		{
			if (RobotSettings.IsTesting) return;
			if (!UseRmLimitInstr) return;

			if (_clearStatistic)
			{
				if (deal == null) return;

				var isAlert = false;
				foreach (var limitInstrument in _limitInstRm)
				{
					if (limitInstrument.Pos.Seccode == deal.Seccode)
					{
						isAlert = true;
					}
				}
				// Deals in watched instruments never raise the unwatched-instrument alert.
				if (isAlert) return;

				var isNeedAlert = true;
				foreach (var alert in _alertInstr)
				{
					if (alert == deal.Seccode)
					{
						isNeedAlert = false;
					}
				}
				// Each unwatched security is queued once until the queue is sent.
				if (!isNeedAlert) return;

				_alertInstr.Add(deal.Seccode);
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
				// The queue is replaced after sending, so each queued security is alerted once per
				// batch.
				_alertInstr = new List<string>();
			}
		}

		/// <summary>
		/// Проверка не является ли позиция позицией робота или советника  если это так то позиция обнуляется
		/// </summary>
		/// <param name="posAcc"></param>
		private void CheckSovetnicOrRobot(PositionsAccount posAcc)
		{
			// For robots, a trade carrying the account-position strategy name is dropped here, so
			// that position is checked against the limits again.
			if (Robot.TypeRobot == CfgBelbeNor.TypeRobotSovetnic) return;
			if (posAcc.NewTrade == null) return;
			if (posAcc.NewTrade.StrategyName != StyleAndControls.Properties.Resource.PositionAccountCommentName) return;

			posAcc.NewTrade = null;
		}

		/// <summary>
		/// Проверка лимитов, и если они сняты выставляет робот задачу на закрытие данного лимита
		/// </summary>
		private void CheckLimit()
		{
			if (RobotSettings.IsTesting) return;
			if (!UseRmLimitInstr) return;

			for (var a = 0; a < _limitInstRm.Count; a++)
			{
				CheckSovetnicOrRobot(_limitInstRm[a].Pos);

				// A flat position with no tracked trade needs no action; advisors clear their
				// marker here, which re-arms the alert.
				if (_limitInstRm[a].Pos.Account == null || !_limitInstRm[a].Pos.Account.IsActive ||
				    (Math.Abs(_limitInstRm[a].Pos.Pos) < CfgBelbeNor.MyEpsilon && _limitInstRm[a].Pos.NewTrade == null))
				{
					if (Robot.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						_limitInstRm[a].Pos.NewTrade = null;
					}
					continue;
				}

				// While a trade is tracked, no new order or alert is issued. Robots release the
				// trade once its order or stop order is performed. Advisors keep the marker until
				// the position goes flat or the account goes inactive.
				if (_limitInstRm[a].Pos.NewTrade != null)
				{
					if (Robot.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						var order = _limitInstRm[a].Pos.NewTrade.Order;
						if (order.Status == ConfigTermins.Performed ||
						    (order.StopOrder != null && order.StopOrder.Status == ConfigTermins.Performed))
						{
							Robot.TradeList.Remove(_limitInstRm[a].Pos.NewTrade);
							Robot.Statistic.TradeDealsList.Remove(_limitInstRm[a].Pos.NewTrade.StatisticDeal);
							_limitInstRm[a].Pos.NewTrade = null;
							Robot.Raise_AddTradesOpen(Robot.TradeList);
						}
					}
					continue;
				}

				// Security parameters are refreshed before a market order can be sent for that
				// security.
				SetParamSecurity(_limitInstRm[a].Pos.GetDataSecurity());
				UpdateParamFinInfo(_limitInstRm[a].Pos.GetDataSecurity());

				// The excess is sold. For example, a position of 15 with a long limit of 10 sells
				// 5.
				if (Math.Abs(_limitInstRm[a].Pos.Pos) > _limitInstRm[a].LimiLong && _limitInstRm[a].Pos.Pos > 0)
				{
					if (Robot.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						SellAtMarket(_limitInstRm[a].Pos.GetDataSecurity(), 0, Math.Abs(_limitInstRm[a].Pos.Pos - _limitInstRm[a].LimiLong), _limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntLong, null);
					}
					if (Robot.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						// For an advisor, an empty trade acts only as a marker, so the alert fires
						// once per breach.
						_limitInstRm[a].Pos.NewTrade = new TradesOpen();
					}
					AddLogAndAlert(_limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntLong);

					if (Robot.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						// The walk runs from the end, so the earliest matching trade in the list
						// is the one tracked.
						for (var e = Robot.TradeList.Count - 1; e >= 0; e--)
						{
							if (Robot.TradeList[e].Order.Comment == _limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntLong &&
							    Robot.TradeList[e].Seccode == _limitInstRm[a].Pos.Seccode)
							{
								_limitInstRm[a].Pos.NewTrade = Robot.TradeList[e];
							}
						}
					}
				}

				// The excess is bought back. For example, a position of -15 with a short limit of
				// 10 buys 5.
				if (Math.Abs(_limitInstRm[a].Pos.Pos) > _limitInstRm[a].LimiShort && _limitInstRm[a].Pos.Pos < 0)
				{
					if (Robot.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						BuyAtMarket(_limitInstRm[a].Pos.GetDataSecurity(), 0, Math.Abs(_limitInstRm[a].Pos.Pos) - _limitInstRm[a].LimiShort, _limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntShort, null);
					}
					if (Robot.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
					{
						_limitInstRm[a].Pos.NewTrade = new TradesOpen();
					}
					AddLogAndAlert(_limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntShort);

					if (Robot.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
					{
						for (var f = Robot.TradeList.Count - 1; f >= 0; f--)
						{
							if (Robot.TradeList[f].Order.Comment == _limitInstRm[a].Pos.Seccode + StyleAndControls.Properties.Resource.LimitInstrumenntShort &&
							    Robot.TradeList[f].Seccode == _limitInstRm[a].Pos.Seccode)
							{
								_limitInstRm[a].Pos.NewTrade = Robot.TradeList[f];
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
