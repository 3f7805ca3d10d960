/*
 * Runs the main menu screen. Each open starts a per-frame loop that writes the daily-challenge
 * percentage and countdown, sets the daily-challenge button state from tutorial progress, checks
 * the collect-all-characters achievement and runs a cloud save sync. Update counts an idle timer
 * down from 15 seconds and asks the plugin to show an interstitial when it runs out; any key press
 * restarts it. Button handlers open panels, load the game scene for the daily challenge or
 * tutorial once the screen transition has covered the view, or pass platform login, achievements
 * and leaderboards through an internet check under a waiting blocker. A delayed promotional panel
 * and a coin reward button limited to three uses a day finish the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class MainMenuGui : MenuPanel
{
    public DifficutlySelectGui difficultySelectGui;
    public GameObject mainMenuLogoPrefab;
    public Transform logoSpawner;
    public Text dailyPercentText;
    public Text dailyCountdownText;
    public CanvasGroup dailyChallangeButton;
    public Image dailyChallangeColor;
    public Subbuttons subbuttons;
    public GameObject achievementsButtonObject;
    public MenuPanel levelSelectPanel;
    public BackButtonController backButton;
    public Animator offerWallButtonAnimator;
    public Button offerWallButton;
    public CloudSaveIndicator cloudSaveIndicator;

    /// <summary>
    /// Shown only while the daily challenge is available, as switched in SetupDailyChallengeButton.
    /// </summary>
    public GameObject particleSystem;
    /// <summary>
    /// Instance made in Start and kept inactive until SpawnLogoAfter turns it on.
    /// </summary>
    GameObject mainMenuLogo;

    /// <summary>
    /// Set by OnShowMoreGames and cleared half a second after OnHideMoreGames; while it is true,
    /// ButtonExitPressed does nothing.
    /// </summary>
    bool moreGamesActive;
    bool applicationQuit;

    public static bool isshowad = false;
    public static bool isdaily = false;

    #region ins
    /// <summary>
    /// Latch so ShowInsert calls the plugin only once per countdown; ImShow also sets it to hold
    /// back the interstitial while its panel is up.
    /// </summary>
    bool insertShow;
    /// <summary>
    /// Seconds of idle time left before the interstitial. OnOpened and any key press reset it to
    /// 15.
    /// </summary>
    float insertLastTime = 15;
    #endregion

    void Awake()
    {
    }

	// Use this for initialization
	void Start()
    {

        // After parenting, scale and local position are reset so the logo sits at the spawner's
        // origin whatever the prefab's transform. It stays hidden for 0.1 seconds until the
        // coroutine activates it.
        mainMenuLogo = Instantiate(mainMenuLogoPrefab);

        mainMenuLogo.transform.SetParent(logoSpawner);
        mainMenuLogo.transform.localScale = Vector3.one;
        mainMenuLogo.transform.localPosition = Vector3.zero;
        mainMenuLogo.SetActive(false);

        StartCoroutine(SpawnLogoAfter(0.1f));
    }
	
	void OnDestroy()
    {
    }

    void OnGUI()
    {
    }

    void OnApplicationQuit()
    {
        applicationQuit = true;
    }

    /// <summary>
    /// Polls every 5 seconds for as long as the coroutine runs. Each poll asks AdvertManager to
    /// refresh coin rewards. When the callback reports a coin count, a one-button popup shows it,
    /// and button 0 closes the popup.
    /// </summary>
    IEnumerator CheckForCompletedOffers()
    {
        while (true)
        {
            AdvertManager.Instance.RefreshCoinRewards((int coins) =>
            {
                string bodyText = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.OfferWallCoinsReceived.Message"), coins);
                string okayText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
                MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, bodyText, 1, new Color[] { Color.green }, new string[] { okayText }, (int button) =>
                {
                    if (button == 0)
                    {
                        MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                    }
                });
            });
            yield return new WaitForSeconds(5.0f);
        }
    }

    public override void OnOpened(Hashtable data)
    {
        // The base call fires the shared sound event with this panel's button animation settings
        // before any setup here.
        base.OnOpened(data);
        StartCoroutine(CountDownCoroutine());

        // Setup buttons
        SetupDailyChallengeButton();

        // Achievements
        CheckForCollectEmAllAchievement();

        CloudSaveSyncronize();

        // Each open starts a fresh 15 second idle countdown. ImShow runs 1.5 seconds later and may
        // set insertShow, which stops the interstitial for this countdown.
        insertLastTime = 15;
        insertShow = false;
		  Invoke("ImShow",1.5f);
        Plugin_Miririo.checkpay();
    }

    void Update()
    {
        // The timer is checked before the key test, so a frame in which it expires still shows the
        // interstitial even if a key is down. A key press also clears insertShow, so each new 15
        // second idle spell can show another one.
        ShowInsert();
        if(Input.anyKey)
        {
            insertLastTime = 15f;
            insertShow = false;
        }
    }

    void ShowInsert()
    {
        // Example: at 60 frames per second deltaTime is about 0.0167, so about 900 idle frames
        // pass before the value drops below zero.
        insertLastTime -= Time.deltaTime;
        if(insertLastTime < 0 && !insertShow)
        {

                Plugin_Miririo.Instance.show_insert();
                insertShow = true;
        }
    }

    void SetupGooglePlayButton()
    {
        // Looks the component up among the children, replacing the inspector reference, and puts
        // it back in the closed state.
        subbuttons = GetComponentInChildren<Subbuttons>();
        subbuttons.Reset();
    }

    void SetupDailyChallengeButton()
    {
        // Same test as ButtonPlayPressed: tutorial done, or the iOSAmazon platform. When it
        // passes, the button is interactable, fully opaque, yellow and has particles. Otherwise it
        // is half transparent, gray and has none.
        if (SaveManager.Instance.IsTutorialCompleted() || PlatformChecker.PlatformType == PlatformTypes.iOSAmazon)
        {
            dailyChallangeButton.interactable = true;
            dailyChallangeButton.alpha = 1.0f;
            dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonYellow);
            particleSystem.SetActive(true);
        }
        else
        {
            dailyChallangeButton.interactable = false;
            dailyChallangeButton.alpha = 0.5f;
            dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonGray);
            particleSystem.SetActive(false);
        }
    }

    IEnumerator CountDownCoroutine()
    {
        while (true)
        {
            int percentage = SaveManager.Instance.GetDailyChallengePercentage();
            dailyPercentText.text = percentage.ToString() + "%";
            dailyCountdownText.text = DailyEventController.Instance.GetNextDayFormattedCountown();
            // Yielding null refreshes both texts every frame.
            yield return null;
        }
    }

    IEnumerator SpawnLogoAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        mainMenuLogo.SetActive(true);
    }

    public void ButtonEditorPressed()
    {
        SceneLoader.LoadLevel((int)Scenes.EditorMenu);
    }

    public void ButtonExitPressed()
    {
        // Exit is ignored while the more-games overlay is marked active.
        if (moreGamesActive)
        {
            return;
        }
        Plugin_Miririo.Instance.Exit(true);
    }

    public void ButtonDailyChallengePressed()
    {
        AnalyticsManager.LogEvent("DailyChallengePressed");

        // Check if player has to select daily challenge difficulty
        DailyChallengeData dailyChallengeData = DailyEventController.Instance.GetDailyChallengeDataForToday();
        // A difficulty of None means none has been picked for today's challenge yet, so the
        // difficulty panel opens instead of the game.
        if (dailyChallengeData.difficulty == Difficulties.None)
        {
            SelectDailyChallengeDifficulty();
        }
        else
        {
            BeginDailyChallenge(dailyChallengeData);
        }
    }

    void SelectDailyChallengeDifficulty()
    {
        MenuSystem.guiLayer.OpenPanel(difficultySelectGui, null);
    }

    void BeginDailyChallenge(DailyChallengeData dailyChallengeData)
    {
        // The scene loads only after transitionTime, once the cover has had time to fill the
        // screen.
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(LoadLevelAfter(dailyChallengeData, ScreenTransition.Instance.transitionTime));
    }

    IEnumerator LoadLevelAfter(DailyChallengeData dailyChallengeData, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Hashtable data = new Hashtable();
        // The game scene reads the challenge from the key "dailyChallenge".
        data["dailyChallenge"] = dailyChallengeData;

        SceneLoader.LoadLevel((int)Scenes.Game, true, data);
    }

    void OnHideMoreGames()
    {
        // The back button listener is added again and moreGamesActive cleared only after
        // HideMoreGames waits 0.5 seconds, so the flag stays true until then.
        OnClosedEvent();
        StartCoroutine(HideMoreGames());
        ButtonController.onClickEvent(false);
    }

    IEnumerator HideMoreGames()
    {
        yield return new WaitForSeconds(0.5f);
        moreGamesActive = false;
        InputController.Instance.AddInputListener(backButton);
    }

    void OnShowMoreGames()
    {
        // Removing the listener keeps back input from acting while the overlay is shown.
        InputController.Instance.RemoveInputListener(backButton);
        WaitingBlocker.Instance.HideWaitingBlocker();
        ButtonController.onClickEvent(false);
        moreGamesActive = true;
    }

    public void ButtonPlayPressed()
    {
        // Without a finished tutorial, the tutorial level loads directly in place of the level
        // select panel.
        if (SaveManager.Instance.IsTutorialCompleted() || PlatformChecker.PlatformType == PlatformTypes.iOSAmazon)
        {
            // Tutorial completed
            ButtonOpenScreen(levelSelectPanel);
        }
        else
        {
            // Tutorial not completed
            ScreenTransition.Instance.Cover(0);
            StartCoroutine(LoadTutorialAfter(ScreenTransition.Instance.transitionTime));
        }

        // Analytics
        AnalyticsManager.LogEvent("PlayPressed");
    }

    public void MoreGamesButton()
    {
    }

    IEnumerator LoadTutorialAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // The section comes from the save data within the configured first and last tutorial. The
        // resource name appends the number, so section 3 loads "tutorial3".
        int sectionNumber = SaveManager.Instance.GetCurrentTutorialSection(
            ConfigDatabase.Instance.tutorialConfig.firstTutorial, ConfigDatabase.Instance.tutorialConfig.lastTutorial);
        TutorialData tutorialData = new TutorialData();
        tutorialData.levelResource = "tutorial" + sectionNumber.ToString();
        tutorialData.sectionNumber = sectionNumber;

        Hashtable levelData = new Hashtable();
        levelData.Add("tutorialData", tutorialData);

        SceneLoader.LoadLevel((int)Scenes.Game, levelData);
    }

    public void ButtonGooglePlayPressed()
    {
    }

    void GooglePlayPressed()
    {
        Logger.Log("Google Play Button pressed");

        // When signed out, the blocker is shown and is hidden in every callback branch: after the
        // login result and when there is no connection.
        if (!PluginManager.Instance.GamePlatform.IsSignedIn())
        {
            WaitingBlocker.Instance.ShowWaitingBlocker();
            InternetChecker.Instance.IsConnected((bool connected) =>
            {
                if (connected)
                {
                    Logger.Log("Google Play Login");
                    PluginManager.Instance.GamePlatform.Login((GamePlatform.AsyncResult result) => {
                        Logger.Log("Google Play Result: " + result.success + " -> " + result.error);
                        WaitingBlocker.Instance.HideWaitingBlocker();

                        // After login an undecided player is asked about auto sync; otherwise the
                        // sync runs with the current setting.
                        if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.Undecided)
                        {
                            CheckForUndecidedAutoSync();
                        }
                        else
                        {
                            CloudSaveSyncronize();
                        }
                    });
                }
                else
                {
                    WaitingBlocker.Instance.HideWaitingBlocker();
                    MenuSystem.ShowNoConnectionDialog();

                    // Analytics
                    AnalyticsManager.LogEvent("NoInternetConnection");
                }
            });
        }
        else
        {
            // When signed in, the offer wall button is hidden while the sub-buttons are open and
            // shown again when they close.
            subbuttons.Toggle();

            if (subbuttons.IsOpened)
            {
                AnimationOfferWallHide();
            }
            else
            {
                AnimationOfferWallOpen();
            }

            // Keeps the event system's selection on the achievements button after the toggle.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(achievementsButtonObject);
        }
    }

    public void ButtonAchievementsPressed()
    {
        // The sub-buttons close first. The blocker stays up until the connectivity callback, which
        // hides it in both branches.
        subbuttons.Close();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(achievementsButtonObject);
        WaitingBlocker.Instance.ShowWaitingBlocker();

        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (connected)
            {
                PluginManager.Instance.GamePlatform.ShowAllAchievements();

                // Analytics
                AnalyticsManager.LogEvent("AchievementsPressed");
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();

                // Analytics
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    public void ButtonLeaderboardPressed()
    {
        // Same flow as achievements, but opens the all-time leaderboards.
        subbuttons.Close();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(achievementsButtonObject);
        WaitingBlocker.Instance.ShowWaitingBlocker();

        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (connected)
            {
                PluginManager.Instance.GamePlatform.ShowAllLeaderboards(LeaderboardData.TimeScope.AllTime);

                // Analytics
                AnalyticsManager.LogEvent("LeaderboardsPressed");
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();

                // Analytics
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    public void ButtonLogoutPressed()
    {
        subbuttons.Close();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(achievementsButtonObject);
        PluginManager.Instance.GamePlatform.Logout();

        // After logout the indicator shows an error unless auto sync is On, in which case a sync
        // runs.
        CloudSaveSyncronize();
    }

    public void ButtonOfferWall()
    {
        // Grants 20 coins straight away, requests an interstitial, adds one to a per-day counter
        // and shows a popup with the amount.
        Debug.Log("[main menu]show ad");
            SaveManager.Instance.AddCoinsOutsideOfStage(20);
            Plugin_Miririo.Instance.show_insert_awayls();
            // The key is "mainMenuAD" plus today's date as yyyy-MM-dd, passed through
            // playerPrefsAdd. It reads, adds one and writes back, so the first press of a day
            // reads the default 0 and stores 1.
            PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("mainMenuAD" + System.DateTime.Now.ToString("yyyy-MM-dd"))
                               , PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("mainMenuAD" + System.DateTime.Now.ToString("yyyy-MM-dd"))
                                                    , 0) + 1);
        string bodyText = string.Format("恭喜，您刚刚免费获取了{0}金币！", 20);
            string okayText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
            MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, bodyText, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okayText }, (int index) =>
            {
                MenuSystem.popupLayer.CloseCurrent();
            });
        
        // The third press on the same date brings the counter to 3 and deactivates the button. A
        // new date gives a new key that starts at 0.
        if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("mainMenuAD" + System.DateTime.Now.ToString("yyyy-MM-dd")), 0) >= 3)
        {
            offerWallButton.gameObject.SetActive(false);
        }
    }

    public void AnimationOfferWallOpen()
    {
        // The button appears only while the sub-buttons are closed.
        if (!subbuttons.IsOpened)
        {
            offerWallButtonAnimator.SetBool("Appear", true);
        }
    }

    public void AnimationOfferWallHide()
    {
        offerWallButtonAnimator.SetBool("Appear", false);
    }

    void CheckForCollectEmAllAchievement()
    {
        // Stops at the first character not owned. With an empty character list the flag stays true
        // and the achievement unlocks.
        bool allCharactersCollected = true;
        
        foreach (Database.CharacterEntry characterEntry in Database.Instance.GetAllCharacters())
        {
            if (!SaveManager.Instance.HasOwnedCharacter(characterEntry.id))
            {
                allCharactersCollected = false;
                break;
            }
        }

        if (allCharactersCollected)
        {
            Logger.Log("Achievement Unlocked: Collect 'em all!");

            // Unlock achievement
            PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.CollectEmAll.ToString());

            // Analytics
            AnalyticsManager.CheckedLogEvent("Achievement_CollectEmAll");
        }
    }

    void CheckForUndecidedAutoSync()
    {
        // The setting is checked again because the popup can come up after login. It is offered
        // only on iOS or to a signed-in player.
        if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.Undecided)
        {
            if (PlatformChecker.PlatformType == PlatformTypes.iOS || PluginManager.Instance.GamePlatform.IsSignedIn())
            {
                string bodyText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.UseAutoSync.Message");
                string yesText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Yes");
                string noText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.No");
                MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, bodyText, 2, new Color[] { Color.green, Color.red }, new string[] { yesText, noText }, (int index) =>
                {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                    if (index == 0)
                    {
                        // Yes turns sync on, runs it behind the blocker, then after 1.2 seconds
                        // checks iCloud support. No turns it off without syncing.
                        SaveManager.Instance.AutoSync = CloudSaveAutoSync.On;
                        CloudSaveSyncronize(true);
                        StartCoroutine(CheckForSupportedCloudSave());
                    }
                    else
                    {
                        SaveManager.Instance.AutoSync = CloudSaveAutoSync.Off;
                    }
                });
            }
        }
    }

    void CloudSaveSyncronize(bool blocker = false)
    {
        // Syncs only when auto sync is On; otherwise the indicator shows an error. With blocker
        // set, the waiting blocker stays up until the sync callback.
        if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.On)
        {
            cloudSaveIndicator.IndicateProgress();
            if (blocker)
            {
                WaitingBlocker.Instance.ShowWaitingBlocker();
            }

            Action<bool> action = (bool success) =>
            {
                // The callback can arrive after the menu is destroyed, and a destroyed Unity
                // object compares equal to null, so the handler returns early.
                if (cloudSaveIndicator == null) { return; }
                if (success)
                {
                    cloudSaveIndicator.IndicateSuccess();
                }
                else
                {
                    cloudSaveIndicator.IndicateError();
                }
                if (blocker)
                {
                    WaitingBlocker.Instance.HideWaitingBlocker();
                }

                // The daily button is rebuilt so it reflects the save data after the sync.
                if (dailyChallangeButton != null)
                {
                    SetupDailyChallengeButton();
                }
            };

            SaveManager.Instance.Syncronize(action);
        }
        else
        {
            cloudSaveIndicator.IndicateError();
        }
    }

    IEnumerator CheckForSupportedCloudSave()
    {
        // The 1.2 second wait follows the sync started when the player picks auto sync.
        yield return new WaitForSeconds(1.2f);
        Logger.Log("CheckForSupportedCloudSave");

        if (PlatformChecker.PlatformType == PlatformTypes.iOS)
        {
            if (!PluginManager.Instance.CloudSave.IsCloudSaveSupported())
            {
                // Not supported -> open info about iCloud
                string bodyText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.EnableiCloud.Message");
                string okayText = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
                MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, bodyText, 1, new Color[] { Color.green }, new string[] { okayText }, (int index) =>
                {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                });
            }
        }
    }
    void ImShow()
    {
        // Shown only while "im_show" is still "0" and the per-channel "ImShow" entry is neither
        // empty nor "0". clickToDowload sets "im_show" to "1", so the panel stops after a download
        // click.
        if (PlayerPrefs.GetString("im_show", "0")=="0"
            && PlayerPrefs.GetString("ImShow" + Server_Miririo.Instance.CurrentChannel)!=string.Empty
            && PlayerPrefs.GetString("ImShow" + Server_Miririo.Instance.CurrentChannel)!="0")
        {
            // Holds back the idle interstitial while the panel is up, until a key press resets the
            // latch.
            insertShow = true;
            Server_Miririo.Instance.ShowedIMAD = true;
            FindObjectOfType<PanelManager>().ImShow.SetActive(true);
            Transform image = FindObjectOfType<PanelManager>().ImShow.transform.FindChild("image");
            // Removing before adding keeps repeated opens from stacking duplicate click handlers.
            image.GetComponent<Button>().onClick.RemoveListener(clickToDowload);
            image.GetComponent<Button>().onClick.AddListener(clickToDowload);
            if (Server_Miririo.Instance.texture2D != null)
            {
                // The sprite covers the whole texture with a centered pivot. Without a loaded
                // texture, the image keeps its current sprite.
                Sprite sp = Sprite.Create(Server_Miririo.Instance.texture2D, new Rect(0, 0, Server_Miririo.Instance.texture2D.width, Server_Miririo.Instance.texture2D.height), new Vector2(0.5f, 0.5f));
                image.GetComponent<Image>().sprite = sp;
            }
            FindObjectOfType<PanelManager>().ImShow.transform.FindChild("close").GetComponent<Button>().onClick.RemoveListener(clickToClose);
            FindObjectOfType<PanelManager>().ImShow.transform.FindChild("close").GetComponent<Button>().onClick.AddListener(clickToClose);
        }
    }

    public void clickToDowload()
    {
        Debug.Log("[im show]dowload" + Server_Miririo.Instance.downLoadUrl);
        // Records the click, opens the server's download address, closes the panel and sets
        // "im_show" so ImShow no longer shows it.
        PlayerPrefs.SetInt("imDownload", 1);
        Application.OpenURL(Server_Miririo.Instance.downLoadUrl);
        clickToClose();
        PlayerPrefs.SetString("im_show", "1");
    }

    public void clickToClose()
    {
        FindObjectOfType<PanelManager>().ImShow.SetActive(false);
    }
}
