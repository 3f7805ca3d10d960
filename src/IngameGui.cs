/*
 * The panel over the game while it is played. Before a stage's first try (GameController.isShieldShow)
 * it hands over to the pre-game store, where the shields (Life) are bought; ShieldBack brings it
 * back. It shows the stage info and the menu button until the game starts, the difficulty of each
 * lane the ball enters, and the tutorial's texts. Bought forever, the shields are 3 each game.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class IngameGui : MenuPanel
{
    public static int Life;

    public StageInfo stageInfo;
    public IngameMenuButton menuButton;
    public DifficultyArrow difficultyArrow;
    public Text tutorialMessageText;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        GameController game = GameController.Instance;

        if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("shieldForever")) == 1)
        {
            Life = 3;
        }
        else if (GameController.isShieldShow && !game.IsTutorial)
        {
            GameController.isShieldShow = false;
            Life = 0;
            game.BeginShiledSelect();
            GameGuiController.Instance.SetBackground(true);
            GameGuiController.Instance.startPreGameStoreGui();
            return;
        }

        if (!game.IsTutorial)
        {
            tutorialMessageText.text = string.Empty;
        }
        menuButton.Show();

        game.onInitialized += OnGameInitialized;
        game.onGameStarted += OnGameStarted;
        game.ballController.onLaneChange += OnLaneChange;
    }

    public override void OnWillClose()
    {
        base.OnWillClose();

        GameController game = GameController.Instance;
        game.onInitialized -= OnGameInitialized;
        game.onGameStarted -= OnGameStarted;
        game.ballController.onLaneChange -= OnLaneChange;
    }

    void OnGameInitialized()
    {
        GameController game = GameController.Instance;
        // The try about to start: a restart from a checkpoint goes on with the same one.
        int next = game.SavedCheckpointAfterRestart == null ? 1 : 0;

        if (game.IsNormalStage)
        {
            int pack = game.stageData.levelPackNumber;
            int stageNumber = pack * ConfigDatabase.Instance.stagesInPack + game.stageData.levelNumber + 1;
            stageInfo.ShowForStage(pack, stageNumber, SaveManager.Instance.GetLevelProgress(pack, game.stageData.levelNumber).tries + next);
        }
        else if (game.IsDailyChallenge)
        {
            stageInfo.ShowForDaily(SaveManager.Instance.GetDailyChallengeProgress().tries + next);
        }
    }

    void OnGameStarted()
    {
        stageInfo.Hide();
        menuButton.Hide();
    }

    void OnLaneChange(LaneType lane)
    {
        string text = LanguageManager.Instance.GetTextValue("Ingame.Difficulty." + lane);
        difficultyArrow.ShowDifficulty(text, Database.Instance.GetColor(LaneCalculator.GetColorForLaneType(lane)));
    }

    public void ShowTutorialStageInfo(string message)
    {
        stageInfo.ShowForTutorial(message);
    }

    public void SetTutorialMessage(string message)
    {
        tutorialMessageText.text = message;
    }

    public void ButtonMenuPressed()
    {
        GameController.Instance.inputController.inputEnaled = false;
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(ReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
    }

    IEnumerator ReturnToMainMenuAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.ReturnToMainMenu();
    }

    public void ButtonMusicPressed()
    {
        GameController.Instance.BeginMusicSelect();
    }
}
