/*
 * Holds one stop order's data as plain auto-properties that any caller can read and write, meeting
 * IStop and deriving from ViewModelBase. Setting a property runs no code of its own, so no change
 * notice comes from these members. The only logic is the constructor, which turns three flags on
 * by default.
 */
using System;
using BelbeNor;
using BelbeNor.Table;

namespace Adapter.Quik.Model.Tables
{
    /// <summary>
    /// Заявка на сервер.
    /// </summary>
    public class StopOrderModel : ViewModelBase, IStop
    {
        private bool _seconteServer;
        private DateTime _dateTimeKill;
        private int _killCount;
        private string _number;
        private DateTime _time;
        private string _typeStop;
        private string _symbol;
        private string _classCode;
        private string _operation;
        private string _account;
        private string _clientCode;
        private double _stopPrice;
        private double _price;
        private double _quantity;
        private double _balance;
        private double _filledQuantity;
        private string _comment;
        private string _numberOrder;
        private string _status;
        private string _result;
        private string _uid;
        private string _id;
        private double _spread;
        private double _otstupMaxMin;
        private double _tpActivationPrice;
        private bool _refDel;
        private bool _percentSpread;
        private bool _isPercentOtstupMaxMin;

        public bool AnotherServer { get; set; }

        /// <summary>
        /// A new model has DateTimeKill at DateTime.MinValue and KillCount at zero until a caller
        /// sets them.
        /// </summary>
        public DateTime DateTimeKill { get; set; }

        public int KillCount { get; set; }

        public string Number { get; set; }

        public DateTime Time { get; set; }

        public string TypeStop { get; set; }

        public string Symbol { get; set; }

        public string ClassCode { get; set; }

        public string Operation { get; set; }

        public string Account { get; set; }

        public string ClientCode { get; set; }

        /// <summary>
        /// Prices and quantities are doubles that start at 0.0. Quantity, Balance and
        /// FilledQuantity are not tied to each other here.
        /// </summary>
        public double StopPrice { get; set; }

        public double Price { get; set; }

        public double Quantity { get; set; }

        public double Balance { get; set; }

        public double FilledQuantity { get; set; }

        public string Comment { get; set; }

        public string NumberOrder { get; set; }

        public string Status { get; set; }

        public string Result { get; set; }

        public string Uid { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Spread starts at 0.0 while IsPercentSpread starts true, so a fresh model pairs a zero
        /// value with the percent flag on. OtstupMaxMin and IsPercentOtstupMaxMin start the same
        /// way.
        /// </summary>
        public double Spread { get; set; }

        public double OtstupMaxMin { get; set; }

        public double TpActivationPrice { get; set; }

        public bool IsStopOrderRefDel { get; set; }

        public bool IsPercentOtstupMaxMin { get; set; }

        public bool IsPercentSpread { get; set; }

        public StopOrderModel()
        {
            // After construction these three flags are true. Every other property keeps its type
            // default: null strings, zero numbers, false for AnotherServer and DateTime.MinValue
            // for Time.
            IsStopOrderRefDel = true;
            IsPercentOtstupMaxMin = true;
            IsPercentSpread = true;
        }
    }
}
