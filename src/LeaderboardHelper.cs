/*
 * Searches a LeaderboardData's score list. Results are copies, so callers can change them without
 * touching the leaderboard.
 */
using System.Collections.Generic;

public class LeaderboardHelper {
  /// <summary>
  /// Returns a copy of the first entry with a matching playerId, or null when none matches.
  /// </summary>
  public static LeaderboardData.Score FindScoreForPlayer(LeaderboardData leaderboard, string playerId) {
    LeaderboardData.Score foundScore = null;
    foreach(LeaderboardData.Score score in leaderboard.scores) {
      if (score.playerId == playerId) {
        foundScore = new LeaderboardData.Score(score);
        break;
      }
    }
    return foundScore;
  }

  /// <summary>
  /// Does a single pass that skips the player's own entry. lower is the highest score not above
  /// playerScore, higher is the lowest not below it, and playersBeaten lists strictly lower scores.
  /// For example, with 50, 80 and 120 against 100, the result is lower 80, higher 120, and beaten
  /// 50 and 80. A tie counts as a neighbour on both sides but is not beaten.
  /// </summary>
  public static LeaderboardData.Score[] FindNeighbouringScoreInLeaderboard(LeaderboardData leaderboard, string playerId, long playerScore, out List<string> playersBeaten) {
    LeaderboardData.Score lower = null;
    LeaderboardData.Score higher = null;

    playersBeaten = new List<string>();

    foreach(LeaderboardData.Score score in leaderboard.scores) {
      if (score.playerId != playerId) {
        if (score.value < playerScore) {
          playersBeaten.Add(score.playerId);
        }

        // Seeding lower here guarantees it is non-null before the comparison below dereferences
        // it. The same holds for higher.
        if (lower == null && score.value <= playerScore) {
          lower = score;
        }
        if (higher == null && score.value >= playerScore) {
          higher = score;
        }

        if (score.value <= playerScore) {
          if (score.value > lower.value) {
            lower = score;
          }
        }
        if(score.value >= playerScore) {
          if (score.value < higher.value) {
            higher = score;
          }
        }
      }
    }

    // Index 0 is the lower neighbour and index 1 the higher. Each is null when no such score
    // exists.
    var ret = new LeaderboardData.Score[2];
    if (lower != null) {
      ret[0] = new LeaderboardData.Score(lower);
    } else {
      ret[0] = null;
    }
    if (higher != null) {
      ret[1] = new LeaderboardData.Score(higher);
    } else {
      ret[1] = null;
    }
    return ret;
  }

}
