/*
 * Builds the XML command strings that the adapter sends to its trading connector: connect and
 * disconnect, server queries, market data subscriptions and unsubscriptions, candle history, new
 * orders, stop orders, cancellations and client or security queries. Each method inserts its
 * arguments into a fixed template and returns the result as a string. The class holds no fields,
 * so calls are independent and can come in any order. Securities are addressed either by a numeric
 * secid or by a board plus seccode pair, and most commands have an overload or twin method for
 * each form. The two order builders share ReplaceChar to format prices with a dot as the decimal
 * separator.
 */
namespace Adapter.TransaqConnector.Model
{
    using LogicServerHistory = Adapter.Logic.LogicServerHistory;
    using BelbeNor;
    using BelbeNor.Table;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Stateless builder: every method only composes text, except SubscribeManyQuotations, which
    /// also writes a trace log entry.
    /// </summary>
    public class TransaqCommands
    {
        /// <summary>
        /// Подключение к серверу по логину, паролю, адресу и порту из настроек
        /// </summary>
        public string Connect(string login, string password, string host, int port)
        {
            return "<command id='connect'><login>" + login + "</login><password>" + password + "</password><host>"
                + host + "</host><port>" + port + "</port></command>";
        }

        public string Disconnect()
        {
            return @"<command id='disconnect'/>";
        }

        public string ServerStatus()
        {
            return @"<command id='server_status'/>";
        }

        public string GetServtimeDifference()
        {
            return @"<command id='get_servtime_difference'/>";
        }

        public string SubscribeQuotations(int secid)
        {
            // The line breaks and indentation spaces inside the literal become part of the command
            // text. The board and seccode overload below has the same layout.
            return "<command id='subscribe'>\r\n                                   <quotations>\r\n                                        <security>\r\n                                            <secid>"
                + secid + "</secid>\r\n                                        </security>\r\n                                   </quotations>\r\n                                </command>";
        }

        public string SubscribeQuotations(string seccode, string board)
        {
            return "<command id='subscribe'>\r\n                                   <quotations>\r\n                                        <security>\r\n                                            <board>"
                + board + "</board>\r\n                                            <seccode>"
                + seccode + "</seccode>\r\n                                        </security>\r\n                                   </quotations>\r\n                                </command>";
        }

        public string SubscribeManyQuotations(System.Collections.Generic.List<ISecurity> secs)
        {
            // Opens one subscribe command and adds a security element per list entry, using
            // ClassCode as the board. An empty list yields a quotations element with no
            // securities.
            var connectString = "<command id='subscribe'><quotations>";
            foreach (var sec in secs)
                connectString += "<security><board>" + sec.ClassCode
                + "</board><seccode>" + sec.Seccode + "</seccode>" + "</security>";
            connectString += "</quotations></command>";
            // The finished command is traced so that the exact text sent for a batch subscription
            // can be checked in the log.
            LastLog.logger.Trace("Data -> SubscribeManyQuotations -> " + connectString);
            return connectString;
        }

        public string SubscribeAllTrades(int secid)
        {
            return "<command id='subscribe'><alltrades><security><secid>" + secid + "</secid></security></alltrades></command>";
        }

        public string SubscribeAllTrades(string seccode, string board)
        {
            return "<command id='subscribe'><alltrades><security><board>"
                + board + "</board><seccode>"
                + seccode + "</seccode></security></alltrades></command>";
        }

        public string SubscribeQuotes(int secid)
        {
            return "<command id='subscribe'><quotes><security><secid>" + secid + "</secid></security></quotes></command>";
        }

        public string SubscribeQuotes(string seccode, string board)
        {
            return @"<command id='subscribe'><quotes><security><board>" +
                board + "</board><seccode>" + seccode + "</seccode></security></quotes></command>";
        }

        public string SubscribeTick(System.Collections.Generic.List<LogicServerHistory.InstrumentsTicks> secList, bool isAllTick)
        {
            // Picks the first InstrumentsTicks entry whose isAllTick matches the requested mode
            // and works on its SecList. Lists for both modes can sit side by side in secList.
            var tick = secList.Find((LogicServerHistory.InstrumentsTicks qwe) => qwe.isAllTick == isAllTick).SecList;
            // With no instruments in the chosen entry there is nothing to subscribe, and the
            // caller gets null instead of an empty command.
            if (tick.Count == 0) return null;
            // Each instrument contributes its own fragment through GetTicksCommand. The fragments
            // are joined in list order inside a single subscribe_ticks command.
            string connectString = "<command id=\"subscribe_ticks\">" + tick[0].GetTicksCommand(isAllTick);
            for (int i = 1; i < tick.Count; i++)
            {
                connectString += tick[i].GetTicksCommand(isAllTick);
            }
            connectString += "</command>";
            return connectString;
        }

        public string SubscribeTick(ISecurity item, long lastTick, bool isAllTick)
        {
            // Resumes ticks for one security from trade number lastTick. Trades are always
            // excluded, and include_quotes gets the text form of isAllTick.
            return $"<command id=\"subscribe_ticks\"><security><board>{item.ClassCode}</board>" +
                $"<seccode>{item.Seccode}</seccode><tradeno1>{lastTick}</tradeno1>" +
                $"<include_trades>false</include_trades><include_quotes>{isAllTick}</include_quotes></security></command>";
        }

        public string UnsubscribeQuotations(int secid)
        {
            return "<command id='unsubscribe'><quotations><security><secid>" + secid + "</secid></security></quotations></command>";
        }
        public string UnsubscribeQuotationsBoardSeccode(string board, string seccode)
        {
            return "<command id='unsubscribe'><quotations><security><board>" + board
                + "</board><seccode>" + seccode
                + "</seccode></security></quotations></command>";
        }

        public string UnsubscribeAllTrades(int secid)
        {
            return "<command id='unsubscribe'><alltrades><security><secid>" + secid + "</secid></security></alltrades></command>";
        }

        public string UnsubscribeAllTradesBoardSeccode(string board, string seccode)
        {
            return "<command id='unsubscribe'><alltrades><security><board>" + board
                + "</board><seccode>" + seccode
                + "</seccode></security></alltrades></command>";
        }

        public string UnsubscribeQuotes(int secid)
        {
            return "<command id='unsubscribe'><quotes><security><secid>" + secid + "</secid></security></quotes></command>";
        }
        public string UnsubscribeQuotesBoardSeccode(string board, string seccode)
        {
            return "<command id='unsubscribe'><quotes><security><board>" + board
                + "</board><seccode>" + seccode + "</seccode></security></quotes></command>";
        }

        public string GetHistoryDate(int secid, int timeframe, int countCandle, string flag)
        {
            // Asks for countCandle candles of period timeframe. Reset stays false, and flag is
            // passed as the anchor id that the request is built around.
            return "<command id='gethistorydata'>" +
                "<security><secid>" + secid + "</secid></security>\r\n" +
                "<period>" + timeframe + "</period>" +
                "<count>" + countCandle + "</count>" +
                "<reset>false</reset>" +
                "<anchor_id>" + flag + "</anchor_id></command>";
        }

        public string GetHistoryDateBoardSeccode(string board, string seccode, int timeframe, int countCandle, string flag)
        {
            // Same request as GetHistoryDate, but the security is named by board and seccode
            // instead of secid.
            return "<command id='gethistorydata'>" +
                "<security>" +
                "<board>" + board + "</board>" +
                "<seccode>" + seccode + "</seccode>" +
                "</security>\r\n" +
                "<period>" + timeframe + "</period>" +
                "<count>" + countCandle + "</count>" +
                "<reset>false</reset>" +
                "<anchor_id>" + flag + "</anchor_id></command>";
        }

        public string MakeOrderToMarket(int secid, string seccode, string permit)
        {
            MessageBox.Show(seccode + "\r\n Заявка была введена успешно", "Сообщение");
            return null;
        }

        public string NewOrderBoardSeccode(bool marketOrLimit, bool useCredit, int secid
            , string board, string seccode, string client, double quantity, double price
            , char oper, string flag, bool isUnion)
        {
            string newLine = Environment.NewLine;
            // The yield tag is added only when marketOrLimit is true. The credit and union tags
            // work the same way and are left empty when their flag is false. The union element
            // carries the seccode itself.
            string yieldTag = marketOrLimit ? "<yield>false</yield>" : "";
            string creditTag = useCredit ? "<usecredit>true</usecredit>" : "";
            string unionTag = isUnion ? "<union>" + seccode + "</union>" : "";
            // Tags go out in a fixed order: security, client, optional union, price, quantity,
            // optional yield and credit, side, then broker reference. Quantity uses plain
            // ToString, while price goes through ReplaceChar.
            string connectString = string.Concat(new string[]
            {
                "<command id=\"neworder\">"
                , "<security><board>", board, "</board><seccode>", seccode, "</seccode></security>"
                , "<client>", client, "</client>" + newLine
                , unionTag
                , "<price>", ReplaceChar(price), "</price>"
                , "<quantity>", quantity.ToString(), "</quantity>"
                , yieldTag,  creditTag
                , "<buysell>", oper.ToString(), "</buysell>"
                ,  "<brokerref>", flag, "</brokerref>"
                , "</command>"
            });

            return connectString;

        }
        /// <summary>
        /// Turns a double into text with a dot as the decimal separator and always shows a
        /// fractional part. For example, 12.5 printed as "12,5" under a comma culture becomes
        /// "12.5", and 100 becomes "100.0".
        /// </summary>
        public string ReplaceChar(double price)
        {
            string text = Convert.ToString(price);
            if (text.IndexOf(',') != -1)
            {
                text = text.Replace(',', '.');
            }
            // A whole number has no separator at all, so ".0" is appended to keep the value in
            // decimal form.
            if (text.IndexOf('.') == -1)
            {
                text += ".0";
            }
            return text;
        }

        public string NewStopOrderBoardSeccode(bool marketOrLimit, bool useCredit, string board
            , string seccode, string client, double quantity, char oper, string flag
            , double priceActivationStop, double priceOrderStop
            , string priceActivationProfit, string priceOrder
            , string spread, bool isUnion)
        {
            var newLine = Environment.NewLine;
            var marketOrder = marketOrLimit ? "<yield>false</yield>" : "";
            var useCredits = useCredit ? "<usecredit>true</usecredit>" : "";
            var isUnions = isUnion ? "<union>" + seccode + "</union>" : "";
            // Stop prices are always formatted. The take-profit inputs arrive as strings, where an
            // empty string means the value is not set.
            string sop = ReplaceChar(priceActivationStop);
            string oop = ReplaceChar(priceOrderStop);
            // A set spread goes through ReplaceChar, and a trailing ".0" is then cut off. For
            // example, "2" becomes "2.0" and then "2", while "0.5" stays "0.5".
            string spredUse = spread == "" ? "" : ReplaceChar(Convert.ToDouble(spread));
            if (spredUse.EndsWith(".0"))
            {
                spredUse = spredUse.Substring(0, spredUse.Length - 2);
            }
            // An empty take-profit order price or activation price falls back to "0.0".
            string py = priceOrder == "" ? "0.0" : ReplaceChar(Convert.ToDouble(priceOrder));
            string pya = priceActivationProfit == "" ? "0.0" : ReplaceChar(Convert.ToDouble(priceActivationProfit));
            string connectString = null;
            // The inputs select one of three forms. A spread gives a combined stop loss and take
            // profit. An order price without a spread gives a take profit only. When both are
            // empty, the result is a stop loss only.
            if (spredUse != "")
            {
                // Combined form: quantity, credit and spread sit in the takeprofitstoploss block,
                // and both blocks reuse the same market content.
                connectString = "<command id=\"newstoporder\"><security><board>" + board + "</board><seccode>" + seccode
                    + "</seccode></security>\r\n" + isUnions + "\r\n" +
                            "<client>" + client + "</client>\r\n" + "<buysell>" + oper + "</buysell>\r\n"
                            + "<stoploss><activationprice>" + sop + "</activationprice>\r\n" +
                            "<orderprice>" + oop + "</orderprice>\r\n" +
                            "<market> " + marketOrder + "</market>\r\n" +
                            "</stoploss>" +
                            "<takeprofitstoploss><quantity>" + quantity + "</quantity>\r\n" + useCredits +
                            "<spread>" + spredUse + "</spread>\r\n" + "<activationprice>" + pya + "</activationprice>\r\n" +
                            "<orderprice>" + py + "</orderprice>\r\n" + "<market>" + marketOrder + "</market>\r\n" +
                            "</takeprofitstoploss><BrokerRef>" + flag + "</BrokerRef></command>";
            }
            else if (priceOrder != "")
            {
                // Take-profit form: quantity and credit sit at the top level, and the stop loss
                // prices sop and oop are not used.
                connectString = "<command id=\"newstoporder\"><security><board>" + board + "</board><seccode>" + seccode
                    + "</seccode></security>"
                    + isUnions
                    + "<client>" + client + "</client>"
                    + "<quantity>" + quantity + "</quantity>" + useCredits
                    + "<buysell>" + oper + "</buysell>"
                    + "<takeprofit>" + "<activationprice>" + pya + "</activationprice>"
                    + "<orderprice>" + py + "</orderprice>" + "<market>" + marketOrder
                    + "</market>" + "</takeprofit>"
                    + "<BrokerRef>" + flag + "</BrokerRef>" + "</command>";
            }
            else
            {
                // Stop-loss form: only the activation and order stop prices are sent, and pya, py
                // and spread are ignored.
                connectString = "<command id=\"newstoporder\"><security><board>" + board + "</board>" +
                    "<seccode>" + seccode + "</seccode>" + "</security>" +
                    isUnions + "<client>" + client + "</client>" +
                    "<quantity>" + quantity + "</quantity>" + useCredits +
                    "<buysell>" + oper + "</buysell>" + "<stoploss>" + "<activationprice>" + sop +
                    "</activationprice>" + "<orderprice>" + oop + "</orderprice>" + "<market>" +
                    marketOrder + "</market>" + "</stoploss>" + "<BrokerRef>" + flag + "</BrokerRef>" + "</command>";
            }
            return connectString;
        }

        public string CancelOrder(string id)
        {
            // The id is the transaction id of the order, passed through as given. CancelStopOrder
            // uses the same layout for stop orders.
            return "<command id='cancelorder'><transactionid>" + id + "</transactionid></command>";
        }

        public string CancelStopOrder(string id)
        {
            return "<command id='cancelstoporder'><transactionid>" + id + "</transactionid></command>";
        }

        public string GetFortsPosion(string client)
        {
            return "<command id=\"get_forts_position\"><client>" + client + "</client></command>";
        }

        public string GetClientLimtis(string client)
        {
            // Both client queries take just the client code and share the same layout.
            return "<command id=\"get_client_limits\"><client>" + client + "</client></command>";
        }

        public string GetSecurities()
        {
            return "<command id='get_securities'/>";
        }

        public string GetMarkets()
        {
            return "<command id='get_markets'/>";
        }

        public string GetSecutitiesInfo(int secid)
        {
            return "<command id='get_securities_info'><secid>" + secid + "</secid></command>";
        }

        public string GetSecutitiesInfoBoardSeccode(string market, string seccode)
        {
            // This form puts seccode before board, while the secid overload above sends only the
            // secid.
            return "<command id=\"get_securities_info\">" +
                "<seccode>" + seccode + "</seccode>" +
                "<board>" + market + "</board></command>";
        }
    }
}
