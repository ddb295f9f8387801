using System.Collections.Generic;
using dkl.Data;

namespace dkl
{
    /// <summary>
    /// A System.Data.DataTable that carries named header values (Properties) with its rows and
    /// turns into text and back keeping the column types, the DBNull cells and the property types,
    /// so it can travel as a string (service results, stored sheets, data files).
    /// </summary>
    public class DataTable : System.Data.DataTable
    {
        readonly PropertyBag properties = new PropertyBag();

        /// <summary>
        /// Header values of the table. Reading a key that is not there gives null.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Replaces the name, columns, rows and properties of this table with those of the text.
        /// </summary>
        public void FromString(string text)
        {
            TableText.Read(text, this, properties);
        }

        /// <summary>
        /// The text of this table, properties included.
        /// </summary>
        public override string ToString()
        {
            return ToString(this);
        }

        /// <summary>
        /// A new dkl.DataTable read from the text.
        /// </summary>
        public static System.Data.DataTable CreateFromString(string text)
        {
            DataTable table = new DataTable();
            table.FromString(text);
            return table;
        }

        /// <summary>
        /// The text of any DataTable; a dkl.DataTable also writes its properties.
        /// </summary>
        public static string ToString(System.Data.DataTable table)
        {
            DataTable dkTable = table as DataTable;
            return TableText.Write(table, dkTable == null ? null : dkTable.properties);
        }

        class PropertyBag : Dictionary<string, object>, IDictionary<string, object>
        {
            object IDictionary<string, object>.this[string key]
            {
                get
                {
                    object value;
                    TryGetValue(key, out value);
                    return value;
                }
                set { this[key] = value; }
            }
        }
    }
}
