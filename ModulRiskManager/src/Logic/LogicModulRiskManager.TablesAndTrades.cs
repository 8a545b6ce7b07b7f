/*
 * Turns broker table rows into per-instrument trade records and keeps local, account-filtered
 * copies of the connector's tables. AddDealOpen and AddDealClose append a DealsOpenClose entry to
 * a TradesOpen's Deals list. Direction, tag and operation come from its open or close model, and
 * price, time, number and symbol come from the table row. SetTable copies only rows added since
 * the stored indexes, so repeated calls add each row once. ClearTableAndIndex resets those indexes
 * and lists so the next SetTable rescans from zero. SetModelPosList aligns the per-symbol limit
 * list with the configured lists, and does so only when the Restart flag is set.
 */
using System;
using System.Collections.Generic;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using Adapter.Config;
using BelbeNor.Table;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Представляет главный алгоритм.
    /// </summary>
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        #region Основные методы (переводчики)

        /// <summary>
        /// Добавляет сделку на открытие позиции.
        /// </summary>
        /// <param name="trades">На какой инструмент.</param>
        /// <param name="dealTable">Из какой сделки заявки.</param>
        /// <param name="openQty">Какое количество открыли.</param>
        private void AddDealOpen(TradesOpen trades, IDeals dealTable, double openQty)
        {
            var deal = new DealsOpenClose();
            // A zero quantity, within CfgBelbeNor.MyEpsilon, means the whole deal quantity is
            // used; for example, openQty 0 with dealTable.Qty 5 records 5.
            var qty = Math.Abs(openQty) > CfgBelbeNor.MyEpsilon ? openQty : dealTable.Quantity;
            // Any operation other than ConfigTermins.Buy is recorded as opening a short.
            deal.Direction = trades.OpenTradeModel.Operation.Equals(ConfigTermins.Buy)
                ? ConfigTermins.DirectionOpenLong
                : ConfigTermins.DirectionOpenShort;
            deal.CommentDeal = trades.OpenTradeModel.Tag;
            deal.NumberDeal = dealTable.NumberTrade;
            deal.OperationDeal = trades.OpenTradeModel.Operation;
            deal.DateDeal = dealTable.DateTrade;
            deal.PriceDeal = dealTable.Price;
            deal.SeccodeDeal = dealTable.Symbol;
            // The absolute value is stored, so openQty -3 records 3; the side is carried by
            // Direction and OperationDeal instead.
            deal.QuantityDeal = Math.Abs(qty);
            trades.Deals.Add(deal);
        }
        
        /// <summary>
        /// Добавляет сделку на закрытие позиции.
        /// </summary>
        /// <param name="trades">На какой инструмент.</param>
        /// <param name="dealTable">Из какой сделки заявки.</param>
        /// <param name="closeQty">Какое количество закрыли.</param>
        private void AddDealClose(TradesOpen trades, IDeals dealTable, double closeQty)
        {
            var deal = new DealsOpenClose();
            // Uses the same zero-quantity fallback to the table row's Quantity as AddDealOpen.
            var qty = Math.Abs(closeQty) > CfgBelbeNor.MyEpsilon ? closeQty : dealTable.Quantity;
            // Selling closes a long; any other operation is recorded as buying back a short.
            deal.Direction = trades.CloseTradeModel.Operation.Equals(ConfigTermins.Sell)
                ? ConfigTermins.DirectionCloseLong
                : ConfigTermins.DirectionCloseShort;
            deal.CommentDeal = trades.CloseTradeModel.Tag;
            deal.NumberDeal = dealTable.NumberTrade;
            deal.OperationDeal = trades.CloseTradeModel.Operation;
            deal.DateDeal = dealTable.DateTrade;
            deal.PriceDeal = dealTable.Price;
            deal.SeccodeDeal = dealTable.Symbol;
            // Stored as an absolute value, like the open side, so closeQty -2 records 2.
            deal.QuantityDeal = Math.Abs(qty);
            trades.Deals.Add(deal);
        }

        /// <summary>
        /// Установить параметры финансовой информации.
        /// </summary>
        /// <param name="finInfo">Модель финансовой информации.</param>
        private void SetParamFinInfo(FinInfoInstrument finInfo)
        {
            // rep stays true until an entry with the same Seccode and Account is found. A match
            // leaves the existing entry untouched, so changed values for a known instrument must
            // go through UpdateParamFinInfo.
            var rep = true;

            for (var i = 0; i <RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript.Count; i++)
            {
                if (finInfo.Seccode != RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript[i].Seccode) continue;
                if (finInfo.Account != RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript[i].Account) continue;
                rep = false;
                break;
            }

            if (rep)
                RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript.Add(finInfo);
        }

        /// <summary>
        /// Обновить параметры финансовой информации.
        /// </summary>
        /// <param name="finInfo">Модель финансовой информации.</param>
        private void UpdateParamFinInfo(FinInfoInstrument finInfo)
        {
            int i = 0;
            // Every entry whose Seccode and Account both match is replaced, because the loop does
            // not break. If nothing matches, nothing is added, so a new instrument has to be
            // registered with SetParamFinInfo first.
            for (i = 0; i < RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript.Count; i++)
            {
                if (finInfo.Seccode != RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript[i].Seccode) continue;
                if (finInfo.Account != RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript[i].Account) continue;
                RobotModel.FinInfoBaseInstruments.ColFinInfoFromScript[i] = finInfo;
            }
        }

        /// <summary>
        /// Установить параметры бумаги.
        /// </summary>
        /// <param name="finInfo">Финансовая информация.</param>
        private void SetParamSecurity(FinInfoInstrument finInfo)
        {
            if (finInfo.Security == null)
                return;
        }

        #endregion

        #region Общие методы

        /// <summary>
        /// Очищает локальные таблицы GS и индекс в них.
        /// </summary>
        private void ClearTableAndIndex()
        {
            // Indexes and lists are reset only in pretrade emulation or when _isChekSynch is
            // false; otherwise the copies already gathered are kept. Fresh lists together with
            // zero indexes make the next SetTable copy every matching row again from the start, so
            // no duplicates appear.
            if (Service.IsPretradeEmulation || !_isChekSynch)
            {
                _lastIndexDealsTable = 0;
                _lastIndexOrdersTable = 0;
                _lastIndexStopOrdersTable = 0;
                _lastIndexPosFutTable = 0;
                _lastIndexPosShareTable = 0;
                _deals = new List<IDeals>();
                _orders = new List<IOrders>();
                _stopOrders = new List<IStop>();
                _posFut = new List<IPositionFutures>();
                _posShareses = new List<IPositionShares>();
            }
            
        }

        /// <summary>
        /// Обновит таблицы и увеличит индексы.
        /// </summary>
        /// <remarks>
        /// Таблицы Connector не обновляются при синхронизации.
        /// Таблицы GS сразу увеличиваем в 10 раз. Во время синхронизации будем очищать.
        /// </remarks>
        private void SetTable()
        {
            //Сделки
            #region
            int tbDeals;
            // Scanning starts at the stored index, so only rows appended since the previous call
            // are examined. For example, with index 10 and 14 rows, rows 10 to 13 are checked and
            // 14 is stored. The scan relies on earlier rows keeping their positions in the source
            // table.
            for (tbDeals = _lastIndexDealsTable; tbDeals < AllTables.Deals.Count; tbDeals++)
            {
                // A row is copied only when both its Account and its ClientCode equal those of
                // FinInfo.
                if (!AllTables.Deals[tbDeals].Account.Equals(FinInfo.Account)) continue;
                if (!AllTables.Deals[tbDeals].ClientCode.Equals(FinInfo.ClientCode)) continue;
                _deals.Add(AllTables.Deals[tbDeals]);
            }
            // After the loop the counter equals the table's Count, which becomes the starting
            // point for the next call, whether or not the last rows matched.
            _lastIndexDealsTable = tbDeals;

            #endregion

            //Ордера
            #region
            int tbOrders;
            for (tbOrders = _lastIndexOrdersTable; tbOrders < AllTables.Orders.Count; tbOrders++)
            {
                if (!AllTables.Orders[tbOrders].Account.Equals(FinInfo.Account)) continue;
                if (!AllTables.Orders[tbOrders].ClientCode.Equals(FinInfo.ClientCode)) continue;
                _orders.Add(AllTables.Orders[tbOrders]);
            }
            _lastIndexOrdersTable = tbOrders;
            #endregion

            //Стоп-ордера
            #region
            int tbStops;
            for (tbStops = _lastIndexStopOrdersTable; tbStops < AllTables.Stops.Count; tbStops++)
            {
                if (!AllTables.Stops[tbStops].Account.Equals(FinInfo.Account)) continue;
                if (!AllTables.Stops[tbStops].ClientCode.Equals(FinInfo.ClientCode)) continue;
                _stopOrders.Add(AllTables.Stops[tbStops]);
            }
            _lastIndexStopOrdersTable = tbStops;
            #endregion

            //Обезательства по сделкам на срочном рынке
            #region
            int tbPos;
            for (tbPos = _lastIndexPosFutTable; tbPos < AllTables.PositionFutures.Count; tbPos++)
            {
                // Futures positions are filtered by one check only: the row's ClientCode compared
                // with FinInfo.Account.
                if (!AllTables.PositionFutures[tbPos].ClientCode.Equals(FinInfo.Account)) continue;
                _posFut.Add(AllTables.PositionFutures[tbPos]);
            }
            _lastIndexPosFutTable = tbPos;
            #endregion

            //Обезательства по сделкам с бумагами
            #region
            int tbPosSh;
            for (tbPosSh = _lastIndexPosShareTable; tbPosSh < AllTables.PositionShares.Count; tbPosSh++)
            {
                if (!AllTables.PositionShares[tbPosSh].Account.Equals(FinInfo.Account)) continue;
                if (!AllTables.PositionShares[tbPosSh].ClientCode.Equals(FinInfo.ClientCode)) continue;
                _posShareses.Add(AllTables.PositionShares[tbPosSh]);
            }
            _lastIndexPosShareTable = tbPosSh;
            #endregion

        }

        /// <summary>
        /// Добавляет в лог и выводит в листу сообщений.
        /// </summary>
        /// <param name="msg">Сообщение.</param>
        private void AddLogAndAlert(String msg)
        {
            // The same text is written to the robot log first and then sent as an alert.
            AddLogRobot(msg);
            SendAlert(msg);
        }

        #endregion
        
        #region Уровень переопределений

        /// <summary>
        /// Список торгуемых контрактов.
        /// </summary>
        private void SetModelPosList()
        {
            //Смена только по рестарту
            if (!Restart.ValueBool)
                return;
            // Clearing the flag makes the rebuild run once per restart request; later calls return
            // early until Restart is set again.
            Restart.ValueBool = false;

            // Обновляем лимиты по имеющимся, добавляем, если их нет.
            for (var i = 0; i < SymbolList.ListString.Count; i++)
            {
                // SymbolList, LimiListLong and LimiListShort are read as parallel lists by the
                // same index i, so symbol i takes its limits from position i of both limit lists.
                // A limit list shorter than the symbol list makes the indexing throw.
                bool rep = true;
                // The loop does not break, so every existing entry with this symbol is updated;
                // any match sets rep to false and skips adding.
                foreach (var limitInst in _limitInstRm)
                {
                    if (limitInst.Symbol != SymbolList.ListString[i]) continue;
                    limitInst.LimitLong = LimiListLong.ListInt[i];
                    limitInst.LimitShort = LimiListShort.ListInt[i];
                    rep = false;
                }
                if (!rep)
                    continue;
                // Only new entries get PosAcc from GetPositionAccount; entries updated above keep
                // the PosAcc they already had.
                _limitInstRm.Add(new LimitInst
                {
                    Symbol = SymbolList.ListString[i],
                    LimitLong = LimiListLong.ListInt[i],
                    LimitShort = LimiListShort.ListInt[i],
                    PosAcc = GetPositionAccount(SymbolList.ListString[i])
                });
            }
            
            //удаляем отсутствующие в списке бумаг, с конца на начало
            for (var i = _limitInstRm.Count - 1; i >= 0; i--)
            {
                // An entry is removed when its Symbol appears nowhere in SymbolList. For example,
                // symbols [A, B] and entries [A, C] leave [A]. Walking downward means RemoveAt(i)
                // shifts only entries that were already checked.
                bool rep = true;
                foreach (var item in SymbolList.ListString)
                {
                    if (_limitInstRm[i].Symbol != item) continue;
                    rep = false;
                }
                if(!rep)
                    continue;
                _limitInstRm.RemoveAt(i);
            }
        }

        #endregion
    }
}
