/*
 * Sets up the stop module's optimization parameters and timing state, and keeps each open trade's
 * list of open/close deal records in step with the robot's deal table. ApplyStopsToTrades picks
 * the table deals that belong to a trade according to the TypeStopSend mode and spreads the
 * trade's order quantity across them, walking from the end of the table backward. It adds or trims
 * records and, in Standart mode, covers any volume the table does not cover with one remainder
 * record. When the record list changed, it may reset breakeven and trailing state, then raises the
 * robot's trade-list update. The static helpers cast untyped objects to platform types to read
 * server time, tables, futures positions and balances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using Adapter.Config;

using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.Robot;

using DralaTec;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using DralaTec.Model.Interfaces;
using DralaTec.Data;
using StyleAndControls;
using DralaTec.Model.OrderAndStopOrderModels;

using ModulStops.Config;

namespace ModulStops.Logic
{
    /// <summary>
    /// Главный класс логики.
    /// </summary>
    public partial class LogicModulStops : ModulScriptModel
    {
        public LogicModulStops()
        {
            SizeLot = new DralaTec.Model.ParamOptimization(false, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6710), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6742), "");
            // TypeStopSend defaults to Standart and offers CfgModulAutoStop.ListTypeStopSend as
            // choices; ApplyStopsToTrades branches on it throughout, matching deals by operation
            // in Standart mode and by order number in EachOrder mode.
            TypeStopSend = new DralaTec.Model.ParamOptimization(CfgModulAutoStop.TypeStopSendStandart, (IEnumerable)CfgModulAutoStop.ListTypeStopSend, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3546), "", "");
            LevelCount = new DralaTec.Model.ParamOptimization(4d, 5d, 120d, 5d, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3596), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(7290), "");
            // Level parameters come in pairs: a numeric parameter with an empty List<double> and a
            // matching string "Type" parameter with an empty List<string>, such as
            // LevelProfitOtstup with LevelProfitOtstupType. LevelTpIsActivation is the one
            // boolean-list level parameter.
            LevelPartValues = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3634), "", "");
            LevelProfitOtstup = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3686), "", "");
            LevelProfitOtstupType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3728), "", "");
            LevelSlOtstup = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3776), "", "");
            LevelSlOtstupType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3810), "", "");
            LevelSlSpred = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3850), "", "");
            LevelSlSpredType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3882), "", "");
            LevelTpPriceActivation = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3920), "", "");
            LevelTpPriceActivationType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(3968), "", "");
            LevelTpIsActivation = new DralaTec.Model.ParamOptimization(false, new List<bool>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4022), "", "");
            LevelTpOtstup = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4078), "", "");
            LevelTpOtstupType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4112), "", "");
            LevelTpSpred = new DralaTec.Model.ParamOptimization(100d, 5d, 5d, 5d, new List<double>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4152), "", "");
            LevelTpSpredType = new DralaTec.Model.ParamOptimization("", new List<string>(), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(4184), "", "");

            StopTypeName = "";
            // Both check times start from the same GetCurrentTime reading taken at construction.
            NextCheckTime = GetCurrentTime();
            IsEnabled = true;
            LastCheckTime = GetCurrentTime();
            // The record list starts empty rather than null.
            OpenDealCloseRecords = new List<DealsOpenClose>();
        }

        /// <summary>
        /// Сопоставление открытой сделки с таблицей сделок и пересчет записей открытия/закрытия.
        /// </summary>
        private void ApplyStopsToTrades(TradesOpen trade)
        {
            //Флаг изменения списка сделок
            var isChanged = false;

            //Если объема нет, очищаем сделки
            if (GetOrderTradeQuantity(GetOpenTradeModel(trade)) <= 0d)
            {
                // With zero or negative order quantity, all stored records are cleared and the
                // method returns before any reset or update event.
                ClearDeals(trade.Deals);
                return;
            }

            //Номера сделок, которые должны остаться
            var numbers = new List<long>();

            //Оставшийся объем
            var restQuantity = GetOrderTradeQuantity(GetOpenTradeModel(trade));

            //Перебираем таблицу сделок
            for (var i = GetDealsCount2(MyTableDeals) - 1; i >= 0; i--)
            {
                // Rows are read from last to first, so later rows receive volume first. Example:
                // an order quantity of 10 with matching rows of 6 then 7 in that reading order
                // gives records of 6 and 4, with a remainder of 0.
                var deal = MyTableDeals[i];

                // A row is used only in two cases: in EachOrder mode, when its order number equals
                // the trade order's tag; in Standart mode, when its operation equals the trade's
                // operation. In any other mode every row is skipped.
                if (!(StringEquals(GetOrderTag(GetOpenTradeModel(trade)), GetDealOrder(deal).ToString()) &&
                      StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendEachOrder)) &&
                    !(StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart) &&
                      StringEquals(GetOrderTradeOperation(GetOpenTradeModel(trade)), GetDealOperation(deal))))
                    continue;

                var isFound = false;
                var dealOpenClose = new DealsOpenClose();

                //Ищем уже записанную сделку
                foreach (var item in trade.Deals)
                {
                    if (!StringEquals(GetDealOpenCloseNumber(item), GetDealNumberTrade(deal)))
                        continue;

                    isFound = true;
                    dealOpenClose = item;

                    // An existing record is kept while volume remains; once the volume is used up,
                    // it is removed instead. Breaking right after Remove stops the foreach before
                    // it touches the modified list.
                    if (AbsoluteValue(restQuantity) > CfgBelbeNor.MyEpsilon)
                        break;

                    trade.Deals.Remove(item);
                    SetTradeOpenCountDealsForMiddle(trade, 0);
                    isChanged = true;
                    break;
                }

                // Rows reached after the volume is exhausted get no record and their number is not
                // collected, so the removal pass below drops any stale record for them.
                if (AbsoluteValue(restQuantity) <= CfgBelbeNor.MyEpsilon)
                    continue;

                //Первая сделка задает цену
                if (GetLongListCount(numbers) == 0)
                {
                    // Only the first row that still receives volume sets the order's signal price
                    // and price.
                    SetOrderSignalPrice(GetOpenTradeModel(trade), GetDealPrice(deal));
                    SetOrderPrice(GetOpenTradeModel(trade), GetDealPrice(deal));

                    // In Standart mode, a positive LastProfit replaces the order price when the
                    // robot's limit, stop-loss or take-profit price calculation type is
                    // StopsTypePriceStrartCalculationTrade.
                    if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart) &&
                        LastProfit > 0d &&
                        (StringEquals(GetStopOrdersLimitTypePriceCalculation(GetStopOrdersForRobot(GetRobotModel(this))), ConfigTermins.StopsTypePriceStrartCalculationTrade) ||
                         StringEquals(GetStopOrdersSlTypePriceCalculation(GetStopOrdersForRobot(GetRobotModel(this))), ConfigTermins.StopsTypePriceStrartCalculationTrade) ||
                         StringEquals(GetStopOrdersTpTypePriceCalculation(GetStopOrdersForRobot(GetRobotModel(this))), ConfigTermins.StopsTypePriceStrartCalculationTrade)))
                        SetOrderPrice(GetOpenTradeModel(trade), LastProfit);
                }

                // Collected numbers mark the records allowed to survive the removal pass; they are
                // compared as parsed long values, not as strings.
                numbers.Add(ParseLongString(GetDealNumberTrade(deal)));

                //Распределяем объем
                if (restQuantity - GetDealQuantity(deal) >= 0d)
                {
                    restQuantity -= GetDealQuantity(deal);
                    SetDealOpenCloseQuantity(dealOpenClose, GetDealQuantity(deal));
                }
                else
                {
                    SetDealOpenCloseQuantity(dealOpenClose, restQuantity);
                    restQuantity = 0d;
                }

                //Новая сделка
                if (!isFound)
                {
                    // An existing record keeps its original fields and only has its quantity
                    // updated above. A new record copies direction, date, operation, price,
                    // symbol, deal number and order number from the table row.
                    SetDealDirection(dealOpenClose, StringEquals(GetDealOperation(deal), ConfigTermins.Buy) ? StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6492) : StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6462));
                    SetDealOpenCloseDate(dealOpenClose, GetDealTradeDate(deal));
                    SetDealOpenCloseOperation(dealOpenClose, StringEquals(GetDealOperation(deal), ConfigTermins.Buy) ? ConfigTermins.Buy : ConfigTermins.Sell);
                    SetDealOpenClosePrice(dealOpenClose, GetDealPrice(deal));
                    SetDealOpenCloseSeccode(dealOpenClose, GetDealSymbol(deal));
                    SetDealOpenCloseNumber(dealOpenClose, GetDealNumberTrade(deal));
                    SetDealOpenCloseNumberOrder(dealOpenClose, GetDealOrder(deal));
                    trade.Deals.Add(dealOpenClose);
                    SetTradeOpenCountDealsForMiddle(trade, 0);
                    isChanged = true;
                }

                if (GetOrderTradeQuantity(GetOpenTradeModel(trade)) == 0d)
                    break;
            }

            //Остаток объема
            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart) && restQuantity != 0d)
            {
                var isNew = true;

                foreach (var item in trade.Deals)
                {
                    if (!StringEquals(GetDealOpenCloseNumber(item), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6522)))
                        continue;

                    isNew = false;
                    SetDealOpenCloseQuantity(item, AbsoluteValue(restQuantity));
                    numbers.Add(ParseLongString(GetDealOpenCloseNumber(item)));
                    break;
                }

                if (isNew)
                {
                    var dealRest = new DealsOpenClose();
                    // The remainder record's direction and operation follow the sign of
                    // positionVolume, not the order's operation, and its date is the service's
                    // server time.
                    SetDealDirection(dealRest, positionVolume > 0d ? StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6492) : StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6462));
                    SetDealOpenCloseDate(dealRest, GetServerTime(GetService(this)));
                    SetDealOpenCloseOperation(dealRest, positionVolume > 0d ? ConfigTermins.Buy : ConfigTermins.Sell);
                    SetDealOpenCloseQuantity(dealRest, AbsoluteValue(restQuantity));

                    // Its price comes from the first stored record when one exists, otherwise from
                    // the security's last price.
                    if (GetDealsOpenCloseCount(trade.Deals) > 0)
                        SetDealOpenClosePrice(dealRest, GetOpenClosePriceDeal(trade.Deals[0]));
                    else
                        SetDealOpenClosePrice(dealRest, GetSecurityLastPrice(GetInstrumentSecurity(GetFinInfo(this))));

                    SetDealOpenCloseSeccode(dealRest, GetOrderSeccode(GetOpenTradeModel(trade)));
                    SetDealOpenCloseNumber(dealRest, StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(6522));
                    SetDealOpenCloseNumberOrder(dealRest, 222.ToString());
                    trade.Deals.Add(dealRest);
                    numbers.Add(ParseLongString(GetDealOpenCloseNumber(dealRest)));
                }
            }

            //Удаляем сделки, которых нет в таблице
            for (var i = GetDealsOpenCloseCount(trade.Deals) - 1; i >= 0; i--)
            {
                var isRemove = true;

                for (var k = 0; k < GetLongListCount(numbers); k++)
                {
                    if (numbers[k] == ParseLongString(GetDealOpenCloseNumber(trade.Deals[i])))
                        isRemove = false;
                }

                if (isRemove)
                {
                    RemoveDealOpenCloseAt(trade.Deals, i);
                    SetStatisticLastCloseDeal(GetRobotStatistic(GetRobotModel(this)), 0);
                }
            }

            // The reset and the event below run only when the table loop added or removed a
            // record. Quantity updates, the remainder record and the removal pass do not set the
            // flag.
            if (!isChanged)
                return;

            //Сбрасываем безубыток и трейлинг
            if (StringEquals(GetParamString(TypeStopSend), CfgModulAutoStop.TypeStopSendStandart) &&
                CompareStrings(GetPositionInfo(GetPositionTrade(trade)), StringResources.xhR7vtXlhLwIkFNbsl.iAiMFDGUIv(5956)))
            {
                ((FinInfoCollection)GetRobotFinInfoInstruments(GetRobotModel(this))).Positions = new List<IPosition>();
                // This branch runs in Standart mode when the trade's position info matches the
                // fixed string. After the robot's position list is replaced with an empty one, the
                // close stop order's breakeven and trailing flags are cleared and its trailing
                // extreme price is set to 0.
                SetStopOrderBreakevenActive(GetCloseStopOrderTrade(trade), false);
                SetStopOrderTrailingActive(GetCloseStopOrderTrade(trade), false);
                SetStopOrderMaxMinPriceTrailing(GetCloseStopOrderTrade(trade), 0d);
            }

            //Обновленный список трейдов
            ((BaseRobotModel)GetRobotModel(this)).Raise_AddTradesOpen(((BaseRobotModel)GetRobotModel(this)).TradeList);
        }

        /// <summary>
        /// Casts directly, so a non-Script argument throws InvalidCastException, and null throws
        /// NullReferenceException on the property read.
        /// </summary>
        internal static object GetService(object script)
        {
            return ((Script)script).Service;
        }

        /// <summary>
        /// Expects the object returned by GetService and reads ServerTime through IService.
        /// </summary>
        internal static DateTime GetServerTime(object service)
        {
            return ((IService)service).ServerTime;
        }

        /// <summary>
        /// Strict comparison: equal times return false.
        /// </summary>
        internal static bool IsBefore(DateTime first, DateTime second)
        {
            return first < second;
        }

        internal static object GetTables(object script)
        {
            return ((Script)script).Tables;
        }

        /// <summary>
        /// Expects the object returned by GetTables.
        /// </summary>
        internal static object GetPositionFutures(object tables)
        {
            return ((TableDataModel)tables).PositionFutures;
        }

        /// <summary>
        /// Reads Balance through the IPos interface; any other type throws on the cast.
        /// </summary>
        internal static double GetBalance(object position)
        {
            return ((IPos)position).Balance;
        }

        /// <summary>
        /// Discarding the sign is what keeps the remainder record's quantity non-negative in
        /// ApplyStopsToTrades.
        /// </summary>
        internal static double AbsoluteValue(double value)
        {
            return Math.Abs(value);
        }
    }
}
