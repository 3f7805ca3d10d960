/*
 * Acts as one product card in the store row. StoreGui instantiates it and calls Initialize, which
 * fills the reward and price labels from ConfigDatabase and appends a currency suffix. Its buttons
 * start purchases either through StoreGui.PurchaseItem or directly through Plugin_Miririo, whose
 * results StoreGui.Update picks up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreItem : MonoBehaviour, ISelectHandler
{
    public Products productToBuy;
    public Text priceText;
    public Text coinText;
    private StoreGui storeGui;
    public GameObject OffTitle;

    public int Index
    {
        get { return index; }
    }
    private int index;

    public EnabledPlatformTypes platformType = EnabledPlatformTypes.ALL;

    /// <summary>
    /// Must run before the card is used, because storeGui is null until then and both OnSelect and
    /// ButtonBuyPressed call into it. The price text set here is replaced by StoreGui.UpdatePrices
    /// once a store price is cached. A product outside the four cases keeps its prefab text, with
    /// the suffix still appended once.
    /// </summary>
    public void Initialize(StoreGui storeGui, int index)
    {
        this.index = index;
        this.storeGui = storeGui;

        if (productToBuy == Products.shieldForever)
        {
            coinText.text = ConfigDatabase.Instance.storeCoinsConfig.shieldForever.ToString();
            priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.shieldForever.ToString();
        }
        else if (productToBuy == Products.smallCoin1000)
        {
            coinText.text = ConfigDatabase.Instance.storeCoinsConfig.coin1000.ToString();
            priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.coin1000.ToString();
        }
        else if (productToBuy == Products.OpenAllMap)
        {
            coinText.text = ConfigDatabase.Instance.storeCoinsConfig.openAllMap.ToString();
            priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.openAllMap.ToString();
        }
        else if (productToBuy == Products.FreeCheckpoints)
        {
            coinText.text = ConfigDatabase.Instance.storeCoinsConfig.freePoint.ToString();
            priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.freePoint.ToString();
        }

        priceText.text += "元";
    }

    void Update()
    {

    }

    /// <summary>
    /// Only on AppleTV does focus on a card scroll the row to it.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.AppleTV)
        {
            storeGui.ItemSelected(this);
        }
    }

    public void ButtonBuyPressed()
    {
        storeGui.PurchaseItem(productToBuy);
    }

    Plugin_Miririo q = new Plugin_Miririo();


    /// <summary>
    /// Starts a coin-pack purchase through Plugin_Miririo and logs the event; coins are granted
    /// later, when StoreGui.Update sees the success flag with id "coin1000".
    /// </summary>
    public void ButtonBuyPressed1000()
    {
        q.Buy("coin1000", true);
        Plugin_Miririo.Event("StoreGui", "coin1000");
    }


    /// <summary>
    /// Records this card in _instance before asking the plugin to redeem.
    /// </summary>
    public void Exchange()
    {
        _instance = this;
        Plugin_Miririo.Exchange();
    }

    /// <summary>
    /// The item whose redeem (Exchange) was asked last; the SDK's redeem answer grants through it,
    /// the same as a paid purchase of the product (Plugin_Miririo.Granted).
    /// </summary>
    public static StoreItem _instance;
    /// <summary>
    /// Each callback forwards one fixed product id to Plugin_Miririo.Granted.
    /// </summary>
    public void BuyShieldForeverSuccess() { Plugin_Miririo.Granted("shieldForever"); }
    public void BuyOpenAllMapSuccess() { Plugin_Miririo.Granted("openAllMap"); }
    public void Buy1000Success() { Plugin_Miririo.Granted("coin1000"); }
    public void BuyFreePointSuccess() { Plugin_Miririo.Granted("FreePoint"); }
    public void Buy51PACKgiftSuccess() { Plugin_Miririo.Granted("GiftPack51"); }
    public void BuyZongziSkinSuccess() { Plugin_Miririo.Granted("ZongZiSkin"); }

    /// <summary>
    /// Starts the permanent-shield purchase and logs it; the grant arrives through StoreGui.Update
    /// with id "shieldForever".
    /// </summary>
    public void ButtonShieldForever()
    {
        Plugin_Miririo.Instance.Buy("shieldForever", true);
        Plugin_Miririo.Event("StoreGui", "shieldForever");
    }

    public void ButtonOpenAllMap()
    {
        q.Buy("openAllMap", true);
        Plugin_Miririo.Event("StoreGui", "openAllMap");
    }
    public void ButtonBuyFreePoint()
    {
        q.Buy("FreePoint", true);
        Plugin_Miririo.Event("StoreGui", "FreePoint");
    }
}
