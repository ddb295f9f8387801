/*
 * Converts objects to indented XML text with XmlSerializer and back, and stores that text in
 * files. Save writes exactly what Serialize returns, and Load passes the file text to Deserialize.
 * Both forms therefore share one format: UTF-8 with no BOM and no xsi or xsd declarations on the
 * root.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace talnoza.Descriptors
{
    /// <summary>
    /// Reading and writing of the descriptor files (XmlSerializer, UTF-8 without BOM, indented,
    /// no xsi/xsd namespace declarations).
    /// </summary>
    internal static class XmlFile
    {
        /// <summary>
        /// A namespace set whose only entry maps the empty prefix to the empty namespace stops
        /// XmlSerializer from adding xmlns:xsi and xmlns:xsd to the root element.
        /// </summary>
        private static readonly XmlSerializerNamespaces NoNamespaces = CreateNoNamespaces();

        private static XmlSerializerNamespaces CreateNoNamespaces()
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            return ns;
        }

        public static string Serialize<T>(T obj)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is disposed before ToArray so that its buffered output has reached
                // the stream; otherwise the returned text could be cut short.
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                    new XmlSerializer(typeof(T)).Serialize(writer, obj, NoNamespaces);
                return new UTF8Encoding(false).GetString(stream.ToArray());
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            using (XmlReader xr = XmlReader.Create(reader))
                return (T)new XmlSerializer(typeof(T)).Deserialize(xr);
        }

        public static T Load<T>(string fileName)
        {
            // ReadAllText drops a leading byte order mark if one is present, so files saved with a
            // BOM load the same way.
            return Deserialize<T>(File.ReadAllText(fileName, Encoding.UTF8));
        }

        public static void Save<T>(T obj, string fileName)
        {
            File.WriteAllText(fileName, Serialize(obj), new UTF8Encoding(false));
        }
    }
}
