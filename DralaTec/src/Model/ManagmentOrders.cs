/*
 * Stores the settings for handling a trading order as bindable properties. These cover the order
 * type, slippage for the first and later orders, waiting and kill rules, move rules, timing around
 * candle close, and activation or cancellation steps for limit, stop-limit and trailing orders.
 * Every setter stores its field and then calls the inherited OnPropertyChanged. Copy moves the
 * persisted settings from another instance through those setters, and the copy constructor
 * delegates to it. IsPhysicalOrderTmp is left out of both XML serialization and Copy.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor.Robot;
using BelbeNor;

namespace DralaTec.Model
{
    [Serializable]
    public class ManagmentOrders : ViewModelBase, ISerializable, IMoveOrder
    {
        /// <summary>
        /// Strings start as null, numbers as zero and flags as false. A fresh instance, or one
        /// built from a null source, keeps these values until something sets them.
        /// </summary>
        string _orderType;
        /// <summary>
        /// Each numeric slippage or step value has a string partner (TypeSlippageInitialorder,
        /// TypeSlippageSecondorder, TypeMinStepForKillOrder) that is stored alongside it. The class
        /// itself never reads or checks either field.
        /// </summary>
        double _slippageInitialorder;
        string _typeSlippageInitialorder;
        bool _isNotPerfomedOrder;
        int _periodWaitOrder;
        bool _isKillOrder;
        bool _isMoveOrder;
        bool _isMarketPerfomedOrder;
        string _priceMoveOrderType;
        double _slippageSecondorder;
        string _typeSlippageSecondorder;
        int _countMoveOrder;
        int _periodMoveOrder;
        bool _isMarketOnLastMoveOrder;
        bool _isKillIfPriceOrder;
        double _minStepForKillOrder;
        string _typeMinStepForKillOrder;
        bool _isOrderCloseCandleOrder;
        int _beforeCloseCandleOrder;
        int _afterCloseCandleOrder;
        int _candleWaitPerfomedForKillOrder;
        bool _isCandleWaitPerfomedForKillOrder;
        bool _isPhysicalOrder;
        /// <summary>
        /// Three flags choose among limit, stop-limit and trailing handling. No setter clears the
        /// others, so more than one can be true at once.
        /// </summary>
        private bool _isLimitOrderOrder;
        private bool _isStopLimiOrder;
        private bool _isTrellingProfitOrder;

        /// <summary>
        /// Each of these flags pairs with the int step value declared below it under the same
        /// prefix. A flag and its value are stored and copied independently of each other.
        /// </summary>
        private bool _isLimitActivation;
        private bool _isLimitDeactivation;
        private bool _isStopLimitActivation;
        private bool _isStopLimitDeactivation;
        private bool _isTrellingActivation;
        private bool _isTrellingDeactivation;

        /// <summary>
        /// Step counts for activating or cancelling each order kind. Being int, they hold whole
        /// steps only, while MinStepForKillOrder is a double.
        /// </summary>
        private int _limitValueActivation;
        private int _limitValueDeactivation;
        private int _stopLimitValueActivation;
        private int _stopLimitValueDeactivation;
        private int _trellingValueActivation;
        private int _trellingValueDeactivation;

        /// <summary>
        /// Working copy of the physical-order flag. It is never assigned from IsPhysicalOrder here.
        /// </summary>
        private bool _isPhysicalOrderTmp;

        /// <summary>
        /// XmlSerializer skips this property, so its value is not written or restored with the
        /// rest. Copy also leaves it out, so a copied instance keeps its own value.
        /// </summary>
        [XmlIgnore]
        public bool IsPhysicalOrderTmp
        {
            get { return _isPhysicalOrderTmp; }
            set { _isPhysicalOrderTmp = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The flag and CandleWaitPerfomedForKillOrder form a pair: the int holds a candle count
        /// and the flag stores whether that wait is enabled.
        /// </summary>
        public bool IsCandleWaitPerfomedForKillOrder
        {
            get { return _isCandleWaitPerfomedForKillOrder; }
            set { _isCandleWaitPerfomedForKillOrder = value; OnPropertyChanged(); }
        }
        public int CandleWaitPerfomedForKillOrder
        {
            get { return _candleWaitPerfomedForKillOrder; }
            set { _candleWaitPerfomedForKillOrder = value; OnPropertyChanged(); }
        }
        public string OrderType
        {
            get { return _orderType; }
            set { _orderType = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// The initial-order slippage is a double whose meaning is qualified by the string in
        /// TypeSlippageInitialorder. The second-order slippage below follows the same pairing.
        /// </summary>
        public double SlippageInitialorder
        {
            get { return _slippageInitialorder; }
            set { _slippageInitialorder = value; OnPropertyChanged(); }
        }
        public string TypeSlippageInitialorder
        {
            get { return _typeSlippageInitialorder; }
            set { _typeSlippageInitialorder = value; OnPropertyChanged(); }
        }
        public bool IsNotPerfomedOrder
        {
            get { return _isNotPerfomedOrder; }
            set { _isNotPerfomedOrder = value; OnPropertyChanged(); }
        }
        public int PeriodWaitOrder
        {
            get { return _periodWaitOrder; }
            set { _periodWaitOrder = value; OnPropertyChanged(); }
        }
        public bool IsKillOrder
        {
            get { return _isKillOrder; }
            set { _isKillOrder = value; OnPropertyChanged(); }
        }
        public bool IsMoveOrder
        {
            get { return _isMoveOrder; }
            set { _isMoveOrder = value; OnPropertyChanged(); }
        }
        public bool IsMarketPerfomedOrder
        {
            get { return _isMarketPerfomedOrder; }
            set { _isMarketPerfomedOrder = value; OnPropertyChanged(); }
        }
        public string PriceMoveOrderType
        {
            get { return _priceMoveOrderType; }
            set { _priceMoveOrderType = value; OnPropertyChanged(); }
        }
        public double SlippageSecondorder
        {
            get { return _slippageSecondorder; }
            set { _slippageSecondorder = value; OnPropertyChanged(); }
        }
        public string TypeSlippageSecondorder
        {
            get { return _typeSlippageSecondorder; }
            set { _typeSlippageSecondorder = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// CountMoveOrder and PeriodMoveOrder hold plain ints with no range check, so zero or
        /// negative values are stored as given.
        /// </summary>
        public int CountMoveOrder
        {
            get { return _countMoveOrder; }
            set { _countMoveOrder = value; OnPropertyChanged(); }
        }
        public int PeriodMoveOrder
        {
            get { return _periodMoveOrder; }
            set { _periodMoveOrder = value; OnPropertyChanged(); }
        }
        public bool IsMarketOnLastMoveOrder
        {
            get { return _isMarketOnLastMoveOrder; }
            set { _isMarketOnLastMoveOrder = value; OnPropertyChanged(); }
        }
        public bool IsKillIfPriceOrder
        {
            get { return _isKillIfPriceOrder; }
            set { _isKillIfPriceOrder = value; OnPropertyChanged(); }
        }
        public double MinStepForKillOrder
        {
            get { return _minStepForKillOrder; }
            set { _minStepForKillOrder = value; OnPropertyChanged(); }
        }
        public string TypeMinStepForKillOrder
        {
            get { return _typeMinStepForKillOrder; }
            set { _typeMinStepForKillOrder = value; OnPropertyChanged(); }
        }
        public bool IsOrderCloseCandleOrder
        {
            get { return _isOrderCloseCandleOrder; }
            set { _isOrderCloseCandleOrder = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Before and after counts around candle close are stored separately from
        /// IsOrderCloseCandleOrder. Setting the flag does not change them.
        /// </summary>
        public int BeforeCloseCandleOrder
        {
            get { return _beforeCloseCandleOrder; }
            set { _beforeCloseCandleOrder = value; OnPropertyChanged(); }
        }
        public int AfterCloseCandleOrder
        {
            get { return _afterCloseCandleOrder; }
            set { _afterCloseCandleOrder = value; OnPropertyChanged(); }
        }
        public bool IsPhysicalOrder
        {
            get { return _isPhysicalOrder; }
            // Clearing this flag also clears IsNotPerfomedOrder through its own setter, so that
            // property raises its notification before this one does. Setting the flag to true
            // leaves IsNotPerfomedOrder as it was. For example, with IsNotPerfomedOrder true,
            // setting IsPhysicalOrder to false leaves both false.
            set { _isPhysicalOrder = value; if (!value) IsNotPerfomedOrder = false; OnPropertyChanged(); }
        }
        /// <summary>
        /// Лимитная заявка
        /// </summary>
        public bool IsLimitOrderOrder
        {
            get { return _isLimitOrderOrder; }
            set { _isLimitOrderOrder = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Стоп - лимитная заявка
        /// </summary>
        public bool IsStopLimiOrder
        {
            get { return _isStopLimiOrder; }
            set { _isStopLimiOrder = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Трейлинг
        /// </summary>
        public bool IsTrellingProfitOrder
        {
            get { return _isTrellingProfitOrder; }
            set { _isTrellingProfitOrder = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Активация лимитной заявки
        /// </summary>
        public bool IsLimitActivation
        {
            get { return _isLimitActivation; }
            set { _isLimitActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Отмена лимитной заявки
        /// </summary>
        public bool IsLimitDeactivation
        {
            get { return _isLimitDeactivation; }
            set { _isLimitDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Активация стоп-лимитной заявки
        /// </summary>
        public bool IsStopLimitActivation
        {
            get { return _isStopLimitActivation; }
            set { _isStopLimitActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Отмена стоп-лимитной заявки
        /// </summary>
        public bool IsStopLimitDeactivation
        {
            get { return _isStopLimitDeactivation; }
            set { _isStopLimitDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Активация трейлинга
        /// </summary>
        public bool IsTrellingActivation
        {
            get { return _isTrellingActivation; }
            set { _isTrellingActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Отмена трейлинга
        /// </summary>
        public bool IsTrellingDeactivation
        {
            get { return _isTrellingDeactivation; }
            set { _isTrellingDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для активации лимитной заявки
        /// </summary>
        public int LimitValueActivation
        {
            get { return _limitValueActivation; }
            set { _limitValueActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для отмены лимитной заявки
        /// </summary>
        public int LimitValueDeactivation
        {
            get { return _limitValueDeactivation; }
            set { _limitValueDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для активации стоп-лимитной заявки
        /// </summary>
        public int StopLimitValueActivation
        {
            get { return _stopLimitValueActivation; }
            set { _stopLimitValueActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для отмены стоп-лимитной заявки
        /// </summary>
        public int StopLimitValueDeactivation
        {
            get { return _stopLimitValueDeactivation; }
            set { _stopLimitValueDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для активации трейлинга
        /// </summary>
        public int TrellingValueActivation
        {
            get { return _trellingValueActivation; }
            set { _trellingValueActivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Параметр Шага для отмены трейлинга
        /// </summary>
        public int TrellingValueDeactivation
        {
            get { return _trellingValueDeactivation; }
            set { _trellingValueDeactivation = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Required by ISerializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Leaves every setting at its default.
        /// </summary>
        public ManagmentOrders()
        {
        }

        /// <summary>
        /// Builds a new instance and fills it through Copy. A null argument gives an instance with
        /// default values, because Copy returns early.
        /// </summary>
        public ManagmentOrders(ManagmentOrders manage)
        {
            Copy(manage);
        }

        /// <summary>
        /// Copies values one by one through the public setters, so each assignment calls
        /// OnPropertyChanged on this instance. Assignments run in the order written, which matters
        /// where one setter changes another property.
        /// </summary>
        public void Copy(ManagmentOrders manage)
        {
            // A null source is ignored and the current values stay untouched, with no exception
            // and no notifications.
            if (manage == null) return;
            OrderType = manage.OrderType;
            SlippageInitialorder = manage.SlippageInitialorder;
            TypeSlippageInitialorder = manage.TypeSlippageInitialorder;
            IsNotPerfomedOrder = manage.IsNotPerfomedOrder;
            PeriodWaitOrder = manage.PeriodWaitOrder;
            IsKillOrder = manage.IsKillOrder;
            IsMoveOrder = manage.IsMoveOrder;
            IsMarketPerfomedOrder = manage.IsMarketPerfomedOrder;
            PriceMoveOrderType = manage.PriceMoveOrderType;
            SlippageSecondorder = manage.SlippageSecondorder;
            TypeSlippageSecondorder = manage.TypeSlippageSecondorder;
            CountMoveOrder = manage.CountMoveOrder;
            PeriodMoveOrder = manage.PeriodMoveOrder;
            IsMarketOnLastMoveOrder = manage.IsMarketOnLastMoveOrder;
            IsKillIfPriceOrder = manage.IsKillIfPriceOrder;
            MinStepForKillOrder = manage.MinStepForKillOrder;
            TypeMinStepForKillOrder = manage.TypeMinStepForKillOrder;
            IsOrderCloseCandleOrder = manage.IsOrderCloseCandleOrder;
            BeforeCloseCandleOrder = manage.BeforeCloseCandleOrder;
            AfterCloseCandleOrder = manage.AfterCloseCandleOrder;
            CandleWaitPerfomedForKillOrder = manage.CandleWaitPerfomedForKillOrder;
            IsCandleWaitPerfomedForKillOrder = manage.IsCandleWaitPerfomedForKillOrder;
            // This assignment must follow the copy of IsNotPerfomedOrder. If the source has
            // IsPhysicalOrder false, this setter clears IsNotPerfomedOrder again. For example, a
            // source with IsNotPerfomedOrder true and IsPhysicalOrder false yields a target where
            // both are false. Moving this line earlier would let the copied true survive.
            IsPhysicalOrder = manage.IsPhysicalOrder;
            // The remaining order-kind flags and step values are copied one to one, since their
            // setters touch no other property.
            IsLimitOrderOrder = manage.IsLimitOrderOrder;
            IsStopLimiOrder = manage.IsStopLimiOrder;
            IsTrellingProfitOrder = manage.IsTrellingProfitOrder;
            IsLimitActivation = manage.IsLimitActivation;
            IsLimitDeactivation = manage.IsLimitDeactivation;
            IsStopLimitActivation = manage.IsStopLimitActivation;
            IsStopLimitDeactivation = manage.IsStopLimitDeactivation;
            IsTrellingActivation = manage.IsTrellingActivation;
            IsTrellingDeactivation = manage.IsTrellingDeactivation;
            LimitValueActivation = manage.LimitValueActivation;
            LimitValueDeactivation = manage.LimitValueDeactivation;
            StopLimitValueActivation = manage.StopLimitValueActivation;
            StopLimitValueDeactivation = manage.StopLimitValueDeactivation;
            TrellingValueActivation = manage.TrellingValueActivation;
            TrellingValueDeactivation = manage.TrellingValueDeactivation;
        }

        public ManagmentOrders(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
