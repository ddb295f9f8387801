using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace talnoza.Descriptors.XDE
{
    /// <summary>
    /// Entity model file (.xde): a list of entity definitions; the model uses the first one.
    /// </summary>
    [XmlRoot("lxmd")]
    public class lxmd
    {
        [XmlElement("entity")]
        public List<t_entity> entity { get; set; } = new List<t_entity>();

        public static lxmd Deserialize(string xml)
        {
            return XmlFile.Deserialize<lxmd>(xml);
        }

        public string Serialize()
        {
            return XmlFile.Serialize(this);
        }
    }

    public class t_entity
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string table { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool @readonly { get; set; }

        [XmlElement("field")]
        public List<t_field> field { get; set; } = new List<t_field>();

        [XmlElement("index")]
        public List<t_index> index { get; set; } = new List<t_index>();
    }

    /// <summary>
    /// Type keywords of a field: the attribute type holds the name after "ST_" in lower case
    /// (int, binary, date, datetime, time, timestamp, decimal, int8, boolean, string, memo),
    /// "@name" for an enumeration, or the name of another entity (ST_ENTITY).
    /// </summary>
    public enum FieldTypes
    {
        ST_INT,
        ST_BINARY,
        ST_DATE,
        ST_DATETIME,
        ST_TIME,
        ST_TIMESTAMP,
        ST_DECIMAL,
        ST_ENTITY,
        ST_INT8,
        ST_BOOLEAN,
        ST_STRING,
        ST_MEMO
    }

    public class t_field
    {
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>Column name stored in the table; differs from name while a rename is pending.</summary>
        [XmlAttribute]
        public string tablefield { get; set; }

        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool required { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool unique { get; set; }

        [XmlAttribute, DefaultValue(0)]
        public int precision { get; set; }

        [XmlAttribute, DefaultValue(0)]
        public int scale { get; set; }

        [XmlAttribute, DefaultValue(0)]
        public int size { get; set; }

        /// <summary>Key column of the referenced entity (entity fields).</summary>
        [XmlAttribute]
        public string foreignkey { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool @readonly { get; set; }

        /// <summary>An enumeration field: its type is "@" followed by the enumeration name.</summary>
        public bool IsEnum()
        {
            return type != null && type.Trim().StartsWith("@");
        }

        /// <summary>
        /// Whether type is the keyword of ft; ST_ENTITY is any other non-empty type that is not
        /// an enumeration.
        /// </summary>
        public bool IsThisType(FieldTypes ft)
        {
            if (ft != FieldTypes.ST_ENTITY)
                return string.Equals((type ?? "").Trim(), Keyword(ft), StringComparison.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(type) || IsEnum())
                return false;
            foreach (FieldTypes t in Enum.GetValues(typeof(FieldTypes)))
                if (t != FieldTypes.ST_ENTITY && IsThisType(t))
                    return false;
            return true;
        }

        private static string Keyword(FieldTypes ft)
        {
            return ft.ToString().Substring(3).ToLowerInvariant();
        }
    }

    public class t_index
    {
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>Column names, comma separated.</summary>
        [XmlAttribute]
        public string fields { get; set; }

        [XmlAttribute, DefaultValue(false)]
        public bool unique { get; set; }
    }
}
