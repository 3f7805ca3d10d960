/*
 * The game's short way to its analytics backend (PluginManager.Instance.Analytics).
 */
using System.Collections.Generic;

public static class AnalyticsManager
{
    public static void LogEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        PluginManager.Instance.Analytics.LogEvent(eventName, parameters);
    }

    public static void LogEvent(string eventName, string parameterName, string parameterValue)
    {
        PluginManager.Instance.Analytics.LogEvent(eventName, parameterName, parameterValue);
    }

    /// <summary>
    /// Logs the event once per install (Analytics.LogEventOnce).
    /// </summary>
    public static void CheckedLogEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        PluginManager.Instance.Analytics.LogEventOnce(eventName, parameters);
    }

    public static int RoundDown(int value, int significance)
    {
        return Analytics.RoundDown(value, significance);
    }
}
