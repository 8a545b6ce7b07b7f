using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor.BaseClass;
using BelbeNor;
using BelbeNor.Config;

namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// One trade record. GetObjectData and the StreamingContext constructor must list the same keys
    /// with the same types, because the reading constructor fails on any key it cannot find, the
    /// quote prices aside.
    /// </summary>
    [Serializable]
    public class StatisticDeals : ViewModelBase, IStatisticDeal, ISerializable
    {
        #region Закрытые поля

        string _nameRobot;
        string _nameStrategy;
        string _comment;

        bool _isDealOpen;
        int _numberDeal;
        string _typeDirection;
        bool _isLong;
        string _symbol;
        string _classCode;
        double _quantity;
        double _quantityClose;

        DateTime _dateTimeEnter;
        DateTime _signalDateTimeEnter;
        string _signalEnter;

        DateTime _dateTimeExit;
        DateTime _signalDateTimeExit;
        string _signalExit;

        bool _isDealClose;

        double _comission;

        double _priceEnter;
        double _signalPriceEnter;
        double _priceExit;
        double _priceEnterCurrent;
        double _priceExitCurrent;

        double _priceEnterQoutation;
        double _priceExitQoutation;

        double _profitLoss;
        double _profitLossPoint;
        double _profitLossPercents;
        double _grossProfitLoss;

        double _mfe;
        double _mfePoint;
        double _mae;
        double _maePoint;

        int _barEnter;
        int _barExit;
        int _barHoldPosition;

        double _realPriceEnter;
        double _realPriceExit;

        double _realPriceEnterQoutation;
        double _realPriceExitQoutation;

        double _realProfitLoss;
        double _realProfitLossPoint;
        double _realProfitLossPercents;
        double _realGrossProfitLoss;

        double _realSlippageEnter;
        double _realSlippageExit;
        double _realSlippagePercentEnter;
        double _realSlippagePercentExit;

        double _realMfe;
        double _realMfePoint;
        double _realMae;
        double _realMaePoint;

        int _timeHoldPosition;

        double _commission;
        double _repo;
        double _slippage;

        /// <summary>
        /// Copied by the copy constructor but not written by GetObjectData, so after
        /// deserialization it starts as false.
        /// </summary>
        bool _isDealAddToDayStatistic;//Добавлять сделку в дневную статистику
        /// <summary>
        /// Marked XmlIgnore and not among the serialized keys, so only the copy constructor carries
        /// it over.
        /// </summary>
        bool _isClearDeal;//Пометка сделки на удаление если True то не добавить в дневную статистику

        /// <summary>
        /// Marked XmlIgnore and not serialized or copied, so every new, copied or restored record
        /// starts with false.
        /// </summary>
        bool _isHistoricalDeal;//нужно ли отрисовывать на графике автоторговли помеченная сделка как историческая

        #endregion

        #region Свойства
        /// <summary>
        /// Имя робота
        /// </summary>
        public string NameRobot
        {
            get { return _nameRobot; }
            // Each setter goes through SetProperty with a lambda naming the property. If a
            // property is renamed, its lambda has to be changed too.
            set { SetProperty(ref _nameRobot, value, () => NameRobot); }
        }

        /// <summary>
        /// Имя стратегии
        /// </summary>
        public string NameStratetgy
        {
            get { return _nameStrategy; }
            // The property and its serialization key are both spelled NameStratetgy. Renaming
            // either one stops existing stored records from loading.
            set { SetProperty(ref _nameStrategy, value, () => NameStratetgy); }
        }

        /// <summary>
        /// Комент к сделке
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, value, () => Comment); }
        }


        /// <summary>
        /// Пометка сделки на удаление если True то не добавить в дневную статистику
        /// </summary>
        [XmlIgnore]
        public bool IsClearDeal
        {
            get { return _isClearDeal; }
            set { SetProperty(ref _isClearDeal, value, () => IsClearDeal); }
        }

        /// <summary>
        /// Добавление сделки в дневную статистику
        /// </summary>
        public bool IsDealAddToDayStatistic
        {
            get { return _isDealAddToDayStatistic; }
            set { SetProperty(ref _isDealAddToDayStatistic, value, () => IsDealAddToDayStatistic); }
        }

        /// <summary>
        /// Цена входа по котировке
        /// </summary>
        public double PriceEnterQoutation
        {
            get { return _priceEnterQoutation; }
            set { SetProperty(ref _priceEnterQoutation, value, () => PriceEnterQoutation); }
        }

        /// <summary>
        /// Цена выхода по котировке
        /// </summary>
        public double PriceExitQoutation
        {
            get { return _priceExitQoutation; }
            set { SetProperty(ref _priceExitQoutation, value, () => PriceExitQoutation); }
        }

        /// <summary>
        /// Цена входа по котировке
        /// </summary>
        public double RealPriceEnterQoutation
        {
            get { return _realPriceEnterQoutation; }
            set { SetProperty(ref _realPriceEnterQoutation, value, () => RealPriceEnterQoutation); }
        }

        /// <summary>
        /// Цена выхода по котировке
        /// </summary>
        public double RealPriceExitQoutation
        {
            get { return _realPriceExitQoutation; }
            set { SetProperty(ref _realPriceExitQoutation, value, () => RealPriceExitQoutation); }
        }

        /// <summary>
        /// Комиссия
        /// </summary>
        public double Commission
        {
            get { return _commission; }
            set { SetProperty(ref _commission, value, () => Commission); }
        }

        /// <summary>
        /// проскальзывание
        /// </summary>
        public double Slippage
        {
            // The value is computed from the fields on every read and is never stored. For a long,
            // PriceEnter 100.5 and RealPriceEnterQoutation 100.2 give 0.3. For any other direction
            // the result uses the exit pair instead.
            get
            {
                Func<double> f = () =>
                {
                    // If either real quote price is still 0, the result is 0. This holds even when
                    // the deal is long and only the exit price is missing.
                    if (_realPriceEnterQoutation == 0 || _realPriceExitQoutation == 0)
                        return 0;
                    // Long is detected by comparing TypeDirection with the long trade type ("Long"),
                    // not by IsLong. TypeDirection must therefore hold exactly that text
                    // for the entry side to be used.
                    return Convert.ToDouble(((TypeDirection == CfgBelbeNor.TypeTorgLong) ? _priceEnter - _realPriceEnterQoutation : (_priceExit - _realPriceExitQoutation)));
                };

                return f();
            }
            // Assigned values are dropped, so a slippage can only be changed through the price
            // fields.
            set { }

        }

        /// <summary>
        /// Проскзальзывание задаваемо в котировках(конфиг)
        /// </summary>
        public double Repo
        {
            get { return _repo; }
            set { SetProperty(ref _repo, value, () => Repo); }
        }
        /// <summary>
        /// Признак того что сделка открыта
        /// </summary>
        public bool IsDealOpen
        {
            get { return _isDealOpen; }
            set { SetProperty(ref _isDealOpen, value, () => IsDealOpen); }
        }

        /// <summary>
        /// максимальное неблагоприятное возможное движение цены (только в пунктах для интрадэя со знаком "-")
        /// </summary>
        public double MaePoint
        {
            // The sign is forced again on read, so the result is always zero or negative, whatever
            // is stored.
            get { return Math.Abs(_maePoint) * -1; }
            set
            {
                // Stored as a non-positive number whatever sign the caller passes. For example, 12
                // and -12 both become -12, so adverse moves can be compared with the points of
                // losing deals.
                var val = Math.Abs(value) * -1;
                SetProperty(ref _maePoint, val, () => MaePoint);
            }
        }

        /// <summary>
        /// mfe (Максимально благоприятное возможное движение цены) только в пунктах (для интрадэя)
        /// </summary>
        public double MfePoint
        {
            // Always zero or positive on read.
            get { return Math.Abs(_mfePoint); }
            set
            {
                // The sign is dropped, so 7 and -7 both store 7.
                var val = Math.Abs(value);
                SetProperty(ref _mfePoint, val, () => MfePoint);
            }
        }

        /// <summary>
        /// Комиссия
        /// </summary>
        public double Comission
        {
            // This is a separate field and key from Commission. Both are kept under their own
            // names in storage and should not be merged without migrating stored data.
            get { return _comission; }
            set { SetProperty(ref _comission, value, () => Comission); }
        }
        /// <summary>
        /// Индекс в массиве итемов серии свечей входа в сделку
        /// </summary>
        public int BarEnter
        {
            get { return _barEnter; }
            set { SetProperty(ref _barEnter, value, () => BarEnter); }
        }

        /// <summary>
        /// Индекс в массиве итемов серии свечей выхода из сделки
        /// </summary>
        public int BarExit
        {
            get { return _barExit; }
            set { SetProperty(ref _barExit, value, () => BarExit); }
        }

        /// <summary>
        /// Количество баров сделки 
        /// </summary>
        public int BarHoldPosition
        {
            // This value is stored as given. It is not derived from BarEnter and BarExit here.
            get { return _barHoldPosition; }
            set { SetProperty(ref _barHoldPosition, value, () => BarHoldPosition); }
        }


        /// <summary>
        /// Признак закрытия сделки в конце исследуемого периода (если не был выход в рамках этой сделки)
        /// </summary>
        public bool IsDealClose
        {
            get { return _isDealClose; }
            set { SetProperty(ref _isDealClose, value, () => IsDealClose); }
        }


        /// <summary>
        /// Номер сделки (по порядку начина от 1)
        /// </summary>
        public int NumberDeal
        {
            get { return _numberDeal; }
            set { SetProperty(ref _numberDeal, value, () => NumberDeal); }
        }

        /// <summary>
        /// Тип сделки (Лонг, Шорт)
        /// </summary>
        public string TypeDirection
        {
            // The value is free text. The Slippage getter relies on it matching the Long member
            // name.
            get { return _typeDirection; }
            set { SetProperty(ref _typeDirection, value, () => TypeDirection); }
        }

        /// <summary>
        /// Лонг или шорт
        /// </summary>
        public bool IsLong
        {
            // The value is independent of TypeDirection. Nothing here keeps the two in step.
            get { return _isLong; }
            set { SetProperty(ref _isLong, value, () => IsLong); }
        }

        /// <summary>
        /// инструмент
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set { SetProperty(ref _symbol, value, () => Symbol); }
        }

        /// <summary>
        /// Код класса инструмента
        /// </summary>
        public string ClassCode
        {
            get { return _classCode; }
            set { SetProperty(ref _classCode, value, () => ClassCode); }
        }

        /// <summary>
        /// Количество лотов в текущей позиции
        /// </summary>
        public double Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, () => Quantity); }
        }

        /// <summary>
        /// Количество закрытых лотов в текущей позиции
        /// </summary>
        public double QuantityClose
        {
            get { return _quantityClose; }
            set { SetProperty(ref _quantityClose, value, () => QuantityClose); }
        }

        /// <summary>
        /// Дата время входа в сделку
        /// </summary>
        public DateTime DateTimeEnter
        {
            get { return _dateTimeEnter; }
            set { SetProperty(ref _dateTimeEnter, value, () => DateTimeEnter); }
        }

        /// <summary>
        /// Дата время cигнала 
        /// </summary>
        public DateTime SignalDateTimeEnter
        {
            get { return _signalDateTimeEnter; }
            set { SetProperty(ref _signalDateTimeEnter, value, () => SignalDateTimeEnter); }
        }

        /// <summary>
        /// сигнал входа
        /// </summary>
        public string SignalEnter
        {
            get { return _signalEnter; }
            set { SetProperty(ref _signalEnter, value, () => SignalEnter); }
        }

        /// <summary>
        /// Дата время иыхода из сделки
        /// </summary>
        public DateTime DateTimeExit
        {
            get { return _dateTimeExit; }
            set { SetProperty(ref _dateTimeExit, value, () => DateTimeExit); }
        }

        /// <summary>
        /// Дата время cигнала 
        /// </summary>
        public DateTime SignalDateTimeExit
        {
            get { return _signalDateTimeExit; }
            set { SetProperty(ref _signalDateTimeExit, value, () => SignalDateTimeExit); }
        }

        /// <summary>
        /// сигнал выхода
        /// </summary>
        public string SignalExit
        {
            get { return _signalExit; }
            set { SetProperty(ref _signalExit, value, () => SignalExit); }
        }

        /// <summary>
        /// Цена входа в сделку 
        /// </summary>
        public double PriceEnter
        {
            get { return _priceEnter; }
            set { SetProperty(ref _priceEnter, value, () => PriceEnter); }
        }

        /// <summary>
        ///  Цена значения сигнала 
        /// </summary>
        public double SignalPriceEnter
        {
            get { return _signalPriceEnter; }
            set { SetProperty(ref _signalPriceEnter, value, () => SignalPriceEnter); }
        }

        /// <summary>
        /// Цена выхода из сделки
        /// </summary>
        public double PriceExit
        {
            get { return _priceExit; }
            set { SetProperty(ref _priceExit, value, () => PriceExit); }
        }

        /// <summary>
        /// Финансовый результат в рублевом выражении
        /// </summary>
        public double ProfitLoss
        {
            get { return _profitLoss; }
            set { SetProperty(ref _profitLoss, value, () => ProfitLoss); }
        }

        /// <summary>
        /// Финансовый результат в пунктах
        /// </summary>
        public double ProfitLossPoint
        {
            get { return _profitLossPoint; }
            set { SetProperty(ref _profitLossPoint, value, () => ProfitLossPoint); }
        }

        /// <summary>
        /// Финансовый результат в процентах
        /// </summary>
        public double ProfitLossPercents
        {
            get { return _profitLossPercents; }
            set { SetProperty(ref _profitLossPercents, value, () => ProfitLossPercents); }
        }

        /// <summary>
        /// Грязный Финансовый результат в рублевом выражении
        /// </summary>
        public double GrossProfitLoss
        {
            get { return _grossProfitLoss; }
            set { SetProperty(ref _grossProfitLoss, value, () => GrossProfitLoss); }
        }

        /// <summary>
        /// Максимально возможное движение цены в рублевом выражении (за время сделки)
        /// </summary>
        public double Mfe
        {
            get { return _mfe; }
            set { SetProperty(ref _mfe, value, () => Mfe); }
        }

        /// <summary>
        /// Максимальное неблагоприятное движение цены
        /// </summary>
        public double Mae
        {
            get { return _mae; }
            set { SetProperty(ref _mae, value, () => Mae); }
        }

        /// <summary>
        /// Цена выхода во время сделки (не клоуз)
        /// </summary>
        public double PriceExitCurrent
        {
            get { return _priceExitCurrent; }
            set { SetProperty(ref _priceExitCurrent, value, () => PriceExitCurrent); }
        }

        /// <summary>
        /// Цена входа в сделку во время сделки
        /// </summary>
        public double PriceEnterCurrent
        {
            get { return _priceEnterCurrent; }
            set { SetProperty(ref _priceEnterCurrent, value, () => PriceEnterCurrent); }
        }

        /// <summary>
        /// фактическое проскальзывание входа
        /// </summary>
        public double RealSlippageEnter
        {
            get { return _realSlippageEnter; }
            set { SetProperty(ref _realSlippageEnter, value, () => RealSlippageEnter); }
        }

        /// <summary>
        /// фактическое проскальзывание выхода
        /// </summary>
        public double RealSlippageExit
        {
            get { return _realSlippageExit; }
            set { SetProperty(ref _realSlippageExit, value, () => RealSlippageExit); }
        }

        /// <summary>
        /// фактическое проскальзывание входа в процентах от цены открытия бара котировок
        /// </summary>
        public double RealSlippagePercentEnter
        {
            get { return _realSlippagePercentEnter; }
            set { SetProperty(ref _realSlippagePercentEnter, value, () => RealSlippagePercentEnter); }
        }

        /// <summary>
        /// фактическое проскальзывание выхода в процентах от цены открытия бара котировок
        /// </summary>
        public double RealSlippagePercentExit
        {
            get { return _realSlippagePercentExit; }
            set { SetProperty(ref _realSlippagePercentExit, value, () => RealSlippagePercentExit); }
        }

        /// <summary>
        /// Реальная цена входа в сделку 
        /// </summary>
        public double RealPriceEnter
        {
            get { return _realPriceEnter; }
            set { SetProperty(ref _realPriceEnter, value, () => RealPriceEnter); }
        }

        /// <summary>
        /// Реальная цена выхода из сделки
        /// </summary>
        public double RealPriceExit
        {
            get { return _realPriceExit; }
            set { SetProperty(ref _realPriceExit, value, () => RealPriceExit); }
        }

        /// <summary>
        /// реальный Финансовый результат в рублевом выражении
        /// </summary>
        public double RealProfitLoss
        {
            get { return _realProfitLoss; }
            set { SetProperty(ref _realProfitLoss, value, () => RealProfitLoss); }
        }

        /// <summary>
        /// реальный Финансовый результат в пунктах
        /// </summary>
        public double RealProfitLossPoint
        {
            get { return _realProfitLossPoint; }
            set { SetProperty(ref _realProfitLossPoint, value, () => RealProfitLossPoint); }
        }

        /// <summary>
        /// реальный Финансовый результат в процентах
        /// </summary>
        public double RealProfitLossPercents
        {
            get { return _realProfitLossPercents; }
            set { SetProperty(ref _realProfitLossPercents, value, () => RealProfitLossPercents); }
        }

        /// <summary>
        /// реальный Грязный Финансовый результат в рублевом выражении
        /// </summary>
        public double RealGrossProfitLoss
        {
            get { return _realGrossProfitLoss; }
            set { SetProperty(ref _realGrossProfitLoss, value, () => RealGrossProfitLoss); }
        }

        /// <summary>
        /// реальный Максимально возможное движение цены в рублевом выражении (за время сделки)
        /// </summary>
        public double RealMfe
        {
            get { return _realMfe; }
            set { SetProperty(ref _realMfe, value, () => RealMfe); }
        }

        /// <summary>
        ///  реальный mfe (Максимально благоприятное возможное движение цены) только в пунктах (для интрадэя)
        /// </summary>
        public double RealMfePoint
        {
            // The value is returned as stored. It is still never negative, because the setter
            // strips the sign.
            get { return _realMfePoint; }
            set
            {
                // Forced to zero or positive, like MfePoint.
                var val = Math.Abs(value);
                SetProperty(ref _realMfePoint, val, () => RealMfePoint);
            }
        }

        /// <summary>
        /// реальный Максимальное неблагоприятное движение цены
        /// </summary>
        public double RealMae
        {
            get { return _realMae; }
            set { SetProperty(ref _realMae, value, () => RealMae); }
        }

        /// <summary>
        /// реальный максимальное неблагоприятное возможное движение цены (только в пунктах для интрадэя со знаком "-")
        /// </summary>
        public double RealMaePoint
        {
            // Always zero or negative on read, like MaePoint.
            get { return Math.Abs(_realMaePoint) * -1; }
            set
            {
                // Stored as non-positive, so 3 and -3 both become -3.
                var val = Math.Abs(value) * -1;
                SetProperty(ref _realMaePoint, val, () => RealMaePoint);
            }
        }

        /// <summary>
        /// Время сделки в секундах
        /// </summary>
        public int TimeHoldPosition
        {
            // Measured in seconds. Callers supply it, and it is not computed from the entry and
            // exit times here.
            get { return _timeHoldPosition; }
            set { SetProperty(ref _timeHoldPosition, value, () => TimeHoldPosition); }
        }

        /// <summary>
        /// Нужно ли отрисовывать на графике автоторговли помеченная сделка как историческая
        /// </summary>
        [XmlIgnore]
        public bool IsHistoricalDeal
        {
            get { return _isHistoricalDeal; }
            set { SetProperty(ref _isHistoricalDeal, value, () => IsHistoricalDeal); }
        }

        #endregion

        #region ISerializable

        #region Реализация интерфейса ISerializable

        /// <summary>
        /// Keys are written by name. Changing a key string, or the type of a value, makes earlier
        /// saved records unreadable by the matching constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("NameRobot", NameRobot);
            info.AddValue("NameStratetgy", NameStratetgy);
            info.AddValue("Comment", Comment);

            info.AddValue("IsDealOpen", IsDealOpen);
            // This writes the normalized value, which is already negative. Reading it back through
            // the setter keeps it negative.
            info.AddValue("MaePoint", MaePoint);
            info.AddValue("MfePoint", MfePoint);
            info.AddValue("Comission", Comission);
            info.AddValue("BarEnter", BarEnter);
            info.AddValue("BarExit", BarExit);
            info.AddValue("BarHoldPosition", BarHoldPosition);

            info.AddValue("IsDealClose", IsDealClose);
            info.AddValue("NumberDeal", NumberDeal);
            info.AddValue("TypeDirection", TypeDirection);
            info.AddValue("IsLong", IsLong);
            info.AddValue("ClassCode", ClassCode);
            info.AddValue("Symbol", Symbol);
            info.AddValue("Quantity", Quantity);
            info.AddValue("QuantityClose", QuantityClose);

            info.AddValue("DateTimeEnter", DateTimeEnter);
            info.AddValue("SignalDateTimeEnter", SignalDateTimeEnter);
            info.AddValue("SignalEnter", SignalEnter);

            info.AddValue("DateTimeExit", DateTimeExit);
            info.AddValue("SignalDateTimeExit", SignalDateTimeExit);
            info.AddValue("SignalExit", SignalExit);

            info.AddValue("PriceEnter", PriceEnter);
            info.AddValue("SignalPriceEnter", SignalPriceEnter);
            info.AddValue("PriceExit", PriceExit);


            info.AddValue("ProfitLoss", ProfitLoss);
            info.AddValue("ProfitLossPoint", ProfitLossPoint);
            info.AddValue("ProfitLossPercents", ProfitLossPercents);
            info.AddValue("GrossProfitLoss", GrossProfitLoss);

            info.AddValue("Mfe", Mfe);
            info.AddValue("Mae", Mae);

            info.AddValue("PriceExitCurrent", PriceExitCurrent);
            info.AddValue("PriceEnterCurrent", PriceEnterCurrent);


            info.AddValue("RealPriceEnter", RealPriceEnter);
            info.AddValue("RealPriceExit", RealPriceExit);

            info.AddValue("PriceEnterQoutation", PriceEnterQoutation);
            info.AddValue("PriceExitQoutation", PriceExitQoutation);
            info.AddValue("RealPriceEnterQoutation", RealPriceEnterQoutation);
            info.AddValue("RealPriceExitQoutation", RealPriceExitQoutation);

            info.AddValue("RealSlippageEnter", RealSlippageEnter);
            info.AddValue("RealSlippageExit", RealSlippageExit);

            info.AddValue("RealSlippagePercentEnter", RealSlippagePercentEnter);
            info.AddValue("RealSlippagePercentExit", RealSlippagePercentExit);

            info.AddValue("RealProfitLoss", RealProfitLoss);
            info.AddValue("RealProfitLossPoint", RealProfitLossPoint);
            info.AddValue("RealProfitLossPercents", RealProfitLossPercents);
            info.AddValue("RealGrossProfitLoss", RealGrossProfitLoss);

            info.AddValue("RealMfe", RealMfe);
            info.AddValue("RealMfePoint", RealMfePoint);
            info.AddValue("RealMae", RealMae);
            info.AddValue("RealMaePoint", RealMaePoint);

            info.AddValue("TimeHoldPosition", TimeHoldPosition);

            // Commission and Repo are written last. Order does not matter for named keys, but each
            // key must also be read in the constructor below.
            info.AddValue("Commission", Commission);
            info.AddValue("Repo", Repo);
        }
        #endregion

        #region Конструкторы

        /// <summary>
        /// This constructor is needed by XML serialization and by any code that creates records
        /// before filling them.
        /// </summary>
        public StatisticDeals()
        {
        }

        // Конструктор копирования
        public StatisticDeals(StatisticDeals sd)
        {
            // Every value is assigned through the property setters. As a result, MaePoint,
            // MfePoint, RealMfePoint and RealMaePoint are normalized again, and change
            // notifications go through SetProperty.
            IsClearDeal = sd.IsClearDeal;
            IsDealAddToDayStatistic = sd.IsDealAddToDayStatistic;

            NameRobot = sd.NameRobot;
            NameStratetgy = sd.NameStratetgy;
            Comment = sd.Comment;

            IsDealOpen = sd.IsDealOpen;
            // The source getter already returns a non-positive value, so the copy keeps the same
            // number.
            MaePoint = sd.MaePoint;
            MfePoint = sd.MfePoint;
            Comission = sd.Comission;
            BarEnter = sd.BarEnter;
            BarExit = sd.BarExit;
            BarHoldPosition = sd.BarHoldPosition;

            IsDealClose = sd.IsDealClose;
            NumberDeal = sd.NumberDeal;
            // Strings are immutable, so sharing their references with the source record is enough
            // for a copy.
            TypeDirection = sd.TypeDirection;
            IsLong = sd.IsLong;
            ClassCode = sd.ClassCode;
            Symbol = sd.Symbol;
            Quantity = sd.Quantity;
            QuantityClose = sd.QuantityClose;

            DateTimeEnter = sd.DateTimeEnter;
            SignalDateTimeEnter = sd.SignalDateTimeEnter;
            SignalEnter = sd.SignalEnter;

            DateTimeExit = sd.DateTimeExit;
            SignalDateTimeExit = sd.SignalDateTimeExit;
            SignalExit = sd.SignalExit;

            PriceEnter = sd.PriceEnter;
            SignalPriceEnter = sd.SignalPriceEnter;
            PriceExit = sd.PriceExit;

            ProfitLoss = sd.ProfitLoss;
            ProfitLossPoint = sd.ProfitLossPoint;
            ProfitLossPercents = sd.ProfitLossPercents;
            GrossProfitLoss = sd.GrossProfitLoss;

            Mfe = sd.Mfe;
            Mae = sd.Mae;

            PriceExitCurrent = sd.PriceExitCurrent;
            PriceEnterCurrent = sd.PriceEnterCurrent;

            RealSlippageEnter = sd.RealSlippageEnter;
            RealSlippageExit = sd.RealSlippageExit;

            RealSlippagePercentEnter = sd.RealSlippagePercentEnter;
            RealSlippagePercentExit = sd.RealSlippagePercentExit;

            RealPriceEnter = sd.RealPriceEnter;
            RealPriceExit = sd.RealPriceExit;

            // The quote prices are copied, so Slippage on the copy gives the same result as on the
            // source.
            PriceEnterQoutation = sd.PriceEnterQoutation;
            PriceExitQoutation = sd.PriceExitQoutation;

            RealPriceEnterQoutation = sd.RealPriceEnterQoutation;
            RealPriceExitQoutation = sd.RealPriceExitQoutation;

            RealProfitLoss = sd.RealProfitLoss;
            RealProfitLossPoint = sd.RealProfitLossPoint;
            RealProfitLossPercents = sd.RealProfitLossPercents;
            RealGrossProfitLoss = sd.RealGrossProfitLoss;

            RealMfe = sd.RealMfe;
            RealMfePoint = sd.RealMfePoint;
            RealMae = sd.RealMae;
            RealMaePoint = sd.RealMaePoint;

            TimeHoldPosition = sd.TimeHoldPosition;

            Commission = sd.Commission;
            Repo = sd.Repo;
        }

        /// <summary>
        /// This is the reading side of GetObjectData. Every Get call throws if its key is absent in
        /// the stored data, so a key added to GetObjectData must be written before old data is read
        /// with it, or be looked up among the stored entries as the quote prices are.
        /// </summary>
        public StatisticDeals(SerializationInfo info, StreamingContext context)
        {
            // GetString returns null for a stored null string, so a record saved without a name
            // loads with a null name.
            NameRobot = info.GetString("NameRobot");
            NameStratetgy = info.GetString("NameStratetgy");
            Comment = info.GetString("Comment");

            IsDealOpen = info.GetBoolean("IsDealOpen");
            // Passes through the setter, so a stored positive value would still load as negative.
            MaePoint = info.GetDouble("MaePoint");
            MfePoint = info.GetDouble("MfePoint");
            Comission = info.GetDouble("Comission");
            BarEnter = info.GetInt32("BarEnter");
            BarExit = info.GetInt32("BarExit");
            BarHoldPosition = info.GetInt32("BarHoldPosition");
            IsDealClose = info.GetBoolean("IsDealClose");
            NumberDeal = info.GetInt32("NumberDeal");
            TypeDirection = info.GetString("TypeDirection");
            IsLong = info.GetBoolean("IsLong");
            ClassCode = info.GetString("ClassCode");
            Symbol = info.GetString("Symbol");
            Quantity = info.GetDouble("Quantity");
            QuantityClose = info.GetDouble("QuantityClose");

            // DateTime values round-trip together with their Kind, as written by AddValue.
            DateTimeEnter = info.GetDateTime("DateTimeEnter");
            SignalDateTimeEnter = info.GetDateTime("SignalDateTimeEnter");
            SignalEnter = info.GetString("SignalEnter");

            DateTimeExit = info.GetDateTime("DateTimeExit");
            SignalDateTimeExit = info.GetDateTime("SignalDateTimeExit");
            SignalExit = info.GetString("SignalExit");

            PriceEnter = info.GetDouble("PriceEnter");
            SignalPriceEnter = info.GetDouble("SignalPriceEnter");
            PriceExit = info.GetDouble("PriceExit");

            ProfitLoss = info.GetDouble("ProfitLoss");
            ProfitLossPoint = info.GetDouble("ProfitLossPoint");
            ProfitLossPercents = info.GetDouble("ProfitLossPercents");
            GrossProfitLoss = info.GetDouble("GrossProfitLoss");

            Mfe = info.GetDouble("Mfe");
            Mae = info.GetDouble("Mae");

            PriceExitCurrent = info.GetDouble("PriceExitCurrent");
            PriceEnterCurrent = info.GetDouble("PriceEnterCurrent");

            RealPriceEnter = info.GetDouble("RealPriceEnter");
            RealPriceExit = info.GetDouble("RealPriceExit");

            // The quote prices are looked up among the stored entries, so a record saved without
            // them still loads, with 0 there.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "PriceEnterQoutation": PriceEnterQoutation = info.GetDouble(entry.Name); break;
                    case "PriceExitQoutation": PriceExitQoutation = info.GetDouble(entry.Name); break;
                    case "RealPriceEnterQoutation": RealPriceEnterQoutation = info.GetDouble(entry.Name); break;
                    case "RealPriceExitQoutation": RealPriceExitQoutation = info.GetDouble(entry.Name); break;
                }
            }

            RealSlippageEnter = info.GetDouble("RealSlippageEnter");
            RealSlippageExit = info.GetDouble("RealSlippageExit");

            RealSlippagePercentEnter = info.GetDouble("RealSlippagePercentEnter");
            RealSlippagePercentExit = info.GetDouble("RealSlippagePercentExit");

            RealProfitLoss = info.GetDouble("RealProfitLoss");
            RealProfitLossPoint = info.GetDouble("RealProfitLossPoint");
            RealProfitLossPercents = info.GetDouble("RealProfitLossPercents");
            RealGrossProfitLoss = info.GetDouble("RealGrossProfitLoss");

            RealMfe = info.GetDouble("RealMfe");
            // Normalized on load by the setter, so RealMfePoint is never negative after
            // deserialization.
            RealMfePoint = info.GetDouble("RealMfePoint");
            RealMae = info.GetDouble("RealMae");
            RealMaePoint = info.GetDouble("RealMaePoint");

            TimeHoldPosition = info.GetInt32("TimeHoldPosition");

            Commission = info.GetDouble("Commission");
            Repo = info.GetDouble("Repo");
        }
        #endregion
        #endregion

    }
}
