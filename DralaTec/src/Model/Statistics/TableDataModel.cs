using System.Collections.ObjectModel;
using BelbeNor.Table;
using BelbeNor;
namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// Holds every table as an observable collection, so bound grids update when rows are added or
    /// removed. Each collection starts empty rather than null and stays that way until a setter
    /// replaces it.
    /// </summary>
    public class TableDataModulModel : ViewModelBase
    {
        private ObservableCollection<IMoneyShares> _moneyShares = new ObservableCollection<IMoneyShares>();
        private ObservableCollection<IMoneyFutures> _moneyFutures = new ObservableCollection<IMoneyFutures>();
        private ObservableCollection<IPositionShares> _positionShares = new ObservableCollection<IPositionShares>();
        private ObservableCollection<IPositionFutures> _positionFutures = new ObservableCollection<IPositionFutures>();
        private ObservableCollection<ISecurity> _securuties = new ObservableCollection<ISecurity>();
        private ObservableCollection<IDeals> _deals = new ObservableCollection<IDeals>();
        private ObservableCollection<IOrders> _orders = new ObservableCollection<IOrders>();
        private ObservableCollection<IStop> _stops = new ObservableCollection<IStop>();
        /// <summary>
        /// Коллекция ценных бумаг
        /// </summary>
        public ObservableCollection<ISecurity> Securuties
        {
            get { return _securuties; }
            // Adding rows is announced by the collection itself. Assigning a new collection is
            // announced through this property, so bindings move to the new instance. The other
            // collection properties below follow the same rule.
            set { _securuties = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция сделок
        /// </summary>
        public ObservableCollection<IDeals> Deals
        {
            get { return _deals; }
            set { _deals = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция ордеров
        /// </summary>
        public ObservableCollection<IOrders> Orders
        {
            get { return _orders; } set { _orders = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция стоп заявок
        /// </summary>
        public ObservableCollection<IStop> Stops
        {
            get { return _stops; }
            set { _stops = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция записей состояния клиента по деньгам (акции)
        /// </summary>
        public ObservableCollection<IMoneyShares> MoneyShares
        {
            get { return _moneyShares; }
            set { _moneyShares = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция записей состояния клиента по деньгам (фьючерсы)
        /// </summary>
        public ObservableCollection<IMoneyFutures> MoneyFutures
        {
            get { return _moneyFutures; }
            set { _moneyFutures = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция записей состояния клиента по позиции (акции)
        /// </summary>
        public ObservableCollection<IPositionShares> PositionShares
        {
            get { return _positionShares; }
            set { _positionShares = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Коллекция записей состояния клиента по позиции (фьючерсы)
        /// </summary>
        public ObservableCollection<IPositionFutures> PositionFutures
        {
            get { return _positionFutures; }
            set { _positionFutures = value; OnPropertyChanged(); }
        }
    }
    /// <summary>
    /// Holds one record per table instead of a collection. The records and the securities list
    /// start null until they are set, so readers must allow for null.
    /// </summary>
    public class TableDataModel : ViewModelBase
    {
        private IMoneyShares _moneyShares;
        private IMoneyFutures _moneyFutures;
        private IPositionShares _positionShares;
        private IPositionFutures _positionFutures;
        /// <summary>
        /// Unlike the collection in TableDataModulModel, this one is not created up front.
        /// </summary>
        private ObservableCollection<ISecurity> _securuties;
        /// <summary>
        /// Коллекция ценных бумаг, которые зарезервированы для расчета кол-ва заявок
        /// </summary>
        public ObservableCollection<ISecurity> Securuties
        {
            get { return _securuties; }
            set { _securuties = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Запись состояния клиента, по деньгам (акции)
        /// </summary>
        public IMoneyShares MoneyShares
        {
            get { return _moneyShares; }
            set { _moneyShares = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Запись состояния клиента, по деньгам (фьючерс)
        /// </summary>
        public IMoneyFutures MoneyFutures
        {
            get { return _moneyFutures; }
            set { _moneyFutures = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Запись состояния клиента, по позиции (акции)
        /// </summary>
        public IPositionShares PositionShares
        {
            get { return _positionShares; }
            set { _positionShares = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Запись состояния клиента, по позиции (фьючерс)
        /// </summary>
        public IPositionFutures PositionFutures
        {
            get { return _positionFutures; }
            set { _positionFutures = value; OnPropertyChanged(); }
        }
    }

}
