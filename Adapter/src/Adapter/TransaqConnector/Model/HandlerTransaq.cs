using System.Linq;
using Adapter.Config;

namespace Adapter.TransaqConnector.Model
{
    /// <summary>
    /// Команды коннектору с ответом сервера (result): строит команду TransaqCommands и отправляет ее
    /// </summary>
    internal static class HandlerTransaq
    {
        /// <summary>
        /// One command builder is shared by all calls.
        /// </summary>
        private static readonly TransaqCommands Commands = new TransaqCommands();

        public static string SendNewOrderSync(TransaqConnectorClass term, bool marketOrLimit, bool useCredit, int secid,
            string board, string seccode, string client, double quantity, double price, char oper, string flag, bool isUnion)
        {
            // Sends synchronously and returns the connector's reply text.
            return term.OConn.SendCommand(Commands.NewOrderBoardSeccode(marketOrLimit, useCredit, secid, board, seccode,
                client, quantity, price, oper, flag, isUnion));
        }

        public static string SendNewStopOrderSync(TransaqConnectorClass term, bool marketOrLimit, bool useCredit,
            string board, string seccode, string client, double quantity, char oper, double priceCurrent,
            double priceActivationStop, double priceOrderStop, string priceActivationProfit, string priceOrder,
            string flag, bool isUnion)
        {
            return term.OConn.SendCommand(Commands.NewStopOrderBoardSeccode(marketOrLimit, useCredit, board, seccode,
                client, quantity, oper, flag, priceActivationStop, priceOrderStop, priceActivationProfit, priceOrder,
                string.Empty, isUnion));
        }

        public static string DeleteOrderSync(TransaqConnectorClass term, long transactionId)
        {
            // The transaction id is sent as decimal text.
            return term.OConn.SendCommand(Commands.CancelOrder(transactionId.ToString()));
        }

        public static string DeleteStopOrderSync(TransaqConnectorClass term, long transactionId)
        {
            return term.OConn.SendCommand(Commands.CancelStopOrder(transactionId.ToString()));
        }

        /// <summary>
        /// Снимает все активные заявки клиента; ответ - на последнюю из них
        /// </summary>
        public static string DeleteAllOrdersSync(TransaqConnectorClass term, string client)
        {
            // With no matching orders the result is an empty string.
            var response = string.Empty;
            // Matches by client code and active status, and sends one cancel per order in
            // sequence.
            foreach (var order in term.GetOrders().Where(o => o.ClientCode == client && o.Status == ConfigTermins.Active))
                response = DeleteOrderSync(term, long.Parse(order.Number));
            return response;
        }

        public static string DeleteAllStopOrdersSync(TransaqConnectorClass term, string client)
        {
            var response = string.Empty;
            // Same as for orders: one cancel per active stop of the client, with an empty result
            // when there are none.
            foreach (var stop in term.GetStops().Where(s => s.ClientCode == client && s.Status == ConfigTermins.Active))
                response = DeleteStopOrderSync(term, long.Parse(stop.Number));
            return response;
        }
    }
}
