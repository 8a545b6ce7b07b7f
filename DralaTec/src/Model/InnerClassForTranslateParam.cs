using System.Collections.Generic;

using DralaTec.Data;
using DralaTec.Model.Interfaces;

using BelbeNor.BaseClass;
using BelbeNor.Models.Orders;
using BelbeNor.Table;

using static BelbeNor.Config.CfgBelbeNor;

namespace DralaTec.Model
{
    /// <summary>
    /// Трансфер данных между барами
    /// </summary>
    public class InnerClassForTranslateParam
    {
        /// <summary>
        /// Public backing field for OrderPrice, so callers can set the price directly or through
        /// the property with the same effect; keep both in sync if either is changed.
        /// </summary>
        public double _orderPrice;

        public string NameSignalOrCommand { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Stored as double so fractional lots fit; no rounding or range check is applied here.
        /// </summary>
        public double Lot { get; set; }

        /// <summary>
        /// Bar index of the signal; default 0 cannot be told apart from an actual first bar.
        /// </summary>
        public int Bar { get; set; }

        public string Symbol { get; set; }

        public string ClassCode { get; set; }

        public string Direction { get; set; }

        public string Operation { get; set; }

        public string Info { get; set; }

        public bool IsHistorical { get; set; }

        public bool IsAlwaysCloseHistorical { get; set; }

        /// <summary>
        /// игнорировать разрывы ценовых уровней при облучении исторических данных. позволяет скрипту при заявке по цене снижать её поэтапно для Chain заявки. 
        /// </summary>
        public bool IgnoreGapForOpenLimit { get; set; }

        /// <summary>
        /// Paired with IsAlwaysCloseHistorical; both default to false and are independent flags
        /// here.
        /// </summary>
        public bool IsAlwaysOpenHistorical { get; set; }


        /// <summary>
        /// Plain pass-through to _orderPrice with no checks, so zero or negative prices are stored
        /// as given.
        /// </summary>
        public double OrderPrice
        {
            get { return _orderPrice; }
            set { _orderPrice = value; }
        }

        /// <summary>
        /// эта переменная нужна для проецирования на график сигнала
        /// </summary>
        public double SingalOrderPrice { get; set; }

        /// <summary>
        /// Позиция
        /// </summary>
        public IPosition Pos { get; set; }

        /// <summary>
        /// Second position slot alongside Pos; nothing in this class ties the two together or
        /// checks that they differ.
        /// </summary>
        public IPosition PosSecond { get; set; }

        public double StopOrderPrice { get; set; }

        /// <summary>
        /// на случай, если обьем стопа выполняется по моему протоколу наружного стопового контроллера
        /// </summary>
        public double StopFilled { get; set; }

        /// <summary>
        /// на случай, если обьем стопа выполняется по моему протоколу наружного стопового контроллера
        /// </summary>
        public double StopOrderIsMarket { get; set; }


        /// <summary>
        /// Order type as an enum, with TypeOrderUser holding a free-form string next to it; this
        /// class does not make the two agree.
        /// </summary>
        public EnumTypeOrders TypeOrders { get; set; }

        public string TypeOrderUser { get; set; }

        /// <summary>
        /// прайс под выполнение которого начинается установка отступа трала от максимума profit
        /// </summary>
        public double TrallingProfitPriceActivation { get; set; }

        /// <summary>
        /// отступ трала от максимума profit
        /// </summary>
        public double TrallingProfitOtstupFromMinMax { get; set; }

        /// <summary>
        /// isPercents - если TRUE, то необходимо значения TrallingProfitPriceActivation и TrallingProfitOtstupFromMinMax проценты
        /// </summary>
        public bool TrallingProfitIsPercentsFromMinMax { get; set; }

        /// <summary>
        /// Spread for the trailing profit; read as a percentage only when
        /// TrallingProfitIsPercentsSpred is true, otherwise as a price value.
        /// </summary>
        public double TrallingProfitSpred { get; set; }

        /// <summary>
        /// isPercents - если TRUE, то необходимо значения TrallingProfitSpred проценты
        /// </summary>
        public bool TrallingProfitIsPercentsSpred { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null until a caller assigns a list; check before
        /// adding to it.
        /// </summary>
        public List<TmpValue> TmpValueCol { get; set; }

        public bool IsUseInnerTimeWork { get; set; }

        public bool IsUseInnerRisk { get; set; }

        public bool IsUseInnerStop { get; set; }

        /// <summary>
        /// Для команд может быть use compression
        /// </summary>
        public bool IsUseComressionFromForm { get; set; }

        public bool IsUseIsPhyshicalOrders { get; set; }

        /// <summary>
        /// Таймфрейм источника сжатия (компрессии)
        /// </summary>
        public FinInfoInstrument TimeFrameSourceCompressFrom { get; set; }

        /// <summary>
        /// Таймфрейм на который осуществляется сжатие
        /// </summary>
        public FinInfoInstrument TimeFrameCompressTo { get; set; }

        /// <summary>
        /// Timeframe described as a type string plus a period, separate from the
        /// TimeFrameCompressTo instrument; no check here keeps them consistent.
        /// </summary>
        public string TimeFrameType { get; set; }

        public int TimeFramePeriod { get; set; }

        public string ClientCode { get; set; }

        /// <summary>
        /// Торговый день сигнала
        /// </summary>
        public System.DateTime trade_day { get; set; }

        public string Account { get; set; }

        public IOrders Order { get; set; }

        /// <summary>
        /// Чтобы выполнить стоп
        /// </summary>
        public IStop StopOrder { get; set; }

        /// <summary>
        /// Для ENUMQUIK
        /// </summary>
        public bool Part { get; set; }

        /// <summary>
        /// Использовать ли компрессию у индикаторов из сигнала
        /// </summary>
        public bool IsCompressIndi { get; set; }

        /// <summary>
        /// используется в очереди заявок
        /// </summary>
        public bool IsForced { get; set; }

        /// <summary>
        /// Может быть пустым, то есть неважно
        /// </summary>
        public bool IsImportantMessage { get; set; }

        /// <summary>
        /// для сканера
        /// </summary>
        public ICandlesSeries ScanerTimframeCandles { get; set; }

        /// <summary>
        /// применить ли полное погашение позиции чтобы не было объёмов - для всех классов тоже
        /// </summary>
        public bool MergeDealClose { get; set; }

        /// <summary>
        /// сгенерированый ид для того чтобы искать фактическую заявку в списке 
        /// </summary>
        public string IdSimpleOrder { get; set; }

        /// <summary>
        /// содержит парамметры заявки
        /// </summary>
        public IbTwsParamSetting IbTwsOrder { get; set; }

        public bool IsCloseByBar { get; set; }

        public bool IsProboy { get; set; }

        /// <summary>
        /// Запрос свечей сканера (Scaner.GetCandleSeries): площадка, класс, вид запроса, интервал,
        /// тип таймфрейма, стратегия и таймфрейм инструмента; ToGetValueRab - запрос данных, а не заявка
        /// </summary>
        public string B { get; set; }
        public string C { get; set; }
        public int E { get; set; }
        public int I { get; set; }
        public string J { get; set; }
        public string F { get; set; }
        public int T { get; set; }
        public bool ToGetValueRab { get; set; }
    }
}
