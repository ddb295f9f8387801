using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.Kron
{
    /// <summary>
    /// Server file of devkron (server.devkron): the storage connection (db), the master password,
    /// the applications with their service-pack assemblies, the database servers and the
    /// qnames whose ad-hoc SQL (select_scalar/select_rows) is unlocked.
    /// </summary>
    [XmlRoot("devkron")]
    public class devkron
    {
        /// <summary>QName of the storage database that holds the connections (empty: local storage).</summary>
        [XmlAttribute]
        public string db { get; set; }

        /// <summary>MD5 (hex, lower case) of the master password, valid for every application.</summary>
        [XmlAttribute]
        public string pwd { get; set; }

        [XmlElement("app")]
        public List<t_app> app { get; set; } = new List<t_app>();

        [XmlElement("server")]
        public List<t_server> server { get; set; } = new List<t_server>();

        [XmlElement("queryUnlock")]
        public List<t_query> queryUnlock { get; set; } = new List<t_query>();

        public static devkron LoadFromFile(string fileName)
        {
            return XmlFile.Load<devkron>(fileName);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }

    public class t_app
    {
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>MD5 (hex, lower case) of the application password.</summary>
        [XmlAttribute]
        public string pwd { get; set; }

        /// <summary>QName whose sessions may be taken over (get_alternative_id).</summary>
        [XmlAttribute]
        public string AlternativeIdSource { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool EnableSupplantId { get; set; }

        [XmlElement("assembly")]
        public List<t_assembly> assembly { get; set; } = new List<t_assembly>();
    }

    /// <summary>A service-pack library of an application, named by id in the .service files.</summary>
    public class t_assembly
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string file { get; set; }
    }

    public class t_server
    {
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>Engine name (MY_SQL, ...).</summary>
        [XmlAttribute]
        public string engine { get; set; }

        [XmlAttribute]
        public string apps { get; set; }

        /// <summary>Connection properties handed to Engine.FromDictionary.</summary>
        [XmlElement("property")]
        public List<t_property> property { get; set; } = new List<t_property>();
    }

    public class t_property
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }

    public class t_query
    {
        /// <summary>Database@Application the entry applies to.</summary>
        [XmlAttribute]
        public string qname { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool unlock { get; set; }

        [XmlAttribute]
        public string permission { get; set; }

        /// <summary>User ids, comma separated.</summary>
        [XmlAttribute]
        public string users { get; set; }
    }
}
