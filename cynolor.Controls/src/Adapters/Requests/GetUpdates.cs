/*
 * Requests the list of available program versions with a GET to the update address. The
 * constructor requires a non-empty version string and sets the method, ApiUrl from
 * Constants.GetUrlUpdate and a form-encoded content type. Once a response is present, GetObjects
 * reads its text as JSON and turns the first entry of the objects array into a Version. Any
 * failure there gives null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using cynolor.Controls.sourse;
using Version = cynolor.Controls.sourse.Version;

namespace cynolor.Controls.Adapters.Requests
{
    /// <summary>
    /// Version here is the project's own class through the alias above, not the System.Version that
    /// using System would also bring in.
    /// </summary>
    public class GetUpdates : Request<List<Version>>
    {
        private string command = "versions";

        private readonly string _Version;

        private Dictionary<string, string> _Headers;
        private Dictionary<string, object> _BodyParameters;
        private Dictionary<string, object> _UrlParameters;
        private string _RequestMethod;

        public override string ApiUrl { get; set; }
        public override string Target { get { return "Update"; } }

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

        public override List<Version> GetObjects()
        {
            List<Version> Versions = new List<Version>();
            try
            {
                dynamic d = JsonConvert.DeserializeObject(Response.GetResponseContent(Response));
                // Only the first element is taken: for {"objects":[A,B]} the list holds A alone.
                // An empty or missing objects array throws and ends in the catch.
                Versions.Add(((JToken)d["objects"][0]).ToObject<Version>());
                return Versions;
            }
            catch
            {
                // Any failure gives null rather than an empty list, including a missing response,
                // bad JSON or a shape that does not map onto Version.
                return null;
            }
        }

        public override string RequestMethod
        {
            get { return _RequestMethod; }
            set { _RequestMethod = value; }
        }

        public GetUpdates(string version)
        {
            if (string.IsNullOrEmpty(version))
                throw new ArgumentFormatException(this, "_Version");

            Method = Enums.RequestMethod.GET;

            _Version = version;

            ApiUrl = Constants.GetUrlUpdate();

            Headers = new Dictionary<string, string>
                      {
                          { "Content-Type", "application/x-www-form-urlencoded" }
                      };
        }
    }
}
