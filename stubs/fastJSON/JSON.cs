// Stands in for the fastJSON library (JSON): ToJSON, ToObject, Parse and the global Parameters,
// the members that 001 Swap/Result and 007 call. The JSON text itself is written and read by
// Newtonsoft.Json. Shapes follow fastJSON: Parse gives Dictionary<string,object> for objects,
// List<object> for arrays, long for integers, double for other numbers; dates are written as
// yyyy-MM-ddTHH:mm:ss and read back as strings; a DataTable is {"$schema":{"Info":[table,
// column, type, ...],"Name":table},"<table>":[[row values], ...]}.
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
                return ReadTable((JObject)Read(json), Parameters);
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

        private static DataTable ReadTable(JObject o, JSONParameters param)
        {
            JObject schema = o["$schema"] as JObject;
            if (schema == null) throw new Exception("fastJSON: the DataTable has no $schema to build its columns from");
            string name = (string)schema["Name"] ?? "";
            DataTable dt = new DataTable(name == "" && param.FixTablesWithoutName ? param.DefaultTableName : name);
            JArray info = (JArray)schema["Info"];
            for (int i = 0; i + 2 < info.Count; i += 3)
                dt.Columns.Add((string)info[i + 1], Type.GetType((string)info[i + 2]) ?? typeof(string));
            JArray rows = o[name] as JArray;
            if (rows == null)
                foreach (JProperty p in o.Properties()) if (p.Name != "$schema") { rows = p.Value as JArray; break; }
            if (rows != null)
                foreach (JArray row in rows)
                {
                    DataRow dr = dt.NewRow();
                    for (int c = 0; c < dt.Columns.Count && c < row.Count; c++)
                        dr[c] = row[c].Type == JTokenType.Null ? DBNull.Value : row[c].ToObject(dt.Columns[c].DataType);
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
                w.WriteStartObject();
                if (p.UseExtensions)
                {
                    w.WritePropertyName("$schema");
                    w.WriteStartObject();
                    w.WritePropertyName("Info");
                    w.WriteStartArray();
                    foreach (DataColumn c in dt.Columns)
                    {
                        w.WriteValue(dt.TableName); w.WriteValue(c.ColumnName); w.WriteValue(c.DataType.ToString());
                    }
                    w.WriteEndArray();
                    w.WritePropertyName("Name");
                    w.WriteValue(dt.TableName);
                    w.WriteEndObject();
                }
                w.WritePropertyName(dt.TableName);
                w.WriteStartArray();
                foreach (DataRow r in dt.Rows)
                {
                    w.WriteStartArray();
                    foreach (DataColumn c in dt.Columns)
                        if (r[c] == DBNull.Value) w.WriteNull(); else s.Serialize(w, r[c]);
                    w.WriteEndArray();
                }
                w.WriteEndArray();
                w.WriteEndObject();
            }
        }
    }
}
