using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XSP
{
    /// <summary>
    /// Report service (.service with root report): the report command (.r2x) handed to the
    /// report tool and, in its first option, whether to render through an XSL-FO stylesheet
    /// and to output a PDF.
    /// </summary>
    [XmlRoot("report")]
    public class report
    {
        [XmlAttribute, DefaultValue(true)]
        public bool authentication { get; set; } = true;

        [XmlAttribute]
        public string permission { get; set; }

        [XmlElement("command")]
        public string command { get; set; }

        [XmlElement("option")]
        public List<t_option> option { get; set; } = new List<t_option>();

        public static report Deserialize(string xml)
        {
            return XmlFile.Deserialize<report>(xml);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }

    public class t_option
    {
        /// <summary>Present: the result is rendered with xslt (to XSL-FO).</summary>
        [XmlAttribute]
        public string render { get; set; }

        /// <summary>Present: the result is output as PDF.</summary>
        [XmlAttribute]
        public string output { get; set; }

        [XmlElement("xslt")]
        public string xslt { get; set; }
    }
}
