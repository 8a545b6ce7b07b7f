using System.IO;
using System.Xml.Serialization;

namespace StorageSys.Native
{
    /// <summary>
    /// Файлы настроек в XML
    /// </summary>
    public static class Files
    {
        public static readonly XmlFiles Serializer = new XmlFiles();
    }

    public class XmlFiles
    {
        /// <summary>
        /// Throws if the file is missing or its root element does not match T. A new serializer is
        /// built on every call.
        /// </summary>
        public T Load<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        public void Save(string path, object value)
        {
            // File.Create overwrites an existing file. The serializer type comes from the value,
            // so value must not be null.
            using (var stream = File.Create(path))
                new XmlSerializer(value.GetType()).Serialize(stream, value);
        }
    }
}
