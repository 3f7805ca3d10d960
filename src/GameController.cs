/*
 * Runs one play session of the game scene. Awake creates the shared databases and managers as
 * children and registers for input, and OnLevelDataSet copies a scene-transition Hashtable into
 * the mode fields. Start then runs Initialize, which builds music, level, ball and the other
 * controllers in a fixed order and fires onInitialized to drop the ball. Taps and calls move state
 * from Initialized to BallAppeared, Playing and then a finished state. Each exit path fills a
 * Hashtable keyed by the constants below and loads a scene; a restart carries the built level
 * object across that load.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using PotatoFramework.UI;

/// <summary>
/// Receives input through InputOccured because Awake registers this object with inputController.
/// </summary>
public class GameController : MonoBehaviour, IInputListener {
  /// <summary>
  /// Hashtable keys shared by OnLevelDataSet, which reads them, and RestartGame and NextLevel,
  /// which write them; RestartedData counts only by its presence.
  /// </summary>
  public const string StageData = "stageData";
  public const string DailyChallengeData = "dailyChallenge";
  public const string TutorialData = "tutorialData";
  public const string RestartedData = "restarted";
  public const string PersistentLevelData = "persistentLevel";
  public const string StartPositionData = "startPosition";
  public const string CheckpointData = "checkpointData";

  /// <summary>
  /// Prefabs that Awake instantiates once; the hidden fields further down hold the created
  /// instances.
  /// </summary>
  public Database prefabDatabasePrefab;
  public ConfigDatabase configDatabasePrefab;
  public SaveDatabase saveDatabasePrefab;
  public SectionDatabase sectionDatabasePrefab;
  public SaveManager saveManagerPrefab;
  public AudioEvents audioControllerPrefab;
  public AchievementController achievementControllerPrefab;
  public QualityManager qualityManagerPrefab;
  public DailyEventController dailyEventControllerPrefab;

  public BeatController beatController;
  public LevelController levelController;
  public BallController ballController;
  public InputController inputController;
  public CameraController cameraController;
  public BackgroundShaderController backgroundController;
  public PlayStatsController playStatsController;
  public FloatingNumberController floatingNumberController;
  public StartMachineController startMachine;

  [HideInInspector]
  public Database prefabDatabase;
  [HideInInspector]
  public ConfigDatabase configDatabase;
  [HideInInspector]
  public SaveDatabase saveDatabase;
  [HideInInspector]
  public SectionDatabase sectionDatabase;
  [HideInInspector]
  public SaveManager saveManager;
  [HideInInspector]
  public AudioEvents audioController;
  [HideInInspector]
  public AchievementController achievementController;
  [HideInInspector]
  public QualityManager qualityManager;
  [HideInInspector]
  public DailyEventController dailyEventController;

  public StageData stageData;
  public DailyChallengeData dailyChallengeData;
  public TutorialData tutorialData;
  bool isRestarted;
  /// <summary>
  /// Unlike the mode fields, checkpointData and persistentLevel are only assigned when their key is
  /// present, so a missing key leaves the earlier value in place.
  /// </summary>
  PlayStats checkpointData = null;
  Position? startPosition;
  /// <summary>
  /// InitLevel tests these flags in the order stage, daily, tutorial, so if more than one is set
  /// the stage wins.
  /// </summary>
  public bool IsNormalStage { get { return stageData != null; } }
  public bool IsDailyChallenge { get { return dailyChallengeData != null; } }
  public bool IsTutorial { get { return tutorialData != null; } }
  public bool IsRestarted { get { return isRestarted; } }
  public PlayStats SavedCheckpointAfterRestart { get { return checkpointData; } }
  public PlayStats PlayStats { get { return playStatsController.playStats; } }

  [HideInInspector]
  public GameState state;
  /// <summary>
  /// Each event starts as an empty lambda, so invoking it with no subscribers does not throw.
  /// </summary>
  public Action onInitialized = () => { };
  public Action<CharacterId> onBallAppeared = (a) => { };
  public Action onGameStarted = () => { };
  public Action<bool> onGameEnded = (a) => { };

  [HideInInspector]
  public MusicSelectState musicSelectState;
  public Action onBeginMusicSelect = () => { };
  public Action<MusicType> onMusicSelected = (a) => { };

  public Action<TileData> onPickup = (a) => { };
  public Action onBallKilled = () => { };
  public Action onBallFinished = () => { };
  public Action<TileData> onCheckpoint = (a) => { };
  public Action onGameWillExit = () => { };

  public static bool isShieldShow = true;
  public Action onShieldUsed = () => { };

  // Singleton
  static GameController instance = null;
  /// <summary>
  /// ReferenceEquals checks the plain C# reference and skips Unity's destroyed-object equality; the
  /// scene search runs only while the field holds no reference at all.
  /// </summary>
  public static GameController Instance {
    get {
      if (ReferenceEquals(instance, null)) {
        instance = (GameController)FindObjectOfType(typeof(GameController));
      }
      return instance;
    }
  }

  public preGameStore shieldSelect = preGameStore.nil;

  /// <summary>
  /// Sets the singleton before any other script's Start can read Instance; a targetFrameRate of -1
  /// asks for the platform default.
  /// </summary>
  void Awake() {
    Application.targetFrameRate = -1;

    instance = this;

    prefabDatabase = Instantiate(prefabDatabasePrefab);
    prefabDatabase.transform.parent = transform;

    configDatabase = Instantiate(configDatabasePrefab);
    configDatabase.transform.parent = transform;

    saveDatabase = Instantiate(saveDatabasePrefab);
    saveDatabase.transform.parent = transform;

    sectionDatabase = Instantiate(sectionDatabasePrefab);
    sectionDatabase.transform.parent = transform;

    saveManager = Instantiate(saveManagerPrefab);
    saveManager.transform.parent = transform;
    // Init is given the save and config databases, so both must already be instantiated above it.
    saveManager.Init(saveDatabase, configDatabase);

    audioController = Instantiate(audioControllerPrefab);
    audioController.transform.parent = transform;

    achievementController = Instantiate(achievementControllerPrefab);
    achievementController.transform.parent = transform;

    qualityManager = Instantiate(qualityManagerPrefab);
    qualityManager.transform.parent = transform;

    dailyEventController = Instantiate(dailyEventControllerPrefab);
    dailyEventController.transform.parent = transform;

    inputController.AddInputListener(this);

    // Subscribes the ball drop to onInitialized, which Initialize or the shield-store close path
    // fires.
    onInitialized += OnGameInitialized;
  }

  /// <summary>
  /// Every mode key resets its field to null when absent, so the fields describe only the incoming
  /// scene data.
  /// </summary>
  void OnLevelDataSet(Hashtable data) {
    // stage data
    if (data.ContainsKey(StageData)) {
      stageData = (StageData)data[StageData];
    } else {
      stageData = null;
    }

    // daily data
    if (data.ContainsKey(DailyChallengeData)) {
      dailyChallengeData = (DailyChallengeData)data[DailyChallengeData];
    } else {
      dailyChallengeData = null;
    }

    // tutorial data
    if (data.ContainsKey(TutorialData)) {
      tutorialData = (TutorialData)data[TutorialData];
    } else {
      tutorialData = null;
    }

    // start position
    startPosition = data[StartPositionData] as Position?;

    // restarted
    if (data.ContainsKey(RestartedData)) {
      isRestarted = true;
    } else {
      isRestarted = false;
    }

    // persisted level
    if (data.ContainsKey(PersistentLevelData)) {
      persistentLevel = data[PersistentLevelData] as Level;
    }

    if (data.ContainsKey(CheckpointData)) {
      checkpointData = data[CheckpointData] as PlayStats;
    }
  }

  Level persistentLevel = null;

  // Use this for initialization
  void Start () {
    StartCoroutine(Initialize());
  }

  /// <summary>
  /// Waits three frames before any setup. InitMusic must come before InitLevel, which attaches the
  /// level to the beat controller, and InitLevel before InitBall, whose fallback reads the built
  /// level's start position.
  /// </summary>
  IEnumerator Initialize() {
    yield return null;
    yield return null;
    yield return null;

    InitMusic();
    InitLevel();
    InitBall();
    InitCamera();
    InitBackground();
    InitStats();
    InitFloatingNumbers();
    InitStartMachine();
    InitAchievements();

    state = GameState.Initialized;
    // Under the pre-game shield store (IngameGui opens it) GameGuiController.ShieldBack fires it as the store closes.
    if (musicSelectState == MusicSelectState.Hidden) onInitialized();
    // Starts the input delay that InputOccured checks.
    startTimer = Time.time;
  }

  void InitFloatingNumbers() {
    floatingNumberController.Initialize();
  }

  void InitStartMachine() {
    startMachine.Initialize();
  }

  void InitLevel() {
    // A level carried over by RestartGame is reused as it is and not rebuilt.
    if (persistentLevel != null) {
      levelController.BuildLevel(persistentLevel);
    } else {
      if (IsNormalStage) {
        levelController.BuildLevel(LevelData.CreateFromSave(stageData.levelResource));
        var log = new Dictionary<string, string>();
        var idx = Instance.stageData.levelPackNumber;
        // Stage number counted from one across packs, for example 12 stages per pack, pack 1,
        // level 3 gives 12*1+3+1 = 16 and the event "StageStarted_16".
        var count = (ConfigDatabase.Instance.stagesInPack * idx) + Instance.stageData.levelNumber + 1;
        var triesCount = SaveManager.Instance.GetLevelProgress(idx, Instance.stageData.levelNumber).tries;
        log.Add("tries", AnalyticsManager.RoundDown(triesCount, 10).ToString());
        log.Add("totalStars", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString());
        AnalyticsManager.LogEvent("StageStarted_" + count, log);
      } else if (IsDailyChallenge) {
        var lvl = DailyChallengeBuilder.Instance.Build(dailyChallengeData);
        levelController.BuildLevel(lvl);
        AnalyticsManager.LogEvent("DailyChallengeStarted", "tries", AnalyticsManager.RoundDown(SaveManager.Instance.GetDailyChallengeProgress().tries, 10).ToString());
      } else if (IsTutorial) {
        levelController.BuildLevel(LevelData.CreateFromSave(tutorialData.levelResource));
        AnalyticsManager.LogEvent("TutorialStarted_" + tutorialData.sectionNumber);
      } else {
        // With no mode data at all, a fixed resource named "testtube" is built.
        levelController.BuildLevel(LevelData.CreateFromSave("testtube"));
      }
    }
    beatController.AddBeatListener(levelController);
  }

  void InitMusic() {
    // The default of 177 is kept for every mode except the tutorial.
    float bpm = 177;
    if (IsTutorial) {
      // With lastTutorial 5, section 5 gets 177, section 4 gets 140 and sections below 4 get 100;
      // the value is also written back into tutorialData.bpm.
      if (tutorialData.sectionNumber == ConfigDatabase.Instance.tutorialConfig.lastTutorial) {
        tutorialData.bpm = 177;
      } else if (tutorialData.sectionNumber == ConfigDatabase.Instance.tutorialConfig.lastTutorial - 1) {
        tutorialData.bpm = 140;
      } else {
        tutorialData.bpm = 100;
      }

      bpm = tutorialData.bpm;
    }
    beatController.Initialize(new BeatTimeline(bpm));

    audioController.InitializeGameAudio(saveManager.GetSelectedMusic());
  }

  /// <summary>
  /// Start position wins over checkpoint, and the checkpoint over the level's own start. The
  /// checkpoint branch reads .Value, which throws if the nullable position is empty.
  /// </summary>
  void InitBall() {
    if (startPosition != null) {
      ballController.Initialize(startPosition.Value);
    } else if (checkpointData != null) {
      ballController.Initialize(checkpointData.lastCheckpointPosition.Value);
    } else {
      ballController.Initialize(levelController.level.data.startPosition);
    }
  }

  void InitCamera() {
    cameraController.Initialize();
  }

  void InitBackground() {
    backgroundController.Initialize();
  }

  void InitStats() {
    // checkpointData may be null here when the session did not start from a checkpoint.
    playStatsController.Init(checkpointData);
  }

  void InitAchievements() {
    achievementController.Initialize();
  }

  void OnGameInitialized() {
    Logger.Log("OnGameInitialized");
    DropDownBall();
  }

  void DropDownBall() {
    StartCoroutine(DropDownBallCoroutine());
  }

  IEnumerator DropDownBallCoroutine() {
    // A restarted session waits one frame, a fresh one waits out the drop animation.
    startMachine.DropDownBall(isRestarted);
    if (isRestarted) {
      yield return null;
    } else {
      yield return new WaitForSeconds(startMachine.DropAnimationTime);
    }

    // SkipIntroAnim may already have shown the ball, and this guard keeps Appear and
    // onBallAppeared from running a second time.
    if (state == GameState.Initialized) {
      ballController.ball.Appear();
      state = GameState.BallAppeared;
      onBallAppeared(SaveManager.Instance.GetUsedCharacter());
    }
  }

  public void SkipIntroAnim() {
    startMachine.SkipIntroAnim();
    if (state == GameState.Initialized) {
      ballController.ball.Appear();
      state = GameState.BallAppeared;
      onBallAppeared(SaveManager.Instance.GetUsedCharacter());
    }
  }

  public void StartGame() {
    // Ignored while a music or shield selection is open or still closing; the caller is expected
    // to check state, as InputOccured does.
    if (musicSelectState != MusicSelectState.Hidden) return;
    state = GameState.Playing;
    onGameStarted();
    beatController.Play();
  }

  public void KillBall() {
    onBallKilled();
    // Listeners of onBallKilled run before the state changes to FinishedFailed.
    EndGame(false);
  }

  public void FinishGame() {
    // Runs on every successful finish, whatever the mode.
    SaveManager.Instance.RegisterTutorialCompleted();
    onBallFinished();
    EndGame(true);
  }

  /// <summary>
  /// State is set before onGameEnded, so listeners already see the final state; the beat stops only
  /// after they return.
  /// </summary>
  void EndGame(bool success) {
    if (success) {
      state = GameState.FinishedSuccess;
    } else {
      state = GameState.FinishedFailed;
    }
    onGameEnded(success);
    beatController.Stop();
  }

  public void PickUp(TileData tileData) {
    if (tileData.pickupData == null) {
      return;
    }
    // For a normal stage or daily challenge, a coin already saved as collected is marked picked up
    // first, so onPickup does not fire for it again.
    if (tileData.pickupData.type == PickupType.Coin) {
      if (IsNormalStage) {
        var packNum = stageData.levelPackNumber;
        var lvlNum = stageData.levelNumber;
        if (SaveManager.Instance.IsCoinCollected(packNum, lvlNum, tileData.position)) {
          tileData.pickupData.isPickedUp = true;
        }
      } else if (IsDailyChallenge) {
        if (SaveManager.Instance.IsDailyCoinCollected(tileData.position)) {
          tileData.pickupData.isPickedUp = true;
        }
      }
    }
    // Setting the flag before the event lets each tile report its pickup only once.
    if (tileData.pickupData != null && !tileData.pickupData.isPickedUp) {
      tileData.pickupData.isPickedUp = true;
      onPickup(tileData);
    }
  }

  public void SaveCheckpoint(TileData tileData) {
    playStatsController.SaveCheckpoint(tileData.position);
    onCheckpoint(tileData);
  }

  /// <summary>
  /// For a tutorial or test level no scene is loaded, although onGameWillExit has already fired.
  /// </summary>
  public void ReturnToEditor() {
    onGameWillExit();
    Hashtable data = new Hashtable();
    if (IsNormalStage) {
      data.Add("name", stageData.levelResource);
      data.Add("loadTerrain", true);
      SceneLoader.LoadLevel(SceneNames.Editor, false, data);
    } else if (IsDailyChallenge) {
      SceneLoader.LoadLevel(SceneNames.Daily, false);
    }
  }

  public void ReturnToMainMenu() {
    onGameWillExit();
    var data = new Hashtable();
    // stageData goes into the table even when it is null, as in daily and tutorial modes.
    data.Add("levelToSelect", stageData);
    if (IsNormalStage) {
      var idx = Instance.stageData.levelPackNumber;
      var count = (ConfigDatabase.Instance.stagesInPack * idx) + Instance.stageData.levelNumber + 1;
      AnalyticsManager.LogEvent("IngameMenuPressed", "stage", count.ToString());
    } else if (IsDailyChallenge) {
      // The daily challenge logs the key constant's text as its stage value.
      AnalyticsManager.LogEvent("IngameMenuPressed", "stage", DailyChallengeData);
    } else if (this.IsTutorial) {
      AnalyticsManager.LogEvent("IngameMenuPressed", "stage", this.tutorialData.sectionNumber.ToString());
    }

    SceneLoader.LoadLevel(SceneNames.MainMenu, false, data);
  }

  public void RestartGame(bool fromCheckpoint) {
    Hashtable data = new Hashtable();

    // The last checkpoint is copied into a new PlayStats, which the next scene's OnLevelDataSet
    // reads back as checkpointData.
    if (fromCheckpoint && playStatsController.IsCheckpointAvaible()) {
      data[CheckpointData] = new PlayStats(playStatsController.lastCheckpoint);
    }
    if (fromCheckpoint && playStatsController.IsCheckpointAvaible() && IsNormalStage) {

      var log = new Dictionary<string, string>();
      var idx = Instance.stageData.levelPackNumber;
      var count = (ConfigDatabase.Instance.stagesInPack * idx) + Instance.stageData.levelNumber + 1;
      var triesCount = SaveManager.Instance.GetLevelProgress(idx, Instance.stageData.levelNumber).tries;
      log.Add("tries", AnalyticsManager.RoundDown(triesCount, 10).ToString());
      // Progress is a fraction, for example 0.37 becomes 37 before it is passed through RoundDown
      // with 10.
      var percent = Mathf.RoundToInt(this.PlayStats.progress * 100);
      log.Add("percent", AnalyticsManager.RoundDown(percent, 10).ToString());
      log.Add("points", AnalyticsManager.RoundDown(this.PlayStats.NumberOfPointsCollected, 10).ToString());
      log.Add("difficulty", LaneCalculator.GetDifficultyForHeight(Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig).ToString());
      log.Add("totalStars", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedStars(), 10).ToString());
      AnalyticsManager.LogEvent("CheckpointUsed_" + count, log);
    }

    // Plugin_Miririo.Instance.show_insert is called only for stage and daily restarts, never for
    // the tutorial.
    if (IsNormalStage) {
      data[StageData] = stageData;
      Plugin_Miririo.Instance.show_insert();
    } else if (IsDailyChallenge) {
      data[DailyChallengeData] = dailyChallengeData;
      Plugin_Miririo.Instance.show_insert();
    } else if (IsTutorial) {
      data[TutorialData] = tutorialData;
    }

    data.Add(RestartedData, true);

    // The level is detached and marked DontDestroyOnLoad so it survives the Game scene reload,
    // where InitLevel reuses it through PersistentLevelData.
    var lvl = this.levelController.level;
    lvl.transform.SetParent(null);
    DontDestroyOnLoad(lvl.gameObject);
    data.Add(PersistentLevelData, lvl);

    SceneLoader.LoadLevel(SceneNames.Game, false, data);
  }

  public void NextLevel() {
    if (IsNormalStage) {
      int packNum = Instance.stageData.levelPackNumber;
      int levelNum = Instance.stageData.levelNumber;
      bool outOfBounds = false;
      // A negative pack number skips the bounds check and just moves to the next level.
      if (packNum >= 0) {
        // True when the current level is the last of its pack, for example 12 resources and level
        // 11 gives 11 >= 11, so play moves to level 0 of the next pack.
        outOfBounds = levelNum >= Database.Instance.levelPacks[packNum].levelResources.Length - 1;
      }

      // increment level pack
      if (outOfBounds) {
        packNum++;
        levelNum = 0;
      } else {
        levelNum++;
      }

      // When the next level is still locked, nothing is loaded.
      if (SaveManager.Instance.IsLevelUnlcokked(packNum, levelNum)) {
        string levelResource = prefabDatabase.levelPacks[packNum].levelResources[levelNum];
        StageData newStageData = new StageData();
        newStageData.levelResource = levelResource;
        newStageData.levelPackNumber = packNum;
        newStageData.levelNumber = levelNum;

        Hashtable data = new Hashtable();
        data.Add(StageData, newStageData);
        SceneLoader.LoadLevel(SceneNames.Game, data);
      }
    } else if (this.IsTutorial) {
      // After the last section the player goes to the main menu with stage 0 of pack 0 selected.
      if (tutorialData.sectionNumber < ConfigDatabase.Instance.tutorialConfig.lastTutorial) {
        TutorialData newTutorialData = new TutorialData();
        newTutorialData.sectionNumber = tutorialData.sectionNumber + 1;
        // The resource name is built from the section number, for example section 3 gives
        // "tutorial3".
        newTutorialData.levelResource = "tutorial" + newTutorialData.sectionNumber;

        Hashtable data = new Hashtable();
        data.Add(TutorialData, newTutorialData);
        SceneLoader.LoadLevel(SceneNames.Game, data);
      } else {
        Hashtable data = new Hashtable();
        data.Add("levelToSelect", new StageData(string.Empty, 0, 0));
        SceneLoader.LoadLevel(SceneNames.MainMenu, false, data);
      }
    }
  }

  public void PauseGame() {

  }

  /// <summary>
  /// Returns false and changes nothing when a selection is already open or still closing; otherwise
  /// it first finishes the intro so the ball is shown.
  /// </summary>
  public bool BeginMusicSelect() {
    if (musicSelectState == MusicSelectState.Hidden) {
      SkipIntroAnim();
      musicSelectState = MusicSelectState.Selecting;
      onBeginMusicSelect();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Unlike BeginMusicSelect, this neither skips the intro nor raises an event.
  /// </summary>
  public void BeginShiledSelect() {
    if (musicSelectState == MusicSelectState.Hidden) {
      musicSelectState = MusicSelectState.Selecting;
    }
  }

  public void EndShiledSelect() {
    if (musicSelectState == MusicSelectState.Selecting) {
      // The state stays Selecting for 0.8 seconds, so StartGame keeps ignoring calls until then.
      StartCoroutine(SetMusicStateAfter(MusicSelectState.Hidden, 0.8f));
    }
  }

  public void SelectMusic(MusicType music) {
    if (musicSelectState == MusicSelectState.Selecting) {
      // The choice is saved before listeners are told, so they can read it back from saveManager.
      saveManager.SetSelectedMusic(music);
      onMusicSelected(music);
      StartCoroutine(SetMusicStateAfter(MusicSelectState.Hidden, 0.8f));
    }
  }

  IEnumerator SetMusicStateAfter(MusicSelectState newState, float seconds) {
    yield return new WaitForSeconds(seconds);
    this.musicSelectState = newState;
  }

  public void InputOccured(InputEventType inputType) {
    // input delay
    if (startTimer + startDelay > Time.time) {
      return;
    }
    if (inputType == InputEventType.TapUp) {
      // StartGame moves the state to Playing, so the Initialized test below cannot also match on
      // the same tap.
      if (this.state == GameState.BallAppeared) {
        this.StartGame();
      }
      if (state == GameState.Initialized) {
        SkipIntroAnim();
      }
    }
  }

  /// <summary>
  /// Length in seconds of the input delay.
  /// </summary>
  float startDelay = 0.1f;
  float startTimer;
}
