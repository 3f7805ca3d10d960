/*
 * Runs the store menu panel. On opening it rebuilds the item row from the storeItems prefabs,
 * skipping one-time products already recorded in PlayerPrefs, and shows the coin total. It also
 * starts coroutines that refresh the coins every second and copy downloaded prices into item
 * labels every 1.2 seconds. Purchases arrive two ways: StoreItem buttons call PurchaseItem, which
 * checks connectivity, waits for a running price request if needed and then calls InitiatePurchase
 * through Microtransactions; separately, Update polls static flags set by Plugin_Miririo and
 * grants what was bought. Each grant shows a popup and calls RefreshItems, so items already owned
 * drop out of the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization;

public class StoreGui : MenuPanel
{
    /// <summary>
    /// Prefabs for every product; CreateItems instantiates one copy per entry, and the array index
    /// becomes the copy's Index, which ItemSelected uses for scrolling.
    /// </summary>
    public StoreItem[] storeItems;
    /// <summary>
    /// Spacer prefab placed at both ends of the row, on AppleTV only.
    /// </summary>
    public Transform paddingForTV;
    public ScrollRect storeScroll;
    public Transform storeItemParent;
    public Text coinsText;
    public PackUnlockedPopup packUnlockedPopup;
    public Animator offerWallButtonAnimator;
    /// <summary>
    /// Live item instances owned by this panel; ClearItems destroys and empties them, and
    /// UpdatePrices walks them.
    /// </summary>
    private LinkedList<StoreItem> spawnedStoreItems = new LinkedList<StoreItem>();
    private LinkedList<Transform> paddingItems = new LinkedList<Transform>();
    /// <summary>
    /// Keyed by the name returned by GetProductName, holding the store's formatted price; it is
    /// never cleared, so later openings reuse it instead of requesting again.
    /// </summary>
    private Dictionary<string, string> productPrices = new Dictionary<string, string>();
    /// <summary>
    /// True from the moment the price request is sent until its callback runs; PurchaseItem uses it
    /// to decide whether to defer a purchase.
    /// </summary>
    private bool isPricesDownloading;
    /// <summary>
    /// Product tapped while prices were still downloading; the price callback starts it, and
    /// InitiatePurchase resets it to null.
    /// </summary>
    private Products? pendingPurchase;
    /// <summary>
    /// Banner shown until the firstBuy PlayerPrefs flag is 1; RefreshItems toggles it.
    /// </summary>
    public GameObject firstBuy;

    private bool PricesDownloaded
    {
        get { return productPrices.Count > 0; }

    }

    /// <summary>
    /// Polls Plugin_Miririo's static flags every frame and clears each flag before acting on it, so
    /// each result is handled once. A success is dispatched on WorkingPid: the product's
    /// PlayerPrefs flag is set where it has one, SaveManager is updated and feedback is shown. Ids
    /// other than the four cases are ignored.
    /// </summary>
    void Update()
    {
        #region 89
        if (Plugin_Miririo.OnceSuccessful)
        {
            Plugin_Miririo.OnceSuccessful = false;
            switch (Plugin_Miririo.WorkingPid)
            {
                //永久护盾
                case "shieldForever":
                    // CreateItem checks this flag, so the shield card disappears in the
                    // RefreshItems that BuySuccessPopup runs below.
                    PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("shieldForever"), 1);
                    SaveManager.Instance.SetShieldForever(true);
                    // firstBuy is shared by all products: whichever is bought first gets the
                    // character from addItem, and setting the flag stops later purchases from
                    // granting it again.
                    if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) != 1)
                    {
                        addItem();
                        PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy"), 1);
                    }
                    BuySuccessPopup("购买成功，已装备永久3护盾");
                    break;
                //开放所有关卡
                case "openAllMap":
                    PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("openAllMap"), 1);
                    SaveManager.Instance.SetLeveAllOpen(true);
                    if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) != 1)
                    {
                        addItem();
                        PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy"), 1);
                    }
                    // OpenAllMap sets the same SaveManager flag again, shows its popup and
                    // rebuilds the row; the flag written above hides this item.
                    OpenAllMap();

                    Plugin_Miririo.Event(this.GetType().Name, "openAllMap");
                    break;
                //金币
                case "coin1000":

                    if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) != 1)
                    {
                        addItem();
                        PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy"), 1);
                    }

                    // The coin pack is repeatable, so no product flag is written and the item
                    // stays in the store.
                    AddCoins(ConfigDatabase.Instance.storeCoinsConfig.coin1000);
                    Plugin_Miririo.Event(this.GetType().Name, "coin1000");

                    break;
                //复活
                case "FreePoint":
                    PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint"), 1);
                    SaveManager.Instance.SetFreePoints(true);
                    if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) != 1)
                    {
                        addItem();
                        PlayerPrefs.SetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy"), 1);
                    }
                    BuySuccessPopup("购买成功，可免费在检查点复活！");
                    break;
                default:
                    break;
            }
        }
        #endregion
        // A failure shows the connection dialog when Server_Miririo reports offline, otherwise a
        // short failure message. The return skips the exchange check for this frame, so a waiting
        // exchange is handled on the next frame.
        if (Plugin_Miririo.OnceFailed)
        {
            Plugin_Miririo.OnceFailed = false;
            #region 89

            if (!Server_Miririo.IsOnline)
            {
                this.MenuSystem.ShowNoConnectionDialog();
            }
            else
            {
                Plugin_Miririo.Instance.Message("兑换失败");
            }
            return;
            #endregion
        }
        // A redeem reward arrives as a numeric string that is parsed and added as coins, e.g.
        // reward_num "500" adds 500. Both reward fields are then reset to "-1". int.Parse throws
        // on non-numeric text, and because the flag is already cleared, that reward is not
        // retried.
        if (Plugin_Miririo.OneExchange)
        {
            print("Server_Miririo.reward_num=" + Server_Miririo.reward_num);
            Plugin_Miririo.OneExchange = false;
            AddCoins(int.Parse(Server_Miririo.reward_num));
            Server_Miririo.reward_num = "-1";
            Server_Miririo.reward_type = "-1";
        }
    }

    /// <summary>
    /// Called each time the panel opens. Items are rebuilt before prices are requested, so
    /// UpdatePrices has instances to label. The coroutines started here run until OnWillClose stops
    /// them.
    /// </summary>
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        RefreshItems();
        RefreshCoins();
        RequestItemPrices();
        StartCoroutine(UpdatePrices());
        StartCoroutine(UpdateCoins());
        StartCoroutine(CheckForCompletedOffers());
        AnalyticsManager.LogEvent("StorePressed", "totalCoins", "" + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10));
        StartCoroutine(SetScrollToZero());
    }

    /// <summary>
    /// Waits one frame before resetting the scroll to the left end, so the items created in
    /// OnOpened have had a frame to lay out first.
    /// </summary>
    IEnumerator SetScrollToZero()
    {
        yield return null;
        storeScroll.horizontalNormalizedPosition = 0f;
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
        // Stops the endless price and coin loops; without this they would keep running after the
        // panel closes.
        StopAllCoroutines();
    }

    /// <summary>
    /// Sends a single request for the four product ids and caches the results in productPrices. The
    /// request is skipped once at least one price is cached, so products missing from a partial
    /// result are never asked for again.
    /// </summary>
    private void RequestItemPrices()
    {
        // If the prices are cached then don't request them again
        if (productPrices.Count > 0)
        {
            return;
        }

        // Retrieve all product names
        List<string> availableProducts = new List<string>();

        availableProducts.Add(Products.smallCoin1000.ToString());
        availableProducts.Add(Products.OpenAllMap.ToString());
        availableProducts.Add(Products.shieldForever.ToString());
        availableProducts.Add(Products.FreeCheckpoints.ToString());

        // Set before the request is sent, so a tap that comes before the callback is queued as
        // pendingPurchase instead of buying right away.
        isPricesDownloading = true;

        Logger.Log("StoreGUI: Requesting product prices");

        PluginManager.Instance.Microtransactions.RequestProductData(availableProducts.ToArray(), delegate (Microtransactions.ProductDataResult productResult)
        {
            Logger.Log("StoreGUI: Prices arrived, success: " + productResult.success);

            isPricesDownloading = false;

            // Save product prices for later
            if (productResult.success)
                foreach (ProductData productData in productResult.result)
                {
                    // UpdatePrices looks prices up by Products.ToString(), so this name must match
                    // that text for the label to change. If a name repeats, the first price is
                    // kept.
                    string name = PluginManager.Instance.Microtransactions.GetProductName(productData.ProductId);
                    string price = productData.FormattedPrice;
                    if (!productPrices.ContainsKey(name))
                    {
                        productPrices.Add(name, price);
                    }
                }

            // A purchase queued during the download starts here, whether or not the price request
            // succeeded.
            if (pendingPurchase != null)
            {
                Logger.Log("StoreGUI: Pending purchase: " + pendingPurchase);

                InitiatePurchase(pendingPurchase.Value);
            }
        });
    }

    /// <summary>
    /// The waiting blocker covers the connectivity check and is hidden in the callback before
    /// either branch, so both outcomes leave it closed.
    /// </summary>
    public void ButtonOfferWall()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected(delegate (bool connected)
        {
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (connected)
            {
                AdvertManager.Instance.LaunchOfferWall("coin");
                AnalyticsManager.LogEvent("OfferWallButtonPressed");
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    /// <summary>
    /// Runs until OnWillClose. Every 1.2 seconds it overwrites the label of each item that has a
    /// cached price, replacing the config-based text set by StoreItem.Initialize; items without a
    /// cached price keep that text.
    /// </summary>
    private IEnumerator UpdatePrices()
    {
        while (true)
        {
            foreach (StoreItem item in spawnedStoreItems)
            {
                if (productPrices.ContainsKey(item.productToBuy.ToString()))
                {
                    item.priceText.text = productPrices[item.productToBuy.ToString()];
                }
            }
            yield return new WaitForSeconds(1.2f);
        }
    }

    private IEnumerator CheckForCompletedOffers()
    {
        yield return new WaitForSeconds(5f);
    }

    /// <summary>
    /// Re-reads the coin total every second, so coins changed elsewhere show while the panel is
    /// open.
    /// </summary>
    private IEnumerator UpdateCoins()
    {
        while (true)
        {
            RefreshCoins();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Builds the item row. On AppleTV a spacer goes before the first item and another after the
    /// last; other platforms get no spacers. The scroll is then set to the left end.
    /// </summary>
    private void CreateItems()
    {
        //Creating placeholder for projectTV scrollview
        if (PlatformChecker.PlatformType == PlatformTypes.AppleTV)
        {
            Transform paddingLeft = Instantiate(paddingForTV);
            paddingLeft.transform.SetParent(storeItemParent);
            paddingLeft.transform.localPosition = Vector3.zero;
            paddingLeft.transform.localScale = Vector3.one;
            paddingItems.AddLast(paddingLeft);
        }

        for (int i = 0; i < storeItems.Length; i++)
        {
            // An item is skipped only when its platform setting is invalid and the device is not
            // iOS, so on iOS every item passes this check.
            if (!EnabledPlatformType.ValidPlatform(storeItems[i].platformType) && PlatformChecker.PlatformType != PlatformTypes.IOS)
            {
                continue;
            }

            StoreItem item = CreateItem(storeItems[i], i);

            // The first item actually created becomes the initial selection and gets EventSystem
            // focus; one-time products skipped as null never count. ClearItems resets
            // initiallySelected, so this runs again on every rebuild.
            if (item != null && (initiallySelected == null || initiallySelected.Length == 0))
            {
                initiallySelected = new GameObject[] { item.gameObject };
                EventSystem.current.SetSelectedGameObject(item.gameObject);
            }
        }

        //Creating placeholder for projectTV scrollview
        if (PlatformChecker.PlatformType == PlatformTypes.AppleTV)
        {
            Transform paddingRight = Instantiate(paddingForTV);
            paddingRight.transform.SetParent(storeItemParent);
            paddingRight.transform.localPosition = Vector3.zero;
            paddingRight.transform.localScale = Vector3.one;
            paddingItems.AddLast(paddingRight);
        }

        // Immediate reset; when the panel opens, SetScrollToZero repeats it one frame later.
        storeScroll.horizontalNormalizedPosition = 0f;
    }

    /// <summary>
    /// Returns null without instantiating when the product is a one-time unlock whose PlayerPrefs
    /// flag is already 1; FreeCheckpoints uses the "FreePoint" key that Update writes. Otherwise
    /// the copy is parented under storeItemParent with zero local position and unit scale, given
    /// this panel and its prefab index, and recorded for ClearItems and UpdatePrices.
    /// </summary>
    private StoreItem CreateItem(StoreItem itemPrefab, int index)
    {
        if (itemPrefab.productToBuy == Products.shieldForever && PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("shieldForever")) == 1)
        {
            return null;
        }
        else if (itemPrefab.productToBuy == Products.OpenAllMap && PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("openAllMap")) == 1)
        {
            return null;
        }
        else if (itemPrefab.productToBuy == Products.FreeCheckpoints && PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("FreePoint")) == 1)
        {
            return null;
        }

        StoreItem item = Instantiate(itemPrefab);
        item.transform.SetParent(storeItemParent);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.Initialize(this, index);
        spawnedStoreItems.AddLast(item);

        return item;
    }

    /// <summary>
    /// Destroys every spawned item and spacer and empties both lists, so CreateItems starts from an
    /// empty row.
    /// </summary>
    private void ClearItems()
    {
        foreach (StoreItem item in spawnedStoreItems)
        {
            Destroy(item.gameObject);
        }

        foreach (Transform t in paddingItems)
        {
            Destroy(t.gameObject);
        }

        paddingItems.Clear();
        spawnedStoreItems.Clear();
        initiallySelected = null;
    }

    private void RefreshCoins()
    {
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    /// <summary>
    /// Rebuilds the whole row from the current PlayerPrefs flags and shows the first-buy banner
    /// only while firstBuy is not 1.
    /// </summary>
    private void RefreshItems()
    {
        ClearItems();
        CreateItems();

        if (PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("firstBuy")) == 1)
        {
            firstBuy.gameObject.SetActive(false);
        }
        else
        {
            firstBuy.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called from StoreItem.ButtonBuyPressed. The blocker shown here is hidden when the
    /// connectivity answer arrives. If prices are still downloading, it is shown again so input
    /// stays blocked until the price callback starts the purchase.
    /// </summary>
    public void PurchaseItem(Products product)
    {
        Logger.Log("StoreGUI: PurchaseItem: " + product);
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected(delegate (bool connected)
        {
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (connected)
            {
                if (isPricesDownloading)
                {
                    Logger.Log("StoreGUI: Prices still downloading, pendingPurchase: " + product);
                    // Only one pending purchase is kept; another tap during the download replaces
                    // it.
                    pendingPurchase = product;
                    WaitingBlocker.Instance.ShowWaitingBlocker();
                    // Now we wait for _only_ prices to arrive...
                }
                else
                {
                    Logger.Log("StoreGUI: Prices downloaded initiating purchase: " + product);
                    InitiatePurchase(product);
                }
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    /// <summary>
    /// Buys through Microtransactions with the consume flag true only for smallCoin1000. On success
    /// the matching case grants the product and logs analytics. On failure an alert with the
    /// localized message is shown, with the store error appended on Android only, and the failure
    /// is logged with that error.
    /// </summary>
    private void InitiatePurchase(Products product)
    {
        pendingPurchase = null;

        Logger.Log("Store GUI Initiate Purchase: " + product);
        WaitingBlocker.Instance.ShowWaitingBlocker();

        bool consume = false;
        if (product == Products.smallCoin1000)
        {
            consume = true;
        }

        Logger.Log("Store GUI Buyproduct Autoconsume: " + consume);

        PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), consume, delegate (Microtransactions.BuyProductResult buyResult)
        {
            Logger.Log(("Store GUI BuyResult: " + buyResult.success));
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (buyResult.success)
            {
                Logger.Log("Purchase success!");

                // Each case shows a popup through the method it calls, and all except
                // smallCoin1000's AddCoins then rebuild the row the same way.
                switch (product)
                {
                    case Products.OpenAllMap:
                        OpenAllMap();
                        break;
                    case Products.smallCoin1000:
                        AddCoins(ConfigDatabase.Instance.storeCoinsConfig.coin1000);
                        break;
                    case Products.shieldForever:
                        BuySuccessPopup("购买成功，已装备永久3护盾");
                        break;
                    case Products.FreeCheckpoints:
                        BuySuccessPopup("购买成功，可免费在检查点复活！");
                        break;
                }

                AnalyticsManager.LogEvent("InAppSucceeded_" + product);
            }
            else
            {
                string message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Failed");

                if (PlatformChecker.PlatformType == PlatformTypes.Android)
                {
                    message = message + "\n" + buyResult.error;
                }

                MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, message, 1, new Color[] { Color.green },
                    new string[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") }, delegate (int button)
                    {
                        MenuSystem.popupLayer.CloseCurrent();
                    });

                AnalyticsManager.LogEvent("InAppFailed_" + product, "error", buyResult.error);
            }
        });
    }

    private void RemoveAds()
    {
        SaveManager.Instance.SetRemoveAdsPurchased(true);
        string message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { ok }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        RefreshItems();
    }

    private void GrantFreeCheckpoints()
    {
        SaveManager.Instance.SetFreeCheckpoints(true);
        SaveManager.Instance.SetBonusRemoveAdsGiven(true);
        string message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { ok }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        RefreshItems();
    }

    /// <summary>
    /// Sets the level-unlock save flag, shows a one-button success popup whose button only closes
    /// it, and rebuilds the item row.
    /// </summary>
    private void OpenAllMap()
    {
        SaveManager.Instance.SetLeveAllOpen(true);
        string message = "购买成功，关卡已全部解锁";
        string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { ok }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        RefreshItems();
    }

    /// <summary>
    /// Shows the given text in a one-button info popup whose button only closes it, then rebuilds
    /// the row so items whose flags were just set disappear.
    /// </summary>
    private void BuySuccessPopup(string showText)
    {
        string message = showText;
        string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { ok }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        RefreshItems();
    }

    /// <summary>
    /// Adds the coins through SaveManager and updates the label right away instead of waiting for
    /// UpdateCoins. It formats the amount into the localized message template, reports the amount
    /// to analytics and rebuilds the row.
    /// </summary>
    private void AddCoins(int amount)
    {
        SaveManager.Instance.AddCoinsOutsideOfStage(amount);
        RefreshCoins();
        string message = String.Format(LanguageManager.Instance.GetTextValue("Store.Popup.CoinsBought.Message"), amount);
        string ok = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { ok }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CoinsPurchased.ToString(), amount);
        RefreshItems();
    }

    /// <summary>
    /// Adds the fixed character to the owned set and makes it the one in use; Update calls this on
    /// the first purchase, while the firstBuy flag is still unset.
    /// </summary>
    private void addItem()
    {
        CharacterId playerId = CharacterId.Smurf;
        SaveManager.Instance.AddOwnedCharacter(playerId);
        SaveManager.Instance.SetUsedCharacter(playerId);
        Debug.Log("add player");
    }

    private void UnlockPack(int packNumber)
    {
        SaveManager.Instance.PurchaseLevelPack(packNumber);
        Hashtable hash = new Hashtable();
        string packName = LanguageManager.Instance.GetTextValue("Stagepack." + (packNumber + 1));
        hash.Add("levelPackName", packName);
        int neededStars = ConfigDatabase.Instance.progressConfig.levelpackRequirements[packNumber];
        hash.Add("neededStars", neededStars);
        hash.Add("withoutStars", true);
        MenuSystem.popupLayer.OpenPanel(packUnlockedPopup, hash);
        RefreshItems();
    }

    /// <summary>
    /// Called from StoreItem.OnSelect on AppleTV. InverseLerp maps index 1 to 0 and index Length-2
    /// to 1, clamped; for example, with 6 prefabs index 3 gives (3-1)/(4-1) ≈ 0.67 and index 0
    /// gives 0. Indexes come from prefab positions, so products skipped in CreateItem still take up
    /// a slot.
    /// </summary>
    public void ItemSelected(StoreItem storeItem)
    {
        Logger.Log("Store Item selected index: " + storeItem.Index);
        storeScroll.horizontalNormalizedPosition = (Mathf.InverseLerp(1, storeItems.Length - 2, storeItem.Index));
    }

    public void AnimatinOfferWallOpen()
    {
    }

    public void AnimatinOfferWallHide()
    {
    }

    /// <summary>
    /// In the Game scene, once the permanent shield is owned, control goes to
    /// GameGuiController.ShieldBack; otherwise the menu opens the previous panel.
    /// </summary>
    public void ButtonBackToPreviousScreen()
    {
        if (Application.loadedLevelName == "Game" && PlayerPrefs.GetInt(Plugin_Miririo.Instance.playerPrefsAdd("shieldForever")) == 1)
        {
            GameGuiController.Instance.ShieldBack();
        }
        else
        {
            menuSystem.guiLayer.OpenPreviousPanel();
        }
    }
}
