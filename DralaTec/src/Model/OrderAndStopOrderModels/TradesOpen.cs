/*
 * Holds the data of one trade record as a plain object: identifying strings such as symbol,
 * account and client code, an open side and a close side, and several bookkeeping flags. Each side
 * has the same six slots: a direct order, a stop order, the order produced from that stop order, a
 * trailing-profit model, the order produced from it, and a collection of partial executions. Every
 * property only reads or writes its backing field. The parameterless constructor gives each slot
 * and deal list an empty instance. The attributes decide which properties go to XML and which stay
 * in memory only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows;
using System.Xml.Serialization;

using DralaTec.Data;
using DralaTec.Model.Interfaces;
using DralaTec.Model.Statistics;
using BelbeNor;



namespace DralaTec.Model.OrderAndStopOrderModels
{
    /// <summary>
    /// Marked both [Serializable] and ISerializable, so runtime formatters go through GetObjectData
    /// and the serialization constructor instead of copying fields. XmlSerializer ignores both of
    /// those and works only from public read/write properties that lack [XmlIgnore].
    /// </summary>
    [Serializable]
    public class TradesOpen : ViewModelBase, ISerializable
    {
        #region serialization block

        /// <summary>
        /// A runtime formatter calls this when writing the object, and only the values added to
        /// info here are written on that path; the XML attributes below have no effect on it.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// A runtime formatter calls this when reading, in place of the parameterless constructor,
        /// so the flags and empty collections that constructor sets up are not created here. Only
        /// field initialisers, such as the one on _addToSingalListOnOneCandle, still run.
        /// </summary>
        public TradesOpen(SerializationInfo info, StreamingContext context)
        {
        }

        #endregion

        #region Variables - поля


        /// <summary>
        /// Starts as default(DateTime), which is DateTime.MinValue, until assigned.
        /// </summary>
        private DateTime _timeCheckHandeStop;

        private string _callBack;


        /// <summary>
        /// The open side's six slots. The close side below mirrors them one for one, and the
        /// parameterless constructor gives each of the twelve a fresh empty instance.
        /// </summary>
        private ObservableCollection<PartialExecutionOrders> _openPartOrderTradeModel;
        private OrderTradeModel _openTradeModel;
        private StopOrderTradeModel _openStopOrderTradeModel;
        private OrderTradeModel _openOrderFromStopOrderTradeModel;
        private TrallingProfitTradeModel _openTrallingProfitTradeModel;
        private OrderTradeModel _openOrderFromTrallingProfitTradeModel;

        private ObservableCollection<PartialExecutionOrders> _closePartOrderTradeModel;
        private OrderTradeModel _closeTradeModel;
        private StopOrderTradeModel _closeStopOrderTradeModel;
        private OrderTradeModel _closeOrderFromStopOrderTradeModel;
        private TrallingProfitTradeModel _closeTrallingProfitTradeModel;
        private OrderTradeModel _closeOrderFromTrallingProfitTradeModel;





        /// <summary>
        /// Neither is created by any constructor, so both stay null until assigned from outside.
        /// </summary>
        private InnerClassForTranslateParam _forcedOpenPos;
        private InnerClassForTranslateParam _forcedClosePos;


        /// <summary>
        /// Stored as separate values with no arithmetic in the property. Both start at 0 and change
        /// only through their setters.
        /// </summary>
        private double _middlePriceOpen;
   
        private double _countQuantityForMiddlePriceOpen;


        /// <summary>
        /// The close-side counterpart of _middlePriceOpen, with the same default of 0.
        /// </summary>
        private double _middlePriceClose;
        

        private double _countQuantityForMiddlePriceClose;

      
        private string _info;

        private bool _mergeDealClose;

        /// <summary>
        /// The only field with an initialiser. C# runs field initialisers in every constructor that
        /// does not chain to another, so this is true after all three constructors, including the
        /// serialization one.
        /// </summary>
        private bool _addToSingalListOnOneCandle = true;

        /// <summary>
        /// Starts at 0 and is changed only through CountDealsForMiddle.
        /// </summary>
        private int _countDealsForMiddle;

        /// <summary>
        /// Not created by any constructor, so it is null until PositionTrade is assigned.
        /// </summary>
        private IPosition _position;
        private FinInfoInstrument _finInfo;

        private bool _isPart;

        private string _symbol;
        private string _classCode;
        private string _operation;
        private string _account;
        private string _clientCode;

        private string _openTypeOrder;
        private string _openTypeOrderNew;
        private string _statusOpen;
        private string _signalOpen;
        private string _openNubmer;
        private string _openId;
        /// <summary>
        /// Quantities, balances and prices are doubles, so fractional values can be stored. Nothing
        /// here derives a balance from a quantity, so each is set independently.
        /// </summary>
        private double _openQty;
        private double _openBalance;
        private double _openPrice;
        private DateTime _openDateTime;

        private string _closeTypeOrder;
        private string _newCloseTypeOrder;
        private string _statusClose;
        private string _signalClose;
        private string _closeNubmer;
        private string _closeId;
        private double _closeQty;
        private double _closeBalance;
        private double _closePrice;
        private DateTime _closeDateTime;

        /// <summary>
        /// The parameterless constructor sets this and _addToDeal to true. Neither has a field
        /// initialiser, so both stay false after the serialization constructor.
        /// </summary>
        private bool _isFirstInitializationDeal;
        private StatisticDeals _statistic;
        /// <summary>
        /// _deals is written to XML and _dealsForRowDetails is skipped. Nothing here copies items
        /// between the two collections.
        /// </summary>
        private List<DealsOpenClose> _deals;
        private ObservableCollection<DealsOpenClose> _dealsForRowDetails;
        private bool _addToDeal;

        /// <summary>
        /// All three flags start false and are skipped by XML, so an object rebuilt from XML starts
        /// with them false again.
        /// </summary>
        private bool _isDelTradeOpen;
        private bool _isKillOrdersTradeOpen;
        private bool _isClosePosTradeOpen;

        #endregion

        #region Properties
        /// <summary>
        /// [XmlIgnore] here and on the other marked properties keeps the value in memory only.
        /// XmlSerializer neither writes it nor restores it.
        /// </summary>
        [XmlIgnore]
        public DateTime TimeCheckHandeStop
        {
            get { return _timeCheckHandeStop; }
            set { _timeCheckHandeStop = value; }
        }

        [XmlIgnore]
        public string CallBack
        {
            get { return _callBack; }
            set { _callBack = value; }
        }

        [XmlIgnore]
        public InnerClassForTranslateParam ForcedOpenPos
        {
            get { return _forcedOpenPos; }
            set { _forcedOpenPos = value; }
        }

        [XmlIgnore]
        public InnerClassForTranslateParam ForcedClosePos
        {
            get { return _forcedClosePos; }
            set { _forcedClosePos = value; }
        }


   

        /// <summary>
        /// Because of the field initialiser, this reads true on any new object, including one
        /// rebuilt from XML, until something sets it false.
        /// </summary>
        [XmlIgnore]
        public bool AddToSingalListOnOneCandle
        {
            get { return _addToSingalListOnOneCandle; }
            set { _addToSingalListOnOneCandle = value; }
        }


        [XmlIgnore]
        public int CountDealsForMiddle
        {
            get
            {
                return this._countDealsForMiddle;
               
            }
            set
            {
                this._countDealsForMiddle = value;
               
            }
        }

        [XmlIgnore]
        public FinInfoInstrument FinInfo
        {
            get { return _finInfo; }
            set { _finInfo = value; }
        }

        /// <summary>
        /// Has no [XmlIgnore], so it is part of the XML form, unlike the flags around it.
        /// </summary>
        public bool IsPart
        {
            get { return _isPart; }
            set { _isPart = value; }
        }

        [XmlIgnore]
        public bool IsDelTradeOpen
        {
            get { return _isDelTradeOpen; }
            set { _isDelTradeOpen = value; }
        }

        [XmlIgnore]
        public bool IsKillOrdersTradeOpen
        {
            get { return _isKillOrdersTradeOpen; }
            set { _isKillOrdersTradeOpen = value; }
        }

        [XmlIgnore]
        public bool IsClosePosTradeOpen
        {
            get { return _isClosePosTradeOpen; }
            set { _isClosePosTradeOpen = value; }
        }

        /// <summary>
        /// The setter stores the reference only. It does not copy the position or call anything
        /// else.
        /// </summary>
        [XmlIgnore]
        public IPosition PositionTrade
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
                
            }
        }

        [XmlIgnore]
        public double MiddlePriceOpen
        {
            get
            {
                return _middlePriceOpen;
            }
            set
            {
                _middlePriceOpen = value;
                
            }
        }

        /// <summary>
        /// Pairs with MiddlePriceOpen by name only; neither setter updates the other.
        /// </summary>
        [XmlIgnore]
        public double CountQuantityForMiddlePriceOpen
        {
            get
            {
                return this._countQuantityForMiddlePriceOpen;
            }
            set
            {
                 this._countQuantityForMiddlePriceOpen = value;
               
            }
        }

        [XmlIgnore]
        public double MiddlePriceClose
        {
            get
            {
                return _middlePriceClose;
               
            }
            set
            {
                _middlePriceClose = value;
            }
        }
        /// <summary>
        /// Позиция в таблице позиций модуля: номер, номер реальной позиции, отметка виртуальной
        /// позиции (терминал её не закрывает) и цвет строки
        /// </summary>
        public long Ticket { get; set; }
        public long RealTicket { get; set; }
        public bool VirtualOnOff { get; set; }
        public bool BoolVirtual { get; set; }
        public string TextBoxColor { get; set; }
        public string Virtual { get; set; }
        /// <summary>
        /// Info and MergeDealClose lack [XmlIgnore], so together with the ticket and colour
        /// auto-properties above they are written to XML.
        /// </summary>
        public string Info
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
            }
        }

        public bool MergeDealClose
        {
            get
            {
                return _mergeDealClose;
            }
            set
            {
                _mergeDealClose = value;
               
            }
        }

        [XmlIgnore]
        public double CountQuantityForMiddlePriceClose
        {
            get
            {
                return this._countQuantityForMiddlePriceClose;
            }
            set
            {
                this._countQuantityForMiddlePriceClose = value;
                
            }
        }

        [XmlIgnore]
        public bool AddToDeal
        {
            get
            {
                return _addToDeal;
            }
            set
            {
                _addToDeal = value;
            }
        }

        /// <summary>
        /// This is skipped by XML, while OpenTypeOrderNew just below is written. The close side is
        /// the other way round: CloseTypeOrder is written and NewCloseTypeOrder is skipped.
        /// </summary>
        [XmlIgnore]
        public string OpenTypeOrder
        {
            get
            {
                return _openTypeOrder;

            }
            set
            {
                _openTypeOrder = value;
            }
        }

        public string OpenTypeOrderNew
        {
            get { return _openTypeOrderNew; }
            set { _openTypeOrderNew = value; }
        }

        [XmlIgnore]
        public bool IsFirstInitializationDeal
        {
            get { return _isFirstInitializationDeal; }
            set { _isFirstInitializationDeal = value; }
        }

        /// <summary>
        /// The setter only swaps the reference. Anything still holding the previous collection
        /// keeps observing the old instance, because no notification is raised here.
        /// </summary>
        public ObservableCollection<PartialExecutionOrders> OpenPartOrderTradeModel
        {
            get
            {
                return _openPartOrderTradeModel;
            }
            set
            {
                _openPartOrderTradeModel = value;
               
            }
        }

        /// <summary>
        /// The order models have no [XmlIgnore], so XmlSerializer writes each one as a nested
        /// element built from that type's own public members.
        /// </summary>
        public OrderTradeModel OpenTradeModel
        {
            get
            {
                return this._openTradeModel;
            }
            set
            {
                this._openTradeModel = value;
   
            }
        }

        public StopOrderTradeModel OpenStopOrderTradeModel
        {
            get { return _openStopOrderTradeModel; }
            set { _openStopOrderTradeModel = value; }
        }

        public OrderTradeModel OpenOrderFromStopOrderTradeModel
        {
            get { return _openOrderFromStopOrderTradeModel; }
            set { _openOrderFromStopOrderTradeModel = value; }
        }

        public TrallingProfitTradeModel OpenTrallingProfitTradeModel
        {
            get { return _openTrallingProfitTradeModel; }
            set { _openTrallingProfitTradeModel = value; }
        }

        public OrderTradeModel OpenOrderFromTrallingProfitTradeModel
        {
            get { return _openOrderFromTrallingProfitTradeModel; }
            set { _openOrderFromTrallingProfitTradeModel = value; }
        }

        /// <summary>
        /// Only XML skips this. Runtime serialization uses the ISerializable path above instead.
        /// </summary>
        [XmlIgnore]
        public string NewCloseTypeOrder
        {
            get
            {
                return _newCloseTypeOrder;

            }
            set
            {
                _newCloseTypeOrder = value;
            }
        }

        public string CloseTypeOrder
        {
            get { return _closeTypeOrder; }
            set { _closeTypeOrder = value; }
        }

        /// <summary>
        /// Starts as an empty collection from the parameterless constructor. Assigning null here is
        /// not prevented.
        /// </summary>
        public ObservableCollection<PartialExecutionOrders> ClosePartOrderTradeModel
        {
            get
            {
                return _closePartOrderTradeModel;
            }
            set
            {
                _closePartOrderTradeModel = value;
               
            }
        }

        public OrderTradeModel CloseTradeModel
        {
            get
            {
                return _closeTradeModel;
            }
            set
            {
                _closeTradeModel = value;
                
            }
        }

        public StopOrderTradeModel CloseStopOrderTradeModel
        {
            get { return _closeStopOrderTradeModel; }
            set { _closeStopOrderTradeModel = value; }
        }

        public OrderTradeModel CloseOrderFromStopOrderTradeModel
        {
            get { return _closeOrderFromStopOrderTradeModel; }
            set { _closeOrderFromStopOrderTradeModel = value; }
        }

        public TrallingProfitTradeModel CloseTrallingProfitTradeModel
        {
            get { return _closeTrallingProfitTradeModel; }
            set { _closeTrallingProfitTradeModel = value; }
        }

        public OrderTradeModel CloseOrderFromTrallingProfitTradeModel
        {
            get { return _closeOrderFromTrallingProfitTradeModel; }
            set { _closeOrderFromTrallingProfitTradeModel = value; }
        }

        /// <summary>
        /// The identifying strings have no defaults, so each is null until assigned. All are
        /// written to XML when set.
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        public string ClientCode
        {
            get { return _clientCode; }
            set { _clientCode = value; }
        }

        public string ClassCode
        {
            get { return _classCode; }
            set { _classCode = value; }
        }

        public string Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        public string StatusOpen
        {
            get { return _statusOpen; }
            set { _statusOpen = value; }
        }

        public string SignalOpen
        {
            get { return _signalOpen; }
            set { _signalOpen = value; }
        }

        public string OpenNubmer
        {
            get { return _openNubmer; }
            set { _openNubmer = value; }
        }

        public string OpenId
        {
            get { return _openId; }
            set { _openId = value; }
        }

        /// <summary>
        /// OpenQty, OpenBalance and OpenPrice are three independent stored values, all written to
        /// XML and all starting at 0.
        /// </summary>
        public double OpenQty
        {
            get { return _openQty; }
            set { _openQty = value; }
        }

        public double OpenBalance
        {
            get { return _openBalance; }
            set { _openBalance = value; }
        }

        public double OpenPrice
        {
            get { return _openPrice; }
            set { _openPrice = value; }
        }

        /// <summary>
        /// Starts as DateTime.MinValue until assigned, and is written to XML like CloseDateTime.
        /// </summary>
        public DateTime OpenDateTime
        {
            get { return _openDateTime; }
            set { _openDateTime = value; }
        }

        public string StatusClose
        {
            get { return _statusClose; }
            set { _statusClose = value; }
        }

        public string SignalClose
        {
            get { return _signalClose; }
            set { _signalClose = value; }
        }

        public string CloseNubmer
        {
            get { return _closeNubmer; }
            set { _closeNubmer = value; }
        }

        public string CloseId
        {
            get { return _closeId; }
            set { _closeId = value; }
        }

        /// <summary>
        /// The close-side amounts mirror the open side: independent doubles starting at 0 and all
        /// included in XML.
        /// </summary>
        public double CloseQty
        {
            get { return _closeQty; }
            set { _closeQty = value; }
        }

        public double CloseBalance
        {
            get { return _closeBalance; }
            set { _closeBalance = value; }
        }

        public double ClosePrice
        {
            get { return _closePrice; }
            set { _closePrice = value; }
        }

        public DateTime CloseDateTime
        {
            get { return _closeDateTime; }
            set { _closeDateTime = value; }
        }

        /// <summary>
        /// Skipped by XML, so after loading from XML this holds only the empty collection created
        /// by the parameterless constructor.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<DealsOpenClose> DealsForRowDetails
        {
            get { return _dealsForRowDetails; }
            set { _dealsForRowDetails = value; }
        }

        /// <summary>
        /// Written to XML as the list of deals. It is a List rather than an ObservableCollection,
        /// so it raises no change events.
        /// </summary>
        public List<DealsOpenClose> Deals
        {
            get { return _deals; }
            set { _deals = value; }
        }

        /// <summary>
        /// Not created by any constructor and skipped by XML. It is null on a new or XML-loaded
        /// object until assigned.
        /// </summary>
        [XmlIgnore]
        public StatisticDeals Statistic
        {
            get
            {
                return _statistic;
            }
            set
            {
                _statistic = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Used directly and by XmlSerializer, which requires a public parameterless constructor.
        /// It sets AddToDeal and IsFirstInitializationDeal to true and gives every list and order
        /// model an empty instance, so code that fills a trade can add to them right away.
        /// </summary>
        public TradesOpen()
        {
            this.AddToDeal = true;
            this.IsFirstInitializationDeal = true;
            // Deals and DealsForRowDetails get two separate empty collections. Adding to one does
            // not change the other.
            Deals = new List<DealsOpenClose>();
            DealsForRowDetails = new ObservableCollection<DealsOpenClose>();
            // The order models start empty, so a new trade can be filled in field by field.
            OpenTradeModel = new OrderTradeModel();
            OpenStopOrderTradeModel = new StopOrderTradeModel();
            OpenOrderFromStopOrderTradeModel = new OrderTradeModel();
            OpenTrallingProfitTradeModel = new TrallingProfitTradeModel();
            OpenOrderFromTrallingProfitTradeModel = new OrderTradeModel();
            CloseTradeModel = new OrderTradeModel();
            CloseStopOrderTradeModel = new StopOrderTradeModel();
            CloseOrderFromStopOrderTradeModel = new OrderTradeModel();
            CloseTrallingProfitTradeModel = new TrallingProfitTradeModel();
            CloseOrderFromTrallingProfitTradeModel = new OrderTradeModel();
            // The partial-execution collections for both sides start empty, so adding the first
            // partial fill needs no null check.
            OpenPartOrderTradeModel = new ObservableCollection<PartialExecutionOrders>();
            ClosePartOrderTradeModel = new ObservableCollection<PartialExecutionOrders>();
        }

        public TradesOpen(TradesOpen topen)
        {
        }

        #endregion

        #region Methods

        #endregion
    }
}
