// Stand-in for the GameSparks SDK's GameSparks.Core types the game uses: GS (availability event), GSData (a reply's
// JSON object), GSEnumerable<T> and GSTypedResponse, the base of the typed responses. The data is a Newtonsoft JObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static class GS
    {
        // Touching GS (the game subscribes in DataManager.Start) starts the server stand-in's frame hook.
        static GS() { GameSparksServer.Attach(); }

        /// <summary>Raised on the frame loop with true once the server is reached, then on every change of GameSparksServer.Offline.</summary>
        public static event Action<bool> GameSparksAvailable;

        public static bool Available { get { return !GameSparksServer.Offline; } }

        internal static void RaiseAvailable(bool available) { GameSparksAvailable?.Invoke(available); }
        internal static void ClearSubscribers() { GameSparksAvailable = null; }
    }

    public class GSData
    {
        internal readonly JObject data;

        internal GSData(JObject data) { this.data = data; }
        protected GSData(GSData other) { data = other.data; }

        public string JSON { get { return data.ToString(Formatting.None); } }

        public string GetString(string name)
        {
            JToken t = data[name];
            if (t == null || t.Type == JTokenType.Null) return null;
            return t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : t.ToString(Formatting.None);
        }

        public int? GetInt(string name) { double? d = Number(name); return d.HasValue ? (int)d.Value : (int?)null; }
        public float? GetFloat(string name) { double? d = Number(name); return d.HasValue ? (float)d.Value : (float?)null; }

        double? Number(string name)
        {
            JToken t = data[name];
            if (t == null || (t.Type != JTokenType.Integer && t.Type != JTokenType.Float)) return null;
            return Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
        }

        public GSData GetGSData(string name) { return data[name] is JObject o ? new GSData(o) : null; }

        /// <summary>The list's items: objects as GSData, lists as List&lt;object&gt;, other values as themselves.</summary>
        public List<object> GetObjectList(string name) { return data[name] is JArray a ? (List<object>)Plain(a) : null; }

        static object Plain(JToken t)
        {
            if (t is JObject o) return new GSData(o);
            if (t is JArray a) { var list = new List<object>(); foreach (JToken i in a) list.Add(Plain(i)); return list; }
            return ((JValue)t).Value;
        }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly List<object> data;
        readonly Func<GSData, T> creator;

        public GSEnumerable(List<object> data, Func<GSData, T> creator) { this.data = data; this.creator = creator; }

        public IEnumerator<T> GetEnumerator()
        {
            if (data == null) yield break;
            foreach (object o in data) if (o is GSData d) yield return creator(d);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A reply as the server sends it: {"scriptData": {...}} or {"error": {...}}, plus the response's own fields.</summary>
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData data) { response = data; }

        public bool HasErrors { get { return Errors != null; } }
        public GSData Errors { get { return response.GetGSData("error"); } }
        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }
    }
}
