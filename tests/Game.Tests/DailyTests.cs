// The daily challenge: the difficulty picked, today's level built the same twice, played, its progress saved.
using System;
using System.Text;
using Xunit;

public class DailyTests
{
    [Fact]
    public void TodaysChallengeIsTheSameLevelAndItsProgressIsSaved()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            run.Do("call MainMenuGui.ButtonDailyChallengePressed");
            Assert.Contains("+10", run.Do("texts"));
            run.Do("call DifficutlySelectGui.ButtonEasySelected");
            run.Do("wait 7");

            Assert.Equal(DailyChallengeDifficulty.Easy, GameController.Instance.dailyChallengeData.difficulty);
            LevelData level = GameController.Instance.levelController.level.data;
            DailyChallengeData today = DailyEventController.Instance.GetDailyChallengeDataForToday();
            Assert.Equal(Layout(level), Layout(DailyChallengeBuilder.Instance.Build(today)));
            Assert.Equal(today.numberOfCoins, level.ListPickups(0, level.tiles.GetLength(1), PickupType.Coin).Count);

            // Played through (the game's debug invincibility lets the ball finish on its own).
            run.Do("call PreGameStoreGUI.OnStartButtonClick");
            run.Do("call BallController.set_DebugInvincible true");
            run.Do("wait 3");
            run.Do("tap");
            run.Do("wait 30");
            int coins = GameController.Instance.PlayStats.NumberOfCoinsCollected;
            Assert.True(coins > 0);
            string[] results = run.Do("texts").Split('\n');
            Assert.Contains("100%", results);
            Assert.Contains(coins.ToString(), results);

            run.Restart();
            run.Do("wait 7");
            Assert.Contains("100%", run.Do("texts").Split('\n'));
            SaveData.LevelProgressSave progress = SaveManager.Instance.GetDailyChallengeProgress();
            Assert.Equal(1, progress.tries);
            Assert.Equal(coins, progress.pickedUpCoins.Count);
            Assert.Equal(coins, SaveManager.Instance.GetTotalCollectedCoins());

            // A new day (the last launch saved as yesterday): the progress is cleared and the picker opens again.
            SaveManager.Instance.RegisterGameLaunch(DateTime.Now.AddDays(-1).ToBinary());
            run.Restart();
            run.Do("wait 7");
            Assert.Contains("0%", run.Do("texts").Split('\n'));
            Assert.Equal(0, SaveManager.Instance.GetDailyChallengeProgress().tries);
            run.Do("call MainMenuGui.ButtonDailyChallengePressed");
            Assert.Contains("+10", run.Do("texts"));
        }
    }

    static string Layout(LevelData data)
    {
        StringBuilder s = new StringBuilder();
        foreach (TileData tile in data.tiles)
        {
            s.Append((int)tile.type).Append(tile.pickupData != null ? "c" : "").Append(',');
        }
        return s.ToString();
    }
}
