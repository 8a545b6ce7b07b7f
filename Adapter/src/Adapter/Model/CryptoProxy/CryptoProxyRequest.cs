/*
 * Records the outcome of one request made through a proxy: whether it succeeded, the text it
 * returned, when it was sent and answered, and a speed figure. Every value reaches its field only
 * through the base Set with a PropName key.
 */
namespace Adapter.Model.CryptoProxy
{
    #region using directives

    using System;
    using BelbeNor;

    #endregion using directives

    public class CryptoProxyRequest : ViewModelBase
    {
        private bool _succeses;
        private string _result;
        private DateTime _timeRequest;
        private DateTime _timeAnswer;
        private double _speedRequest;

        public bool Succeses
        {
            get { return _succeses; }
            set { this.Set(PropName.Succeses, ref _succeses, value); }
        }

        public string Result
        {
            get { return _result; }
            set { this.Set(PropName.Result, ref _result, value); }
        }

        public DateTime TimeRequest
        {
            get { return _timeRequest; }
            // The key passed here is PropName.WhenRequest, and in TimeAnswer it is
            // PropName.WhanAnswer, so neither key is spelled like its property; keep each pairing
            // when renaming either side.
            set { this.Set(PropName.WhenRequest, ref _timeRequest, value); }
        }

        public DateTime TimeAnswer
        {
            get { return _timeAnswer; }
            set { this.Set(PropName.WhanAnswer, ref _timeAnswer, value); }
        }

        public double SpeedRequest
        {
            get { return _speedRequest; }
            set { this.Set(PropName.SpeedRequest, ref _speedRequest, value); }
        }
    }
}
