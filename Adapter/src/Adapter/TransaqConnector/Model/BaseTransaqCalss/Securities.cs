/*
 * Holds one security's record as settable properties, each storing its value in a backing field
 * and then raising PropertyChanged with the property's name. Nothing is derived or checked inside
 * the class, so every value comes from outside setters and is reported to listeners one assignment
 * at a time.
 */
using System.ComponentModel;

namespace Adapter.TransaqConnector.Model.BaseTransaqCalss
{
	public class Securities : INotifyPropertyChanged
	{
		private int _secid;

		private bool _active;

		private string _seccode;

		private string _board;

		private int _market;

		private string _shortname;

		private int _decimals;

		private double _minstep;

		private int _lotsize;

		private double _pointCost;

		private string _usecredit;

		private string _buyMarket;

		private string _nosplit;

		private string _immocancel;

		private string _cancelBalance;

		private string _secType;

		public int Secid
		{
			get
			{
				return _secid;
			}
			set
			{
				// Assignment and notification happen together with no equality check, so repeating
				// a value still raises the event.
				_secid = value;
				// Listeners identify the changed property only by this string, so it must follow
				// any rename of the property.
				RaisePropertyChanged("Secid");
			}
		}

		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				_active = value;
				RaisePropertyChanged("Active");
			}
		}

		public string Seccode
		{
			get
			{
				return _seccode;
			}
			set
			{
				_seccode = value;
				RaisePropertyChanged("Seccode");
			}
		}

		public string Board
		{
			get
			{
				return _board;
			}
			set
			{
				_board = value;
				RaisePropertyChanged("Board");
			}
		}

		public int Market
		{
			get
			{
				return _market;
			}
			set
			{
				_market = value;
				RaisePropertyChanged("Market");
			}
		}

		public string Shortname
		{
			get
			{
				return _shortname;
			}
			set
			{
				_shortname = value;
				RaisePropertyChanged("Shortname");
			}
		}

		public int Decimals
		{
			get
			{
				return _decimals;
			}
			set
			{
				_decimals = value;
				RaisePropertyChanged("Decimals");
			}
		}

		public double Minstep
		{
			get
			{
				return _minstep;
			}
			// Minstep, Decimals, Lotsize and PointCost are stored as given; zero or negative
			// values are accepted without complaint, so code that divides or rounds by them must
			// guard itself.
			set
			{
				_minstep = value;
				RaisePropertyChanged("Minstep");
			}
		}

		public int Lotsize
		{
			get
			{
				return _lotsize;
			}
			set
			{
				_lotsize = value;
				RaisePropertyChanged("Lotsize");
			}
		}

		public double PointCost
		{
			get
			{
				return _pointCost;
			}
			set
			{
				_pointCost = value;
				RaisePropertyChanged("PointCost");
			}
		}

		public string Usecredit
		{
			get
			{
				return _usecredit;
			}
			set
			{
				// Usecredit and the string properties after it are kept as raw text with no
				// parsing, unlike Active, which is a bool; callers compare the text themselves.
				_usecredit = value;
				RaisePropertyChanged("Usecredit");
			}
		}

		public string BuyMarket
		{
			get
			{
				return _buyMarket;
			}
			set
			{
				_buyMarket = value;
				RaisePropertyChanged("BuyMarket");
			}
		}

		public string Nosplit
		{
			get
			{
				return _nosplit;
			}
			set
			{
				_nosplit = value;
				RaisePropertyChanged("Nosplit");
			}
		}

		public string Immocancel
		{
			get
			{
				return _immocancel;
			}
			set
			{
				_immocancel = value;
				RaisePropertyChanged("Immocancel");
			}
		}

		public string CancelBalance
		{
			get
			{
				return _cancelBalance;
			}
			set
			{
				_cancelBalance = value;
				RaisePropertyChanged("CancelBalance");
			}
		}

		public string SecType
		{
			get
			{
				return _secType;
			}
			set
			{
				_secType = value;
				RaisePropertyChanged("SecType");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			// Copying the delegate to a local keeps a concurrent unsubscribe from turning it null
			// between the check and the call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Fields keep their defaults until set: Active is false, numeric fields are 0 and strings
		/// are null.
		/// </summary>
		public Securities()
		{
		}
	}
}
