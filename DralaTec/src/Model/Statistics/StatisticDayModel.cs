using System;
using System.Collections.Generic;
using BelbeNor;
using BelbeNor.BaseClass;

namespace DralaTec.Model.Statistics
{
    /// <summary>
    /// Класс, описывающий статистику за день.
    /// </summary>
    public class StatisticDayModel : ViewModelBase, IStatisticDay
    {
        #region Свойства, реализующие интерфейс IStatisticDay

        #region Common

        /// <summary>
        /// Количество пунктов, выигранных за одну сделку.
        /// </summary>
        public double ProfitPriceQty { get; set; }
        /// <summary>
        /// Количество пунктов, проигранных за одну сделку.
        /// </summary>
        public double LossPriceQty { get; set; }
        /// <summary>
        /// Слиппеж при открытии сделки.
        /// </summary>
        public double GrossOpenSlippage { get; set; }
        /// <summary>
        /// Слиппеж при закрытии сделки.
        /// </summary>
        public double GrossCloseSlippage { get; set; }
        /// <summary>
        /// Текущая прибыль/убыток за сессию в валюте деривативов.
        /// </summary>
        public double CurProfitLossDay { get; set; }
        /// <summary>
        /// Текущая прибыль/убыток в пунктах.
        /// </summary>
        public double CurProfitLossDayPoint { get; set; }
        /// <summary>
        /// Максимальная просадка за сессию в валюте деривативов.
        /// </summary>
        public double MaxDrownDown { get; set; }
        /// <summary>
        /// Максимальная просадка в пунктах.
        /// </summary>
        public double MaxDrownDownPoint { get; set; }
        /// <summary>
        /// Максимальная прибыль за сессию в валюте деривативов.
        /// </summary>
        public double MaxProfit { get; set; }
        /// <summary>
        /// Максимальная прибыль в пунктах.
        /// </summary>
        public double MaxProfitPoint { get; set; }
        /// <summary>
        /// Чистая прибыль/убыток в валюте деривативов.
        /// </summary>
        public double NetProfitLoss { get; set; }
        /// <summary>
        /// Чистая прибыль/убыток в пунктах.
        /// </summary>
        public double NetProfitLossPoint { get; set; }
        /// <summary>
        /// Кол-во сделок.
        /// </summary>
        public int CountDeals { get; set; }
        /// <summary>
        /// Средняя прибыль/убыток за сделку в валюте деривативов.
        /// </summary>
        public double AvaregeProfitLoss { get; set; }
        /// <summary>
        /// Средняя прибыль/убыток за сессию в пунктах.
        /// </summary>
        public double AvaregeProfitLossPoint { get; set; }
        /// <summary>
        /// Средняя прибыль/убыток с учетом сделок в процентах.
        /// </summary>
        public double AvaregeProfitLossPercent { get; set; }

        #endregion

        #region Profit
        /// <summary>
        /// Количество профитных сделок.
        /// </summary>
        public int ProfitDeals { get; set; }
        /// <summary>
        /// Процент профитных сделок
        /// </summary>
        public double ProfitDealsPercents { get; set; }
        /// <summary>
        /// Валовый профит в валюте деривативов за сессию.
        /// </summary>
        public double GrossProfit { get; set; }
        /// <summary>
        /// Валовый профит в пунктах за сессию.
        /// </summary>
        public double GrossProfitPoint { get; set; }
        /// <summary>
        /// Средняя прибыль за сделку в валюте деривативов за сессию.
        /// </summary>
        public double AvaregeProfit { get; set; }
        /// <summary>
        /// Средняя прибыль за сделку в пунктах за сессию.
        /// </summary>
        public double AvaregeProfitPoint { get; set; }
        /// <summary>
        /// Средняя прибыль за сделку в процентах за сессию.
        /// </summary>
        public double AvaregeProfitPercent { get; set; }
        /// <summary>
        /// Максимальная полоса прибыли за сессию.
        /// </summary>
        public int MaxStreakDealProfit { get; set; }
        /// <summary>
        /// Текущая полоса прибыли за сессию.
        /// </summary>
        public int CurStreakDealProfit { get; set; }
        /// <summary>
        /// Cумма текущей полосы прибыли за сессию.
        /// </summary>
        public double CurStreakProfit { get; set; }
        /// <summary>
        /// Сумма текущей полосы прибыли в пунктах за сессию.
        /// </summary>
        public double CurStreakProfitPoint { get; set; }
        #endregion

        #region Loss
        /// <summary>
        /// Кол-во убыточных сделок.
        /// </summary>
        public int LossDeals { get; set; }
        /// <summary>
        /// Процент убыточных сделок.
        /// </summary>
        public double LossDealsPercents { get; set; }
        /// <summary>
        /// Валовый убыток в валюте деривативов за сессию.
        /// </summary>
        public double GrossLoss { get; set; }
        /// <summary>
        /// Валовый убыток в пунктах за сессию.
        /// </summary>
        public double GrossLossPoint { get; set; }
        /// <summary>
        /// Средний убыток за сделку в модельных единицах за сессию.
        /// </summary>
        public double AvaregeLoss { get; set; }
        /// <summary>
        /// Средний убыток за сделку в пунктах за сессию.
        /// </summary>
        public double AvaregeLossPoint { get; set; }
        /// <summary>
        /// Средний убыток за сделку в процентах.
        /// </summary>
        public double AvaregeLossPercent { get; set; }
        /// <summary>
        /// Максимальная полоса проигрыша за сессию.
        /// </summary>
        public int MaxStreakDealLoss { get; set; }
        /// <summary>
        /// Текущая полоса проигрыша за сессию.
        /// </summary>
        public int CurStreakDealLoss { get; set; }
        /// <summary>
        /// Сумма текущей полосы проигрыша за сессию.
        /// </summary>
        public double CurStreakLoss { get; set; }
        /// <summary>
        /// Сумма текущей полосы проигрыша за сессию в пунктах.
        /// </summary>
        public double CurStreakLossPoint { get; set; }
        #endregion

        /// <summary>
        /// Профит-фактор.
        /// </summary>
        public double ProfitFactor { get; set; }
        /// <summary>
        /// Фактор восстановления.
        /// </summary>
        public double FactorRecovery { get; set; }
        /// <summary>
        /// Список закрытых сделок.
        /// </summary>
        public List<IStatisticDeal> TradeDealsCloseList { get; set; }
        /// <summary>
        /// Список открытых сделок.
        /// </summary>
        public List<IStatisticDeal> TradeDealsOpenList { get; set; }
        /// <summary>
        /// Деньги на счете в модельных единицах.
        /// </summary>
        public double MoneyOnAccount { get; set; }
        /// <summary>
        /// Внесено денег на счет в модельных единицах.
        /// </summary>
        public double MoneyEnterOnAccount { get; set; }
        /// <summary>
        /// Изменения внесенных денег в модельных единицах.
        /// </summary>
        public double ChangeMoney { get; set; }
        /// <summary>
        /// Процент изменений внесенных денег.
        /// </summary>
        public double ChangeMoneyPercent { get; set; }
        /// <summary>
        /// Слиппеж при открытии сделки.
        /// </summary>
        public double SlippageOpen { get; set; }
        /// <summary>
        /// Слиппеж при закрытии сделки.
        /// </summary>
        public double SlippageClose { get; set; }
        #endregion

        #region Реальные свойства

        #region Общее

        /// <summary>
        /// Реальная прибыль/убыток за сессию в валюте деривативов.
        /// </summary>
        public double RealCurProfitLossDay { get; set; }
        /// <summary>
        /// Прибыль/убыток в процентах за сессию от внесенных денег.
        /// </summary>
        public double RealCurProfitLossDayPercentFromEnterMoney { get; set; }
        /// <summary>
        /// Реальная прибыль/убыток в пунктах.
        /// </summary>
        public double RealCurProfitLossDayPoint { get; set; }
        /// <summary>
        /// Реальная максимальная просадка за сессию в валюте деривативов.
        /// </summary>
        public double RealMaxDrownDown { get; set; }
        /// <summary>
        /// Реальная максимальная просадка в пунктах.
        /// </summary>
        public double RealMaxDrownDownPoint { get; set; }
        /// <summary>
        /// Реальная максимальная прибыль за сессию в валюте деривативов.
        /// </summary>
        public double RealMaxProfit { get; set; }
        /// <summary>
        /// Реальная максимальная прибыль в пунктах.
        /// </summary>
        public double RealMaxProfitPoint { get; set; }
        /// <summary>
        /// Реальная чистая прибыль/убыток в валюте деривативов.
        /// </summary>
        public double RealNetProfitLoss { get; set; }
        /// <summary>
        /// Реальная чистая прибыль/убыток в пунктах.
        /// </summary>
        public double RealNetProfitLossPoint { get; set; }

        /// <summary>
        /// Реальная средняя прибыль/убыток за сделку в валюте деривативов.
        /// </summary>
        public double RealAvaregeProfitLoss { get; set; }
        /// <summary>
        /// Реальная средняя прибыль/убыток за сессию в пунктах.
        /// </summary>
        public double RealAvaregeProfitLossPoint { get; set; }
        /// <summary>
        /// Реальная средняя прибыль/убыток с учетом сделок в процентах.
        /// </summary>
        public double RealAvaregeProfitLossPercent { get; set; }

        #endregion

        #region Прибыль 

        /// <summary>
        /// Реальный валовый профит в валюте деривативов за сессию.
        /// </summary>
        public double RealGrossProfit { get; set; }
        /// <summary>
        /// Реальный валовый профит в пунктах за сессию.
        /// </summary>
        public double RealGrossProfitPoint { get; set; }
        /// <summary>
        /// Реальная средняя прибыль за сделку в модельных единицах за сессию.
        /// </summary>
        public double RealAvaregeProfit { get; set; }
        /// <summary>
        /// Реальная средняя прибыль за сделку в пунктах за сессию.
        /// </summary>
        public double RealAvaregeProfitPoint { get; set; }
        /// <summary>
        /// Реальная средняя прибыль за сделку в процентах за сессию.
        /// </summary>
        public double RealAvaregeProfitPercent { get; set; }
        /// <summary>
        /// Реальная сумма текущей полосы прибыли за сессию.
        /// </summary>
        public double RealCurStreakProfit { get; set; }
        /// <summary>
        /// Сумма текущей полосы прибыли в пунктах за сессию.
        /// </summary>
        public double RealCurStreakProfitPoint { get; set; }
        #endregion

        #region Убыток

        /// <summary>
        /// Реальный валовый убыток в валюте деривативов за сессию.
        /// </summary>
        public double RealGrossLoss { get; set; }
        /// <summary>
        /// Реальный валовый убыток в пунктах за сессию.
        /// </summary>
        public double RealGrossLossPoint { get; set; }
        /// <summary>
        /// Реальный средний убыток за сделку в валюте деривативов за сессию.
        /// </summary>
        public double RealAvaregeLoss { get; set; }
        /// <summary>
        /// Реальный средний убыток за сделку в пунктах за сессию.
        /// </summary>
        public double RealAvaregeLossPoint { get; set; }
        /// <summary>
        /// Реальный средний убыток за сделку в процентах.
        /// </summary>
        public double RealAvaregeLossPercent { get; set; }
        /// <summary>
        /// Реальная сумма текущей полосы проигрыша за сессию.
        /// </summary>
        public double RealCurStreakLoss { get; set; }
        /// <summary>
        /// Реальная сумма текущей полосы проигрыша за сессию в пунктах.
        /// </summary>
        public double RealCurStreakLossPoint { get; set; }
        #endregion

        #endregion

        #region IStatisticDay Members

        /// <summary>
        /// Nothing in this class assigns the date, so it stays default(DateTime), which is
        /// DateTime.MinValue, until a caller sets it. Code reading it should treat that value as
        /// "no day set yet" rather than as a real trading day.
        /// </summary>
        public DateTime DateStatistic { get; set; }
        #endregion

        /// <summary>
        /// Очищает данные в статистике за день.
        /// </summary>
        /// <param name="clearTradeList">Очищать ли список сделок.</param>
        public void ClearStatistic(bool clearTradeList = false)
        {
            // Итоги дня обнуляются; деньги на счете остаются, сделки - если не сказано очистить и их
            foreach (var property in GetType().GetProperties())
            {
                if (!property.CanWrite || property.Name == nameof(MoneyOnAccount) || property.Name == nameof(MoneyEnterOnAccount))
                    continue;
                if (property.PropertyType == typeof(double))
                    property.SetValue(this, 0.0, null);
                else if (property.PropertyType == typeof(int))
                    property.SetValue(this, 0, null);
            }
            if (clearTradeList)
            {
                TradeDealsCloseList = new List<IStatisticDeal>();
                TradeDealsOpenList = new List<IStatisticDeal>();
            }
        }
    }
}
