using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class InteractiveManager : MonoBehaviour {

    public static bool isLogin;

    private static InteractiveManager pInstance;

    public static AndroidJavaObject _plugin;

    public static string buDanId = string.Empty;

    

    public static string userid = string.Empty;

    System.Action<bool> _purchaseCallBack;

    public static InteractiveManager Instance
    {
        

        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<InteractiveManager>();
            }

            if (pInstance == null)
            {
                GameObject _object = new GameObject("InteractiveManager");
                pInstance = _object.AddComponent<InteractiveManager>();
            }
            


            return pInstance;
        }
    }

    public void GetAndroidInstance()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.dalbetra.game.MainActivity"))
        {
            _plugin = jc.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);

        GetAndroidInstance();
        Invoke("SupplementPurchase", 20);
    }

    public string GetChannelID()
    {
        return _plugin.Call<string>("getChannelID");
    }

    public void Message(string unitynews)
    {
        _plugin.Call("Message", unitynews);
    }

    public void ExitGame()
    {
        _plugin.Call("ExitGame");
    }

    //充值入口
    public void purchase(string _purchaseID, System.Action<bool> _callBack)
    {
        _purchaseCallBack = _callBack;
        string productName = string.Empty;
        float cost = 6f;
        switch (_purchaseID)
        {
            case "GiftRecoder":
                productName = "音乐礼包";
                cost = 6f;
                break;
            case "shieldForever":
                productName = "永久3护盾";
                cost = 12f;
                break;
            case "openAllMap":
                productName = "解锁所有章节";
                cost = 8f;
                break;
            case "coin1000":
                productName = "获取1000金币";
                cost = 6f;
                break;
            case "FreePoint":
                productName = "免费复活点";
                cost = 6f;
                break;
        }

        

        purchaseItem(_purchaseID);
    }

    public string playerPrefsAdd(string playerPrefsKey)
    {
        return playerPrefsKey + "_" + userid;
    }

    void purchaseItem(string strProductId)
    {

        Debug.Log(strProductId);
        Debug.Log("now is release;[ProductId]" + strProductId);
        _plugin.Call("purchaseProduct", strProductId);
    }

    //登录回调
    public void LoginCallBack(string s)
    {
        Debug.Log("LoginSuccess");
        isLogin = true;
    }

    public void BuDan(string s)
    {
        Debug.Log("supplementPurchase buDanId : " + s);
        buDanId = s;
        Debug.Log("buDanId: " + buDanId);
    }

    public void BuDan_1()
    {
        Message("开始补单");
        Debug.Log("开始补单");
        switch (buDanId)
        {
            case "GiftRecoder":
                break;
            case "shieldForever":
                SaveManager.Instance.SetValuesAndKey("shieldForever", "purchased");
                SaveManager.Instance.SetShieldForever(true);
                BuySuccessPopup("购买成功，已装备永久3护盾");
                buDanId = string.Empty;
                break;
            case "openAllMap":
                SaveManager.Instance.SetValuesAndKey("openAllMap", "purchased");
                SaveManager.Instance.SetLeveAllOpen(true);
                BuySuccessPopup("购买成功，关卡已全部解锁");
                buDanId = string.Empty;
                break;
            case "coin1000":
                SaveManager.Instance.AddCoinsOutsideOfStage(ConfigDatabase.Instance.storeCoinsConfig.coin1000);
                BuySuccessPopup("购买成功，恭喜你获得1000金币");
                buDanId = string.Empty;
                break;
            case "FreePoint":
                SaveManager.Instance.SetValuesAndKey("FreePoint", "purchased");
                SaveManager.Instance.SetFreePoints(true);
                BuySuccessPopup("购买成功，可免费在检查点复活！");
                buDanId = string.Empty;
                break;
        }
    }

    public void BuySuccessPopup(string showText)
    {
        string _message = showText;
        string _okButtonLabel = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");

        GameObject.FindGameObjectWithTag("MenuSystem").GetComponent<MenuSystem>().ShowPopupMessage(MessagePopup.IconType.Info, _message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { _okButtonLabel }, delegate (int _popupEntryIndex)
        {
            buDanId = string.Empty;
            GameObject.FindGameObjectWithTag("MenuSystem").GetComponent<MenuSystem>().popupLayer.CloseCurrent();
            Message("补单完成");
        });
    }

    public void ShowAdFinish(string s)
    {
        Debug.Log("ShowAdFinish   +   para :  " + s);
    }

    //充值通知回调
    public void BuySuccess(string productID)
    {
        Debug.Log("puchaseSuccess:" + productID);

        if (_purchaseCallBack != null)
        {
            _purchaseCallBack(true);
            _purchaseCallBack = null;
        }
    }


    public void purchaseFail(string productID)
    {
        Debug.Log("puchaseFil:" + productID);

        if (_purchaseCallBack != null)
        {
            _purchaseCallBack(false);
            _purchaseCallBack = null;
        }
    }

    public void Exchange()
    {
        _plugin.Call("Exchange");
        Debug.Log("android call exchange");
    }

    //提供给兑换回调接口
    public void ExchangeSuccess(string msg)
    {
        //回调接口不能写成 ： ExchangeSuccess(string productID)
        //一定要，加一个参数，可以为空，不然直接无效化
        Message("兑换成功!");
        ExchangeSuccessItem(msg);
    }

    void ExchangeSuccessItem(string _purchaseID)
    {
        switch (_purchaseID)
        {
            case "GiftRecoder":
                break;
            case "shieldForever":
                StoreItem._instance.BuyShieldForeverSuccess();
                break;
            case "openAllMap":
                StoreItem._instance.BuyOpenAllMapSuccess();
                break;
            case "coin1000":
                StoreItem._instance.Buy1000Success();
                break;
            case "FreePoint":
                StoreItem._instance.BuyFreePointSuccess();
                break;
            case "GiftPack51":
                StoreItem._instance.Buy51PACKgiftSuccess();
                break;
            case "ZongZiSkin":
                StoreItem._instance.BuyZongziSkinSuccess();
                break;
            default:
                break;
        }
    }

    //提供给支付回调
    public void CheckPay()
    {
    }
    public void Exit()//游戏退出API
    {
        _plugin.Call("ExitGame");
        Debug.Log("android call ExitGame");
    }
    public void GoOppoMoreGame()
    {
        _plugin.Call("OppoMoreMarvellous");
        Debug.Log("android call GoOppoMoreGame");
    }
}
