using UnityEngine;
using System;
using System.Collections;


public class AdvertManager : MonoBehaviour, IAdManager
{
    public static string rewardVideoPlace = string.Empty;
    public static string supersonicAppKeyAndroid = string.Empty;
    public static string adMobIntersitialAdUnit = string.Empty;

    public static string supersonicUserId;
    public Action<int, Action<int>> offerWallCoinsReceived = (a, b) => { return; };
    public Action<bool> offerWallQuestStarted = (a) => { return; };
    private bool initialised = false;


    #region Valrania
    private static AdvertManager instance;

    public static AdvertManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AdvertManager>();
            }
            if (instance == null)
            {
                AdvertManager advertManagerPrefab = Resources.Load<AdvertManager>("Advert Manager");
                instance = Instantiate(advertManagerPrefab);
                DontDestroyOnLoad(instance.gameObject);
                instance.Initialize();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile || PlatformChecker.PlatformType == PlatformTypes.EditorStandAlone)
            return;

        if (initialised == false)
        {
            initialised = true;
            offerWallCoinsReceived = OfferwallAdCreditedEvent;
            SupersonicManager.Instance.Initialize();
            AdmobAdManager.Instance.Initialize();
            LoadRewardVideo();
        }
    }

    public enum VideoFinishedResult
    {
        Dismissed,
        Completed
    };


    public void LoadRewardVideo(Action<bool> result = null)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile)
        {
            return;
        }
        Logger.Log("AdProvider LoadRewardVideo");
        AnalyticsManager.LogEvent("VideoRequested");
    }

    public bool IsRewardVideoLoaded()
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile)
        {
            return false;
        }

        Logger.Log("AdProvider IsRewardVideoLoaded: " + SupersonicManager.Instance.IsRewardVideoLoaded());
        return SupersonicManager.Instance.IsRewardVideoLoaded();
    }

    public void ShowRewardVideo(Action<VideoFinishedResult> result = null)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile)
        {
            return;
        }
        Logger.Log("AdProvider ShowRewardVideo");
        SupersonicManager.Instance.ShowRewardVideo(result);
    }

    public bool LaunchOfferWall(string currencyName)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile)
        {
            return false;
        }

        SupersonicManager.Instance.LaunchOfferWall(currencyName);

        return true;
    }

    public void RefreshCoinRewards(Action<int> result = null)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile)
        {
            return;
        }

        SupersonicManager.Instance.RefreshCoinRewards(result);
    }

    private void OfferwallAdCreditedEvent(int deltaOfCoins, Action<int> result)
    {
        if (deltaOfCoins > 0 && MenuController.Instance != null)
        {
            Logger.Log("I got OfferwallAdCreditedEvent, current coin = " + deltaOfCoins);

            SaveManager.Instance.AddCoinsOutsideOfStage(deltaOfCoins);
            result(deltaOfCoins);

            var events = new System.Collections.Generic.Dictionary<string, string>();
            events.Add("coins", AnalyticsManager.RoundDown(deltaOfCoins, 10).ToString());
            events.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());

            AnalyticsManager.LogEvent("OfferWallRewardSuccess", events);

            PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.OfferWallCompleted.ToString(), deltaOfCoins);
        }
    }

    // Interscetial
    public bool IsLoadedInterstitial()
    {
#if UNITY_EDITOR
        return false;
#endif

        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile || SaveManager.Instance.IsRemoveAdsPurchased() || SaveManager.Instance.IsBonusRemoveAdsGiven())
            return false;

        return AdmobAdManager.Instance.IsLoadedInterstitial();
    }

    public void LoadInterstitial()
    {
#if UNITY_EDITOR
        return;
#endif

        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile || SaveManager.Instance.IsRemoveAdsPurchased() || SaveManager.Instance.IsBonusRemoveAdsGiven())
            return;

        AdmobAdManager.Instance.LoadInterstitial();
    }

    public bool LaunchInterstitial()
    {
#if UNITY_EDITOR
        return false;
#endif

        if (PlatformChecker.PlatformType == PlatformTypes.EditorMobile || SaveManager.Instance.IsRemoveAdsPurchased() || SaveManager.Instance.IsBonusRemoveAdsGiven())
            return false;

        AdmobAdManager.Instance.LaunchInterstitial();
        PluginManager.Instance.Analytics.LogEvent(GooglePlayEvents.InterstitialAppeared.ToString());

        return true;
    }

    public void OnBallKilled()
    {
        if (SaveManager.Instance.IsRemoveAdsPurchased() || SaveManager.Instance.IsBonusRemoveAdsGiven())
            return;

        if (GameController.Instance.IsNormalStage || GameController.Instance.IsDailyChallenge)
        {
            int numberOfBallKillsInt = 0;

            if ((numberOfBallKillsInt = PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("BallKilled"), 0)) >= 4 && IsLoadedInterstitial())
            {
                PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("BallKilled"), 0);
                StartCoroutine(ResultsLaunchInterstitial());
            }
            else
            {
                PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("BallKilled"), (numberOfBallKillsInt + 1));
            }

            PlayerPrefs.Save();
        }
    }

    IEnumerator ResultsLaunchInterstitial()
    {
        yield return new WaitForSeconds(0.8f);
        LaunchInterstitial();
    }

    #endregion
}
