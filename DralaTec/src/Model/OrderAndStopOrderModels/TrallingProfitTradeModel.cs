using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor.Table;
using BelbeNor;

namespace DralaTec.Model.OrderAndStopOrderModels
{
    /// <summary>
    /// Trailing profit order state for one position. It implements ISerializable, so binary
    /// serialization goes through GetObjectData and the (SerializationInfo, StreamingContext)
    /// constructor rather than copying the fields automatically.
    /// </summary>
    [Serializable]
    public class TrallingProfitTradeModel : ViewModelBase, ITrallingProfitTrade, ISerializable
    {
        /// <summary>
        /// The backing field for DateLocal. It is kept apart from Date and SignalDate, which are
        /// separate auto-properties.
        /// </summary>
        private DateTime _dateLocal;

        public DateTime DateLocal
        {
            get => _dateLocal;
            set => _dateLocal = value;
        }

        private IStop _refOnStopOrder;

        /// <summary>
        /// XmlSerializer skips this reference. After loading from XML it stays null until the
        /// owning stop order is assigned again, so callers must check for null.
        /// </summary>
        [XmlIgnore]
        public IStop RefOnStopOrder
        {
            get => _refOnStopOrder;
            set
            {
                _refOnStopOrder = value;
            }
        }

        /// <summary>
        /// New instances start with callbacks enabled. This holds for both the parameterless and
        /// the copy constructor, since neither one sets the value.
        /// </summary>
        public bool ReturnCallBack { get; set; } = true;

        /// <summary>
        /// Free-text reason recorded alongside the Kill flag and KillDate when the position is
        /// closed.
        /// </summary>
        public string KillComment { get; set; }

        /// <summary>
        /// Replacement quantity kept apart from Quantity, so the original size stays readable while
        /// a change is pending.
        /// </summary>
        public double NewQuantity { get; set; }

        /// <summary>
        /// Replacement bar index kept apart from Bar, which records the candle where the trade was
        /// made.
        /// </summary>
        public int NewBar { get; set; }

        /// <summary>
        /// Defaults to false, so by default the order is expected to be sent to the terminal.
        /// </summary>
        public bool DontOrderInTerminal { get; set; }


        // ReSharper disable once NotAccessedField.Local
        private string _seccode;
        // ReSharper disable once NotAccessedField.Local
        private string _classCode;
        // ReSharper disable once NotAccessedField.Local
        private DateTime _date;
        // ReSharper disable once NotAccessedField.Local
        private DateTime _signalDate;
        // ReSharper disable once NotAccessedField.Local
        private string _operation;
        // ReSharper disable once NotAccessedField.Local
        private double _quantity;       
        // ReSharper disable once NotAccessedField.Local
        private double _balance;
        // ReSharper disable once NotAccessedField.Local
        private string _status;
        // ReSharper disable once NotAccessedField.Local
        private string _id;
        // ReSharper disable once NotAccessedField.Local
        private int _bar;
        // ReSharper disable once NotAccessedField.Local
        private string _number;
        // ReSharper disable once NotAccessedField.Local
        private double _price;
        /// <summary>
        /// The public properties below are auto-properties with their own hidden storage. This
        /// field and the ones around it are never read or written by them, so assigning a property
        /// leaves these fields unchanged.
        /// </summary>
        private double _signalPrice;
        // ReSharper disable once NotAccessedField.Local
        private string _tag;
        // ReSharper disable once NotAccessedField.Local
        private bool _kill;
        // ReSharper disable once NotAccessedField.Local
        private DateTime _killDate;
        // ReSharper disable once NotAccessedField.Local
        private string _statusResult;
        // ReSharper disable once NotAccessedField.Local
        private string _numberLinkedOrder;
        // ReSharper disable once NotAccessedField.Local
        private double _priceFilled;
        // ReSharper disable once NotAccessedField.Local
        private double _priceActivation;
        // ReSharper disable once NotAccessedField.Local
        private double _newPriceActivation;
        // ReSharper disable once NotAccessedField.Local
        private double _priceMinMax;
        // ReSharper disable once NotAccessedField.Local
        private double _priceOtstup;      
        // ReSharper disable once NotAccessedField.Local
        private double _priceSpred;
        // ReSharper disable once NotAccessedField.Local
        private bool _isAcitve;
        // ReSharper disable once NotAccessedField.Local
        private bool _isHande;
        // ReSharper disable once NotAccessedField.Local
        private string _typeOtstup;
        // ReSharper disable once NotAccessedField.Local
        private string _typeSpred;
        // ReSharper disable once NotAccessedField.Local
        private bool _dontOrderInTerminal;
        // ReSharper disable once NotAccessedField.Local
        private bool _returnCallBack;
        // ReSharper disable once NotAccessedField.Local
        private double _newQuantity;
        // ReSharper disable once NotAccessedField.Local
        private int _newBar;
        // ReSharper disable once NotAccessedField.Local
        private string _killComment;
        #region Реализация ITrallingProfitTrade

        /// <summary>
        ///  Полная информация о ТС, таких как ID, наименование и др. 
        /// </summary>
        public string Seccode { get; set; }

        /// <summary>
        ///  Полная информация о ТС, таких как ID, наименование и др. 
        /// </summary>
        public string ClassCode { get; set; }

        /// <summary>
        ///  Дата и время первого совершения сделки. 
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        ///  Дата и время сигнала.
        /// </summary>
        public DateTime SignalDate { get; set; }

        /// <summary>
        ///  Состав сделки (Покупка или Продажа). 
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        ///  Количество в сделке. 
        /// </summary>
        public double Quantity { get; set; }   

        /// <summary>
        /// Остаток открытой позиции.
        /// </summary>
        public double Balance { get; set; }
     

        /// <summary>
        /// Текущее состояние сделки (начальное, активированное, исполненное и т.д.).
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///  Уникальный идентификатор сделки, присваивается автоматически.
        /// </summary>
        public string Id { get; set; }
     

        /// <summary>
        ///  Номер свечки, на которой была совершена сделка.
        /// </summary>
        public int Bar { get; set; }

        /// <summary>
        /// Номер сделки на сервере.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        ///  Наиболее вероятная цена исполнения сделки (цена исполнения временной заявки).
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        ///  Цена свечки, на которой был сформирован сигнал.
        /// </summary>
        public double SignalPrice { get; set; }

        /// <summary>
        ///  Целое значение, используемое для автоматической привязки сопутствующих заявок.
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        ///  Флаг состояния (закрыта/открыта) позиции. 
        /// </summary>
        public bool Kill { get; set; }

        /// <summary>
        ///  Дата и время закрытия позиции.
        /// </summary>
        public DateTime KillDate { get; set; }
    
        /// <summary>
        ///  Статус результата операции.
        /// </summary>
        public string StatusResult { get; set; }

        /// <summary>
        ///  Уникальный идентификатор связной заявки.
        /// </summary>
        public string NumberLinkedOrder { get; set; }

        
        /// <summary>
        ///   Фактическая цена исполнения сделки. Используется при обработке сделок брокера от сервера.
        /// </summary>
        public double PriceFilled { get; set; }

        /// <summary>
        ///  Цена активации. При достижении цены активации происходит выставление рыночной заявки, закрывающей позицию.
        /// </summary>
        public double PriceActivation { get; set; }

        /// <summary>
        ///  Цена активации. При достижении цены активации происходит выставление рыночной заявки, закрывающей позицию.
        /// </summary>
        public double NewPriceActivation { get; set; }

        /// <summary>
        ///  Экстремум. Цена активации передвигается вместе с лучшей ценой до тех пор, пока не активируется.
        /// </summary>
        public double PriceMinMax { get; set; }

        /// <summary>
        /// Размер отступа, относительно лучшей цены, для выставления рыночной заявки
        /// </summary>
        public double PriceOtstup { get; set; }
      
        /// <summary>
        /// Размер спреда.
        /// </summary>
        public double PriceSpred { get; set; }

        /// <summary>
        /// Флаг cостояния (установлен/снят) таллинга.
        /// </summary>
        public bool IsAcitve { get; set; }

        /// <summary>
        /// Флаг состояния таллинга (заглушка для выставления рыночной (true) или лимитной (false) заявки).
        /// </summary>
        public bool IsHande { get; set; }

        /// <summary>
        /// Тип отступа (лучшая цена/фиксированные шаги)
        /// </summary>
        public string TypeOtstup { get; set; }

        /// <summary>
        /// Тип спреда (в процентах / фиксированный)
        /// </summary>
        public string TypeSpred { get; set; }

        #endregion

        #region NewInstance

        /// <summary>
        /// Parameterless constructor required by XmlSerializer. All numeric fields start at 0,
        /// strings at null and dates at DateTime.MinValue, apart from ReturnCallBack, which starts
        /// at true.
        /// </summary>
        public TrallingProfitTradeModel() { }

        public TrallingProfitTradeModel(TrallingProfitTradeModel tptm)
        {
           
        }

        #endregion

        #region Serialization

        public TrallingProfitTradeModel(SerializationInfo info, StreamingContext context) { }

        public void GetObjectData(SerializationInfo info, StreamingContext context) { }

        #endregion
    }
}
