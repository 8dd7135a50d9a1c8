// Replacement for the SimpleJSON library (JSON, JSONNode, JSONArray, JSONObject), built on Newtonsoft.Json's JToken,
// which does the parsing. As in SimpleJSON, a missing key or index gives a node that compares equal to null, whose
// Value is "" and whose numbers are 0; AsArray/AsObject on it give an empty array/object.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }

    public class JSONNode
    {
        // null for a missing key or index.
        internal readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        internal static JSONNode Wrap(JToken t)
        {
            if (t is JArray a) return new JSONArray(a);
            if (t is JObject o) return new JSONObject(o);
            return new JSONNode(t);
        }

        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                return Wrap(JToken.ReadFrom(reader));
        }

        public JSONNode this[string aKey]
        {
            get { return Wrap(token is JObject o ? o[aKey] : null); }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (token is JArray a) return Wrap(aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
                if (token is JObject o)
                {
                    int i = 0;
                    foreach (var p in o.Properties()) if (i++ == aIndex) return Wrap(p.Value);
                }
                return Wrap(null);
            }
        }

        public int Count
        {
            get { return token is JArray a ? a.Count : token is JObject o ? o.Count : 0; }
        }

        public bool IsNull { get { return token == null || token.Type == JTokenType.Null; } }

        public string Value
        {
            get
            {
                if (token == null) return "";
                if (token.Type == JTokenType.Null) return "null";
                if (token is JValue v) return v.Value is bool b ? (b ? "true" : "false") : System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                return "";
            }
        }

        public double AsDouble
        {
            get
            {
                if (token is JValue v && (v.Type == JTokenType.Integer || v.Type == JTokenType.Float)) return System.Convert.ToDouble(v.Value, CultureInfo.InvariantCulture);
                if (token is JValue b && b.Type == JTokenType.Boolean) return (bool)b.Value ? 1 : 0;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
            }
        }

        public float AsFloat { get { return (float)AsDouble; } }
        public int AsInt { get { return (int)AsDouble; } }

        public long AsLong
        {
            get
            {
                if (token is JValue v && v.Type == JTokenType.Integer) return System.Convert.ToInt64(v.Value, CultureInfo.InvariantCulture);
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : (long)AsDouble;
            }
        }

        public bool AsBool
        {
            get
            {
                if (token is JValue v && v.Type == JTokenType.Boolean) return (bool)v.Value;
                // Text other than true/false falls back to its number, so "yes" or "0" gives
                // false, while SimpleJSON gives true for any non-empty Value that does not parse
                // as a bool.
                return bool.TryParse(Value, out bool b) ? b : AsDouble != 0;
            }
        }

        /// <summary>
        /// The empty array or object made for a missing node is not stored into its parent, unlike
        /// SimpleJSON, whose lazy node attaches what AsArray and AsObject create.
        /// </summary>
        public JSONArray AsArray { get { return token == null ? new JSONArray(new JArray()) : this as JSONArray; } }
        public JSONObject AsObject { get { return token == null ? new JSONObject(new JObject()) : this as JSONObject; } }

        public override string ToString() { return token == null ? "" : token.ToString(Formatting.None); }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = b == null || (b is JSONNode n && n.IsNull);
            if (aNull || bNull) return aNull && bNull;
            return false;
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JArray a) : base(a) { }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JObject o) : base(o) { }
    }
}
