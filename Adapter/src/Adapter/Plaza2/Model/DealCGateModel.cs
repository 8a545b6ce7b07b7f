/*
 * Holds one trade record as notifying properties for display or table binding. Each setter writes
 * its field and then calls OnPropertyChanged with the matching property name. No setter compares
 * old and new values, so repeating an assignment still notifies. Nothing here validates the values
 * or keeps them consistent with one another.
 */
using System;
using System.Runtime.CompilerServices;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Plaza2.Model
{
    /// <summary> Модель сделки</summary>
    public class DealCGateModel : ViewModelBase, IDeals
    {
        /// <summary> Date Trade</summary>
        private DateTime _dateTrade;
        /// <summary> Order</summary>
        private string _order;
        /// <summary> Number of trade</summary>
        private string _numberTrade;
        /// <summary> Class Code</summary>
        private string _classCode;
        /// <summary> Symbol</summary>
        private string _symbol;
        /// <summary> Operation</summary>
        private string _operation;
        /// <summary> Account</summary>
        private string _account;
        /// <summary> Client Code</summary>
        private string _clientCode;
        /// <summary> Price</summary>
        private double _price;
        /// <summary> Quantity</summary>
        private double _quantity;
        /// <summary> Comment</summary>
        private string _comment;
        /// <summary> Volume</summary>
        private double _volume;

        /// <summary> Date Trade</summary>
        public DateTime DateTrade
        {
            // Until assigned, DateTrade holds default(DateTime), which is DateTime.MinValue. An
            // unset trade date therefore looks like a real date rather than a null.
            get { return _dateTrade; }
            set
            {
                _dateTrade = value;
                OnPropertyChanged("DateTrade");
            }
        }

        /// <summary> Order</summary>
        public string Order
        {
            // Order and NumberTrade are strings, so identifier text is kept exactly as given, with
            // no parsing, trimming or numeric comparison done here.
            get { return _order; }
            set
            {
                _order = value;
                OnPropertyChanged("Order");
            }
        }

        /// <summary> Number of trade</summary>
        public string NumberTrade
        {
            get { return _numberTrade; }
            set
            {
                _numberTrade = value;
                OnPropertyChanged("NumberTrade");
            }
        }

        /// <summary> Class Code</summary>
        public string ClassCode
        {
            get { return _classCode; }
            set
            {
                _classCode = value;
                OnPropertyChanged("ClassCode");
            }
        }

        /// <summary> Symbol</summary>
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                _symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        /// <summary> Operation</summary>
        public string Operation
        {
            // Operation is free text, and this setter enforces no set of allowed values.
            get { return _operation; }
            set
            {
                _operation = value;
                OnPropertyChanged("Operation");
            }
        }

        /// <summary> Account</summary>
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }

        /// <summary> Client Code</summary>
        public string ClientCode
        {
            // Account and ClientCode are independent strings, and neither setter checks one
            // against the other.
            get { return _clientCode; }
            set
            {
                _clientCode = value;
                OnPropertyChanged("ClientCode");
            }
        }

        /// <summary> Price</summary>
        public double Price
        {
            // Price, Quantity and Volume are doubles that start at 0. Fractional, negative and
            // zero values are all accepted, since no range check is made.
            get { return _price; }
            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        /// <summary> Quantity</summary>
        public double Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        /// <summary> Comment</summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                OnPropertyChanged("Comment");
            }
        }

        /// <summary> Volume</summary>
        public double Volume
        {
            // Volume is independent of Price and Quantity. With Price 100 and Quantity 3 it stays
            // 0 until a caller sets it, and setting it to 250 changes neither of the others.
            get { return _volume; }
            set
            {
                _volume = value;
                OnPropertyChanged("Volume");
            }
        }

        /// <summary/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DealCGateModel() { }
    }
}
