using System.Xml.Serialization;

namespace talnoza.Descriptors.XSP
{
    /// <summary>
    /// Permission file of a group of stored files (&lt;group&gt;.permission): the users it
    /// restricts (comma separated) and the permission they need.
    /// </summary>
    [XmlRoot("GroupFile")]
    public class GroupFile
    {
        [XmlAttribute]
        public string users { get; set; }

        [XmlAttribute]
        public string permission { get; set; }

        public static GroupFile LoadFromFile(string fileName)
        {
            return XmlFile.Load<GroupFile>(fileName);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }
}
