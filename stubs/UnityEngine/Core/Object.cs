// Stand-in for UnityEngine.Object (engine): identity, "destroyed == null", Instantiate (hierarchy clone
// with field copy and re-pointed inner references), Destroy at the end of the frame, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool _destroyed;
        internal bool _destroyPending;

        public virtual string name { get; set; }

        public int GetInstanceID() => _id;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => IsAlive(o);

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() => _id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, position, rotation);
        }

        private static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcRoot = original is GameObject g ? g : (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = CloneTree(srcRoot, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component src) // includes the transforms
                    CopyFields(src, (Component)pair.Value, map);
            clone.name = srcRoot.name + "(Clone)";
            Transform t = clone.transform;
            if (position.HasValue)
            {
                t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null)
            {
                if (worldStays) { t.localPosition = srcRoot.transform.position; t.localRotation = srcRoot.transform.rotation; }
                t.SetParent(parent, worldStays);
            }
            if (parent == null) clone.AttachToScene(SceneManagement.SceneManager.SceneForNewObjects());
            clone.SendActivation(true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform, false);
            dst._activeSelf = src._activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = dst;
                dst._components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform._children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform._parent = dst.transform;
                dst.transform._children.Add(cg.transform);
            }
            return dst;
        }

        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Game types copy what Unity serializes; the engine stand-in's own types copy all their state.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(InstanceFields))
                {
                    bool skip = engineType
                        ? f.IsInitOnly || f.Name == "_parent" && t == typeof(Transform) || t == typeof(Behaviour) && f.Name != "_enabled" || t == typeof(MonoBehaviour)
                        : !Placeholders.IsSerialized(f) || !UnitySerializable(f.FieldType);
                    if (!skip) f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static bool UnitySerializable(Type t) =>
            !Placeholders.IsSystemType(t) || t.IsPrimitive || t == typeof(string) || t.IsArray
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate) return null; // subscriptions are not serialized
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (var e in (IList)v)
                    if (!(e is Delegate)) list.Add(CopyValue(e, map)); // runtime listeners stay with the original
                return list;
            }
            if (t.IsValueType) return v;
            bool serializable = !Placeholders.IsSystemType(t) && (t.IsSerializable || t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
            // Here a field whose type is a game class without [Serializable] keeps the same object
            // as the original, so the clone and the original share it. Unity does not serialize
            // such a field, so in Unity the clone keeps the value the class's constructor or
            // initializer gives.
            if (!serializable) return v;
            object copy = t.GetConstructor(InstanceFields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj) || obj._destroyPending) return;
            obj._destroyPending = true;
            EngineHost.PendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) c.DestroyComponentNow();
            else obj._destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            root.gameObject.AttachToScene(SceneManagement.SceneManager.DontDestroyScene);
        }
    }
}
