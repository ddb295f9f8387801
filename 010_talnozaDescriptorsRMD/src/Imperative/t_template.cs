using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.RMD.Imperative
{
    /// <summary>
    /// <para>Text template of a framework (element template): its name and its text.</para>
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/uiframework.xsd")]
    public class t_template
    {
        [XmlAttribute()]
        public string name { get; set; }

        [XmlText()]
        public string text { get; set; }

        /// <summary>
        /// <para>The template text, empty when there is none.</para>
        /// </summary>
        public string getText()
        {
            return text ?? string.Empty;
        }
    }

    /// <summary>
    /// <para>Kind of a code member of a framework: a code file or a class.</para>
    /// </summary>
    public enum codeMemberTypes
    {
        file,
        @class
    }

    /// <summary>
    /// <para>A class code file member (element class of a framework).</para>
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/uiframework.xsd")]
    public class t_class : t_member
    {
        public t_class()
        {
            MemberType = codeMemberTypes.@class;
        }
    }

    /// <summary>
    /// <para>Elemento de programação (element snip of code): its id, the object it belongs to
    /// (target) and its code.</para>
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://dev.schemas.example/xsd/uicodesnip.xsd")]
    public class t_snip
    {
        [XmlAttribute()]
        public string id { get; set; }

        [XmlAttribute()]
        public string target { get; set; }

        [XmlText()]
        public string text { get; set; }
    }
}
