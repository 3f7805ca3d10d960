/*
 * Stands in for SupersonicManager, the wrapper of the Supersonic ad SDK (rewarded videos and the
 * offer wall) that AdvertManager calls. No ad is shown: a rewarded video is always ready and, when
 * shown, is reported watched to the caller, so the game's reward path runs; the offer wall shows no
 * offers, so no coins are ever credited.
 */
using System;
using UnityEngine;

public class SupersonicManager
{
    private static SupersonicManager instance;

    private bool initialized;

    public static SupersonicManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SupersonicManager();
            }
            return instance;
        }
    }

    public void Initialize()
    {
        initialized = true;
        Debug.Log("SupersonicManager: initialized (no ad network here)");
    }

    public bool IsRewardVideoLoaded()
    {
        return initialized;
    }

    public void ShowRewardVideo(Action<AdvertManager.VideoFinishedResult> result)
    {
        AdvertManager.VideoFinishedResult watched = initialized ? AdvertManager.VideoFinishedResult.Completed : AdvertManager.VideoFinishedResult.Dismissed;
        Debug.Log("SupersonicManager: reward video " + watched);
        if (result != null)
        {
            result(watched);
        }
    }

    public void LaunchOfferWall(string currencyName)
    {
        Debug.Log("SupersonicManager: offer wall for " + currencyName + " has no offers");
    }

    public void RefreshCoinRewards(Action<int> result)
    {
        // Offers completed since the last call would be credited here through
        // AdvertManager.offerWallCoinsReceived; the offer wall here has none, so nothing is credited.
    }
}
