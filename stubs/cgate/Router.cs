// Stand-in for the CGate router and the FORTS exchange behind it, which are host programs and a
// server that are not rebuilt here. Orders posted through a publisher (FutAddOrder, FutDelOrder)
// go into one order book per instrument: an order matches the resting orders of the other side
// whose price it reaches, at their price, oldest first; what remains of an order without a price
// is withdrawn; an order of no amount is refused and leaves no row. Each posted message gets a
// reply with its UserId on the connection's reply listener: code 0 if taken, else 1 and the reason.
// Each connection gets the rows of its own orders, deals and positions on its FORTS_FUTTRADE_REPL
// and FORTS_POS_REPL listeners, and every connection the instruments that orders name
// (FORTS_FUTINFO_REPL) and the firm's clients with their money (FORTS_PART_REPL; the broker's
// deposit opens a client, Deposit), as replication stream rows with the streams' schemes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ru.micexrts.cgate.message;

// тесты - брокер, который открывает клиентов фирмы (Router.Deposit)
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace ru.micexrts.cgate
{
    internal static class Router
    {
        private class Order
        {
            public Connection Connection;
            public long Id;
            public int IsinId, Dir, Amount, Rest, ExtId;
            public double Price;
            public string ClientCode, Comment;
        }

        private class Position
        {
            public int Pos, Buys, Sells;
            public double Volume;
        }

        private static readonly string[] FutInstruments = { "replID", "isin_id", "short_isin", "isin" };
        private static readonly string[] OrdersLog = { "replID", "id_ord", "isin_id", "amount", "amount_rest", "price", "moment", "dir", "action", "client_code", "comment", "ext_id" };
        private static readonly string[] Deal = { "id_deal", "isin_id", "amount", "id_ord_buy", "id_ord_sell", "price", "moment", "code_buy", "code_sell", "comment_buy", "comment_sell" };
        private static readonly string[] PositionRow = { "replID", "isin_id", "client_code", "pos", "buys_qty", "sells_qty", "waprice" };
        private static readonly string[] Part = { "replID", "client_code", "money_amount", "money_free" };

        private static readonly object Lock = new object();
        private static readonly List<Connection> Connections = new List<Connection>();
        private static readonly Dictionary<string, int> Isins = new Dictionary<string, int>();
        private static readonly Dictionary<string, double> Clients = new Dictionary<string, double>();
        private static readonly List<Order> Book = new List<Order>();
        private static readonly Dictionary<Tuple<Connection, string, int>, Position> Positions = new Dictionary<Tuple<Connection, string, int>, Position>();
        private static long _replId, _lastOrder = 1000000, _lastDeal = 1000000;

        /// <summary>Поток подключения, по которому роутер отвечает на сообщения (слушатель p2mqreply)</summary>
        internal const string Replies = "p2mqreply";

        /// <summary>Схема потока: таблицы, которые присылает роутер</summary>
        public static SchemeDesc GetScheme(string stream)
        {
            var scheme = new SchemeDesc();
            switch (stream)
            {
                case "FORTS_FUTINFO_REPL":
                    scheme.messages.Add(new MessageDesc("fut_instruments", FutInstruments));
                    break;
                case "FORTS_FUTTRADE_REPL":
                    scheme.messages.Add(new MessageDesc("orders_log", OrdersLog));
                    scheme.messages.Add(new MessageDesc("deal", Deal));
                    break;
                case "FORTS_POS_REPL":
                    scheme.messages.Add(new MessageDesc("position", PositionRow));
                    break;
                case "FORTS_PART_REPL":
                    scheme.messages.Add(new MessageDesc("part", Part));
                    break;
                default:
                    return null;
            }
            return scheme;
        }

        public static void Open(Connection connection)
        {
            lock (Lock)
                if (!Connections.Contains(connection))
                    Connections.Add(connection);
        }

        public static void Close(Connection connection)
        {
            lock (Lock)
                Connections.Remove(connection);
        }

        /// <summary>Открытый поток инструментов получает известные инструменты, поток клиентов - клиентов фирмы</summary>
        public static void Opened(Connection connection, string stream)
        {
            lock (Lock)
            {
                if (stream == "FORTS_FUTINFO_REPL")
                    foreach (var isin in Isins)
                        connection.Enqueue(stream, Row("fut_instruments", FutInstruments, ++_replId, isin.Value, isin.Key, isin.Key));
                if (stream == "FORTS_PART_REPL")
                    foreach (var client in Clients)
                        connection.Enqueue(stream, Row("part", Part, ++_replId, client.Key, client.Value, client.Value));
            }
        }

        /// <summary>Брокер вносит деньги клиента (новый клиент становится клиентом фирмы); подключения получают его строку</summary>
        internal static void Deposit(string clientCode, double money)
        {
            lock (Lock)
            {
                Clients[clientCode] = (Clients.TryGetValue(clientCode, out var old) ? old : 0) + money;
                foreach (var c in Connections)
                    c.Enqueue("FORTS_PART_REPL", Row("part", Part, ++_replId, clientCode, Clients[clientCode], Clients[clientCode]));
            }
        }

        public static void Post(Connection connection, DataMessage msg)
        {
            lock (Lock)
            {
                string refusal = null;
                if (msg.MsgName == "FutAddOrder")
                    refusal = Add(connection, msg);
                else if (msg.MsgName == "FutDelOrder")
                {
                    var id = Convert.ToInt64(msg["order_id"]);
                    var order = Book.FirstOrDefault(o => o.Id == id && o.Connection == connection);
                    if (order != null)
                        Withdraw(order);
                    else
                        refusal = "no such order";
                }
                var reply = new DataMessage(msg.MsgName) { UserId = msg.UserId };
                reply["code"] = refusal == null ? 0 : 1;
                reply["message"] = refusal ?? "";
                connection.Enqueue(Replies, reply);
            }
        }

        /// <summary>Заявка в книгу; причина отказа или null</summary>
        private static string Add(Connection connection, DataMessage msg)
        {
            // биржа отвергает заявку без количества
            if (Convert.ToInt32(msg["amount"]) <= 0)
                return "no amount";
            var symbol = Convert.ToString(msg["isin"]);
            if (!Isins.TryGetValue(symbol, out var isinId))
            {
                Isins.Add(symbol, isinId = Isins.Count + 1);
                foreach (var c in Connections)
                    c.Enqueue("FORTS_FUTINFO_REPL", Row("fut_instruments", FutInstruments, ++_replId, isinId, symbol, symbol));
            }
            var order = new Order
            {
                Connection = connection, Id = ++_lastOrder, IsinId = isinId, Dir = Convert.ToInt32(msg["dir"]),
                Amount = Convert.ToInt32(msg["amount"]), Price = double.Parse(Convert.ToString(msg["price"] ?? "0"), CultureInfo.InvariantCulture),
                ClientCode = Convert.ToString(msg["client_code"]), Comment = Convert.ToString(msg["comment"]), ExtId = Convert.ToInt32(msg["ext_id"])
            };
            order.Rest = order.Amount;
            Book.Add(order);
            Log(order, 1);
            foreach (var maker in Book.Where(o => o != order && o.Rest > 0 && o.IsinId == isinId && o.Dir != order.Dir).ToList())
            {
                if (order.Rest == 0) break;
                if (order.Price > 0 && (order.Dir == 1 ? order.Price < maker.Price : order.Price > maker.Price)) continue;
                var amount = Math.Min(order.Rest, maker.Rest);
                maker.Rest -= amount;
                order.Rest -= amount;
                var buy = order.Dir == 1 ? order : maker;
                var sell = order.Dir == 1 ? maker : order;
                foreach (var side in new[] { buy, sell })
                {
                    Log(side, 2);
                    Move(side, amount, maker.Price);
                }
                _lastDeal++;
                // сделка приходит подключению каждой стороны с кодом клиента своей стороны (обеих, если подключение одно)
                foreach (var side in buy.Connection == sell.Connection ? new[] { buy } : new[] { buy, sell })
                {
                    var own = buy.Connection == sell.Connection ? null : side;
                    side.Connection.Enqueue("FORTS_FUTTRADE_REPL", Row("deal", Deal, _lastDeal, isinId, amount, buy.Id, sell.Id, maker.Price, DateTime.Now,
                        own != sell ? buy.ClientCode : "", own != buy ? sell.ClientCode : "", own != sell ? buy.Comment : "", own != buy ? sell.Comment : ""));
                }
            }
            if (order.Rest > 0 && order.Price <= 0)
                Withdraw(order);
            Book.RemoveAll(o => o.Rest == 0);
            return null;
        }

        private static void Withdraw(Order order)
        {
            Log(order, 0);
            order.Rest = 0;
            Book.Remove(order);
        }

        /// <summary>Строка журнала своих заявок: 1 - добавлена, 2 - сделка, 0 - снята</summary>
        private static void Log(Order order, int action)
        {
            order.Connection.Enqueue("FORTS_FUTTRADE_REPL", Row("orders_log", OrdersLog, ++_replId, order.Id, order.IsinId, order.Amount, order.Rest,
                order.Price, DateTime.Now, order.Dir, action, order.ClientCode, order.Comment, order.ExtId));
        }

        private static void Move(Order order, int amount, double price)
        {
            var key = Tuple.Create(order.Connection, order.ClientCode, order.IsinId);
            if (!Positions.TryGetValue(key, out var position))
                Positions.Add(key, position = new Position());
            position.Pos += order.Dir == 1 ? amount : -amount;
            if (order.Dir == 1) position.Buys += amount;
            else position.Sells += amount;
            position.Volume += (order.Dir == 1 ? 1 : -1) * amount * price;
            var waprice = position.Pos == 0 ? 0 : position.Volume / position.Pos;
            order.Connection.Enqueue("FORTS_POS_REPL", Row("position", PositionRow, ++_replId, order.IsinId, order.ClientCode, position.Pos,
                position.Buys, position.Sells, waprice));
        }

        private static StreamDataMessage Row(string table, string[] fields, params object[] values)
        {
            var row = new StreamDataMessage(0, table);
            for (var i = 0; i < fields.Length; i++)
                row.Set(fields[i], values[i]);
            return row;
        }
    }
}
