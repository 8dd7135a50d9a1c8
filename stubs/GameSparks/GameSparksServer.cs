// Not a GameSparks type: a plain stand-in of the game's GameSparks server, which the request stand-ins call.
// Data in, reply out, no game logic. The data file (env var GAME_SERVER_DATA, default stubs/GameSparks/server/data.json
// found from the program's or the working folder upwards, else next to this source file; read again at every request)
// is a JSON object:
//   "EVENT_KEY": {...}              the script data a LogEventRequest with that key answers
//   "AUTH": {"displayName": ...}    the authentication requests' reply fields (userId is always "test-user")
//   "ERRORS": {"KEY": {...}}        keys (event keys or request class names) that answer with these errors
// A key with nothing stored answers with the error {"error":"no reply stored for KEY"}. While off line
// (GAME_SERVER_OFFLINE=1, or the Offline property) every request answers with the error {"error":"timeout"}.
// Replies are queued and delivered on the frame loop (UnityEngine.EngineLoop.FrameUpdated) or by Pump().
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static class GameSparksServer
    {
        public const string DataFileVariable = "GAME_SERVER_DATA";
        public const string OfflineVariable = "GAME_SERVER_OFFLINE";
        public const string DefaultDataFile = "stubs/GameSparks/server/data.json";
        public const string TestUserId = "test-user";

        /// <summary>A request as sent: the event key (or the authentication request's class name) and its attributes.</summary>
        public sealed class Request
        {
            public readonly string Key;
            public readonly Dictionary<string, object> Attributes;
            internal Request(string key, Dictionary<string, object> attributes) { Key = key; Attributes = attributes; }
        }

        /// <summary>Every request sent since the start or the last Reset, oldest first.</summary>
        public static readonly List<Request> Requests = new List<Request>();

        static readonly Dictionary<string, JObject> replies = new Dictionary<string, JObject>();
        static readonly Dictionary<string, JObject> errors = new Dictionary<string, JObject>();
        static readonly Queue<Action> pending = new Queue<Action>();
        static bool? offline, announced;

        static GameSparksServer() { UnityEngine.EngineLoop.FrameUpdated += Pump; }
        internal static void Attach() { }

        /// <summary>Off line: requests answer "timeout" and GS.Available is false. Starts from GAME_SERVER_OFFLINE=1;
        /// a change after the first announcement raises GS.GameSparksAvailable at once.</summary>
        public static bool Offline
        {
            get { if (offline == null) offline = Environment.GetEnvironmentVariable(OfflineVariable) == "1"; return offline.Value; }
            set { offline = value; if (announced.HasValue) Announce(); }
        }

        public static string DataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataFileVariable);
                if (!string.IsNullOrEmpty(path)) return Path.GetFullPath(path);
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        string file = Path.Combine(dir.FullName, DefaultDataFile);
                        if (File.Exists(file)) return file;
                    }
                return Path.Combine(Path.GetDirectoryName(SourceFile()), "server", "data.json");
            }
        }

        static string SourceFile([CallerFilePath] string path = "") { return path; }

        /// <summary>Replaces the stored script data of a key (null: back to the data file's).</summary>
        public static void SetReply(string key, string scriptDataJson) { Store(replies, key, scriptDataJson); }

        /// <summary>Makes a key answer with this error object, e.g. {"error":"NOT_ENOUGH_STAMINA"} (null: no more).</summary>
        public static void SetError(string key, string errorJson) { Store(errors, key, errorJson); }

        static void Store(Dictionary<string, JObject> store, string key, string json)
        {
            if (json == null) store.Remove(key); else store[key] = (JObject)Parse(json);
        }

        /// <summary>Announces availability if it changed, then delivers the replies queued before this call.</summary>
        public static void Pump()
        {
            Announce();
            for (int n = pending.Count; n > 0; n--)
            {
                Action deliver = pending.Dequeue();
                try { deliver(); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        /// <summary>Back to the start: no set replies or errors, no recorded or queued requests, Offline from the
        /// environment, availability not yet announced, no subscribers to GS.GameSparksAvailable.</summary>
        public static void Reset()
        {
            replies.Clear();
            errors.Clear();
            Requests.Clear();
            pending.Clear();
            offline = null;
            announced = null;
            GS.ClearSubscribers();
        }

        static void Announce()
        {
            bool online = !Offline;
            if (announced == online) return;
            announced = online;
            GS.RaiseAvailable(online);
        }

        internal static void Send(string key, Dictionary<string, object> attributes, bool authentication, Action<GSData> deliver)
        {
            Requests.Add(new Request(key, new Dictionary<string, object>(attributes)));
            var reply = new GSData(Answer(key ?? "", authentication));
            pending.Enqueue(() => deliver(reply));
        }

        static JObject Answer(string key, bool authentication)
        {
            if (Offline) return Error(new JObject { ["error"] = "timeout" });
            if (errors.TryGetValue(key, out JObject error)) return Error(error);
            var data = (JObject)Parse(File.ReadAllText(DataPath));
            if (data["ERRORS"]?[key] is JObject fileError) return Error(fileError);
            string storedKey = authentication ? "AUTH" : key;
            JObject stored = replies.TryGetValue(storedKey, out JObject set) ? set : data[storedKey] as JObject;
            if (authentication)
            {
                var reply = stored == null ? new JObject() : (JObject)stored.DeepClone();
                reply["userId"] = TestUserId;
                if (reply["displayName"] == null) reply["displayName"] = "Tester";
                if (reply["newPlayer"] == null) reply["newPlayer"] = false;
                if (reply["scriptData"] == null) reply["scriptData"] = new JObject();
                return reply;
            }
            if (stored == null) return Error(new JObject { ["error"] = "no reply stored for " + key });
            return new JObject { ["scriptData"] = stored.DeepClone() };
        }

        static JObject Error(JObject error) { return new JObject { ["error"] = error.DeepClone() }; }

        static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }
    }
}
