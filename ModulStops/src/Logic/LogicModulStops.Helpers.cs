using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter.Quik.Model.Tables;
using BelbeNor.BaseClass;
using BelbeNor.Config;
using BelbeNor.Robot;
using BelbeNor.Table;
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;

namespace ModulStops.Logic
{
    /// <summary>
    /// Методы доступа, которыми части логики читают и пишут модели робота, скрипта и таблиц
    /// терминала, и выставление стопов позиции по настройкам робота.
    /// </summary>
    public partial class LogicModulStops : ModulScriptModel
    {
        /// <summary>
        /// Объем позиции при последней проверке выставления стопов
        /// </summary>
        private double lastCheckedVolume;

        /// <summary>
        /// Объем позиции, по которому построены сделки уровней
        /// </summary>
        private double levelVolume;

        /// <summary>
        /// Расчет цен стопа, профита и трейлинга по настройкам робота
        /// </summary>
        private readonly LogicCalcParamStop _calcParamStop = new LogicCalcParamStop();

        /// <summary>
        /// Номер сделки числом; номер не из цифр дает 0
        /// </summary>
        internal static long ParseLongString(object value)
        {
            // Null or a non-numeric string gives 0, and so does a value beyond the long range. A
            // non-string throws InvalidCastException. "123" gives 123, "12a" gives 0.
            long.TryParse((string)value, out var number);
            return number;
        }

        /// <summary>
        /// Стопы позиции по настройкам робота: цены считает LogicCalcParamStop от цены входа позиции,
        /// заявки выставляет скрипт. Выставленная заявка с другой ценой снимается и выставляется заново.
        /// </summary>
        internal static void SendStandardStopFromForm(object script, int bar, object position, object comment)
        {
            // The script must be LogicModulStops and the position an IPosition, otherwise the
            // casts throw.
            var logic = (LogicModulStops)script;
            var pos = (IPosition)position;
            // The trade is found by reference to the position. A position with no trade sends
            // nothing.
            var trade = logic.RobotModel.TradeList.FirstOrDefault(t => t.PositionTrade == pos);
            if (trade == null)
                return;

            // Направление, объем и цена входа - позиции; безубыток и трейлинг хранятся в сделке
            var calc = new TradesOpen
            {
                Deals = trade.Deals,
                CountQuantityForMiddlePriceOpen = pos.Pos,
                IsFirstInitializationDeal = trade.IsFirstInitializationDeal,
                CloseTrallingProfitTradeModel = trade.CloseTrallingProfitTradeModel
            };
            // Side and entry price come from the position, so the prices are computed from the
            // current average entry.
            calc.OpenTradeModel.Operation = pos.IsLong ? CfgBelbeNor.Buy : CfgBelbeNor.Sell;
            calc.OpenTradeModel.Price = calc.OpenTradeModel.SignalPrice = pos.EntryPrice;
            // The breakeven flag is carried over so the calculation continues from the trade's
            // state.
            calc.CloseStopOrderTradeModel.IsBreakevenActive = trade.CloseStopOrderTradeModel.IsBreakevenActive;
            // Сделка уровня: стоп и профит на отступах уровня от цены входа
            var level = StringEquals(GetParamString(logic.TypeStopSend), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel)
                ? (int)ParseLongString(trade.OpenTradeModel.Tag) : -1;
            if (level >= 0)
            {
                // side is +1 for long and -1 for short. The stop offset goes against the position
                // and the profit offset with it. An offset of 0 or less gives price 0, meaning no
                // order.
                var side = pos.IsLong ? 1 : -1;
                calc.CloseStopOrderTradeModel.Price = logic.LevelSlOtstup.ListDouble[level] > 0 ? logic._calcParamStop.GetValuePointOrPercent(pos.EntryPrice,
                    -side * logic.LevelSlOtstup.ListDouble[level], logic.LevelSlOtstupType.ListString[level], (FinInfoInstrument)logic.FinInfo) : 0;
                calc.CloseTradeModel.Price = logic.LevelProfitOtstup.ListDouble[level] > 0 ? logic._calcParamStop.GetValuePointOrPercent(pos.EntryPrice,
                    side * logic.LevelProfitOtstup.ListDouble[level], logic.LevelProfitOtstupType.ListString[level], (FinInfoInstrument)logic.FinInfo) : 0;
            }
            else
                logic._calcParamStop.CalcPriceStopOrders(logic.RobotModel, calc, (FinInfoInstrument)logic.FinInfo,
                    new InnerClassForTranslateParam { Bar = bar, Pos = pos });

            // Сработавший трейлинг ведет стоп, если он ближе к цене
            var stop = calc.CloseStopOrderTradeModel.Price;
            var tralling = calc.CloseTrallingProfitTradeModel;
            // An active trailing price replaces the stop when there is no stop or the trailing one
            // is tighter. For a long with stop 95 and trailing 97, the stop becomes 97; for a
            // short the lower price wins.
            if (tralling.IsAcitve && tralling.Price > 0 && (stop <= 0 || (pos.IsLong ? tralling.Price > stop : tralling.Price < stop)))
                stop = tralling.Price;
            // From here on 0 means "send nothing"; only prices that are new or changed stay
            // positive.
            var profit = IsNewPrice(trade.CloseTradeModel.Status, trade.CloseTradeModel.Price, calc.CloseTradeModel.Price) ? calc.CloseTradeModel.Price : 0;
            if (!IsNewPrice(trade.CloseStopOrderTradeModel.Status, trade.CloseStopOrderTradeModel.Price, stop))
                stop = 0;

            // Выход, который уже работает на бирже для позиции (робот прочитан при запуске), берется в сделку, а не выставляется второй раз
            var robot = logic.RobotModel;
            var tables = (TableDataModulModel)GetModulTableData(robot);
            // The lot is the absolute position size. If the position is flat within MyEpsilon, the
            // open order's quantity is used instead.
            var lot = Math.Abs(pos.Pos) > CfgBelbeNor.MyEpsilon ? Math.Abs(pos.Pos) : trade.OpenTradeModel.Quantity;
            var exitSide = pos.IsLong ? CfgBelbeNor.Sell : CfgBelbeNor.Buy;
            // Searched only when the trade has no stop status yet. The working stop must match
            // side, symbol, client, account, price and quantity within MyEpsilon, and must not
            // already belong to another trade.
            var workingStop = stop > 0 && string.IsNullOrEmpty(trade.CloseStopOrderTradeModel.Status) ? tables.Stops.FirstOrDefault(s => s.Status == CfgBelbeNor.Active
                && s.Operation == exitSide && s.Symbol == pos.Symbol && s.ClientCode == robot.ClientCode && s.Account == robot.Account && Math.Abs(s.StopPrice - stop) < CfgBelbeNor.MyEpsilon
                && Math.Abs(s.Quantity - lot) < CfgBelbeNor.MyEpsilon && robot.TradeList.All(t => t.CloseStopOrderTradeModel?.Number != s.Number)) : null;
            if (workingStop != null)
            {
                trade.CloseStopOrderTradeModel = new StopOrderTradeModel { Number = workingStop.Number, Status = workingStop.Status, Seccode = pos.Symbol, Operation = exitSide, Quantity = lot, Price = stop, SignalPrice = stop };
                // The adopted stop is bound to the trade, so it is not sent again.
                stop = 0;
            }
            // Same matching for the profit order, comparing its remaining balance with the lot.
            var workingProfit = profit > 0 && string.IsNullOrEmpty(trade.CloseTradeModel.Status) ? tables.Orders.FirstOrDefault(o => o.Status == CfgBelbeNor.Active
                && o.Operation == exitSide && o.Symbol == pos.Symbol && o.ClientCode == robot.ClientCode && o.Account == robot.Account && Math.Abs(o.Price - profit) < CfgBelbeNor.MyEpsilon
                && Math.Abs(o.Balance - lot) < CfgBelbeNor.MyEpsilon && robot.TradeList.All(t => t.CloseTradeModel?.Number != o.Number)) : null;
            if (workingProfit != null)
            {
                trade.CloseTradeModel = new OrderTradeModel { Number = workingProfit.Number, Status = workingProfit.Status, Seccode = pos.Symbol, Operation = exitSide, Quantity = lot, Balance = lot, Price = profit, SignalPrice = profit };
                profit = 0;
            }

            // A changed price on an active order is cancelled before the new one is sent; this
            // order keeps two exit orders from standing at once.
            if (profit > 0 && trade.CloseTradeModel.Status == CfgBelbeNor.Active)
                logic.KillOrderClose(bar, pos, (string)comment);
            if (stop > 0 && trade.CloseStopOrderTradeModel.Status == CfgBelbeNor.Active)
                logic.KillStopOrderClose(bar, pos, (string)comment);
            // profit and stop reach here either positive, for a new or changed price, or 0.
            logic.SendStandartStopFromForm(bar, pos, (string)comment, profit, stop, 0);
            // безубыток - в стоп сделки, и новый, выставленный сейчас
            trade.CloseStopOrderTradeModel.IsBreakevenActive = calc.CloseStopOrderTradeModel.IsBreakevenActive;
        }

        /// <summary>
        /// Заявку выставляем, если ее нет или она снята, а выставленную - если изменилась ее цена
        /// </summary>
        private static bool IsNewPrice(string status, double price, double newPrice)
        {
            // Null or "" status with 101 gives true. Active at 100 with 100 gives false; Active at
            // 100 with 101 gives true. A new price of 0 or less, or any other status, gives false.
            return newPrice > 0 && (string.IsNullOrEmpty(status) || status == CfgBelbeNor.Cancel
                || (status == CfgBelbeNor.Active && Math.Abs(price - newPrice) > CfgBelbeNor.MyEpsilon));
        }

        /// <summary>
        /// The string helpers below cast to string, so a non-string argument throws
        /// InvalidCastException. They compare ordinally and case-sensitively, and two nulls are
        /// equal.
        /// </summary>
        internal static bool StringEquals(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static bool StringNotEquals(object first, object second)
        {
            return (string)first != (string)second;
        }

        internal static bool TextEquals(object first, object second)
        {
            return string.Equals((string)first, (string)second);
        }

        internal static bool CompareStrings(object first, object second)
        {
            return (string)first == (string)second;
        }

        internal static bool ObjectsEqual(object first, object second)
        {
            // object.Equals is null-safe and uses the first argument's Equals, so boxed numbers
            // compare by value.
            return Equals(first, second);
        }

        internal static bool IsEmptyString(object value)
        {
            // Both null and "" count as empty.
            return string.IsNullOrEmpty((string)value);
        }

        internal static object ConcatParts(object[] parts)
        {
            // Null parts are joined as empty strings.
            return string.Concat(parts);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static double RoundValue(double value, int digits)
        {
            // Math.Round rounds halves to even: 0.125 with 2 digits gives 0.12. Digits must be in
            // 0..15, or ArgumentOutOfRangeException is thrown.
            return Math.Round(value, digits);
        }

        internal static DateTime GetCurrentTime()
        {
            // Local time, not UTC.
            return DateTime.Now;
        }

        /// <summary>
        /// Each count helper casts to one exact collection type, and a different type throws. That
        /// is why List and ObservableCollection inputs have separate helpers.
        /// </summary>
        internal static int GetLongListCount(object list)
        {
            return ((List<long>)list).Count;
        }

        /// <summary>
        /// RobotModel is read through ModulScriptModel; FinInfo and the log and close helpers below
        /// go through Script.
        /// </summary>
        internal static object GetRobotModel(object script)
        {
            return ((ModulScriptModel)script).RobotModel;
        }

        internal static object GetFinInfo(object script)
        {
            return ((Script)script).FinInfo;
        }

        internal static object GetPositionShares(object tables)
        {
            return ((TableDataModel)tables).PositionShares;
        }

        internal static bool GetPretradeEmulationFlag(object service)
        {
            return ((IService)service).IsPretradeEmulation;
        }

        internal static void LogRobotMessage(object script, object message)
        {
            ((Script)script).AddLogRobot((string)message);
        }

        internal static void LogParamDebug(object script, object name, object value)
        {
            ((Script)script).ParamDebug((string)name, value);
        }

        internal static void CloseOrderWithKill(object script, int bar, object position, object comment)
        {
            ((Script)script).KillOrderClose(bar, (IPosition)position, (string)comment);
        }

        internal static void CloseStopOrderWithKill(object script, int bar, object position, object comment)
        {
            ((Script)script).KillStopOrderClose(bar, (IPosition)position, (string)comment);
        }

        internal static void SendTimedCloseFromForm(object script, int bar, object comment)
        {
            ((Script)script).SendTimePosCloseFromForm(bar, (string)comment);
        }

        /// <summary>
        /// The argument must be a ParamOptimization.
        /// </summary>
        internal static bool GetParamBool(object param)
        {
            return ((ParamOptimization)param).ValueBool;
        }

        internal static object GetParamString(object param)
        {
            return ((ParamOptimization)param).ValueString;
        }

        internal static object GetRobotType(object robot)
        {
            return ((BaseRobotModel)robot).TypeRobot;
        }

        internal static object GetClientCode(object robot)
        {
            return ((BaseRobotModel)robot).ClientCode;
        }

        internal static object GetRobotAccount(object robot)
        {
            return ((BaseRobotModel)robot).Account;
        }

        internal static object GetModulTableData(object robot)
        {
            return ((BaseRobotModel)robot).TableDataForModul;
        }

        internal static object GetRobotFinInfoInstruments(object robot)
        {
            return ((BaseRobotModel)robot).FinInfoBaseInstruments;
        }

        internal static object GetRobotStatistic(object robot)
        {
            return ((BaseRobotModel)robot).StatisticRobot;
        }

        internal static void SetStatisticLastCloseDeal(object statistic, int value)
        {
            ((Statistic)statistic).LastCloseDeal = value;
        }

        internal static object GetStopOrdersForRobot(object robot)
        {
            return ((BaseRobotModel)robot).StopOrdersForRobot;
        }

        internal static object GetStopOrdersLimitTypePriceCalculation(object stops)
        {
            return ((StopOrdersForRobotModel)stops).LimitTypePriceStrartCalculation;
        }

        internal static object GetStopOrdersSlTypePriceCalculation(object stops)
        {
            return ((StopOrdersForRobotModel)stops).SlTypePriceStrartCalculation;
        }

        internal static object GetStopOrdersTpTypePriceCalculation(object stops)
        {
            return ((StopOrdersForRobotModel)stops).TpTypePriceStrartCalculation;
        }

        internal static object GetInstrumentSecurity(object finInfo)
        {
            return ((IFinInfoInstrument)finInfo).Security;
        }

        internal static object GetInstrumentSeccode(object finInfo)
        {
            return ((IFinInfoInstrument)finInfo).Seccode;
        }

        internal static object GetInstrumentClassCode(object finInfo)
        {
            return ((IFinInfoInstrument)finInfo).ClassCode;
        }

        /// <summary>
        /// For a HistoryQuote from a history test, this gives 1 unless set, and Accuracy gives 0.
        /// </summary>
        internal static double GetLotSize(object security)
        {
            return ((ISecurity)security).LotSize;
        }

        internal static double GetSecurityLastPrice(object security)
        {
            return ((ISecurity)security).LastPrice;
        }

        internal static int GetSecurityAccuracy(object security)
        {
            return ((ISecurity)security).Accuracy;
        }

        internal static object GetPositionTrade(object trade)
        {
            return ((TradesOpen)trade).PositionTrade;
        }

        internal static bool IsExitActive(object position)
        {
            return ((IPosition)position).ExitIsActive;
        }

        internal static object GetPositionInfo(object position)
        {
            return ((IPosition)position).Info;
        }

        internal static void SetPositionInfo(object position, object info)
        {
            ((IPosition)position).Info = (string)info;
        }

        internal static object GetPositionStatistic(object position)
        {
            return ((IPosition)position).Statistic;
        }

        internal static double GetRealPriceEnter(object statistic)
        {
            return ((IStatisticDeal)statistic).RealPriceEnter;
        }

        internal static double GetStatisticQuantity(object statistic)
        {
            return ((IStatisticDeal)statistic).Quantity;
        }

        internal static int GetOrdersCount(object orders)
        {
            return ((ObservableCollection<IOrders>)orders).Count;
        }

        internal static int GetOrderListCount(object orders)
        {
            return ((List<IOrders>)orders).Count;
        }

        internal static int GetDealsCount(object deals)
        {
            return ((ObservableCollection<IDeals>)deals).Count;
        }

        internal static int GetDealsCount2(object deals)
        {
            return ((List<IDeals>)deals).Count;
        }

        internal static int GetStopsCount(object stops)
        {
            return ((ObservableCollection<IStop>)stops).Count;
        }

        internal static object GetOrderSymbol(object order)
        {
            return ((IOrders)order).Symbol;
        }

        internal static object GetOrderClientCode(object order)
        {
            return ((IOrders)order).ClientCode;
        }

        internal static object GetOrderRecordNumber(object order)
        {
            return ((IOrders)order).Number;
        }

        internal static object GetDealOperation(object deal)
        {
            return ((IDeals)deal).Operation;
        }

        internal static double GetDealQuantity(object deal)
        {
            return ((IDeals)deal).Quantity;
        }

        internal static double GetDealPrice(object deal)
        {
            return ((IDeals)deal).Price;
        }

        internal static object GetDealOrder(object deal)
        {
            return ((IDeals)deal).Order;
        }

        internal static DateTime GetDealTradeDate(object deal)
        {
            return ((IDeals)deal).DateTrade;
        }

        internal static object GetDealSymbol(object deal)
        {
            return ((IDeals)deal).Symbol;
        }

        internal static object GetDealClientCode(object deal)
        {
            return ((IDeals)deal).ClientCode;
        }

        internal static object GetDealNumberTrade(object deal)
        {
            return ((IDeals)deal).NumberTrade;
        }

        internal static object GetStopStatus(object stop)
        {
            return ((IStop)stop).Status;
        }

        internal static object GetStopOperation(object stop)
        {
            return ((IStop)stop).Operation;
        }

        internal static object GetStopClientCode(object stop)
        {
            return ((IStop)stop).ClientCode;
        }

        internal static object GetStopAccount(object stop)
        {
            return ((IStop)stop).Account;
        }

        internal static object GetStopId(object stop)
        {
            return ((IStop)stop).Id;
        }

        internal static object GetStopNumber(object stop)
        {
            return ((IStop)stop).Number;
        }

        internal static object GetStopNumberOrder(object stop)
        {
            return ((IStop)stop).NumberOrder;
        }

        internal static object GetStopSymbol(object stop)
        {
            return ((IStop)stop).Symbol;
        }

        internal static object GetStopClassCode(object stop)
        {
            return ((IStop)stop).ClassCode;
        }

        internal static double GetStopPrice(object stop)
        {
            return ((IStop)stop).StopPrice;
        }

        internal static double GetStopOrderPrice(object stop)
        {
            return ((IStop)stop).Price;
        }

        internal static double GetStopQuantity(object stop)
        {
            return ((IStop)stop).Quantity;
        }

        internal static double GetStopSpread(object stop)
        {
            return ((IStop)stop).Spread;
        }

        internal static int GetTradesCount(object trades)
        {
            return ((List<TradesOpen>)trades).Count;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list; later items shift down
        /// by one.
        /// </summary>
        internal static void RemoveTradeAt(object trades, int index)
        {
            ((List<TradesOpen>)trades).RemoveAt(index);
        }

        internal static void ClearTrades(object trades)
        {
            ((List<TradesOpen>)trades).Clear();
        }

        internal static object GetTradeOperation(object trade)
        {
            return ((TradesOpen)trade).Operation;
        }

        internal static object GetCloseId(object trade)
        {
            return ((TradesOpen)trade).CloseId;
        }

        internal static object GetCloseNumber(object trade)
        {
            return ((TradesOpen)trade).CloseNubmer;
        }

        internal static void SetTradeOpenSymbol(object trade, object symbol)
        {
            ((TradesOpen)trade).Symbol = (string)symbol;
        }

        internal static void SetTradeOpenClassCode(object trade, object classCode)
        {
            ((TradesOpen)trade).ClassCode = (string)classCode;
        }

        internal static void SetTradeOpenCountDealsForMiddle(object trade, int count)
        {
            ((TradesOpen)trade).CountDealsForMiddle = count;
        }

        internal static void ClearPartialExecutionOrders(object orders)
        {
            ((ObservableCollection<PartialExecutionOrders>)orders).Clear();
        }

        internal static object GetOpenTradeModel(object trade)
        {
            return ((TradesOpen)trade).OpenTradeModel;
        }

        internal static object GetCloseTradeModel(object trade)
        {
            return ((TradesOpen)trade).CloseTradeModel;
        }

        internal static object GetCloseOrderFromStopOrder(object trade)
        {
            return ((TradesOpen)trade).CloseOrderFromStopOrderTradeModel;
        }

        internal static object GetCloseOrderFromTrailingProfit(object trade)
        {
            return ((TradesOpen)trade).CloseOrderFromTrallingProfitTradeModel;
        }

        internal static object GetCloseStopOrderTrade(object trade)
        {
            return ((TradesOpen)trade).CloseStopOrderTradeModel;
        }

        internal static object GetCloseTrailingProfitTrade(object trade)
        {
            return ((TradesOpen)trade).CloseTrallingProfitTradeModel;
        }

        internal static object GetOrderTradeStatus(object order)
        {
            return ((OrderTradeModel)order).Status;
        }

        internal static double GetOrderTradeQuantity(object order)
        {
            return ((OrderTradeModel)order).Quantity;
        }

        internal static double GetOrderTradeBalance(object order)
        {
            return ((OrderTradeModel)order).Balance;
        }

        internal static object GetOrderTradeOperation(object order)
        {
            return ((OrderTradeModel)order).Operation;
        }

        internal static object GetOrderTag(object order)
        {
            return ((OrderTradeModel)order).Tag;
        }

        internal static object GetOrderNumber(object order)
        {
            return ((OrderTradeModel)order).Number;
        }

        internal static double GetOrderPrice(object order)
        {
            return ((OrderTradeModel)order).Price;
        }

        internal static object GetOrderSeccode(object order)
        {
            return ((OrderTradeModel)order).Seccode;
        }

        internal static DateTime GetOrderDate(object order)
        {
            return ((OrderTradeModel)order).Date;
        }

        internal static object GetOrderId(object order)
        {
            return ((OrderTradeModel)order).Id;
        }

        internal static double GetOrderSignalPrice(object order)
        {
            return ((OrderTradeModel)order).SignalPrice;
        }

        /// <summary>
        /// The setters below cast the value to string; null passes through, and a non-string throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetOrderTag(object order, object value)
        {
            ((OrderTradeModel)order).Tag = (string)value;
        }

        internal static void SetOrderNumber(object order, object value)
        {
            ((OrderTradeModel)order).Number = (string)value;
        }

        internal static void SetOrderQuantity(object order, double value)
        {
            ((OrderTradeModel)order).Quantity = value;
        }

        internal static void SetOrderPrice(object order, double value)
        {
            ((OrderTradeModel)order).Price = value;
        }

        internal static void SetOrderBalance(object order, double value)
        {
            ((OrderTradeModel)order).Balance = value;
        }

        internal static void SetOrderOperation(object order, object value)
        {
            ((OrderTradeModel)order).Operation = (string)value;
        }

        internal static void SetOrderStatus(object order, object value)
        {
            ((OrderTradeModel)order).Status = (string)value;
        }

        internal static void SetOrderSeccode(object order, object value)
        {
            ((OrderTradeModel)order).Seccode = (string)value;
        }

        internal static void SetOrderClassCode(object order, object value)
        {
            ((OrderTradeModel)order).ClassCode = (string)value;
        }

        internal static void SetOrderDate(object order, DateTime value)
        {
            ((OrderTradeModel)order).Date = value;
        }

        internal static void SetOrderId(object order, object value)
        {
            ((OrderTradeModel)order).Id = (string)value;
        }

        internal static void SetOrderSignalPrice(object order, double value)
        {
            ((OrderTradeModel)order).SignalPrice = value;
        }

        internal static object GetStopOrderTradeStatus(object stopTrade)
        {
            return ((StopOrderTradeModel)stopTrade).Status;
        }

        internal static object GetStopOrderOperation(object stopTrade)
        {
            return ((StopOrderTradeModel)stopTrade).Operation;
        }

        internal static object GetStopTradeNumber(object stopTrade)
        {
            return ((StopOrderTradeModel)stopTrade).Number;
        }

        internal static void SetStopOrderBreakevenActive(object stopTrade, bool value)
        {
            ((StopOrderTradeModel)stopTrade).IsBreakevenActive = value;
        }

        internal static void SetStopOrderTrailingActive(object stopTrade, bool value)
        {
            ((StopOrderTradeModel)stopTrade).IsActiveTralling = value;
        }

        internal static void SetStopOrderMaxMinPriceTrailing(object stopTrade, double value)
        {
            ((StopOrderTradeModel)stopTrade).MaxMinPriceTralling = value;
        }

        internal static void SetStopTradeNumber(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Number = (string)value;
        }

        internal static void SetStopTradeId(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Id = (string)value;
        }

        internal static void SetStopTradeStatus(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Status = (string)value;
        }

        internal static void SetStopTradeSeccode(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Seccode = (string)value;
        }

        internal static void SetStopTradeClassCode(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).ClassCode = (string)value;
        }

        internal static void SetStopTradeTag(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Tag = (string)value;
        }

        internal static void SetStopTradeIsHande(object stopTrade, bool value)
        {
            ((StopOrderTradeModel)stopTrade).IsHande = value;
        }

        internal static void SetStopTradePrice(object stopTrade, double value)
        {
            ((StopOrderTradeModel)stopTrade).Price = value;
        }

        internal static void SetStopTradeSignalPrice(object stopTrade, double value)
        {
            ((StopOrderTradeModel)stopTrade).SignalPrice = value;
        }

        internal static void SetStopTradePriceFilled(object stopTrade, double value)
        {
            ((StopOrderTradeModel)stopTrade).PriceFilled = value;
        }

        internal static void SetStopTradeQuantity(object stopTrade, double value)
        {
            ((StopOrderTradeModel)stopTrade).Quantity = value;
        }

        internal static void SetStopTradeOperation(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).Operation = (string)value;
        }

        /// <summary>
        /// The value must be an IStop or null.
        /// </summary>
        internal static void SetStopTradeRefOnStopOrder(object stopTrade, object value)
        {
            ((StopOrderTradeModel)stopTrade).RefOnStopOrder = (IStop)value;
        }

        internal static object GetTrailingProfitTradeStatus(object trailingProfit)
        {
            return ((TrallingProfitTradeModel)trailingProfit).Status;
        }

        internal static object GetTrailingProfitOperation(object trailingProfit)
        {
            return ((TrallingProfitTradeModel)trailingProfit).Operation;
        }

        internal static object GetTrailingProfitNumber(object trailingProfit)
        {
            return ((TrallingProfitTradeModel)trailingProfit).Number;
        }

        internal static void SetTrailingProfitNumber(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Number = (string)value;
        }

        internal static void SetTrailingProfitId(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Id = (string)value;
        }

        internal static void SetTrailingProfitStatus(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Status = (string)value;
        }

        internal static void SetTrailingProfitSeccode(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Seccode = (string)value;
        }

        internal static void SetTrailingProfitClassCode(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).ClassCode = (string)value;
        }

        internal static void SetTrailingProfitTag(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Tag = (string)value;
        }

        internal static void SetTrailingProfitIsHande(object trailingProfit, bool value)
        {
            ((TrallingProfitTradeModel)trailingProfit).IsHande = value;
        }

        internal static void SetTrailingProfitPriceActivation(object trailingProfit, double value)
        {
            ((TrallingProfitTradeModel)trailingProfit).PriceActivation = value;
        }

        internal static void SetTrailingProfitPriceFilled(object trailingProfit, double value)
        {
            ((TrallingProfitTradeModel)trailingProfit).PriceFilled = value;
        }

        internal static void SetTrailingProfitPriceOffset(object trailingProfit, double value)
        {
            ((TrallingProfitTradeModel)trailingProfit).PriceOtstup = value;
        }

        internal static void SetTrailingProfitPriceSpread(object trailingProfit, double value)
        {
            ((TrallingProfitTradeModel)trailingProfit).PriceSpred = value;
        }

        internal static void SetTrailingProfitQuantity(object trailingProfit, double value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Quantity = value;
        }

        internal static void SetTrailingProfitOperation(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).Operation = (string)value;
        }

        internal static void SetTrailingProfitRefOnStopOrder(object trailingProfit, object value)
        {
            ((TrallingProfitTradeModel)trailingProfit).RefOnStopOrder = (IStop)value;
        }

        internal static void ClearDeals(object deals)
        {
            ((List<DealsOpenClose>)deals).Clear();
        }

        internal static int GetDealsOpenCloseCount(object deals)
        {
            return ((List<DealsOpenClose>)deals).Count;
        }

        internal static void RemoveDealOpenCloseAt(object deals, int index)
        {
            ((List<DealsOpenClose>)deals).RemoveAt(index);
        }

        internal static object GetDealOpenCloseNumber(object deal)
        {
            return ((DealsOpenClose)deal).NumberDeal;
        }

        internal static double GetOpenClosePriceDeal(object deal)
        {
            return ((DealsOpenClose)deal).PriceDeal;
        }

        internal static double GetDealOpenCloseQuantity(object deal)
        {
            return ((DealsOpenClose)deal).QuantityDeal;
        }

        internal static object GetDealOpenCloseSeccode(object deal)
        {
            return ((DealsOpenClose)deal).SeccodeDeal;
        }

        internal static DateTime GetDealOpenCloseDate(object deal)
        {
            return ((DealsOpenClose)deal).DateDeal;
        }

        internal static double GetDealOpenCloseVolume(object deal)
        {
            return ((DealsOpenClose)deal).VolumeDeal;
        }

        internal static void SetDealDirection(object deal, object value)
        {
            ((DealsOpenClose)deal).Direction = (string)value;
        }

        internal static void SetDealOpenCloseNumber(object deal, object value)
        {
            ((DealsOpenClose)deal).NumberDeal = (string)value;
        }

        internal static void SetDealOpenCloseNumberOrder(object deal, object value)
        {
            ((DealsOpenClose)deal).NumberOrderDeal = (string)value;
        }

        internal static void SetDealOpenCloseDate(object deal, DateTime value)
        {
            ((DealsOpenClose)deal).DateDeal = value;
        }

        internal static void SetDealOpenCloseOperation(object deal, object value)
        {
            ((DealsOpenClose)deal).OperationDeal = (string)value;
        }

        internal static void SetDealOpenClosePrice(object deal, double value)
        {
            ((DealsOpenClose)deal).PriceDeal = value;
        }

        internal static void SetDealOpenCloseQuantity(object deal, double value)
        {
            ((DealsOpenClose)deal).QuantityDeal = value;
        }

        internal static void SetDealOpenCloseSeccode(object deal, object value)
        {
            ((DealsOpenClose)deal).SeccodeDeal = (string)value;
        }

        /// <summary>
        /// Adapter order and deal setters: the argument must be the adapter's OrderModel or
        /// DealModel.
        /// </summary>
        internal static void SetAdapterOrderAccount(object order, object value)
        {
            ((OrderModel)order).Account = (string)value;
        }

        internal static void SetAdapterOrderClientCode(object order, object value)
        {
            ((OrderModel)order).ClientCode = (string)value;
        }

        internal static void SetAdapterOrderBalance(object order, double value)
        {
            ((OrderModel)order).Balance = value;
        }

        internal static void SetAdapterOrderQuantity(object order, double value)
        {
            ((OrderModel)order).Quantity = value;
        }

        internal static void SetAdapterOrderId(object order, object value)
        {
            ((OrderModel)order).Id = (string)value;
        }

        internal static void SetAdapterOrderNumber(object order, object value)
        {
            ((OrderModel)order).Number = (string)value;
        }

        internal static void SetAdapterOrderOperation(object order, object value)
        {
            ((OrderModel)order).Operation = (string)value;
        }

        internal static void SetAdapterOrderPrice(object order, double value)
        {
            ((OrderModel)order).Price = value;
        }

        internal static void SetAdapterOrderStatus(object order, object value)
        {
            ((OrderModel)order).Status = (string)value;
        }

        internal static void SetAdapterOrderSymbol(object order, object value)
        {
            ((OrderModel)order).Symbol = (string)value;
        }

        internal static void SetAdapterOrderTime(object order, DateTime value)
        {
            ((OrderModel)order).Time = value;
        }

        internal static void SetAdapterDealAccount(object deal, object value)
        {
            ((DealModel)deal).Account = (string)value;
        }

        internal static void SetAdapterDealClientCode(object deal, object value)
        {
            ((DealModel)deal).ClientCode = (string)value;
        }

        internal static void SetAdapterDealSymbol(object deal, object value)
        {
            ((DealModel)deal).Symbol = (string)value;
        }

        internal static void SetAdapterDealTradeDate(object deal, DateTime value)
        {
            ((DealModel)deal).DateTrade = value;
        }

        internal static void SetAdapterDealNumber(object deal, object value)
        {
            ((DealModel)deal).NumberTrade = (string)value;
        }

        internal static void SetAdapterDealOperation(object deal, object value)
        {
            ((DealModel)deal).Operation = (string)value;
        }

        internal static void SetAdapterDealOrder(object deal, object value)
        {
            ((DealModel)deal).Order = (string)value;
        }

        internal static void SetAdapterDealPrice(object deal, double value)
        {
            ((DealModel)deal).Price = value;
        }

        internal static void SetAdapterDealQuantity(object deal, double value)
        {
            ((DealModel)deal).Quantity = value;
        }

        internal static void SetAdapterDealVolume(object deal, double value)
        {
            ((DealModel)deal).Volume = value;
        }
    }
}
