// Stand-in for UnityEngine.Application, Debug, SystemInfo and PlayerPrefs (engine): the data folder is
// EngineHost.DataPath; logs go to EngineHost.Log; PlayerPrefs is a JSON file in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static partial class Application
    {
        // The player's bundle version (a project setting in Unity); this stand-in has one fixed version.
        public static string version => "1.0.0";
        public static string persistentDataPath => EngineHost.DataPath;
        public static bool isMobilePlatform => false;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>
        /// Only the host desktop OS is reported, so this never gives IPhonePlayer or Android,
        /// unlike Unity running on those devices.
        /// </summary>
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only logs the address, whereas Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Log("OpenURL: " + url);

        public static void Quit() => EngineHost.RequestQuit();

        internal static void Reset()
        {
            targetFrameRate = -1;
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }

    public static partial class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString());
        public static void LogWarning(object message) => EngineHost.Log("Warning: " + message);
        public static void LogError(object message) => EngineHost.Log("Error: " + message);
        public static void LogException(Exception exception) => EngineHost.Log("Exception: " + exception);
    }

    public static partial class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;

        // Stable per machine and user, like the device id on a phone.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "/" + Environment.UserName;
                uint h = 2166136261;
                foreach (char c in seed) h = (h ^ c) * 16777619;
                return h.ToString("x8") + ((uint)seed.Length * 2654435761u).ToString("x8");
            }
        }
    }

    public static partial class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Only this call writes the file, whereas Unity also writes PlayerPrefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            if (_values == null) return;
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }

        internal static void Reset() => _values = null;
    }
}
