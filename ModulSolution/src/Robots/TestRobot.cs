/*
 * Defines a Script subclass with five public ParamOptimization fields and private price, bar, flag
 * and list state, all starting at zero, false or empty.
 */
using DralaTec;
using DralaTec.Model;
using System.Collections.Generic;

namespace ModulSolution.Robots
{
	public class TestRobot : Script
	{
		/// <summary>
		/// These fields are public so code outside the class can read or assign each
		/// ParamOptimization directly.
		/// </summary>
		public ParamOptimization KoefOpen;

		public ParamOptimization Otsutp;

		public ParamOptimization KoefStop;

		public ParamOptimization KoefBlockTrade;

		public ParamOptimization MinVolaYestarday;

		private double DayRange = 0.0;

		private double YesterDayClose = 0.0;

		private double _highBar = 0.0;

		private double _lowBar = 0.0;

		private int _lastBar = 0;

		private bool _wasLongToday = false;

		private bool _wasShortToday = false;

		private bool _tradeTrig = false;

		private string _mesTradeTrig = "";

		private double _yestardayVola = 0.0;

		private double priceLong = 0.0;

		private double priceShort = 0.0;

		private double _price1059 = 0.0;

		/// <summary>
		/// The lists are created with the object, so they are empty rather than null before any
		/// use.
		/// </summary>
		private List<double> _hH = new List<double>();

		private List<double> _openLong = new List<double>();

		private List<double> _lL = new List<double>();

		private List<double> _openShort = new List<double>();

		public override void Execute()
		{
		}

		public override void SetSettingDefault()
		{
		}

		public override void GetAttributesStratetgy()
		{
		}

		public TestRobot()
		{
		}
	}
}
