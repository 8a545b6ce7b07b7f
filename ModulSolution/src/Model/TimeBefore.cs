/*
 * Holds a start/end time range, a count, a close time and a description. Only CloseTime and
 * Description raise PropertyChanged, and only when the value actually changes. TimeStart, TimeEnd
 * and Count change without any notification.
 */
using BelbeNor;
using System;
using DralaTec.Model;

namespace ModulSolution.Model
{
   public class TimeBefore: ViewModelBase
    {
        DateTime _timeStart;
        public DateTime TimeStart 
        {
            get { return _timeStart; }
            set
            {
                _timeStart = value;
            }
        }
        public DateTime TimeEnd { get; set; }

        public int Count { get; set; }

        DateTime _closeTime;
        public DateTime CloseTime
        {
            get { return _closeTime; }
            set
            {
                // This guard suppresses repeat notifications. Setting the same CloseTime twice
                // raises PropertyChanged only once.
                if (_closeTime != value)
                {
                    _closeTime = value;
                    this.OnPropertyChanged(() => this.CloseTime);
                }
            }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    this.OnPropertyChanged(() => this.Description);
                }
            }
        }

    }
}
