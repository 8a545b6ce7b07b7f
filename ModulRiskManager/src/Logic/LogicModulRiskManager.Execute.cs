/*
 * Runs one cycle of the risk manager. While in pretrade emulation or before synchronization is
 * confirmed, it rebuilds per-account positions for futures and shares from the position tables and
 * the deal list. Where the summed deals disagree with the reported balance, it inserts a synthetic
 * deal and a filled order dated before the real deals, then resets the statistics. Every cycle
 * then calls SyhcPos. Only once synchronized and outside emulation does it update positions and
 * status, and enforce the risk rules. It skips enforcement on the cycle that did the rebuild,
 * using _isFirstCalc.
 */
using System;
using System.Collections.Generic;
using Adapter;
using Adapter.Config;
using Adapter.Quik.Model.Tables;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Table;

namespace ModulRiskManager.Logic
{
    /// <seealso cref="DralaTec.ModulScriptModel" />
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        #region Public  methods

        public override void Execute()
        {
            // These reloads run on every cycle, before any position, deal or order list is read
            // below.
            ClearTableAndIndex();
            SetTable();

            // The rebuild branch runs on every emulation cycle, and on every live cycle until
            // synchronization has been confirmed.
            if (Service.IsPretradeEmulation || !_isChekSynch)
            {
                _isFirstCalc = true;

                // сбрасываем синхронизацию
                if (_dateTimeSynch.Date != Service.ServerTime.Date || Service.IsPretradeEmulation)
                {
                    // Counters are reset when the last sync belongs to another server date, or
                    // always in emulation. For example, a sync stamped yesterday fails the date
                    // comparison today and is discarded.
                    _dateTimeSynch = default(DateTime);
                    _isChekSynch = false;
                    _countCheck = 0;
                    _countDeals = 0;
                }

                // Model, open deals, positions and statistics are all replaced so positions are
                // rebuilt from scratch rather than added onto the previous cycle.
                RobotModel.Clear();
                ((IStatisticDay)RobotModel.StatisticDay).TradeDealsOpenList = new List<IStatisticDeal>();
                _positionsAccounts = new List<PositionsAccount>();
                RobotModel.Statistic = new Statistic { TradeDealsList = new List<IStatisticDeal>() };
                _lastIndexDeal = 0;
                _startCalcPos = false;

                // позиции по фьючерсам
                for (int i = 0; i < _posFut.Count; i++)
                {
                    var posFut = _posFut[i];
                    var position = new PositionsAccount();
                    // If no deal matches, the synthetic entry is dated from the current server
                    // time.
                    DateTime dateDeal = Service.ServerTime;
                    bool isFound = false;

                    // Deals are matched on symbol and on Account against the position's
                    // ClientCode. Only the date of the first match in list order is kept.
                    for (int j = 0; j < _deals.Count; j++)
                    {
                        var deal = _deals[j];
                        if (deal.Symbol != posFut.Symbol || deal.Account != posFut.ClientCode)
                        {
                            continue;
                        }

                        // Buys add and sells subtract. For example, buy 3 then sell 1 gives CurPos
                        // 2 after rounding to RoundTo.
                        double volume = deal.Operation == ConfigTermins.Buy ? deal.Quantity : -deal.Quantity;
                        position.CurPos = Math.Round(position.CurPos + volume, CfgBelbeNor.RoundTo);
                        if (!isFound)
                        {
                            dateDeal = deal.DateTrade;
                            isFound = true;
                        }
                    }

                    position.Symbol = posFut.Symbol;
                    position.Security = GetSecurity(posFut.Symbol);

                    // An unknown security ends the whole Execute call here: later positions are
                    // skipped, and SyhcPos does not run this cycle.
                    if (string.IsNullOrEmpty(position.Security.Seccode))
                    {
                        RobotModel.Message = "SECURITY_NOT_FOUND_START " + posFut.Symbol + " SECURITY_NOT_FOUND_END";
                        return;
                    }

                    if (RobotModel.Message != null && RobotModel.Message.Contains("SECURITY_NOT_FOUND_MARK"))
                    {
                        RobotModel.Message = "";
                    }

                    position.FinInfo = new FinInfoInstrument
                    {
                        Seccode = position.Symbol,
                        ClassCode = position.Security.ClassCode,
                        Security = position.Security
                    };

                    // добавляем сделку и заявку на разницу позиций
                    if (Math.Abs(position.CurPos - posFut.Balance) > CfgBelbeNor.MyEpsilon)
                    {
                        // The gap is booked as an entry. For example, CurPos 2 with Balance 5
                        // gives EnterPos 3 and a Buy of 3; Balance -1 with CurPos 2 gives EnterPos
                        // -3 and a Sell of 3.
                        position.EnterPos = posFut.Balance - position.CurPos;
                        string operation = position.EnterPos > 0d ? ConfigTermins.Buy : ConfigTermins.Sell;

                        // Inserting at index 0 places the synthetic deal ahead of the real ones.
                        // Its date is midnight of the day before the first matching deal, so it
                        // precedes them in time too. Futures use LastPrice without a fallback.
                        _deals.Insert(0, new DealModel
                        {
                            ClientCode = posFut.ClientCode,
                            Account = posFut.ClientCode,
                            Symbol = position.Security.Seccode,
                            ClassCode = position.Security.ClassCode,
                            Price = position.Security.LastPrice,
                            Quantity = Math.Abs(position.EnterPos),
                            Operation = operation,
                            Comment = "SYNC_COMMENT",
                            NumberTrade = 1111111.ToString(),
                            DateTrade = new DateTime(dateDeal.Year, dateDeal.Month, dateDeal.Day, 0, 0, 0).AddDays(-1d)
                        });

                        // A matching order with Performed status and zero balance is added so the
                        // order list agrees with the synthetic deal.
                        _orders.Insert(0, new OrderModel
                        {
                            ClientCode = posFut.ClientCode,
                            Account = posFut.ClientCode,
                            Symbol = position.Security.Seccode,
                            Price = position.Security.LastPrice,
                            Quantity = Math.Abs(position.EnterPos),
                            Operation = operation,
                            Comment = "SYNC_COMMENT",
                            Time = new DateTime(dateDeal.Year, dateDeal.Month, dateDeal.Day, 0, 0, 0).AddDays(-1d),
                            Status = ConfigTermins.Performed,
                            Balance = 0d
                        });
                    }

                    // CurPos was only a scratch sum for the comparison. It is zeroed before the
                    // position is stored.
                    position.CurPos = 0d;
                    _positionsAccounts.Add(position);
                }

                // позиции по акциям
                for (int i = 0; i < _posShareses.Count; i++)
                {
                    var posShares = _posShareses[i];
                    // The default date is yesterday. When a deal matches, it becomes that deal's
                    // date minus one day, so both cases end up a day before.
                    DateTime dateDeal = Service.ServerTime.AddDays(-1d);
                    bool isFound = false;
                    var position = new PositionsAccount();
                    // The share balance starts in the table's units and is compared with deal
                    // quantities only after the optional lot conversion below.
                    double currentPos = posShares.Balance;

                    position.Symbol = posShares.Symbol;
                    position.Security = GetSecurity(posShares.Symbol);

                    if (string.IsNullOrEmpty(position.Security.Seccode))
                    {
                        RobotModel.Message = "SECURITY_NOT_FOUND_START " + posShares.Symbol + " SECURITY_NOT_FOUND_END";
                        return;
                    }

                    if (RobotModel.Message != null && RobotModel.Message.Contains("SECURITY_NOT_FOUND_MARK"))
                    {
                        RobotModel.Message = "";
                    }

                    position.FinInfo = new FinInfoInstrument
                    {
                        Seccode = position.Symbol,
                        ClassCode = position.Security.ClassCode,
                        Security = position.Security
                    };

                    // переводим позицию в лоты
                    if (!SizeLot.ValueBool)
                    {
                        try
                        {
                            // With SizeLot off, the balance is converted to lots; for example, 300
                            // with LotSize 10 gives 30. A failure flags the robot as errored and
                            // alerts only while msgLot is false. The exception is rethrown, so
                            // Execute stops.
                            currentPos = Math.Round(currentPos / position.Security.LotSize, CfgBelbeNor.RoundTo);
                        }
                        catch (Exception)
                        {
                            RobotModel.IsError = true;
                            if (!msgLot)
                            {
                                SendAlert("LOT_ERROR_START " + position.Symbol + " LOT_ERROR_END");
                                AddLogRobot("LOT_ERROR_START " + position.Symbol + " LOT_ERROR_END");
                            }
                            throw;
                        }
                    }

                    foreach (IDeals deal in _deals)
                    {
                        if (deal.Symbol != posShares.Symbol)
                        {
                            continue;
                        }

                        // Shares need both symbol and Account to match, whereas futures compare
                        // Account with ClientCode.
                        if (deal.Account != posShares.Account)
                        {
                            continue;
                        }

                        double volume = deal.Operation == ConfigTermins.Buy ? deal.Quantity : -deal.Quantity;
                        position.CurPos = Math.Round(position.CurPos + volume, CfgBelbeNor.RoundTo);
                        if (isFound)
                        {
                            continue;
                        }

                        dateDeal = deal.DateTrade.AddDays(-1d);
                        isFound = true;
                    }

                    // добавляем сделку и заявку на разницу позиций
                    if (Math.Abs(position.CurPos - currentPos) > CfgBelbeNor.MyEpsilon)
                    {
                        position.EnterPos = currentPos - position.CurPos;
                        string operation = position.EnterPos > 0d ? ConfigTermins.Buy : ConfigTermins.Sell;
                        // A LastPrice not above 1e-10, such as 0, falls back to ClosePrice for the
                        // synthetic deal and order.
                        double price = position.Security.LastPrice > 1e-10
                            ? position.Security.LastPrice
                            : position.Security.ClosePrice;

                        _deals.Insert(0, new DealModel
                        {
                            ClientCode = posShares.ClientCode,
                            Account = posShares.Account,
                            Symbol = position.Security.Seccode,
                            ClassCode = position.Security.ClassCode,
                            Price = price,
                            Quantity = Math.Abs(position.EnterPos),
                            Operation = operation,
                            Comment = "SYNC_COMMENT",
                            NumberTrade = 1111111.ToString(),
                            DateTrade = new DateTime(dateDeal.Year, dateDeal.Month, dateDeal.Day, 0, 0, 0)
                        });

                        _orders.Insert(0, new OrderModel
                        {
                            ClientCode = posShares.ClientCode,
                            Account = posShares.Account,
                            Symbol = position.Security.Seccode,
                            Price = price,
                            Quantity = Math.Abs(position.EnterPos),
                            Operation = operation,
                            Comment = "SYNC_COMMENT",
                            Time = new DateTime(dateDeal.Year, dateDeal.Month, dateDeal.Day, 0, 0, 0),
                            Status = ConfigTermins.Performed,
                            Balance = 0d
                        });
                    }

                    position.CurPos = 0d;
                    _positionsAccounts.Add(position);
                    // Status is cleared and pushed after each share position is stored.
                    Status.ValueString = "";
                    ChangeParamOptimization(Status);
                }

                // Once all positions are rebuilt, limits are recreated and an emptied trade list
                // is raised. CheckDate then runs, and the one-shot statistic pass is re-armed by
                // setting _clearStatistic to false.
                CreateLimitInstrRm();
                RobotModel.TradeList.Clear();
                RobotModel.Raise_AddTradesOpen(RobotModel.TradeList);
                _logicRiskManager.CheckDate(RobotModel, Service, this);
                _clearStatistic = false;

                // начало интервала статистики
                if (RobotModel.Statistic.StartTime.Year == 1)
                {
                    // Year 1 means StartTime is still the default DateTime, so the interval starts
                    // at the current server time.
                    RobotModel.Statistic.StartTime = Service.ServerTime;
                }

                var riskRobot = RobotModel.RiskRobot;
                for (int i = 0; i < riskRobot.Conditions.Count; i++)
                {
                    // Every condition interval is cleared for recalculation against the rebuilt
                    // deal set.
                    riskRobot.Conditions[i].StatisticInterval.ClearStatistic();
                }

                // While msgLot is true, lot conversion errors raise no alert. It is cleared again
                // only after a synchronized cycle, below.
                msgLot = true;
            }

            // SyhcPos runs on every cycle, including the one that just rebuilt positions.
            SyhcPos();
            // Emulation never proceeds past synchronization into status checks or enforcement.
            if (Service.IsPretradeEmulation)
            {
                return;
            }

            if (!_isChekSynch)
            {
                return;
            }

            // Re-enables lot error alerts for the next rebuild.
            msgLot = false;
            SetModelPosList();
            _logicRiskManager.CheckStatus(RobotModel, Service, this);
            SetAllDealsOnSession();

            // _isFirstCalc is still true on the cycle that did the rebuild, so profit/loss checks,
            // order cancelling and position closing wait one cycle.
            if (!_isFirstCalc)
            {
                _logicRiskManager.CheckProfitLoss(RobotModel, this, -1);
                KillOrderAndClosePos(RobotModel, this, _stopOrders, _orders);
                ClosePosition(RobotModel, this, _positionsAccounts);
                CheckTimeWork();
                CheckLimit();

                // This runs once per rebuild. CheckDeal receives a stub deal carrying only the
                // symbol for each position that is still open beyond MyEpsilon.
                if (!_clearStatistic)
                {
                    _clearStatistic = true;
                    foreach (PositionsAccount posAcc in _positionsAccounts)
                    {
                        if (Math.Abs(posAcc.CurPos) > CfgBelbeNor.MyEpsilon)
                        {
                            CheckDeal(new DealModel { Symbol = posAcc.Symbol });
                        }
                    }
                }

                // статус риск-менеджера
                string riskMessage = RobotModel.RiskRobot.Status;
                // An empty risk status defers to TradeIsAllow. An allowed result pushes an empty
                // status on every cycle, while TRADE_NOT_ALLOWED is pushed only when the value
                // changes.
                if (string.IsNullOrEmpty(riskMessage))
                {
                    if (TradeIsAllow(RobotModel))
                    {
                        Status.ValueString = "";
                        ChangeParamOptimization(Status);
                    }
                    else if (Status.ValueString != "TRADE_NOT_ALLOWED")
                    {
                        Status.ValueString = "TRADE_NOT_ALLOWED";
                        ChangeParamOptimization(Status);
                    }
                }
                else if (riskMessage != Status.ValueString)
                {
                    Status.ValueString = riskMessage;
                    ChangeParamOptimization(Status);
                }
            }

            // Cleared so the next cycle performs full enforcement, unless another rebuild sets it
            // again.
            _isFirstCalc = false;
        }
        #endregion
    }
}
