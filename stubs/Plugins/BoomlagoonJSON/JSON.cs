// Working replacement of the Boomlagoon JSON library, written for this project from its callers:
// parsing hands on to System.Text.Json (JsonDocument) and converts to these classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }
        public bool Boolean { get; private set; }

        public JSONValue(JSONValueType type) { Type = type; }
        public JSONValue(string str) { Type = str == null ? JSONValueType.Null : JSONValueType.String; Str = str; }
        public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
        public JSONValue(JSONObject obj) { Type = obj == null ? JSONValueType.Null : JSONValueType.Object; Obj = obj; }
        public JSONValue(JSONArray array) { Type = array == null ? JSONValueType.Null : JSONValueType.Array; Array = array; }

        internal static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return new JSONValue(e.GetString());
                case JsonValueKind.Number: return new JSONValue(e.GetDouble());
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                case JsonValueKind.Object: return new JSONValue(JSONObject.From(e));
                case JsonValueKind.Array: return new JSONValue(JSONArray.From(e));
                default: return new JSONValue(JSONValueType.Null);
            }
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> values = new List<JSONValue>();

        public int Length { get { return values.Count; } }
        public JSONValue this[int index] { get { return values[index]; } }

        internal static JSONArray From(JsonElement e)
        {
            JSONArray a = new JSONArray();
            foreach (JsonElement item in e.EnumerateArray()) a.values.Add(JSONValue.From(item));
            return a;
        }

        public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return values.GetEnumerator(); }
    }

    public class JSONObject
    {
        private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

        public static JSONObject Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            // A parse error returns null here and logs nothing; the library's own parser writes
            // the failing position with Debug.LogError before it returns null.
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
            }
            catch (Exception) { return null; }
        }

        internal static JSONObject From(JsonElement e)
        {
            JSONObject o = new JSONObject();
            foreach (JsonProperty p in e.EnumerateObject()) o.values[p.Name] = JSONValue.From(p.Value);
            return o;
        }

        public JSONValue this[string key] { get { return GetValue(key); } }
        public JSONValue GetValue(string key) { JSONValue v; return key != null && values.TryGetValue(key, out v) ? v : null; }

        public string GetString(string key) { JSONValue v = GetValue(key); return v != null && v.Type == JSONValueType.String ? v.Str : null; }
        /// <summary>
        /// A key holding another type gives NaN here, and a missing key gives NaN without the
        /// Debug.LogError the library writes for it.
        /// </summary>
        public double GetNumber(string key) { JSONValue v = GetValue(key); return v != null && v.Type == JSONValueType.Number ? v.Number : double.NaN; }
        public bool GetBoolean(string key) { JSONValue v = GetValue(key); return v != null && v.Type == JSONValueType.Boolean && v.Boolean; }
        public JSONArray GetArray(string key) { JSONValue v = GetValue(key); return v != null && v.Type == JSONValueType.Array ? v.Array : null; }
    }
}
