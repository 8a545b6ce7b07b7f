/*
 * Holds one order's data as settable properties and exposes it through IOrders on top of
 * ViewModelBase. Each setter passes the new value, its backing field by reference and the
 * property's name to the inherited SetValue, so all writes take that one path. The class adds no
 * logic, validation or conversion of its own.
 */
using BelbeNor;
using BelbeNor.Table;
using System;

namespace Adapter.Plaza2.Model
{
    public class OrderCGateModel : ViewModelBase, IOrders
    {
        /// <summary>
        /// Until they are assigned, the bool field is false, DateTime fields are DateTime.MinValue,
        /// doubles are 0 and strings are null, so readers must allow for an order that is only
        /// partly filled in.
        /// </summary>
        private bool _AnotherServer;
        private DateTime _DateTimeKill;
        private string _number;
        private string _classCode;
        private string _symbol;
        private string _account;
        private string _clientCode;
        private string _status;
        private string _operation;
        private DateTime _time;
        private double _balance;
        private double _price;
        private double _quantity;
        private string _result;
        private string _comment;
        private string _id;

        /// <summary>
        /// The name strings are plain literals rather than nameof, so renaming a property still
        /// passes its old name to SetValue unless the literal is changed by hand.
        /// </summary>
        public bool AnotherServer { get { return _AnotherServer; } set { SetValue(value, ref _AnotherServer, "AnotherServer"); } }
        public DateTime DateTimeKill { get { return _DateTimeKill; } set { SetValue(value, ref _DateTimeKill, "DateTimeKill"); } }
        public string Comment { get { return _comment; } set { SetValue(value, ref _comment, "Comment"); } }
        public string Id { get { return _id; } set { SetValue(value, ref _id, "Id"); } }
        public string Number { get { return _number; } set { SetValue(value, ref _number, "Number"); } }
        public string ClassCode { get { return _classCode; } set { SetValue(value, ref _classCode, "ClassCode"); } }
        public string Symbol { get { return _symbol; } set { SetValue(value, ref _symbol, "Symbol"); } }
        public string Account { get { return _account; } set { SetValue(value, ref _account, "Account"); } }
        public string ClientCode { get { return _clientCode; } set { SetValue(value, ref _clientCode, "ClientCode"); } }

        /// <summary>
        /// Статус заявки
        /// </summary>
        public string Status { get { return _status; } set { SetValue(value, ref _status, "Status"); } }

        /// <summary>
        /// Операция
        /// </summary>
        public string Operation { get { return _operation; } set { SetValue(value, ref _operation, "Operation"); } }

        /// <summary>
        /// Время выставления
        /// </summary>
        public DateTime Time { get { return _time; } set { SetValue(value, ref _time, "Time"); } }
        /// <summary>
        /// Balance, Price and Quantity are doubles, so values produced by arithmetic can carry
        /// binary rounding and should not be compared for exact equality.
        /// </summary>
        public double Balance { get { return _balance; } set { SetValue(value, ref _balance, "Balance"); } }
        public double Price { get { return _price; } set { SetValue(value, ref _price, "Price"); } }
        public double Quantity { get { return _quantity; } set { SetValue(value, ref _quantity, "Quantity"); } }
        public string Result { get { return _result; } set { SetValue(value, ref _result, "Result"); } }
    }
}
