/*
 * The bridge to the channel SDK (the Java class com.dalbetra.game.MainActivity): sign-in, payment,
 * redeem codes, ads, sharing, events and exit. The SDK answers by UnitySendMessage to the
 * GameObject "InteractiveManager" (LoginCallBack, BuySuccess, purchaseFail, ExchangeSuccess,
 * BuDan, ShowAdFinish, each with one string). A purchase started by Buy is answered through the
 * statics WorkingPid, OnceSuccessful and OnceFailed, which StoreGui and ResultsGui poll and grant.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Plugin_Miririo : MonoBehaviour {

    public static bool isLogin;

    private static Plugin_Miririo pInstance;

    public static AndroidJavaObject _plugin;

    public static string buDanId = string.Empty;

    

    public static string userid = string.Empty;

    System.Action<bool> _purchaseCallBack;

    public static Plugin_Miririo Instance
    {
        

        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<Plugin_Miririo>();
            }

            if (pInstance == null)
            {
                GameObject managerObject = new GameObject("InteractiveManager");
                pInstance = managerObject.AddComponent<Plugin_Miririo>();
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

    public static void Exchange()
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

    /// <summary>
    /// The product of the purchase under way; the SDK's answer sets OnceSuccessful or OnceFailed,
    /// which the store screens clear when they grant or report it.
    /// </summary>
    public static string WorkingPid = string.Empty;
    public static bool OnceSuccessful;
    public static bool OnceFailed;
    /// <summary>
    /// Set when a redeem-code reward (Server_Miririo.reward_num coins) is ready for the store.
    /// </summary>
    public static bool OneExchange;

    /// <summary>
    /// The app's signature and the SIM key from the SDK; Server_Miririo starts only with both.
    /// </summary>
    public static string SaveAppMD5 = string.Empty;
    public static string SimKey = string.Empty;

    /// <summary>
    /// Works on any instance (StoreItem news one): the answer goes to the GameObject's instance,
    /// which the SDK calls back. Every caller passes true for the second argument.
    /// </summary>
    public void Buy(string pid, bool report)
    {
        WorkingPid = pid;
        Instance.purchase(pid, delegate (bool success)
        {
            if (success) OnceSuccessful = true; else OnceFailed = true;
        });
    }

    /// <summary>
    /// Grants a product as a paid purchase of it would: the store screens' switch does the work.
    /// </summary>
    public static void Granted(string pid)
    {
        WorkingPid = pid;
        OnceSuccessful = true;
    }

    /// <summary>
    /// An interstitial ad, which the SDK may skip by its own pacing; the other shows it always.
    /// </summary>
    public void show_insert()
    {
        _plugin.Call("ads", false);
    }

    public void show_insert_awayls()
    {
        _plugin.Call("ads", true);
    }

    public void SharePNG(string path, bool timeline)
    {
        _plugin.Call("share", path, timeline);
    }

    /// <summary>
    /// Through the SDK's exit (its own confirmation) when asked, else straight out.
    /// </summary>
    public void Exit(bool throughSdk)
    {
        if (throughSdk) Exit(); else Application.Quit();
    }

    public static void Event(string eventId, string label, string value = null)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string> { { "label", label } };
        if (value != null) parameters.Add("value", value);
        AnalyticsManager.LogEvent(eventId, parameters);
    }

    /// <summary>
    /// Coins or other items spent: what, how many, on what, and the balance left.
    /// </summary>
    public static void EventUseItem(string item, string amount, string usedFor, string balance)
    {
        AnalyticsManager.LogEvent("UseItem", new Dictionary<string, string> { { "item", item }, { "amount", amount }, { "usedFor", usedFor }, { "balance", balance } });
    }

    /// <summary>
    /// Completes a purchase that was paid but not granted (BuDan names it), as at start-up.
    /// </summary>
    public static void checkpay()
    {
        if (buDanId != string.Empty) Instance.BuDan_1();
    }

    void SupplementPurchase()
    {
        checkpay();
    }
}
