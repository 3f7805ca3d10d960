/*
 * Starts the menu scene. In Awake it registers itself as the shared instance, spawns the database,
 * input, save, audio, quality and daily-event prefabs as children of its own object, and hands
 * both databases to the save manager. Scene data passed in through OnLevelDataSet sets two values
 * that Start reads, so they only take effect when set before Start runs. Start applies the device
 * language, then uncovers the screen and opens either the level-select panel or the main menu, one
 * second later on an initial start. Menu audio is initialised three frames after the menu screen
 * is shown.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Key checked by OnLevelDataSet. Only its presence in the table matters; the stored value is
    /// never read.
    /// </summary>
    public const string InitialStartData = "initialStart";
    public const string LevelToSelectData = "levelToSelect"; // needed after test mode was played

    // Prefabs
    public Database databasePrefab;
    public SaveDatabase saveDatabasePrefab;
    public ConfigDatabase configDatabasePrefab;
    public AudioEvents audioControllerPrefab;
    public SaveManager saveManagerPrefab;
    public QualityManager qualityManagerPrefab;
    public DailyEventController dailyEventControllerPrefab;
    public InputController inputControllerPrefab;

    public MenuPanel mainMenuPanel;
    public MenuPanel levelSelectPanel;

    /// <summary>
    /// Read-only access to the MenuSystem found in Awake. It is null until Awake has run.
    /// </summary>
    public MenuSystem MenuSystem
    {
        get
        {
            return menuSystem;
        }
    }

    private MenuSystem menuSystem;
    [HideInInspector]
    public Database database;
    [HideInInspector]
    public SaveDatabase saveDatabase;
    [HideInInspector]
    public ConfigDatabase configDatabase;
    [HideInInspector]
    public AudioEvents audioController;
    [HideInInspector]
    public SaveManager saveManager;
    [HideInInspector]
    public QualityManager qualityManager;
    [HideInInspector]
    public DailyEventController dailyEventController;
    [HideInInspector]
    public InputController inputController;

    /// <summary>
    /// Set by OnLevelDataSet and read by Start and ShowMenuScreenAfter. It picks the delayed path
    /// and the argument passed to UnCover.
    /// </summary>
    private bool initialStart = false;
    private StageData levelToSelect;

    private static MenuController instance;

    public static MenuController Instance
    {
        get
        {
            // The lazy lookup covers callers that arrive before Awake assigns the instance.
            // ReferenceEquals tests for a plain null reference and skips Unity's overloaded null
            // comparison.
            if(object.ReferenceEquals(MenuController.instance, null))
            {
                MenuController.instance = Object.FindObjectOfType<MenuController>();
            }
            return MenuController.instance;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = -1;

        instance = this;

        // Takes the first MenuSystem in the scene. ShowMenuScreen opens panels through its
        // guiLayer.
        menuSystem = Object.FindObjectOfType<MenuSystem>();

        // Each service is instantiated from its prefab and reparented under this object, so it
        // lives and dies with the menu controller.
        database = Instantiate(databasePrefab);
        database.transform.parent = transform;
        inputController = Instantiate(inputControllerPrefab);
        inputController.transform.parent = transform;
        saveDatabase = Instantiate(saveDatabasePrefab);
        saveDatabase.transform.parent = transform;
        configDatabase = Instantiate(configDatabasePrefab);
        configDatabase.transform.parent = transform;
        saveManager = Instantiate(saveManagerPrefab);
        saveManager.transform.parent = transform;
        audioController = Instantiate(audioControllerPrefab);
        audioController.transform.parent = transform;
        audioController.gameObject.name = "Menu_AudioController";
        qualityManager = Instantiate(qualityManagerPrefab);
        qualityManager.transform.parent = transform;
        dailyEventController = Instantiate(dailyEventControllerPrefab);
        dailyEventController.transform.parent = transform;

        // Init runs last, so both the save and config databases exist before the save manager
        // receives them.
        saveManager.Init(saveDatabase, configDatabase);
    }

    public void OnLevelDataSet(Hashtable data)
    {
        if(data != null && data.ContainsKey(InitialStartData))
        {
            initialStart = true;
        }

        if(data != null && data.ContainsKey(LevelToSelectData))
        {
            // The as cast yields null when the value is not a StageData, which leads
            // ShowMenuScreen to the main menu.
            levelToSelect = data[LevelToSelectData] as StageData;
        }
    }

    void Start()
    {
        SetupLanguage();

        // On an initial start the screen stays covered for one second before the menu appears.
        if(initialStart)
        {
            StartCoroutine(ShowMenuScreenAfter(1f));
        }
        else
        {
            // In this branch initialStart is false, so the argument is always 0.
            ScreenTransition.Instance.UnCover( !initialStart ? 0 : 1 );
            ShowMenuScreen();
        }
    }

    IEnumerator ShowMenuScreenAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Reached only from the initial-start branch, where initialStart is true, so this passes
        // 1.
        ScreenTransition.Instance.UnCover( !initialStart ? 0 : 1 );
        ShowMenuScreen();
    }

    private void ShowMenuScreen()
    {
        StartCoroutine(InitializeMenuAudio());

        // The stage is forwarded to the level-select panel under the same LevelToSelectData key it
        // arrived with.
        if(levelToSelect != null)
        {
            Hashtable properties = new Hashtable();
            properties.Add(LevelToSelectData, levelToSelect);
            menuSystem.guiLayer.OpenPanel(levelSelectPanel, properties);
        }
        else
        {
            menuSystem.guiLayer.OpenPanel(mainMenuPanel);
        }
    }

    private void SetupLanguage()
    {
        Logger.Log("-------- SetupLanguage --------");
        string deviceLanguage = "en";
        // GetDeviceCultureIfSupported returns null for an unsupported device culture, which leaves
        // the "en" default.
        if(LanguageManager.Instance.GetDeviceCultureIfSupported() != null)
        {
            deviceLanguage = LanguageManager.Instance.GetDeviceCultureIfSupported().languageCode;
        }
        Logger.Log("Unity system language: " + deviceLanguage);

        // Any code containing "zh" is refined through LanguageChecker. For example, Traditional
        // becomes "zh-CHT". A Chinese type that is neither Traditional nor Simplified keeps the
        // device code.
        if(deviceLanguage.Contains("zh"))
        {
            Logger.Log("IOS system language: " + LanguageChecker.GetCurrentLanguage());
            LanguageChecker.ChineseLanguageType chineseLanguageType = LanguageChecker.GetChineseLanguageType();
            Logger.Log("ChineseLanguageType: " + chineseLanguageType);
            switch (chineseLanguageType)
            {
            case LanguageChecker.ChineseLanguageType.Traditional:
                deviceLanguage = "zh-CHT";
                break;
            case LanguageChecker.ChineseLanguageType.Simplified:
                deviceLanguage = "zh-CHS";
                break;
            default:
                break;
            }
        }
        Logger.Log("Correct system language: " + deviceLanguage);
        // The final code is mapped by SaveManager.Instance, stored there, and then applied to
        // LanguageManager, so the saved and active languages match.
        string deviceLanguageCode = SaveManager.Instance.GetLanguageCode(deviceLanguage);
        SaveManager.Instance.ChangeLanguage(deviceLanguageCode);
        LanguageManager.Instance.ChangeLanguage(deviceLanguageCode);
    }
    IEnumerator InitializeMenuAudio()
    {
        // Each yield return null resumes on the next frame, so InitializeMenuAudio runs three
        // frames after ShowMenuScreen starts the coroutine.
        for(int i=0; i<3; i++)
        {
            yield return null;
        }
        audioController.InitializeMenuAudio();
    }
}
