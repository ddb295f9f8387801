/*
 * Converts a success flag and a string payload to and from JSON with fastJSON, through a
 * dictionary keyed "success" and "data". FromToJSON reads only those two keys and ignores any
 * others; an absent key leaves false or null.
 */
using System.Collections.Generic;

namespace talnoza.Data.Serialization
{
    public class Result
    {
        public bool Success { get; set; }
        public string Data { get; set; }

        public string ToJSON()
        {
            IDictionary<string, object> value = new Dictionary<string, object>();
            value.Add("success", this.Success);
            value.Add("data", this.Data);

            return fastJSON.JSON.ToJSON(value);
        }

        public static Result FromToJSON(string strJSON)
        {
            Result r = new Result();
            IDictionary<string, object> value = new Dictionary<string, object>();
            value = (IDictionary<string, object>)fastJSON.JSON.ToObject(strJSON, value.GetType());
            foreach (var pair in value)
            {
                switch (pair.Key)
                {
                    case "success":
                        // The parsed value must be a boxed bool; any other type makes this cast
                        // throw.
                        r.Success = (bool)pair.Value;
                        break;
                    case "data":
                        // A JSON null stays null; a non-string value, such as a number, is stored
                        // as its ToString text.
                        r.Data = pair.Value?.ToString();
                        break;
                }
            }
            return r;
        }
    }
}
