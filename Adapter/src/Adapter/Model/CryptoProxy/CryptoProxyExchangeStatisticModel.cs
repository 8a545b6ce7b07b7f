/*
 * Holds request history and statistics for one exchange as plain references: an undivided request
 * list, four lists split into common, glass, currency and tick requests, an error list, and one
 * statistic model per category. Every property is a bare get/set over its field, so lists and
 * models are shared by reference with whoever assigns or reads them. Nothing here creates them, so
 * each starts null until set.
 */
using System.Collections.Generic;
using BelbeNor;
using System.Windows.Controls;
#pragma warning disable 169
#pragma warning disable 414

namespace Adapter.Model.CryptoProxy 
{
    public class CryptoProxyExchangeStatisticModel : ViewModelBase
    {
        /// <summary>
        /// Undivided request list kept next to the four category lists; nothing in this class keeps
        /// it in step with them.
        /// </summary>
        private List<CryptoProxyRequest> _requestList;
        private List<CryptoProxyRequest> _commonRequest;
        private List<CryptoProxyRequest> _glassRequest;
        private List<CryptoProxyRequest> _currencyRequest;
        private List<CryptoProxyRequest> _tickRequest;
        /// <summary>
        /// Failed requests are kept as CryptoproxyError records, apart from the request lists.
        /// </summary>
        private List<CryptoproxyError> _errorsRequest;
        /// <summary>
        /// Each statistic model pairs with the request list of the same category; this class
        /// computes nothing from the lists itself.
        /// </summary>
        private CryptoProxyStatisticModel _commonCryptoProxyStatistic;
        private CryptoProxyStatisticModel _glassCryptoProxyStatistic;
        private CryptoProxyStatisticModel _currencyCryptoProxyStatistic;
        private CryptoProxyStatisticModel _tickCryptoProxyStatistic;

       public void Clear()
        {
            
        }

        #region Properties

        public CryptoProxyStatisticModel TickCryptoProxyStatistic
        {
            get { return _tickCryptoProxyStatistic; }
            set { _tickCryptoProxyStatistic = value; }
        }

        public CryptoProxyStatisticModel CurrencyCryptoProxyStatistic
        {
            get { return _currencyCryptoProxyStatistic; }
            set { _currencyCryptoProxyStatistic = value; }
        }

        public CryptoProxyStatisticModel GlassCryptoProxyStatistic
        {
            get { return _glassCryptoProxyStatistic; }
            set { _glassCryptoProxyStatistic = value; }
        }

        public CryptoProxyStatisticModel CommonCryptoProxyStatistic
        {
            get { return _commonCryptoProxyStatistic; }
            set { _commonCryptoProxyStatistic = value; }
        }

        public List<CryptoproxyError> ErrorsRequest
        {
            get { return _errorsRequest; }
            set { _errorsRequest = value; }
        }

        /// <summary>
        /// The setter swaps in the caller's list without copying it, so later edits by the caller
        /// show up here too.
        /// </summary>
        public List<CryptoProxyRequest> TickRequest
        {
            get { return _tickRequest; }
            set
            {
                _tickRequest = value;
            }
        }

        public List<CryptoProxyRequest> CurrencyRequest
        {
            get { return _currencyRequest; }
            set
            {
                _currencyRequest = value;
            }
        }

        public List<CryptoProxyRequest> GlassRequest
        {
            get { return _glassRequest; }
            set
            {
                _glassRequest = value;
            }
        }

        public List<CryptoProxyRequest> CommonRequest
        {
            get { return _commonRequest; }
            set
            {
                _commonRequest = value;
            }
        }

        public List<CryptoProxyRequest> RequestList
        {
            get { return _requestList; }
            set
            {
                _requestList = value;
            }
        }

        #endregion
    }
}
