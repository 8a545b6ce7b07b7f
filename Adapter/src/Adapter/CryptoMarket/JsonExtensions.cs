using System.Collections.Generic;
using Newtonsoft.Json;

namespace Adapter.Server.Classes
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Uses Json.NET default settings; a null dictionary gives the text "null".
        /// </summary>
        public static string ToJsonString(this Dictionary<string, object> value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
