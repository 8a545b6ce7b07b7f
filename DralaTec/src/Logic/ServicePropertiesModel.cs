using BelbeNor.Robot;
using System;

using System.ComponentModel;
using DralaTec.Model;
using System.Windows;
namespace DralaTec.Logic
{
    #region параметры провайдера - Описывает параметры провайдера
    /// <summary>
    /// параметры провайдера
    /// Описывает параметры провайдера
    /// </summary>
    public class ServicePropertiesModel : IService
    {
        /// <summary>
        /// Checked by the test loop elsewhere; this class only stores the flag, so setting it has
        /// no effect unless a running worker reads it.
        /// </summary>
        public bool PauseTest { get; set; }             // приостановка работы тестера
        public int CandleCountVisibleOnChart { get; set; }       // Количество свечей на графике видимых в данный момент

        public DateTime ServerTime { get; set; }       // время сервера (не актуально для тестера)
        /// <summary>
        /// When false the strategy runs without sending real buy or sell orders, so the default of
        /// false keeps a new instance from trading.
        /// </summary>
        public bool IsRealAction { get; set; }          // Режим реальной торговли (если не в режиме реально торговли - то стратегия не будет совершать реальных покупок или продаж)
        public string TypeTorg { get; set; } // тип торгового инструмента

        public string TypeTimeFrame { get; set; }    // тип тайм-фрейма
        public int TimeFrame { get; set; }       // размер тайм-фрейма

        // флаг, что мы декомпрессируем коллекцию фейковых свечек
        public bool IsDecompress { get; set; } = true;

        /// <summary>
        /// Paired with TypeTimeFrame and TimeFrame, these hold the source series timeframe, which
        /// may differ from the working one.
        /// </summary>
        public string TypeTimeFrameSource { get; set; } // тип тайм-фрейма
        public int TimeFrameSource { get; set; }    // размер тайм-фрейма

        public bool IsTypeRobotAdviser { get; set; }         // тип запуска

        public bool IsPretradeEmulation { get; set; }        // Предварительная торговая эмуляция
        public bool IsParamChange { get; set; }             //Характеристики робота доступные к изменению
        public bool IsOpenByCloseCandleBeforeAnySeconds { get; set; }            //Открывать робота закрытием свечи за сколько-то секунд до открытия
        public bool IsCloseByCloseCandleBeforeAnySeconds { get; set; }         //Закрывать робота закрытием свечи за сколько-то секунд до открытия
        public int PreTradeCandle { get; set; }      //свеча открытия
        /// <summary>
        /// AllPeriod, BarCountPeriod, MostRecentPeriod and VarPeriod are separate booleans; nothing
        /// here keeps more than one from being true at once.
        /// </summary>
        public bool AllPeriod { get; set; }        //Весь период
        public bool BarCountPeriod { get; set; }        //Определенный диапазон
        public int BarCount { get; set; }        //Определенный диапазон кол-во
        public bool MostRecentPeriod { get; set; }        //Определенный диапазон
        public int MostRecentCount { get; set; }        //Определенный диапазон кол-во
        public string MostRecentType { get; set; }        //Определенный диапазон кол-во тип
        public bool VarPeriod { get; set; }        //Определенный диапазон увеличиваемый
        /// <summary>
        /// Read together with VarPeriod; both default to DateTime.MinValue until set.
        /// </summary>
        public DateTime StartVarPeriod { get; set; }         // период запуска
        public DateTime EndVarPeriod { get; set; }         // период окончания



        /// <summary>
        /// Holds only a reference; the worker's lifetime and cancellation are managed by whoever
        /// assigns it.
        /// </summary>
        public BackgroundWorker Woker { get; set; } // объект осуществляющий контроль фоновых процессов
        public bool IsExactTesting { get; set; }         // точное тестирование
        public int Step { get; set; }        // Шаг
        public bool IsStepTesting { get; set; }          // В пошаговом режиме
        public int LastBarStetTest { get; set; }      // Остановиться на бар
        public int StartCandleTest { get; set; }       // начать со свечи

        public bool IsManyTest { get; set; }          // множественное тестирование

        public string Account { get; set; }     // № торгового счета
        public string ClientCode { get; set; }   // код торгового клиента(пользователя)



        #region Сообщения сканера
        /// <summary>
        /// Строка лога и сигнал сканера уходят хосту сканера вместе с описанием стратегии
        /// </summary>
        public delegate void ScanerMessage(string mess, DescriptionParamStratetgiesModel desParam);
        public event ScanerMessage OnAddLogScaner;
        public event ScanerMessage OnSendAlert;

        public void AddLogScaner(string mess, DescriptionParamStratetgiesModel desParam)
        {
            OnAddLogScaner?.Invoke(mess, desParam);
        }

        public void SendAlert(string mess, DescriptionParamStratetgiesModel desParam)
        {
            OnSendAlert?.Invoke(mess, desParam);
        }
        #endregion

        #region Конструктор
        /// <summary>
        /// Leaves every setting at its type default apart from IsDecompress.
        /// </summary>
        public ServicePropertiesModel()
            : base()
        {

        }
        #endregion
    }
    #endregion
}
