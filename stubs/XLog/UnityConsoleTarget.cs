// Stand-in for XLog.Unity / XLog.UnityEngineLogger.Extensions (the maker's logging library's engine side):
// formats a log line and hands it to the engine's console.
using UnityEngine;
using XLog.UnityEngineLogger.Extensions;

namespace XLog.Unity
{
    public static class UnityConsoleTarget
    {
        public static void Write(LogLevel level, string name, string group, string message)
        {
            var source = group == null ? name : name + " [" + group + "]";
            EngineHost.Log("[" + level.Tag() + "] " + source + ": " + message);
        }
    }
}

namespace XLog.UnityEngineLogger.Extensions
{
    public static class LogLevelExtensions
    {
        public static string Tag(this LogLevel level) => level == LogLevel.Warning ? "WARN" : level.ToString().ToUpperInvariant();
    }
}
