// Stand-in for the Unity player (not a Unity type), part two: Instantiate's cloning, the placeholders that stand for
// unauthored scene and prefab content, and the scenes that the host declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), false);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            bool wasBuilding = BuildingPrefab;
            BuildingPrefab = true; // built asleep, woken below
            GameObject clone;
            try { clone = CloneTree(source, map); }
            finally { BuildingPrefab = wasBuilding; }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map, true);
            foreach (var g in Tree(clone)) g.prefab = false;
            clone.name = source.name + "(Clone)";
            clone.persistent = false;
            var t = clone.transform;
            t.localScale = source.transform.localScale;
            t.localRotation = source.transform.localRotation;
            t.localPosition = source.transform.localPosition;
            if (parent != null)
            {
                // With worldPositionStays, only the source's world position is kept. Rotation and
                // scale keep the source's local values under the new parent, whereas Unity's
                // Instantiate in world space also keeps the world rotation and scale.
                if (worldPositionStays && position == null)
                {
                    Vector3 p = source.transform.position;
                    t.SetParent(parent, false);
                    t.position = p;
                }
                else t.SetParent(parent, false);
            }
            if (position != null) t.position = position.Value;
            if (rotation != null) t.rotation = rotation.Value;
            if (clone.IsLive) Wake(Tree(clone));
            return original is Component oc ? (Object)map[oc] : clone;
        }
        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true)
            {
                activeFlag = source.activeFlag, tag = source.tag, layer = source.layer, placeholder = source.placeholder
            };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sr && go.transform is RectTransform gr) gr.sizeDelta = sr.sizeDelta;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var copy = go.Attach(c.GetType(), false);
                    if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                    map[c] = copy;
                }
            foreach (var child in source.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> InstanceFields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }
        static Type StopType(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && IsGameType(t) ? typeof(MonoBehaviour) : typeof(Object);
        }
        // Game scripts copy their serialized fields; the engine's own components copy their whole state.
        static void CopyFields(object from, object to, Dictionary<object, object> map, bool component)
        {
            bool game = IsGameType(from.GetType());
            foreach (var f in InstanceFields(from.GetType(), StopType(from.GetType())))
            {
                if (EngineField(f) || game && !(Serialized(f) && UnitySerializable(f.FieldType))) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, game));
            }
        }
        static bool EngineField(FieldInfo f)
        {
            var d = f.DeclaringType;
            return d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour) || d == typeof(Transform);
        }
        static bool UnitySerializable(Type t)
        {
            if (t.IsArray) return UnitySerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == stubs) return true;
            return !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute)) && IsGameType(t);
        }
        static object CopyValue(object v, Dictionary<object, object> map, bool game)
        {
            if (v == null || v is string || v is Type || v is Delegate || v is MemberInfo || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A plain serializable object reached twice maps to one shared copy in the clone.
            // Unity serializes such objects inline, by value, so two fields that share one
            // instance get separate copies after Instantiate.
            if (map.TryGetValue(v, out var seen)) return seen;
            var type = v.GetType();
            if (type.IsValueType && type.Assembly == stubs) return v;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, game), i);
                return arr;
            }
            object copy = type.IsValueType ? v : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[v] = copy;
            // Every field not marked NonSerialized is copied, including private fields without
            // SerializeField. For a game's plain serializable class, Unity's Instantiate copies
            // only the serialized fields and leaves the rest as the constructor sets them.
            foreach (var f in InstanceFields(type, null))
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(copy, CopyValue(f.GetValue(v), map, game && !(v is IList)));
            return copy;
        }

        // ---- placeholders ----
        static readonly List<Component> filling = new List<Component>();

        internal static Transform NewPlaceholderChild(Transform parent, string name)
        {
            var go = new GameObject(name, parent.gameObject.prefab) { placeholder = true, layer = parent.gameObject.layer };
            go.transform.SetParent(parent, false);
            return go.transform;
        }
        static bool IsSingleton(Type t)
        {
            const BindingFlags s = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            return t.GetField("Instance", s)?.FieldType == t || t.GetProperty("Instance", s)?.PropertyType == t
                || t.GetField("instance", s)?.FieldType == t || t.GetProperty("instance", s)?.PropertyType == t;
        }

        /// <summary>Fills each unassigned serialized field of the component as a built scene holds it.</summary>
        public static void FillPlaceholders(Component c)
        {
            if (filling.Contains(c) || filling.Count > 12) return;
            filling.Add(c);
            try
            {
                foreach (var f in InstanceFields(c.GetType(), StopType(c.GetType())))
                {
                    if (!Serialized(f) || EngineField(f)) continue;
                    var cur = f.GetValue(c);
                    if (cur != null && !(cur is Object co && co == null)) { FillNested(cur, c); continue; }
                    var v = Placeholder(f.FieldType, f.Name, c);
                    if (v != null) f.SetValue(c, v);
                }
            }
            finally { filling.Remove(c); }
        }
        static void FillNested(object v, Component owner)
        {
            if (v is Object && !(v is ScriptableObject) || v is string || v is IList || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return;
            if (!(v is ScriptableObject) && (!v.GetType().IsDefined(typeof(SerializableAttribute)) || v.GetType().IsValueType)) return;
            foreach (var f in InstanceFields(v.GetType(), null))
                if (Serialized(f) && f.GetValue(v) == null)
                {
                    var p = Placeholder(f.FieldType, f.Name, owner);
                    if (p != null) f.SetValue(v, p);
                }
        }
        static object Placeholder(Type type, string name, Component owner)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // Unlike Unity, where an unassigned reference to a GameObject, component or asset
            // stays null, this stub supplies an object. For a GameObject or component, that is a
            // new placeholder child of the owner named after the field, or for a component, one
            // already being filled or an existing singleton. For a ScriptableObject or other asset
            // type, it is a fresh instance.
            if (type == typeof(GameObject)) return NewPlaceholderChild(owner.transform, name).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var inTree = filling.FirstOrDefault(x => x.GetType() == type);
                if (inTree != null) return inTree;
                if (IsSingleton(type))
                {
                    var existing = allComponents.FirstOrDefault(x => !x.destroyed && x.GetType() == type && x.owner.prefab == owner.owner.prefab
                        && (x.owner.IsLive || x.owner.transform.root == owner.transform.root));
                    if (existing != null) return existing;
                }
                var child = NewPlaceholderChild(owner.transform, name);
                if (type == typeof(Transform) || type == typeof(RectTransform)) return child;
                return child.gameObject.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                FillNested(so, owner);
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                var v = Activator.CreateInstance(type);
                FillNested(v, owner);
                return v;
            }
            return null;
        }

        /// <summary>A placeholder object: what it lacks of its authored content it adds when asked.</summary>
        public static GameObject NewObject(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name, parent != null ? parent.gameObject.prefab : BuildingPrefab) { placeholder = true };
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var t in components) go.Attach(t, false);
            if (!sceneBuilding) foreach (var c in go.components.ToArray()) FillPlaceholders(c);
            if (!sceneBuilding && go.IsLive) Wake(Tree(go));
            return go;
        }
        /// <summary>A prefab (asset) object: it takes no messages until instantiated.</summary>
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            bool was = BuildingPrefab;
            BuildingPrefab = true;
            try { return NewObject(name, null, components); }
            finally { BuildingPrefab = was; }
        }

        // ---- scenes ----
        /// <summary>Builds the scene of the given build index: the host declares what each scene holds.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Called once the scene's content is filled, before its first Awake: what starts hidden is hidden here.</summary>
        public static Action<int> SceneBuilt;
        internal static (int index, AsyncOperation op)? pendingScene;
        internal static bool sceneBuilding;
        public static int ActiveScene { get; private set; } = -1;

        internal static AsyncOperation RequestScene(int index)
        {
            // Progress reads 0.9 at once, and the whole scene is built in one go at the end of a
            // later Step. In Unity, progress climbs during the load and holds at 0.9 only while
            // allowSceneActivation is false.
            var op = new AsyncOperation { progress = 0.9f };
            pendingScene = (index, op);
            return op;
        }
        static void SceneLoads()
        {
            if (pendingScene == null || !pendingScene.Value.op.allowSceneActivation) return;
            var (index, op) = pendingScene.Value;
            pendingScene = null;
            LoadSceneNow(index);
            op.progress = 1f;
            op.isDone = true;
        }
        /// <summary>Destroys what is not DontDestroyOnLoad, builds the scene and wakes it.</summary>
        public static void LoadSceneNow(int index)
        {
            foreach (var g in Roots().Where(g => !g.persistent).ToArray()) DestroyNow(g);
            ActiveScene = index;
            var before = new HashSet<GameObject>(objects);
            sceneBuilding = true;
            try
            {
                SceneBuilder?.Invoke(index);
                foreach (var g in objects.Where(g => !before.Contains(g) && g.placeholder).ToArray())
                    foreach (var c in g.components.ToArray()) FillPlaceholders(c);
                SceneBuilt?.Invoke(index);
            }
            finally { sceneBuilding = false; }
            Wake(objects.Where(g => !before.Contains(g)).ToArray());
        }
    }
}
