/*
 * Pairs one TradesOpen trade with its ParamOfTransactionModel parameters and a RepeatId string. No
 * constructor sets anything, so all three properties start as null until a caller assigns them.
 */
using DralaTec.Model.OrderAndStopOrderModels;

namespace Adapter.Model
{
    public class TranactionTradeModel
    {
        private TradesOpen _trade;
        private ParamOfTransactionModel _paramTransaction;
        private string _repeatId;

        public TradesOpen Trade
        {
            get { return _trade; }
            set { _trade = value; }
        }

        public ParamOfTransactionModel ParamTransaction
        {
            get { return _paramTransaction; }
            set { _paramTransaction = value; }
        }

        public string RepeatId
        {
            get { return _repeatId; }
            set { _repeatId = value; }
        }

        public TranactionTradeModel()
        {
            
        }
    }

}
