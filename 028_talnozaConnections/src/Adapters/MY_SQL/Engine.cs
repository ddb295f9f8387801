using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using MySqlConnector;
using DA = talnoza.Data.DataAccess;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// MariaDB/MySQL engine. Its properties are id/value pairs, as in the devkron server file:
    /// server, port, user, password and schema (the DefaultSchema); any other id is passed to the
    /// connection string as a MySqlConnector option. The SQL dictionary starts empty.
    /// </summary>
    public class Engine : DA.Engine
    {
        private readonly Dictionary<string, string> props = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Engine()
        {
            initEngine("MY_SQL", "<sqldic/>", 1);
        }

        public override bool ShowDesigner()
        {
            return false;
        }

        /// <summary>
        /// Reads every &lt;property id="" value=""/&gt; of the text, wherever it stands.
        /// </summary>
        public override void SetProperties(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (XmlElement p in doc.GetElementsByTagName("property"))
                d[p.GetAttribute("id")] = p.GetAttribute("value");
            FromDictionary(d);
        }

        public override string GetProperties()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings st = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlWriter w = XmlWriter.Create(sb, st))
            {
                w.WriteStartElement("properties");
                foreach (KeyValuePair<string, string> kv in props)
                {
                    if (string.Equals(kv.Key, "schema", StringComparison.OrdinalIgnoreCase)) continue;
                    w.WriteStartElement("property");
                    w.WriteAttributeString("id", kv.Key);
                    w.WriteAttributeString("value", kv.Value);
                    w.WriteEndElement();
                }
                w.WriteStartElement("property");
                w.WriteAttributeString("id", "schema");
                w.WriteAttributeString("value", DefaultSchema ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        public override void FromDictionary(Dictionary<string, string> Dic)
        {
            props.Clear();
            foreach (KeyValuePair<string, string> kv in Dic) props[kv.Key] = kv.Value;
            string s;
            if (props.TryGetValue("schema", out s)) DefaultSchema = s;
        }

        /// <summary>
        /// No database is named here: Access.setDB selects it, so a connection can also create
        /// its database.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                MySqlConnectionStringBuilder b = new MySqlConnectionStringBuilder();
                b.Server = "127.0.0.1";
                b.AllowUserVariables = true;
                b.CharacterSet = "utf8mb4";
                b.ConvertZeroDateTime = true;
                foreach (KeyValuePair<string, string> kv in props)
                {
                    switch (kv.Key.ToLowerInvariant())
                    {
                        case "schema": break;
                        case "server": b.Server = kv.Value; break;
                        case "port": b.Port = uint.Parse(kv.Value); break;
                        case "user": b.UserID = kv.Value; break;
                        case "password": b.Password = kv.Value; break;
                        default: b[kv.Key] = kv.Value; break;
                    }
                }
                return b.ConnectionString;
            }
        }
    }
}
