/*
 * The stage picker. It shows one stage pack of Database.levelPacks at a time (ButtonPreviousPack,
 * ButtonNextPack) with its stages: open ones show their stars, locked ones their number only. An
 * open stage starts the game; a stage of a locked pack opens the popup telling the stars it needs.
 * "levelToSelect" (a StageData) shows that stage's pack and selects the stage.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectGui : MenuPanel
{
    public Text packNameText;
    public Text starsText;
    public GameObject packLockedObject;
    // One of each per stage of a pack.
    public Button[] stageButtons;
    public Text[] stageTexts;
    public Button previousPackButton;
    public Button nextPackButton;
    public PackLockedPopup packLockedPopup;

    int pack;
    bool starting;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        starting = false;

        StageData levelToSelect = data != null ? data[MenuController.LevelToSelectData] as StageData : null;
        bool select = levelToSelect != null && levelToSelect.levelPackNumber >= 0 && levelToSelect.levelPackNumber < Database.Instance.levelPacks.Length;
        if (select)
        {
            pack = levelToSelect.levelPackNumber;
        }

        RefreshSelf();

        if (select && levelToSelect.levelNumber >= 0 && levelToSelect.levelNumber < stageButtons.Length)
        {
            EventSystem.current.SetSelectedGameObject(stageButtons[levelToSelect.levelNumber].gameObject);
        }
    }

    public void RefreshSelf()
    {
        LevelPack levelPack = Database.Instance.levelPacks[pack];
        bool packUnlocked = SaveManager.Instance.IsLevelPackUnlocked(pack);

        packNameText.text = LanguageManager.Instance.GetTextValue("Stagepack." + (pack + 1));
        starsText.text = SaveManager.Instance.GetTotalCollectedStars().ToString();
        packLockedObject.SetActive(!packUnlocked);
        previousPackButton.gameObject.SetActive(pack > 0);
        nextPackButton.gameObject.SetActive(pack < Database.Instance.levelPacks.Length - 1);

        for (int i = 0; i < stageButtons.Length; i++)
        {
            bool exists = i < levelPack.levelResources.Length;
            stageButtons[i].gameObject.SetActive(exists);
            if (!exists)
            {
                continue;
            }

            bool open = packUnlocked && SaveManager.Instance.IsLevelUnlcokked(pack, i);
            int number = pack * ConfigDatabase.Instance.stagesInPack + i + 1;
            int stars = SaveManager.Instance.GetCollectedStarsForLevel(pack, i);
            stageButtons[i].interactable = open || !packUnlocked;
            stageTexts[i].text = open ? number + " " + new string('★', stars) + new string('☆', 3 - stars) : number.ToString();
        }
    }

    public void ButtonPreviousPack()
    {
        if (pack > 0)
        {
            pack--;
            RefreshSelf();
        }
    }

    public void ButtonNextPack()
    {
        if (pack < Database.Instance.levelPacks.Length - 1)
        {
            pack++;
            RefreshSelf();
        }
    }

    public void ButtonStagePressed(int stage)
    {
        if (starting)
        {
            return;
        }

        if (!SaveManager.Instance.IsLevelPackUnlocked(pack))
        {
            Hashtable parameters = new Hashtable();
            parameters.Add(PackLockedPopup.starsData, ConfigDatabase.Instance.progressConfig.levelpackRequirements[pack]);
            parameters.Add(PackLockedPopup.collectedStarsData, SaveManager.Instance.GetTotalCollectedStars());
            parameters.Add(PackLockedPopup.levelPackNumberData, pack);
            menuSystem.popupLayer.OpenPanel(packLockedPopup, parameters);
            return;
        }

        if (!SaveManager.Instance.IsLevelUnlcokked(pack, stage))
        {
            return;
        }

        StageData stageData = new StageData();
        stageData.levelResource = Database.Instance.levelPacks[pack].levelResources[stage];
        stageData.levelPackNumber = pack;
        stageData.levelNumber = stage;

        starting = true;
        GameController.isShieldShow = true;
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(LoadStageAfter(stageData, ScreenTransition.Instance.transitionTime));
    }

    IEnumerator LoadStageAfter(StageData stageData, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Hashtable data = new Hashtable();
        data.Add(GameController.StageData, stageData);
        SceneLoader.LoadLevel(SceneNames.Game, data);
    }
}
