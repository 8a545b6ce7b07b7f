/*
 * Builds the request object for a license query on the shared Request pipeline. The constructor
 * rejects an empty command and points ApiUrl at the general address from Constants.GetUrl. It then
 * passes the caller's parameters on as URL parameters and sets a form-encoded content type.
 * GetObjects returns null, so this request yields no parsed result whatever the server answers.
 */
using System;
using System.Collections.Generic;
using cynolor.Controls.sourse;

namespace cynolor.Controls.Adapters.Requests
{
    /// <summary>
    /// GetLicense ignores its header and command apart from the empty check, so the request
    /// always targets the fixed path below.
    /// </summary>
    public class GetLicense : Request<object>
    {
        private readonly string kEY = "<API_KEY>";

        private Dictionary<string, string> _Headers;
        private Dictionary<string, object> _BodyParameters;
        private Dictionary<string, object> _UrlParameters;
        private string _Command;
        private string _RequestMethod;

        public override string ApiUrl { get; set; }
        public override string Target { get { return "licenses/6080"; } }

        public override Dictionary<string, string> Headers
        {
            get { return _Headers; }
            set { _Headers = value; }
        }

        public override Dictionary<string, object> BodyParameters
        {
            get { return _BodyParameters; }
            set { _BodyParameters = value; }
        }

        public override Dictionary<string, object> UrlParameters
        {
            get { return _UrlParameters; }
            set { _UrlParameters = value; }
        }

        /// <summary>
        /// Returns null whatever the response contains.
        /// </summary>
        public override object GetObjects()
        {
            return null;
        }

        public override string RequestMethod
        {
            get { return _RequestMethod; }
            set { _RequestMethod = value; }
        }

        /// <summary>
        /// A null or empty command throws ArgumentFormatException before ApiUrl, UrlParameters or
        /// Headers are set. The parameters dictionary is kept by reference, so later edits by the
        /// caller change what is sent.
        /// </summary>
        public GetLicense(string header, Dictionary<string, object> parameters, string command)
        {
            if (string.IsNullOrEmpty(command))
                throw new ArgumentFormatException(this, "command");

            ApiUrl = Constants.GetUrl();
            // The licensing parameters go into the URL; Method and body stay unset.
            UrlParameters = parameters;

            Headers = new Dictionary<string, string>
                      {
                          { "Content-Type", "application/x-www-form-urlencoded" }
                      };
        }

    }
}
