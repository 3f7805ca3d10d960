/*
 * Base for platform game services covering sign-in, player lookup, leaderboards and achievements,
 * with async outcomes delivered to callbacks. It keeps two name-to-id maps. The game fills them
 * through AddLeaderboard and AddAchievement before use, and subclasses turn the game's names into
 * platform ids with GetLeaderboardId and GetAchievementId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class GamePlatform
{
  /// <summary>
  /// Outcome of an asynchronous platform call, where error describes a failure.
  /// </summary>
  public class AsyncResult
  {
    public bool success;
    public string error;

    public AsyncResult(bool success, string error = "")
    {
      this.success = success;
      this.error = error;
    }
  }

  /// <summary>
  /// Keyed by the game's own name. Only the first registration for a name is kept.
  /// </summary>
  private Dictionary<string, string> leaderBoardNameToId = new Dictionary<string, string>();
  private Dictionary<string, string> achievementNameToId = new Dictionary<string, string>();

  public virtual void Initialize() { }

  public abstract void Login(Action<AsyncResult> result);

  public abstract void Logout();

  public abstract bool IsSignedIn();

  public abstract void GetLoggedInPlayer(Action<PlayerData> result);

  public abstract void LoadPlayerData(string playerId, Action<PlayerData, string> result);

  public abstract void ShowAllLeaderboards(LeaderboardData.TimeScope timeScope = LeaderboardData.TimeScope.AllTime);

  public abstract void ShowLeaderboard(string leaderboardName, LeaderboardData.TimeScope timeScope = LeaderboardData.TimeScope.AllTime);

  public abstract void ShowAllAchievements();

  public abstract void LoadLeaderboardData(string leaderboardName, LeaderboardData.TimeScope timeScope, bool friendsOnly, bool playerCeneterd, Action<LeaderboardData.Result> result);

  public abstract void SubmitScore(string leaderboardName, long score, Action<AsyncResult> result);

  public abstract void UnlockAchievent(string achievementName, Action<AsyncResult> result = null);

  public abstract void RevealAchievement(string achievementName);

  /// <summary>
  /// Duplicate names are ignored rather than overwritten. For example, adding "best" with "A" and
  /// then with "B" keeps "A". A null name throws from the dictionary.
  /// </summary>
  public void AddLeaderboard(string leaderboardName, string leaderboardId) {
    if (!leaderBoardNameToId.ContainsKey(leaderboardName)) {
      leaderBoardNameToId[leaderboardName] = leaderboardId;
    }
  }
  /// <summary>
  /// When the name is unknown it logs a warning naming it. TryGetValue resets id to null on a miss,
  /// so the caller receives null, not the empty string.
  /// </summary>
  protected string GetLeaderboardId(string leaderboardName) {
    string id = string.Empty;
    if (!leaderBoardNameToId.TryGetValue(leaderboardName, out id)) {
      Logger.LogWarning("Nincs ilyen leaderboard név felvéve: " + leaderboardName);
    }
    return id;
  }
  public void AddAchievement(string achievementName, string achievementId) {
    if (!achievementNameToId.ContainsKey(achievementName)) {
      achievementNameToId[achievementName] = achievementId;
    }
  }
  /// <summary>
  /// Same lookup as for leaderboards: an unknown name logs a warning and yields null.
  /// </summary>
  protected string GetAchievementId(string achievementName) {
    string id = string.Empty;
    if (!achievementNameToId.TryGetValue(achievementName, out id)) {
      Logger.LogWarning("Nincs ilyen achievement név felvéve: " + achievementName);
    }
    return id;
  }
}
