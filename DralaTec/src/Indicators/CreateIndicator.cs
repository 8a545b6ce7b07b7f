using DralaTec.Indicators.Model;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Индикатор, создаваемый скриптом (как CreateInidicator): окна робота берут его параметры
    /// </summary>
    public class CreateIndicator
    {
        public AbstractIndicators param { get; set; }

        public CreateIndicator(Script.EnumIndicators name, int pane, string addName)
        {
            param = Factory.GetClassIndicator(name, pane, addName);
        }
    }
}
