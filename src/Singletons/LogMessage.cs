using NorthernApex.Logger;

namespace Singletons
{
    /// <summary>
    /// Short forms of the log calls, forwarding to the application log.
    /// </summary>
    internal static class LogMessage
    {
        public static void LogError(string format, params object[] args)
        {
            Log.Write(LogLevel.Error, format, args);
        }

        public static void LogDebug(string format, params object[] args)
        {
            Log.Write(LogLevel.Debug, format, args);
        }
    }
}
