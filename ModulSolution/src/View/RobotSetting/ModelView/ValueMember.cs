using BelbeNor.Config;

namespace ModulSolution.View.RobotSetting.ModelView
{
    /// <summary>
    /// Типы таймфрейма, которые предлагают поля выбора таймфрейма робота
    /// </summary>
    public static class ValueMember
    {
        public static readonly string TimeFrameMinutes = CfgBelbeNor.TypeTimeFrameMinutes;
        public static readonly string TimeFrameHour = "Hours";
    }
}
