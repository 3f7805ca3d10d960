/*
 * Base for analytics backends. Subclasses supply the session, event, timed-event, counter and
 * error calls. The base adds a single-pair overload, once-per-install logging tracked with
 * PlayerPrefs flags, and an integer rounding helper.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Analytics {
  private const string playerPrefsPrefix = "AnalyticsLogged_";

  public abstract void StartSession();
  public abstract void EndSession();

  public abstract void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool timed = false);
  /// <summary>
  /// Wraps the one name/value pair in a new dictionary and forwards it to the abstract overload.
  /// </summary>
  public void LogEvent(string eventName, string parameterName, string parameterValue, bool timed = false) {
    LogEvent(eventName, new Dictionary<string, string> {{ parameterName, parameterValue }}, timed);
  }

  /// <summary>
  /// The flag key is the prefix plus only the event name, so parameters do not matter. A second
  /// call with different parameters is dropped. The flag is set only after LogEvent returns, so an
  /// exception there leaves the event eligible again.
  /// </summary>
  public void LogEventOnce(string eventName, Dictionary<string, string> parameters = null) {
    var logged = PlayerPrefs.GetInt(playerPrefsPrefix + eventName, 0);
    if(logged == 0) {
      LogEvent(eventName, parameters);
      PlayerPrefs.SetInt(playerPrefsPrefix + eventName, 1);
    }
  }
  public void LogEventOnce(string eventName, string parameterName, string parameterValue) {
    var logged = PlayerPrefs.GetInt(playerPrefsPrefix + eventName, 0);
    if(logged == 0) {
      LogEvent(eventName, parameterName, parameterValue);
      PlayerPrefs.SetInt(playerPrefsPrefix + eventName, 1);
    }
  }

  public abstract void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null);

  public abstract void IncrementEvent(string eventName, int increment = 1);

  public abstract void LogError(string errorName, string message, string errorClass = "");

  /// <summary>
  /// Divides as floats and floors toward negative infinity. For example, 37 with significance 10
  /// gives 3.7, floored to 3, so 30. Likewise -37 gives -3.7, floored to -4, so -40.
  /// </summary>
  public static int RoundDown(int value, int significance) {
    return Mathf.FloorToInt((float)value / (float)significance) * significance;
  }

  public virtual void Initialize() {}
}
