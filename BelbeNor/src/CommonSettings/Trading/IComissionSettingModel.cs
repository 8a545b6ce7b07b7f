using System.Windows.Markup;

namespace BelbeNor.CommonSettings.Trading
{
    /// <summary>
    /// Настройки комиссии для стратегии
    /// </summary>
    public interface IComissionSettingModel
    {
        /// <summary>
        /// Тип комиссии для стратегии абсолютный или в процентах
        /// </summary>
        string TypeComis { get; }
        /// <summary>
        /// Размер комиссии
        /// </summary>
        double Comission { get; }
        /// <summary>
        /// Количество порядков цены для округления
        /// </summary>
        int Accuracy { get; }
        /// <summary>
        /// Тип максимальной комиссии максимальная комиссия в процентах и абсолютная
        /// </summary>
        string MaxTypeComis { get; }
        /// <summary>
        /// Максимальная комиссия
        /// </summary>
        double MaxComis { get; }
        /// <summary>
        /// Минимальная комиссия
        /// </summary>
        double MinComis { get; }
        /// <summary>
        /// Процент репозитариев биржи
        /// </summary>
        double Repo { get; }

       
    }
}
