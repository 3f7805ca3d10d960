/*
 * Unlocks platform achievements by listening to game events: Initialize hooks the game-start,
 * game-end and lane-change events, and each handler runs independent checks against the
 * GameController's current stage and state, the Database level packs and SaveManager progress.
 * Every check that passes logs a message, asks the platform plugin to unlock the achievement by
 * its enum name, and records an analytics event. No unlocked flags are kept here, so a check that
 * still holds repeats its unlock call on later games. Initialize must run after GameController and
 * its ballController exist.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour
{
    //==========DATA==========

    //==========FUNCTIONS==========
    //initialize Achievement Controller
    public void Initialize()
    {
        // Each call adds another subscription, so Initialize should run only once; a second call
        // would make every check fire twice per event.
        GameController.Instance.onInitialized += OnGameInitialized;
        GameController.Instance.onGameEnded += OnGameEnded;
        // Lane changes come from the ball controller, so the hidden-level check runs during play
        // rather than at the end.
        GameController.Instance.ballController.onLaneChange += OnLaneChange;
    }

    //during game play
    private void OnLaneChange(LaneType lane)
    {
        CheckForTheHiddenLevel(lane);
    }

    //when game is initialized
    private void OnGameInitialized()
    {
        // Runs at initialization, so the tries count it reads is whatever was saved before this
        // run starts.
        CheckForTrialAndError();
    }

    //end of game checklist
    private void OnGameEnded(bool success)
    {
        // Each check decides from GameController.Instance.state and the stage flags; the checks
        // share no state, so their order only changes the order of logs and unlock calls.
        CheckForAllShiny();
        CheckForChallengeAccepted();
        CheckForEasyAsAPie();
        CheckForAdditionalStages();
        CheckForPathOfGlass();
        CheckForPileOfGold();
        CheckForEveryNookAndCranny();
        CheckForThreeTimesACharm();
        CheckForIDontGiveUp();
        CheckForAlmostHadIt();
        CheckForMissedSomething();
    }

    //"for all shiny" checks
    private void CheckForAllShiny()
    {
        if(GameController.Instance.IsNormalStage)
        {
            // Unlocks as soon as any single pack has three stars on every level; a pack with zero
            // levels counts as complete.
            for(int levelPackIndex = 0, levelPackCount = Database.Instance.levelPacks.Length; levelPackIndex < levelPackCount; levelPackIndex++ )
            {
                bool completedPack = true;
                for (int i = 0; i < Database.Instance.levelPacks[levelPackIndex].levelResources.Length; i++ )
                {
                    int stars = SaveManager.Instance.GetCollectedStarsForLevel(levelPackIndex, i);
                    if (stars < 3)
                    {
                        completedPack = false;
                        // One level below three stars disqualifies the pack, so the rest of its
                        // levels are skipped.
                        break;
                    }
                }
                if(completedPack)
                {
                    Logger.Log("Achievement Unlocked: All Shiny");
                    PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.AllShiny.ToString(), null);
                    AnalyticsManager.CheckedLogEvent("Achievement_AllShiny", null);
                    // Stops after the first complete pack, so this unlock fires at most once per
                    // game end.
                    break;
                }
            }
        }
    }
    //"challenge accepted" checks
    private void CheckForChallengeAccepted()
    {
        // Any successful daily challenge qualifies; no per-level condition is checked.
        if(GameController.Instance.IsDailyChallenge && GameController.Instance.state == GameState.FinishedSuccess)
        {
            Logger.Log("Achievement Unlocked: Challenge Accepted");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.ChallengeAccepted.ToString(), null);
            AnalyticsManager.CheckedLogEvent("Achievement_ChallengeAccepted", null);
        }
    }
    //"easy as a pie" checks
    private void CheckForEasyAsAPie()
    {
        if(GameController.Instance.IsNormalStage && GameController.Instance.state == GameState.FinishedSuccess)
        {
            int packIndex = GameController.Instance.stageData.levelPackNumber;
            int levelIndex = GameController.Instance.stageData.levelNumber;
            SaveData.LevelProgressSave levelSave = SaveManager.Instance.GetLevelProgress(packIndex, levelIndex);
            // Needs the saved tries count to be exactly 1 for the stage just finished; a missing
            // save entry never qualifies.
            if(levelSave != null && levelSave.tries == 1)
            {
                Logger.Log("Achievement Unlocked: Easy As A Pie");
                PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.EasyAsAPie.ToString(), null);
                AnalyticsManager.CheckedLogEvent("Achievement_EasyAsAPie", null);
            }
        }
    }
    //"the hidden level" check
    private void CheckForTheHiddenLevel(LaneType lane)
    {
        // Only moving onto the Bonus lane during a normal stage counts, and it fires on every such
        // lane change.
        if(GameController.Instance.IsNormalStage && lane == LaneType.Bonus)
        {
            Logger.Log("Achievement Unlocked: The Hidden Level");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.TheHiddenLevel.ToString(), null);
            AnalyticsManager.CheckedLogEvent("Achievement_TheHiddenLevel", null);
        }
    }
    //"additional stages" check
    private void CheckForAdditionalStages()
    {
        // Runs after any game, whatever the stage type or outcome, and only asks whether pack
        // index 1 is unlocked.
        if(SaveManager.Instance.IsLevelPackUnlocked(1))
        {
            Logger.Log("Achievement Unlocked: Additional Stages");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.YouAreNotPrepared.ToString(), null);
            AnalyticsManager.CheckedLogEvent("Achievement_AdditionalStages", null);
        }
    }
    //"path of glass" check
    private void CheckForPathOfGlass()
    {
        // all glass cleared level achievement
        if (GameController.Instance.IsNormalStage && GameController.Instance.state == GameState.FinishedSuccess && GameController.Instance.stageData.levelNumber == 2 && GameController.Instance.stageData.levelPackNumber == 1 && GameController.Instance.PlayStats.NumberOfPointsCollected >= ConfigDatabase.Instance.pointsConfig.hardPoints)
        {
            // Reaching here needs a successful normal stage at level index 2 of pack index 1 with
            // at least the configured hardPoints collected; exactly hardPoints qualifies.
            Logger.Log("Achievement Unlocked: Path Of Glass");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.ThePathOfGlass.ToString(), null);
            AnalyticsManager.CheckedLogEvent("Achievement_PathOfGlass", null);
        }
    }
    //"pile of gold" check
    private void CheckForPileOfGold()
    {
        //collect 500 coins total
        if(SaveManager.Instance.GetTotalCollectedCoins() >= 500)
        {
            // Uses the saved lifetime coin total, not this run's points, so it can unlock after
            // any game, including a failed one.
            Logger.Log("Achievement Unlocked: Pile of Gold");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.PileOfGold.ToString(), null);
            AnalyticsManager.CheckedLogEvent("Achievement_PileOfGold", null);
        }
    }
    //"everynook and cranny" checks
    private void CheckForEveryNookAndCranny()
    {
        // Same scan shape as the all-shiny check, but a pack qualifies when every level's save
        // reports allCoinsCollected.
        for(int levelPackIndex = 0, levelPackCount = Database.Instance.levelPacks.Length; levelPackIndex < levelPackCount; levelPackIndex++)
        {
            bool completedPack = true;
            for(int i = 0; i < Database.Instance.levelPacks[levelPackIndex].levelResources.Length; i++)
            {
                // The result is used without a null test, so this relies on a progress entry
                // existing for every level listed in the Database packs.
                SaveData.LevelProgressSave progress = SaveManager.Instance.GetLevelProgress(levelPackIndex, i);
                if(!progress.allCoinsCollected)
                {
                    completedPack = false;
                    break;
                }
            }

            if (completedPack)
            {
                Logger.Log("Achievement Unlocked: Every Nook And Cranny");
                PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.EveryNookAndCranny.ToString(), null);
                AnalyticsManager.CheckedLogEvent("Achievement_EveryNookAndCranny", null);
                break;
            }
        }
    }
    //"three times the charm" check
    private void CheckForThreeTimesACharm()
    {
        //win the 3rd daily challenge level in a row
        if(GameController.Instance.IsDailyChallenge && SaveManager.Instance.GetDailyChallengeWinStreak() >= 3)
        {
            // Reached when the current stage is a daily challenge and the saved streak is 3 or
            // more, so streaks of 3, 4, 5 and onward all trigger it.
            Logger.Log("Achievement Unlocked: Three Times The Charm");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.ThreeTimesTheCharm.ToString(), null);
			AnalyticsManager.CheckedLogEvent("Achievement_ThreeTimesTheCharm", null);
		}
    }
    //"i don't give up" check
    private void CheckForIDontGiveUp()
    {
        // Starts true and is cleared by the first level below three stars anywhere, so with no
        // packs or levels at all it stays true and unlocks.
        bool completedAll = true;
        for(int packIndex = 0, packCount = Database.Instance.levelPacks.Length; packIndex < packCount; packIndex++)
        {
            for(int levelIndex = 0, levelCount = Database.Instance.levelPacks[packIndex].levelResources.Length; levelIndex < levelCount; levelIndex++)
            {
                int stars = SaveManager.Instance.GetCollectedStarsForLevel(packIndex, levelIndex);
                if(stars < 3)
                {
                    completedAll = false;
                    break;
                }
            }
            // The inner break only leaves the current pack; this second break ends the outer scan
            // too.
            if(!completedAll)
            {
                break;
            }
        }
        if(completedAll)
        {
            Logger.Log("Achievement Unlocked: I Don't Give Up");
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.IDontGiveUp.ToString(), null);
			AnalyticsManager.CheckedLogEvent("Achievement_IDon'tGiveUp", null);
		}
    }
    //"trial and error" check
    private void CheckForTrialAndError()
    {
        //100 tries at a single level in a single life time
        if (GameController.Instance.IsNormalStage )
        {
            int packIndex = GameController.Instance.stageData.levelPackNumber;
            int levelIndex = GameController.Instance.stageData.levelNumber;
            SaveData.LevelProgressSave levelSave = SaveManager.Instance.GetLevelProgress(packIndex, levelIndex);
            // The threshold is inclusive: a saved tries count of 100 or more qualifies, and a
            // missing save entry never does.
            if (levelSave != null && levelSave.tries >= 100)
            {
                Logger.Log("Achievement Unlocked: Trial And Error");
                PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.TrialAndError.ToString(), null);
                AnalyticsManager.CheckedLogEvent("Achievement_TrialAndError", null);
            }
        }
    }
    //"almost had it" check
    private void CheckForAlmostHadIt()
    {
        //have more than 45 coins for a level once you fail it
        if(GameController.Instance.state == GameState.FinishedFailed)
        {
            // Strictly greater than 45: 46 points qualify, 45 do not. This applies to any stage
            // type, not just normal stages.
            if(GameController.Instance.PlayStats.NumberOfPointsCollected > 45)
            {
                Logger.Log("Achievement Unlocked: Almost Had It");
                PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.AlmostHadIt.ToString(), null);
                AnalyticsManager.CheckedLogEvent("Achievement_AlmostHadIt", null);
            }
        }
    }
    //"missed something" check
    private void CheckForMissedSomething()
    {
        //complete a regular level with <10 coins
        if(GameController.Instance.IsNormalStage && GameController.Instance.state == GameState.FinishedSuccess)
        {
            // Strictly under 10: a successful normal stage with 9 points qualifies, while 10 does
            // not.
            if(GameController.Instance.PlayStats.NumberOfPointsCollected < 10)
            {
                Logger.Log("Achievement Unlocked: Missed Something");
                PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.MissedSomething.ToString(), null);
                AnalyticsManager.CheckedLogEvent("Achievement_MissedSomething", null);
            }
        }
    }
}
