using System.Collections.Generic;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XSP
{
    /// <summary>Requests on an entity that a service pack grants, each behind a permission.</summary>
    public enum serviceType
    {
        entityRequest,
        insertRequest,
        updateRequest,
        deleteRequest
    }

    /// <summary>Service pack of an entity (.xsp, same name as its .xde): permission per request.</summary>
    [XmlRoot("servicePack")]
    public class servicePack
    {
        [XmlElement("service")]
        public List<t_service> service { get; set; } = new List<t_service>();

        public static servicePack LoadFromFile(string fileName)
        {
            return XmlFile.Load<servicePack>(fileName);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }

    public class t_service
    {
        [XmlAttribute]
        public serviceType type { get; set; }

        [XmlAttribute]
        public string permission { get; set; }
    }
}
