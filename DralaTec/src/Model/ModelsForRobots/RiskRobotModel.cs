/*
 * Holds one robot's risk settings as plain get/set properties: limit values, properties ending in
 * Cur, stop state, a status string and a collection of RiskModel conditions. Setters only assign
 * their backing field and run no other code. Copy, which the copy constructor calls, transfers
 * just the configured limits and rebuilds the condition list. It leaves the Cur values, Status,
 * stop fields, LastDateWork and MessageClosePos as they were. The serialization constructor reads
 * nothing from its SerializationInfo.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using DralaTec;
using System.Runtime.Serialization;
using BelbeNor;
namespace DralaTec.Model.ModelsForRobots
{
	[Serializable()]
	public class RiskRobotModel : ViewModelBase
	{
		public string MessageClosePos
		{
			get;
			set;
		}
		private DateTime _lastDateWork;
		private bool _isStopRobot;
		public bool IsStopRobot
		{
			get
			{
				return this._isStopRobot;
			}
			set
			{
				this._isStopRobot = value;
			}
		}
		private string _status;
		public string Status
		{
			get
			{
				return this._status;
			}
			set
			{
				this._status = value;
			}
		}
		public DateTime LastDateWork
		{
			get
			{
				return this._lastDateWork;
			}
			set
			{
				this._lastDateWork = value;
			}
		}
		private DateTime _stopRobotDateTime;
		public DateTime StopRobotDateTime
		{
			get
			{
				return this._stopRobotDateTime;
			}
			set
			{
				this._stopRobotDateTime = value;
			}
		}
		private int _stopBar;
		public int StopBar
		{
			get
			{
				return this._stopBar;
			}
			set
			{
				this._stopBar = value;
			}
		}
		/// <summary>
		/// Останавливать робота при достижении дневных лимитов
		/// </summary>
		public bool IsStopLimitLossDeals { get; set; }
		private bool _isCloseAndKillOrdersOnRobot;
		public bool IsCloseAndKillOrdersOnRobot
		{
			get
			{
				return this._isCloseAndKillOrdersOnRobot;
			}
			set
			{
				this._isCloseAndKillOrdersOnRobot = value;
			}
		}
		private double _drowDawnDay;
		public double DrowDawnDay
		{
			get
			{
				return this._drowDawnDay;
			}
			set
			{
				this._drowDawnDay = value;
			}
		}
		private double _profitDay;
		public double ProfitDay
		{
			get
			{
				return this._profitDay;
			}
			set
			{
				this._profitDay = value;
			}
		}
		private int _maxCountDealDay;
		public int MaxCountDealDay
		{
			get
			{
				return this._maxCountDealDay;
			}
			set
			{
				this._maxCountDealDay = value;
			}
		}
		private int _maxCountLossDealDay;
		public int MaxCountLossDealDay
		{
			get
			{
				return this._maxCountLossDealDay;
			}
			set
			{
				this._maxCountLossDealDay = value;
			}
		}
		private int _maxCountLossContractDealDay;
		public int MaxCountLossContractDealDay
		{
			get
			{
				return this._maxCountLossContractDealDay;
			}
			set
			{
				this._maxCountLossContractDealDay = value;
			}
		}
		private double _profitLossDayCur;
		public double ProfitLossDayCur
		{
			get
			{
				return this._profitLossDayCur;
			}
			set
			{
				this._profitLossDayCur = value;
			}
		}
		private string _stopRobotKey;
		private int _maxCountDealDayCur;
		public int MaxCountDealDayCur
		{
			get
			{
				return this._maxCountDealDayCur;
			}
			set
			{
				this._maxCountDealDayCur = value;
			}
		}
		private int _maxCountLossDealDayCur;
		public int MaxCountLossDealDayCur
		{
			get
			{
				return this._maxCountLossDealDayCur;
			}
			set
			{
				this._maxCountLossDealDayCur = value;
			}
		}
		private int _maxCountLossContractDealDayCur;
		public int MaxCountLossContractDealDayCur
		{
			get
			{
				return this._maxCountLossContractDealDayCur;
			}
			set
			{
				this._maxCountLossContractDealDayCur = value;
			}
		}
		/// <summary>
		/// The initializer runs for every constructor, so Conditions is an empty collection, not
		/// null, until the setter assigns something else.
		/// </summary>
		private ObservableCollection<RiskModel> _conditions = new ObservableCollection<RiskModel>();
		public ObservableCollection<RiskModel> Conditions
		{
			get
			{
				return this._conditions;
			}
			set
			{
				this._conditions = value;
			}
		}
		public RiskRobotModel()
		{
		}
		/// <summary>
		/// Goes through Copy, so a copy-constructed model has defaults everywhere Copy does not
		/// write, including the Cur values and Status.
		/// </summary>
		public RiskRobotModel(RiskRobotModel rrm)
		{
			this.Copy(rrm);
		}
		/// <summary>
		/// Conditions gets a new collection rather than being cleared, so code still holding the
		/// old collection keeps its items unchanged.
		/// </summary>
		public void Copy(RiskRobotModel rrm)
		{
			this.IsStopLimitLossDeals = rrm.IsStopLimitLossDeals;
			this.IsCloseAndKillOrdersOnRobot = rrm.IsCloseAndKillOrdersOnRobot;
			this.DrowDawnDay = rrm.DrowDawnDay;
			this.MaxCountDealDay = rrm.MaxCountDealDay;
			this.MaxCountLossContractDealDay = rrm.MaxCountLossContractDealDay;
			this.MaxCountLossDealDay = rrm.MaxCountLossDealDay;
			this.ProfitDay = rrm.ProfitDay;
			this.Conditions = new ObservableCollection<RiskModel>();
			// A source with null Conditions leaves the target with an empty collection, not null.
			if (rrm.Conditions != null)
			{
				// Each source condition is wrapped in new RiskModel(current), so the two models
				// never share a condition object.
				foreach (RiskModel current in rrm.Conditions.ToList<RiskModel>())
				{
					this.Conditions.Add(new RiskModel(current));
				}
			}
		}
		/// <summary>
		/// Restores no values: a model built here has default limits and an empty Conditions
		/// collection from the field initializer.
		/// </summary>
		public RiskRobotModel(SerializationInfo info, StreamingContext context)
		{
		}
		public void ClearCopyParam()
		{
		}
	}
}
