// Stand-in for the Boomlagoon JSON plugin (Boomlagoon.JSON): read-only objects, arrays and values over System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JsonElement _element;

        internal JSONObject(JsonElement element)
        {
            _element = element;
        }

        public static JSONObject Parse(string jsonString)
        {
            // Invalid text throws a JsonException from System.Text.Json in this stub, whereas
            // Boomlagoon's Parse returns null.
            return new JSONObject(JsonDocument.Parse(jsonString).RootElement.Clone());
        }

        /// <summary>
        /// Null when the key is missing, as in Boomlagoon.
        /// </summary>
        public JSONValue this[string key]
        {
            get { return _element.TryGetProperty(key, out var value) ? new JSONValue(value) : null; }
        }

        public string GetString(string key)
        {
            return this[key]?.Str;
        }

        public JSONArray GetArray(string key)
        {
            return this[key]?.Array;
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly JsonElement _element;

        internal JSONArray(JsonElement element)
        {
            _element = element;
        }

        public JSONValue this[int index]
        {
            get { return new JSONValue(_element[index]); }
        }

        public IEnumerator<JSONValue> GetEnumerator()
        {
            return _element.EnumerateArray().Select(e => new JSONValue(e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class JSONValue
    {
        private readonly JsonElement _element;

        internal JSONValue(JsonElement element)
        {
            _element = element;
        }

        public string Str { get { return _element.GetString(); } }
        public double Number { get { return _element.GetDouble(); } }
        public JSONObject Obj { get { return new JSONObject(_element); } }
        public JSONArray Array { get { return new JSONArray(_element); } }
    }
}
