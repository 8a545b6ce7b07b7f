// Stand-in for the update server: GET /Update answers the versions it holds as {"objects": [...]};
// a published version's file is served at its path (the version's DownloadUrl).
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json;

namespace LocalServers
{
    public class UpdateServer : HttpStandIn
    {
        /// <summary>Published versions (fields as the update client reads them).</summary>
        public List<object> Versions { get; } = new List<object>();

        /// <summary>Files of the published versions by path, e.g. "/files/Update_2.0.zip".</summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        protected override string Answer(string path, NameValueCollection query)
        {
            return path == "/Update" ? JsonConvert.SerializeObject(new { objects = Versions }) : null;
        }

        protected override byte[] AnswerBytes(string path, NameValueCollection query)
        {
            return Files.TryGetValue(path, out byte[] file) ? file : base.AnswerBytes(path, query);
        }
    }
}
