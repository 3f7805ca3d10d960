/*
 * Defines the shield tiers and the store entry that buys one before a run. shieldItem.GetItem maps
 * a preGameStore value to its coin cost, lives, and whether it is sold for coins or for a price.
 * PreGameStoreItem.Initialize fills its labels from that table and wires its button. A coin
 * purchase sets the run's lives, takes coins and records the choice in
 * GameController.shieldSelect; if a shield is already chosen, switching charges or refunds only
 * the coin difference. The store's start handler then runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class shieldItem
{
    public int coinNumber;
    public float rmbNumber;
    public preGameStore itemQuality;
    public int life;
    public bool isCoin;   
    public bool isPrice;

    /// <summary>
    /// Returns a new object on each call with fixed values per tier, e.g. shield2 costs 80 coins
    /// for 2 lives; any unlisted value gets zero cost and zero lives with itemQuality shield1.
    /// </summary>
    public static shieldItem GetItem(preGameStore itemQuality)
    {
        shieldItem item = new shieldItem();
        switch (itemQuality)
        {
            case preGameStore.shield1:
                item.coinNumber = 50;
                item.isCoin = true;
                item.isPrice  = false;
                item.itemQuality = preGameStore.shield1;
                item.life = 1;
                item.rmbNumber = 0;
                break;
            case preGameStore.shield2:
                item.coinNumber = 80;
                item.isCoin = true;
                item.isPrice = false;
                item.itemQuality = preGameStore.shield2;
                item.life = 2;
                item.rmbNumber = 0;
                break;
            case preGameStore.shield3:
                item.coinNumber = 100;
                item.isCoin = true;
                item.isPrice = false;
                item.itemQuality = preGameStore.shield3;
                item.life = 3;
                item.rmbNumber = 0;
                break;
            // The forever tier is not a coin item: isPrice is set and coinNumber is 0.
            case preGameStore.shield3Forever:
                item.coinNumber = 0;
                item.isCoin = false;
                item.isPrice = true;
                item.itemQuality = preGameStore.shield3Forever;
                item.life = 3;
                item.rmbNumber = 18;
                break;
            default: item.coinNumber = 0; item.isCoin = false; item.isPrice = false; item.itemQuality = preGameStore.shield1; item.life = 0; item.rmbNumber = 0; break;
        }
        return item;
    }
}


public class PreGameStoreItem : MonoBehaviour
{
    public preGameStore productToBuy;
    public Text priceText;
    public Text coinText;
    public GameObject coinGame;
    public Text shieldNumber;
    /// <summary>
    /// The inspector's coinPrice and lifePrice are what a purchase actually charges and grants; the
    /// shieldItem table drives the labels and the cost of the shield held before a switch.
    /// </summary>
    public int coinPrice;
    public int lifePrice;
    public EnabledPlatformTypes platformType = EnabledPlatformTypes.ALL;

    PreGameStoreGUI storeGui;
    int index;
    public int Index { get { return index; } }

    public void Initialize(PreGameStoreGUI storeGui, int index)
    {
        this.index = index;
        this.storeGui = storeGui;
        // The forever tier opens the full store instead of making a coin purchase.
        if (productToBuy == preGameStore.shield3Forever)
            GetComponent<Button>().onClick.AddListener(ButtonClickShieldForever);
        else
            GetComponent<Button>().onClick.AddListener(ButtonBuyPressed);
        // The coin label and icon show only for coin tiers, and the price label only for the
        // priced tier.
        shieldItem shield = shieldItem.GetItem(productToBuy);
        coinText.text = shield.coinNumber.ToString();
        coinText.gameObject.SetActive(shield.isCoin);
        coinGame.SetActive(shield.isCoin);
        priceText.gameObject.SetActive(shield.isPrice);
        shieldNumber.text = shield.life.ToString();      
    }
    public void ButtonBuyPressed()
    {
        Debug.Log(coinPrice+"+"+productToBuy+"+"+SaveManager.Instance.GetTotalCollectedCoins());
        // With no shield chosen yet, the full coinPrice is charged; if coins are short, the store
        // panel opens instead.
        if(GameController.Instance.shieldSelect==preGameStore.nil)
        {
            if (SaveManager.Instance.GetTotalCollectedCoins() >= coinPrice)
            {
                IngameGui.Life = lifePrice;
                SaveManager.Instance.ReduceCoins(coinPrice);
                GameController.Instance.shieldSelect = productToBuy;
                this.storeGui.shieldText.SetActive(true);
                storeGui.shieldText.GetComponentInChildren<Text>().text = IngameGui.Life.ToString();
                storeGui.OnStartButtonClick();
            }
            else
            {
                FindObjectOfType<PanelManager>().OpenPanel(FindObjectOfType<GameGuiController>().storeGUI);
            }

        }
        else
        {
            // Choosing the shield that is already selected does nothing.
            if(GameController.Instance.shieldSelect==productToBuy)
            {
                return;
            }
            shieldItem temp = shieldItem.GetItem(GameController.Instance.shieldSelect);
            // Upgrade charges only the difference, e.g. holding shield1 (50 in the table) and
            // choosing an item with coinPrice 100 costs 50 coins.
            if(temp.coinNumber<coinPrice)
            {
                
                int newCoinPrice = coinPrice - temp.coinNumber;
                if (SaveManager.Instance.GetTotalCollectedCoins() >= newCoinPrice)
                {
                    IngameGui.Life = lifePrice;
                    SaveManager.Instance.ReduceCoins(newCoinPrice);
                    GameController.Instance.shieldSelect = productToBuy;
                    this.storeGui.shieldText.SetActive(true);
                    storeGui.shieldText.GetComponentInChildren<Text>().text = IngameGui.Life.ToString();
                    storeGui.OnStartButtonClick();
                }
                else
                {
                    
                    FindObjectOfType<PanelManager>().OpenPanel(FindObjectOfType<GameGuiController>().storeGUI);
                }
            }
            else
            {
                // Downgrade or equal cost refunds the difference, e.g. holding shield3 (100) and
                // choosing an item with coinPrice 50 adds 50 coins.
                IngameGui.Life = lifePrice;
                SaveManager.Instance.AddCoinsOutsideOfStage(temp.coinNumber - coinPrice);
                GameController.Instance.shieldSelect = productToBuy;
                this.storeGui.shieldText.SetActive(true);
                storeGui.shieldText.GetComponentInChildren<Text>().text = IngameGui.Life.ToString();
                storeGui.OnStartButtonClick();
            }


        }
    }
    public void ButtonClickShieldForever()
    {
        GameGuiController.Instance.GotoStoreGUI();
    }
    /// <summary>
    /// Only on desktop does gaining selection scroll the store to this item.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if(PlatformChecker.PlatformType == PlatformTypes.Desktop)
        {
            storeGui.ItemSelected(this);
        }
    }
}
