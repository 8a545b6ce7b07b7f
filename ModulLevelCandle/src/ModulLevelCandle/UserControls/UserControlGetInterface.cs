using System.Windows.Controls;
using ModulSolution.Model.Interface;

namespace ModulLevelCandle.UserControls
{
    /// <summary>
    /// Type of the module's panel, kept in its Tag.
    /// </summary>
    public enum EnumUserControlType
    {
        UcRobotParam
    }

    public class GetModCandlePatternParamUc : IGetUc
    {
        /// <summary>
        /// Each call creates a new control, so robots never share one panel instance.
        /// </summary>
        public UserControl GetUcForRobot() {
            return new UcRobotParamPatternList(true);
        }
    }

    public class GetModCandleRobotParamUc : IGetUc
    {
        public UserControl GetUcForRobot() {
            return new UcRobotParam();
        }
    }
}
