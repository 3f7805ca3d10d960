/*
 * No-op Analytics backend that accepts and discards every call. The inherited once-only helpers
 * still set their PlayerPrefs flags, so events marked as logged here will not be sent later.
 */
using System.Collections.Generic;

public class MockAnalytics : Analytics {
  public override void StartSession() { }
  public override void EndSession() { }

  public override void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool timed = false) { }

  public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null) { }

  public override void IncrementEvent(string eventName, int increment = 1) { }

  public override void LogError(string errorName, string message, string errorClass = "") { }
}
