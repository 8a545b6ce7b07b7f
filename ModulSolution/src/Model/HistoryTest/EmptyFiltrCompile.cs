/*
 * Subclass of FiltrCompile whose Execute ignores its BaseRobotModel argument and returns null.
 */
using System.Collections.Generic;

using DralaTec.Model;

namespace ModulSolution.Model.HistoryTest
{
    public class EmptyFiltrCompile:FiltrCompile
    {
        public override List<bool> Execute(BaseRobotModel brm)
        {
            return null;
        }
    }

}
