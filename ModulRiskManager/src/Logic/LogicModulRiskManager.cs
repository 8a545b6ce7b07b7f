/*
 * Once an account's position data has stopped changing, this code works out for each tracked
 * position the deal its current holding started from and the balance held before that deal.
 * SyhcPos runs on repeated calls and counts how many checks in a row find the same number of
 * positions and deals and the same CurPos values. When enough checks agree, it calls
 * SetStartNumberDeals once. That method takes each position's balance from the futures and shares
 * position tables and passes it to InitPosAcc. InitPosAcc walks the deal history backwards, trims
 * _deals in place, and sets StartNumberDeal and EnterOst on the PositionsAccount.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using Adapter.Logic;
using DralaTec;
using DralaTec.Model;
using BelbeNor.Config;
using BelbeNor.Table;
using Paramers = DralaTec.Model.ParamOptimization;

#endregion

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Класс пользовательской модели.   
    /// </summary>
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        /// <summary>
        /// When SizeLot.ValueBool is false, share balances are divided by the security's lot size
        /// before deals are replayed; futures balances are never converted.
        /// </summary>
        public Paramers SizeLot;
        public Paramers Restart;
        public Paramers Status;
        public Paramers UseRmLimitInstr;
        
        public Paramers SymbolList;
        public Paramers LimiListLong;
        public Paramers LimiListShort;
        public Paramers VioaltionIsRunList;
        public Paramers ViolationNumberList;
        public Paramers ViolationActionList;
        public Paramers ViolationPausaList;
        public Paramers ViolationDecreaseLimitList;
        public Paramers ViolationPeriodDecreaseLimitList;
        public Paramers ViolationClosePosList;
        public Paramers ViolationStartTimePausa;
        public Paramers ViolationStartTimeDecreaseLimit;
        public Paramers ViolationEndTimePausa;
        public Paramers ViolationEndTimeDecreaseLimit;
        public Paramers VioaltionLastUse;
        public Paramers VioaltionCount;
        public Paramers BlockingIsRunList;
        public Paramers BlockingPeriodUchetaList;
        public Paramers BlockingCountBlockList;
        public Paramers BlockingRuleList;
        public Paramers BlockingTypeBlockList;
        public Paramers BlockingPeriodBlockList;
        public Paramers BlockingStartTimePausa;
        public Paramers BlockingEndTimePausa;
        public Paramers BlockingLastUse;
        public Paramers BlockingCount;

        /// <summary>
        /// Each entry is matched by Symbol against the position tables and deals, and receives
        /// StartNumberDeal and EnterOst from InitPosAcc.
        /// </summary>
        private List<PositionsAccount> _positionsAccounts;
        private int _lastIndexDeal;
        private LogicRiskManager _logicRiskManager;

        /// <summary>
        /// Set when synchronisation finishes; while it is true, SyhcPos returns at once, so the
        /// start-deal scan does not run again.
        /// </summary>
        private bool _isChekSynch;
        /// <summary>
        /// Counts checks in a row that found no change since _dateTimeSynch; it drops back to 0
        /// whenever positions or deals change.
        /// </summary>
        private int _countCheck;
        private int _countDeals;
        private DateTime _dateTimeSynch;
        /// <summary>
        /// Reference set of positions for comparison; it is assigned the same list object as
        /// _positionsAccounts, not a copy.
        /// </summary>
        private List<PositionsAccount> _lastSynchPos;

        private void SyhcPos()
        {
            // countedTime equals serverTime when the time has not moved past the last counted second, so
            // repeated calls within the same tick do not advance the counter.
            var countedTime = _dateTimeSynch.AddSeconds(_countCheck).TimeOfDay;
            var serverTime = Service.ServerTime.TimeOfDay;
            if (countedTime == serverTime)
                return;
            if (_isChekSynch)
                return;
            if (_countCheck == 0)
                _dateTimeSynch = Service.ServerTime;
            _countCheck++;
            // A change in the number of positions or deals restarts the count, and the next
            // counted call records a new _dateTimeSynch.
            if (_lastSynchPos.Count != _positionsAccounts.Count || _countDeals != _deals.Count)
            {
                _countCheck = 0;
                _lastSynchPos = _positionsAccounts;
                _countDeals = _deals.Count;
            }
            var isEquals = true;
            foreach (var posAcc in _lastSynchPos)
            {
                foreach (var currentPosAcc in _positionsAccounts)
                {
                    if (!posAcc.Symbol.Equals(currentPosAcc.Symbol))
                        continue;
                    if (!posAcc.Security.Equals(currentPosAcc.Security))
                        continue;
                    // Positions are paired by both Symbol and Security; a single CurPos difference
                    // above MyEpsilon counts as unsettled data.
                    if (Math.Abs(posAcc.CurPos - currentPosAcc.CurPos) > CfgBelbeNor.MyEpsilon)
                    {
                        isEquals = false;
                    }
                }
            }
            if (!isEquals)
            {
                _countCheck = 0;
                return;
            }
            // Four stable counted calls are needed: calls with counts 1, 2 and 3 return here, and
            // the fourth goes on to the scan.
            if (_countCheck <= 3)
                return;
            SetStartNumberDeals();
            _isChekSynch = true;
            AddLogRobot("Risk-мeнeджep " + FinInfo.ClientCode +
                      ": Синхpoнизиpoвaн баланс поданным позиции из системы.");
        }

        /// <summary>
        /// Futures are handled first, then shares; each table row with a matching symbol and the
        /// model's own client code triggers a separate InitPosAcc call.
        /// </summary>
        private void SetStartNumberDeals()
        {
            foreach (var posAcc in _positionsAccounts)
            {
                var balance = 0d;
                for (var i = 0; i < _posFut.Count; i++)
                {
                    if (!posAcc.Symbol.Equals(_posFut[i].Symbol))
                        continue;
                    if (!FinInfo.ClientCode.Equals(_posFut[i].ClientCode))
                        continue;
                    
                    balance = _posFut[i].Balance;
                    InitPosAcc(posAcc, balance, posAcc.Symbol, _posFut[i].ClientCode);
                }
            }
            foreach (var posAcc in _positionsAccounts)
            {
                var balance = 0d;
                for (var i = 0; i < _posShareses.Count; i++)
                {
                    if (!posAcc.Symbol.Equals(_posShareses[i].Symbol))
                        continue;
                    if (!FinInfo.ClientCode.Equals(_posShareses[i].ClientCode))
                        continue;
                    
                    balance = _posShareses[i].Balance;
                    // Example: 300 shares with LotSize 10 become a balance of 30 lots, rounded to
                    // CfgBelbeNor.RoundTo places.
                    if (!SizeLot.ValueBool)
                        balance = Math.Round(balance / posAcc.Security.LotSize, CfgBelbeNor.RoundTo);
                    InitPosAcc(posAcc, balance, posAcc.Symbol, _posShareses[i].ClientCode);
                }
            }
        }

        /// <summary>
        /// Starts from the current balance and undoes deals from newest to oldest until the point
        /// where the holding began. The oldest deal kept gives StartNumberDeal, and every matching
        /// deal older than that is deleted from _deals.
        /// </summary>
        private void InitPosAcc(PositionsAccount posAcc, double balance, string symbol, string clientCode)
        {
            var isStartFound = false;
            for (var i = _deals.Count - 1; i >= 0; i--)
            {
                var deal = _deals[i];
                if (!deal.Symbol.Equals(symbol))
                    continue;
                if (!deal.ClientCode.Equals(clientCode))
                    continue;
                // The loop runs backwards, so RemoveAt never shifts an index that has not been
                // visited yet.
                if (isStartFound)
                {
                    _deals.RemoveAt(i);
                    continue;
                }
                // A position that was already flat at a deal from an earlier day has no history to
                // keep: that deal and all older matching ones are removed, and EnterOst becomes 0.
                if (Service.ServerTime.Date != deal.DateTrade.Date && Math.Abs(balance) <= CfgBelbeNor.MyEpsilon)
                {
                    _deals.RemoveAt(i);
                    isStartFound = true;
                    posAcc.EnterOst = 0d;
                    continue;
                }

                posAcc.StartNumberDeal = deal.NumberTrade;
                // Undoing a buy lowers the balance and undoing a sell raises it. Example: balance
                // 5 with a buy of 3 gives 2 before that deal.
                var balanceDeal = deal.Operation.Equals(Adapter.Config.ConfigTermins.Buy) ? - deal.Quantity : + deal.Quantity;
                var newBalance = Math.Round(balance + balanceDeal, CfgBelbeNor.RoundTo);
                if (Service.ServerTime.Date == deal.DateTrade.Date)
                {
                    // Today's deals always go back further; EnterOst keeps the absolute
                    // balance seen before the oldest deal of today processed so far.
                    posAcc.EnterOst = Math.Abs(balance);
                    balance = newBalance;
                    continue;
                }
                // The balance crossing zero or reaching zero marks where the position was opened.
                // Example: balance 2 with an older buy of 2 gives 0, so that deal becomes the
                // start, and EnterOst is set to Math.Round(2) = 2, keeping its sign.
                if ((balance > 0 && newBalance < 0) || (balance < 0 && newBalance > 0) ||
                    Math.Abs(newBalance) < CfgBelbeNor.MyEpsilon)
                {
                    isStartFound = true;
                    posAcc.EnterOst = Math.Round(balance);
                    continue;
                }
                balance = newBalance;
            }
        }

        #region Fields
        private int _indexStopOrder;
        private int _indexOrder;

        private bool _startCalcPos;
        private bool _isFirstCalc;
        /// <summary>
        /// InitPosAcc deletes entries from this list in place, and SyhcPos compares its count
        /// against _countDeals.
        /// </summary>
        private List<IDeals> _deals;
        private List<IOrders> _orders;
        private List<IStop> _stopOrders;
        /// <summary>
        /// These tables supply the Balance for each symbol and client code that is replayed in
        /// InitPosAcc.
        /// </summary>
        private List<IPositionFutures> _posFut;
        private List<IPositionShares> _posShareses;
        private int _lastIndexDealsTable;
        private int _lastIndexOrdersTable;
        private int _lastIndexStopOrdersTable;
        private int _lastIndexPosFutTable;
        private int _lastIndexPosShareTable;
        private List<LimitInst> _limitInstRm;
        private bool _clearStatistic;
        private bool msgLot;
        #endregion
        #region Alert
        private List<string> _alertInstr;
        #endregion
    }
}
