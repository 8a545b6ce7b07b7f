/*
 * Sets up the host logic object: construction runs a static setup call, then passes the instance
 * to InitializeLogic, and tests get a new LogikOptionRehedger script from GetScriptForTest.
 */
using static XI7o9RRkw1I6Plj98o.aiaawKLbNOQOxRpMCf;

namespace OptionRehedger
{
    public partial class InstanceLogicModGridOrders : DralaTec.Logic.InstanceLogic
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override DralaTec.Script GetScriptForTest()
        {
            // Each call creates a new script object, so separate test calls do not share one
            // instance.
            return new OptionRehedger.Logic.LogikOptionRehedger();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InstanceLogicModGridOrders()
        {
            InitializeComponent();
            InitializeLogic(this);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeComponent()
        {
            global::XI7o9RRkw1I6Plj98o.aiaawKLbNOQOxRpMCf.uG7sdYVzwsylP();
        }
    }
}
