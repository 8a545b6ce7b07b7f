/*
 * User control whose bindings read one day-statistics object, given either directly or taken from
 * a robot model.
 */
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;
using BelbeNor.BaseClass;

namespace ModulRiskManager.UserControls
{
	/// <summary>
	/// Логика взаимодействия для UcStatisticDayRm.xaml
	/// </summary>
	public partial class UcStatisticDayRm : UserControl
	{
		public UcStatisticDayRm()
		{
			InitializeComponent();
		}

		public void SetParam(BaseRobotModel brm)
		{
			// Dereferences brm, so it must not be null.
			DataContext = brm.StatisticDay;
		}

		public void SetParam(IStatisticDay statistic)
		{
			DataContext = statistic;
		}
	}
}
