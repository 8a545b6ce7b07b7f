/*
 * Holds one order as a bindable object. Most setters store the value and raise OnPropertyChanged
 * with the property's name only when it differs from the stored one. Price and Quantity use a
 * difference test instead of !=. AnotherServer, IsOrderRefDel and DateTimeKill assign directly and
 * never notify.
 */
using System;
using System.Runtime.CompilerServices;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    public class OrderModel : ViewModelBase, IOrders {

        /// <summary>
        /// Plain flag with no change notification, so a view bound to it does not refresh when it
        /// is set.
        /// </summary>
        public bool AnotherServer { [MethodImpl(MethodImplOptions.NoInlining)]
        get { return _anotherServer; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _anotherServer = value; } }

        private bool _anotherServer;

        /// <summary>
        /// Backs DateTimeKill. It stays DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _dateTimeKill;

        private string _account;
        private string _symbol;
        private string _classCode;
        private string _number;
        private string _operation;
        private double _balance;
        private double _price;
        private double _quantity;
        private string _status;
        private DateTime _time;
        private string _clientCode;
        private string _id;
        private string _comment;
        private bool _isOrderRefDel;

        /// <summary>
        /// Another silent flag: setting it raises no event.
        /// </summary>
        public bool IsOrderRefDel { [MethodImpl(MethodImplOptions.NoInlining)]
        get { return _isOrderRefDel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isOrderRefDel = value; } }

        public string Comment { get { return _comment; } set { if (value != _comment) { _comment = value; OnPropertyChanged("Comment"); } } }

        public string Account { get { return _account; } set { if (value != _account) { _account = value; OnPropertyChanged("Account"); } } }

        public string Symbol { get { return _symbol; } set { if (value != _symbol) { _symbol = value; OnPropertyChanged("Symbol"); } } }

        public string ClassCode { get { return _classCode; } set { if (value != _classCode) { _classCode = value; OnPropertyChanged("ClassCode"); } } }

        public string Number { get { return _number; } set { if (value != _number) { _number = value; OnPropertyChanged("Number"); } } }

        public string Operation { get { return _operation; } set { if (value != _operation) { _operation = value; OnPropertyChanged("Operation"); } } }

        public double Balance { get { return _balance; } set { if (value != _balance) { _balance = value; OnPropertyChanged("Balance"); } } }

        /// <summary>
        /// double.Epsilon is the smallest positive double, so this acts almost as an exact test.
        /// For example, 10.5 to 10.5 raises nothing, and 10.5 to 10.50001 raises "Price".
        /// </summary>
        public double Price { get { return _price; } set { if (Math.Abs(value - _price) > double.Epsilon) { _price = value; OnPropertyChanged("Price"); } } }

        public double Quantity { get { return _quantity; } set { if (Math.Abs(value - _quantity) > double.Epsilon) { _quantity = value; OnPropertyChanged("Quantity"); } } }

        public string Status { get { return _status; } set { if (value != _status) { _status = value; OnPropertyChanged("Status"); } } }

        /// <summary>
        /// DateTime != compares ticks only, so a value that differs only in Kind counts as
        /// unchanged and raises nothing.
        /// </summary>
        public DateTime Time { get { return _time; } set { if (value != _time) { _time = value; OnPropertyChanged("Time"); } } }

        public string ClientCode { get { return _clientCode; } set { if (value != _clientCode) { _clientCode = value; OnPropertyChanged("ClientCode"); } } }

        public string Id { get { return _id; } set { if (value != _id) { _id = value; OnPropertyChanged("Id"); } } }

        /// <summary>
        /// Assigns without comparing or notifying, unlike Time above.
        /// </summary>
        public DateTime DateTimeKill { get { return _dateTimeKill; } set { _dateTimeKill = value; } }
    }
}
