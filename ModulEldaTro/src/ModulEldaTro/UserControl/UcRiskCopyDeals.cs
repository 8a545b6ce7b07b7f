using DralaTec.Model;
using ModulSolution.View.UC;

namespace ModulEldaTro.UserControl
{
    /// <summary>
    /// Вкладка рисков окна робота копирования сделок: панель рисков UcRisksView, загружаемая по роботу
    /// </summary>
    public class UcRiskCopyDeals : UcRisksView
    {
        public void LoadInitialSettings(BaseRobotModel robot)
        {
            LoadInitialSettings(robot.RiskRobotModel);
        }

        public void SaveInitialSettings(BaseRobotModel robot)
        {
            SaveInitialSettings(robot.RiskRobotModel);
        }
    }
}
