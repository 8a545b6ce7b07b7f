/*
 * Declares an exception type derived from WebException that adds no members of its own.
 */
using System.Net;

namespace Adapter.CryptoMarket
{
    public class ApiException : WebException
    {
    }
}
