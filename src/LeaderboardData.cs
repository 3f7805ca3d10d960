/*
 * Plain container for a leaderboard query: a list of Score entries, a time-scope enum used by
 * queries, and a Result wrapper pairing the data with success and error.
 */
using System.Collections.Generic;
using System;
public class LeaderboardData {
  public enum TimeScope { Today, ThisWeek, AllTime };

  public class Result {
    public LeaderboardData leaderboard;
    public bool success;
    public string error = string.Empty;
 
    public Result(LeaderboardData leaderboard, bool success, string error) {
      this.leaderboard = leaderboard;
      this.success = success;
      this.error = error;
    }
 
    /// <summary>
    /// Shorthand for a successful result with an empty error.
    /// </summary>
    public Result(LeaderboardData leaderboard) {
      this.leaderboard = leaderboard;
      this.success = true;
      this.error = string.Empty;
    }
  }

  public class Score {
    public string playerId;
    public long value;
    public string formattedScore;
    public DateTime date;

    public Score() {
    }

    /// <summary>
    /// Field-by-field copy. DateTime is a value type and strings are immutable, so changing the
    /// copy never alters the source.
    /// </summary>
    public Score(LeaderboardData.Score score) {
      this.playerId = score.playerId;
      this.value = score.value;
      this.formattedScore = score.formattedScore;
      this.date = score.date;
    }  
  }

  /// <summary>
  /// Starts as an empty list, so a new instance never has null scores.
  /// </summary>
  public List<LeaderboardData.Score> scores = new System.Collections.Generic.List<LeaderboardData.Score>();
}
