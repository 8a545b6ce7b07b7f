using BelbeNor.CommonSettings;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Панель рисков робота в окнах добавления робота модулей: панель UcRisksView,
    /// загружаемая по роботу
    /// </summary>
    public class UcRisksView2 : UcRisksView
    {
        public void LoadParam(BaseRobotModel robot, MainSettingsModel mainSettings)
        {
            LoadInitialSettings(robot.RiskRobotModel);
        }

        public void SaveParam(RiskRobotModel risk)
        {
            SaveInitialSettings(risk);
        }
    }
}
