// Stand-in for Unity's UnityEngine.GameObject: active flags, tag, layer, components; placeholders add what they are asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool persistent;
        internal bool prefab;
        internal bool placeholder;
        Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, EngineLoop.BuildingPrefab) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            // Every GameObject gets a RectTransform here, while Unity gives a plain Transform to
            // objects made outside UI.
            ownTransform = (Transform)Attach(typeof(RectTransform), false);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeFlag && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }
        internal bool IsLive { get { return !transform.root.gameObject.prefab && !destroyed; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            EngineLoop.ActivationChanged(this, before);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal Component Attach(Type type, bool runMessages)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            c.name = name;
            components.Add(c);
            EngineLoop.Register(c);
            if (runMessages) EngineLoop.Added(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = Attach(type, true);
            if (placeholder) EngineLoop.FillPlaceholders(c);
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder (an unauthored scene object) holds the concrete component it is asked for, as its prefab would have.
        internal Component FindOrAdd(Type type)
        {
            var c = Find(type);
            if (c != null || !placeholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return c;
            if (EngineLoop.IsGameType(type) && components.Any(x => !x.destroyed && EngineLoop.IsGameType(x.GetType()))) return null;
            return AddComponent(type);
        }

        /// <summary>
        /// On a placeholder, a missing concrete component is added and returned, while Unity's
        /// GetComponent never adds one and gives null.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)FindOrAdd(typeof(T)); }
        public Component GetComponent(Type type) { return FindOrAdd(type); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length > 0) return found[0];
            return placeholder ? GetComponent<T>() : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (!c.destroyed && c is T r) return r;
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) any |= EngineLoop.Call(m, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // The whole name is compared, so a path such as "A/B" matches nothing here, unlike
            // Unity, which walks the hierarchy along such a path.
            return EngineLoop.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }
}
