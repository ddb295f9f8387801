using System.Collections.Generic;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XDE
{
    /// <summary>
    /// Enumeration file (.enum): the table id and its items (numeric value, text); the shape of
    /// the RIA descriptor t_enum of talnoza.Descriptors.RMD.
    /// </summary>
    [XmlRoot("enum")]
    public class t_enum
    {
        [XmlElement("Item")]
        public List<t_item> Item { get; set; } = new List<t_item>();

        [XmlAttribute]
        public string id { get; set; }

        public static t_enum LoadFromFile(string fileName)
        {
            return XmlFile.Load<t_enum>(fileName);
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

    public class t_item
    {
        [XmlAttribute]
        public string value { get; set; }

        [XmlAttribute]
        public string text { get; set; }
    }
}
