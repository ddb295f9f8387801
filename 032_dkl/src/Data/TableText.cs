/*
 * Converts a System.Data.DataTable, along with an optional property dictionary, into one JSON
 * string, and reads that string back into an existing table and dictionary. Write flattens every
 * cell and property value to an invariant-culture string and records the .NET type beside it. Read
 * resolves those type names again and converts each string back. A value survives the round trip
 * only when ValueText and Value handle its type symmetrically, as in decimal 10.50 → "10.50" →
 * 10.50m.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using Newtonsoft.Json;

namespace dkl.Data
{
    /// <summary>
    /// The text form of a dkl.DataTable: JSON holding the table name, the columns with their .NET
    /// type, the rows as arrays of invariant-culture strings (null for DBNull) and the properties
    /// with their type. Example:
    /// {"name":"t","columns":[{"name":"id","type":"System.Int32"}],"rows":[["1"]],
    ///  "properties":[{"name":"Debe","type":"System.Decimal","value":"10.50"}]}
    /// </summary>
    internal static class TableText
    {
        /// <summary>
        /// Newtonsoft.Json serializes these public fields under their own lower-case names, which
        /// gives the JSON keys of the format.
        /// </summary>
        class Text
        {
            public string name;
            public List<Column> columns = new List<Column>();
            public List<string[]> rows = new List<string[]>();
            public List<Property> properties = new List<Property>();
        }

        class Column
        {
            public string name;
            public string type;
        }

        class Property
        {
            public string name;
            public string type;
            public string value;
        }

        public static string Write(System.Data.DataTable table, IDictionary<string, object> properties)
        {
            Text text = new Text { name = table.TableName };
            foreach (DataColumn c in table.Columns)
                text.columns.Add(new Column { name = c.ColumnName, type = TypeName(c.DataType) });
            foreach (DataRow r in table.Rows)
            {
                // Deleted rows are skipped, because reading the fields of a deleted row throws.
                if (r.RowState == DataRowState.Deleted) continue;
                string[] row = new string[table.Columns.Count];
                for (int i = 0; i < row.Length; i++) row[i] = ValueText(r[i]);
                text.rows.Add(row);
            }
            if (properties != null)
                foreach (KeyValuePair<string, object> p in properties)
                    text.properties.Add(new Property
                    {
                        name = p.Key,
                        type = p.Value == null ? null : TypeName(p.Value.GetType()),
                        value = ValueText(p.Value)
                    });
            return JsonConvert.SerializeObject(text);
        }

        public static void Read(string json, System.Data.DataTable table, IDictionary<string, object> properties)
        {
            Text text = JsonConvert.DeserializeObject<Text>(json);
            // Reset removes the existing columns, rows and constraints, and the properties are
            // cleared, so nothing from the previous content survives into the new one.
            table.Reset();
            properties.Clear();
            table.TableName = text.name ?? "";
            List<Type> types = new List<Type>();
            foreach (Column c in text.columns)
            {
                // Passing true makes an unknown type name throw instead of returning null. Core
                // types were written by their full name only, and Type.GetType finds those without
                // an assembly name.
                Type t = Type.GetType(c.type, true);
                table.Columns.Add(c.name, t);
                types.Add(t);
            }
            // Loading runs between BeginLoadData and EndLoadData, which suspends notifications,
            // index maintenance and constraints while the rows are added.
            table.BeginLoadData();
            foreach (string[] row in text.rows)
            {
                object[] values = new object[types.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = row[i] == null ? DBNull.Value : Value(row[i], types[i]);
                table.Rows.Add(values);
            }
            table.EndLoadData();
            // AcceptChanges marks every loaded row Unchanged, so the table does not report them as
            // pending additions.
            table.AcceptChanges();
            foreach (Property p in text.properties)
                properties[p.name] = p.type == null ? null : Value(p.value, Type.GetType(p.type, true));
        }

        /// <summary>
        /// Types from the core library are named like "System.Int32"; every other type is
        /// assembly-qualified so that Read can locate its assembly.
        /// </summary>
        static string TypeName(Type t)
        {
            return t.Assembly == typeof(object).Assembly ? t.FullName : t.AssemblyQualifiedName;
        }

        static string ValueText(object v)
        {
            if (v == null || v is DBNull) return null;
            // The "o" format keeps the Kind and full precision, and Value parses it with
            // RoundtripKind, so a UTC time stays UTC.
            if (v is DateTime) return ((DateTime)v).ToString("o", CultureInfo.InvariantCulture);
            if (v is DateTimeOffset) return ((DateTimeOffset)v).ToString("o", CultureInfo.InvariantCulture);
            if (v is byte[]) return Convert.ToBase64String((byte[])v);
            // "R" gives a string that parses back to the same double or float.
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is float) return ((float)v).ToString("R", CultureInfo.InvariantCulture);
            // Other IFormattable values, such as numbers, use the invariant culture, which makes
            // 10.5 always "10.5" and never "10,5"; a non-formattable bool becomes "True".
            IFormattable f = v as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : v.ToString();
        }

        static object Value(string s, Type t)
        {
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (t == typeof(byte[])) return Convert.FromBase64String(s);
            // Every other type goes through its TypeConverter with the invariant culture, for
            // example "True" to a bool or "10.50" to a decimal.
            return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(s);
        }
    }
}
