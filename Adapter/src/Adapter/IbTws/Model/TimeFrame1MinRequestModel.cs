using IBApi;
using BelbeNor.Models.TimeFrameTransformModel;
using System;

namespace Adapter.IbTws.Model
{
    /// <summary>
    /// Holds one pending one-minute candle request per instrument. Id is the request identifier,
    /// and LastTimeRequest records when it was last sent.
    /// </summary>
    public class TimeFrame1MinRequestModel
    {
        /// <summary>
        /// Время последнего запроса
        /// </summary>
        public DateTime LastTimeRequest { get; set; }
        /// <summary>
        /// Код бумаги
        /// </summary>
        public string Symbol { get; set; }
        /// <summary>
        /// Код площадки
        /// </summary>
        public string ClassCode { get; set; }
        /// <summary>
        /// Идентификатор запроса
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Атавары по бумаге
        /// </summary>
        public Contract ContractSymbol { get; set; }
        /// <summary>
        /// Свеча
        /// </summary>
        public Candles Candle { get; set; }
        /// <summary>
        /// Тик ИБТВС
        /// </summary>
        public bool IsIbTwsTick { get; set; } = true;
    }
}
