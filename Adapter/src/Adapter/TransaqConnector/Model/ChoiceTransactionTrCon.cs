/*
 * Turns one transaction request into a single synchronous HandlerTransaq call and returns that
 * call's response text. GetTrasaction first gets two labels: the request kind from
 * GetTypeTransaction and the order kind from GetTypeOrder. Both helpers read TypeOrder, and
 * GetTypeOrder also reads IsMarketOrder, so the two labels agree. The nested switch then picks the
 * handler call and fills its arguments from the same parameter object. The take-profit and
 * stop-loss cases also add the request to the connector's FlagForChangePosition before sending. A
 * request that matches no case sends nothing and gives an empty string.
 */
#region

using System;
using System.Linq.Expressions;
using Adapter.Config;
using Adapter.Model;

#endregion

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Holds no state, so each call works only from its arguments.
    /// </summary>
    internal class ChoiceTransactionTrCon
    {
        /// <summary>
        /// Запрос на выбор транзакции
        /// </summary>
        /// <param name="paramOfTransaction">Передаваемые параметры в транзакции</param>
        public string GetTrasaction(TransaqConnectorClass term, ParamOfTransactionModel paramOfTransaction)
        {
            // Stays empty when no switch case matches, and that empty string is what the caller
            // gets back.
            var responseTransaq = string.Empty;
            // Both labels come from the same TypeOrder value; for example, a kill-order request
            // gives Delete and cancel_order.
            var typeTransaction = GetTypeTransaction(paramOfTransaction);
            var typeOrder = GetTypeOrder(paramOfTransaction);

            switch (typeTransaction)
            {
                case "Create":
                    // An order label not listed here leaves the response empty.
                    switch (typeOrder)
                    {
                        case "LimitOrder":
                            // Operation is sent as given (B or S).
                            // Limit and market calls differ only in the first flag.
                            responseTransaq = HandlerTransaq.SendNewOrderSync(term, true, true, 0, paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                                paramOfTransaction.Quantity, paramOfTransaction.Price, paramOfTransaction.Operation, paramOfTransaction.Comment,
                                                        false);
                            break;
                        case "MarketOrder":
                            // Takes the same arguments as the limit case except for the false
                            // first flag; Price is still passed along.
                            responseTransaq = HandlerTransaq.SendNewOrderSync(term, false, true, 0, paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                               paramOfTransaction.Quantity, paramOfTransaction.Price, paramOfTransaction.Operation, paramOfTransaction.Comment,
                                                         false);
                            break;
                        case "StopLimitOrder":
                            // The order price goes with the stop price.
                            // StopLimitOrder and StopOrder differ only in the first flag.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term, true, true,
                                 paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                 paramOfTransaction.Quantity, paramOfTransaction.Operation, paramOfTransaction.Price,
                                 paramOfTransaction.PriceStop, paramOfTransaction.Price, string.Empty, string.Empty,
                                 paramOfTransaction.Comment, false);                            
                            break;
                        case "StopOrder":
                            // Only the first flag is false; the argument list otherwise matches
                            // StopLimitOrder, including Price given twice.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term, false, true,
                                 paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                  paramOfTransaction.Quantity, paramOfTransaction.Operation, paramOfTransaction.Price,
                                  paramOfTransaction.PriceStop, paramOfTransaction.Price, string.Empty, string.Empty,
                                  paramOfTransaction.Comment, false);
                            break;
                    }
                    break;
                case "Delete":

                    switch (typeOrder)
                    {
                        case "cancel_order":
                            // long.Parse throws if OrderNumberForKill is null or not a whole number, and
                            // then no cancel is sent.
                            responseTransaq = HandlerTransaq.DeleteOrderSync(term, long.Parse(paramOfTransaction.OrderNumberForKill));
                            break;
                        case "cancel_first_stoporder":
                            // The same parse rule applies to the stop-order number.
                            responseTransaq = HandlerTransaq.DeleteStopOrderSync(term, long.Parse(paramOfTransaction.OrderNumberForKill));
                            break;
                    }
                    break;
                case "Delete_All":
                    // Regular orders are cancelled first, then stop orders, both for the same
                    // client code. The second assignment replaces the first reply, so only the
                    // stop-order reply is returned.
                    responseTransaq = HandlerTransaq.DeleteAllOrdersSync(term, paramOfTransaction.ClientCode);

                    responseTransaq = HandlerTransaq.DeleteAllStopOrdersSync(term, paramOfTransaction.ClientCode);
                    break;
                case "Change_position_taking":

                    switch (typeOrder)
                    {
                        case "TakeProfit":
                            // The request is recorded on the connector before sending, so it stays
                            // in FlagForChangePosition even if the send call throws.
                            term.FlagForChangePosition.Add(paramOfTransaction);

                            // The side is the reverse of Operation: S gives B, anything
                            // else gives 'S'. The volume is always negative whatever the sign of
                            // Quantity, e.g. 5 and -5 both become -5.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term, true, true,
                                paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                Math.Abs(paramOfTransaction.Quantity) * -1, paramOfTransaction.Operation == 'S' ? 'B' : 'S',
                                  paramOfTransaction.Price, paramOfTransaction.Price,
                                  paramOfTransaction.PriceStop, string.Empty, string.Empty, string.Empty,
                                  false);
                            break;
                        case "StopLoss":
                            // Recorded before sending, as in TakeProfit.
                            term.FlagForChangePosition.Add(paramOfTransaction);

                            // Uses the same side and volume rule as TakeProfit, but with stop
                            // prices.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term, true, true,
                            paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                            Math.Abs(paramOfTransaction.Quantity) * -1, paramOfTransaction.Operation == 'S' ? 'B' : 'S',
                            paramOfTransaction.Price,
                             paramOfTransaction.PriceStop, paramOfTransaction.Price, string.Empty, string.Empty, string.Empty,
                                  false);
                            break;
                    }
                    break;
                case "Close_Position":
                    // Quantity is truncated to int before the sign test, so 0, 0.5 and any
                    // negative value take the buy branch. Example: Quantity 3 sends a market
                    // sell of 3, and -3 sends a market buy of 3.
                    if (typeOrder == "Close_Position")
                        switch ((int)paramOfTransaction.Quantity > 0)
                        {
                            // buy
                            case true:
                                // Market sell of Math.Abs(Quantity), with the first flag false as
                                // in MarketOrder; Price is still passed.
                                responseTransaq = HandlerTransaq.SendNewOrderSync(term, false, true, 0, paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                                   Math.Abs(paramOfTransaction.Quantity), paramOfTransaction.Price, 'S', paramOfTransaction.Comment,
                                                   false);
                                break;
                            //sell
                            case false:
                                // Market buy of Math.Abs(Quantity); for example, Quantity -2 buys
                                // 2.
                                responseTransaq = HandlerTransaq.SendNewOrderSync(term, false, true, 0, paramOfTransaction.ClassCode, paramOfTransaction.Symbol, paramOfTransaction.ClientCode,
                                                   Math.Abs(paramOfTransaction.Quantity), paramOfTransaction.Price, 'B', paramOfTransaction.Comment,
                                                   false);
                                break;
                        }
                    break;
            }

            // Returns the raw reply text from the chosen handler call, with no parsing here.
            return responseTransaq;
        }

        /// <summary>
        /// Вид транзакции коннектора по запросу программы (ConfigTermins.TypeRequestForTransaction...)
        /// </summary>
        private static string GetTypeTransaction(ParamOfTransactionModel param)
        {
            // Order and stop-limit requests map to Create, and kill requests map to Delete. Any
            // other TypeOrder gives an empty string, which matches no case in GetTrasaction.
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionOrder || param.TypeOrder == ConfigTermins.TypeRequestForTransactionStopLimit)
                return "Create";
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionKillOrder || param.TypeOrder == ConfigTermins.TypeRequestForTransactionKillStopOrder)
                return "Delete";
            return string.Empty;
        }

        private static string GetTypeOrder(ParamOfTransactionModel param)
        {
            // isMarket changes the result only for order and stop-limit requests. For example, an
            // order request whose IsMarketOrder equals ConfigTermins.Market gives MarketOrder, and
            // otherwise gives LimitOrder.
            var isMarket = param.IsMarketOrder == ConfigTermins.Market;
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionOrder)
                return isMarket ? "MarketOrder" : "LimitOrder";
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionStopLimit)
                return isMarket ? "StopOrder" : "StopLimitOrder";
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionKillOrder)
                return "cancel_order";
            if (param.TypeOrder == ConfigTermins.TypeRequestForTransactionKillStopOrder)
                return "cancel_first_stoporder";
            // Unknown TypeOrder values give an empty label, which no inner switch matches.
            return string.Empty;
        }
    }
}
