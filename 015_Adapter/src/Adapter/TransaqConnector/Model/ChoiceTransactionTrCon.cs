#region

using System;
using System.Linq.Expressions;
using Adapter.Model;
using Adapter.TransaqConnector.ViewModel;
using StyleAndControls.Message;

#endregion

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Turns one requested action into one synchronous terminal call and returns its response text.
    /// If TypeTransaction or TypeOrder is not recognised, nothing is sent and an empty string is
    /// returned.
    /// </summary>
    internal class ChoiceTransactionTrCon
    {
        /// <summary>
        /// Запрос на выбор транзакции
        /// </summary>
        /// <param name="paramOfTransaction">Передаваемые параметры в транзакции</param>
        public string GetTrasaction(TransaqConnectorClass term, ParamOfTransactionModel paramOfTransaction)
        {
            var responseTransaq = string.Empty;

            // TypeTransaction and TypeOrder must match these labels exactly, including case.
            switch (paramOfTransaction.TypeTransaction)
            {
                case "Create":
                    switch (paramOfTransaction.TypeOrder)
                    {
                        case "LimitOrder":
                            // Only "buy" gives 'B'; any other Direction, including null, is sent
                            // as 'S'. Limit and market calls differ only in the first flag.
                            responseTransaq = HandlerTransaq.SendNewOrderSync(term.Client, true, true, paramOfTransaction.ParametrSecurity.Sequrity.Secid, paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                                (double)paramOfTransaction.VolumeOrder, (double)paramOfTransaction.PriceCurrent, paramOfTransaction.Direction == "buy" ? 'B' : 'S', paramOfTransaction.Usercomment,
                                                        paramOfTransaction.CourceOpen);
                            break;
                        case "MarketOrder":
                            responseTransaq = HandlerTransaq.SendNewOrderSync(term.Client, false, true, paramOfTransaction.ParametrSecurity.Sequrity.Secid, paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                               (double)paramOfTransaction.VolumeOrder, (double)paramOfTransaction.PriceCurrent, paramOfTransaction.Direction == "buy" ? 'B' : 'S', paramOfTransaction.Usercomment,
                                                         paramOfTransaction.CourceOpen);
                            break;
                        case "StopLimitOrder":
                            // Stop orders pass CourceStop where plain orders pass CourceOpen.
                            // StopLimitOrder and StopOrder differ only in the first flag.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term.Client, true, true,
                                 paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                 (double) paramOfTransaction.VolumeOrder, paramOfTransaction.Direction == "buy" ? 'B' : 'S', paramOfTransaction.PriceCurrent,
                                 (double)paramOfTransaction.PriceStop, (double)paramOfTransaction.PriceOrder, string.Empty, string.Empty,
                                 paramOfTransaction.Usercomment, paramOfTransaction.CourceStop);                            
                            break;
                        case "StopOrder":
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term.Client, false, true,
                                 paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                  (double) paramOfTransaction.VolumeOrder, paramOfTransaction.Direction == "buy" ? 'B' : 'S', paramOfTransaction.PriceCurrent,
                                  (double)paramOfTransaction.PriceStop, (double)paramOfTransaction.PriceOrder, string.Empty, string.Empty,
                                  paramOfTransaction.Usercomment, paramOfTransaction.CourceStop);
                            break;
                    }
                    break;
                case "Delete":

                    switch (paramOfTransaction.TypeOrder)
                    {
                        case "cancel_order":
                            // long.Parse throws if Number_Order is null or not a whole number, and
                            // then no cancel is sent.
                            responseTransaq = HandlerTransaq.DeleteOrderSync(term.Client, long.Parse(paramOfTransaction.Number_Order));
                            break;
                        case "cancel_first_stoporder":
                            responseTransaq = HandlerTransaq.DeleteStopOrderSync(term.Client, long.Parse(paramOfTransaction.Number_Order));
                            break;
                    }
                    break;
                case "Delete_All":
                    responseTransaq = HandlerTransaq.DeleteAllOrdersSync(term.Client, paramOfTransaction.Client);

                    responseTransaq = HandlerTransaq.DeleteAllStopOrdersSync(term.Client, paramOfTransaction.Client);
                    break;
                case "Change_position_taking":

                    switch (paramOfTransaction.TypeOrder)
                    {
                        case "TakeProfit":
                            // The request is added to FlagForChangePosition before it is sent, so
                            // it is already listed when the call returns.
                            term.FlagForChangePosition.Add(paramOfTransaction);

                            // The side is the reverse of Direction: "sell" gives 'B', anything
                            // else gives 'S'. The volume is always negative whatever the sign of
                            // Exposition, e.g. 5 and -5 both become -5.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term.Client, true, true,
                                paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                Math.Abs((double) paramOfTransaction.Exposition) * -1, paramOfTransaction.Direction == "sell" ? 'B' : 'S',
                                  paramOfTransaction.PriceCurrent, (double) paramOfTransaction.PriceTakeProfit,
                                  (double) paramOfTransaction.PriceTakeProfitActivation, string.Empty, string.Empty, string.Empty,
                                  paramOfTransaction.CourceOpen);
                            break;
                        case "StopLoss":
                            term.FlagForChangePosition.Add(paramOfTransaction);

                            // Uses the same side and volume rule as TakeProfit, but with stop
                            // prices and CourceStop.
                            responseTransaq = HandlerTransaq.SendNewStopOrderSync(term.Client, true, true,
                            paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                            Math.Abs((double) paramOfTransaction.Exposition) * -1, paramOfTransaction.Direction == "sell" ? 'B' : 'S',
                            paramOfTransaction.PriceCurrent,
                             (double) paramOfTransaction.PriceStop, (double) paramOfTransaction.PriceOrder, string.Empty, string.Empty, string.Empty,
                                  paramOfTransaction.CourceStop);
                            break;
                    }
                    break;
                case "Close_Position":
                    // Exposition is truncated to int before the sign test, so 0, 0.5 and any
                    // negative value take the buy branch. Example: Exposition 3 sends a market
                    // sell of 3, and -3 sends a market buy of 3.
                    if (paramOfTransaction.TypeOrder == "Close_Position")
                        switch ((int)paramOfTransaction.Exposition > 0)
                        {
                            // buy
                            case true:
                                responseTransaq = HandlerTransaq.SendNewOrderSync(term.Client, false, true, paramOfTransaction.ParametrSecurity.Sequrity.Secid, paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                                   Math.Abs((double)paramOfTransaction.Exposition), (double)paramOfTransaction.PriceCurrent, 'S', paramOfTransaction.Usercomment,
                                                   paramOfTransaction.CourceOpen);
                                break;
                            //sell
                            case false:
                                responseTransaq = HandlerTransaq.SendNewOrderSync(term.Client, false, true, paramOfTransaction.ParametrSecurity.Sequrity.Secid, paramOfTransaction.ParametrSecurity.Sequrity.Board, paramOfTransaction.ParametrSecurity.Sequrity.Seccode, paramOfTransaction.Client,
                                                   Math.Abs((double)paramOfTransaction.Exposition), (double)paramOfTransaction.PriceCurrent, 'B', paramOfTransaction.Usercomment,
                                                   paramOfTransaction.CourceOpen);
                                break;
                        }
                    break;
            }

            return responseTransaq;
        }
    }
}
