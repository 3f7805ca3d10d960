/*
 * When the debug flag is set at start, it calls BuDan with "coin1000" and marks the plugin as
 * logged in.
 */
using UnityEngine;

public class InteractiveManagerTest : MonoBehaviour {

    public bool mIsDebug = true;

    void Start () {
        if (mIsDebug)
        {
            Plugin_Miririo.Instance.BuDan("coin1000") ;
            Plugin_Miririo.isLogin   =   true ;
            Debug.Log("############################################     InteractiveManagerTest   设置补单ok")  ;
        }
    }
}
