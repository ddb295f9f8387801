using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.RMD
{
    /// <summary>
    /// <para>Lista de interface (element List of RIAModuleConstants): like an Enum, an id and its
    /// items.</para>
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/riamodule.xsd")]
    public class t_list
    {
        public t_list()
        {
            Item = new List<t_item>();
        }

        [XmlElement("Item")]
        public List<t_item> Item { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }
    }
}
