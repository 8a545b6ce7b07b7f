/*
 * Defines a StatisticScript subclass that overrides the user-statistic hooks.
 */
using DralaTec;
using DralaTec.Model.Statistics;
using BelbeNor.CommonSettings.Testing;
using System.Collections.Generic;

namespace ModulSolution.Robots
{
	public class TestStatisticScript : StatisticScript
	{
		public override void SetUserStatisticParamOnEndTest(Statistic stat)
		{
		}

		/// <summary>
		/// Returns null, not an empty list, so callers must handle null.
		/// </summary>
		public override List<UserParamModel> CreateUserStatisticParam()
		{
			return null;
		}

		public override void GetAttributes()
		{
		}

		public TestStatisticScript()
		{
		}
	}
}
