using System.Collections.Generic;
using System.Windows.Controls;
using ModulSolution.Model.Interface;

namespace OptionRehedger.UserControls
{
    /// <summary>
    /// Класс получения визуального элемента управления «Управление роботом»
    /// </summary>
    class GetModGridOrdersRobotParamUc : IGetUc
    {

      
        /// <summary>
        /// Метод получения визуальных элементов управления для робота
        /// </summary>
        public UserControl GetUcForRobot()
        {
            // Each call returns one new robot parameter panel, so no panel is shared between
            // callers.
            return new UcRobotParam();
        }
    }
}
