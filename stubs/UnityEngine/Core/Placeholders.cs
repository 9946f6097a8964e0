// Stand-in for the scene and asset data a Unity project carries (engine): blank placeholders. When a component
// (or ScriptableObject) is made, each null field Unity would serialize ([SerializeField] or public, not
// [NonSerialized]/readonly) gets a blank value:
//   GameObject -> a child GameObject named after the field (RectTransform when the holder has one);
//   Transform/RectTransform -> that child's transform; another component type -> the child with that component;
//   ScriptableObject -> Resources/<TypeName>.json where it exists, else a new instance; Sprite, AudioClip, Material, SpriteAtlas... -> an empty asset named after
//   the field. Without a holder GameObject (inside a ScriptableObject) GameObject/component fields get a
//   template GameObject outside any scene, as a prefab would be. Null arrays and lists become empty ones;
//   [Serializable] class fields are created and filled the same way. Nesting stops at MaxDepth.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal const int MaxDepth = 4;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && seen.Add(f.Name)) yield return f;
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static bool IsSystemType(Type t) =>
            t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Newtonsoft") || t.Namespace.StartsWith("Microsoft"));

        // A plain class Unity would serialize inline.
        internal static bool IsDataClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !IsSystemType(t) && !t.ContainsGenericParameters
            && (t.IsSerializable || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")))
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void Fill(object target, int depth) => Fill(target, (target as Component)?.gameObject, depth);

        private static void Fill(object target, GameObject holder, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (Object.IsAlive(value as Object) || depth >= MaxDepth) continue;
                    // A prefab field refers to an asset, not to a child in the scene.
                    bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                    object made = Create(ft, f.Name, prefab ? null : holder, depth + 1);
                    if (made != null) f.SetValue(target, made);
                }
                else if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (value == null)
                        f.SetValue(target, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    else if (depth < MaxDepth)
                        foreach (var e in (IEnumerable)value)
                            if (e != null && IsDataClass(e.GetType())) Fill(e, holder, depth + 1);
                }
                else if (IsDataClass(ft) && depth < MaxDepth)
                {
                    if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft, true));
                    Fill(value, holder, depth + 1);
                }
            }
        }

        private static object Create(Type type, string name, GameObject holder, int depth)
        {
            if (type.IsAbstract || type == typeof(Object)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                bool rect = type == typeof(RectTransform) || (holder != null && holder.transform is RectTransform);
                var go = new GameObject(name, rect, false) { _placeholderDepth = depth, _isAsset = holder == null };
                if (holder != null) go.transform.SetParent(holder.transform, false);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return go.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // An asset the scene referenced: Resources/<TypeName>.json where the project ships one.
                if (System.IO.File.Exists(System.IO.Path.Combine(EngineHost.ResourcesFolder, type.Name + ".json")))
                    return Resources.Load(type.Name, type);
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = name;
                Fill(so, null, depth);
                return so;
            }
            var asset = type == typeof(TextAsset) ? new TextAsset("") : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
