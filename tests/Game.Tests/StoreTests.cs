// The store: purchases answer unpaid through the stand-ins and grant nothing; paid (test-side doubles of the channel
// SDK and of the in-app store) they grant their item once. Free coins buy a pre-game shield that saves the ball once.
using System;
using UnityEngine;
using Xunit;

public class StoreTests
{
    static SaveManager Save { get { return SaveManager.Instance; } }

    /// <summary>The channel SDK paying every purchase (the Java side answers UnitySendMessage BuySuccess).</summary>
    class PaidChannel
    {
        public PaidChannel getInstance() { return this; }
        public void purchaseProduct(string id) { GameObject.Find("InteractiveManager").SendMessage("BuySuccess", id, SendMessageOptions.RequireReceiver); }
    }

    /// <summary>An in-app store paying every purchase.</summary>
    class PaidStore : MockMicrotransactions
    {
        public override void BuyProduct(string productName, bool consume, Action<BuyProductResult> result) { result(new BuyProductResult(true)); }
    }

    /// <summary>The store opened from the menu, the connection check pointed at this machine (the SDK's double, if given).</summary>
    static GameRun OpenStore(object channel = null)
    {
        Environment.SetEnvironmentVariable("INTERNET_CHECK_HOST", "localhost");
        GameRun run = new GameRun();
        if (channel != null) AndroidJavaClass.Register("com.dalbetra.game.MainActivity", channel);
        run.Do("wait 7");
        run.Do("call MainMenuGui.ButtonOpenScreen Store");
        return run;
    }

    [Fact]
    public void UnpaidPurchasesShowTheFailureAndGrantNothing()
    {
        using (GameRun run = OpenStore())
        {
            run.Do("call StoreItem.ButtonBuyPressed1000");
            Assert.Contains("No internet connection.", run.Do("texts"));
            run.Do("call MessagePopup.ButtonClicked 0");
            run.Do("call StoreGui.PurchaseItem smallCoin1000");
            Assert.Contains("The purchase failed.", run.Do("texts"));
            run.Do("call MessagePopup.ButtonClicked 0");
            Environment.SetEnvironmentVariable("INTERNET_CHECK_HOST", "no-such-host.invalid");
            run.Do("call StoreGui.PurchaseItem OpenAllMap");
            Environment.SetEnvironmentVariable("INTERNET_CHECK_HOST", "localhost");
            Assert.Contains("No internet connection.", run.Do("texts"));
            run.Do("wait 1");

            Assert.Equal(0, Save.GetTotalCollectedCoins());
            Assert.False(Save.HasOwnedCharacter(CharacterId.Smurf));
            Assert.False(Save.IsLevelPackUnlocked(1));
        }
    }

    [Fact]
    public void PaidPurchasesGrantTheirItemOnce()
    {
        using (GameRun run = OpenStore(new PaidChannel()))
        {
            run.Do("call StoreItem.ButtonBuyPressed1000");
            Assert.Contains("You got 1000 coins.", run.Do("texts"));
            run.Do("call MessagePopup.ButtonClicked 0");
            PluginManager.Instance.Microtransactions = new PaidStore();
            run.Do("call StoreGui.PurchaseItem OpenAllMap");
            run.Do("wait 2");
            run.Restart();
            run.Do("wait 7");
            Assert.Equal(1000, Save.GetTotalCollectedCoins());
            Assert.True(Save.HasOwnedCharacter(CharacterId.Smurf));
            Assert.True(Save.IsLevelPackUnlocked(1));
        }
    }

    [Fact]
    public void FreeCoinsBuyAShieldThatSavesTheBallOnce()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            for (int i = 0; i < 3; i++)
            {
                run.Do("call MainMenuGui.ButtonOfferWall");
                run.Do("call MessagePopup.ButtonClicked 0");
            }
            Assert.Equal(60, Save.GetTotalCollectedCoins());
            Assert.False(UnityEngine.Object.FindObjectOfType<MainMenuGui>().offerWallButton.gameObject.activeSelf);

            run.Do("call SaveManager.RegisterTutorialCompleted");   // the daily challenge opens once the tutorial is done
            run.Do("call MainMenuGui.ButtonDailyChallengePressed");
            run.Do("call DifficutlySelectGui.ButtonEasySelected");
            run.Do("wait 7");
            run.Do("call PreGameStoreItem.ButtonBuyPressed");
            Assert.Equal(1, IngameGui.Life);
            Assert.Equal(10, Save.GetTotalCollectedCoins());

            int used = 0;
            GameController.Instance.onShieldUsed += () => used++;
            run.Do("wait 3");
            run.Do("tap");
            run.Do("wait 20");
            Assert.Equal(1, used);
            Assert.Equal(0, IngameGui.Life);
            Assert.Equal(GameState.FinishedFailed, GameController.Instance.state);
        }
    }

    [Fact]
    public void TheStoreLeftAfterAGameWithTheForeverShieldDoesNotInitializeTheGameAgain()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            Save.RegisterTutorialCompleted();
            PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("shieldForever"), 1);
            run.Do("call MainMenuGui.ButtonPlayPressed");
            run.Do("call LevelSelectGui.ButtonStagePressed 0");
            run.Do("wait 4");
            run.Do("call TutorialPopupGui.ButtonOkPressed");
            run.Do("wait 1");
            run.Do("tap");
            run.Do("wait 12");
            run.Do("back");                                    // the pack-unlocked popup
            run.Do("call ResultsGui.ButtonSlotMachine");
            run.Do("call SlotmachineGui.ButtonMoreCoinsPressed");
            run.Do("back");                                    // the store's back: GameGuiController.ShieldBack
            run.Do("wait 1");
            Assert.DoesNotContain("Tap on the beat", run.Do("texts"));   // the stage's tutorial popup, opened again
        }
    }
}
