// Stand-in for UnityEngine.Resources (engine), reading EngineHost's resources folder:
//   TextAsset        <path>.json, .txt or .bytes (null when missing, as in Unity);
//   ScriptableObject <path>.json deserialized into its serialized fields (see UnityJson), else a blank instance;
//   SpriteAtlas      blank atlas; <path>.json, if present, is the array of sprite names it lists;
//   GameObject/component prefab: a blank template GameObject named after the path, outside any scene, with the
//                    components and values <path>.json gives (see ApplyPrefabData);
//   Sprite, AudioClip, Material...: an empty asset named after the path.
// Loaded assets are cached per path and type until UnloadAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> Cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (Cache.TryGetValue((path, type), out var cached) && Object.IsAlive(cached)) return cached;
            Object asset = Create(path, type);
            if (asset != null) Cache[(path, type)] = asset;
            return asset;
        }

        private static string FindFile(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        private static Object Create(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string json = FindFile(path, ".json");
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path, ".json", ".txt", ".bytes");
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (json == null) { var blank = ScriptableObject.CreateInstance(type); blank.name = name; return blank; }
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = name;
                JsonConvert.PopulateObject(File.ReadAllText(json), so, UnityJson.Settings);
                Placeholders.Fill(so, 0);
                return so;
            }
            if (type.IsAbstract) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var template = new GameObject(name, false, false) { _isAsset = true };
                var component = type == typeof(GameObject) ? null : template.AddComponent(type);
                if (json != null) ApplyPrefabData(template, File.ReadAllText(json));
                return component ?? (Object)template;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            if (asset is SpriteAtlas atlas && json != null)
                atlas.SpriteNames = JsonConvert.DeserializeObject<string[]>(File.ReadAllText(json));
            return asset;
        }

        // Prefab data: {"Child/Path:ComponentType": {member: value}}; the child path is optional and made when
        // missing, the component is added when missing; values as JSON, an asset as its Resources path (see PrefabSerializer).
        private static void ApplyPrefabData(GameObject template, string json)
        {
            var serializer = PrefabSerializer(template);
            foreach (var entry in Newtonsoft.Json.Linq.JObject.Parse(json).Properties())
            {
                int colon = entry.Name.LastIndexOf(':');
                GameObject target = template;
                if (colon > 0)
                    foreach (var part in entry.Name.Substring(0, colon).Split('/'))
                    {
                        Transform child = null;
                        for (int i = 0; i < target.transform.childCount; i++)
                            if (target.transform.GetChild(i).name == part) child = target.transform.GetChild(i);
                        if (child == null)
                        {
                            child = new GameObject(part, false, false) { _isAsset = true }.transform;
                            child.SetParent(target.transform, false);
                        }
                        target = child.gameObject;
                    }
                string typeName = entry.Name.Substring(colon + 1);
                Type componentType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
                var component = target.GetComponent(componentType) ?? target.AddComponent(componentType);
                using (var reader = entry.Value.CreateReader()) serializer.Populate(reader, component);
            }
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<(string, Type), Object>>(Cache))
                if (ReferenceEquals(pair.Value, asset)) Cache.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Completed();
    }
}
