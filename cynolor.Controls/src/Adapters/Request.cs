/*
 * Generic base for service calls: a subclass supplies the address, target, headers and parameters
 * through abstract properties, and Execute turns them into one HTTP exchange whose outcome is
 * stored and returned. GetObjects is where each subclass turns a result into its TTYPE.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace cynolor.Controls.Adapters
{
    public abstract class Request<TTYPE>
    {
        public abstract string ApiUrl { get; set; }

        public abstract string Target { get; }

        public abstract Dictionary<string, string> Headers { get; set; }

        public abstract Dictionary<string, object> BodyParameters { get; set; }

        public abstract Dictionary<string, object> UrlParameters { get; set; }

        /// <summary>
        /// Values are appended as given, without escaping, so a subclass must escape them itself.
        /// </summary>
        private string BuildUrl()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(ApiUrl + "/" + Target);
            stringBuilder.Append("?");
            if (UrlParameters != null)
            {
                foreach (string key in UrlParameters.Keys)
                {
                    stringBuilder.Append(key + "=" + UrlParameters[key] + "&");
                }
            }
            // Drops the last character, which is a trailing '&' or, with no parameters, the lone
            // '?': e.g. ApiUrl "a", Target "activate" and {code: x} give "a/activate?code=x", and
            // no parameters give "a/activate".
            string url = stringBuilder.ToString(0, stringBuilder.Length - 1);
            return url;
        }

        public Enums.RequestMethod Method { get; set; }

        /// <summary>
        /// The answer of the last Execute, read by GetObjects.
        /// </summary>
        public Response Response { get; private set; }

        /// <summary>
        /// Sends the request with its method, headers and form body. A server's refusal or an
        /// unreachable address comes back as a Response with Error set.
        /// </summary>
        public Response Execute()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BuildUrl());
                // The enum member's name is used verbatim as the HTTP verb.
                request.Method = Method.ToString();
                if (Headers != null)
                {
                    foreach (string key in Headers.Keys)
                    {
                        // Content-Type and Connection are set through their properties
                        if (key == "Content-Type")
                            request.ContentType = Headers[key];
                        else if (key == "Connection")
                            request.KeepAlive = Headers[key] == "keep-alive";
                        else
                            request.Headers[key] = Headers[key];
                    }
                }
                if (BodyParameters != null)
                {
                    // Form encoding: each value goes through Convert.ToString and is escaped, keys
                    // are not, and pairs are joined with '&'; the byte count must be set before
                    // the request stream is opened.
                    byte[] body = Encoding.UTF8.GetBytes(string.Join("&", BodyParameters.Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)))));
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Response = new Response { HttpStatus = (int)response.StatusCode, ResponseObject = response };
            }
            catch (Exception exception)
            {
                // Every exception is caught and wrapped, never rethrown, so callers inspect the
                // returned Response instead of catching.
                Response = new Response(exception);
            }
            return Response;
        }

        public abstract TTYPE GetObjects();

        public abstract string RequestMethod { get; set; }

        protected Request()
        {
        }
    }
}
