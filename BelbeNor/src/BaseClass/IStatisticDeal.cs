using System;

namespace BelbeNor.BaseClass
{
    /// <summary>
    /// Представление сделок в статистике
    /// </summary>
    public interface IStatisticDeal
    {
        /// <summary>
        /// Комментарий со сделкой
        /// </summary>
        string Comment { get; set; }
        /// <summary>
        /// Сделка реальная а не текущая
        /// </summary>
        bool IsHistoricalDeal { get; }
        /// <summary>
        /// Номер позиции
        /// </summary>
        int NumberDeal { get; }
        /// <summary>
        /// Лонг
        /// </summary>
        bool IsLong { get; }
        /// <summary>
        /// Код контракта или инструмента Si-12.15
        /// </summary>
        string Symbol { get; }
        /// <summary>
        /// Код класса Фью - FUTR
        /// </summary>
        string ClassCode { get; }
        /// <summary>
        /// Количество
        /// </summary>
        double Quantity { get; }
        /// <summary>
        /// Дата и время входа
        /// </summary>
        DateTime DateTimeEnter { get; }
        /// <summary>
        /// Дата и время сигнала на входе
        /// </summary>
        DateTime SignalDateTimeEnter { get; }
        /// <summary>
        /// Сигнал входа
        /// </summary>
        string SignalEnter { get; }
        /// <summary>
        /// Дата и время выхода
        /// </summary>
        DateTime DateTimeExit { get; }
        /// <summary>
        /// Дата и время сигнала на выходе
        /// </summary>
        DateTime SignalDateTimeExit { get; }
        /// <summary>
        /// Сигнал выхода
        /// </summary>
        string SignalExit { get; }
        /// <summary>
        /// Сделка закрыта
        /// </summary>
        bool IsDealClose { get; }
        /// <summary>
        /// Количество баров в позиции
        /// </summary>
        int BarHoldPosition { get; }
        /// <summary>
        /// Комиссия общая
        /// </summary>
        double Comission { get; }
        /// <summary>
        /// Бар на котором был произведён вход
        /// </summary>
        int BarEnter { get; }
        /// <summary>
        /// Бар на котором вышли из сделки
        /// </summary>
        int BarExit { get; }
        /// <summary>
        /// Цена входа в сигнале
        /// </summary>
        double PriceEnter { get; }
        /// <summary>
        /// Цена выхода в сигнале
        /// </summary>
        double PriceExit { get; }
        /// <summary>
        /// Прибыль или убыток в пунктах
        /// </summary>
        double ProfitLossPoint { get; }
        /// <summary>
        /// Прибыль или убыток сделки в деньгах
        /// </summary>
        double ProfitLoss { get; }
        /// <summary>
        /// Прибыль или убыток в процентах капитала сделки
        /// </summary>
        double ProfitLossPercents { get; }
        /// <summary>
        /// Прибыль или убыток в пунктах на всю позицию
        /// </summary>
        double GrossProfitLoss { get; }
        /// <summary>
        /// Размер Mfe за сделку в пунктах
        /// </summary>
        double Mfe { get; }
        /// <summary>
        /// Размер Mfe в пунктах за сделку на всю позицию
        /// </summary>
        double MfePoint { get; }
        /// <summary>
        /// Размер Mae за сделку в пунктах
        /// </summary>
        double Mae { get; }
        /// <summary>
        /// Размер Mae в пунктах за сделку на всю позицию
        /// </summary>
        double MaePoint { get; }
        /// <summary>
        /// Текущая цена входа
        /// </summary>
        double PriceEnterCurrent { get; }
        /// <summary>
        /// Текущая цена выхода
        /// </summary>
        double PriceExitCurrent { get; }
        /// <summary>
        /// Цена входа в сделке
        /// </summary>
        double RealPriceEnter { get; }
        /// <summary>
        /// Цена выхода в сделке
        /// </summary>
        double RealPriceExit { get; }
        /// <summary>
        /// Прибыль или убыток в пунктах
        /// </summary>
        double RealProfitLossPoint { get; }
        /// <summary>
        /// Прибыль или убыток сделки в деньгах
        /// </summary>
        double RealProfitLoss { get; }
        /// <summary>
        /// Прибыль или убыток в процентах капитала сделки
        /// </summary>
        double RealProfitLossPercents { get; }
        /// <summary>
        /// Прибыль или убыток в пунктах на всю позицию
        /// </summary>
        double RealGrossProfitLoss { get; }
        /// <summary>
        /// Размер Mfe за сделку в пунктах
        /// </summary>
        double RealMfe { get; }
        /// <summary>
        /// Размер Mfe в пунктах за сделку на всю позицию
        /// </summary>
        double RealMfePoint { get; }
        /// <summary>
        /// Размер Mae за сделку в пунктах
        /// </summary>
        double RealMae { get; }
        /// <summary>
        /// Размер Mae в пунктах за сделку на всю позицию
        /// </summary>
        double RealMaePoint { get; }
        /// <summary>
        /// Проскальзование входа в пунктах
        /// </summary>
        double RealSlippageEnter { get; }
        /// <summary>
        /// Проскальзование входа в процентах
        /// </summary>
        double RealSlippagePercentEnter { get; }
        /// <summary>
        /// Проскальзование выхода в пунктах
        /// </summary>
        double RealSlippageExit { get; }
        /// <summary>
        /// Проскальзование выхода в процентах
        /// </summary>
        double RealSlippagePercentExit { get; }
        /// <summary>
        /// Время в сделке в секундах
        /// </summary>
        int TimeHoldPosition { get; }
    }
}
