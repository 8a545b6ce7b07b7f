/*
 * Records one failed proxy request: the exchange it went to, the message, and when it was sent and
 * answered. Values are stored as given, and nothing orders TimeRequest before TimeAnswer or checks
 * for null.
 */
using System;
#pragma warning disable 169
#pragma warning disable 414

namespace Adapter.Model.CryptoProxy 
{
    public class CryptoproxyError
    {
        public string Exchange
        {
            get { return _exchange; }
            set { _exchange = value; }
        }

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        public DateTime TimeRequest
        {
            get { return _timeRequest; }
            set { _timeRequest = value; }
        }

        public DateTime TimeAnswer
        {
            get { return _timeAnswer; }
            set { _timeAnswer = value; }
        }

        #region Fields

        private string _exchange;
        private string _msg;
        private DateTime _timeRequest;
        private DateTime _timeAnswer;

        #endregion
    }
}
