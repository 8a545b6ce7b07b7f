/*
 * Two bindable values, a blocking number and a blocking time; each setter stores a new value and
 * calls RaisePropertyChanged with its property name.
 */
using System;
using BelbeNor;

namespace ModulRiskManager.Models
{
	class RmBlockingListModel : ViewModelBase
	{
		private int _numberBlocking;
		private DateTime _dateTimeBlocking;

		public int NumberBlocking
		{
			get { return _numberBlocking; }
			set
			{
				// Assigning an equal value returns early, so no change is raised.
				if (_numberBlocking == value)
					return;
				_numberBlocking = value;
				RaisePropertyChanged("NumberBlocking");
			}
		}

		public DateTime DateTimeBlocking
		{
			get { return _dateTimeBlocking; }
			set
			{
				if (_dateTimeBlocking == value)
					return;
				_dateTimeBlocking = value;
				RaisePropertyChanged("DateTimeBlocking");
			}
		}
	}
}
