/*
 * Stand in for the Android classes AndroidPermissions.cs reaches through AndroidJavaClass:
 * com.unity3d.player.UnityPlayer (its currentActivity, the game's MainActivity) and the support library's
 * ContextCompat.checkSelfPermission / ActivityCompat.requestPermissions. As on a desktop, there are
 * no runtime permissions: every permission is granted (0, Android's PERMISSION_GRANTED).
 */
using UnityEngine;

public class UnityPlayerStandIn
{
    public object currentActivity;

    public UnityPlayerStandIn(object activity)
    {
        currentActivity = activity;
    }
}

public class ContextCompatStandIn
{
    public const int PERMISSION_GRANTED = 0;

    public int checkSelfPermission(object context, string permission)
    {
        return PERMISSION_GRANTED;
    }
}

public class ActivityCompatStandIn
{
    public void requestPermissions(object activity, string[] permissions, int requestCode)
    {
        Debug.Log("ActivityCompat: " + string.Join(", ", permissions) + " granted (desktop)");
    }
}
