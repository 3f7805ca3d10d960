/*
 * Popup for a locked level pack: OnOpened reads the star totals and pack number from the data
 * table and shows how many stars are still missing, and the unlock-early button opens the store
 * panel. InitiatePurchase maps pack 1 or 2 to a product and buys it while a waiting blocker is
 * shown. On success it marks the pack held in levelPackNumber as purchased and opens
 * PackUnlockedPopup; on failure it shows a localized alert. levelPackNumber is set only by
 * OnOpened, so the purchase callback acts on whichever pack was last opened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PackLockedPopup : MenuPanel
{
    /// <summary>
    /// Keys the caller must put in the Hashtable passed to OnOpened; each value is unboxed with an
    /// int cast, so a missing key or a non-int value throws.
    /// </summary>
    public const string starsData               = "stars";
    public const string collectedStarsData      = "collectedStars";
    public const string levelPackNumberData     = "levelPackNumber";

    public Text message;   
    public Text starsText;
    public PackUnlockedPopup packUnlockedPopup;
    public StoreGui storePanel;

    /// <summary>
    /// Set on every open and read later by the purchase callback and by ShowPackUnlockedPopup.
    /// </summary>
    int levelPackNumber;


    #region MenuPanel

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        int stars = (int)data[starsData];
        int collectedStars = (int)data[collectedStarsData];
        levelPackNumber = (int)data[levelPackNumberData];

        string text = SmartLocalization.LanguageManager.Instance.GetTextValue("StageSelect.PackLockedPopup.Message");
        string adText = string.Empty;
        if(levelPackNumber==1)
            adText=string.Empty;

        else if (levelPackNumber == 2)
            adText = string.Empty;

        // The localized text is a format string whose {0} receives the missing star count, e.g.
        // stars 30 and collectedStars 12 give 18.
        message.text = string.Format(text, stars - collectedStars) + adText;
        // Shows collected over required, e.g. "12/30".
        starsText.text = string.Format("{0}/{1}", collectedStars, stars);
    }


    #endregion

    #region UI Events

    public void ButtonUnlockEarly()
    {
        // The menu system is looked up at click time; if the scene has none, only a log line is
        // written and no store opens.
        MenuSystem menuSystem = FindObjectOfType<MenuSystem>();
        if(menuSystem != null)
        {
            menuSystem.guiLayer.OpenPanel(storePanel);
        }
        else
        {
            Debug.Log("menu system wrong");
        }
    }

    #endregion

    void InitiatePurchase(int packNumber)
    {
        // This initial value never reaches BuyProduct, because only packs 1 and 2 map to a product
        // and any other number returns before the blocker is shown.
        Products product = Products.smallCoin1000;

        switch (packNumber)
        {
            case 1:
                product = Products.OpenAllMap;
                break;
            case 2:
                product = Products.shieldForever;
                break;
            default:
                return;
        }

        WaitingBlocker.Instance.ShowWaitingBlocker();
        // The enum name is used as the store product id, and the callback hides the blocker first
        // on both outcomes.
        PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), buyResult =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (buyResult.success)
            {
                Logger.Log("Purchase success!");
                SaveManager.Instance.PurchaseLevelPack(levelPackNumber);
                
                AnalyticsManager.LogEvent("InAppSucceeded_" + product, null);

                ShowPackUnlockedPopup(levelPackNumber);
            }
            else
            {
                string text = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Purchase.Failed");

                // Only on iOS is the raw error text appended to the failure message.
                if (PlatformChecker.PlatformType == PlatformTypes.iOS)
                {
                    text += "\n" + buyResult.error;
                }

                // One green OK button, whose handler closes the current popup.
                MenuSystem.ShowPopupMessage
                (
                    MessagePopup.IconType.Alert,
                    text,
                    1,
                    new[] { Color.green },
                    new[] { SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") },
                    (button) =>
                    {
                        MenuSystem.popupLayer.CloseCurrent();
                    }
                );
                    
                AnalyticsManager.LogEvent("InAppFailed_" + product, "error", buyResult.error);
            }
        });
    }

    void ShowPackUnlockedPopup(int packNumber)
    {
        Hashtable data = new Hashtable();

        // Localization keys are offset by one, so pack 1 reads "Stagepack.2".
        string levelPackName = SmartLocalization.LanguageManager.Instance.GetTextValue("Stagepack." + (packNumber + 1));
        data.Add(PackUnlockedPopup.LevelPackNameData, levelPackName);

        // levelpackRequirements is indexed directly by pack number; WithoutStarsData makes the
        // unlocked popup hide its star display instead of counting up.
        int neededStars = ConfigDatabase.Instance.progressConfig.levelpackRequirements[packNumber];
        data.Add(PackUnlockedPopup.NeededStarsData, neededStars);
        data.Add(PackUnlockedPopup.WithoutStarsData, true);

        MenuSystem.popupLayer.OpenPanel(packUnlockedPopup, data);

        // Refreshes the level select screen after the unlocked popup opens.
        FindObjectOfType<LevelSelectGui>().RefreshSelf();
    }
}
