using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;


public class ResultsGui : MenuPanel {

    public SlotmachineGui slotmachineGui;
    
    public Button restartButton;
    public Button nextButon;
    public Button moreGamesButton;
    public Button rateButton;
    public Button doubleCoinButton;
    public ProgressBar progressBar;
    public DailyProgressPercent dailyProgress;
    public GameObject coinProgress;
    public DailyProgressPercent percentProgress;
    public Text hintText;
    public Text coinsText;
    public Text dubleCoinButtonCoinsText;
    public Image warningToCoinsImage;
    public PackLockedPopup packLockedPopup;
    public ComingSoonPopup comingSoonPopup;
    public NotEnoughCoinsPopup coinPopup;

    public Button videoRewardButton;
    public Image videoRewardButtonIcon;
    public Image videoRewardGrayIcon;
    public Image videoRewardButtonBackground;
    public Text purchaseCost;
    public Image doubleCoinsButtonIcon;
    public Image doubleCoinsGrayIcon;
    public Image doubleCoinsButtonBackground;
    public Subbuttons doubleCoinSubbuttons;
    public CheckpointButtonReferences[] checkpointButtonReferences;
    public Button checkpointFreeButton;
    public CloudSaveIndicator cloudSaveIndicator;
    public Button leaderboardButton;

    private ButtonController videoRewardButtonController;
    private VideoRewardType videoRewardType = VideoRewardType.None;
    private System.Action<AdvertManager.VideoFinishedResult> onVideoFinishedResultEvent = delegate {
    };

    private CheckpointButtonReferences checkpointButtonReference = null;
    private bool isThisTheLastLevelOfThePack = false;
    private int nextLevelPack = -1;
    private int nextLevelNumber = -1;

    private string productPrice = null;
    private bool isPricesDownloading = false;
    private Products? pendingPurchase = null;
    private string freeCheckpointsString = string.Empty;

    public static System.Action<int> onLightUpStarsEvent = delegate { };
    public static System.Action onCoinAnimationFinishedEvent = delegate { };
    private enum VideoRewardType
    {
        None,
        DoubleCoin,
        Checkpoint
    }
    public static string imagePath_s = string.Empty;
    public static bool isshareclose = false;
    public int[] costofcheckpoint = new int[] { 0, 5, 10, 15, 20, 25, 30, 35,50,20,30,40,50,60,70,80,90,100,200,200,400,600,600,800,1000,1000,2000 };

    public override void OnOpened(System.Collections.Hashtable data)
    {
        base.OnOpened(data);
		SaveManager.Instance.SetFreeCheckpoints(true);
		SaveManager.Instance.SetBonusRemoveAdsGiven(true);
		SaveManager.Instance.SetRemoveAdsPurchased(true);
	    GameGuiController.Instance.SetBackground(false, 0f);

        hintText.text = string.Empty;
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	    freeCheckpointsString = LanguageManager.Instance.GetTextValue("Store.FreeCheckpoint");
	    purchaseCost.text = freeCheckpointsString;

        doubleCoinButton.gameObject.SetActive(false);
        progressBar.gameObject.SetActive(false);
        dailyProgress.gameObject.SetActive(false);
        percentProgress.gameObject.SetActive(false);
        warningToCoinsImage.gameObject.SetActive(false);

        RequestItemPrices();
        StartCoroutine(UpdatePrices());

        SetupCheckpointButton();

        if (GameController.Instance.IsNormalStage)
        {
            SetupNextButton();
            int starCount = GameController.Instance.PlayStats.NumberOfPointsCollected;

            progressBar.gameObject.SetActive(true);
            percentProgress.gameObject.SetActive(true);
            SetupProgressBar(starCount);
            int height = GameController.Instance.ballController.ball.GetPosition().height;
            LaneType difficulty = LaneCalculator.GetDifficultyForHeight(height, ConfigDatabase.Instance.levelConfig);

            ShowTip(GameController.Instance.state == GameState.FinishedSuccess, difficulty, starCount);

            SetupNormalProgress();

			if(GameController.Instance.state == GameState.FinishedSuccess 
				&& GameController.Instance.stageData.levelNumber == 7
				&& SaveManager.Instance.IsRateItSuppressed() == false)
			{
				MenuSystem.ShowRateItDialog();
			}
        }
        else if (GameController.Instance.IsDailyChallenge)
        {
            nextButon.gameObject.SetActive(false);
            dailyProgress.gameObject.SetActive(true);

            SetupDailyProgress();
            ShowDailyTip(GameController.Instance.state == GameState.FinishedSuccess);
        }
        else if (GameController.Instance.IsTutorial)
        {
            restartButton.gameObject.SetActive(GameController.Instance.state == GameState.FinishedFailed);
            nextButon.gameObject.SetActive(GameController.Instance.state == GameState.FinishedSuccess);

            ShowTutorialTip(GameController.Instance.state == GameState.FinishedSuccess, GameController.Instance.tutorialData.sectionNumber);
            moreGamesButton.gameObject.SetActive(false);
            coinProgress.SetActive(false);
        }

        onVideoFinishedResultEvent += OnVideoFinishedResultEvent;

        // analytics
        float totalCoins = AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 100);
        if (totalCoins > 0)
        {
            if (totalCoins <= 1000)
            {
                AnalyticsManager.CheckedLogEvent("Get_" + totalCoins + "_Coins");
            }
            else
            {
                AnalyticsManager.CheckedLogEvent("Get_1000plus_Coins");
            }
        }
    }

    void Update()
    {
        if (Plugin_Miririo.OnceSuccessful && Plugin_Miririo.WorkingPid == "FreePoint")
        {
            Plugin_Miririo.OnceSuccessful = false;
            PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint"), 1);
            SaveManager.Instance.SetFreePoints(true);

            if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) != 1)
            {
               CharacterId character = CharacterId.Smurf;
                SaveManager.Instance.AddOwnedCharacter(character);
                SaveManager.Instance.SetUsedCharacter(character);
                Debug.Log("add player");
                PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy"), 1);
            }
            string msg = "购买成功，可免费在检查点复活！";
            string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
            MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, msg, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) },
                new string[] { ok },
                (int index) =>
                {
                    MenuSystem.popupLayer.CloseCurrent();
                });
            checkpointFreeButton.gameObject.SetActive(false);
            SetupCheckpointButton();
        }
    }

    void CloudSaveSyncronize()
    {
        if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.On)
        {
            cloudSaveIndicator.IndicateProgress();
            SaveManager.Instance.Syncronize((bool success) =>
            {
                // In case the background is destroyed (gui was closed meanwhile) then don't show the indicator
                if (cloudSaveIndicator == null)
                {
                    return;
                }

                if (success)
                {
                    cloudSaveIndicator.IndicateSuccess();
                }
                else
                {
                    cloudSaveIndicator.IndicateError();
                }
            });
        }
        else
        {
            cloudSaveIndicator.IndicateError();
        }
    }

    void IncrementAnalytics()
    {
        if (SaveManager.Instance.IsFreeCheckpointsGranted())
        {
            return;
        }
        int imp = PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("Freecheckpoints_Number"), 0);
        imp++;
        PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("Freecheckpoints_Number"), imp);

        AnalyticsManager.LogEvent("FreeCheckpointsButtonAppeared");
    }

    public override void OnWillClose()
    {
        base.OnWillClose();

        StopAllCoroutines();
    }

    private void RequestItemPrices()
    {
        if (productPrice != null)
        {
            return;
        }

        if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV)
        {
            return;
        }
        string[] productNames = new string[] { Products.FreeCheckpoints.ToString() };

        isPricesDownloading = true;
        PluginManager.Instance.Microtransactions.RequestProductData(productNames, (Microtransactions.ProductDataResult productResult) =>
        {
            Logger.Log("StoreGUI: Prices arrived, success: " + productResult.success);
            isPricesDownloading = false;

            if (productResult.success)
            {
                foreach (ProductData product in productResult.result)
                {
                    productPrice = product.FormattedPrice;
                }
            }

            if (pendingPurchase != null)
            {
                Logger.Log("StoreGUI: Pending purchase: " + pendingPurchase.ToString());

                InitiatePurchase((Products)pendingPurchase);
            }
        });
    }

    IEnumerator UpdatePrices()
    {
        while (true)
        {
            if (productPrice != null)
            {
                purchaseCost.text = freeCheckpointsString + " " + productPrice;
            }

            yield return new WaitForSeconds(1.2f);
        }
    }

    private void SetupCheckpointButton()
    {
        foreach (CheckpointButtonReferences reference in checkpointButtonReferences)
        {
            GuiObjectPlatformChecker guiObjectPlatformChecker = reference.GetComponent<GuiObjectPlatformChecker>();
            if (guiObjectPlatformChecker == null)
            {
                // If this is null, then the rest of the references are nulls as well so there is no point in continuing
                break;
            }
            guiObjectPlatformChecker.gameObject.SetActive(true);
            guiObjectPlatformChecker.Initialize();

            if (guiObjectPlatformChecker.showGuiObject)
            {
                checkpointButtonReference = reference;
            }
        }

        if (checkpointButtonReference != null)
        {
            checkpointButtonReference.gameObject.SetActive(false);

			if(GameController.Instance.playStatsController.IsCheckpointAvaible() 
				&&  GameController.Instance.state != GameState.FinishedSuccess)
            {
                IncrementAnalytics();
                checkpointButtonReference.gameObject.SetActive(true);

				if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint"), 0) != 1)
                {
                    checkpointFreeButton.gameObject.SetActive(true);
                }
                if (videoRewardButtonController == null)
                {
                    videoRewardButtonController = videoRewardButton.GetComponent<ButtonController>();
                }

                int currentLevelPack = GameController.Instance.stageData.levelPackNumber;
                int currentLevelNumber = currentLevelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;

				int temp = PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint")) != 1 ? costofcheckpoint[Mathf.Max(0, currentLevelNumber)] : 0;
				
                if (temp==0)
                {
                    
                    checkpointButtonReference.costObject.SetActive(false);
                    checkpointButtonReference.freeObject.SetActive(true);
                }
                else
                {
                    
                    checkpointButtonReference.costObject.SetActive(true);
                    checkpointButtonReference.freeObject.SetActive(false);
                    checkpointButtonReference.checkpointCostText.text = temp.ToString();
                }
			}
        }
    }

    private void SetupNextButton()
    {
        nextLevelPack = GameController.Instance.stageData.levelPackNumber;
        nextLevelNumber = GameController.Instance.stageData.levelNumber;

        if (nextLevelPack >= 0)
        {
            isThisTheLastLevelOfThePack = (nextLevelNumber >= Database.Instance.levelPacks[nextLevelPack].levelResources.Length - 1);
        }

        if (isThisTheLastLevelOfThePack)
        {
            nextLevelPack++;
            nextLevelNumber = 0;
        }
        else
        {
            nextLevelNumber++;
        }

        // Check if next level is available or we are at the end of a level pack so we can close the next button until a new content is released
        if (SaveManager.Instance.IsLevelUnlcokked(nextLevelPack, nextLevelNumber) ||
            (isThisTheLastLevelOfThePack && (nextLevelPack) < Database.Instance.levelPacks.Length))
        {
            nextButon.gameObject.SetActive(true);
        }
        else
        {
            // No next levels yet
            nextButon.gameObject.SetActive(false);
        }
    }

    private void SetupLeaderboardButton()
    {
    }

    private void SetupDoubleCoinsButton()
    {
        if (GameController.Instance.PlayStats.dailyCoinsDoubled)
        {
            return;
        }

        int collectedCoins = GameController.Instance.PlayStats.NumberOfCoinsCollected;

        if (collectedCoins <= 0 || !AdvertManager.Instance.IsRewardVideoLoaded())
        {
            return;
        }

        doubleCoinButton.interactable = true;
        doubleCoinButton.gameObject.SetActive(true);
        doubleCoinSubbuttons.Reset();
        doubleCoinSubbuttons.Open();

        dubleCoinButtonCoinsText.text = "+" + collectedCoins;
        doubleCoinsButtonIcon.enabled = true;
        doubleCoinsGrayIcon.enabled = false;
        doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGreen);
    }

    private void SetupDailyProgress()
    {
        if (GameController.Instance.state == GameState.FinishedSuccess)
        {
            dailyProgress.SetProgress(1f);
        }
        else
        {
            dailyProgress.SetProgress(GameController.Instance.PlayStats.progress);
        }
    }

    private void SetupNormalProgress()
    {
        percentProgress.SetProgress(GameController.Instance.PlayStats.progress);
        percentProgress.SetColor(Database.Instance.GetColor(LaneCalculator.GetColorForHeight(GameController.Instance.ballController.ball.GetPosition().height, ConfigDatabase.Instance.levelConfig)));
    }

    private void SetupProgressBar(int pointsCollected)
    {
        progressBar.SetStarValue(0, ConfigDatabase.Instance.pointsConfig.easyPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
        progressBar.SetStarValue(1, ConfigDatabase.Instance.pointsConfig.mediumPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
        progressBar.SetStarValue(2, ConfigDatabase.Instance.pointsConfig.hardPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);

        progressBar.onLightUpStarsEvent = onLightUpStarsEvent;
        StartCoroutine(RollUpProgressBar(pointsCollected));
    }

    private IEnumerator RollUpProgressBar(int pointsCollected)
    {
        int totalPoints = ConfigDatabase.Instance.pointsConfig.TotalPoints;

        int currentProgress = 0;

        while (currentProgress <= pointsCollected)
        {
            yield return new WaitForSeconds(0.04f);
            progressBar.SetTotalPointsProgresss(currentProgress, totalPoints, GameController.Instance.state == GameState.FinishedSuccess);

            currentProgress++;
        }
    }

    private void ShowDailyTip(bool success)
    {
        if (success)
        {
            string tip = ConfigDatabase.Instance.tipsConfig.dailyFinished.key + "." + Random.Range(1, ConfigDatabase.Instance.tipsConfig.dailyFinished.number + 1);
            if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
        else
        {
            string tip = ConfigDatabase.Instance.tipsConfig.diedOnDaily.key + "." + Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnDaily.number + 1);
            if(PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
    }
    
    private void ShowTutorialTip(bool success, int section)
    {
        if (success)
        {
            string tip = "Tutorial.Tip.Finished." + section;
            if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
        else
        {
            string tip = "Tutorial.Tip.Died." + section;
            if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
    }

    private void ShowTip(bool success, LaneType difficulty, int points)
    {
        if (success)
        {
            if (points >= ConfigDatabase.Instance.pointsConfig.easyPoints)
            {
                string tip = ConfigDatabase.Instance.tipsConfig.stageFinished.key + "." + Random.Range(1, ConfigDatabase.Instance.tipsConfig.stageFinished.number + 1);
                if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
                {
                    tip = tip + ".TV";
                }
                hintText.text = LanguageManager.Instance.GetTextValue(tip);
            }
            else
            {
                hintText.text = LanguageManager.Instance.GetTextValue("Tip.StageFinished.WithoutStar");
            }
        }
        else if (difficulty == LaneType.Hard)
        {
            string tip = ConfigDatabase.Instance.tipsConfig.diedOnHard.key + "." + Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnHard.number + 1);
            if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
        else
        {
            string tip = ConfigDatabase.Instance.tipsConfig.diedElsewhere.key + "." + Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedElsewhere.number + 1);
            if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV && LanguageManager.Instance.HasKey(tip + ".TV"))
            {
                tip = tip + ".TV";
            }
            hintText.text = LanguageManager.Instance.GetTextValue(tip);
        }
    }




    // ---------------------------------- Button event methods

    public void ButtonRestartGame()
    {
        GameController.isShieldShow = true;
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, false));
    }

    IEnumerator RestartGameAfter(float seconds, bool fromCheckpoint)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.RestartGame(fromCheckpoint);
    }

    public void ButtonNextLevel()
    {
        GameController.isShieldShow = true;



        // Check if we have to show a popup about locked level
        if (GameController.Instance.IsNormalStage)
        {
            if (nextLevelPack >= Database.Instance.levelPacks.Length)
            {
                Hashtable parameters = new Hashtable();
                parameters.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[nextLevelPack]);
                parameters.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
                menuSystem.popupLayer.OpenPanel(comingSoonPopup, parameters);
            }
            else if (SaveManager.Instance.IsLevelPackUnlocked(nextLevelPack))
            {
                ScreenTransition.Instance.Cover(0);
                StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
            }
            else
            {
                Hashtable parameters = new Hashtable();
                parameters.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[nextLevelPack]);
                parameters.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
                parameters.Add("levelPackNumber", nextLevelPack);
                menuSystem.popupLayer.OpenPanel(packLockedPopup, parameters);
            }
        }
        else
        {
            ScreenTransition.Instance.Cover(0);
            StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
        }
    }

    IEnumerator NextLevelAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.NextLevel();
    }

    public void ButtonReturnToMainMenu()
    {
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(ButtonReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
    }

    IEnumerator ButtonReturnToMainMenuAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GameController.Instance.ReturnToMainMenu();
    }

    public void ButtonSlotMachine()
    {
        Hashtable parameters = new Hashtable(1);
        MenuSystem.guiLayer.OpenPanel(slotmachineGui, parameters);

        GameGuiController.Instance.SetBackground(true, 0.3f);

        //analytics
        Dictionary<string, string> parameterdic = new Dictionary<string, string>();

        string stage = string.Empty;
        string tries = string.Empty;

        if (GameController.Instance.IsNormalStage)
        {
            int currentLevelPack = GameController.Instance.stageData.levelPackNumber;
            int currentLevelNumber = currentLevelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber + 1;

            stage = currentLevelNumber.ToString();
            int triesInt = SaveManager.Instance.GetLevelProgress(currentLevelPack, GameController.Instance.stageData.levelNumber).tries;
            tries = AnalyticsManager.RoundDown(triesInt, 10).ToString();
        }
        else if (GameController.Instance.IsDailyChallenge)
        {
            stage = "dailyChallenge";
            int triesInt = SaveManager.Instance.GetDailyChallengeProgress().tries;
            tries = AnalyticsManager.RoundDown(triesInt, 10).ToString();
        }
        else if (GameController.Instance.IsTutorial)
        {
            stage = GameController.Instance.tutorialData.sectionNumber.ToString();
            tries = "tutorial";
        }

        parameterdic.Add("stage", stage);
        parameterdic.Add("tries", tries);

        int percentage = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100);

        parameterdic.Add("percent", AnalyticsManager.RoundDown(percentage, 10).ToString());
        parameterdic.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
        AnalyticsManager.LogEvent("SlotmachineResultsPressed", parameterdic);
    }

    public void ButtonDoubleCoins()
    {
        if (GameController.Instance.PlayStats.dailyCoinsDoubled)
        {
            return;
        }

        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            if (connected)
            {
                WaitingBlocker.Instance.HideWaitingBlocker();
                if (AdvertManager.Instance.IsRewardVideoLoaded())
                {
                    videoRewardType = VideoRewardType.DoubleCoin;

                    AdvertManager.Instance.ShowRewardVideo(onVideoFinishedResultEvent);
                }
                else
                {
                    AdvertManager.Instance.LoadRewardVideo(null);// No reward video is available to watch
                }
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });

        Dictionary<string, string> parameterdic = new Dictionary<string, string>();
        parameterdic.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
        parameterdic.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
        AnalyticsManager.LogEvent("DoubleCoinPressed", parameterdic);
    }

    public void ButtonCheckpointRewardVideo()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            if (connected)
            {
                WaitingBlocker.Instance.HideWaitingBlocker();
                if (AdvertManager.Instance.IsRewardVideoLoaded())
                {
                    videoRewardButtonIcon.gameObject.SetActive(false);
                    videoRewardGrayIcon.gameObject.SetActive(true);
                    videoRewardButton.interactable = false;

                    videoRewardType = VideoRewardType.Checkpoint;

                    AdvertManager.Instance.ShowRewardVideo(onVideoFinishedResultEvent);
                }
                else
                {
                    AdvertManager.Instance.LoadRewardVideo(null);// No reward video is available to watch
                }
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });

        AnalyticsManager.LogEvent("VideoCheckpointPressed");
    }
    public void ButtonFreePoint()
    {
        Plugin_Miririo.Instance.Buy("FreePoint", true);
    }
    private void OnVideoFinishedResultEvent(AdvertManager.VideoFinishedResult res)
    {
        AdvertManager.Instance.LoadRewardVideo(null);

        if (res == AdvertManager.VideoFinishedResult.Completed)
        {
            switch (videoRewardType)
            {
                case VideoRewardType.None:
                    return;
                case VideoRewardType.Checkpoint:
                    ScreenTransition.Instance.Cover(0);
                    StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
                    AnalyticsManager.LogEvent("CheckpointVideoSuccess");
                    break;
                case VideoRewardType.DoubleCoin:
                    int coinValue = GameController.Instance.PlayStats.NumberOfCoinsCollected;
                    int totalCoinValue = SaveManager.Instance.GetTotalCollectedCoins();
                    StartCoroutine(AnimateCoins(1f, totalCoinValue, totalCoinValue + coinValue));
                    SaveManager.Instance.AddCoinsOutsideOfStage(coinValue);
                    doubleCoinButton.interactable = false;
                    doubleCoinsButtonIcon.enabled = false;
                    doubleCoinsGrayIcon.enabled = true;
                    doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
                    GameController.Instance.PlayStats.dailyCoinsDoubled = true;
                    doubleCoinButton.interactable = false; // grayscale
                    Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                    parameterdic.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
                    parameterdic.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
                    AnalyticsManager.LogEvent("DoubleCoinSuccess", parameterdic);

                    PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.DoubleCoinSucceeded.ToString(), coinValue);
                    CloudSaveSyncronize();
                    break;
            }
            Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Completed, videoRewardType: " + videoRewardType);
            videoRewardType = VideoRewardType.None;
        }
        else // Dismissed or Failed
        {
            ButtonController.onClickEvent(false);
            switch (videoRewardType)
            {
                case VideoRewardType.None:
                    return; // We don't need the rest
                case VideoRewardType.Checkpoint:
                    AnalyticsManager.LogEvent("CheckpointVideoFailed");
                    break;
                case VideoRewardType.DoubleCoin:
                    Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                    parameterdic.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
                    parameterdic.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
                    AnalyticsManager.LogEvent("DoubleCoinFailed", parameterdic);
                    break;
            }
            Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Dismissed, videoRewardType: " + videoRewardType);
        }
    }

    private IEnumerator AnimateCoins(float animTime, int coin, int maxCoin)
    {
        onCoinAnimationFinishedEvent();
        warningToCoinsImage.gameObject.SetActive(true);

        yield return null;

        float startTime = Time.time;
        float endTime = startTime + animTime;
        while (true)
        {
            yield return null;

            float t = Mathf.InverseLerp(startTime, endTime, Time.time);
            float coins = Mathf.Lerp(coin, maxCoin, t);
            int currentCoins = Mathf.FloorToInt(coins);
            coinsText.text = currentCoins.ToString();
            dubleCoinButtonCoinsText.text = "+" + (maxCoin - currentCoins).ToString();

            if (coins >= maxCoin)
            {
                break;
            }
        }
        coinsText.text = maxCoin.ToString();
        doubleCoinSubbuttons.Close();
    }


    public void ButtonFacebookPressed()
    {
        int starCount = 0;
        if (ConfigDatabase.Instance.pointsConfig.easyPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
        {
            starCount = 1;
        }
        if (ConfigDatabase.Instance.pointsConfig.mediumPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
        {
            starCount = 2;
        }
        if (ConfigDatabase.Instance.pointsConfig.hardPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
        {
            starCount = 3;
        }

        //analytics
        string tries = string.Empty;
        string stageNumber = string.Empty;
        string stageNumberShare = string.Empty;

        if (GameController.Instance.IsNormalStage)
        {
            int currentLevelPack = GameController.Instance.stageData.levelPackNumber;
            int currentLevelNumber = currentLevelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber + 1;

            stageNumber = currentLevelNumber.ToString();
            stageNumberShare = string.Format(LanguageManager.Instance.GetTextValue("StageInfo.Stage"), stageNumber);
            int triesInt = SaveManager.Instance.GetLevelProgress(currentLevelPack, GameController.Instance.stageData.levelNumber).tries;
            tries = AnalyticsManager.RoundDown(triesInt, 10).ToString();
        }
        else if (GameController.Instance.IsDailyChallenge)
        {
            stageNumber = "dailyChallenge";
            stageNumberShare = LanguageManager.Instance.GetTextValue("StageInfo.DailyChallenge");
            int triesInt = SaveManager.Instance.GetDailyChallengeProgress().tries;
            tries = AnalyticsManager.RoundDown(triesInt, 10).ToString();
        }
        else if (GameController.Instance.IsTutorial)
        {
            stageNumber = GameController.Instance.tutorialData.sectionNumber.ToString();
            tries = "tutorial";
        }

        int percentage = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100);

        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (connected)
            {
                SendShare(starCount, stageNumberShare, percentage);

                SendAnalytics(tries, stageNumber, percentage);
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    static private void SendShare(int starCount, string stageNumberShare, int percentage)
    {
        SocialHandler.ShareData data = new SocialHandler.ShareData();
        string caption = string.Empty;

        if (GameController.Instance.state == GameState.FinishedSuccess)
        {
            caption = string.Format(LanguageManager.Instance.GetTextValue("Share.Caption.Success"), starCount, stageNumberShare);
        }
        else
        {
            caption = string.Format(LanguageManager.Instance.GetTextValue("Share.Caption.Failed"), percentage, stageNumberShare);
        }
        data.name = "Give It Up! 2";
        data.link = "https://www.facebook.com/games/give_it_up_ii_game/?preview=1";
        data.picture = "http://download1.sharehost.example/GIU2/giu2_share_" + starCount + ".png";
        data.caption = caption;
        data.description = LanguageManager.Instance.GetTextValue("Share.Description");
        Logger.Log("Share with " + data.ToString());
        SocialHandler.FacebookShare(data);
    }

    static private void SendAnalytics(string tries, string stageNumber, int percentage)
    {
        Dictionary<string, string> parameterdic = new Dictionary<string, string>();
        parameterdic.Add("stage", stageNumber);
        parameterdic.Add("tries", tries);
        parameterdic.Add("percent", AnalyticsManager.RoundDown(percentage, 10).ToString());
        AnalyticsManager.LogEvent("SharePressed", parameterdic);
    }

    public void ButtonLeaderboardPressed()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (connected)
            {
                int currentLevelPack = GameController.Instance.stageData.levelPackNumber;
                int currentLevelNumber = currentLevelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;

                ShowLeaderboardUiForStage(currentLevelNumber);
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    private void ShowLeaderboardUiForStage(int stageNumber)
    {
        Leaderboards lb = Leaderboards.Stage01;

        try
        {
            lb = lb + stageNumber;
            PluginManager.Instance.GamePlatform.ShowLeaderboard(lb.ToString(), LeaderboardData.TimeScope.Today);
        }
        catch (System.Exception)
        {
            Logger.LogError("No leaderboard for stage " + stageNumber);
        }
    }

    public void ButtonRatePressed()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (connected)
            {
                MenuSystem.ShowRateItDialog();
                AnalyticsManager.LogEvent("RatePressed");
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }
    public void ButtonCheckpointPressed()
    {
        int checkpointValue = GameController.Instance.playStatsController.lastCheckpoint.lastCheckpointValue;
        int coin = SaveManager.Instance.GetTotalCollectedCoins();
        int temp = GameController.Instance.stageData.levelPackNumber;
        int currentLevelNumber = temp * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber;
        int price = PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint")) != 1 ? costofcheckpoint[Mathf.Max(0, currentLevelNumber)] : 0;

        if (GameController.Instance.playStatsController.IsCheckpointAvaible() && GameController.Instance.state != GameState.FinishedSuccess)//有检查点并没有通关失败
        {
            Plugin_Miririo.Event("Over_pay", "Reborn", price.ToString());
        }
        if (coin >= price)
        {
            SaveManager.Instance.ReduceCoins(price);
            ScreenTransition.Instance.Cover(0);
            StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
            PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CheckpointUsed.ToString(), price);
        }
        else
        {
            int difference = Mathf.Abs(coin - price);
            Hashtable parameters = new Hashtable();
            parameters.Add("difference", difference);
            parameters.Add("Something", "在该复活点复活");
            parameters.Add("EnableBackground", true);
            MenuSystem.popupLayer.OpenPanel(coinPopup, parameters);

            Plugin_Miririo.Event("Over_pay", "Win_Shop", difference.ToString());
        }
    }

    public void ButtonPurchaseCheckpointPressed()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((bool connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (connected)
            {
                if (isPricesDownloading)
                {
                    pendingPurchase = Products.FreeCheckpoints;
                    WaitingBlocker.Instance.ShowWaitingBlocker();
                }
                else
                {
                    InitiatePurchase(Products.FreeCheckpoints);
                }
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    private void InitiatePurchase(Products product)
    {
    	WaitingBlocker.Instance.ShowWaitingBlocker();
		PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), false,
        (Microtransactions.BuyProductResult buyResult) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (buyResult.success)
            {
                SaveManager.Instance.SetFreeCheckpoints(true);
				SaveManager.Instance.SetBonusRemoveAdsGiven(true);
                SetupCheckpointButton();

                int advertImpressions = AnalyticsManager.RoundDown(PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("Freecheckpoints_Number"), 0), 10);
                AnalyticsManager.LogEvent("FreeCheckpointsBought", "afterImpressions", advertImpressions.ToString());
                AnalyticsManager.LogEvent("InAppSucceeded_" + product);
            }
            else
            {
                string msg = LanguageManager.Instance.GetTextValue("Popup.Purchase.Failed");
				if (PlatformChecker.PlatformType == PlatformTypes.AmazonTV)
				{
					msg += "\n" + buyResult.error;
				}

				MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, msg, 1, new Color[]{Color.green}, new string[]{LanguageManager.Instance.GetTextValue("Popup.Generic.Ok")}, (int button) =>
                {
                    MenuSystem.popupLayer.CloseCurrent();
                });

				AnalyticsManager.LogEvent("InAppFailed_" + product, "error", buyResult.error);
            }
        });
    }
}
