/*
 * Supplies a new CandlePatternStrategy as the test script and, on construction, runs the
 * Bootstrapper warmup before registering the instance; two static checks report a fixed enabled
 * state.
 */
using System.Runtime.CompilerServices;


using DralaTec.Logic;
using DralaTec;

using CandlePatternTrading;
using App.Startup;
using static App.Startup.Bootstrapper;

namespace ModulLevelCandle
{
	public partial class InstanceLogicModCandleLevel : InstanceLogic
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Script GetScriptForTest()
		{
            // Each call creates a fresh strategy instance.
            return new CandlePatternStrategy();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public InstanceLogicModCandleLevel()
		{
            // Warmup runs first, so registration happens only after it completes.
            InitializeLevel();
            RegisterInstance(this);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeLevel()
        {
            Bootstrapper.Warmup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEnabled()
        {
            // The value is constant; IsDisabled below is its fixed opposite.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDisabled()
        {
            return false;
        }

    }
}
