/*
 * Represents one entry of a violation list as a bindable object with a number, a description text
 * and a timestamp; each setter stores a new value and calls RaisePropertyChanged only when it
 * differs from the current one.
 */
using System;
using BelbeNor;

namespace ModulRiskManager.Models
{
    internal class RmViolationListModel : ViewModelBase
    {
        private int _numberViolationList;
        private string _descriptionViolationList;
        private DateTime _dateTimeViolationList;

        public int NumberViolationList
        {
            get { return _numberViolationList; }
            set
            {
                if (_numberViolationList != value)
                {
                    _numberViolationList = value;
                    RaisePropertyChanged(() => NumberViolationList);
                }
            }
        }

        public string DescriptionViolationList
        {
            get { return _descriptionViolationList; }
            set
            {
                if (_descriptionViolationList != value)
                {
                    _descriptionViolationList = value;
                    RaisePropertyChanged(() => DescriptionViolationList);
                }
            }
        }

        public DateTime DateTimeViolationList
        {
            get { return _dateTimeViolationList; }
            set
            {
                // DateTime != compares ticks only, so a value with the same ticks but a different
                // Kind counts as equal and raises no notification.
                if (_dateTimeViolationList != value)
                {
                    _dateTimeViolationList = value;
                    RaisePropertyChanged(() => DateTimeViolationList);
                }
            }
        }

        /// <summary>
        /// Fields stay at their defaults: 0, null and DateTime.MinValue.
        /// </summary>
        public RmViolationListModel()
        {
        }
    }
}
