/*
 * Gives this module's strategy its test script by returning a new LogicBracketOrder instance.
 */
using ModulVelvabexCo.Logic;
using Adapter.Config;

namespace ModulVelvabexCo
{
    public class InstanceLogicBracketIbTws : DralaTec.Logic.InstanceLogic
    {
        public override DralaTec.Script GetScriptForTest()
        {
            return new LogicBracketOrder();
        }

    }
}
