using System;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace DralaTec.Model.Interfaces
{
    /// <summary>
    /// Позиция
    /// </summary>
    public interface IPosition
    {
        /// <summary>
        /// получить код счета
        /// </summary>
        string Account { get; }
        /// <summary>
        /// получить код клиента
        /// </summary>
        string ClientCode { get; }
        /// <summary>
        /// Получить позицию Pos на данный момент
        /// </summary>
        double Pos { get; }
        /// <summary>
        /// Реальная позиция
        /// </summary>
        bool IsReal { get; }
        /// <summary>
        /// Удалена
        /// </summary>
        bool IsDelPos { get; }
        /// <summary>
        /// Количество открытой позы
        /// </summary>
        double QuantityOpen { get; }
        /// <summary>
        /// Колиечтво закрытой позы
        /// </summary>
        double QuantityClose { get; }
        /// <summary>
        /// Длинная
        /// </summary>
        bool IsLong { get; }
        /// <summary>
        /// Короткая
        /// </summary>
        bool IsShort { get; }
        
        
        
        /// <summary>
        /// Инструмент позиции
        /// </summary>
        string Symbol { get; }
        /// <summary>
        /// Класс инструмента
        /// </summary>
        string ClassCode { get; }
        /// <summary>
        /// Информация позиции - куда ушла и от куда пришла
        /// </summary>
        string Info { get; set; }




        /// <summary>
        /// Когда открылась позиция
        /// </summary>
        DateTime EntryTime { get; }
        /// <summary>
        /// Время открытия локальное
        /// </summary>
        DateTime EntryTimeLocal { get; }
        /// <summary>
        /// Когда открылась позиция бар
        /// </summary>
        int EntryBar { get; }
        /// <summary>
        /// Цена открытия первой позиции
        /// </summary>
        double EntryPrice { get; }
        /// <summary>
        /// Название сигнала на вход
        /// </summary>
        string EntryNameSignal { get; }
        /// <summary>
        /// Вход жив - значит накапливаем колебания рынка
        /// </summary>
        bool EntryIsActive { get; }
        CfgBelbeNor.EnumStatusOrders EntryOrderStatus { get; }
        /// <summary>
        /// Позиция закрыта
        /// </summary>
        DateTime ExitTime { get; }
        /// <summary>
        /// Время закрытия локальное
        /// </summary>
        DateTime ExitTimeLocal { get; }
        /// <summary>
        /// Номер бара на котором сработала точка выхода
        /// </summary>
        int ExitBar { get; }
        /// <summary>
        /// Цена закрытия
        /// </summary>
        double ExitPrice { get; }
        /// <summary>
        /// Название сигнала выхода
        /// </summary>
        string ExitNameSignal { get; }
        /// <summary>
        /// Выход жив - значит накапливаем колебания рынка
        /// </summary>
        bool ExitIsActive { get; }

        /// <summary>
        /// Статистика сделки
        /// </summary>
        IStatisticDeal Statistic { get; }
    }
}
