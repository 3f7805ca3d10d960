/*
 * Registers every stand-in for the Java classes the game reaches through AndroidJavaClass, for the
 * host to call once at start: AndroidStandIns.Register().
 */
using UnityEngine;

public static class AndroidStandIns
{
    public static void Register()
    {
        MainActivity activity = new MainActivity();
        AndroidJavaClass.Register("com.dalbetra.game.MainActivity", activity);
        AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", new UnityPlayerStandIn(activity));
        AndroidJavaClass.Register("android.support.v4.content.ContextCompat", new ContextCompatStandIn());
        AndroidJavaClass.Register("android.support.v4.app.ActivityCompat", new ActivityCompatStandIn());
    }
}
