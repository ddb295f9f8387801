// Stands in for the fastJSON library (JSON): ToJSON, ToObject, Parse and the global Parameters,
// the members that 001 Swap/Result and 007 call. The JSON text itself is written and read by
// Newtonsoft.Json. Shapes follow fastJSON: Parse gives Dictionary<string,object> for objects,
// List<object> for arrays, long for integers, double for other numbers; dates are written as
// yyyy-MM-ddTHH:mm:ss and read back as strings. A DataTable is written as
// {"name":table,"columns":{column:type,...},"rows":[{column:value,...},...]}, which keeps the
// table name and column types that Swap and its clients need back; without UseExtensions (no type
// metadata, as 007 asks) it is only the array of rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace fastJSON
{
    /// <summary>
    /// Serializes through Newtonsoft.Json with a fixed date format, reference loops skipped, and a
    /// contract resolver and DataTable converter built from the given parameters. Reads by parsing
    /// to a JToken, with dates left as text and floats as double. That token then becomes plain
    /// collections, or a DataTable rebuilt from its name, column types and rows. Any other target
    /// type goes to Newtonsoft's own deserializer.
    /// </summary>
    public static class JSON
    {
        /// <summary>Settings used when no JSONParameters is given.</summary>
        public static JSONParameters Parameters = new JSONParameters();

        public static string ToJSON(object obj)
        {
            return ToJSON(obj, Parameters);
        }

        public static string ToJSON(object obj, JSONParameters param)
        {
            JsonSerializerSettings s = new JsonSerializerSettings();
            s.DateFormatString = "yyyy-MM-ddTHH:mm:ss";
            s.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            s.ContractResolver = new Resolver(param);
            s.Converters.Add(new DataTableConverter(param));
            return JsonConvert.SerializeObject(obj, s);
        }

        public static object Parse(string json)
        {
            return ToPlain(Read(json));
        }

        public static object ToObject(string json, Type type)
        {
            if (type == typeof(DataTable))
                return ReadTable(Read(json), Parameters);
            if (type.IsAssignableFrom(typeof(Dictionary<string, object>)))
                return (Dictionary<string, object>)ToPlain(Read(json));
            if (type.IsAssignableFrom(typeof(List<object>)))
                return (List<object>)ToPlain(Read(json));
            return JsonConvert.DeserializeObject(json, type);
        }

        private static JToken Read(string json)
        {
            JsonTextReader r = new JsonTextReader(new System.IO.StringReader(json));
            r.DateParseHandling = DateParseHandling.None;
            r.FloatParseHandling = FloatParseHandling.Double;
            return JToken.ReadFrom(r);
        }

        private static object ToPlain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)t).Properties()) d[p.Name] = ToPlain(p.Value);
                    return d;
                case JTokenType.Array:
                    List<object> l = new List<object>();
                    foreach (JToken i in (JArray)t) l.Add(ToPlain(i));
                    return l;
                case JTokenType.Integer:
                    return Convert.ToInt64(((JValue)t).Value, CultureInfo.InvariantCulture);
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)t).Value;
            }
        }

        private static DataTable ReadTable(JToken t, JSONParameters param)
        {
            if (t is JArray) return t.ToObject<DataTable>();
            JObject o = (JObject)t;
            string name = (string)o["name"] ?? "";
            DataTable dt = new DataTable(name == "" && param.FixTablesWithoutName ? param.DefaultTableName : name);
            foreach (JProperty c in ((JObject)o["columns"]).Properties())
                dt.Columns.Add(c.Name, Type.GetType((string)c.Value) ?? typeof(string));
            foreach (JObject row in (JArray)o["rows"])
            {
                DataRow dr = dt.NewRow();
                foreach (DataColumn c in dt.Columns)
                {
                    JToken v = row[c.ColumnName];
                    dr[c] = v == null || v.Type == JTokenType.Null ? DBNull.Value : v.ToObject(c.DataType);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>Leaves get-only properties out unless ShowReadOnlyProperties is set.</summary>
        private class Resolver : DefaultContractResolver
        {
            private readonly JSONParameters p;
            public Resolver(JSONParameters param) { p = param; }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty jp = base.CreateProperty(member, ms);
                if (!p.ShowReadOnlyProperties && member is PropertyInfo pi && !pi.CanWrite) jp.ShouldSerialize = o => false;
                return jp;
            }
        }

        private class DataTableConverter : JsonConverter
        {
            private readonly JSONParameters p;
            public DataTableConverter(JSONParameters param) { p = param; }
            public override bool CanConvert(Type t) { return typeof(DataTable).IsAssignableFrom(t); }
            public override bool CanRead { get { return false; } }
            public override object ReadJson(JsonReader r, Type t, object v, JsonSerializer s) { throw new NotSupportedException(); }
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
            {
                DataTable dt = (DataTable)value;
                if (p.UseExtensions)
                {
                    w.WriteStartObject();
                    w.WritePropertyName("name");
                    w.WriteValue(dt.TableName);
                    w.WritePropertyName("columns");
                    w.WriteStartObject();
                    foreach (DataColumn c in dt.Columns) { w.WritePropertyName(c.ColumnName); w.WriteValue(c.DataType.ToString()); }
                    w.WriteEndObject();
                    w.WritePropertyName("rows");
                }
                w.WriteStartArray();
                foreach (DataRow r in dt.Rows)
                {
                    w.WriteStartObject();
                    foreach (DataColumn c in dt.Columns)
                    {
                        w.WritePropertyName(c.ColumnName);
                        if (r[c] == DBNull.Value) w.WriteNull(); else s.Serialize(w, r[c]);
                    }
                    w.WriteEndObject();
                }
                w.WriteEndArray();
                if (p.UseExtensions) w.WriteEndObject();
            }
        }
    }
}
