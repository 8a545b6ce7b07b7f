/*
 * Holds the state of one stop-order trade record as a bindable model: security codes, dates,
 * operation, quantity, balance, prices, kill and fill details and several flags. Most properties
 * keep a private backing field and call the inherited OnPropertyChanged with the property name
 * after each assignment, so bound views refresh, while the plain auto-properties raise nothing. A
 * copy constructor duplicates the notifying fields directly, and the ISerializable members are
 * present but carry no data. Two XmlIgnore properties keep a live stop-order reference and a
 * timestamp out of XML output.
 */
#region Using

using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using BelbeNor.Table;
using BelbeNor;

#endregion

namespace DralaTec.Model.OrderAndStopOrderModels
{
    /// <summary>
    /// Because the class is marked Serializable and implements ISerializable, a formatter that
    /// honours ISerializable calls GetObjectData and the SerializationInfo constructor below rather
    /// than copying fields itself.
    /// </summary>
    [Serializable]
    public class StopOrderTradeModel : ViewModelBase, IStopOrderTrade, ISerializable
    {
        /// <summary>
        /// NonSerialized affects only field-based formatters. XmlSerializer works from the public
        /// DateLocal property and ignores this attribute.
        /// </summary>
        [NonSerialized]
        DateTime _dateLocal;

        /// <summary>
        /// Each setter in this pattern assigns the field first and then raises the change with a
        /// literal name, so a listener that reads the property in its handler sees the new value.
        /// Renaming a property means changing its string as well.
        /// </summary>
        public DateTime DateLocal
        {
            get { return _dateLocal; }
            set
            {
                _dateLocal = value;
                OnPropertyChanged("DateLocal");
            }
        }

        /// <summary>
        /// Holds a reference to a live stop-order object. XmlIgnore keeps it out of XML output, and
        /// the copy constructor shares this same reference rather than creating a new object.
        /// </summary>
        [XmlIgnore]
        public IStop RefOnStopOrder
        {
            get;
            set;
        }

        /// <summary>
        /// XmlIgnore excludes this value from XML. The copy constructor does not copy it, so a copy
        /// starts at DateTime.MinValue.
        /// </summary>
        [XmlIgnore]
        public DateTime LastCheckRefOnStopOrder
        {
            get;
            set;
        }

        private string _seccode;

        /// <summary>
        /// These auto-properties raise no change notification, so a bound view is not told when
        /// they change. The copy constructor does not copy them, so a copy keeps these initializer
        /// values: true, null, 0, 0 and true.
        /// </summary>
        public bool ReturnCallBack { get; set; } = true;

        public string KillComment { get; set; }

        public double NewQuantity { get; set; } = 0;

        public int NewBar { get; set; } = 0;

        public bool DontOrderInTerminal { get; set; } = true;

        #region Реализация интерфейса ISecurity

        public string Seccode
        {
            get { return _seccode; }
            set
            {
                _seccode = value;
                OnPropertyChanged("Seccode");
            }
        }

        private string _classCode;

        public string ClassCode
        {
            get { return _classCode; }
            set
            {
                _classCode = value;
                OnPropertyChanged("ClassCode");
            }
        }

        #endregion

        #region Реализация интерфейса IStopOrderTrade

        /// <summary>
        /// From here to Kill and beyond, the fields follow the same backing-field and notification
        /// pattern and are all copied by the copy constructor.
        /// </summary>
        private DateTime _date;

        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        private DateTime _signalDate;

        public DateTime SignalDate
        {
            get { return _signalDate; }
            set
            {
                _signalDate = value;
                OnPropertyChanged("SignalDate");
            }
        }

        private string _operation;

        public string Operation
        {
            get { return _operation; }
            set
            {
                _operation = value;
                OnPropertyChanged("Operation");
            }
        }

        private double _quantity;

        public double Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        private double _balance;

        public double Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                OnPropertyChanged("Balance");
            }
        }

        private string _status;

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        private string _id;

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private int _bar;

        public int Bar
        {
            get { return _bar; }
            set
            {
                _bar = value;
                OnPropertyChanged("Bar");
            }
        }

        private string _number;

        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged("Number");
            }
        }

        private double _price;

        public double Price
        {
            get { return _price; }
            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        private double _newPrice;

        public double NewPrice
        {
            get { return _newPrice; }
            set
            {
                _newPrice = value;
                OnPropertyChanged("NewPrice");
            }
        }

        private double _signalPrice;

        public double SignalPrice
        {
            get { return _signalPrice; }
            set
            {
                _signalPrice = value;
                OnPropertyChanged("SignalPrice");
            }
        }

        private string _tag;

        public string Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                OnPropertyChanged("Tag");
            }
        }

        private bool _kill;

        public bool Kill
        {
            get { return _kill; }
            set
            {
                _kill = value;
                OnPropertyChanged("Kill");
            }
        }

        private DateTime _killDate;

        public DateTime KillDate
        {
            get { return _killDate; }
            set
            {
                _killDate = value;
                OnPropertyChanged("KillDate");
            }
        }

        private string _statusResult;

        public string StatusResult
        {
            get { return _statusResult; }
            set
            {
                _statusResult = value;
                OnPropertyChanged("StatusResult");
            }
        }

        private string _numberLinkedOrder;

        public string NumberLinkedOrder
        {
            get { return _numberLinkedOrder; }
            set
            {
                _numberLinkedOrder = value;
                OnPropertyChanged("NumberLinkedOrder");
            }
        }

        private double _priceFilled;

        public double PriceFilled
        {
            get { return _priceFilled; }
            set
            {
                _priceFilled = value;
                OnPropertyChanged("PriceFilled");
            }
        }

        private double _newPriceFilled;

        public double NewPriceFilled
        {
            get { return _newPriceFilled; }
            set
            {
                _newPriceFilled = value;
                OnPropertyChanged("NewPriceFilled");
            }
        }

        private bool _isBreakevenActive;

        public bool IsBreakevenActive
        {
            get { return _isBreakevenActive; }
            set
            {
                _isBreakevenActive = value;
                OnPropertyChanged("IsBreakevenActive");
            }
        }

        private bool _isActiveTralling;

        public bool IsActiveTralling
        {
            get { return _isActiveTralling; }
            set
            {
                _isActiveTralling = value;
                OnPropertyChanged("IsActiveTralling");
            }
        }

        private double _maxMinPriceTralling;

        public double MaxMinPriceTralling
        {
            get { return _maxMinPriceTralling; }
            set
            {
                _maxMinPriceTralling = value;
                OnPropertyChanged("MaxMinPriceTralling");
            }
        }

        private bool _isHande;

        public bool IsHande
        {
            get { return _isHande; }
            set
            {
                _isHande = value;
                OnPropertyChanged("IsHande");
            }
        }

        /// <summary>
        /// Adds no entries to info, so serialization through ISerializable records none of the
        /// fields.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #endregion

        #region Конструкторы
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor. It creates the object with it
        /// and then sets each public read/write property that is not marked XmlIgnore.
        /// </summary>
        public StopOrderTradeModel() { }

        /// <summary>
        /// Copies the backing fields straight across, so the new instance raises no PropertyChanged
        /// while it is built. Strings and RefOnStopOrder end up shared with the source, while the
        /// numeric, bool and DateTime fields become independent copies. A null argument throws
        /// NullReferenceException at the first assignment.
        /// </summary>
        public StopOrderTradeModel(StopOrderTradeModel sotm)
        {
            RefOnStopOrder = sotm.RefOnStopOrder;
            // Copying _dateLocal directly means DateLocal is carried over even though the field is
            // NonSerialized.
            _dateLocal = sotm._dateLocal;
            _seccode = sotm._seccode;
            _classCode = sotm._classCode;
            _date = sotm._date;
            _signalDate = sotm._signalDate;
            _operation = sotm._operation;
            _quantity = sotm._quantity;
            _balance = sotm._balance;
            _status = sotm._status;
            _id = sotm._id;
            _bar = sotm._bar;
            _number = sotm._number;
            _price = sotm._price;
            _newPrice = sotm._newPrice;
            _signalPrice = sotm._signalPrice;
            _tag = sotm._tag;
            _kill = sotm._kill;
            _killDate = sotm._killDate;
            _statusResult = sotm._statusResult;
            _numberLinkedOrder = sotm._numberLinkedOrder;
            _priceFilled = sotm._priceFilled;
            _newPriceFilled = sotm._newPriceFilled;
            _isBreakevenActive = sotm._isBreakevenActive;
            _isActiveTralling = sotm._isActiveTralling;
            _maxMinPriceTralling = sotm._maxMinPriceTralling;
            _isHande = sotm._isHande;
        }

        /// <summary>
        /// Reads nothing from info, so an object rebuilt this way has only initializer values.
        /// ReturnCallBack and DontOrderInTerminal are true, numbers are zero, strings are null and
        /// dates are DateTime.MinValue.
        /// </summary>
        public StopOrderTradeModel(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion

        /// <summary>
        /// These plain auto-properties sit outside the notifying pattern. Listeners are never told
        /// of their changes, and the copy constructor does not copy them, so a copy starts both at
        /// 0.
        /// </summary>
        public double PrevBreakevenPrice { get; set; }
        public double PrevTrallingPrice { get; set; }
    }
}
