using UnityEngine;
using Xunit;

public class CharacterTests
{
    static SaveManager Save { get { return SaveManager.Instance; } }

    /// <summary>A swipe on the character screen to Smurf, the fourth character (100 coins).</summary>
    static void SwipeToSmurf(GameRun run)
    {
        run.Do("call ScrollRectSnap.DragBegin");
        run.Do("call ScrollRectSnap.SetSelectedID 3");
        run.Do("call ScrollRectSnap.DragEnd");
        run.Do("wait 1");
    }

    [Fact]
    public void CoinsBuyACharacterAndASpinWinsAnUnownedOneTooFewCoinsChangeNothing()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 6");
            run.Do("call MainMenuGui.ButtonOpenScreen CharacterSelect");
            run.Do("wait 6");
            SwipeToSmurf(run);
            run.Do("call CharacterSelectGui.BuySelectedCharacter");
            Assert.Contains("you need 100 more", run.Do("texts"));
            Assert.False(Save.HasOwnedCharacter(CharacterId.Smurf));
            Assert.Equal(CharacterId.Blob, Save.GetUsedCharacter());

            run.Do("call NotEnoughCoinsPopup.ButtonCloseCurrentPopup");
            run.Do("call SaveManager.AddCoinsOutsideOfStage 300");
            run.Do("call CharacterSelectGui.BuySelectedCharacter");
            run.Restart();
            run.Do("wait 7");
            Assert.True(Save.HasOwnedCharacter(CharacterId.Smurf));
            Assert.Equal(CharacterId.Smurf, Save.GetUsedCharacter());
            Assert.Equal(200, Save.GetTotalCollectedCoins());

            // Blob, Ball and Smurf are owned and King is no prize: the spin's one prize is Default. The seed
            // would pick the second of two candidates, were the always-owned Ball one of them.
            run.Do("wait 6");
            run.Do("call MainMenuGui.ButtonOpenScreen CharacterSelect");
            run.Do("wait 6");
            run.Do("call CharacterSelectGui.ButtonOpenScreen Slotmachine");
            Random.InitState(0);
            run.Do("call SlotmachineGui.ButtonSpinPressed");
            run.Do("wait 7");
            Assert.Equal(CharacterId.Default, Save.GetUsedCharacter());
            Assert.True(Save.HasOwnedCharacter(CharacterId.Default));
            Assert.Equal(0, Save.GetTotalCollectedCoins());

            run.Do("call SlotmachineGui.ButtonSpinPressed");
            Assert.Contains("you need 200 more", run.Do("texts"));
            Assert.Equal(3, Save.GetAllOwnedCharacters().Count);
            Assert.Equal(0, Save.GetTotalCollectedCoins());

            // Back on the character screen an owned one is selected; the next run's ball wears it.
            run.Do("call NotEnoughCoinsPopup.ButtonCloseCurrentPopup");
            run.Do("call SlotmachineGui.ButtonBackToPreviousScreen");
            run.Do("wait 6");
            SwipeToSmurf(run);
            run.Do("call CharacterSelectGui.BuySelectedCharacter");
            Assert.Equal(CharacterId.Smurf, Save.GetUsedCharacter());
            // Back starts the end animation; skipping it ends it: the machine's next part never plays.
            Animator machine = GameObject.Find("Start Machine").GetComponent<CharacterSelectMachine>().animator;
            run.Do("back");
            run.Do("wait 0.3");
            run.Do("call CharacterSelectGui.SkipAnimation MainMenu");
            run.Do("wait 5");
            Assert.DoesNotContain("felszippant", machine.played);
            run.Do("call MainMenuGui.ButtonPlayPressed");
            run.Do("wait 3");
            Assert.Equal("ball_smurf", Object.FindObjectOfType<BallSpriteAnimation>().image.sprite.name);
        }
    }
}
