/*
 * Keeps the statistics of one run (progress, points, coins, checkpoint) and turns gameplay events
 * into saved progress, analytics and leaderboard submissions. Init must be called first: it picks
 * a fresh or resumed PlayStats, subscribes the handlers to GameController and level events, and
 * builds the lane exit table that progress tracking depends on. During play, tile jumps update
 * progress and pickups add to the point and coin lists. When the game ends, results are saved and
 * reported for normal stages, daily challenges or tutorials, and lane records are updated for the
 * first two. Listeners are notified through onPlayStatsChanged after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PlayStatsController : MonoBehaviour {
    /// <summary>
    /// The live stats of the current run, which the event handlers change in place.
    /// </summary>
    [HideInInspector]
    public PlayStats playStats;
    /// <summary>
    /// A PlayStats built from playStats when a checkpoint is taken or a run is resumed; while it is
    /// non-null, OnGameStarted does not count a new try.
    /// </summary>
    [HideInInspector]
    public PlayStats lastCheckpoint;
    /// <summary>
    /// These start as empty delegates so they can be invoked without a null check even when nothing
    /// has subscribed.
    /// </summary>
    public Action onPlayStatsChanged = delegate {};
    public Action<int> onLevelPackUnlocked = delegate {};

    /// <summary>
    /// Maps a lane height to the smallest end-position index in that lane; CalculateStageExits
    /// fills it and OnJumpedOnTile divides by it.
    /// </summary>
    private Dictionary<int, int> exitsForLane = new Dictionary<int, int>();

    public bool IsCheckpointAvaible() {
        return lastCheckpoint != null;
    }

    /// <summary>
    /// A null checkpointData starts a fresh run. Otherwise the run resumes from that data and
    /// lastCheckpoint is set as well, which later keeps OnGameStarted from counting a try.
    /// </summary>
    public void Init(PlayStats checkpointData) {
        if(checkpointData == null) {
            playStats = new PlayStats();
        } 
        else {
            playStats = checkpointData;
            lastCheckpoint = new PlayStats(playStats);
        }

        GameController.Instance.onGameStarted += OnGameStarted;
        GameController.Instance.onPickup += OnPickup;
        GameController.Instance.onGameEnded += OnGameEnded;
        GameController.Instance.levelController.onJumpedOnTile += OnJumpedOnTile;
        // The exit table has to exist before any tile jump is handled, because OnJumpedOnTile only
        // updates progress for lanes found in it.
        CalculateStageExits();

        InitRecordMarkers();

        onPlayStatsChanged();
    }

    /// <summary>
    /// Spawns one marker for each stored per-lane record in normal stages and daily challenges;
    /// tutorials get no markers.
    /// </summary>
    private void InitRecordMarkers() {
        if(GameController.Instance.IsNormalStage) {
            var progress = GameController.Instance.saveManager.GetLevelProgress(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber);
            foreach(var pos in progress.recordsPerLane.Values) {
                GameController.Instance.levelController.level.SpawnRecordMarker(pos);
            }
        }
        else if(GameController.Instance.IsDailyChallenge) {
            var progress = GameController.Instance.saveManager.GetDailyChallengeProgress();
            foreach(var pos in progress.recordsPerLane.Values) {
                GameController.Instance.levelController.level.SpawnRecordMarker(pos);
            }
        }
    }

    /// <summary>
    /// When a lane has more than one end position, the nearest one is kept. For example, ends at
    /// indexes 40 and 35 in the same lane give that lane an exit of 35.
    /// </summary>
    private void CalculateStageExits() {
        foreach(Position p in GameController.Instance.levelController.level.data.endPositions) {
            int height = LaneCalculator.GetLaneHeightForTileHeight(p.height, ConfigDatabase.Instance.levelConfig);
            int index = p.index;

            if(exitsForLane.ContainsKey(height)) {
                if(index < exitsForLane[height]) {
                    exitsForLane[height] = index;
                }
            } 
            else {
                exitsForLane.Add(height, index);
            }
        }
    }

    /// <summary>
    /// The checkpoint value and position are written into playStats before lastCheckpoint is built
    /// from it, so the checkpoint includes them.
    /// </summary>
    public void SaveCheckpoint(Position position) {
        playStats.lastCheckpointValue = GameController.Instance.levelController.level.data.GetCheckpointValue(position);
        playStats.lastCheckpointPosition = position;

        lastCheckpoint = new PlayStats(playStats);
    }

    /// <summary>
    /// Progress is the tile index divided by its lane's exit index, clamped to 0..1. Index 20 with
    /// an exit at 40 gives 0.5, and index 50 gives 1. A jump in a lane with no exit leaves progress
    /// unchanged and sends no notification.
    /// </summary>
    private void OnJumpedOnTile(Tile tile) {
        int height = LaneCalculator.GetLaneHeightForTileHeight(tile.data.position.height, ConfigDatabase.Instance.levelConfig);
        int index = tile.data.position.index;

        int laneExit = 0;
        if(exitsForLane.TryGetValue(height, out laneExit)) {
            playStats.progress = Mathf.Clamp01((float)index/(float)laneExit);

            onPlayStatsChanged();
        }
    }

    /// <summary>
    /// Tries are only counted for runs that did not resume from a checkpoint.
    /// </summary>
    private void OnGameStarted() {
        if(!IsCheckpointAvaible()) {
            if(GameController.Instance.IsNormalStage) {
                SaveManager.Instance.IncrementNumberOfTries(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber);
            } 
            else if(GameController.Instance.IsDailyChallenge) {
                SaveManager.Instance.IncrementDailyTries();
            }
            else if(GameController.Instance.IsTutorial) {
                SaveManager.Instance.IncrementTutorialTries(GameController.Instance.tutorialData.sectionNumber);
            }
        }

        onPlayStatsChanged();
    }

    /// <summary>
    /// On success, progress is set to 1 before any saving or reporting, so saved data and analytics
    /// see a finished run.
    /// </summary>
    private void OnGameEnded(bool success) {
        if(success) {
            playStats.progress = 1.0f;
        }

        if(GameController.Instance.IsNormalStage) {
            if(success) {
                // This runs before SaveManager.GameEnded because it treats the saved progress as
                // the state before this run.
                CheckForLevelPackUnlock();
            }

            SaveManager.Instance.BallKilled(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber, GameController.Instance.ballController.ball.GetPosition());
            SaveManager.Instance.GameEnded(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber, playStats, success);

            SendNormalAnalytics(success);
            SendLeaderboardData();
        } 
        else if(GameController.Instance.IsDailyChallenge) {
            // Progress becomes a whole percent, so 0.456 is stored as 46.
            int percent = Mathf.RoundToInt(playStats.progress * 100);
            SaveManager.Instance.BallKilledOnDaily(GameController.Instance.ballController.ball.GetPosition(), percent);
            SaveManager.Instance.DailyChallengeEnded(playStats, success);

            SendDailyAnalytics(success);
        } 
        else if(GameController.Instance.IsTutorial) {
            SaveManager.Instance.TutorialEnded(GameController.Instance.tutorialData.sectionNumber, playStats, success);

            SendTutorialAnalytics(success);
        }

        // This runs in every mode, but only normal stages and daily challenges have records to
        // update.
        UpdateRecords();

        onPlayStatsChanged();
    }

    private void SendLeaderboardData() {
        // Gives a zero-based stage number across all packs. Pack 1, level 2 with 10 stages per
        // pack gives 12.
        int stageNumber = GameController.Instance.stageData.levelPackNumber * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;
        int numberOfPointsCollected = playStats.NumberOfPointsCollected;
        Logger.Log("Sending leaderboard data for stage " + stageNumber);
        try {
            // The leaderboard id is the name of the enum value that is stageNumber steps after
            // Stage01. Any exception from building or submitting the score is logged.
            var leaderboard = (Leaderboards)((int)Leaderboards.Stage01+stageNumber);
            PluginManager.Instance.GamePlatform.SubmitScore(leaderboard.ToString(), numberOfPointsCollected, delegate(GamePlatform.AsyncResult result) {
                Logger.Log("Leaderboard score submitted result: " + result.success + " error: " + result.error);
            });
        }
        catch(Exception) {
            Logger.LogError("No leaderboard for stage " + stageNumber);
        }
    }

    /// <summary>
    /// A lane's record is replaced only if that lane already has an entry and the ball got to a
    /// higher index; lanes with no entry are not added here. The lane key comes from
    /// GetDifficultyForHeight cast to int.
    /// </summary>
    private void UpdateRecords() {
        Position pos = GameController.Instance.ballController.ball.GetPosition();
        int lane = (int)LaneCalculator.GetDifficultyForHeight(pos.height, ConfigDatabase.Instance.levelConfig);

        Dictionary<int, Position> records = null;
        if(GameController.Instance.IsNormalStage) {
            records = GameController.Instance.saveManager.GetLevelProgress(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber).recordsPerLane;
        }
        else if(GameController.Instance.IsDailyChallenge) {
            records = GameController.Instance.saveManager.GetDailyChallengeProgress().recordsPerLane;
        }
        
        if(records != null && records.ContainsKey(lane)) {
            if(records[lane].index < pos.index) {
                records[lane] = pos;
            }
        }
    }

    /// <summary>
    /// Negative pack or level numbers skip the check. Stars are summed over every level twice:
    /// previousStars uses only saved points, and currentStars uses this run's points for the
    /// current level, even when they are lower than the saved points.
    /// </summary>
    private void CheckForLevelPackUnlock() {
        int levelPackNumber = GameController.Instance.stageData.levelPackNumber;
        int levelNumber = GameController.Instance.stageData.levelNumber;
        if(levelPackNumber < 0 || levelNumber < 0) {
            return;
        }

        int previousStars = 0;
        int currentStars = 0;
        for(int j = 0; j < Database.Instance.levelPacks.Length; j++) {
            for(int i = 0; i < Database.Instance.levelPacks[j].levelResources.Length; i++) {
                previousStars += PointsToStars(SaveManager.Instance.GetLevelProgress(j, i).pointsCollected);

                if(i == levelNumber && j == levelPackNumber) {
                    currentStars += PointsToStars(playStats.NumberOfPointsCollected);
                }
                else {
                    currentStars += PointsToStars(SaveManager.Instance.GetLevelProgress(j, i).pointsCollected);
                }
            }
        }

        Logger.Log(string.Format("previousStars: {0}, currentStars: {1}", previousStars, currentStars));
        // A pack unlocks when the star total crosses its requirement. With requirements [0, 10,
        // 25], 9 stars before and 11 after unlock pack 1 but not pack 2. Pack 0 is skipped, and
        // packs already purchased raise no event.
        for(int i = 0; i < ConfigDatabase.Instance.progressConfig.levelpackRequirements.Length; i++) {
            if(i != 0 && previousStars < ConfigDatabase.Instance.progressConfig.levelpackRequirements[i] && ConfigDatabase.Instance.progressConfig.levelpackRequirements[i] <= currentStars) {
                if(!SaveManager.Instance.IsLevelPackPurchased(i)) {
                    onLevelPackUnlocked(i);
                    AnalyticsManager.CheckedLogEvent("StagePackUnlocked_" + i, null);
                }
            }
        }

        // The gain is clamped at zero. A level saved at 3 stars that is replayed for 1 star gives
        // -2, which is reported as 0.
        PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.StarsEarned.ToString(), Mathf.Max(0, currentStars - previousStars));
    }

    /// <summary>
    /// Each threshold adds a star on its own. With thresholds 10, 20 and 30, a score of 25 earns 2
    /// stars.
    /// </summary>
    private int PointsToStars(int points) {
        int starsAccumulated = 0;

        if(points >= ConfigDatabase.Instance.pointsConfig.easyPoints) {
            starsAccumulated += 1;
        }
                                
        if(points >= ConfigDatabase.Instance.pointsConfig.mediumPoints) {
            starsAccumulated += 1;
        }

        if(points >= ConfigDatabase.Instance.pointsConfig.hardPoints) {
            starsAccumulated += 1;
        }

        return starsAccumulated;
    }

    /// <summary>
    /// Pickups with no pickup data are ignored. Points are only kept in playStats, while coins are
    /// also saved straight away in normal stages and daily challenges; in tutorials, coins stay
    /// only in playStats.
    /// </summary>
    private void OnPickup(TileData tileData) {
        if(tileData.pickupData == null) {
            return;
        }

        if(tileData.pickupData.type == PickupType.Point) {
            playStats.pointsCollected.AddLast(tileData.position);
        }
        
        if(tileData.pickupData.type == PickupType.Coin) {
            playStats.coinsCollected.AddLast(tileData.position);

            if(GameController.Instance.IsNormalStage) {
                SaveManager.Instance.CoinCollected(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber, tileData.position);
            } 
            else if(GameController.Instance.IsDailyChallenge) {
                SaveManager.Instance.DailyCoinCollected(tileData.position);
            }
        }

        onPlayStatsChanged();
    }

    /// <summary>
    /// Try and percent values go through AnalyticsManager.RoundDown with 10 before logging. The
    /// percent is only sent on failure.
    /// </summary>
    private void SendTutorialAnalytics(bool success) {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        int tries = SaveManager.Instance.GetTutorialProgress(GameController.Instance.tutorialData.sectionNumber).tries;
        dict.Add("tries", AnalyticsManager.RoundDown(tries, 10).ToString());
        if(!success) {
            int percent = Mathf.RoundToInt(playStats.progress * 100);
            dict.Add("percent", AnalyticsManager.RoundDown(percent, 10).ToString());
        }

        AnalyticsManager.LogEvent((success ? "TutorialSucceeded_" : "TutoriaFailed_") + GameController.Instance.tutorialData.sectionNumber, dict);

        // Section numbers outside 1 to 4 keep the Tutorial1Succeeded default.
        GooglePlayEvents playEvent = GooglePlayEvents.Tutorial1Succeeded;
        switch(GameController.Instance.tutorialData.sectionNumber) {
        case 1:
            playEvent = GooglePlayEvents.Tutorial1Succeeded;
            break;
        case 2:
            playEvent = GooglePlayEvents.Tutorial2Succeeded;
            break;
        case 3:
            playEvent = GooglePlayEvents.Tutorial3Succeeded;
            break;
        case 4:
            playEvent = GooglePlayEvents.Tutorial4Succeeded;
            break;
        }

        if(success) {
            PluginManager.Instance.Analytics.LogEvent(playEvent.ToString(), null, false);
        }
    }

    /// <summary>
    /// The collected coin count is reported as the daily reward on both success and failure.
    /// </summary>
    private void SendDailyAnalytics(bool success) {
        int percent = Mathf.RoundToInt(playStats.progress * 100);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("tries", AnalyticsManager.RoundDown(SaveManager.Instance.GetDailyChallengeProgress().tries, 10).ToString());
        if(!success) {
            dict.Add("percent", AnalyticsManager.RoundDown(percent, 10).ToString());
        }
        dict.Add("collectedCoins", AnalyticsManager.RoundDown(playStats.NumberOfCoinsCollected, 10).ToString());

        AnalyticsManager.LogEvent(success ? "DailyChallengeSucceeded" : "DailyChallengeFailed", dict);

        PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.DailyChallengeReward.ToString(), playStats.NumberOfCoinsCollected);
        if(success) {
            PluginManager.Instance.Analytics.LogEvent(GooglePlayEvents.DailyChallengeSucceeded.ToString(), null, false);
        }
        else {
            PluginManager.Instance.Analytics.LogEvent(GooglePlayEvents.DailyChallengeFailed.ToString(), null, false);
        }
    }

    private void SendNormalAnalytics(bool success) {
        Dictionary<string, string> dict = new Dictionary<string, string>();

        int levelPackNumber = GameController.Instance.stageData.levelPackNumber;
        // Unlike the leaderboard stage number, this one is one-based. Pack 1, level 2 with 10
        // stages per pack gives 13.
        int currentStage = levelPackNumber * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber + 1;

        int tries = SaveManager.Instance.GetLevelProgress(levelPackNumber, GameController.Instance.stageData.levelNumber).tries;
        dict.Add("tries", AnalyticsManager.RoundDown(tries, 10).ToString());
        if(!success) {
            int percent = Mathf.RoundToInt(playStats.progress * 100);
            dict.Add("percent", AnalyticsManager.RoundDown(percent, 10).ToString());
            dict.Add("points", AnalyticsManager.RoundDown(playStats.NumberOfPointsCollected, 10).ToString());
        }

        dict.Add("difficulty", LaneCalculator.GetDifficultyForHeight(
            GameController.Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig).ToString());

        dict.Add("totalStars", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString());

        AnalyticsManager.LogEvent((success ? "StageSucceeded_" : "StageFailed_") + currentStage, dict);

        if(success) {
            PluginManager.Instance.Analytics.LogEvent(GooglePlayEvents.StageSucceeded.ToString(), null, false);
        }
        else {
            PluginManager.Instance.Analytics.LogEvent(GooglePlayEvents.StageFailed.ToString(), null, false);
        }

        // Later thresholds overwrite the result. With thresholds 10, 20 and 30, a score of 25
        // gives 2 stars. A second event name then carries both the stage and the star count.
        if(success) {
            int stars = 0;
            if(ConfigDatabase.Instance.pointsConfig.easyPoints <= playStats.NumberOfPointsCollected) {
                stars = 1;
            }
            if(ConfigDatabase.Instance.pointsConfig.mediumPoints <= playStats.NumberOfPointsCollected) {
                stars = 2;
            }
            if(ConfigDatabase.Instance.pointsConfig.hardPoints <= playStats.NumberOfPointsCollected) {
                stars = 3;
            }

            AnalyticsManager.LogEvent("StageSucceeded_" + currentStage + "_Stars_" + stars, dict);
        }

        // Logs a milestone event named after the saved star total, passed through RoundDown with
        // 10.
        AnalyticsManager.CheckedLogEvent("Got_" + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString() + "_Stars", null);
    }
}
