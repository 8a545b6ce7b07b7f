// Stand-in for the IB TWS API client (IBApi): the contract, order and execution records and a client
// socket that, with no TWS here, answers every request as a disconnected server (error 504).
using System.Collections.Generic;
using System.Net.Sockets;

namespace IBApi
{
    public class TagValue
    {
        public TagValue()
        {
        }

        public TagValue(string tag, string value)
        {
            Tag = tag;
            Value = value;
        }

        public string Tag { get; set; }

        public string Value { get; set; }
    }

    public class Contract
    {
        public int ConId { get; set; }
        public string Symbol { get; set; }
        public string SecType { get; set; }
        public string LastTradeDateOrContractMonth { get; set; }
        public double Strike { get; set; }
        public string Right { get; set; }
        public string Multiplier { get; set; }
        public string Exchange { get; set; }
        public string PrimaryExch { get; set; }
        public string Currency { get; set; }
        public string LocalSymbol { get; set; }
        public string TradingClass { get; set; }
    }

    public class Order
    {
        public int OrderId { get; set; }
        public string Action { get; set; }
        public double TotalQuantity { get; set; }
        public string OrderType { get; set; }
        public double LmtPrice { get; set; }
        public double AuxPrice { get; set; }
        public string Tif { get; set; }
        public string OrderRef { get; set; }
        public string Account { get; set; }
        public int RefFuturesConId { get; set; }
        public string FaProfile { get; set; }
    }

    public class OrderState
    {
        public string Status { get; set; }
    }

    public class Execution
    {
        public int OrderId { get; set; }
        public string ExecId { get; set; }
        public string Time { get; set; }
        public string AcctNumber { get; set; }
        public string Exchange { get; set; }
        public string Side { get; set; }
        public double Shares { get; set; }
        public double Price { get; set; }
        public string OrderRef { get; set; }
    }

    public class ExecutionFilter
    {
        public int ClientId { get; set; }
        public string AcctCode { get; set; }
    }

    /// <summary>
    /// Ответы TWS клиенту
    /// </summary>
    public interface EWrapper
    {
        void error(int id, int errorCode, string errorMsg);
        void connectionClosed();
        void nextValidId(int orderId);
        void currentTime(long time);
        void tickPrice(int tickerId, int field, double price, int canAutoExecute);
        void orderStatus(int orderId, string status, double filled, double remaining, double avgFillPrice,
            int permId, int parentId, double lastFillPrice, int clientId, string whyHeld);
        void openOrder(int orderId, Contract contract, Order order, OrderState orderState);
        void execDetails(int reqId, Contract contract, Execution execution);
        void position(string account, Contract contract, double pos, double avgCost);
        void updateAccountValue(string key, string value, string currency, string accountName);
    }

    /// <summary>
    /// Клиент TWS: открывает сокет к TWS; без TWS каждый запрос получает ответ error 504 (нет подключения)
    /// </summary>
    public class EClientSocket
    {
        private readonly EWrapper _wrapper;
        private TcpClient _client;

        public EClientSocket(EWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        public bool IsConnected()
        {
            return _client != null && _client.Connected;
        }

        public virtual void eConnect(string host, int port, int clientId)
        {
            try
            {
                // Only the TCP socket is opened, with no handshake. No nextValidId or other
                // callback follows a successful connect, whereas TWS answers a connection with
                // nextValidId.
                _client = new TcpClient(host, port);
            }
            catch (SocketException)
            {
                _client = null;
                _wrapper.error(-1, 502, "Couldn't connect to TWS");
            }
        }

        public virtual void eDisconnect()
        {
            _client?.Close();
            _client = null;
            _wrapper.connectionClosed();
        }

        /// <summary>
        /// Every request reports 504 even while the socket is open, and nothing is written to it.
        /// The IB client sends requests to TWS and reports 504 only when disconnected.
        /// </summary>
        private void NotConnected(int id)
        {
            _wrapper.error(id, 504, "Not connected");
        }

        public virtual void placeOrder(int id, Contract contract, Order order)
        {
            NotConnected(id);
        }

        public virtual void cancelOrder(int id)
        {
            NotConnected(id);
        }

        public virtual void reqMktData(int tickerId, Contract contract, string genericTickList, bool snapshot,
            List<TagValue> mktDataOptions)
        {
            NotConnected(tickerId);
        }

        public virtual void reqOpenOrders()
        {
            NotConnected(-1);
        }

        public virtual void reqAutoOpenOrders(bool autoBind)
        {
            NotConnected(-1);
        }

        public virtual void reqExecutions(int reqId, ExecutionFilter filter)
        {
            NotConnected(reqId);
        }

        public virtual void reqCurrentTime()
        {
            NotConnected(-1);
        }

        public virtual void reqPositions()
        {
            NotConnected(-1);
        }
    }
}
