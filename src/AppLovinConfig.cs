/*
 * Lazily created singleton that fetches an Android Java bridge object once and forwards an SDK key
 * to it.
 */
using UnityEngine;

public class AppLovinConfig {

    private static readonly string AndroidBridge = "com.supersonic.unity.androidbridge.AndroidBridge";
    private static AppLovinConfig mInstance = null;

    public static AppLovinConfig Instance {
        get {
            if (mInstance == null)
                mInstance = new AppLovinConfig();

            return mInstance;
        }
    }

    /// <summary>
    /// Static, so constructing another instance replaces the bridge used by all.
    /// </summary>
    private static AndroidJavaObject _androidBridge;
    public AppLovinConfig() {
        // The using block releases the class handle; the returned bridge object is kept.
        using (AndroidJavaClass jc = new AndroidJavaClass(AndroidBridge))
            _androidBridge = jc.CallStatic<AndroidJavaObject>("getInstance");
    }

    public void setSdkKey(string key) {
        _androidBridge.Call("setAppLovinSDKKey", key);
    }
}
