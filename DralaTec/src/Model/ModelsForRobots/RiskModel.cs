using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DralaTec.Model.Statistics;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    /// <summary>
    /// Модель риска
    /// </summary>
    [Serializable]
    public class RiskModel : ViewModelBase, ISerializable
    { 
        #region Хранение вспомогательных данных в риске
        //Этам переменная нужна для хранения статистики во время работы Backtest-а в окне 
        [XmlIgnore]
        public StatisticDayModel StatisticInterval = new StatisticDayModel();

        /// <summary>
        /// Для того, чтобы пометить,что trailling уже работает
        /// </summary>
        [XmlIgnore]
        public bool IsActiveTralling{ get; set; }

        /// <summary>
        /// Сколько можно потерять,когда сработает трейлинг-риск
        /// </summary>
        [XmlIgnore]
        public double MaxTrellingProfit { get; set; }
        #endregion

        #region Свойства
        /// <summary>
        /// Имя риска
        /// </summary>
        private string _name;
        /// <summary>
        /// Имя риска
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Setting the name does not change NameGuid; the two are independent strings and
                // either may be null.
                _name = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Имя риска
        /// </summary>
        private string _nameGuid;
        /// <summary>
        /// Имя риска
        /// </summary>
        public string NameGuid
        {
            get { return _nameGuid; }
            set
            {
                // NameGuid is a plain string, so nothing here enforces that it is unique or that
                // it parses as a Guid.
                _nameGuid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Использовать риск или нет
        /// </summary>
        private bool _isUse;
        /// <summary>
        /// Использовать риск или нет
        /// </summary>
        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Тип риска
        /// </summary>
        private string _typeRisk;
        /// <summary>
        /// Тип риска
        /// </summary>
        public string TypeRisk
        {
            get { return _typeRisk; }
            set
            {
                // The risk type is free text; any value, including null or an unknown kind, is
                // stored as is.
                _typeRisk = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// В каких единиах измерения общего итога? :в пипах,пунктах или %
        /// </summary>
        private string _typePointChange;
        /// <summary>
        /// В каких единиах измерения общего итога? :в пипах,пунктах или %
        /// </summary>
        public string TypePointChange
        {
            get { return _typePointChange; }
            set
            {
                // This unit (pips, points or percent) determines how ConditionActivation and
                // Change are read. Changing it does not rescale those numbers, so 5 stays 5
                // whether it means pips or percent.
                _typePointChange = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Условие активации риска
        /// </summary>
        private double _conditionActivation;
        /// <summary>
        /// Условие активации риска
        /// </summary>
        public double ConditionActivation
        {
            get { return _conditionActivation; }
            set
            {
                // The threshold is stored as given. Negative values and zero are not rejected.
                _conditionActivation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Итоговое измение позиции: в пипах,пунктах или %
        /// </summary>
        private double _change;
        /// <summary>
        /// Итоговое измение позиции: в пипах,пунктах или %
        /// </summary>
        public double Change
        {
            get { return _change; }
            set
            {
                // Change and ChangeInt are kept separately and neither setter updates the other.
                // Setting Change to 12.7 leaves ChangeInt at its previous value.
                _change = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Итоговое измение позиции: в пипах(int)
        /// </summary>
        private int _changeInt;
        /// <summary>
        /// Итоговое измение позиции: в пипах(int)
        /// </summary>
        public int ChangeInt
        {
            get { return _changeInt; }
            set
            {
                // This integer counterpart holds whole pips only. Keeping it in step with Change
                // is up to the caller.
                _changeInt = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Что делать в случае срабатывания риска?
        /// </summary>
        private string _action;
        /// <summary>
        /// Что делать в случае срабатывания риска?
        /// </summary>
        public string Action
        {
            get { return _action; }
            set
            {
                // Action and ActionString are separate fields with no link between them, so
                // updating one leaves the other as it was.
                _action = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///Что делать в случае срабатывания риска?
        /// </summary>
        private string _actionString;

        /// <summary>
        ///Что делать в случае срабатывания риска?
        /// </summary>
        public string ActionString
        {
            get { return _actionString; }
            set
            {
                _actionString = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Приостановить торговлю на(в минутах)
        /// </summary>
        private int _pause;
        /// <summary>
        /// Приостановить торговлю на(в минутах)
        /// </summary>
        public int Pause
        {
            get { return _pause; }
            set
            {
                // The pause is in minutes, so a value of 90 means an hour and a half. Zero and
                // negative values are stored unchecked.
                _pause = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Надо ли закрывать позиции и иллерби ордера?
        /// </summary>
        private bool _closePosAndKillOrders;
        /// <summary>
        /// Надо ли закрывать позиции и иллерби ордера?
        /// </summary>
        public bool ClosePosAndKillOrders
        {
            get { return _closePosAndKillOrders; }
            set
            {
                // When true, triggering the risk should both close open positions and cancel
                // pending orders rather than only pausing trading.
                _closePosAndKillOrders = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Время окончания риска
        /// </summary>
        private DateTime _timeEdnRisk;
        /// <summary>
        /// Время окончания риска
        /// </summary>
        public DateTime TimeEdnRisk
        {
            get { return _timeEdnRisk; }
            set
            {
                // The end time is not validated against TimeStartRisk, so a window ending before
                // it starts is accepted.
                _timeEdnRisk = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Время начала риска
        /// </summary>
        private DateTime _timeStartRisk;
        /// <summary>
        /// Время начала риска
        /// </summary>
        public DateTime TimeStartRisk
        {
            get { return _timeStartRisk; }
            set
            {
                // A start time that was never set stays at DateTime.MinValue.
                _timeStartRisk = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Сообщение, отправляемое при срабатывании
        /// </summary>
        private string _activatedMessage;
        /// <summary>
        /// Сообщение, отправляемое при срабатывании
        /// </summary>
        [XmlIgnore]
        public string ActivatedMessage
        {
            get { return _activatedMessage; }
            set
            {
                // This message is marked to be skipped by XmlSerializer, so it is lost when the
                // model is saved to XML and read back.
                _activatedMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Время активации блокировки
        /// </summary>
        private DateTime _timeActivationBlocking;

        /// <summary>
        /// Время активации блокировки
        /// </summary>
        public DateTime TimeActivationBlocking
        {
            get { return _timeActivationBlocking; }
            set
            {
                // This time is saved, unlike the trailing state and the message above. Together
                // with Pause it can tell how long the block has lasted: activation at 10:00 with
                // Pause 30 means trading can resume at 10:30.
                _timeActivationBlocking = value; 
                OnPropertyChanged();
            }
        }
        #endregion

        #region Методы
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion

        #region Конструкторы
        /// <summary>
        /// Конструктор
        /// </summary>
        public RiskModel() : base()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="rm"></param>
        public RiskModel(RiskModel rm)
        {
        }

        /// <summary>
        /// Конструктор, необходимый для чтения из сериализованного файла
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public RiskModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        #endregion
    }
}
