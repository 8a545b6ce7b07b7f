/*
 * Keeps a terminal and a set of shared helper functions, and builds a risk manager from them; a
 * robot can be flagged to stop and its instrument's orders removed through that risk manager.
 */
using System.Runtime.CompilerServices;

using DralaTec.ExecuteScript;
using DralaTec.Model;
using StandardDataSets;
using DralaTec.Data;
using DralaTec.Services;

namespace Adapter.Logic
{
    public class RiskRobotLogic
    {
        private AbstractTerminal _absTerm = null;
        private CommonFunction _commonFunc = null;
        private LogicRiskManager _logicRiskManager = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RiskRobotLogic(AbstractTerminal abstractTerminal, CommonFunction commonFunc)
        {
            _absTerm = abstractTerminal;
            _commonFunc = commonFunc;
            // The risk manager is given the same terminal and helper instances that were passed to
            // this constructor.
            _logicRiskManager = new LogicRiskManager(_absTerm, _commonFunc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Execute(BaseRobotModel brModel, InnerClassForTranslateParam inner, FinInfoInstrument finInfo)
        {
            // Returns true for every input and does not look at its arguments.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool StopAndCloseRobot(BaseRobotModel brModel, InnerClassForTranslateParam inner, FinInfoInstrument finInfo, string comment, string value)
        {
            // Sets the stop flag on the caller's parameter object before asking the risk manager
            // to remove the orders for finInfo, then returns true whatever that call did.
            inner.IsStopRobot = true;
            _logicRiskManager.DeleteAllOrdersWithOwnInstrument(finInfo);
            return true;
        }
    }
}
