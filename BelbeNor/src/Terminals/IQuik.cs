using System;
using System.Security.Permissions;

namespace BelbeNor.Terminals
{
    /// <summary>
    /// Read-only terminal values for one instrument. The bond-only members still return a value for
    /// other instruments, because DateTime, int and double cannot be null, so check the instrument
    /// type before using them. CountAllDeals is the only count typed as long.
    /// </summary>
    public interface IQuik
    {
        /// <summary>
        /// True - терминал квик актуален
        /// </summary>
        bool IsQuik { get; }

        /// <summary>
        /// Действующая биржевая комиссия
        /// </summary>
        double ExchPay { get; }

        /// <summary>
        /// Количество последних сделок в таблице All_Trades
        /// </summary>
        int CountLastDeal { get; }

        /// <summary>
        /// Количество сделок для инструмента в таблице All_Trades
        /// </summary>
        long CountAllDeals { get; }

        /// <summary>
        /// Количество заявок на покупку
        /// </summary>
        int CountOrdersOnBuy { get; }

        /// <summary>
        /// Количество заявок на продажу
        /// </summary>
        int CountOrdersOnSell { get; }

        /// <summary>
        /// Открытый интерес
        /// </summary>
        int OpenInterest { get; }

        /// <summary>
        /// Количество лотов, заключенных в аукционе
        /// </summary>
        int CountDealsOnAuction { get; }

        /// <summary>
        /// Количество лотов
        /// </summary>
        int CountDealsToday { get; }

        /// <summary>
        /// Максимальная цена сделки за день
        /// </summary>
        double MaxPriceDeal { get; }

        /// <summary>
        /// Минимальная цена сделки за день
        /// </summary>
        double MinPriceDeal { get; }

        /// <summary>
        /// Фраза по цене последней сделки (выше, ниже или на) (только для инструментов Bonds)
        /// </summary>
        double PhraseOnMoney { get; }

        /// <summary>
        /// Фраза денег последней сделки или цена последней сделки (только для инструментов Bonds)
        /// </summary>
        double PhraseInMoneyLastDeal { get; }

        /// <summary>
        /// Оборот в руб, полученный в рамках торговой аукционной сессии
        /// </summary>
        double VolumeMoneyAuction { get; }

        /// <summary>
        /// Дата выплаты купона (только для инструментов Bonds)
        /// </summary>
        DateTime DateOfPaymentOfTheCoupon { get; }

        /// <summary>
        /// Длительность купона (только для инструментов Bonds)
        /// </summary>
        int CouponDuration { get; }

        /// <summary>
        /// Размер купона (только для инструментов Bonds)
        /// Для кодов набора инструментов SPBNPS выдается Ставка доходности инструмента (в процентах годовых на день расчетов).
        /// Для кодов набора инструментов SPBXM выдается Величина биржевой комиссии (в процентах от объема сделки, судя по примеру 0,02%).
        /// </summary>
        double SizeCoupon { get; }
    }
}
