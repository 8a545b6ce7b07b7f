/*
 * Carries one row of a proxy IP test result: the exchange and request type that were tried, the
 * proxy's name, IP type, address and port, a speed value, the request and answer times, and the
 * returned text, result and error. Every property is a plain wrapper whose setter hands its
 * backing field to the base Set with a PropName key. Times are kept in two forms, as TimeSpan
 * values and as strings, and nothing in this class keeps the two in step.
 */
namespace Adapter.Model.CryptoProxy
{
    #region using directives

    using System;
    using BelbeNor;

    #endregion using directives

    public partial class CryptoProxyResultRequestTestIpModel : ViewModelBase
    {
        /// <summary>
        /// These are the TimeSpan forms of the request and answer times and are separate from the
        /// string fields below, so code that fills one form must fill the other itself.
        /// </summary>
        private TimeSpan _timeRequestDt;
        private TimeSpan _timeAnswertDt;
        private string _exchange;
        private string _typeRequest;
        private string _name;
        private string _typeIp;
        private string _ip;
        /// <summary>
        /// The port is held as text rather than a number, so any check or parsing has to happen
        /// wherever the value is set or read.
        /// </summary>
        private string _port;
        private int _speed;
        private string _timeRequest;
        private string _timeAnswer;
        private string _text;
        private string _result;
        private string _error;

        public TimeSpan TimeRequestDt
        {
            get { return _timeRequestDt; }
            set { this.Set(PropName.TimeRequestDt, ref _timeRequestDt, value); }
        }

        public TimeSpan TimeAnswertDt
        {
            get { return _timeAnswertDt; }
            set { this.Set(PropName.TimeAnswertDt, ref _timeAnswertDt, value); }
        }

        public string Exchange
        {
            get { return _exchange; }
            set { this.Set(PropName.Exchange, ref _exchange, value); }
        }

        public string TypeRequest
        {
            get { return _typeRequest; }
            set { this.Set(PropName.TypeRequest, ref _typeRequest, value); }
        }

        public string Name
        {
            get { return _name; }
            set { this.Set(PropName.Name, ref _name, value); }
        }

        public string TypeIp
        {
            get { return _typeIp; }
            set { this.Set(PropName.TypeIp, ref _typeIp, value); }
        }

        public string Ip
        {
            get { return _ip; }
            set { this.Set(PropName.Ip, ref _ip, value); }
        }

        public string Port
        {
            get { return _port; }
            set { this.Set(PropName.Port, ref _port, value); }
        }

        public int Speed
        {
            get { return _speed; }
            set { this.Set(PropName.Speed, ref _speed, value); }
        }

        public string TimeRequest
        {
            get { return _timeRequest; }
            set { this.Set(PropName.TimeRequest, ref _timeRequest, value); }
        }

        public string TimeAnswer
        {
            get { return _timeAnswer; }
            set { this.Set(PropName.TimeAnswer, ref _timeAnswer, value); }
        }

        public string Text
        {
            get { return _text; }
            set { this.Set(PropName.Text, ref _text, value); }
        }

        public string Result
        {
            get { return _result; }
            set { this.Set(PropName.Result, ref _result, value); }
        }

        /// <summary>
        /// Error sits beside Result, and nothing here prevents both from being set or requires
        /// either one.
        /// </summary>
        public string Error
        {
            get { return _error; }
            set { this.Set(PropName.Error, ref _error, value); }
        }
    }
}
