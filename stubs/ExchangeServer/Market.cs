// The book-keeping of the crypto exchange stand-in: accounts with their keys and balances, the
// quotes of the pairs, orders, their fills and withdrawals, all from what was posted to it (a
// test posts the quotes and deposits, the connectors post orders, cancels and withdrawals).
// A limit order that crosses the quote, or a market order, fills at once at the quote; a resting
// order fills when a later quote crosses its price.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeServer
{
    public class ExchangeError : Exception
    {
        public ExchangeError(string message) : base(message)
        {
        }
    }

    public class Account
    {
        public string Key { get; set; }
        public string Secret { get; set; }
        private readonly Dictionary<string, decimal> _balances = new Dictionary<string, decimal>();

        /// <summary>
        /// Balances by currency (a copy)
        /// </summary>
        public Dictionary<string, decimal> Balances
        {
            get
            {
                lock (_balances)
                    return new Dictionary<string, decimal>(_balances);
            }
        }

        public decimal Balance(string currency)
        {
            lock (_balances)
                return _balances.TryGetValue(currency, out var balance) ? balance : 0;
        }

        internal void Add(string currency, decimal amount)
        {
            lock (_balances)
                _balances[currency] = Balance(currency) + amount;
        }
    }

    public class Ticker
    {
        public string Symbol { get; set; }
        public string Base { get; set; }
        public string Quote { get; set; }
        public decimal Bid { get; set; }
        public decimal Ask { get; set; }
        public decimal Last { get; set; }
        public DateTime Time { get; set; }
    }

    public class Order
    {
        public string Id { get; set; }
        public Account Account { get; set; }
        public string Symbol { get; set; }
        public bool IsBuy { get; set; }
        public bool IsMarket { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Filled { get; set; }
        public bool IsCancelled { get; set; }
        public DateTime Time { get; set; }

        public decimal Remaining => IsCancelled ? 0 : Quantity - Filled;
        public bool IsActive => !IsCancelled && Filled < Quantity;
    }

    public class Trade
    {
        public string Id { get; set; }
        public Order Order { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public DateTime Time { get; set; }
    }

    public class Withdrawal
    {
        public string Id { get; set; }
        public Account Account { get; set; }
        public string Currency { get; set; }
        public decimal Amount { get; set; }
        public string Address { get; set; }
        public string Tag { get; set; }
    }

    public class Market
    {
        private int _lastId = 1000;
        private readonly object _lock = new object();

        private readonly List<Account> _accounts = new List<Account>();
        private readonly List<Ticker> _tickers = new List<Ticker>();
        private readonly List<Order> _orders = new List<Order>();
        private readonly List<Trade> _trades = new List<Trade>();
        private readonly List<Withdrawal> _withdrawals = new List<Withdrawal>();

        // copies, for the exchanges' answers and the tests, while requests go on
        public List<Account> Accounts => Copy(_accounts);
        public List<Ticker> Tickers => Copy(_tickers);
        public List<Order> Orders => Copy(_orders);
        public List<Trade> Trades => Copy(_trades);
        public List<Withdrawal> Withdrawals => Copy(_withdrawals);

        private List<T> Copy<T>(List<T> list)
        {
            lock (_lock)
                return list.ToList();
        }

        private string NextId() => (++_lastId).ToString();

        /// <summary>
        /// Money comes into an account (the account is opened with its key pair if it is new)
        /// </summary>
        public void Deposit(string key, string secret, string currency, decimal amount)
        {
            lock (_lock)
            {
                var account = _accounts.FirstOrDefault(a => a.Key == key);
                if (account == null)
                    _accounts.Add(account = new Account { Key = key, Secret = secret });
                currency = currency.ToUpper();
                account.Add(currency, amount);
            }
        }

        /// <summary>
        /// A new quote of a pair; resting orders that it crosses fill at their price
        /// </summary>
        public void Quote(string symbol, string baseCurrency, string quoteCurrency, decimal bid, decimal ask)
        {
            lock (_lock)
            {
                var ticker = _tickers.FirstOrDefault(t => t.Symbol == symbol);
                if (ticker == null)
                    _tickers.Add(ticker = new Ticker { Symbol = symbol, Base = baseCurrency, Quote = quoteCurrency });
                ticker.Bid = bid;
                ticker.Ask = ask;
                ticker.Time = DateTime.UtcNow;
                foreach (var order in _orders.Where(o => o.Symbol == symbol && o.IsActive && Crosses(o, ticker)).ToList())
                    Fill(order, ticker, order.Price);
            }
        }

        public Account Find(string key)
        {
            lock (_lock)
                return _accounts.FirstOrDefault(a => a.Key == key) ?? throw new ExchangeError("Invalid key " + key);
        }

        public Ticker Pair(string symbol)
        {
            lock (_lock)
                return _tickers.FirstOrDefault(t => string.Equals(t.Symbol, symbol, StringComparison.OrdinalIgnoreCase))
                       ?? throw new ExchangeError("Invalid pair " + symbol);
        }

        private static bool Crosses(Order order, Ticker ticker)
        {
            if (order.IsBuy)
                return ticker.Ask > 0 && (order.IsMarket || order.Price >= ticker.Ask);
            return ticker.Bid > 0 && (order.IsMarket || order.Price <= ticker.Bid);
        }

        /// <summary>
        /// A new order; it is refused when the account lacks the money for it
        /// </summary>
        public Order Place(Account account, string symbol, bool isBuy, decimal quantity, decimal price, bool isMarket)
        {
            lock (_lock)
            {
                var ticker = Pair(symbol);
                if (quantity <= 0)
                    throw new ExchangeError("Invalid quantity");
                if (!isMarket && price <= 0)
                    throw new ExchangeError("Invalid price");
                // Nothing is held back for an open order here, unlike an exchange, which reserves
                // the funds; a resting order is checked against the balance only when placed.
                var cost = isBuy ? quantity * (isMarket ? ticker.Ask : price) : quantity;
                if (account.Balance(isBuy ? ticker.Quote : ticker.Base) < cost)
                    throw new ExchangeError("Insufficient funds");
                var order = new Order
                {
                    Id = NextId(), Account = account, Symbol = ticker.Symbol, IsBuy = isBuy, IsMarket = isMarket,
                    Price = isMarket ? 0 : price, Quantity = quantity, Time = DateTime.UtcNow
                };
                _orders.Add(order);
                if (Crosses(order, ticker))
                    Fill(order, ticker, order.IsBuy ? ticker.Ask : ticker.Bid);
                else if (isMarket)
                    throw new ExchangeError("No quote for a market order");
                return order;
            }
        }

        private void Fill(Order order, Ticker ticker, decimal price)
        {
            // An order always fills whole in one trade here, unlike an exchange, where it can fill
            // in parts against the book.
            var quantity = order.Quantity - order.Filled;
            order.Filled = order.Quantity;
            ticker.Last = price;
            _trades.Add(new Trade { Id = NextId(), Order = order, Price = price, Quantity = quantity, Time = DateTime.UtcNow });
            var sign = order.IsBuy ? 1 : -1;
            order.Account.Add(ticker.Base, sign * quantity);
            order.Account.Add(ticker.Quote, -sign * quantity * price);
        }

        public Order Cancel(Account account, string id)
        {
            lock (_lock)
            {
                var order = _orders.FirstOrDefault(o => o.Id == id && o.Account == account) ?? throw new ExchangeError("Order not found " + id);
                if (!order.IsActive)
                    throw new ExchangeError("Order is not active " + id);
                order.IsCancelled = true;
                return order;
            }
        }

        public List<Order> OrdersOf(Account account)
        {
            lock (_lock)
                return _orders.Where(o => o.Account == account).ToList();
        }

        public List<Trade> TradesOf(Account account)
        {
            lock (_lock)
                return _trades.Where(t => t.Order.Account == account).ToList();
        }

        /// <summary>
        /// Sends money off the exchange; it is refused past the balance or without an address
        /// </summary>
        public Withdrawal Withdraw(Account account, string currency, decimal amount, string address, string tag)
        {
            lock (_lock)
            {
                currency = currency.ToUpper();
                if (string.IsNullOrEmpty(address))
                    throw new ExchangeError("Invalid address");
                if (amount <= 0 || account.Balance(currency) < amount)
                    throw new ExchangeError("Insufficient funds");
                // The whole amount leaves the balance with no fee taken, unlike exchanges, which
                // usually charge one.
                account.Add(currency, -amount);
                var withdrawal = new Withdrawal { Id = NextId(), Account = account, Currency = currency, Amount = amount, Address = address, Tag = tag };
                _withdrawals.Add(withdrawal);
                return withdrawal;
            }
        }

        /// <summary>
        /// The address of an account's wallet for a currency
        /// </summary>
        public static string DepositAddress(Account account, string currency)
        {
            return currency.ToUpper() + "-" + account.Key;
        }
    }
}
