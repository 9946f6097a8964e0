// Stand-in for XLog (the maker's logging library), written from its callers: named loggers writing
// "[LEVEL] name: message" lines to the engine's console, from a minimum level (env XPOOL_LOG, default Trace).
using System;
using XLog.Unity;
using XLog.UnityEngineLogger.Extensions;

namespace XLog
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warning,
        Error
    }

    public class LogManager
    {
        public static LogManager Default { get; } = new LogManager();

        public LogLevel MinLevel { get; set; } = ParseLevel(Environment.GetEnvironmentVariable("XPOOL_LOG"));

        public Logger GetLogger(string name) => new Logger(this, name);

        // A level's name or tag, any case ("warn", "Warning", "ERROR"); anything else is Trace.
        private static LogLevel ParseLevel(string value)
        {
            foreach (LogLevel level in Enum.GetValues(typeof(LogLevel)))
            {
                if (string.Equals(value, level.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(value, level.Tag(), StringComparison.OrdinalIgnoreCase))
                    return level;
            }
            return LogLevel.Trace;
        }
    }

    public class Logger
    {
        private readonly LogManager _manager;
        private readonly string _name;

        internal Logger(LogManager manager, string name)
        {
            _manager = manager;
            _name = name;
        }

        public void Trace(string message) => Write(LogLevel.Trace, null, message);

        public void Trace(string group, string message) => Write(LogLevel.Trace, group, message);

        public void Debug(string message) => Write(LogLevel.Debug, null, message);

        public void Info(string message) => Write(LogLevel.Info, null, message);

        public void Info(string group, string message) => Write(LogLevel.Info, group, message);

        public void Warn(string message) => Write(LogLevel.Warning, null, message);

        public void Error(string message) => Write(LogLevel.Error, null, message);

        private void Write(LogLevel level, string group, string message)
        {
            if (level >= _manager.MinLevel)
                UnityConsoleTarget.Write(level, _name, group, message);
        }
    }
}
