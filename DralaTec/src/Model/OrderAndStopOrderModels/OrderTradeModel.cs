/*
 * Holds the state of one order or trade as a serializable model: its security codes, side,
 * quantity, price, dates, status, and kill and move settings. Each backed property's setter
 * returns early when the new value matches the stored one, comparing strings, integers and dates
 * exactly and doubles within 0.00001. After that check the setter only stores the value and raises
 * no OnPropertyChanged. RefOnOrder is kept out of XML output. Binary serialization goes entirely
 * through ViewModelBase, and no member of this class adds its own fields to SerializationInfo.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using BelbeNor.Table;
using BelbeNor;

namespace DralaTec.Model.OrderAndStopOrderModels
{
    [Serializable]
    public class OrderTradeModel : ViewModelBase, IOrderTrade, ISerializable
    {
        /// <summary>
        /// This is a plain auto-property, so unlike SignalPrice below it stores every assignment,
        /// with no tolerance check.
        /// </summary>
        public double SignalPriceForPreTradeEmulation { get; set; }
        private string _seccode; 
        private string _classCode; 
        private DateTime _date; 
        private DateTime _signalDate; 
        private string _operation;
        private double _quantity; 
        private double _balance;
        private string _status; 
        private string _id; 
        private int _bar;
        private string _number; 
        private double _price; 
        private double _newPrice;
        private double _signalPrice;
        private string _tag;
        private bool _kill; 
        private DateTime _killDate; 
        private bool _moveOrder; 
        private int _moveCurCountOrder; 
        private bool _deviationKillOrder; 
        private bool _dontOrderInTerminal; 
        private bool _isHande; 
        private double _newQuantity;
        private int _newBar;
        private string _killComment;
        private bool _returnCallBack;
        /// <summary>
        /// DateLocal, KillStatus, RefOnOrder and KillBalance are auto-properties that store every
        /// assignment, with no equality guard.
        /// </summary>
        public DateTime DateLocal { get; set; }
        public string KillStatus { get; set; }
        /// <summary>
        /// XmlSerializer skips this reference to the owning IOrders. After an XML round trip it is
        /// left null unless it is set again, because the parameterless constructor assigns nothing.
        /// </summary>
        [XmlIgnore] public IOrders RefOnOrder { get; set; }
        public double KillBalance { get; set; }
        public bool ReturnCallBack
        {
            get => _returnCallBack;
            set
            {
                if (value == _returnCallBack) { return; }
                _returnCallBack = value;
            }
        }        

        public string KillComment
        {
            get => _killComment;
            set
            {
                if (value == _killComment) { return; }
                _killComment = value;
            }
        }
        public double NewPrice
        {
            get => _newPrice;
            set
            {
                // Doubles are compared within 0.00001 rather than exactly. With _newPrice at
                // 100.0, assigning 100.000004 (difference 0.000004) is ignored, while 100.00002 is
                // stored. A NaN on either side makes the comparison false, so a NaN is always
                // stored, and any value replaces a stored NaN.
                if (Math.Abs(value - _newPrice) < 0.00001) { return; }

                _newPrice = value;
            }
        }
        public double NewQuantity
        {
            get => _newQuantity;
            set
            {
                if (Math.Abs(value - _newQuantity) < 0.00001) { return; }
                _newQuantity = value;
            }
        }

        public int NewBar
        {
            get => _newBar;
            set
            {
                if (value == _newBar) { return; }
                _newBar = value;
            }
        }

        public bool DontOrderInTerminal
        {
            get => _dontOrderInTerminal;
            set
            {
                if (value == _dontOrderInTerminal) { return; }
                _dontOrderInTerminal = value;
            }
        }
        public string Seccode
        {
            get => _seccode;
            set
            {
                // String == compares contents ordinally and treats two nulls as equal, so
                // assigning null to a null Seccode returns early.
                if (value == _seccode) { return; }
                _seccode = value;
            }
        }
        public string ClassCode
        {
            get => _classCode;
            set
            {
                if (value == _classCode) { return; }
                _classCode = value;
            }
        }
        public DateTime Date
        {
            get => _date;
            set
            {
                // DateTime == compares ticks only. A value that differs only in Kind, such as
                // Local against Utc with the same ticks, counts as unchanged, and the stored Kind
                // is kept.
                if (value == _date) { return; }
                _date = value;
            }
        }
        public DateTime SignalDate
        {
            get => _signalDate;
            set
            {
                if (value == _signalDate) { return; }
                _signalDate = value;
            }
        }
        public string Operation
        {
            get => _operation;
            set
            {
                if (value == _operation) { return; }
                _operation = value;
            }
        }
        public double Quantity
        {
            get => _quantity;
            set
            {
                // This uses the same tolerance as NewPrice. Changing 5.0 to 5.000001 leaves
                // _quantity at 5.0, so quantity steps smaller than 0.00001 cannot be recorded.
                if (Math.Abs(value - _quantity) < 0.00001) { return; }
                _quantity = value;
            }
        }
        public double Balance
        {
            get => _balance;
            set
            {
                if (Math.Abs(value - _balance) < 0.00001) { return; }
                _balance = value;
            }
        }
        public string Status
        {
            get => _status;
            set
            {
                if (value == _status) { return; }
                _status = value;
            }
        }
        public string Id
        {
            get => _id;
            set
            {
                if (value == _id) { return; }
                _id = value;
            }
        }
        public int Bar
        {
            get => _bar;
            set
            {
                if (value == _bar) { return; }
                _bar = value;
            }
        }
        public string Number
        {
            get => _number;
            set
            {
                if (value == _number) { return; }
                _number = value;
            }
        }
        public double Price
        {
            get => _price;
            set
            {
                if (Math.Abs(value - _price) < 0.00001) { return; }

                _price = value;
            }
        }
        public double SignalPrice
        {
            get => _signalPrice;
            set
            {
                if (Math.Abs(value - _signalPrice) < 0.00001) { return; }

                _signalPrice = value;
            }
        }
        public string Tag
        {
            get => _tag;
            set
            {
                if (value == _tag) { return; }
                _tag = value;
            }
        }
        public bool Kill
        {
            get => _kill;
            set
            {
                if (value == _kill) { return; }
                _kill = value;
            }
        }
        public DateTime KillDate
        {
            get => _killDate;
            set
            {
                if (value == _killDate) { return; }
                _killDate = value;
            }
        }
        public bool MoveOrder
        {
            get => _moveOrder;
            set
            {
                if (value == _moveOrder) { return; }
                _moveOrder = value;
            }
        }
        public int MoveCurCountOrder
        {
            get => _moveCurCountOrder;
            set
            {
                if (value == _moveCurCountOrder) { return; }
                _moveCurCountOrder = value;
            }
        }
        public bool DeviationKillOrder
        {
            get => _deviationKillOrder;
            set
            {
                if (value == _deviationKillOrder) { return; }
                _deviationKillOrder = value;
            }
        }
        public bool IsHande
        {
            get => _isHande;
            set
            {
                if (value == _isHande) { return; }
                _isHande = value;
            }
        }


        /// <summary>
        /// Under code access security, this LinkDemand limits direct callers to code that holds the
        /// SerializationFormatter permission.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This method delegates entirely to ViewModelBase; it writes none of the fields
            // declared in this class to info.
            base.GetObjectData(info, context);
        }
        /// <summary>
        /// XmlSerializer requires this public parameterless constructor. All fields start at their
        /// defaults: null strings, 0, false and DateTime.MinValue.
        /// </summary>
        public OrderTradeModel()
        {
        }

        public OrderTradeModel(OrderTradeModel otm)
        {
        }
        /// <summary>
        /// This is the deserialization constructor used by ISerializable formatters. It only
        /// forwards to the base constructor and assigns nothing in this class.
        /// </summary>
        public OrderTradeModel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
