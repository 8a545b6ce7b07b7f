/*
 * Base type whose virtual Execute takes a BaseRobotModel and returns null unless overridden.
 */
using System.Collections.Generic;

using DralaTec.Model;

namespace ModulSolution.Model.HistoryTest
{
    public class FiltrCompile
    {
        public virtual List<bool> Execute(BaseRobotModel brm)
        {
            return null;
        }
    }
}
