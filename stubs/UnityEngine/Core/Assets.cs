// Stand-in for Unity's asset loading: ScriptableObject, Resources, AssetBundle, AssetBundleRequest, WWW and Caching.
// Bundle URLs from the server's config resolve on this machine to the bundles the host declares.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// No Awake or OnEnable is called on the new object, unlike Unity's CreateInstance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> declared = new Dictionary<string, Func<Object>>();
        /// <summary>Host side: what Resources.Load finds at a path.</summary>
        public static void Declare(string path, Func<Object> load) { declared[path] = load; }
        public static Object Load(string path) { return declared.TryGetValue(path, out var f) ? f() : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class AssetBundle : Object
    {
        static readonly Dictionary<string, Func<AssetBundle>> declared = new Dictionary<string, Func<AssetBundle>>();
        readonly Dictionary<string, Func<Object>> contents = new Dictionary<string, Func<Object>>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        /// <summary>Art that no prefab's structure depends on: any asset other than a prefab asked for is a blank placeholder.</summary>
        public bool BlankArt;

        public AssetBundle(string name) { this.name = name; }

        /// <summary>Host side: the bundle a URL (or LoadFromMemory's bytes, the URL in UTF-8) stands for.</summary>
        public static void Declare(string url, Func<AssetBundle> build) { declared[url] = build; }
        internal static AssetBundle Resolve(string url) { return declared.TryGetValue(url, out var f) ? f() : null; }
        /// <summary>Host side: an asset the bundle holds, made when first loaded.</summary>
        public AssetBundle Add(string assetName, Func<Object> make) { contents[assetName] = make; return this; }

        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : Resolve(Encoding.UTF8.GetString(binary)); }

        public bool Contains(string assetName) { return !destroyed && contents.ContainsKey(assetName); }

        public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }
        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }
        public Object LoadAsset(string assetName, Type type)
        {
            if (destroyed) return null;
            if (!loaded.TryGetValue(assetName, out var asset) || asset == null)
            {
                if (contents.TryGetValue(assetName, out var make)) asset = make();
                else if (BlankArt && type != typeof(Object) && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
                    && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    asset = (Object)Activator.CreateInstance(type);
                else return null;
                asset.name = assetName;
                if (asset is GameObject go) go.prefab = true;
                loaded[assetName] = asset;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }
        /// <summary>
        /// The request is already done when returned, unlike Unity, where an async load finishes on
        /// a later frame.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            return new AssetBundleRequest(LoadAsset(assetName, type));
        }
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) { return LoadAssetAsync(assetName, typeof(T)); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var a in loaded.Values) if (a != null) EngineLoop.DestroyNow(a);
            destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; }
        internal AssetBundleRequest(Object asset) { this.asset = asset; isDone = true; progress = 1f; }
    }

    public static class Caching
    {
        /// <summary>
        /// A settable field fixed at true, while in Unity Caching.ready is a read-only property.
        /// </summary>
        public static bool ready = true;
    }

    // A download from this machine: it takes a few frames, then hands over the declared bundle or an error.
    public class WWW : CustomYieldInstruction
    {
        const int Frames = 3;
        readonly int startFrame = Time.frameCount;
        readonly string url;
        AssetBundle bundle;
        bool resolved;

        public WWW(string url) { this.url = url; }
        /// <summary>
        /// The version is ignored and nothing is cached, while Unity keeps the bundle in its cache
        /// under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return Time.frameCount - startFrame >= Frames; } }
        public float progress { get { return Mathf.Clamp01((Time.frameCount - startFrame) / (float)Frames); } }
        /// <summary>
        /// Counts bytes from progress alone, up to 1024, whatever the bundle's size.
        /// </summary>
        public int bytesDownloaded { get { return (int)(progress * 1024); } }
        public string error { get { return isDone && Result() == null ? "Cannot resolve destination host: " + url : null; } }
        public AssetBundle assetBundle { get { return isDone ? Result() : null; } }
        public override bool keepWaiting { get { return !isDone; } }
        AssetBundle Result()
        {
            if (!resolved) { bundle = AssetBundle.Resolve(url); resolved = true; }
            return bundle;
        }
    }
}
