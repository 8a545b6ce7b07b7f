/*
 * Loads the whole connectivity tree from XML text or a file path; both routes end in LoadXml,
 * which reads the root configuration element's environment and updated attributes and builds each
 * channel through Channel.ParseXml. It then makes a second pass over each channel's connection
 * elements to copy receiver settings onto the Connection objects already created. Channel and
 * connection lookups by ID return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using CyleVia.Common.MemberSerializer;

namespace CyleVia.Model.Connectivity {
    public class Configuration {
        [Serialize]
        private String _environment;
        public  String Environment { get { return _environment; } set { _environment = value; } }

        [Serialize]
        private String _updated = "Unknown";
        public  String Updated { get { return _updated; } set { _updated = value; } }

        [Serialize(Order=10)]
        private List<Channel> _channels = new List<Channel>();
        public  List<Channel> Channels { get { return _channels; } set { _channels = value; } }

        public Channel this[String id] { get { return _channels.FirstOrDefault(c => c.ID == id); } }

        /// <summary> Период опроса сокетов рыночных данных </summary>
        private int _intervalMilliseconds = 100;
        /// <summary>
        /// Unlike the other fields this one has no Serialize mark, and LoadXml never sets it, so it
        /// stays 100 unless a caller assigns it.
        /// </summary>
        public  int IntervalMilliseconds { get { return _intervalMilliseconds; } set { _intervalMilliseconds = value; } }

        public static Configuration LoadFromXml(String xml) {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return LoadXml(doc);
        }

        public static Configuration LoadFromFile(String path) {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return LoadXml(doc);
        }

        public static Configuration LoadXml(XmlDocument doc) {

            Configuration conf = new Configuration();
            // Both root attributes are required: a missing one makes GetNamedItem return null and
            // the Value read throw.
            conf.Environment = CyleVia.Utils.XML.DeserializeString(doc.SelectSingleNode("/configuration").Attributes.GetNamedItem("environment").Value,"Unknown");
            // updated is parsed as an integer and stored back as text, so the "Unknown" field
            // default is replaced here; updated="42" gives "42".
            conf.Updated = CyleVia.Utils.XML.DeserializeInteger(doc.SelectSingleNode("/configuration").Attributes.GetNamedItem("updated").Value, 0).ToString();

            foreach (XmlNode node in doc.SelectNodes("/configuration/channel")) {
                // Channel.ParseXml already adds one Connection per connection element, in the same
                // order, so the loop below fills in that Connection instead of adding another.
                var channel = Channel.ParseXml((XmlElement)node);;
                conf.Channels.Add(channel);

                int index = 0;
                foreach ( XmlNode nodecx in node.SelectNodes("connection")) {
                    // Both passes select the connection children of the same node, so index stays
                    // within the list Channel.ParseXml built.
                    Connection cx = channel.Connections[index++];

                    // type, typeName and protocol are read from the receiver element; a later
                    // receiver child overwrites earlier values, and a
                    // connection with no receiver keeps them null.
                    foreach (XmlNode noderec in nodecx.SelectNodes("receiver")) {
                        // Each receiver needs type, typeName and protocol children; a missing one
                        // makes SelectSingleNode return null and the InnerText read throw.
                        cx.Type = CyleVia.Utils.XML.DeserializeString(noderec.SelectSingleNode("type").InnerText, "");
                        cx.TypeName = CyleVia.Utils.XML.DeserializeString(noderec.SelectSingleNode("typeName").InnerText, "");
                        cx.Protocol = CyleVia.Utils.XML.DeserializeString(noderec.SelectSingleNode("protocol").InnerText, "");
                    }
                }
            }

            return conf;
        }
    }
}
