/*
 * Holds one portfolio's settings and run state: names, script name and version, client code,
 * account, robot count, a flag, nested manage, money and risk models, a list of robots and a list
 * of optimization parameters. Every property is a plain get/set over a backing field, with no
 * checks. XmlIgnore marks what XmlSerializer skips: both robot lists, the day statistic, the
 * script instance, Info and IsUpdateEnd. An XML round trip therefore keeps only the names, account
 * data, counts, flags, optimization parameters and the three nested models.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using BelbeNor;

namespace DralaTec.Model.Portfels {
	[Serializable]
	public class PortfelRobotModel:ViewModelBase, ISerializable {
		/// <summary>
		/// Starts as an empty collection, so callers can add to it without a null check until the
		/// setter replaces it.
		/// </summary>
		private ObservableCollection<BaseRobotModel> _removeRobots=new ObservableCollection<BaseRobotModel>();

		[System.Xml.Serialization.XmlIgnore]
		public ObservableCollection<BaseRobotModel> RemoveRobots {
			get { return _removeRobots; }
			set { _removeRobots = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool IsUpdateEnd {
			get { return true; }
			set { }
		}

		public PortfelRobotModel() {
		}

		public PortfelRobotModel(SerializationInfo info, StreamingContext context) {
		}

		/// <summary>
		/// Binary serialization skips this field, but the public IsRun property has no XmlIgnore,
		/// so XmlSerializer still writes and reads the value.
		/// </summary>
		[field: NonSerialized]
		[System.Xml.Serialization.XmlIgnore]
		bool _isRun;

		[field: NonSerialized]
		[System.Xml.Serialization.XmlIgnore]
		private StatisticDayModel _statisticDay;

		[System.Xml.Serialization.XmlIgnore]
		public StatisticDayModel StatisticDay {
			get { return _statisticDay; }
			set { _statisticDay = value; }
		}

		private string _name;
		private string _scriptName;
		private string _scriptVersion;

		/// <summary>
		/// XmlIgnore on BrmList keeps these robots out of XML, so after XML loading the list is the
		/// empty one created here.
		/// </summary>
		private ObservableCollection<BaseRobotModel> _brmList = new ObservableCollection<BaseRobotModel>();

		[System.Xml.Serialization.XmlIgnore]
		public ObservableCollection<BaseRobotModel> BrmList {
			get { return _brmList; }
			set { _brmList = value; }
		}

		private ObservableCollection<ParamOptimization> _paramOptimizationsRobot = new ObservableCollection<ParamOptimization>();

		public ObservableCollection<ParamOptimization> ParamOptimizationsRobot {
			get { return _paramOptimizationsRobot; }
			set { _paramOptimizationsRobot = value; }
		}
		

		/// <summary>
		/// Excluded from both binary and XML serialization, so after loading it stays null until it
		/// is assigned again.
		/// </summary>
		[field: NonSerialized]
		[System.Xml.Serialization.XmlIgnore]
		private  PortfelScript _scriptInstance;

		[System.Xml.Serialization.XmlIgnore]
		public PortfelScript ScriptInstance {
			get { return _scriptInstance; }
			set { _scriptInstance = value; }
		}
		
		public bool IsRun {
			get { return _isRun; }
			set { _isRun = value; }
		}

		public string Name {
			get { return _name; }
			set { _name = value; }
		}

		
		public string ScriptName {
			get { return _scriptName; }
			set { _scriptName = value; }
		}

		public string ScriptVersion {
			get { return _scriptVersion; }
			set { _scriptVersion = value; }
		}

		private string _clientCode;
		private string _account;
		private int _countRobots;
		private bool _check;
		private string _info;
		/// <summary>
		/// These three models are public without XmlIgnore, so XmlSerializer writes each non-null
		/// one as a nested element of this object.
		/// </summary>
		private PortfelManageModel _managePortfel;
		private PortfelMoneyModel _moneyPortfel;
		private RiskRobotModel _riskPortfel;


		public string ClientCode {
			get { return _clientCode; }
			set { _clientCode = value; }
		}

		public string Account {
			get { return _account; }
			set { _account = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public string Info {
			get { return _info; }
			set { _info = value; }
		}

		public int CountRobots {
			get { return _countRobots; }
			set { _countRobots = value; }
		}

		public bool Check {
			get { return _check; }
			set { _check = value; }
		}

		public PortfelManageModel ManagePortfel {
			get { return _managePortfel; }
			set { _managePortfel = value; }
		}

		public PortfelMoneyModel MoneyPortfel {
			get { return _moneyPortfel; }
			set { _moneyPortfel = value; }
		}

		public RiskRobotModel RiskPortfel {
			get { return _riskPortfel; }
			set { _riskPortfel = value; }
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
		
		}
	}
}
