using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XSP
{
    /// <summary>
    /// Method of a service pack (.service with root netservice): the assembly id of the
    /// application in server.devkron, the class and method, the parameters as "name:Type,..."
    /// (Bool, Short, Int, Long, Decimal, DateTime, otherwise passed as given) and the return
    /// kind (Entity, DataTable, otherwise ToString()).
    /// </summary>
    [XmlRoot("netservice")]
    public class netService
    {
        [XmlAttribute, DefaultValue(true)]
        public bool authentication { get; set; } = true;

        [XmlAttribute]
        public string permission { get; set; }

        [XmlAttribute]
        public string assembly { get; set; }

        [XmlAttribute]
        public string @namespace { get; set; }

        [XmlAttribute]
        public string @class { get; set; }

        [XmlAttribute]
        public string method { get; set; }

        [XmlAttribute]
        public string parameters { get; set; }

        [XmlAttribute]
        public string @return { get; set; }

        public static netService Deserialize(string xml)
        {
            return XmlFile.Deserialize<netService>(xml);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }
}
