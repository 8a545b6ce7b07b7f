using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DralaTec.Model;
using ModulSolution.Model;

namespace ModulSolution.Logic
{
    /// <summary>
    /// Параметры оптимизации робота: поля ParamOptimization его скрипта
    /// </summary>
    public static class LogicTestParamOptimization
    {
        /// <summary>
        /// Параметры скрипта робота для таблицы оптимизации: значение, диапазон (StartStep - EndStep)
        /// и шаг, оптимизируется ли параметр
        /// </summary>
        public static List<ParamOptimizationModel> GetParamSystem(BaseRobotModel brm)
        {
            var script = brm.ScriptRobot;
            script.RaiseParamOptimization();
            return script.GetType().GetFields().Select(f => f.GetValue(script)).OfType<ParamOptimization>()
                         .Select(p => new ParamOptimizationModel
                         {
                             Name = p.NameVariable, Value = p.Value, Min = p.StartStep, Max = p.EndStep,
                             Step = p.StepOptimization, IsOptimization = p.IsOptimization
                         }).ToList();
        }

        /// <summary>
        /// Значения параметров оптимизации - в скрипт робота и в его параметры; symbol - инструмент
        /// робота, если задан
        /// </summary>
        public static void SetParamSystem(ObservableCollection<ParamOptimizationModel> list, BaseRobotModel brm, string symbol = "")
        {
            if (!string.IsNullOrEmpty(symbol))
                brm.Instrument = symbol;
            brm.ParamOptimizationsRobot = list.Select(p => new ParamOptimization { NameVariable = p.Name, Value = p.Value, ValueInt = (int)p.Value }).ToList();
            SetParamSystem(brm);
        }

        /// <summary>
        /// Сохраненные параметры робота - в его скрипт
        /// </summary>
        public static void SetParamSystem(BaseRobotModel brm)
        {
            foreach (var param in brm.ParamOptimizationsRobot)
                brm.ScriptRobot.ChangeParamOptimization(param);
        }
    }
}
