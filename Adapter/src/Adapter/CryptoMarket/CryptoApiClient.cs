/*
 * Builds and sends HTTP requests to a remote API and returns the raw response text. SendRequest
 * maps the method enum to a verb and builds the URL, adding a query string for GET. When needAuth
 * is set, it lets DoSign add authentication. For POST it writes a JSON body, then reads the whole
 * response. The other virtual members are base defaults for subtypes: converting between symbols
 * and pairs, and reading errors out of responses. NvcToDictionary turns form values into the
 * dictionary that is serialized as the JSON body.
 */
namespace Adapter.CryptoMarket;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Net.Http;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

public abstract class CryptoApiClient : RequestCryptoAsync
{
    /// <summary>
    /// The base version changes nothing, so requests go out unsigned unless a subtype overrides it.
    /// It gets the request and the serialized POST body by reference, before any body bytes are
    /// written.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
    {
    }

    /// <summary>
    /// The base versions of both conversions return null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string ToSymbol(string pair)
    {
        return default;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string ToPair(string symbol)
    {
        return default;
    }

    /// <summary>
    /// The base version reports every response as an error, and the base GetError below gives no
    /// message for it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool ResponseWithError(object res)
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string GetError(object res)
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string SendRequest(EnumApiMethod httpMethod, string apiUrl, string endpoint, NameValueCollection values = null, bool needAuth = false, string pubKey = "", string secKey = "", bool isJson = false)
    {
        string result = null;
        // Every exception, including HTTP error statuses thrown by GetResponse, is caught, so
        // callers get null both on failure and when no URL is given; on failure the cause is left
        // in Error.
        try
        {
            // A null or empty base URL returns null without setting Error.
            if (string.IsNullOrEmpty(apiUrl))
            {
                return null;
            }

            string method;

            switch (httpMethod)
            {
                case EnumApiMethod.GET:
                    {
                        method = "GET";
                        break;
                    }

                case EnumApiMethod.POST:
                    {
                        method = "POST";
                        break;
                    }

                case EnumApiMethod.PUT:
                    {
                        method = "PUT";
                        break;
                    }

                case EnumApiMethod.DELETE:
                    {
                        method = "DELETE";
                        break;
                    }

                // Any verb other than the four handled ones returns null, and no request is made.
                default:
                    {
                        return null;
                    }
            }

            string url = apiUrl.TrimEnd('/') + "/" + Utils.UrlPath(endpoint.TrimStart('/'));
            if (httpMethod == EnumApiMethod.GET && values != null)
            {
                // Keys and values are joined as given, so symbol=BTC and limit=5 give
                // "?symbol=BTC&limit=5". For the other verbs, values are only used as a POST body.
                url = url + "?" + string.Join("&", values.AllKeys.Select(key => key + "=" + values[key]));
            }

            // This sets the TLS version for the whole process, not just for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var wReq = (HttpWebRequest)WebRequest.Create(url);
            wReq.Method = method;

            if (needAuth)
            {
                // For GET, PUT, DELETE, or a POST without values, DoSign receives an empty string
                // as the body.
                var json = string.Empty;
                if (method == "POST" && values != null)
                {
                    if (isJson)
                    {
                        // In JSON mode every value is a string and null becomes an empty string. A
                        // key holding several values comes back from the indexer joined by commas,
                        // so a=1 and a=2 give "1,2".
                        var toCnvrt = values.AllKeys.ToDictionary(key => key, key => (object)(values[key] ?? string.Empty));
                        json = JsonConvert.SerializeObject(toCnvrt);
                    }
                    else
                    {
                        // Any key equal to "id" in any case, with a non-blank value, is moved to a
                        // new key "id." plus a fresh GUID, and the original key is dropped. Blank
                        // ones stay. This edits the caller's collection, so the second pass below
                        // finds no such key left to move.
                        var ids =
                            values.AllKeys.Where(key => string.Equals("id", key, StringComparison.OrdinalIgnoreCase));
                        foreach (var id in ids)
                        {
                            var idValue = values[id];
                            if (string.IsNullOrWhiteSpace(idValue))
                            {
                                continue;
                            }
                            var key = "id." + Guid.NewGuid();
                            values[key] = idValue;
                            values.Remove(id);
                        }

                        var dict = NvcToDictionary(values ?? new NameValueCollection(), true);
                        if (dict != null)
                        {
                            json = JsonConvert.SerializeObject(dict);
                        }
                    }
                }

                // Signing runs before the body is written and the response is requested, while
                // headers can still be changed.
                DoSign(ref wReq, ref json, endpoint, pubKey, secKey);
            }

            // Non-JSON bodies are also serialized as JSON and sent with a JSON content type.
            // PUT and DELETE never send a body.
            if (httpMethod == EnumApiMethod.POST && values != null)
            {
                var json = string.Empty;
                if (isJson)
                {
                    var toCnvrt = values.AllKeys.ToDictionary(key => key, key => (object)(values[key] ?? string.Empty));
                    json = JsonConvert.SerializeObject(toCnvrt);
                }
                else
                {
                    var ids =
                        values.AllKeys.Where(key => string.Equals("id", key, StringComparison.OrdinalIgnoreCase));
                    foreach (var id in ids)
                    {
                        var idValue = values[id];
                        if (string.IsNullOrWhiteSpace(idValue))
                        {
                            continue;
                        }
                        var key = "id." + Guid.NewGuid();
                        values[key] = idValue;
                        values.Remove(id);
                    }

                    var dict = NvcToDictionary(values ?? new NameValueCollection(), true);
                    if (dict != null)
                    {
                        json = JsonConvert.SerializeObject(dict);
                    }
                }
                // ContentLength has to be set before GetRequestStream opens the stream; it cannot
                // be changed afterwards.
                var reqBodyBuff = Encoding.UTF8.GetBytes(json);
                wReq.ContentType = "application/json; charset=utf-8";
                wReq.ContentLength = reqBodyBuff.LongLength;
                var reqStream = wReq.GetRequestStream();
                reqStream.Write(reqBodyBuff, 0, reqBodyBuff.Length);
                reqStream.Close();
            }

            // GetResponse throws for error status codes, so result stays null and the message goes
            // to Error.
            using (var wReqResult = wReq.GetResponse())
            using (var sr = new StreamReader(wReqResult.GetResponseStream()))
                result = sr.ReadToEnd();
        }
        catch (Exception ex)
        {
            Error = ex.Message;
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Dictionary<string, object> NvcToDictionary(object nvc, bool handleMultipleValuesPerKey)
    {
        var result = new Dictionary<string, object>();
        foreach (string key in (nvc as NameValueCollection).Keys)
        {
            // A key with one value maps to a string and a key with several maps to a string array,
            // so a=1 and a=2 serialize as {"a":["1","2"]}. Otherwise the indexer's comma-joined
            // string is used.
            if (handleMultipleValuesPerKey)
            {
                string[] values = (nvc as NameValueCollection).GetValues(key);
                if (values.Length == 1)
                {
                    result.Add(key, values[0]);
                }
                else
                {
                    result.Add(key, values);
                }
            }
            else
            {
                result.Add(key, (nvc as NameValueCollection)[key]);
            }
        }

        return result;
    }
}
