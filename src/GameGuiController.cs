/*
 * Coordinates the game GUI. On start it chooses and applies a language, then reacts to
 * GameController events by opening panels: music select, results when a game ends, and the
 * pack-unlock and tutorial popups. Full screens go through gameGuiPanelManager and popups through
 * popupPanelManager, with data passed as Hashtables. A tutorial popup turns game input off, and
 * PopupClosed turns it back on after 0.4 s. The game-end and pack-unlock handlers are subscribed
 * only once the game reports it is initialized.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
public class GameGuiController : MonoBehaviour
{
	#region Public properties

	public TutorialController tutorialControllerPrefab;
	
	public GameObject backgroundObject;
	public PanelManager gameGuiPanelManager;
	public PanelManager popupPanelManager;
	public MenuPanel ingamePanel;
	public MenuPanel resultsPanel;
	public MenuPanel transitionPopup;
	public MenuPanel musicSelectGui;
	public TutorialPopupGui tutorialPopupGui;
	public PackUnlockedPopup packUnlockedPopup;

	public MenuPanel preGamePanel;

    public MenuPanel storeGUI;
    #endregion
    #region Singleton

    private static GameGuiController instance;
	
	/// <summary>
	/// Finds the scene instance if Awake has not run yet. ReferenceEquals tests only for a real C#
	/// null and bypasses Unity's overloaded == check for destroyed objects.
	/// </summary>
	public static GameGuiController Instance
	{
		get
		{
			if (ReferenceEquals(instance, null))
			{
				instance = FindObjectOfType<GameGuiController>();
			}
			
			return instance;
		}
	}

    void Awake()
    {
        // Awake sets the instance to this component and hides the background until SetBackground
        // shows it.
        instance = this;
        backgroundObject.SetActive(false);
    }

    #endregion


    void Start()
    {
		SetupLanguage();

   		// Readies the screen cover before the game initializes; OnGameInitialized later uncovers
   		// it with the same argument 0.
   		ScreenTransition.Instance.PrepareForUncover(0);
        GameController.Instance.onInitialized += OnGameInitialized;
        GameController.Instance.onBeginMusicSelect += OnBeginMusicSelect;
    }

    void OnBeginMusicSelect()
    {
        gameGuiPanelManager.OpenPanel(musicSelectGui, null);
    }

    private void OnMusicSelected(MusicType music)
    {
        gameGuiPanelManager.OpenPanel(ingamePanel, null);
    }

    #region helper method

	/// <summary>
	/// Starts from "en" and takes the device culture when the localization library returns one. Any
	/// code containing "zh" becomes "zh-CHT" or "zh-CHS" by LanguageChecker's type, and other
	/// Chinese types keep the device code. For example, a Simplified result turns a "zh" code into
	/// "zh-CHS".
	/// </summary>
	private void SetupLanguage()
	{

		Logger.Log("-------- SetupLanguage --------");
		var languageCode = "en";
		if (LanguageManager.Instance.GetDeviceCultureIfSupported() != null) 
		{
			languageCode = LanguageManager.Instance.GetDeviceCultureIfSupported ().languageCode;
		}
		

		Logger.Log("Unity system language: "+ languageCode);
		if (languageCode.Contains("zh")) {
			Logger.Log("IOS system language: "+LanguageChecker.GetCurrentLanguage());

            var chineseLanguageType = LanguageChecker.GetChineseLanguageType();
			Logger.Log("ChineseLanguageType: "+chineseLanguageType);

			switch (chineseLanguageType) {
				case LanguageChecker.ChineseLanguageType.Traditional:
					languageCode = "zh-CHT";
					break;
				case LanguageChecker.ChineseLanguageType.Simplified:
					languageCode = "zh-CHS";
					break;
			}
		}

		Logger.Log("Correct system language: "+languageCode);
		// The detected code passes through SaveManager, and the value it returns is applied to
		// both SaveManager and LanguageManager, so the saved language and the loaded language
		// match.
		var language = SaveManager.Instance.GetLanguageCode(languageCode);
		SaveManager.Instance.ChangeLanguage(language);
		LanguageManager.Instance.ChangeLanguage(language);
    }

	/// <summary>
	/// Subscribes to the end-of-game and pack-unlock events and uncovers the screen. On a normal
	/// stage that is not restarted, it shows the matching tutorial popup for the pack 0 levels
	/// before or after the start gate. Tutorial stages also get a TutorialController child.
	/// </summary>
	void OnGameInitialized()
	{
		GameController.Instance.onGameEnded += OnGameEnded;
		GameController.Instance.playStatsController.onLevelPackUnlocked += OnLevelPackUnlocked;

		ScreenTransition.Instance.UnCover(0);

		// Restarted stages skip these popups, so a retry does not show them again.
		if (GameController.Instance.IsNormalStage && !GameController.Instance.IsRestarted)
		{
			if (GameController.Instance.stageData.levelPackNumber == 0 &&
			    GameController.Instance.stageData.levelNumber == (int) TutorialLevelNumbers.BeforeStartGate)
			{
				GameGuiController.Instance.ShowTutorialPopupGui((int) TutorialSectionNumber.BeforeStartGate);
			}
			if (GameController.Instance.stageData.levelPackNumber == 0 &&
			    GameController.Instance.stageData.levelNumber == (int) TutorialLevelNumbers.AfterStartGate)
			{
				GameGuiController.Instance.ShowTutorialPopupGui((int) TutorialSectionNumber.AfterStartGate);
			}
		}

		if (GameController.Instance.IsTutorial)
		{
			// The controller is parented under this object and started at the section number from
			// tutorialData.
			var tutorialController = Instantiate(tutorialControllerPrefab);
			tutorialController.transform.SetParent(transform);
			tutorialController.Initialize(GameController.Instance.tutorialData.sectionNumber);
		}
	}

	private void OnLevelPackUnlocked(int packNumber)
	{
		// Pack numbers at or past the database's pack count open no popup.
		if (packNumber >= Database.Instance.levelPacks.Length)
		{
			return;
		}

		var data = new Hashtable();

		// Pack names are keyed from 1, so packNumber 2 reads "Stagepack.3". The star requirement,
		// however, is read at index packNumber.
		var packName = LanguageManager.Instance.GetTextValue("Stagepack." + (packNumber + 1));
		data.Add("levelPackName", packName);

		var neededStars = ConfigDatabase.Instance.progressConfig.levelpackRequirements[packNumber];
		data.Add("neededStars", neededStars);
		popupPanelManager.OpenPanel(packUnlockedPopup, data);
	}

	void OnGameEnded(bool success)
	{
		gameGuiPanelManager.OpenPanel(resultsPanel, null);
	}

	public void ShowTutorialPopupGui(int tutorialSection)
	{
		// Game input stays off while the popup is open. This controller is passed under "callback"
		// along with the section number.
		GameController.Instance.inputController.inputEnaled = false;
		var data = new Hashtable();
		data.Add("callback", this);
		data.Add("tutorialSection", tutorialSection);
		popupPanelManager.OpenPanel(tutorialPopupGui, data);
	}
	
	public void PopupClosed()
	{
		// Input returns 0.4 s after the popup closes, through EnableInputAfter.
		StartCoroutine(EnableInputAfter(0.4f));
	}

    #endregion

    /// <summary>
    /// Leaves shield selection: it ends the selection, hides the background after 0.3 s and reopens
    /// the in-game panel. If the game is already Initialized, it invokes onInitialized directly, so
    /// every subscriber runs again.
    /// </summary>
    public void ShieldBack()
    {
      
        GameController.Instance.EndShiledSelect();
        GameGuiController.Instance.SetBackground(false, 0.3f);
        gameGuiPanelManager.OpenPanel(ingamePanel, null);
        if (GameController.Instance.state == GameState.Initialized) GameController.Instance.onInitialized();
    }
    #region create new Menu
    public void GotoStoreGUI()
    {
        gameGuiPanelManager.OpenPanel(storeGUI, null);
    }

    #endregion
    #region Helper methods
    IEnumerator EnableInputAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		GameController.Instance.inputController.inputEnaled = true;
	}

	/// <summary>
	/// Delays of 0.01 s or less apply at once. Longer ones run in a coroutine, so overlapping calls
	/// each apply their own value when their wait ends.
	/// </summary>
	public void SetBackground(bool active, float seconds = 0f)
	{
		if (seconds <= 0.01f)
		{
			backgroundObject.SetActive(active);
		}
		else
		{
			StartCoroutine(SetBackgroundCoroutine(active, seconds));
		}
	}

	IEnumerator SetBackgroundCoroutine(bool active, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		backgroundObject.SetActive(active);
	}

    #endregion

	#region pre game Gui methods
	/// <summary>
	/// Opens the pre-game panel through the same manager as the other full-screen panels.
	/// </summary>
	public void startPreGameStoreGui(){
		gameGuiPanelManager.OpenPanel(preGamePanel, null);
	}
	#endregion
}
