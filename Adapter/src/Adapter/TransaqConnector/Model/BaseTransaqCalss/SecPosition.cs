/*
 * Holds one position record as settable properties that each store a value in a backing field and
 * then raise PropertyChanged with the property's name. No property is computed from another, so
 * the whole record is filled by outside setters, and listeners get one notification per assignment
 * in the order the setters run. The class also implements IPositionShares and IPos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelbeNor.Table;

namespace Adapter.TransaqConnector.Model.BaseTransaqCalss
{
	public class SecPosition : INotifyPropertyChanged, IPositionShares, IPos
	{
		private int _secid;

		private int _market;

		private string _symbol;

		private string _register;

		private string _clientCode;

		private string _account;

		private string _nameSymbol;

		private double _enterOst;

		private double _saldomin;

		private double _bought;

		private double _sold;

		private double _balance;

		private double _ordbuy;

		private double _ordsell;

		private Dictionary<string, object> _dicValue;

		private DateTime _lastTimeUpdate;

		public Dictionary<string, object> DicValue
		{
			get
			{
				return _dicValue;
			}
			set
			{
				// Only replacing the dictionary reference raises a notification; adding, removing
				// or changing entries in the dictionary already held raises nothing.
				_dicValue = value;
				RaisePropertyChanged("DicValue");
			}
		}

		public int Secid
		{
			get
			{
				return _secid;
			}
			set
			{
				// Setters assign and notify without comparing to the old value, so writing the
				// same number again still raises PropertyChanged.
				_secid = value;
				// Listeners learn which property changed only from this string, so it has to be
				// renamed together with the property.
				RaisePropertyChanged("Secid");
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

		public string Symbol
		{
			get
			{
				return _symbol;
			}
			set
			{
				_symbol = value;
				RaisePropertyChanged("Symbol");
			}
		}

		public string Register
		{
			get
			{
				return _register;
			}
			set
			{
				_register = value;
				RaisePropertyChanged("Register");
			}
		}

		public string Account
		{
			get
			{
				return _account;
			}
			set
			{
				_account = value;
				RaisePropertyChanged("Account");
			}
		}

		public string ClientCode
		{
			get
			{
				return _clientCode;
			}
			set
			{
				_clientCode = value;
				RaisePropertyChanged("ClientCode");
			}
		}

		public string NameSymbol
		{
			get
			{
				return _nameSymbol;
			}
			set
			{
				_nameSymbol = value;
				RaisePropertyChanged("NameSymbol");
			}
		}

		public double EnterOst
		{
			get
			{
				return _enterOst;
			}
			set
			{
				_enterOst = value;
				RaisePropertyChanged("EnterOst");
			}
		}

		public double Saldomin
		{
			get
			{
				return _saldomin;
			}
			set
			{
				_saldomin = value;
				RaisePropertyChanged("Saldomin");
			}
		}

		public double Bought
		{
			get
			{
				return _bought;
			}
			set
			{
				_bought = value;
				RaisePropertyChanged("Bought");
			}
		}

		public double Sold
		{
			get
			{
				return _sold;
			}
			set
			{
				_sold = value;
				RaisePropertyChanged("Sold");
			}
		}

		public double Balance
		{
			get
			{
				return _balance;
			}
			set
			{
				_balance = value;
				RaisePropertyChanged("Balance");
			}
		}

		public double Ordbuy
		{
			get
			{
				return _ordbuy;
			}
			set
			{
				_ordbuy = value;
				RaisePropertyChanged("Ordbuy");
			}
		}

		public double Ordsell
		{
			get
			{
				return _ordsell;
			}
			set
			{
				_ordsell = value;
				RaisePropertyChanged("Ordsell");
			}
		}

		public DateTime LastTimeUpdate
		{
			get
			{
				return _lastTimeUpdate;
			}
			set
			{
				// No other setter touches this timestamp; whoever updates the figures must set it
				// too, or it stays at its default.
				_lastTimeUpdate = value;
				RaisePropertyChanged("LastTimeUpdate");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			// The handler is copied first so a subscriber removed between the null check and the
			// call cannot cause a call on a null delegate.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Nothing is initialised: numbers start at 0, strings and DicValue at null, and
		/// LastTimeUpdate at DateTime.MinValue.
		/// </summary>
		public SecPosition()
		{
		}
	}
}
