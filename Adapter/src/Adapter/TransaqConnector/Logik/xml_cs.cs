using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Adapter.TransaqConnector.Logik
{
    /// <summary>
    /// Чтение ответов коннектора: элемент XML в объект его класса
    /// </summary>
    internal static class xml_cs
    {
        /// <summary>
        /// Shared settings: DTDs are refused and no external resources are resolved.
        /// </summary>
        public static readonly XmlReaderSettings setting = new XmlReaderSettings
        {
            IgnoreWhitespace = true,
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null
        };

        /// <summary>
        /// Serializers built with a custom root are not cached by the framework, and each one
        /// generates an assembly, so they are kept here.
        /// </summary>
        private static readonly Dictionary<string, XmlSerializer> Serializers = new Dictionary<string, XmlSerializer>();

        public static TextReader XmlReaderFromString(string data)
        {
            return new StringReader(data);
        }

        /// <summary>
        /// Читает текущий элемент целиком (с вложенными); читатель остается на его конце
        /// </summary>
        public static T FromXmlReader<T>(XmlReader reader)
        {
            // The reader must be on the element's start tag. The same type under another element
            // name gets its own serializer, e.g. key "…OrderTrCon|order".
            var key = typeof(T).FullName + "|" + reader.Name;
            XmlSerializer serializer;
            // The lock guards only the dictionary; deserialization runs outside it.
            lock (Serializers)
            {
                if (!Serializers.TryGetValue(key, out serializer))
                {
                    serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(reader.Name));
                    Serializers.Add(key, serializer);
                }
            }
            // ReadSubtree keeps the serializer within the current element. Disposing it moves the
            // reader to the element's end.
            using (var subtree = reader.ReadSubtree())
            {
                return (T)serializer.Deserialize(subtree);
            }
        }
    }
}
