using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using ModulSolution.Model.HistoryTest;
using Xunit;

namespace Tests.ModulSolutionTests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. Other tests of this collection set
    /// static data.
    /// </summary>
    [Collection("ModulSolution")]
    public class CompilerTests
    {
        [Fact]
        public void FormulaFilter_CompiledAtRunTime_FlagsTheRobotsTrades_AndBadCodeGivesNoFilter()
        {
            // The source is compiled at run time and may only use namespaces the compiler can
            // resolve. Execute returns one flag per trade, in trade order.
            var filtr = Compiler.Compile(@"
                using System.Collections.Generic;
                using System.Linq;
                using DralaTec.Model;
                using ModulSolution.Model.HistoryTest;
                public class SberFiltr : FiltrCompile
                {
                    public override List<bool> Execute(BaseRobotModel brm) { return brm.TradeList.Select(t => t.Symbol == ""SBER"").ToList(); }
                }");
            var robot = new BaseRobotModel();
            robot.TradeList.Add(new TradesOpen { Symbol = "SBER" });
            robot.TradeList.Add(new TradesOpen { Symbol = "GAZP" });

            Assert.Equal(new[] { true, false }, filtr.Execute(robot));
            // Bad source gives null instead of an exception.
            Assert.Null(Compiler.Compile("public class Broken : FiltrCompile {"));
        }
    }
}
