using BelbeNor;

namespace ModulRiskManager.Models
{
	/// <summary>
	/// класс, описывающий состояние реакции RiskManager в настройках от правила TriggerScript
	/// </summary>
	public class RmBlockingModel : ViewModelBase
	{
		/// <summary>
		/// State of one risk-manager reaction to a trigger rule, shown and edited through bindings.
		/// </summary>
		private bool _isRun;
		private string _actionBlockingOnPeriod;
		private int _countBlock;
		private string _ruleBlocking;
		private string _typePeriodBlocking;
		private int _periodBlocking;

		/// <summary>
		/// работает ли реакция
		/// </summary>
		public bool IsRun
		{
			get { return _isRun; }
			set
			{
				if (_isRun == value)
					return;
				_isRun = value;
				RaisePropertyChanged("IsRun");
			}
		}

		/// <summary>
		/// количество срабатываний
		/// </summary>
		public int CountBlock
		{
			get { return _countBlock; }
			set
			{
				// Equal counts are ignored, so re-setting the same number raises no refresh.
				if (_countBlock == value)
					return;
				_countBlock = value;
				RaisePropertyChanged("CountBlock");
			}
		}

		/// <summary>
		/// Действие на срабатывание правила от <see cref="TypeActionTriggerScriptRuleTransaction"/>
		/// </summary>
		public string ActionBlockingOnPeriod
		{
			get { return _actionBlockingOnPeriod; }
			set
			{
				// String equality is by value here, so assigning an equal text raises no
				// notification.
				if (_actionBlockingOnPeriod == value)
					return;
				_actionBlockingOnPeriod = value;
				RaisePropertyChanged("ActionBlockingOnPeriod");
			}
		}


		public string RuleBlocking
		{
			get { return _ruleBlocking; }
			set
			{
				if (_ruleBlocking == value)
					return;
				_ruleBlocking = value;
				RaisePropertyChanged("RuleBlocking");
			}
		}

		/// <summary>
		/// промежуток времени блокировки
		/// -1 бесконечное действие
		/// </summary>
		public int PeriodBlocking
		{
			// Minus one means blocking has no end; any other value is read in the unit given by
			// TypePeriodBlocking.
			get { return _periodBlocking; }
			set
			{
				if (_periodBlocking == value)
					return;
				_periodBlocking = value;
				RaisePropertyChanged("PeriodBlocking");
			}
		}

		/// <summary>
		/// клас блокировки в минутах или часах
		/// </summary>
		public string TypePeriodBlocking
		{
			get { return _typePeriodBlocking; }
			set
			{
				if (_typePeriodBlocking == value)
					return;
				_typePeriodBlocking = value;
				RaisePropertyChanged("TypePeriodBlocking");
			}
		}
	}
}
