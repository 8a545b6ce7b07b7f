using DralaTec.Data;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Config;
using BelbeNor.Table;
using System.Collections.Generic;

namespace ModulRiskManager.Logic
{
    /// <summary>
    /// Holds one instrument's position on one account: current and incoming position, deals,
    /// orders, active stop orders and instrument data.
    /// </summary>
    public class PositionsAccount
    {
        /// <summary>
        /// Текущая позиция
        /// </summary>
        public double CurPos { get; set; }

        /// <summary>
        /// Входящая позиция
        /// </summary>
        public double EnterPos { get; set; }

        /// <summary>
        /// Тикер
        /// </summary>
        public string Symbol { get; set; }

        private ISecurity _security;
        /// <summary>
        /// Бумага
        /// </summary>
        public ISecurity Security
        {
            get { return _security; }
            set
            {
                // Assigns only when the reference changes, so assigning the same security again
                // leaves the field as it is.
                if (_security != value)
                {
                    _security = value;
                }
            }
        }

        /// <summary>
        /// Класс бумаги
        /// </summary>
        public string ClassCode { get; set; }

        /// <summary>
        /// Статус торговли синхронизация или нет
        /// </summary>
        public bool IsSync { get; set; }

        /// <summary>
        /// Список сделок
        /// </summary>
        public List<IDeals> Deals { get; set; }

        /// <summary>
        /// Список заявок
        /// </summary>
        public List<IOrders> Orders { get; set; }

        /// <summary>
        /// Stop is a plain wrapper over this field; no check or notification runs on set.
        /// </summary>
        private List<IStop> _stop;
        /// <summary>
        /// Список активных стоп заявок
        /// </summary>
        public List<IStop> Stop
        {
            get { return _stop; }
            set { _stop = value; }
        }

        /// <summary>
        /// Информация по открытой позиции  по кластерам
        /// </summary>
        public TradesOpen Trade { get; set; }

        /// <summary>
        ///Информация по инструменту
        /// </summary>
        public FinInfoInstrument FinInfo { get; set; }

        /// <summary>
        /// Номер стартовой сделки
        /// </summary>
        public string StartNumberDeal { get; set; }

        /// <summary>
        /// Входящий остаток
        /// </summary>
        public double EnterOst { get; set; }

        /// <summary>
        /// Constructor leaves Deals, Orders and Stop null, so callers must assign the lists before
        /// adding to them.
        /// </summary>
        public PositionsAccount()
        {
        }

    }
}
