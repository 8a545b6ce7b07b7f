using System.Collections.Generic;

namespace BelbeNor.BaseClass
{
    /// <summary>
    /// Статистика за 1 день
    /// </summary>
    public interface IStatisticDay
    {
        /// <summary>
        /// Деньги на счёте на текущий бар
        /// </summary>
        double MoneyOnAccount { get; set; }

        /// <summary>
        /// Общие входы на счёт
        /// </summary>
        double MoneyEnterOnAccount { get; set; }

        /// <summary>
        /// Изменение денег на счёте за день
        /// </summary>
         double ChangeMoney { get; set; }

        /// <summary>
        /// Прирост денег на счёте относительно входа
        /// </summary>
         double ChangeMoneyPercent { get; set; }

        /// <summary>
        /// Средняя величина проскальзования при входе в позицию
        /// </summary>
         double SlippageOpen { get; set; }

        /// <summary>
        /// Средняя величина проскальзования при выходе из позиции
        /// </summary>
         double SlippageClose { get; set; }

        /// <summary>
        /// Текущий результат профита или лоса за день
        /// </summary>
         double CurProfitLossDay { get; set; }

        /// <summary>
        /// Максимальная просадка
        /// </summary>
         double MaxDrownDown { get; set; }

        /// <summary>
        /// Максимальная просадка в пунктах
        /// </summary>
         double MaxDrownDownPoint { get; set; }

        /// <summary>
        /// Максимальный профит
        /// </summary>
         double MaxProfit { get; set; }

        /// <summary>
        /// Максимальный профит в пунктах
        /// </summary>
         double MaxProfitPoint { get; set; }

        /// <summary>
        /// Чистая прибыль или убыток
        /// </summary>
         double NetProfitLoss { get; set; }

        /// <summary>
        /// Чистая прибыль или убыток в пунктах
        /// </summary>
         double NetProfitLossPoint { get; set; }

        /// <summary>
        /// Количество сделок
        /// </summary>
         int CountDeals { get; set; }

        /// <summary>
        /// Средняя прибыль или убыток на сделку
        /// </summary>
         double AvaregeProfitLoss { get; set; }

        /// <summary>
        /// Средний профит или лос в Пунктах
        /// </summary>
         double AvaregeProfitLossPoint { get; set; }

        /// <summary>
        /// Средний лос или профит в % на сделку
        /// </summary>
         double AvaregeProfitLossPercent { get; set; }

        /// <summary>
        /// Количество прибыльных сделок
        /// </summary>
         int ProfitDeals { get; set; }

        /// <summary>
        /// Процент прибыльных сделок
        /// </summary>
         double ProfitDealsPercents { get; set; }

        /// <summary>
        /// Суммарный профит
        /// </summary>
         double GrossProfit { get; set; }

        /// <summary>
        /// Суммарный профит в пунктах
        /// </summary>
         double GrossProfitPoint { get; set; }

        /// <summary>
        /// Средний профит
        /// </summary>
         double AvaregeProfit { get; set; }

        /// <summary>
        /// Средний профит в пунктах
        /// </summary>
         double AvaregeProfitPoint { get; set; }

        /// <summary>
        /// Средний профит в %
        /// </summary>
         double AvaregeProfitPercent { get; set; }

        /// <summary>
        /// Максимальная серия профита сделок
        /// </summary>
         int MaxStreakDealProfit { get; set; }

        /// <summary>
        /// Текущая серия профита сделок
        /// </summary>
         int CurStreakDealProfit { get; set; }

        /// <summary>
        /// Текущая серия профита
        /// </summary>
         double CurStreakProfit { get; set; }

        /// <summary>
        /// Текущая серия профита в пунктах
        /// </summary>
         double CurStreakProfitPoint { get; set; }

        /// <summary>
        /// Количество убыточных сделок
        /// </summary>
         int LossDeals { get; set; }

        /// <summary>
        /// Процент убыточных сделок
        /// </summary>
         double LossDealsPercents { get; set; }

        /// <summary>
        /// Суммарный убыток
        /// </summary>
         double GrossLoss { get; set; }

        /// <summary>
        /// Суммарный убыток в пунктах
        /// </summary>
         double GrossLossPoint { get; set; }

        /// <summary>
        /// Средний убыток на сделку
        /// </summary>
         double AvaregeLoss { get; set; }

        /// <summary>
        /// Средний убыток на сделку пунктов
        /// </summary>
         double AvaregeLossPoint { get; set; }

        /// <summary>
        /// Средний убыток на сделку %
        /// </summary>
         double AvaregeLossPercent { get; set; }

        /// <summary>
        /// Максимальная серия убытков по сделкам
        /// </summary>
         int MaxStreakDealLoss { get; set; }

        /// <summary>
        /// Текущая серия убытков по сделкам
        /// </summary>
         int CurStreakDealLoss { get; set; }

        /// <summary>
        /// Текущая серия убытков
        /// </summary>
         double CurStreakLoss { get; set; }

        /// <summary>
        /// Текущая серия убытков в пунктах
        /// </summary>
         double CurStreakLossPoint { get; set; }

        /// <summary>
        /// Profit Factor
        /// </summary>
         double ProfitFactor { get; set; }

        /// <summary>
        /// Фактор восстановления
        /// </summary>
         double FactorRecovery { get; set; }

        /// <summary>
        /// Список сделок по закрытию
        /// </summary>
         List<IStatisticDeal> TradeDealsCloseList { get; set; }

        /// <summary>
        /// Список сделок по открытию
        /// </summary>
         List<IStatisticDeal> TradeDealsOpenList { get; set; }

        /// <summary>
        /// Текущий результат профита или лоса за день
        /// </summary>
        double RealCurProfitLossDay { get; set; }
        /// <summary>
        /// Максимальная просадка
        /// </summary>
        double RealMaxDrownDown { get; set; }
        /// <summary>
        /// Максимальная просадка в пунктах
        /// </summary>
        double RealMaxDrownDownPoint { get; set; }
        /// <summary>
        /// Максимальный профит
        /// </summary>
        double RealMaxProfit { get; set; }
        /// <summary>
        /// Максимальный профит в пунктах
        /// </summary>
        double RealMaxProfitPoint { get; set; }
        /// <summary>
        /// Чистая прибыль или убыток
        /// </summary>
        double RealNetProfitLoss { get; set; }
        /// <summary>
        /// Чистая прибыль или убыток в пунктах
        /// </summary>
        double RealNetProfitLossPoint { get; set; }
        /// <summary>
        /// Средняя прибыль или убыток на сделку
        /// </summary>
        double RealAvaregeProfitLoss { get; set; }
        /// <summary>
        /// Средний профит или лос в Пунктах
        /// </summary>
        double RealAvaregeProfitLossPoint { get; set; }
        /// <summary>
        /// Средний лос или профит в % на сделку
        /// </summary>
        double RealAvaregeProfitLossPercent { get; set; }
        /// <summary>
        /// Суммарный профит
        /// </summary>
        double RealGrossProfit { get; set; }
        /// <summary>
        /// Суммарный профит в пунктах
        /// </summary>
        double RealGrossProfitPoint { get; set; }
        /// <summary>
        /// Средний профит
        /// </summary>
        double RealAvaregeProfit { get; set; }
        /// <summary>
        /// Средний профит в пунктах
        /// </summary>
        double RealAvaregeProfitPoint { get; set; }
        /// <summary>
        /// Средний профит в %
        /// </summary>
        double RealAvaregeProfitPercent { get; set; }
        /// <summary>
        /// Текущая серия профита
        /// </summary>
        double RealCurStreakProfit { get; set; }
        /// <summary>
        /// Текущая серия профита в пунктах
        /// </summary>
        double RealCurStreakProfitPoint { get; set; }
        /// <summary>
        /// Суммарный убыток
        /// </summary>
        double RealGrossLoss { get; set; }
        /// <summary>
        /// Суммарный убыток в пунктах
        /// </summary>
        double RealGrossLossPoint { get; set; }
        /// <summary>
        /// Средний убыток на сделку
        /// </summary>
        double RealAvaregeLoss { get; set; }
        /// <summary>
        /// Средний убыток на сделку пунктов
        /// </summary>
        double RealAvaregeLossPoint { get; set; }
        /// <summary>
        /// Средний убыток на сделку %
        /// </summary>
        double RealAvaregeLossPercent { get; set; }
        /// <summary>
        /// Текущая серия убытков
        /// </summary>
        double RealCurStreakLoss { get; set; }
        /// <summary>
        /// Текущая серия убытков в пунктах
        /// </summary>
        double RealCurStreakLossPoint { get; set; }
    }
}
