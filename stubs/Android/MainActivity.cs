/*
 * Stands in for the channel SDK's Java activity com.dalbetra.game.MainActivity, which Plugin_Miririo
 * calls through AndroidJavaClass/AndroidJavaObject (method names as in Java). It answers the game
 * the way the SDK does, by UnitySendMessage to the GameObject "InteractiveManager". There is no
 * payment, redeem-code service, ad network or share target here: a purchase answers unpaid
 * (purchaseFail), a redeem code redeems nothing, ads and shares show nothing. The channel the build
 * was made for (xiaomi, m4399, taptap...) is the environment variable CHANNEL_ID, else "default".
 */
using System;
using UnityEngine;

public class MainActivity
{
    public const string ChannelId = "default";
    public const string CallbackObject = "InteractiveManager";

    /// <summary>UnitySendMessage: calls the method on the named GameObject's components, if it exists.</summary>
    private static void UnitySendMessage(string objectName, string method, string arg)
    {
        GameObject target = GameObject.Find(objectName);
        if (target != null)
        {
            target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public MainActivity getInstance()
    {
        return this;
    }

    public string getChannelID()
    {
        return Environment.GetEnvironmentVariable("CHANNEL_ID") ?? ChannelId;
    }

    /// <summary>A toast.</summary>
    public void Message(string text)
    {
        Debug.Log("[MainActivity] " + text);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void purchaseProduct(string productId)
    {
        Debug.Log("[MainActivity] purchase of " + productId + " not paid: no payment service");
        UnitySendMessage(CallbackObject, "purchaseFail", productId);
    }

    /// <summary>The redeem-code dialog: no code service, so nothing is redeemed and ExchangeSuccess is not sent.</summary>
    public void Exchange()
    {
        Message("Exchange: no redeem-code service, nothing redeemed");
    }

    /// <summary>The channel's "more games" page.</summary>
    public void OppoMoreMarvellous()
    {
        Debug.Log("[MainActivity] more games page: none on this build");
    }

    /// <summary>An interstitial (always, or paced by the SDK): no ad network, nothing is shown.</summary>
    public void ads(bool always)
    {
        Debug.Log("[MainActivity] interstitial (always: " + always + "): no ad shown");
    }

    /// <summary>Shares the picture to a friend or the timeline: no share target here.</summary>
    public void share(string path, bool timeline)
    {
        Debug.Log("[MainActivity] share " + path + " to " + (timeline ? "timeline" : "friend") + ": no share target");
    }

    /// <summary>The SDK's log switch (Server_Miririo's LogControl setting).</summary>
    public void FunctionL(string logControl)
    {
        Debug.Log("[MainActivity] log control " + logControl);
    }
}
