using UnityEngine;

public class InteractiveManagerTest : MonoBehaviour {

    public bool mIsDebug = true;

    void Start () {
        if (mIsDebug)
        {
            InteractiveManager.Instance.BuDan("coin1000") ;
            InteractiveManager.isLogin   =   true ;
            Debug.Log("############################################     InteractiveManagerTest   设置补单ok")  ;
        }
    }
}
