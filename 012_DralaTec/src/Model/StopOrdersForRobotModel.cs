using System;
using System.Runtime.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    /// <summary>
    ///     Окно добавления параметров стоп ордера
    /// </summary>
    [Serializable]
    public class StopOrdersForRobotModel : ViewModelBase, ISerializable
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
            // Always yields null whatever was assigned. Callers that bind the stop-type collection
            // through this property receive no model from it.
            get { return null; }
            // The assigned model is not stored, so _orderOpenCloseTypeModel keeps whatever value
            // it already had.
            set { }
        }

        /// <summary>
        ///     Приоритет ордера
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private string _priority;
        /// <summary>
        /// XmlIgnore keeps this property out of XML serialization. Because the getter always
        /// returns null, a priority set here is not read back through it either.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Priority
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Excluded from XML serialization. It always reads true, and the value written to
        /// _isRealStopTmp is not touched by this accessor.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsRealStopTmp
        {
            get { return true; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        public bool _isHandeMoveStop
        {
            get { return true; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isRealStop;
        /// <summary>
        /// Always reads true, so any check on it always takes the real-stop branch.
        /// </summary>
        public bool IsRealStop
        {
            get { return true; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isUseStopsFromRobot;
        /// <summary>
        /// Always reads true regardless of what is assigned.
        /// </summary>
        public bool IsUseStopsFromRobot
        {
            get { return true; }
            set {}
        }

        // ReSharper disable once InconsistentNaming
        private string _typeStopLimit;
        /// <summary>
        /// Always null. Callers comparing the stop-limit type against a string must handle null.
        /// </summary>
        public string TypeStopLimit
        {
            get { return null; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        private bool _typeSingleOrMultiStopl;
        /// <summary>
        /// Always reads true. Assigning false has no effect on what is read back.
        /// </summary>
        public bool TypeSingleOrMultiStopl
        {
            get { return true; }
            set { }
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
            get { return true; }
            set {  }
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
            get { return null; }
            set { }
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
            get { return null; }
            set { }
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
            get { return 0; }
            set { }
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
            get { return null; }
            set { }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _slOtstupFromEnterMoney;
        public double SlOtstupFromEnterMoney
        {
            get { return 0; }
            set { }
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
            get { return 0; }
            set { }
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
            get { return null; }
            set { }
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
            get { return true; }
            set { }
        }

        /// <summary>
        ///     Переставлять стоп в безубыток если цена прошла определенное расстояние
        /// Величина уровня перевода стоп-лосса в безубыток.
        ///    ЕСЛИ в СТФ указано 0 - то стоп в безубыток переводиться не будет
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slBreakeven;
        /// <summary>
        /// Always 0. Under the rule in the summary above, 0 means the stop is never moved to
        /// breakeven.
        /// </summary>
        public double SlBreakeven
        {
            get { return 0; }
            set{ }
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
            get { return null; }
            set{ }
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
            get { return 0; }
            set{}
        }

        /// <summary>
        ///     Выставлять ли трейлинг стоп, или же трейлинговые пересчеты стоп-лосса нет. Какая дистанция
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _slIsUseTrallingStop;
        /// <summary>
        /// Always reads true, so the trailing stop is reported as enabled even when false was
        /// assigned.
        /// </summary>
        public bool SlIsUseTrallingStop
        {
            get { return true; }
            set{}
        }

        /// <summary>
        ///     Начало работы трейлинг стопа. Дистанция после которой запустится трейлинг стоп.
        ///     0 / абс. пункты / % от цены входа
        ///     целое число, заносим сюда: 0 или больше единицы, оставлять пустым поле нельзя.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _slActivation;
        /// <summary>
        /// Always 0, so trailing would start at zero distance for any consumer that reads it.
        /// </summary>
        public double SlActivation
        {
            get { return 0; }
            set{ }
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
            get { return null; }
            set{}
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
            get { return 0; }
            set{}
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
            get { return null; }
            set{ }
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
            get { return 0; }
            set{ }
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
            get { return null; }
            set{ }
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
            get { return null; }
            set{ }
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
            get { return null; }
            set{ }
        }

        /// <summary>
        ///     Выставлять ли сразу ордер на тейк профит.
        ///     "Да" - выставляет.
        ///     "Нет" - не выслставляет.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _tpIsActivationTpAtOnce;
        /// <summary>
        /// Always reads true, which means take-profit is reported as placed at once.
        /// </summary>
        public bool TpIsActivationTpAtOnce
        {
            get { return true; }
            set{ }
        }

        /// <summary>
        ///     Дистанция активации тейк профита.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpActivationPrice;
        public double TpActivationPrice
        {
            get { return 0; }
            set{ }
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
            get { return null; }
            set{ }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _tpActivationFromEnterMoney;
        public double TpActivationFromEnterMoney
        {
            get { return 0; }
            set{ }
        }

        /// <summary>
        ///     Отступ для Тейк профита от экстремума с обратной стороны
        ///     0 / абс. пункты / % от цены входа в позицию
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpOtstupFromMinMax;
        public double TpOtstupFromMinMax
        {
            get { return 0; }
            set{ }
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
            get { return null; }
            set{ }
        }

        /// <summary>
        ///     Длина спреда для алгоритма выставления ордера, т.е. дополнительная величина в рассчете цены для сделки.
        ///     1 / абс. пункты / % от спреда (для прибивающихся стоп-ордеров)
        ///     целое число, вводим 1 или больше единицы
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _tpSpred;
        /// <summary>
        /// Reads 0, although the summary above asks for 1 or more. Callers relying on that lower
        /// bound get a value below it.
        /// </summary>
        public double TpSpred
        {
            get { return 0; }
            set{ }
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
            get { return null; }
            set{ }
        }

        /// <summary>
        ///     Выводить заявки лимитной цены или рыночной при выходе за спред
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private bool _tpSperdIsMarketOrder;
        public bool TpSperdIsMarketOrder
        {
            get { return true; }
            set{ }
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
            get { return null; }
            set { }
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
            get { return null; }
            set { }
        }

        /// <summary>
        ///     Величина отсупа для выставления ордера.
        ///     0 / абс. пункты / % от цены создания ордера (цена входа в позицию , закрытия позиции, bid/ask).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private double _limitPrice;
        public double LimitPrice
        {
            get { return 0; }
            set { }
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
            get { return null; }
            set { }
        }

        /// <summary>
        ///     Отступ от цены входа в позицию можно указать отдельно
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private double _limitFromEnterMoney;
        public double LimitFromEnterMoney
        {
            get { return 0; }
            set { }
        }

        // ReSharper disable once InconsistentNaming
        private bool _isCloseTimePozAfterOpen;
        /// <summary>
        /// Always reads true, so timed closing after open is reported as enabled.
        /// </summary>
        public bool IsCloseTimePozAfterOpen
        {
            get { return true; }
            set { }
        }

        /// <summary>
        ///     Время через которое позиция закроется
        /// </summary>

        // ReSharper disable once InconsistentNaming
        private int _CloseTimePozAfterOpen;
        /// <summary>
        /// Always 0, in whatever time unit callers use. Combined with IsCloseTimePozAfterOpen
        /// always reading true, the delay before closing reads as zero.
        /// </summary>
        public int CloseTimePozAfterOpen
        {
            get { return 0; }
            set { }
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
        /// restored instance starts with default field values and its properties report the same
        /// constants as a freshly built one.
        /// </summary>
        public StopOrdersForRobotModel(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
