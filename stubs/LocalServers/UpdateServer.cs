// Stand-in for the update server: GET /Update answers the versions it holds as {"objects": [...]}.
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace LocalServers
{
    public class UpdateServer : HttpStandIn
    {
        /// <summary>Published versions (fields as the update client reads them).</summary>
        public List<object> Versions { get; } = new List<object>();

        protected override string Answer(string path, NameValueCollection query)
        {
            return path == "/Update" ? JsonConvert.SerializeObject(new { objects = Versions }) : null;
        }
    }
}
