/*
 * Carries the settings for one request as a mutable bag: an exchange, a proxy setting, a target
 * URL, a request type and a history object, each a field behind a plain get/set with no checks.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Web;
using Adapter.Model.CryptoProxy;
using BelbeNor.Table.TableClass;

namespace Adapter.Model
{
	public class AsyncRequestCrypto
	{
		CryptoProxyExhange _exhange;
		public CryptoProxyExhange Exhange {
			get { return _exhange; }
			set { _exhange = value; }
		}
		
		CryptoProxySetting _crypto;

		public CryptoProxySetting Crypto {
			get { return _crypto; }
			set { _crypto = value; }
		}
		
		/// <summary>
		/// Both strings start empty rather than null, while history starts null.
		/// </summary>
		string _targetUrl = string.Empty;
		public string TargetUrl { get { return _targetUrl; } set { _targetUrl = value; } }
		
		string _typeRequest = string.Empty;
		public string TypeRequest { get { return _typeRequest; } set { _typeRequest = value; } }

		LoadHisrotyTick _history = null;
		public LoadHisrotyTick history {
			get {
				return _history;
			}
			set {
				_history = value;
			}
		}
		
		public AsyncRequestCrypto()
		{
		}
	}
}
