using System.Collections.Generic;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XDE
{
    /// <summary>
    /// Trigger file (.xtg): per entity, the body of each event trigger, one sql element per
    /// engine.
    /// </summary>
    [XmlRoot("triggers")]
    public class triggers
    {
        [XmlElement("trigger")]
        public List<trigger> trigger { get; set; } = new List<trigger>();

        public static triggers LoadFromFile(string fileName)
        {
            return XmlFile.Load<triggers>(fileName);
        }

        public void SaveToFile(string fileName)
        {
            XmlFile.Save(this, fileName);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }

    public class trigger
    {
        [XmlAttribute]
        public string entity { get; set; }

        [XmlElement("afterDelete")]
        public List<sql> afterDelete { get; set; } = new List<sql>();

        [XmlElement("afterInsert")]
        public List<sql> afterInsert { get; set; } = new List<sql>();

        [XmlElement("afterUpdate")]
        public List<sql> afterUpdate { get; set; } = new List<sql>();

        [XmlElement("beforeDelete")]
        public List<sql> beforeDelete { get; set; } = new List<sql>();

        [XmlElement("beforeInsert")]
        public List<sql> beforeInsert { get; set; } = new List<sql>();

        [XmlElement("beforeUpdate")]
        public List<sql> beforeUpdate { get; set; } = new List<sql>();
    }

    /// <summary>SQL text for one engine; the text nodes are joined with new lines by the callers.</summary>
    public class sql
    {
        [XmlAttribute]
        public string engine { get; set; }

        [XmlText]
        public string[] Text { get; set; }
    }
}
