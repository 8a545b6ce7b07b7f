namespace BelbeNor.Portfel
{
    /// <summary>
    /// Информация по инструменту в портфеле с учетом ГО
    /// </summary>
    public interface IPortfelMoney
    {
        /// <summary>
        /// Общая сумма счета open_balance в валюте счетов
        /// </summary>
        double SummPortfel { get; }

        /// <summary>
        /// Процент от средств задействованных в сделках в валюте счетов
        /// </summary>
        double PercentOfSumm { get; }

        /// <summary>
        /// Сумма задействованных в сделках в валюте счетов
        /// </summary>
        double SumInPoz { get; }

        /// <summary>
        /// Сумма свободная руб + задействованные в сделках руб
        /// </summary>
        double SumFree { get; }
    }
}
