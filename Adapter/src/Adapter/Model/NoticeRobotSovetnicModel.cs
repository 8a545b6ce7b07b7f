/*
 * Bundles a robot model, a helper object, client code, account, direction, instrument info, a
 * trade model and a time count into one object. Every setter only stores the value and raises no
 * change notification itself.
 */
using DralaTec.Data;
using System.Timers;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using Adapter.Logic;
using BelbeNor;

namespace Adapter.Model
{
	public class NoticeRobotSovetnicModel : ViewModelBase
	{
		private BaseRobotModel _brm;
		public BaseRobotModel Brm
		{
			get
			{
				return _brm;
			}
			set
			{
				_brm = value;
			}
		}
		private CommonFunction _commonFunction;
		public CommonFunction CommonFunction
		{
			get
			{
				return _commonFunction;
			}
			set
			{
				_commonFunction = value;
			}
		}
		private string _clientCode;
		public string ClientCode
		{
			get
			{
				return _clientCode;
			}
			set
			{
				_clientCode = value;
			}
		}
		private string _account;
		public string Account
		{
			get
			{
				return _account;
			}
			set
			{
				_account = value;
			}
		}
		/// <summary>
		/// Direction is free text; the setter accepts any string, null included, with no check
		/// against a set of values.
		/// </summary>
		private string _direction;
		public string Direction
		{
			get
			{
				return _direction;
			}
			set
			{
				_direction = value;
			}
		}
		private FinInfoInstrument _finInfo;
		public FinInfoInstrument FinInfo
		{
			get
			{
				return _finInfo;
			}
			set
			{
				_finInfo = value;
			}
		}
		private OrderTradeModel _tradeModel;
		public OrderTradeModel TradeModel
		{
			get
			{
				return _tradeModel;
			}
			set
			{
				_tradeModel = value;
			}
		}

		/// <summary>
		/// Nothing in this class counts TimeLeft down or limits its range; whatever sets it owns
		/// its meaning.
		/// </summary>
		private int _timeLeft;
		public int TimeLeft
		{
			get
			{
				return _timeLeft;
			}
			set
			{
				_timeLeft = value;
			}
		}
	}
}
