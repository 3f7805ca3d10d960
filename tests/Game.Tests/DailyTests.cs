// The daily challenge: the difficulty picked, today's level built the same twice, played, its progress saved.
using System;
using System.Linq;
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

    [Fact]
    public void CustomChallengeIsBuiltFromTheTypedValuesAndAllItsCoinsCanBeCollected()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            run.Do("call SaveManager.RegisterTutorialCompleted");
            run.Do("call MainMenuGui.ButtonDailyChallengePressed");
            run.Do("call DifficutlySelectGui.ButtonEasySelected");
            run.Do("wait 7");
            run.Do("call GameController.ReturnToEditor");
            run.Do("wait 3");
            // The custom daily screen: seed 3, one hard section (daily_hard2, with its glass), every coin kept.
            foreach (string typed in new[] { "seedInputField/InputField.set_text 3", "tilesInputField/InputField.set_text 1",
                "coinsInputField/InputField.set_text 100", "easySlider/Slider.set_value 0", "mediumSlider/Slider.set_value 0" })
            {
                run.Do("call " + typed);
            }
            run.Do("call DailyChallengeSetupGui.SliderValueChanged");
            run.Do("call DailyChallengeSetupGui.ButtonGo");
            run.Do("wait 6");
            Assert.Equal("daily_hard2", DailyChallengeBuilder.Instance.generatedSections.Single().name);
            LevelData level = GameController.Instance.levelController.level.data;
            Assert.Equal(10, level.ListPickups(0, level.tiles.GetLength(1), PickupType.Coin).Count);

            run.Do("call BallController.set_DebugInvincible true");
            run.Do("tap");
            run.Do("wait 10");
            Assert.Equal(GameState.FinishedSuccess, GameController.Instance.state);
            Assert.Equal(10, GameController.Instance.PlayStats.NumberOfCoinsCollected);
            // The glass the ball dropped through broke in sight of the camera.
            Tile glass = GameController.Instance.levelController.level.GetTiles().Single(t => t.data.type == TileType.GlassBreak);
            Assert.Equal(0f, glass.glassSprite.color.a);
        }
    }

    [Fact]
    public void ALaunchBeforeTheHourTheDayChangesBelongsToThePreviousDay()
    {
        DateTime now = DateTime.Now;
        DailyEventController.hourWhenDayChange = now.Hour;
        int days = DailyEventController.DaysSincePreviousTime(now.AddHours(-1).ToBinary());
        DailyEventController.hourWhenDayChange = 0;
        Assert.Equal(1, days);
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
