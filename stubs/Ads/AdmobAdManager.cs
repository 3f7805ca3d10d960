/*
 * Stands in for AdmobAdManager, the wrapper of the AdMob SDK's interstitials that AdvertManager calls.
 * Loading marks an interstitial ready; launching it shows nothing and uses it up.
 */
using UnityEngine;

public class AdmobAdManager
{
    private static AdmobAdManager instance;

    private bool initialized;
    private bool loaded;

    public static AdmobAdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdmobAdManager();
            }
            return instance;
        }
    }

    public void Initialize()
    {
        initialized = true;
        LoadInterstitial();
    }

    public bool IsLoadedInterstitial()
    {
        return loaded;
    }

    public void LoadInterstitial()
    {
        loaded = initialized;
    }

    public void LaunchInterstitial()
    {
        if (loaded)
        {
            Debug.Log("AdmobAdManager: interstitial shown (nothing drawn)");
            loaded = false;
            LoadInterstitial();
        }
    }
}
