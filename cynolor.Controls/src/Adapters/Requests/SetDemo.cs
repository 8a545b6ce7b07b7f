/*
 * Describes a request to put a product into demo mode at sdemo/{product} on the general address.
 * The constructor stores only the product and ApiUrl, so Method, Headers and both parameter sets
 * stay unset. GetObjects returns null, so no License is ever built from the answer.
 */
using System.Collections.Generic;
using cynolor.Controls.sourse;

namespace cynolor.Controls.Adapters.Requests
{
    public class SetDemo : Request<License>
    {
        private string command = "sdemo";

        private readonly string _Product;

        private Dictionary<string, string> _Headers;
        private Dictionary<string, object> _BodyParameters;
        private Dictionary<string, object> _UrlParameters;
        private string _RequestMethod;

        public override string ApiUrl { get; set; }
        /// <summary>
        /// The product is not checked. A null product formats as an empty string and gives
        /// "sdemo/", while a product "app" gives "sdemo/app".
        /// </summary>
        public override string Target { get { return string.Format("{0}/{1}", command, _Product); } }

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

        public override License GetObjects()
        {
            return null;
        }

        public override string RequestMethod
        {
            get { return _RequestMethod; }
            set { _RequestMethod = value; }
        }

        public SetDemo(string product)
        {
            _Product = product;
            ApiUrl = Constants.GetUrl();
        }
    }
}
