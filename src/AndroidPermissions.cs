/*
 * Calls the Android support library through JNI to check or request one runtime permission for the
 * current Unity activity, releasing every Java handle through nested using blocks.
 */
using System;
using UnityEngine;

public class AndroidPermissions
{

    
    public static bool CheckPermission(string permission)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (AndroidJavaClass jcc = new AndroidJavaClass("android.support.v4.content.ContextCompat")) {
                    int value = jcc.CallStatic<int>("checkSelfPermission", jo, permission);

                    // Zero is Android's PERMISSION_GRANTED value; any other result falls through
                    // to false.
                    if (value == 0) {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    public static void RequestPermissions(string permission)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (AndroidJavaClass jcc = new AndroidJavaClass("android.support.v4.app.ActivityCompat")) {

                    // The request is asynchronous and its answer is not read here; the permission
                    // goes in a one-element array with request code 0.
                    jcc.CallStatic("requestPermissions", jo, new String[]{permission}, 0);
                }
            }
        }
    }

}
