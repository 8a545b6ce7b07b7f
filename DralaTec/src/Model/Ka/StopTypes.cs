using System;

namespace DralaTec.Model.Ka
{
    // Типы настроек стоп-заявок, которые показывает панель стопов робота (ModulSolution UcStopsView).
    // Первые значения совпадают с названиями в её списках расчёта ("Profit", "Close", "HighLow", "HighLowCandle").

    /// <summary>Тип расчета стоп-заявки и лимитной заявки</summary>
    public enum TypeProfitSl { Profit, Close, HighLow, HighLowCandle, Market, MyOrder }

    /// <summary>Тип цены трейлинг-профита</summary>
    public enum TypeProfitTp { Profit, Close, HighLow, HighLowCandle, Percent, Min, MyCalculator }

    /// <summary>Тип расчета трейлинг-профита</summary>
    public enum TpTypeCalculationTpProfit { Profit, Close, HighLow, HighLowCandle, DestroyTpWhenStartPriceOhNull }

    /// <summary>Тип исполнения стоп-заявки</summary>
    public enum OrderPrice { ByMarket, Limit }

    /// <summary>Тип выставления спреда стоп-заявки (0 - по рынку)</summary>
    public enum SlTypeSpred { Market, MinStep, IndentAddSpred, SpredOutstupMarketPrice, SpredOutstupLimitPrice }

    /// <summary>Тип выставления спреда трейлинг-профита</summary>
    public enum TpTypeSpred { Market, MinStep, IndentAddSpred }

    /// <summary>Тип отступа стоп-заявки</summary>
    public enum SlTypeOtstup { Point, Percent, FromEnterMoney }

    /// <summary>Безубыток: индекс 0 списка - цена входа (три первых значения), 1 - цена последнего бара, 2 - нет</summary>
    public enum slBreakevenType { EntryPrice, PriceLastBar, None, EntryPoshOtstup, Profit }

    /// <summary>Тип выставления лимитной заявки</summary>
    public enum SlTypeLimit { Price, Level }

    /// <summary>Тип цены лимитной заявки (индекс в списке панели)</summary>
    public enum SlTypeLimitPrice { Point, Percent, MinStep, FromEnterMoneyProsent }

    /// <summary>Тип активации трейлинг-профита</summary>
    public enum TpTypeActivationTp { Point, Percent, MinStep, FromEnterMoneyProsent }

    /// <summary>От какой цены считается процент от входа (индекс в списке панели)</summary>
    public enum TypeCalculationIntoMoneyProsent { FromEnterPrice, FromLastPrice }

    /// <summary>
    /// Особые параметры стопа: минимальный шаг цены и цена начала работы трейлинга (null - трейлинг начала не включен)
    /// </summary>
    [Serializable]
    public class StopSpecialParams
    {
        public double _minStep;
        public double? _startPriceTflag;
    }

    /// <summary>
    /// Слежка за срабатыванием стопа у скрипта: стоп создан виртуальным
    /// </summary>
    public static class StopOrderClass
    {
        public static bool StopIsCreate { get; set; }
    }
}
