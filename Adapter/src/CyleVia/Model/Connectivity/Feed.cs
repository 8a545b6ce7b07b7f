/*
 * Holds one feed endpoint parsed from a feed element: id and sourceip come from attributes, ip and
 * port from child elements.
 */
using System;
using System.Xml;

using CyleVia.Common.MemberSerializer;

namespace CyleVia.Model.Connectivity {
    public class Feed {
        [Serialize(Order=1)]
        private String _id;
        public  String ID         { get { return _id;       } set { _id       = value; } }

        [Serialize(Order=2)]
        private String _sourceIp;
        public  String SourceIp   { get { return _sourceIp; } set { _sourceIp = value; } }

        [Serialize(Order=3)]
        private String _ip;
        public  String Ip         { get { return _ip;       } set { _ip       = value; } }

        [Serialize(Order=4)]
        private int    _port;
        public  int    Port       { get { return _port;     } set { _port     = value; } }

        public static Feed ParseXml(XmlElement xfeed) {
            Feed feed = new Feed();

            feed.ID = CyleVia.Utils.XML.DeserializeString(xfeed.GetAttribute("id"), "");
            feed.SourceIp = CyleVia.Utils.XML.DeserializeString(xfeed.GetAttribute("sourceip"), "");
            // The ip and port children are required; without one SelectSingleNode returns null and
            // the InnerText read throws, while absent id or sourceip attributes read as empty
            // strings.
            feed.Ip = CyleVia.Utils.XML.DeserializeString(xfeed.SelectSingleNode("ip").InnerText, "");
            // -1, not 0, is the fallback passed for the port.
            feed.Port = CyleVia.Utils.XML.DeserializeInteger(xfeed.SelectSingleNode("port").InnerText, -1);
            
            return feed;
        }
    }
}
