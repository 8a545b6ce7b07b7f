/*
 * Describes one connection and its two feeds. ParseXml fills only ID and the two feeds; TypeName,
 * Type and Protocol stay null here until Configuration.LoadXml sets them from the receiver
 * element. Ip and Port are never set during parsing, so they stay null and 0.
 */
using System;
using System.Xml;

using CyleVia.Common.MemberSerializer;

namespace CyleVia.Model.Connectivity {
    public class Connection {
        [Serialize(Order=1)]
        private String _id;
        public  String ID              { get { return _id;       } set { _id       = value; } }

        [Serialize(Order=2)]
        private String _typeName;
        public  String TypeName        { get { return _typeName; } set { _typeName = value; } }

        [Serialize(Order=3)]
        private String _type;
        public  String Type            { get { return _type;     } set { _type     = value; } }

        [Serialize(Order=4)]
        private String _protocol;
        public  String Protocol        { get { return _protocol; } set { _protocol = value; } }

                       
        /// <summary>
        /// FeedA and FeedB stay null when the connection has no feed element under a matching
        /// parent.
        /// </summary>
        [Serialize(Order=5)]
        private Feed   _feedA;
        public  Feed   FeedA           { get { return _feedA;    } set { _feedA    = value; } }
        [Serialize(Order=6)]
        private Feed   _feedB;
        public  Feed   FeedB           { get { return _feedB;    } set { _feedB    = value; } }

        [Serialize(Order=1000, Transient=true)]
        private String _ip;
        public  String Ip              { get { return _ip;   } set { _ip   = value; } }

        [Serialize(Order=1001, Transient=true)]
        private int    _port;
        public  int    Port            { get { return _port; } set { _port = value; } }

        public static Connection ParseXml(XmlElement xconnection) {
            Connection conn = new Connection();

            // GetAttribute yields an empty string when the id attribute is absent.
            conn.ID = CyleVia.Utils.XML.DeserializeString(xconnection.GetAttribute("id"), "");

            // Feed elements anywhere below this connection element are selected; a feed counts
            // as FeedA or FeedB when its parent element is named feedA or feedB.
            foreach (XmlNode node in xconnection.SelectNodes(".//feed")) {
                // The cast holds because the path selects only elements.
                XmlElement elnode = (XmlElement) node;
                // A feed whose parent is neither feedA nor feedB is ignored, and with several
                // feeds under feedA the last one parsed wins.
                if (elnode.ParentNode.Name == "feedA") {
                    conn.FeedA = Feed.ParseXml(elnode);
                }
                if (elnode.ParentNode.Name == "feedB") {
                    conn.FeedB = Feed.ParseXml(elnode);
                }
            }

            return conn;
        }
    }
}
