using DralaTec.Indicators.Model;

namespace DralaTec.Indicators
{
    /// <summary>
    /// Индикатор скрипта: окна добавления робота переносят его param в список индикаторов робота
    /// (так же, как у CreateInidicator)
    /// </summary>
    public class CreateIndicator
    {
        public AbstractIndicators param { get; set; }
    }
}
