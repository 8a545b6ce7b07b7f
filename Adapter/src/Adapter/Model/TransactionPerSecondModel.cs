/*
 * Groups a list of TranactionTradeModel entries sent to one named terminal. It also holds two
 * start timestamps, a transaction count and an error string.
 */
using System;
using System.Collections.Generic;

namespace Adapter.Model
{
    /// <summary>
    /// The default constructor leaves TransactionList null, so callers must assign a list before
    /// adding trades to it.
    /// </summary>
    public class TransactionPerSecondModel
    {
        private List<TranactionTradeModel> _transactionList;
        /// <summary>
        /// Both start times default to DateTime.MinValue until they are set.
        /// </summary>
        private DateTime _startTimeTransactionLocalTime;
        private DateTime _startTimeTransaction;

        private string _nameTerminal;
        private int _repetitions;
        private string _errorTransaction;

        public List<TranactionTradeModel> TransactionList
        {
            get { return _transactionList; }
            set { _transactionList = value; }
        }

        public DateTime StartTimeTransactionLocalTime
        {
            get { return _startTimeTransactionLocalTime; }
            set { _startTimeTransactionLocalTime = value; }
        }

        public DateTime StartTimeTransaction
        {
            get { return _startTimeTransaction; }
            set { _startTimeTransaction = value; }
        }

        public string NameTerminal
        {
            get { return _nameTerminal; }
            set { _nameTerminal = value; }
        }

        /// <summary>
        /// CountTransaction reads and writes the _repetitions field, so the count and the field are
        /// the same value under two names.
        /// </summary>
        public int CountTransaction
        {
            get { return _repetitions; }
            set { _repetitions = value; }
        }

        public string ErrorTransaction
        {
            get { return _errorTransaction; }
            set { _errorTransaction = value; }
        }
        public TransactionPerSecondModel()
        {
       
        }
    }
}
