using System.Linq;
using ModulSolution.Config;
using TerminalZenravo;

namespace BelbeNor.CommonSettings.Trading
{
    /// <summary>
    /// Классы инструментов комиссий
    /// </summary>
    public enum TypeCommission
    {
        TQBR,
        SPBFUT,
        SPBOPT,
        CETS
    }

    /// <summary>
    /// Максимальная комиссия: в рублях или в процентах
    /// </summary>
    public enum TypeForMaxCommission
    {
        Rub,
        Percent
    }

    public static class ComissionSettingModelExtension
    {
        public static ComissionSettingModel Clone(this ComissionSettingModel comis)
        {
            return new ComissionSettingModel
            {
                ClassCode = comis.ClassCode, Symbol = comis.Symbol, TypeComis = comis.TypeComis, Accuracy = comis.Accuracy,
                Comission = comis.Comission, AddComission = comis.AddComission, MaxTypeComis = comis.MaxTypeComis,
                MaxComis = comis.MaxComis, MinComis = comis.MinComis, Repo = comis.Repo
            };
        }

        /// <summary>
        /// Комиссия инструмента в список комиссий программы (вместо прежней комиссии этого
        /// инструмента) и настройки в файл
        /// </summary>
        public static void Save(this ComissionSettingModel comis)
        {
            var list = ConfigMain.MainSetting.CommonTradingSet.ComissionCommon.ComisModelList;
            var old = list.FirstOrDefault(c => c.ClassCode == comis.ClassCode && c.Symbol == comis.Symbol);
            if (old != null)
                list.Remove(old);
            list.Add(comis);
            ConfigMain.MainSetting.Save();
        }
    }
}
