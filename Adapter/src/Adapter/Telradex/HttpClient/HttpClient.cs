/*
 * Exposes a static Instance property and a syncGET method, both returning null, plus a static lock
 * object.
 */
using System.Net.Http;

namespace Adapter.Telradex.HttpClient
{
    public class HttpClient
    {
        static object _lock;

        static HttpClient _instance;


        public static HttpClient Instance
        {
            get { return null; }
        }

        static HttpClient()
        {
            // The static constructor runs once per type, so _lock is set before any member
            // executes.
            _lock = new object();
        }

        public string syncGET(string url)
        {
            return null;
        }
    }
}
