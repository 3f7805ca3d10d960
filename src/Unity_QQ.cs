/*
 * A persistent singleton that sends purchases, inventory queries, cloud saves and shortcut
 * creation to the SDK manager it gets in Awake. The first instance to wake keeps itself across
 * scene loads, caps the frame rate at 60 and initializes the SDK, while any later copy destroys
 * its own GameObject. Purchase results reach the caller through one stored callback that is
 * cleared after use. The other SDK results are logged or passed straight through. Update also lets
 * the A and X keys set the master volume.
 */
using UnityEngine;
using System;
using GarvaLor;

public class Unity_QQ : MonoBehaviour {

    SDKManagerForWanBa _WanBa;

    public static string ad_type = string.Empty;

    public static string CheckPoint_type = string.Empty;

    /// <summary>
    /// Null until the first Awake runs, so Instance returns null if read earlier.
    /// </summary>
    private static Unity_QQ instance;

    System.Action<bool> _purchaseCallBack;

    public static Unity_QQ Instance
    {
        get
        {
            return instance;
        }
    }


    // Use this for initialization
    void Start () {
        Debug.Log("Unity_QQ.Start");
    }

    void Awake()
    {
        // ReferenceEquals skips Unity's overloaded null check, so a destroyed instance still
        // counts as present and blocks new ones.
        if (object.ReferenceEquals(instance, null))
        {
            instance = this;
            DontDestroyOnLoad(this);
            Application.targetFrameRate = 60;
        }
        else
        {
            // Returning here keeps a duplicate from initializing the SDK a second time.
            DestroyImmediate(gameObject);
            return;
        }

        Debug.Log("Unity_QQ.Awake");
        _WanBa = MonoSingleton<SDKManagerForWanBa>.Instance;
        _WanBa.InitSDK();
    }

    /// <summary>
    /// 充值入口
    /// </summary>
    /// <param name="_purchaseID"></param>
    public void purchase(string _purchaseID, System.Action<bool> _callBack)
    {
        // Only one pending callback is held. A second purchase made before the first result
        // arrives replaces it, and the first result to arrive consumes and clears it.
        _purchaseCallBack = _callBack;
        string productName = string.Empty;
        // An unmatched ID falls through with item 0 and cost 6. For example, "openAllMap" gives
        // item 2 at cost 8.
        float cost = 6f;
        int itemId = 0;
        switch (_purchaseID)
        {
            case "shieldForever":
                productName = "永久3护盾";
                itemId = 1;
                cost = 12f;
                break;
            case "openAllMap":
                productName = "解锁所有章节";
                itemId = 2;
                cost = 8f;
                break;
            case "coin1000":
                productName = "获取1000金币";
                itemId = 3;
                cost = 6f;
                break;
            case "FreePoint":
                productName = "免费复活点";
                itemId = 4;
                cost = 6f;
                break;
        }

        _WanBa.Purchase(itemId, cost, delegate (WanBaPurchaseResult obj)
        {
            if (_purchaseCallBack != null)
            {
                _purchaseCallBack(obj.IsPurchaseSucc);
                // Clearing the field after the call makes each stored callback fire at most once.
                _purchaseCallBack = null;
            }

            Debug.Log("Purchase result:" + obj.IsPurchaseSucc);
        }
        );
    }

    public void QueryInventoryButtonClick()
    {
        // Only logs whether the SDK reports any undelivered items.
        _WanBa.QueryInventory(delegate (WanBaInventoryResult obj)
        {
            if (obj.PurchaseItems.Count > 0)
            {
                Debug.Log("有未发放的道具");
                for (int i = 0; i < obj.PurchaseItems.Count; i++)
                {
                    WanBaPurchaseItem item = obj.PurchaseItems[i];
                    int itemId = item.itemId;

                }
            }
            else
            {
                Debug.Log("没有未发放的道具");
            }
        }
    );
    }

    void Update()
    {
        // GetKey is true on every frame the key is held. When A and X are both held, X wins
        // because it is checked second.
        if (Input.GetKey(KeyCode.A))
        {
            SaveManager.Instance.MasterVolume = 0f;
        }
        if (Input.GetKey(KeyCode.X))
        {
            SaveManager.Instance.MasterVolume = 1f;
        }

    }


    /// <summary>
    /// Init Ad
    /// </summary>
    public void InitRewardVideo()
    {

    }

    /// <summary>
    /// show Ad video by testtype
    /// </summary>
    public void showRewardVideo()
    {
    }

    /// <summary>
    /// show Ad success
    /// </summary>
    public void ShowAdSuccess()
    {

    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitBannerAD()
    {
    }
    /// <summary>
    /// dispaly banner
    /// </summary>
    public void showBannerAd()
    {
    }
    /// <summary>
    /// hide banner
    /// </summary>
    public void hideBannerAd()
    {
    }

    /// <summary>
    /// 万吧分享
    /// </summary>
    public void shareButton()
    {
    }

    /// <summary>
    /// save data
    /// </summary>
    /// <param name="savedata"></param>
    public void saveGameData(string savedata)
    {
        // The success flag is only logged, and the caller gets no result back.
        _WanBa.SaveGameData(savedata, delegate (bool b)
        {
            Debug.Log("saveGameData.callback:" + b);
        });
    }

    public void loadGameData(Action<string> callback)
    {
        // Hands the caller's callback to the SDK unchanged.
        _WanBa.LoadGameData(callback);
    }

    /// <summary>
    /// 上传排行榜分数
    /// </summary>
    public void uploadScore()
    {

    }

    /// <summary>
    /// 获取leaderboard json
    /// </summary>
    public void getLeaderBoard()
    {

    }

    /// <summary>
    /// 创建快捷方式
    /// </summary>
    public void createShortcusButton()
    {
        //创建快捷方式
        _WanBa.CreateShortCut(delegate (bool isCreateSucc)
        {
            // The creation result is only logged.
            Debug.Log("CreateShortCut:" + isCreateSucc.ToString());
            if (isCreateSucc)
            {
            }
        }
         );
    }
}
