// Stand-in for Infra.Logging (the maker's logging set-up): LoggingInitializer applies a LoggerConfiguration to
// XLog's default manager; LogGroups names the groups a line may be tagged with.
using XLog;

namespace Infra.Logging
{
    public class LoggerConfiguration
    {
        public LogLevel MinLevel = LogManager.Default.MinLevel;
    }

    // A group is a tag written on the line; the game adds its own groups in a subclass.
    public class LogGroups
    {
        public const string Initialization = "Initialization";
    }

    public class LoggingInitializer
    {
        private readonly LoggerConfiguration _configuration;

        public LoggingInitializer(LoggerConfiguration configuration)
        {
            _configuration = configuration;
        }

        // Groups need no set-up: every group is written.
        public void Initialize(LogGroups groups)
        {
            LogManager.Default.MinLevel = _configuration.MinLevel;
        }
    }
}
