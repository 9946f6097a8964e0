/*
 * Keeps each value as a JSON file in the application's data folder, keyed by the type name or the
 * given key; a missing file reads as default(T).
 */
using System.IO;
using UnityEngine;
using XPool.GameData;

namespace XPool
{
    public class LocalStorage : ILocalStorage
    {
        public void ClearData<T>()
        {
            if (File.Exists(PathOf(typeof(T).Name)))
            {
                File.Delete(PathOf(typeof(T).Name));
            }
        }

        public T GetData<T>() => GetData<T>(typeof(T).Name);

        public T GetData<T>(string key)
        {
            var path = PathOf(key);
            return File.Exists(path) ? Utils.DeserializeJson<T>(File.ReadAllText(path)) : default(T);
        }

        public void SetData<T>(T data) => SetData(typeof(T).Name, data);

        public void SetData<T>(string key, T data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(key), Utils.SerializeObject(data));
        }

        private static string PathOf(string key) => Path.Combine(Application.persistentDataPath, key + ".json");
    }
}
