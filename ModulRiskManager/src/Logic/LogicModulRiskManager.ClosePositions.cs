/*
 * Once a stop condition holds, a robot's active stop orders and exchange orders are cancelled and
 * its open positions are flattened with at-close orders. Both methods do nothing in pretrade
 * emulation. They act while StopRobotDateTime is later than server time and
 * IsCloseAndKillOrdersOnRobot is set; KillOrderAndClosePos also acts when TradeIsAllow returns
 * false. They are built to be called repeatedly: cancellation resumes from _indexStopOrder and
 * _indexOrder, and closing tracks the pending close trade in each PositionsAccount.Trade. For the
 * Sovetnic robot type nothing is sent to the exchange; actions are only logged or alerted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;
using Adapter.Config;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Table;
using System.Linq;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Логика модуля риск менеджера
    /// </summary>
    public partial class LogicModulRiskManager : ModulScriptModel

    {
        /// <summary>
        /// Проверка д.б остановлен робот или нет
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillOrderAndClosePos(BaseRobotModel brm, ModulScriptModel script, List<IStop> stopOrders, List<IOrders> orders)
        {
            
            // In pretrade emulation no order is killed, whatever the risk state.
            if (script.Service.IsPretradeEmulation == false)
            { 
                // The trade-permission check reads RobotModel rather than the brm argument, so a
                // disallowed robot triggers cancellation even without a stop time.
                if ((brm.RiskRobotModel.StopRobotDateTime > script.Service.ServerTime && brm.RiskRobotModel.IsCloseAndKillOrdersOnRobot)
                || TradeIsAllow(RobotModel) == false)
                {
                    // The prefix marks every log line of this pass when cancellation was caused by
                    // trading being disallowed rather than by the stop time.
                    string forDD = TradeIsAllow(RobotModel) == false ? "Робот не торгует! " : "";
                    // The saved resume index can exceed the list after it shrinks, so it is
                    // clamped to Count. With an empty list it is not clamped, and the loop simply
                    // does not run.
                    if (stopOrders.Count > 0 && _indexStopOrder > stopOrders.Count) _indexStopOrder = stopOrders.Count;

                    // Scanning starts at the saved index. Entries before it were already finished
                    // on earlier calls.
                    for (int i = _indexStopOrder; i < stopOrders.Count; i++)
                    {
                        // Orders that are not active, or that belong to another server, are never
                        // killed here.
                        if (stopOrders[i].Status == ConfigTermins.Active && stopOrders[i].AnotherServer == false)
                        {
                            // A stop order is retried only once 5 seconds have passed since
                            // DateTimeKill, and only while KillCount is below 4. KillCount values
                            // 0, 1 and 2 are kill attempts. At 3 the failure is logged once, and
                            // the count becomes 4, which excludes the order from then on.
                            if (stopOrders[i].DateTimeKill.AddSeconds(5) <= script.Service.ServerTime &&
                                stopOrders[i].KillCount < 4)
                            {
                                if (stopOrders[i].KillCount == 3)
                                {
                                    stopOrders[i].KillCount += 1;
                                    script.AddLogRobot(forDD + "ДД! Стоп заявка № " + stopOrders[i].Number + " оста-лась активной после 3х попыток снять");
                                }

                                // Checked after the KillCount == 3 branch, so an order that just
                                // reached 4 is not killed again in the same pass.
                                if (stopOrders[i].KillCount < 3)
                                {
                                    if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                    {

                                        script.KillStopOrder(stopOrders[i]);
                                        script.AddLogRobot(forDD + "Убил стоп заявку № " + stopOrders[i].Number + " PositionReasonStatus: " + brm.RiskRobotModel.Status);
                                    }

                                    // For Sovetnic nothing is cancelled. The resume index is moved
                                    // past this order so it is alerted only once.
                                    if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        _indexStopOrder = i + 1;
                                        AddLogAndAlert(forDD + "Убил стоп заявку № " + stopOrders[i].Number + " PositionReasonStatus: " + brm.RiskRobotModel.Status);
                                    }

                                    // The counter rises for both robot types, so a Sovetnic order
                                    // also stops being processed after three passes.
                                    stopOrders[i].KillCount += 1;
                                }

                            }
                        }
                        // The resume index advances only over a leading run of finished entries.
                        // Example: index 0 with statuses [done, Active, done] moves the index to 1
                        // and leaves it there, because i = 2 no longer equals the index.
                        if (stopOrders[i].Status != ConfigTermins.Active || stopOrders[i].KillCount >= 4)
                        {
                            if (i == _indexStopOrder) _indexStopOrder = i + 1;
                        }
                    }

                    // Same clamping as for stop orders.
                    if (orders.Count > 0 && _indexOrder > orders.Count) _indexOrder = orders.Count;
                    
                    // Exchange orders follow the stop-order pattern without a retry counter. A
                    // still-active order is killed again every time its 5-second wait has passed.
                    for (int i = _indexOrder; i < orders.Count; i++)
                    {
                        if (orders[i].Status == ConfigTermins.Active && orders[i].AnotherServer == false)
                        {
                            if (orders[i].DateTimeKill.AddSeconds(5) <= script.Service.ServerTime)
                            {
                                if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                {
                                    script.KillOrder(orders[i]);
                                    script.AddLogRobot(forDD + "Убил биржевую заявку № " + orders[i].Number + " PositionReasonStatus: " + brm.RiskRobotModel.Status);
                                }

                                if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
                                {
                                    _indexOrder = i + 1;
                                    AddLogAndAlert(forDD + "Убил биржевую заявку № " + orders[i].Number + " PositionReasonStatus: " + brm.RiskRobotModel.Status);
                                }
                            }
                        }
                        // Unlike stop orders, only a non-active status lets the resume index skip
                        // an exchange order.
                        if (orders[i].Status != ConfigTermins.Active)
                        {
                            if (i == _indexOrder) _indexOrder = i + 1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Закрытие Позиции по инструментам, если Limit > 0
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void ClosePosition(BaseRobotModel robotModel, ModulScriptModel script, List<PositionsAccount> posAcc)
        {
            // A null position list is ignored. There is no TradeIsAllow check here, unlike in
            // KillOrderAndClosePos.
            if (posAcc != null)
            {
                if ((script.Service.IsPretradeEmulation == false)
                    && robotModel.RiskRobotModel.StopRobotDateTime > script.Service.ServerTime
                    && robotModel.RiskRobotModel.IsCloseAndKillOrdersOnRobot)
                {
                    // Each position is handled on its own. The stored Trade carries state between
                    // calls: null means a close order may be sent, and non-null means a close is
                    // pending.
                    for (int i = 0; i < posAcc.Count; i++)
                    {
                        CheckSovetnicOrRobot(posAcc[i]);
                        //Еслли не робот, а совентник, то создания фиктивной заявки для советника. Чтобы советник проводил все действия с фиктивной, а не той, которая пришла при запуске советника (не будет ложного срабатывания на добавление сделки в TradeList 0_о)
                         
                        if (posAcc[i].Security == null || posAcc[i].Security.IsTrade == false || Math.Abs(posAcc[i].CurPos) < CfgBelbeNor.MyEpsilon && posAcc[i].Trade == null)
                        {
                            // For Sovetnic, a position that is untradable, has no security, or is
                            // flat with no pending trade gets its placeholder trade cleared.
                            if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
                            {
                                posAcc[i].Trade = null;
                            }
                        }
                        else
                        {
                            // A close is sent only when no close trade is pending, which keeps
                            // repeated calls from issuing duplicate orders.
                            if (posAcc[i].Trade == null)
                            {
                                SetParamSecurity(posAcc[i].FinInfo);
                                UpdateParamFinInfo(posAcc[i].FinInfo);
                                // A long position is closed with a sell-at-close order of
                                // |CurPos|, and a short one with a buy of |CurPos|. The order tag
                                // is the symbol plus " PositionReasonStatus: " plus the status.
                                if (posAcc[i].CurPos > 0)
                                {
                                    if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        script.ShortAtClose(posAcc[i].FinInfo, 0, Math.Abs(posAcc[i].CurPos),
                                            posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status);
                                    }

                                    if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        // For Sovetnic, a placeholder TradesOpen marks the
                                        // position as handled without placing an order.
                                        posAcc[i].Trade = new TradesOpen();
                                    }

                                    AddLogAndAlert(posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status);

                                    if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        // The trade created by the close order is found again by
                                        // its tag and symbol. The loop does not break, so the
                                        // matching entry with the lowest index wins. If none is
                                        // found, Trade stays null and the next call sends the
                                        // close again.
                                        for (int j = robotModel.TradeList.Count - 1; j >= 0; j--)
                                        {
                                            if (robotModel.TradeList[j].OpenTradeModel.Tag ==
                                                posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status &&
                                                robotModel.TradeList[j].Symbol == posAcc[i].Symbol)
                                            {
                                                posAcc[i].Trade = robotModel.TradeList[j];
                                            }
                                        }
                                    }
                                }

                                // Mirror of the long case: a short position is bought back for
                                // |CurPos|.
                                if (posAcc[i].CurPos < 0)
                                {
                                    if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        script.BuyAtClose(posAcc[i].FinInfo, 0, Math.Abs(posAcc[i].CurPos),
                                            posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status);
                                    }

                                    if (RobotModel.TypeRobot == CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        posAcc[i].Trade = new TradesOpen();
                                    }

                                    AddLogAndAlert(posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status);

                                    if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                    {
                                        for (int j = robotModel.TradeList.Count - 1; j >= 0; j--)
                                        {
                                            if (robotModel.TradeList[j].OpenTradeModel.Tag ==
                                                posAcc[i].Symbol + " PositionReasonStatus: " + robotModel.RiskRobotModel.Status &&
                                                robotModel.TradeList[j].Symbol == posAcc[i].Symbol)
                                            {
                                                posAcc[i].Trade = robotModel.TradeList[j];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (RobotModel.TypeRobot != CfgBelbeNor.TypeRobotSovetnic)
                                {
                                    // The close counts as finished when its opening order, or the
                                    // order it references, has the Performed status.
                                    if (posAcc[i].Trade.OpenTradeModel.Status == ConfigTermins.Performed ||
                                        (posAcc[i].Trade.OpenTradeModel.RefOnOrder != null && posAcc[i].Trade.OpenTradeModel.RefOnOrder.Status == ConfigTermins.Performed))
                                    {
                                        // The finished trade and its statistics record are
                                        // dropped, and Trade is reset so a remaining position can
                                        // be closed on a later call. The update event is raised
                                        // with the reduced list.
                                        robotModel.TradeList.Remove(posAcc[i].Trade);
                                        robotModel.StatisticRobot.TradeDealsList.Remove(posAcc[i].Trade.Statistic);
                                        posAcc[i].Trade = null;
                                        RobotModel.Raise_AddTradesOpen(RobotModel.TradeList);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
