// Stand-in for the maker's logging libraries (not available here): NorthernApex.Logger (LogLevel,
// Log, LogMgr, Logger, LogFilter), CabineLog of NorthernApex.CabineTRACK.CWS.Comm and the
// GetDescription extension of NorthernApex.ExtMethodsLib. One sink: timestamped lines to standard
// output and, once CabineLog.InitializeLogger has named it, to a log file (in the folder of the
// environment variable WRV_LOG_FOLDER, else the system temp folder), filtered by the minimum level.

using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using NorthernApex.ExtMethodsLib;
using NorthernApex.Logger;

namespace NorthernApex.Logger
{
    /// <summary>
    /// Severity of a log line. The upper-case names are aliases of the same values.
    /// </summary>
    public enum LogLevel
    {
        [Description("Debug")] Debug = 0,
        [Description("Info")] Info = 1,
        [Description("Error")] Error = 2,
        [Description("Debug")] DEBUG = Debug,
        [Description("Info")] INFO = Info,
        [Description("Error")] ERROR = Error
    }

    /// <summary>Lets through the lines at or above a minimum level.</summary>
    public class LogFilter
    {
        public LogFilter(LogLevel minimumLevel)
        {
            MinimumLevel = minimumLevel;
        }

        public LogLevel MinimumLevel { get; }

        public bool Passes(LogLevel level) => level >= MinimumLevel;
    }

    /// <summary>The one sink every logging call ends in.</summary>
    public static class Logger
    {
        private static readonly object _sync = new object();
        private static volatile LogFilter _filter = new LogFilter(LogLevel.Info);
        private static StreamWriter _file;

        public static void SetMinimumLevel(LogFilter filter)
        {
            lock (_sync)
                _filter = filter;
        }

        public static void Log(LogLevel level, string format, params object[] args)
        {
            if (!_filter.Passes(level))
                return;
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}",
                DateTime.Now, level.GetDescription().ToUpperInvariant(), text);
            lock (_sync)
            {
                Console.Out.WriteLine(line);
                _file?.WriteLine(line);
            }
        }

        /// <summary>Sends the lines from now on to this file too (appending).</summary>
        internal static void OpenFile(string path)
        {
            lock (_sync)
            {
                _file?.Dispose();
                var stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                _file = new StreamWriter(stream) { AutoFlush = true };
            }
        }
    }

    public static class Log
    {
        public static void Write(LogLevel level, string format, params object[] args)
        {
            Logger.Log(level, format, args);
        }
    }

    public static class LogMgr
    {
        public static void Log(LogLevel level, string format, params object[] args)
        {
            Logger.Log(level, format, args);
        }
    }
}

namespace NorthernApex.CabineTRACK.CWS.Comm
{
    /// <summary>Sets up the application's log.</summary>
    public static class CabineLog
    {
        /// <summary>Opens the log file &lt;name&gt;.log in WRV_LOG_FOLDER, or the temp folder.</summary>
        public static void InitializeLogger(string name)
        {
            string folder = Environment.GetEnvironmentVariable("WRV_LOG_FOLDER");
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            Logger.Logger.OpenFile(Path.Combine(folder, name + ".log"));
        }

        /// <summary>Sets the minimum level from the description of a LogLevel.</summary>
        public static void SetLogLevel(string description)
        {
            LogLevel level = Enum.GetValues(typeof(LogLevel)).Cast<LogLevel>()
                .First(l => l.GetDescription() == description);
            Logger.Logger.SetMinimumLevel(new LogFilter(level));
        }
    }
}

namespace NorthernApex.ExtMethodsLib
{
    public static class EnumExtensions
    {
        /// <summary>The [Description] of an enum value, or its name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
