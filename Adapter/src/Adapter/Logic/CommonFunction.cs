using DralaTec.Model;

namespace Adapter.Logic
{
    /// <summary>
    /// Общие функции терминала по роботам (AbstractTerminal.CommonLogic)
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// Статистика робота после очистки его данных
        /// </summary>
        public void SetStatisticAfterClearData(BaseRobotModel brm)
        {
            // сделки, позиции и статистика робота начинаются заново
            brm.Clear();
        }
    }
}
