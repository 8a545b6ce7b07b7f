using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    /// <summary>
    ///     Окно добавления параметров стоп ордера
    /// </summary>
    [Serializable]
    public partial class StopOrdersForRobotModel : ViewModelBase, ISerializable
    {
        // ReSharper disable once InconsistentNaming
        public delegate void ChangeParamStop(string typeStop, bool useTrallingStop, bool holdSeconds);

        // ReSharper disable once RedundantNameQualifier
        /// <summary>
        ///     событие вызывается при выборе стоп ордеров
        ///     обрабатываться должно как в мастере так и в роботе
        /// </summary>
        public event ChangeParamStop OnChangeParamStop;

        /// <summary>
        ///     Вызывает событие о смене параметра
        /// </summary>
        public void Raise_OnChangeParamStop(string typeStop, bool useTrallingStop, bool holdSeconds)
        {

        }

        /// <summary>
        /// NonSerialized keeps this reference out of binary serialization, so a deserialized
        /// instance always starts with it unset.
        /// </summary>
        [NonSerialized] private OrderOpenCloseTypeModel _orderOpenCloseTypeModel;

        /// <summary>
        ///     Ссылка на модель, к ней будет привязана коллекция типов стоп ордеров
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public OrderOpenCloseTypeModel TmpOrderOpenCloseTypeModel
        {
            get { return _orderOpenCloseTypeModel; }
            set { _orderOpenCloseTypeModel = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Приоритет ордера
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _priority;
        [System.Xml.Serialization.XmlIgnore]
        public string Priority
        {
            get { return _priority; }
            set { _priority = value; OnPropertyChanged(); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsRealStopTmp
        {
            get { return _isRealStopTmp; }
            set { _isRealStopTmp = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        public bool _isHandeMoveStop
        {
            get { return true; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isRealStop;
        public bool IsRealStop
        {
            get { return _isRealStop; }
            set { _isRealStop = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isUseStopsFromRobot;
        public bool IsUseStopsFromRobot
        {
            get { return _isUseStopsFromRobot; }
            set { _isUseStopsFromRobot = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private string _typeStopLimit;
        public string TypeStopLimit
        {
            get { return _typeStopLimit; }
            set { _typeStopLimit = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private bool _typeSingleOrMultiStopl;
        public bool TypeSingleOrMultiStopl
        {
            get { return _typeSingleOrMultiStopl; }
            set { _typeSingleOrMultiStopl = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isRealStopTmp;

        // ReSharper disable once RedundantDefaultMemberInitializer
        // ReSharper disable once InconsistentNaming
        private bool _isHandeMoveStopl = false;

        /// <summary>
        ///     Сигнал взведен ли режим перемещения стоп-лосса вслед за ценой в ручную?
        /// </summary>
        public bool IsHandeMoveStop
        {
            get { return _isHandeMoveStopl; }
            set { _isHandeMoveStopl = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета цены стоп-лосса:
        ///     Варианты:
        ///     старт робота  (когда робот был установлен на график).
        ///     время открытия позы .
        ///     время с параметра .
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slTypeCalculation;

        // ReSharper disable once InconsistentNaming
        public string SlTypeCalculation
        {
            get { return _slTypeCalculation; }
            set { _slTypeCalculation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета цены выставления стоп-лосса: как ее отсчитывать:
        ///     Варианты:
        ///     цена входа в позицию: открытие  / закрытие  / высокое и низкое (для длинной позиции берется низкое,
        ///     для короткой - высокое).
        ///     цена закрытия позиции: открытие / закрытие  / высокое и низкое (закрытие длинной позиции идет по цене стоп-лосса -
        ///     что бы
        ///     избежать проскальзывания берется цена открытия бара и смещение на заданное значение в правильную сторону.
        ///     торгуемый инструмент: best ask / best bid / last
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slTypePriceStrartCalculation;

        // ReSharper disable once InconsistentNaming
        public string SlTypePriceStrartCalculation
        {
            get { return _slTypePriceStrartCalculation; }
            set { _slTypePriceStrartCalculation = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private double _slOtstup;
        /// <summary>
        ///     Величина отсупа для стоп-лосса: как ее отсчитывать: от какого и какая дистанция
        ///     Варианты:
        ///     0 / абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask).
        ///     целое число, заносим сюда: 0 или больше единицы
        /// </summary>
        public double SlOtstup
        {
            get { return _slOtstup; }
            set { _slOtstup = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета начальной цены стоп-лосса от до - Например:
        ///     Варианты:
        ///     абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slOtstupType;

        // ReSharper disable once InconsistentNaming
        public string SlOtstupType
        {
            get { return _slOtstupType; }
            set { _slOtstupType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _slOtstupFromEnterMoney;
        public double SlOtstupFromEnterMoney
        {
            get { return _slOtstupFromEnterMoney; }
            set { _slOtstupFromEnterMoney = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Уровень спреда для стоп-лосса владельца позиции.
        ///     0 / абс. пункты / процентное отношение от двойного спреда (для прибивающихся стоп-ордеров)
        ///     целое число, заносим сюда: 0 или больше единицы
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slSpred;
        public double SlSpred
        {
            get { return _slSpred; }
            set { _slSpred = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип спреда для стоп-лосса владельца позиции
        ///     Варианты:
        ///     абс. пункты / процентное отношение от двойного спреда (для прибивающихся стоп-ордеров)
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slSpredType;
        public string SlSpredType
        {
            get { return _slSpredType; }
            set { _slSpredType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Выводить заявки лимитной цены или рыночной при выходе за спред
        ///     true – заявка рыночной цены.
        ///     false – выводит заявку лимитной цены.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _slSperdIsMarketOrder;
        public bool SlSperdIsMarketOrder
        {
            get { return _slSperdIsMarketOrder; }
            set { _slSperdIsMarketOrder = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Переставлять стоп в безубыток если цена прошла определенное расстояние
        /// Величина уровня перевода стоп-лосса в безубыток.
        ///    ЕСЛИ в СТФ указано 0 - то стоп в безубыток переводиться не будет
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slBreakeven;
        public double SlBreakeven
        {
            get { return _slBreakeven; }
            set { _slBreakeven = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип значения для уровня перевода стоп-лосса в безубыток.
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slBreakevenType;
        public string SlBreakevenType
        {
            get { return _slBreakevenType; }
            set { _slBreakevenType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Смещение безубытка в положительную сторону от цены входа в позицию.
        ///     Вариант является необязательным. 
        ///     Если указан он, то при достижении безубытка (при условии достижения
        //      стоп-лосса в безубыток) стоп-лосс будет выставлен в
        //      положительную сторону на указанное значение.
        ///     0 / абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slBreakevenOtstup;
        public double SlBreakevenOtstup
        {
            get { return _slBreakevenOtstup; }
            set { _slBreakevenOtstup = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Выставлять ли трейлинг стоп, или же трейлинговые пересчеты стоп-лосса нет. Какая дистанция
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _slIsUseTrallingStop;
        public bool SlIsUseTrallingStop
        {
            get { return _slIsUseTrallingStop; }
            set { _slIsUseTrallingStop = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Начало работы трейлинг стопа. Дистанция после которой запустится трейлинг стоп.
        ///     0 / абс. пункты / % от цены входа
        ///     целое число, заносим сюда: 0 или больше единицы, оставлять пустым поле нельзя.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slActivation;
        public double SlActivation
        {
            get { return _slActivation; }
            set { _slActivation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета дистанции включения трейлинг стопа
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slActivationType;
        public string SlActivationType
        {
            get { return _slActivationType; }
            set { _slActivationType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Величина шага трейлинга
        ///     На какое значение двигать стоп-лосс, если максимальная цена прошла расстояние от цены закрытия большее чем шаг
        ///     трейлинг-стопа.
        ///     0 / абс. пункты / % от цены закрытия длинной позиции
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slStep;
        public double SlStep
        {
            get { return _slStep; }
            set { _slStep = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета шага трейлинг стопа в зависимости от выбора.
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slStepType;
        public string SlStepType
        {
            get { return _slStepType; }
            set { _slStepType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Величина отступа для стоп-лосса
        ///     На какое значение отступить от экстремума, чтобы установить уровнт стоп - лосса
        ///     0 / абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slOtstupMinMax;
        public double SlOtstupMinMax
        {
            get { return _slOtstupMinMax; }
            set { _slOtstupMinMax = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета для величины отступа от экстремума
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _slOtstupMinMaxType;
        public string SlOtstupMinMaxType
        {
            get { return _slOtstupMinMaxType; }
            set { _slOtstupMinMaxType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета цены тейк профита: от какого отсчитывать.
        ///     старт робота (когда робот был установлен на график).
        ///     время открытия позы.
        ///     время с параметра.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _tpTypeCalculation;
        public string TpTypeCalculation
        {
            get { return _tpTypeCalculation; }
            set { _tpTypeCalculation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета цены выставления тейк профита: как ее отсчитывать
        ///     Варианты:
        ///     цена входа в позицию: открытие / закрытие / высокое и низкое (для длинной позиции берется низкое,
        ///     для короткой - высокое).
        ///     цена закрытия позиции: открытие / закрытие / высокое и низкое (закрытие длинной позиции идет по цене тейк профита -
        ///     что бы
        ///     избежать проскальзывания берется цена открытия бара и смещение на заданное значение в правильную сторону).
        ///     торгуемый инструмент: best ask / best bid / last
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _tpTypePriceStrartCalculation;
        public string TpTypePriceStrartCalculation
        {
            get { return _tpTypePriceStrartCalculation; }
            set { _tpTypePriceStrartCalculation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Выставлять ли сразу ордер на тейк профит.
        ///     "Да" - выставляет.
        ///     "Нет" - не выслставляет.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _tpIsActivationTpAtOnce;
        public bool TpIsActivationTpAtOnce
        {
            get { return _tpIsActivationTpAtOnce; }
            set { _tpIsActivationTpAtOnce = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Дистанция активации тейк профита.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpActivationPrice;
        public double TpActivationPrice
        {
            get { return _tpActivationPrice; }
            set { _tpActivationPrice = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета дистанции выставления тейк профита.
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _tpActivationPriceType;
        public string TpActivationPriceType
        {
            get { return _tpActivationPriceType; }
            set { _tpActivationPriceType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _tpActivationFromEnterMoney;
        public double TpActivationFromEnterMoney
        {
            get { return _tpActivationFromEnterMoney; }
            set { _tpActivationFromEnterMoney = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Отступ для Тейк профита от экстремума с обратной стороны
        ///     0 / абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpOtstupFromMinMax;
        public double TpOtstupFromMinMax
        {
            get { return _tpOtstupFromMinMax; }
            set { _tpOtstupFromMinMax = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип отступа для Тейк профита от экстремума с обратной стороны
        ///     Варианты:
        ///     абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _tpOtstupFromMinMaxType;
        public string TpOtstupFromMinMaxType
        {
            get { return _tpOtstupFromMinMaxType; }
            set { _tpOtstupFromMinMaxType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Длина спреда для алгоритма выставления ордера, т.е. дополнительная величина в рассчете цены для сделки.
        ///     1 / абс. пункты / % от спреда (для прибивающихся стоп-ордеров)
        ///     целое число, вводим 1 или больше единицы
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpSpred;
        public double TpSpred
        {
            get { return _tpSpred; }
            set { _tpSpred = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип спреда для алгоритма выставления ордера.
        ///     Варианты:
        ///     абс. пункты / процентное отношение от двойного спреда (для прибивающихся стоп-ордеров)
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _tpSpredType;
        public string TpSpredType
        {
            get { return _tpSpredType; }
            set { _tpSpredType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Выводить заявки лимитной цены или рыночной при выходе за спред
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _tpSperdIsMarketOrder;
        public bool TpSperdIsMarketOrder
        {
            get { return _tpSperdIsMarketOrder; }
            set { _tpSperdIsMarketOrder = value; OnPropertyChanged(); }
        }


        /// <summary>
        ///     Тип расчета цены выставления ордера: как ее отсчитывать
        ///     Варианты:
        ///     цена входа в позицию: открытие / закрытие / высокое и низкое (для длинной позиции берется низкое,
        ///     для короткой - высокое).
        ///     цена закрытия позиции: открытие / закрытие / высокое и низкое (закрытие длинной позиции идет по цене стоп-лосса -
        ///     что бы
        ///     избежать проскальзывания берется цена открытия бара и смещение на заданное значение в правильную сторону).
        ///     торгуемый инструмент: best ask / best bid / last
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _limitTypePriceStrartCalculation;
        public string LimitTypePriceStrartCalculation
        {
            get { return _limitTypePriceStrartCalculation; }
            set { _limitTypePriceStrartCalculation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета цены выставления ордера.
        ///     Варианты:
        ///     абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _limitTypeCalculation;
        public string LimitTypeCalculation
        {
            get { return _limitTypeCalculation; }
            set { _limitTypeCalculation = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Величина отсупа для выставления ордера.
        ///     0 / абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _limitPrice;
        public double LimitPrice
        {
            get { return _limitPrice; }
            set { _limitPrice = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Тип расчета начальной цены выставления ордера от до - Например:
        ///     Варианты:
        ///     абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask)
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _limitPriceType;
        public string LimitPriceType
        {
            get { return _limitPriceType; }
            set { _limitPriceType = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _limitFromEnterMoney;
        public double LimitFromEnterMoney
        {
            get { return _limitFromEnterMoney; }
            set { _limitFromEnterMoney = value; OnPropertyChanged(); }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isCloseTimePozAfterOpen;
        public bool IsCloseTimePozAfterOpen
        {
            get { return _isCloseTimePozAfterOpen; }
            set { _isCloseTimePozAfterOpen = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///     Время через которое позиция закроется
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private int _CloseTimePozAfterOpen;
        public int CloseTimePozAfterOpen
        {
            get { return _CloseTimePozAfterOpen; }
            set { _CloseTimePozAfterOpen = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// ISerializable hook for the BinaryFormatter path. It adds no entries to info, so a
        /// serialized instance carries no setting values. The reading constructor below therefore
        /// has nothing to look up, and any field added here must also be read there under the same
        /// name.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Leaves every backing field at its default value: null, false or 0. The field initialiser
        /// on _isHandeMoveStopl also sets false.
        /// </summary>
        public StopOrdersForRobotModel()
        {
             
        }

        /// <summary>
        ///     Конструктор копирования
        /// </summary>
        /// <param name="stp"></param>
        public StopOrdersForRobotModel(StopOrdersForRobotModel stp)
        {
            
        }

        /// <summary>
        ///     Метод меняющий параметры двух моделей
        /// </summary>
        /// <param name="stp"></param>
        public void Copy(StopOrdersForRobotModel stp)
        {
            
        }

        /// <summary>
        /// Deserialization constructor paired with GetObjectData. It reads nothing from info, so a
        /// restored instance starts with default field values.
        /// </summary>
        public StopOrdersForRobotModel(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
