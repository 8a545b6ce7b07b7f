using System.Collections.Specialized;

namespace Adapter.CryptoMarket
{
    /// <summary>
    /// REST-клиент биржи
    /// </summary>
    public interface IApiClient
    {
        /// <summary>
        /// T is the answer type chosen by the caller; values and isJson may be omitted.
        /// </summary>
        T SendRequest<T>(EnumApiMethod httpMethod, string endpoint, NameValueCollection values = null, bool isJson = false);
    }
}
