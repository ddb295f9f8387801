// Stand-in for the maker's Devkron serializer (an outside library that no registry serves):
// JSON text to and from plain dictionaries and lists, handing the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Devkron.Serialize
{
    /// <summary>
    /// Objects read as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, numbers as
    /// long or decimal, so the result can be cast the way the callers do
    /// ((IList&lt;object&gt;)JSON.From(..), IDictionary&lt;string, object&gt; x = JSON.From(..)).
    /// </summary>
    public static class JSON
    {
        public static dynamic From(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                if (!reader.Read())
                    return null;
                object value = ReadValue(reader);
                while (reader.Read())
                {
                    if (reader.TokenType != JsonToken.Comment)
                        throw new JsonReaderException("Contenido adicional después del valor JSON");
                }
                return value;
            }
        }

        public static string To(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private static object ReadValue(JsonTextReader reader)
        {
            while (reader.TokenType == JsonToken.Comment)
                reader.Read();

            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    var obj = new Dictionary<string, object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                    {
                        if (reader.TokenType == JsonToken.Comment) continue;
                        string name = (string)reader.Value;
                        reader.Read();
                        obj[name] = ReadValue(reader);
                    }
                    return obj;
                case JsonToken.StartArray:
                    var list = new List<object>();
                    while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                    {
                        if (reader.TokenType == JsonToken.Comment) continue;
                        list.Add(ReadValue(reader));
                    }
                    return list;
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Null:
                case JsonToken.Undefined:
                    return reader.Value;
                default:
                    throw new JsonReaderException("Elemento JSON inesperado: " + reader.TokenType);
            }
        }
    }
}
