using System.Collections.ObjectModel;
using System.Globalization;
using BelbeNor.CommonSettings;
using DralaTec.Model;
using ModulSolution.Model;
using Newtonsoft.Json;

namespace ModulSolution.Config
{
    /// <summary>
    /// Параметры стратегии из параметров ее робота
    /// </summary>
    public static class ConfigStrategy
    {
        /// <summary>
        /// Таблица параметров стратегии: [вкл (оптимизировать), имя, значение, мин, макс, шаг] по каждому параметру робота
        /// </summary>
        public static void CalculParametrs(BaseRobotModel brm, StratetgyItem stratetgy)
        {
            stratetgy.Array = new ObservableCollection<ObservableCollection<string>>();
            foreach (var param in brm.ParamOptimizationsRobot)
            {
                stratetgy.Array.Add(new ObservableCollection<string>
                {
                    param.IsOptimization ? "true" : "false",
                    param.NameParam,
                    param.Value.ToString(CultureInfo.InvariantCulture),
                    param.StartStep.ToString(CultureInfo.InvariantCulture),
                    param.EndStep.ToString(CultureInfo.InvariantCulture),
                    param.StepOptimization.ToString(CultureInfo.InvariantCulture)
                });
            }
        }
    }

    /// <summary>
    /// Главные настройки программы для сохранения рядом с портфелями
    /// </summary>
    public static class ConfigMain
    {
        public static MainSettingsModel MainSetting { get; set; }

        public static string Save()
        {
            return JsonConvert.SerializeObject(MainSetting);
        }
    }

    /// <summary>
    /// Режимы загрузки стратегий
    /// </summary>
    public static class Parameters
    {
        /// <summary>
        /// Каждая сохраненная стратегия - тест по каждой папке модулей (иначе - как сохранена)
        /// </summary>
        public static bool BOOL;
    }
}
