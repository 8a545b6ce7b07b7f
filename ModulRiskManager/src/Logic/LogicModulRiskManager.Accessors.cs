/*
 * Gives the risk-manager logic access to robots, positions, securities, deals, orders, trades and
 * statistics through small static helpers that take and return plain object values. Apart from a
 * few helpers for doubles and dates, each one casts its object arguments to concrete or interface
 * types and then reads a property, writes a property or forwards to one method. A caller holding
 * untyped references can therefore work with these models without casts of its own. No helper
 * keeps state or checks its input, so a wrong runtime type throws InvalidCastException and a null
 * target throws NullReferenceException at the member access. Most getters return object, so
 * callers cast the result again before use.
 */
using DralaTec;
using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.Interfaces;
using DralaTec.Model.OrderAndStopOrderModels;
using DralaTec.Model.Statistics;
using DralaTec.Model.ModelsForRobots;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using BelbeNor;
using BelbeNor.Table;
using StyleAndControls.Controls;
using Adapter.Quik.Model.Tables;
using Adapter.Logic;

namespace ModulRiskManager.Logic
{
    public partial class LogicModulRiskManager : ModulScriptModel
    {
        /// <summary>
        /// Rounds to the nearest whole number using Math.Round's default midpoint rule, which is
        /// round-half-to-even: 2.5 gives 2, 3.5 gives 4 and -2.5 gives -2.
        /// </summary>
        internal static double RoundValue(double value)
        {
            return Math.Round(value);
        }

        /// <summary>
        /// The cast needs an BelbeNor.Robot.IService. A null service throws NullReferenceException
        /// when the property is read.
        /// </summary>
        internal static bool GetIsPretradeEmulation(object service)
        {
            return ((BelbeNor.Robot.IService)service).IsPretradeEmulation;
        }

        /// <summary>
        /// DateTime inequality compares Ticks only and ignores Kind. A local and a UTC value with
        /// the same clock reading count as equal, while the same instant expressed in both kinds
        /// counts as different.
        /// </summary>
        internal static bool DatesDiffer(DateTime first, DateTime second)
        {
            return first != second;
        }

        /// <summary>
        /// Forwards to the robot's own method; the cast needs a BaseRobotModel or a subclass,
        /// otherwise InvalidCastException is thrown and nothing is raised.
        /// </summary>
        internal static void RaiseUpdateTableInfoAfterPreTrade(object robot)
        {
            ((BaseRobotModel)robot).Raise_UpdateTableInfoAftePreTradeEmulation();
        }

        /// <summary>
        /// ClearDayStatistic casts its argument to StatisticDayModel, so a value returned here
        /// works there only if StatisticDay holds that type at run time.
        /// </summary>
        internal static object GetStatisticDay(object robot)
        {
            return ((BaseRobotModel)robot).StatisticDay;
        }

        /// <summary>
        /// The argument must be a DralaTec.Model.Statistics.Statistic at run time;
        /// GetStatisticRobot reads the property back as object.
        /// </summary>
        internal static void SetStatisticRobot(object robot, object statistic)
        {
            ((BaseRobotModel)robot).StatisticRobot = (DralaTec.Model.Statistics.Statistic)statistic;
        }

        /// <summary>
        /// The position setters and getters for CurPos, EnterPos, Symbol, Security, FinInfo and
        /// Trade all cast to PositionsAccount, so passing any other object type throws
        /// InvalidCastException before the read or write.
        /// </summary>
        internal static void SetCurPos(object position, double value)
        {
            ((PositionsAccount)position).CurPos = value;
        }

        /// <summary>
        /// The (string) cast passes null through unchanged, so a null symbol is stored as null,
        /// while a non-string object such as a boxed number throws InvalidCastException rather than
        /// being converted to text.
        /// </summary>
        internal static void SetPositionSymbol(object position, object symbol)
        {
            ((PositionsAccount)position).Symbol = (string)symbol;
        }

        internal static void SetPositionSecurity(object position, object security)
        {
            ((PositionsAccount)position).Security = (BelbeNor.Table.ISecurity)security;
        }

        /// <summary>
        /// Returns Seccode as object. Provided Seccode is a string, SetFinInfoSeccode can take this
        /// value back, so a security's code can be copied into a FinInfoInstrument without the
        /// caller knowing either type.
        /// </summary>
        internal static object GetSecuritySeccode(object security)
        {
            return ((BelbeNor.Table.ISecurity)security).Seccode;
        }

        /// <summary>
        /// A null reference and the empty string both yield true; a single space yields false,
        /// unlike IsNullOrWhiteSpaceString at the end of this class.
        /// </summary>
        internal static bool IsNullOrEmptyString(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        internal static void SetExceptionJob(object robot, object text)
        {
            ((BaseRobotModel)robot).ExceptionJob = (string)text;
        }

        internal static object GetExceptionJob(object robot)
        {
            return ((BaseRobotModel)robot).ExceptionJob;
        }

        /// <summary>
        /// Performs an ordinal, case-sensitive search. A null text throws NullReferenceException at
        /// the Contains call, and a null value throws ArgumentNullException. An empty value always
        /// yields true, so StringContains("abc", "") is true.
        /// </summary>
        internal static bool StringContains(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        /// <summary>
        /// Together with SetFinInfoClassCode and SetFinInfoSecurity, this fills Seccode, ClassCode
        /// and Security of a FinInfoInstrument, each by a separate call.
        /// </summary>
        internal static void SetFinInfoSeccode(object finInfo, object seccode)
        {
            ((DralaTec.Data.FinInfoInstrument)finInfo).Seccode = (string)seccode;
        }

        internal static object GetSecurityClassCode(object security)
        {
            return ((BelbeNor.Table.ISecurity)security).ClassCode;
        }

        internal static void SetFinInfoClassCode(object finInfo, object classCode)
        {
            ((DralaTec.Data.FinInfoInstrument)finInfo).ClassCode = (string)classCode;
        }

        internal static void SetFinInfoSecurity(object finInfo, object security)
        {
            ((DralaTec.Data.FinInfoInstrument)finInfo).Security = (BelbeNor.Table.ISecurity)security;
        }

        /// <summary>
        /// Stores the FinInfoInstrument on the position; GetPositionFinInfo returns it again as
        /// object.
        /// </summary>
        internal static void SetPositionFinInfo(object position, object finInfo)
        {
            ((PositionsAccount)position).FinInfo = (DralaTec.Data.FinInfoInstrument)finInfo;
        }

        internal static void SetEnterPos(object position, double value)
        {
            ((PositionsAccount)position).EnterPos = value;
        }

        internal static double GetEnterPos(object position)
        {
            return ((PositionsAccount)position).EnterPos;
        }

        /// <summary>
        /// The deal setters cast to the concrete Adapter.Quik.Model.Tables.DealModel, not to
        /// BelbeNor.Table.IDeals. An object that only implements IDeals works with the GetDeals
        /// readers further down but throws InvalidCastException here.
        /// </summary>
        internal static void SetDealAccount(object deal, object account)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Account = (string)account;
        }

        internal static void SetDealClientCode(object deal, object clientCode)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).ClientCode = (string)clientCode;
        }

        internal static void SetDealSymbol(object deal, object symbol)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Symbol = (string)symbol;
        }

        internal static void SetDealClassCode(object deal, object classCode)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).ClassCode = (string)classCode;
        }

        /// <summary>
        /// Returns the close price as a double, so the caller needs no unboxing; no rounding is
        /// applied.
        /// </summary>
        internal static double GetSecurityClosePrice(object security)
        {
            return ((BelbeNor.Table.ISecurity)security).ClosePrice;
        }

        internal static void SetDealPrice(object deal, double price)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Price = price;
        }

        internal static void SetDealQuantity(object deal, double quantity)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Quantity = quantity;
        }

        internal static void SetDealOperation(object deal, object operation)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Operation = (string)operation;
        }

        internal static void SetDealOrder(object deal, object order)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Order = (string)order;
        }

        internal static void SetDealNumberTrade(object deal, object numberTrade)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).NumberTrade = (string)numberTrade;
        }

        /// <summary>
        /// DateTime is a value type, so the deal receives its own copy of dateTrade, and later
        /// changes to the caller's variable do not reach it.
        /// </summary>
        internal static void SetDealDateTrade(object deal, DateTime dateTrade)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).DateTrade = dateTrade;
        }

        /// <summary>
        /// Like the deal setters, the order setters require the concrete OrderModel. An object
        /// typed only as BelbeNor.Table.IOrders has to go through SetOrdersStatus or
        /// SetOrdersNumber instead.
        /// </summary>
        internal static void SetOrderAccount(object order, object account)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Account = (string)account;
        }

        internal static void SetOrderClientCode(object order, object clientCode)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).ClientCode = (string)clientCode;
        }

        internal static void SetOrderSymbol(object order, object symbol)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Symbol = (string)symbol;
        }

        internal static void SetOrderPrice(object order, double price)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Price = price;
        }

        internal static void SetOrderQuantity(object order, double quantity)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Quantity = quantity;
        }

        internal static void SetOrderOperation(object order, object operation)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Operation = (string)operation;
        }

        internal static void SetOrderNumber(object order, object number)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Number = (string)number;
        }

        internal static void SetOrderTime(object order, DateTime time)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Time = time;
        }

        internal static void SetOrderStatus(object order, object status)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Status = (string)status;
        }

        internal static void SetOrderBalance(object order, double balance)
        {
            ((Adapter.Quik.Model.Tables.OrderModel)order).Balance = balance;
        }

        internal static void SetFirstInitialization(object robot, bool value)
        {
            ((BaseRobotModel)robot).FirstInitialization = value;
        }

        internal static void SendScriptAlert(object script, object text)
        {
            ((DralaTec.Script)script).SendAlert((string)text);
        }

        internal static double GetSecurityOpenPrice(object security)
        {
            return ((BelbeNor.Table.ISecurity)security).OpenPrice;
        }

        /// <summary>
        /// Reads Account through the IPositionShares interface, so any implementation is accepted.
        /// </summary>
        internal static object GetPositionSharesAccount(object positionShares)
        {
            return ((BelbeNor.Table.IPositionShares)positionShares).Account;
        }

        /// <summary>
        /// Only stores the text on the parameter. ChangeScriptParam is the separate step that hands
        /// the ParamOptimization to the script's ChangeParamOptimization.
        /// </summary>
        internal static void SetParamValueString(object param, object value)
        {
            ((ParamOptimization)param).ValueString = (string)value;
        }

        internal static void ChangeScriptParam(object script, object param)
        {
            ((DralaTec.Script)script).ChangeParamOptimization((ParamOptimization)param);
        }

        /// <summary>
        /// The cast requires a List&lt;TradesOpen&gt; or a subclass, so a TradesOpen array or
        /// another IList throws InvalidCastException. Clear empties the list in place, so every
        /// holder of the same list reference sees it empty, and GetTradesCount then returns 0.
        /// </summary>
        internal static void ClearTrades(object trades)
        {
            ((List<TradesOpen>)trades).Clear();
        }

        /// <summary>
        /// All four casts are evaluated before CheckDate is called, so one wrong type stops the
        /// call with InvalidCastException and CheckDate does not run at all.
        /// </summary>
        internal static void RiskCheckDate(object logic, object robot, object service, object modul)
        {
            ((Adapter.Logic.LogicRiskManager)logic).CheckDate((BaseRobotModel)robot, (BelbeNor.Robot.IService)service, (ModulScriptModel)modul);
        }

        internal static object GetStatisticRobot(object robot)
        {
            return ((BaseRobotModel)robot).StatisticRobot;
        }

        internal static DateTime GetStatisticLastDate(object statistic)
        {
            return ((DralaTec.Model.Statistics.Statistic)statistic).LastDate;
        }

        internal static void SetStatisticLastDate(object statistic, DateTime lastDate)
        {
            ((DralaTec.Model.Statistics.Statistic)statistic).LastDate = lastDate;
        }

        internal static object GetRiskRobotModel(object robot)
        {
            return ((BaseRobotModel)robot).RiskRobotModel;
        }

        /// <summary>
        /// The boolean is forwarded unchanged to StatisticDayModel.ClearStatistic, which defines
        /// its meaning.
        /// </summary>
        internal static void ClearDayStatistic(object statisticDay, bool value)
        {
            ((StatisticDayModel)statisticDay).ClearStatistic(value);
        }

        /// <summary>
        /// Casting to Collection&lt;RiskModel&gt; also accepts subclasses such as
        /// ObservableCollection&lt;RiskModel&gt;. A List&lt;RiskModel&gt; throws
        /// InvalidCastException because List does not derive from Collection.
        /// </summary>
        internal static int GetRiskModelCount(object riskModels)
        {
            return ((Collection<RiskModel>)riskModels).Count;
        }

        internal static void RiskCheckStatus(object logic, object robot, object service, object modul)
        {
            ((Adapter.Logic.LogicRiskManager)logic).CheckStatus((BaseRobotModel)robot, (BelbeNor.Robot.IService)service, (ModulScriptModel)modul);
        }

        /// <summary>
        /// numberPosition is passed through without any range check. Unlike RiskCheckDate and
        /// RiskCheckStatus, this check receives the script rather than the service and module.
        /// </summary>
        internal static void RiskCheckProfitLoss(object logic, object robot, object script, int numberPosition)
        {
            ((Adapter.Logic.LogicRiskManager)logic).CheckProfitLoss((BaseRobotModel)robot, (DralaTec.Script)script, numberPosition);
        }

        internal static object GetRiskRobotStatus(object riskRobotModel)
        {
            return ((RiskRobotModel)riskRobotModel).Status;
        }

        internal static object GetParamValueString(object param)
        {
            return ((ParamOptimization)param).ValueString;
        }

        /// <summary>
        /// String inequality compares contents ordinally and case-sensitively: "ABC" and "abc"
        /// differ, two nulls are equal, and null differs from the empty string.
        /// </summary>
        internal static bool StringsDiffer(object first, object second)
        {
            return (string)first != (string)second;
        }

        internal static bool GetSecurityIsTrade(object security)
        {
            return ((BelbeNor.Table.ISecurity)security).IsTrade;
        }

        internal static object GetPositionTrade(object position)
        {
            return ((PositionsAccount)position).Trade;
        }

        internal static object GetTypeRobot(object robot)
        {
            return ((BaseRobotModel)robot).TypeRobot;
        }

        internal static void SetPositionTrade(object position, object trade)
        {
            ((PositionsAccount)position).Trade = (TradesOpen)trade;
        }

        internal static object GetPositionFinInfo(object position)
        {
            return ((PositionsAccount)position).FinInfo;
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so ConcatStrings(null, "x") returns "x"
        /// and two nulls give the empty string rather than null.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// finInfo is cast to the IFinInfoInstrument interface rather than the concrete
        /// FinInfoInstrument, so any implementation is accepted. The result of ShortAtClose is
        /// returned as object without inspection.
        /// </summary>
        internal static object CallShortAtClose(object script, object finInfo, int bar, double quantity, object comment, object addInfo)
        {
            return ((DralaTec.Script)script).ShortAtClose((IFinInfoInstrument)finInfo, bar, quantity, (string)comment, (AddInfoToOrder)addInfo);
        }

        internal static int GetTradesCount(object trades)
        {
            return ((List<TradesOpen>)trades).Count;
        }

        internal static object GetOpenTradeModel(object trade)
        {
            return ((TradesOpen)trade).OpenTradeModel;
        }

        internal static object GetOrderTradeTag(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Tag;
        }

        internal static object GetTradeSymbol(object trade)
        {
            return ((TradesOpen)trade).Symbol;
        }

        /// <summary>
        /// Uses the same argument casts as CallShortAtClose; a null comment or addInfo passes the
        /// reference casts unchanged and reaches BuyAtClose as null.
        /// </summary>
        internal static object CallBuyAtClose(object script, object finInfo, int bar, double quantity, object comment, object addInfo)
        {
            return ((DralaTec.Script)script).BuyAtClose((IFinInfoInstrument)finInfo, bar, quantity, (string)comment, (AddInfoToOrder)addInfo);
        }

        internal static object GetOrderTradeStatus(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Status;
        }

        internal static object GetRefOnOrder(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).RefOnOrder;
        }

        /// <summary>
        /// Reads Status through the IOrders interface. GetOrderTradeStatus reads a Status of the
        /// same name from OrderTradeModel, which is a different type.
        /// </summary>
        internal static object GetOrdersStatus(object order)
        {
            return ((BelbeNor.Table.IOrders)order).Status;
        }

        internal static object GetTradeStatistic(object trade)
        {
            return ((TradesOpen)trade).Statistic;
        }

        internal static object GetStartNumberDeal(object position)
        {
            return ((PositionsAccount)position).StartNumberDeal;
        }

        internal static double GetEnterOst(object position)
        {
            return ((PositionsAccount)position).EnterOst;
        }

        internal static object GetTableDataForModul(object robot)
        {
            return ((BaseRobotModel)robot).TableDataForModul;
        }

        internal static int GetSecuritiesCount(object securities)
        {
            return ((Collection<BelbeNor.Table.ISecurity>)securities).Count;
        }

        /// <summary>
        /// Securities are counted as a Collection&lt;ISecurity&gt; while orders are counted as a
        /// List&lt;IOrders&gt;, so passing the other kind of container to either counter throws
        /// InvalidCastException.
        /// </summary>
        internal static int GetOrdersCount(object orders)
        {
            return ((List<BelbeNor.Table.IOrders>)orders).Count;
        }

        internal static object GetOrdersNumber(object order)
        {
            return ((BelbeNor.Table.IOrders)order).Number;
        }

        internal static object GetDealsOrder(object deal)
        {
            return ((BelbeNor.Table.IDeals)deal).Order;
        }

        internal static object GetOrdersSymbol(object order)
        {
            return ((BelbeNor.Table.IOrders)order).Symbol;
        }

        /// <summary>
        /// Like DatesDiffer, this compares Ticks and ignores Kind; equal dates give false.
        /// </summary>
        internal static bool IsDateEarlier(DateTime first, DateTime second)
        {
            return first < second;
        }

        /// <summary>
        /// Writes through the IOrders interface, so it works for any implementation, unlike
        /// SetOrderStatus, which needs the concrete OrderModel.
        /// </summary>
        internal static void SetOrdersStatus(object order, object status)
        {
            ((BelbeNor.Table.IOrders)order).Status = (string)status;
        }

        internal static void SetOrdersNumber(object order, object number)
        {
            ((BelbeNor.Table.IOrders)order).Number = (string)number;
        }

        internal static object GetDealsClassCode(object deal)
        {
            return ((BelbeNor.Table.IDeals)deal).ClassCode;
        }

        internal static object GetDealsAccount(object deal)
        {
            return ((BelbeNor.Table.IDeals)deal).Account;
        }

        internal static double GetDealsPrice(object deal)
        {
            return ((BelbeNor.Table.IDeals)deal).Price;
        }

        internal static object GetDealsComment(object deal)
        {
            return ((BelbeNor.Table.IDeals)deal).Comment;
        }

        internal static void SetDealComment(object deal, object comment)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Comment = (string)comment;
        }

        internal static void SetDealVolume(object deal, double volume)
        {
            ((Adapter.Quik.Model.Tables.DealModel)deal).Volume = volume;
        }

        internal static object GetOrderTradeSeccode(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Seccode;
        }

        internal static object GetCloseTradeModel(object trade)
        {
            return ((TradesOpen)trade).CloseTradeModel;
        }

        internal static object GetOrderTradeNumber(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Number;
        }

        internal static object GetOrderTradeOperation(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Operation;
        }

        /// <summary>
        /// Quantity and Balance are separate doubles on OrderTradeModel. Each getter and setter
        /// here touches only one of them.
        /// </summary>
        internal static double GetOrderTradeQuantity(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Quantity;
        }

        internal static void SetOrderTradeQuantity(object orderTrade, double quantity)
        {
            ((OrderTradeModel)orderTrade).Quantity = quantity;
        }

        internal static double GetOrderTradeBalance(object orderTrade)
        {
            return ((OrderTradeModel)orderTrade).Balance;
        }

        internal static void SetOrderTradeBalance(object orderTrade, double balance)
        {
            ((OrderTradeModel)orderTrade).Balance = balance;
        }

        internal static void SetOrderTradeStatus(object orderTrade, object status)
        {
            ((OrderTradeModel)orderTrade).Status = (string)status;
        }

        internal static void SetOrderTradeTag(object orderTrade, object tag)
        {
            ((OrderTradeModel)orderTrade).Tag = (string)tag;
        }

        /// <summary>
        /// Returns true for null, the empty string and text made only of white-space characters
        /// such as two spaces or a tab; " a " gives false.
        /// </summary>
        internal static bool IsNullOrWhiteSpaceString(object text)
        {
            return string.IsNullOrWhiteSpace((string)text);
        }
    }
}
