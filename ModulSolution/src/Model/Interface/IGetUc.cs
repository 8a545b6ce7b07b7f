using System.Windows.Controls;

namespace ModulSolution.Model.Interface
{
/// <summary>
/// Предоставляет представление для окна с настройками робота
/// </summary>
    public interface IGetUc
    {
        /// <summary>
        /// Представление для окна с настройками робота
        /// </summary>
        /// <returns></returns>
        UserControl GetUcForRobot();
    }
}
