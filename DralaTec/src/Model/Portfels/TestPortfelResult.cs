/*
 * Groups combined test results for several portfolios: dates and equity series, overall
 * statistics, a list of deals and chart points per robot.
 */
using System;
using System.Collections.Generic;

namespace DralaTec.Model.Portfels {
	public class TestPortfelResult {
		//тут хранятся переплетенные друг с другом данные для всех портфелей

		private DateTime _nextDate;
		public  List<DateTime> DatesEqvity; //даты по которым берутся эквити

		private Statistics.Statistic _stat;
		private List<Statistics.StatisticDeals> _deals = new List<Statistics.StatisticDeals>();

	

		public DateTime NextDate {
			get { return _nextDate; }
			set { _nextDate = value; }
		}

		
		/// <summary>
		/// These two lists, like DatesEqvity, start null, unlike ChartPoint and Deals, so they must
		/// be assigned before items are added.
		/// </summary>
		public List<double> CommonEuqivity;
		public List<double> ComminDrowDawn;

		public List<ChartPointTest> ChartPoint = new List<ChartPointTest>();

		public Statistics.Statistic Stat {
			get { return _stat; }
			set { _stat = value; }
		}

		public List<Statistics.StatisticDeals> Deals {
			get { return _deals; }
			set { _deals = value; }
		}

		/// <summary>
		/// Pairs one robot with its equity and drawdown point lists, and both of those lists start
		/// null.
		/// </summary>
		public class ChartPointTest {
			private BaseRobotModel _brmIns;

			public List<double> EqvityPoints;
			public List<double> DdPoints;

			public BaseRobotModel Brm {
				get { return _brmIns; }
				set { _brmIns = value; }
			}
		}

	}
}
