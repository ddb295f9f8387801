using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XDE
{
    public enum t_cardinality
    {
        datatable,
        scalar,
        void_exec
    }

    /// <summary>
    /// Query service (.service with root queryDef): the SQL per engine, what it returns, the
    /// permission it needs and whether it needs a session (true when not given).
    /// </summary>
    [XmlRoot("queryDef")]
    public class queryDef
    {
        [XmlAttribute, DefaultValue(true)]
        public bool authentication { get; set; } = true;

        [XmlAttribute]
        public string permission { get; set; }

        [XmlAttribute]
        public t_cardinality cardinality { get; set; }

        [XmlElement("sql")]
        public List<sql> sql { get; set; } = new List<sql>();

        public static queryDef Deserialize(string xml)
        {
            return XmlFile.Deserialize<queryDef>(xml);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }
}
