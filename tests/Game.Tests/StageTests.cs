// A stage played as a user: chosen in level select (a save with the tutorial done), the ball started, taps on the
// beats its layout needs, the results and their buttons, and the progress saved across a new start of the program.
using System.Globalization;
using Xunit;

public class StageTests
{
    static SaveManager Save { get { return SaveManager.Instance; } }

    /// <summary>A new program at the menu, on a save with the tutorial done and the points of the first stage.</summary>
    static GameRun NewSave(int firstStagePoints = 0)
    {
        GameRun run = new GameRun();
        run.Do("wait 7");
        Save.GetLevelProgress(0, 0).pointsCollected = firstStagePoints;
        Save.RegisterTutorialCompleted();
        return run;
    }

    /// <summary>Stage n of the first pack chosen in level select: the game scene, under the pre-game store. Its texts.</summary>
    static string Choose(GameRun run, int stage)
    {
        run.Do("call MainMenuGui.ButtonPlayPressed");
        run.Do("call LevelSelectGui.ButtonStagePressed " + stage);
        run.Do("wait 4");
        return run.Do("texts");
    }

    /// <summary>The pre-game store and a tutorial popup closed, the ball started.</summary>
    static void Start(GameRun run)
    {
        run.Do("call PreGameStoreGUI.OnStartButtonClick");
        run.Do("wait 1");
        run.Do("call TutorialPopupGui.ButtonOkPressed");
        run.Do("wait 1");
        run.Do("tap");
    }

    /// <summary>A tap on beat n of the run (the first beat is 1; a fraction is off the beat).</summary>
    static void TapOnBeat(GameRun run, float beat)
    {
        BeatController clock = BeatController.Instance;
        run.Do("wait " + (beat * clock.Timeline.GetBeatLength() - clock.CurrentTime).ToString(CultureInfo.InvariantCulture));
        run.Do("tap");
    }

    [Fact]
    public void TheFirstStagePlayedToTheEndIsSavedAndUnlocksThePackOfItsStars()
    {
        using (GameRun run = NewSave())
        {
            Assert.False(Save.IsLevelPackUnlocked(1));
            // The run starts once, when the pre-game store closes: the stage's tutorial popup is not over the store.
            Assert.DoesNotContain("Tap on the beat", Choose(run, 0));
            Start(run);
            TapOnBeat(run, 5);                     // the stair at column 5
            run.Do("wait 8");                      // the end tile at beat 24

            Assert.Equal(GameState.FinishedSuccess, GameController.Instance.state);
            Assert.Contains("Pack 2", run.Do("texts"));   // PackUnlockedPopup: its 3 stars are what pack 2 needs
            run.Do("back");
            string[] results = run.Do("texts").Split('\n');
            Assert.Contains("3/3", results);       // the stars
            Assert.Contains("100%", results);
            Assert.Contains("1", results);         // the coins

            run.Restart();
            run.Do("wait 7");
            SaveData.LevelProgressSave progress = Save.GetLevelProgress(0, 0);
            Assert.Equal(1, progress.tries);
            Assert.Equal(3, progress.pointsCollected);
            Assert.True(progress.finished);
            Assert.Equal(new Position(23, 1), progress.recordsPerLane[0]);   // the farthest tile of the easy lane
            Assert.Equal(1, Save.GetTotalCollectedCoins());
            Assert.True(Save.IsLevelUnlcokked(0, 1));
            Assert.True(Save.IsLevelPackUnlocked(1));
        }
    }

    [Fact]
    public void AMissedJumpKillsAndTheCheckpointRestartGoesOnFromTheCheckpointForItsCoins()
    {
        using (GameRun run = NewSave(1))                       // the first stage done: the second is open
        {
            Choose(run, 1);
            Start(run);
            foreach (int beat in new[] { 4, 8, 11, 12 })       // spike, stair, spike, stair
            {
                TapOnBeat(run, beat);
            }
            TapOnBeat(run, 17.5f);                             // half a beat early for the spike after the checkpoint
            run.Do("wait 2");
            Assert.Equal(GameState.FinishedFailed, GameController.Instance.state);
            Assert.Equal(new Position(19, 1), GameController.Instance.ballController.ball.GetPosition());

            run.Do("call ResultsGui.ButtonCheckpointPressed"); // 5 coins; the stage gave 1
            Assert.Contains("you need 4 more", run.Do("texts"));   // NotEnoughCoinsPopup
            run.Do("back");
            Save.AddCoinsOutsideOfStage(4);
            run.Do("call ResultsGui.ButtonCheckpointPressed");
            run.Do("wait 4");
            Assert.Equal(0, Save.GetTotalCollectedCoins());
            Assert.Equal(new Position(18, 1), GameController.Instance.ballController.ball.GetPosition());

            run.Do("tap");
            TapOnBeat(run, 2);                                 // the spike, from the column after the checkpoint
            run.Do("wait 3");
            Assert.Equal(GameState.FinishedSuccess, GameController.Instance.state);
            Assert.Equal(1, Save.GetLevelProgress(0, 1).tries);
            Assert.True(Save.GetLevelProgress(0, 1).finished);
        }
    }

    [Fact]
    public void EachStageChosenInLevelSelectOpensThePreGameStore()
    {
        using (GameRun run = NewSave())
        {
            Choose(run, 0);
            Start(run);
            run.Do("back");                                    // the in-game menu: back to level select
            run.Do("wait 2");
            Choose(run, 0);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PreGameStoreGUI>());   // on screen
        }
    }

    [Fact]
    public void AStageStartedFromTheEditorMenuShowsItsResultsAndRestartsAtItsCheckpoint()
    {
        using (GameRun run = NewSave())
        {
            run.Do("call MainMenuGui.ButtonEditorPressed");
            run.Do("wait 2");
            run.Do("call InputField.set_text pack1_stage2");   // a level by name: no pack, no stage number
            run.Do("call MainMenuPanelController.StartGame");
            run.Do("wait 4");
            Start(run);
            foreach (int beat in new[] { 4, 8, 11, 12 })
            {
                TapOnBeat(run, beat);
            }
            TapOnBeat(run, 17.5f);                             // dies after the checkpoint
            run.Do("wait 2");
            Assert.Contains("73%", run.Do("texts").Split('\n'));
            run.Do("call ResultsGui.ButtonCheckpointPressed");
            run.Do("wait 4");
            Assert.Equal(new Position(18, 1), GameController.Instance.ballController.ball.GetPosition());
        }
    }
}
