/*
 * A Request<List<License>> built with no arguments, whose URL, headers and body come only from its
 * private fields, since every overridden setter ignores its value.
 */
using cynolor.Controls.Adapters;
using cynolor.Controls.sourse;
using System.Collections.Generic;

namespace cynolor.Controls.Adapters.Requests
{
    public class GetCurrentLicenses : Request<List<License>>
    {
        private string requestMethod;

        /// <summary>
        /// Set nowhere but a constructor, as it is readonly; BuildUrl places it after ApiUrl and a
        /// slash.
        /// </summary>
        private readonly string target;

        private Dictionary<string, string> headers;

        private Dictionary<string, object> bodyParameters;

        private string apiUrl;

        private Dictionary<string, object> urlParameters;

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
        /// Returns null rather than building licenses from Response, so callers get no list from
        /// this method.
        /// </summary>
        public override List<License> GetObjects()
        {
            return null;
        }

        /// <summary>
        /// Independent of the base Method property, which alone decides the verb that Execute
        /// sends.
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

        /// <summary>
        /// The body is empty, so the fields keep their default values.
        /// </summary>
        public GetCurrentLicenses()
        {

        }
    }
}
