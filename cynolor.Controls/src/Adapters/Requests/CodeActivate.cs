/*
 * A Request<bool> that sends an activation code as a URL parameter to the activate target, at the
 * address Constants holds when the instance is constructed.
 */
using cynolor.Controls.Adapters;
using System.Collections.Generic;

namespace cynolor.Controls.Adapters.Requests
{
    public class CodeActivate : Request<bool>
    {
        private string requestMethod;

        private readonly string target;

        private Dictionary<string, string> headers;

        private Dictionary<string, object> bodyParameters;

        private Dictionary<string, object> urlParameters;

        private string apiUrl;

        public override string ApiUrl
        {
            get
            {
                return apiUrl;
            }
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
        /// Returns true without reading Response, so the outcome of the call must be judged from
        /// the Response that Execute returns.
        /// </summary>
        public override bool GetObjects()
        {
            return true;
        }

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

        /// <summary>
        /// Takes the activation code that the request carries to the service (activate?code=...).
        /// </summary>
        public CodeActivate(string code)
        {
            // The address is copied at construction, so changing Constants.Url later does not
            // affect an existing instance.
            apiUrl = Constants.GetUrl();
            target = "activate";
            // A null code becomes empty, and the value is escaped here because BuildUrl appends
            // values unescaped; e.g. code "ab c" gives activate?code=ab%20c. Headers and body stay
            // null, so Execute sends neither.
            urlParameters = new Dictionary<string, object> { { "code", System.Uri.EscapeDataString(code ?? "") } };
        }
    }
}
