/*
 * A Request<object> whose address, target, headers and parameters come only from its own private
 * fields; the base Execute sends whatever those fields hold, and GetObjects gives nothing back.
 */
using cynolor.Controls.Adapters;
using System.Collections.Generic;

namespace cynolor.Controls.Adapters.Requests
{ 
    public class CheckSession : Request<object>
    {
        /// <summary>
        /// Readonly and without a setter, so only a constructor of this class can give the target a
        /// value.
        /// </summary>
        private readonly string target;

        private Dictionary<string, string> headers;

        private Dictionary<string, object> bodyParameters;

        private Dictionary<string, object> urlParameters;

        private string apiUrl;

        private string requestMethod;

        public override string ApiUrl
        {
            get
            {
                return apiUrl;
            }
            // The setter discards the assigned value, so ApiUrl keeps returning the apiUrl field;
            // the other setters below behave the same way.
            set
            {
            }
        }

        public override string Target
        {
            get
            {
                return target;
            }
        }

        public override Dictionary<string, string> Headers
        {
            get
            {
                return headers;
            }
            set
            {
            }
        }

        public override Dictionary<string, object> BodyParameters
        {
            get
            {
                return bodyParameters;
            }
            set
            {
            }
        }

        public override Dictionary<string, object> UrlParameters
        {
            get
            {
                return urlParameters;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns null without reading Response.
        /// </summary>
        public override object GetObjects()
        {
            return null;
        }

        /// <summary>
        /// Execute sends with the base Method property; this string is not used for the HTTP verb.
        /// </summary>
        public override string RequestMethod
        {
            get
            {
                return requestMethod;
            }
            set
            {
            }
        }

        public CheckSession(string header, Dictionary<string, object> parameters, string command)
        {
        }
    }
}
