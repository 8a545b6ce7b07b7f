using System.Collections.Generic;
using CyleVia.Coding;
using CyleVia.Model.Connectivity;

namespace CyleVia
{
    /// <summary>
    /// Linear lookups by key. Each returns the first match in list order, or null when nothing
    /// matches. They throw if the list itself is null.
    /// </summary>
    public static class Utils
    {
        public static FastTemplate GetTemplate(this List<FastTemplate> tpls, string name)
        {
            // Names are compared with ordinal, case-sensitive string equality.
            foreach (var tpl in tpls)
                if (tpl.tplName == name) return tpl;
            return null;
        }
        public static FastTemplate GetTemplate(this List<FastTemplate> tpls, int id)
        {
            foreach (var tpl in tpls)
                if (tpl.tplId == id) return tpl;
            return null;
        }
        public static Channel GetChannel(this List<Channel> channels, string id)
        {
            foreach(var channel in channels)
                if (channel.channelId == id)
                    return channel;
            return null;
        }
        public static Connection GetConnection(this List<Connection> connections, string id)
        {
            foreach (var connection in connections)
                if (connection.Id == id)
                    return connection;
            return null;
        }
    }
}
