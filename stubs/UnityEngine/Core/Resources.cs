// Stand-in for UnityEngine.Resources (engine), reading EngineHost's resources folder:
//   TextAsset        <path>.json, .txt or .bytes (null when missing, as in Unity);
//   ScriptableObject <path>.json deserialized into its serialized fields (see UnityJson), else a blank instance;
//   SpriteAtlas      blank atlas; <path>.json, if present, is the array of sprite names it lists;
//   GameObject/component prefab: a blank template GameObject named after the path, outside any scene;
//   Sprite, AudioClip, Material...: an empty asset named after the path.
// Loaded assets are cached per path and type until UnloadAsset.
using System;
using System.Collections.Generic;
using System.IO;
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
                if (type == typeof(GameObject)) return template;
                return template.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            if (asset is SpriteAtlas atlas && json != null)
                atlas.SpriteNames = JsonConvert.DeserializeObject<string[]>(File.ReadAllText(json));
            return asset;
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<(string, Type), Object>>(Cache))
                if (ReferenceEquals(pair.Value, asset)) Cache.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Completed();
    }
}
