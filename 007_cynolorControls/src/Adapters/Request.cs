using System.Collections.Generic;
using System.Text;

namespace cynolor.Controls.Adapters
{
    /// <summary>
    /// Common shape for one service call. TTYPE is the result type that GetObjects maps the
    /// response to.
    /// </summary>
    public abstract class Request<TTYPE>
    {
        public abstract string ApiUrl { get; set; }

        public abstract string Target { get; }

        public abstract Dictionary<string, string> Headers { get; set; }

        public abstract Dictionary<string, object> BodyParameters { get; set; }

        public abstract Dictionary<string, object> UrlParameters { get; set; }

        /// <summary>
        /// Builds ApiUrl/Target?k1=v1&amp;k2=v2 with values appended unescaped, then drops the last
        /// character. That character is the trailing &amp; after the last pair, or the ? when there
        /// are no parameters. For example, "api" with target "x" and {a:1} gives "api/x?a=1".
        /// </summary>
        private string BuildUrl()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(ApiUrl + "/" + Target);
            stringBuilder.Append("?");
            // UrlParameters must not be null here, or the loop throws a NullReferenceException.
            foreach (string key in UrlParameters.Keys)
            {
                stringBuilder.Append(key + "=" + UrlParameters[key] + "&");
            }
            string url = stringBuilder.ToString(0, stringBuilder.Length - 1);
            return url;
        }

        public Response Execute()
        {
            return null;
        }

        public abstract TTYPE GetObjects();

        public abstract string RequestMethod { get; set; }

        protected Request()
        {
        }
    }
}
