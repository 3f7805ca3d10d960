using System;
using UnityEngine;

public class EditorPlatform : GamePlatform {
  private const string ALL_TIME_RECORD = "ALL_TIME_RECORD";

  /// <summary>
  /// The callback is invoked without a null check, so a callback is required here.
  /// </summary>
  public override void Login(Action<AsyncResult> result) {
    result(new AsyncResult(true, string.Empty));
  }

  public override void Logout() {
  }

  public override void ShowAllLeaderboards(LeaderboardData.TimeScope timeScope = LeaderboardData.TimeScope.AllTime) {
  }

  public override void ShowLeaderboard(string leaderboardName, LeaderboardData.TimeScope timeScope = LeaderboardData.TimeScope.AllTime) {
  }

  public override void ShowAllAchievements() {
  }

  public override void LoadLeaderboardData(string leaderboardName, LeaderboardData.TimeScope timeScope, bool friendsOnly, bool playerCeneterd, Action<LeaderboardData.Result> result) {
    // Returns a successful result whose leaderboard has no scores.
    result(new LeaderboardData.Result(new LeaderboardData()));
  }

  public override void SubmitScore(string leaderboardName, long score, Action<AsyncResult> result) {
    // Overwrites the stored value on every submission, whatever the leaderboard name or previous
    // value. The long is cast unchecked, so values outside int range keep only their low 32 bits.
    PlayerPrefs.SetInt(ALL_TIME_RECORD, (int)score);
    result(new AsyncResult(true, string.Empty));
  }

  public override bool IsSignedIn() {
    return true;
  }

  public override void GetLoggedInPlayer(Action<PlayerData> result) {
    if(result != null) {
      result(null);
    }
  }

  public override void LoadPlayerData(string playerId, Action<PlayerData, string> result) {
    if(result != null) {
      // Reports no player, with "Editor" as the error text.
      result(null, "Editor");
    }
  }

  public override void UnlockAchievent(string identifier, Action<AsyncResult> result) {
    if(result != null) {
      // Unlocking always reports failure.
      result(new AsyncResult(false, "EditorPlatform"));
    }
  }

  public override void RevealAchievement(string achievementName) {
  }
}
