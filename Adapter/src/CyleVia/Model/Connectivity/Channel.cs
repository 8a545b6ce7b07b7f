/*
 * Holds one named channel of connections, built from a channel element: ParseXml reads its id and
 * label attributes and parses each connection child through Connection.ParseXml, keeping document
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using CyleVia.Common.MemberSerializer;

namespace CyleVia.Model.Connectivity {
    public class Channel {
        [Serialize]
        private String _id;
        public  String ID { get { return _id; } set { _id = value; } }

        [Serialize]
        private String _label;
        public  String Label { get { return _label; } set { _label = value; } }

        [Serialize(Order=10)]
        private List<Connection> _connections = new List<Connection>();
        public  List<Connection> Connections { get { return _connections; } set { _connections = value; } }

        /// <summary>
        /// Looks up a connection by exact, case-sensitive ID; with duplicate IDs the first in the
        /// list wins, and no match gives null.
        /// </summary>
        public Connection this[String id] { get { return _connections.FirstOrDefault(c => c.ID == id); } }

        public static Channel ParseXml(XmlElement xchannel) {
            Channel channel = new Channel();

            channel.ID = CyleVia.Utils.XML.DeserializeString(xchannel.GetAttribute("id"), "");
            channel.Label = CyleVia.Utils.XML.DeserializeString(xchannel.GetAttribute("label"), "");

            // Only direct connection children are selected, so connection elements nested deeper
            // are skipped.
            foreach (XmlNode node in xchannel.SelectNodes("connection")) {
                Connection cx = Connection.ParseXml((XmlElement)node);
                channel.Connections.Add(cx);
            }

            return channel;
        }
    }
}
