/*
 * Pre-game shield store panel: on open it destroys and re-instantiates the item prefabs under
 * storeItemParent, refreshes the coin label at once and then every second, logs an analytics event
 * and resets the horizontal scroll one frame later. Spawned items and padding are kept in linked
 * lists so that ClearItems can destroy them on the next open. Closing stops all coroutines,
 * including the coin refresher. Items call back into ItemSelected and OnStartButtonClick, and the
 * menu button covers the screen before returning to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PreGameStoreGUI : MenuPanel
{

	public PreGameStoreItem[] storeItems;
	public Transform paddingForTV;


	public ScrollRect storeScroll;
	public Transform storeItemParent;
	public Text coinsText;
	public PackUnlockedPopup packUnlockedPopup;
	public Animator offerWallButtonAnimator;

	bool isPricesDownloading;
	Products? pendingPurchase;


    public NotEnoughCoinsPopup coinPopup;
	LinkedList<PreGameStoreItem> spawnedStoreItems = new LinkedList<PreGameStoreItem>();
	LinkedList<Transform> paddingItems = new LinkedList<Transform>();
    public GameObject shieldText;

	/// <summary>
	/// The singleton is found lazily and cached; ReferenceEquals tests for a true null only, so a
	/// destroyed instance that Unity reports as null stays cached.
	/// </summary>
	static PreGameStoreGUI instance;

	public static PreGameStoreGUI Instance
	{
		get
		{
			if(object.ReferenceEquals(instance, null))
			{
				instance = FindObjectOfType<PreGameStoreGUI>();
			}
			return instance;
		}
	}

	#region MenuPanel

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
        
		RefreshItems();
		RefreshCoins();
		StartCoroutine(UpdateCoins());

        AnalyticsManager.LogEvent("StorePressed", "totalCoins", string.Empty + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10));


        StartCoroutine(SetScrollToZero());
    }
    /// <summary>
    /// Waits one frame after the items are rebuilt, since Destroy removes the old items only at the
    /// end of the current frame.
    /// </summary>
    IEnumerator SetScrollToZero()
    {
        yield return null;
        storeScroll.horizontalNormalizedPosition = 0;
    }


	public override void OnWillClose()
	{
		base.OnWillClose();
		// Stops UpdateCoins, which otherwise loops forever, along with any pending scroll reset.
		StopAllCoroutines();
	}

    IEnumerator UpdateCoins()
    {
        while (true)
        {
            RefreshCoins();
            yield return new WaitForSeconds(1);
        }
    }
    #endregion

    private void CreateItems()
	{
		// On desktop one padding element goes before the items and another after them.
		if(PlatformChecker.PlatformType == PlatformTypes.Desktop)
		{
			var padding = Instantiate(paddingForTV);
			padding.transform.SetParent(storeItemParent);
			padding.transform.localPosition = Vector3.zero;
			padding.transform.localScale = Vector3.one;

			paddingItems.AddLast(padding);
		}

		for(int i = 0; i < storeItems.Length; i++)
		{
			// An item is skipped only when its platform flags reject the current platform and that
			// platform is not Android, so on Android every item is created.
			if(!storeItems[i].platformType.ValidPlatform() && !(PlatformChecker.PlatformType == PlatformTypes.Android))
			{
                continue;
			}

            var item = CreateItem(storeItems[i], i);
            if (item != null)
            {
                // The first created item becomes initiallySelected and gets event-system focus;
                // ClearItems resets initiallySelected, so this happens again on each open.
                if(initiallySelected == null || initiallySelected.Length == 0)
                {
                    initiallySelected = new GameObject[1] { item.gameObject };
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(item.gameObject);
                }
            }
		}

		if(PlatformChecker.PlatformType == PlatformTypes.Desktop)
		{
			var padding = Instantiate(paddingForTV);
			padding.transform.SetParent(storeItemParent);
			padding.transform.localPosition = Vector3.zero;
			padding.transform.localScale = Vector3.one;

			paddingItems.AddLast(padding);
		}
		storeScroll.horizontalNormalizedPosition = 0;
	}

	private PreGameStoreItem CreateItem(PreGameStoreItem itemPrefab, int index)
	{
		var item = Instantiate(itemPrefab);
		// SetParent keeps the world transform by default, so local position and scale are reset
		// after parenting.
		item.transform.SetParent(storeItemParent);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;


		// The index is the position in storeItems rather than among spawned items, so skipped
		// entries leave gaps in the numbering.
		item.Initialize(this, index);
		spawnedStoreItems.AddLast(item);

		return item;
	}

	private void ClearItems()
	{
		foreach (var spawnedItem in spawnedStoreItems)
		{
			Destroy(spawnedItem.gameObject);
		}
		foreach (var padding in paddingItems)
		{
			Destroy(padding.gameObject);
		}
		// The lists are emptied after destruction so the next CreateItems starts from nothing.
		paddingItems.Clear();
		spawnedStoreItems.Clear();
        initiallySelected = null;
    }

    private void RefreshCoins()
    {
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    void RefreshItems()
	{
		ClearItems();
		CreateItems();
	}

	public void ItemSelected(PreGameStoreItem storeItem)
	{
		Logger.Log("Store Item selected index: " + storeItem.Index);
        // Maps the index onto the scroll range with indexes 1 and Length-2 as the two ends,
        // clamped to 0..1; with 6 items, index 1 gives 0, index 4 gives 1 and index 2 gives about
        // 0.33.
        storeScroll.horizontalNormalizedPosition = Mathf.InverseLerp(1, storeItems.Length - 2, storeItem.Index);

    }

    public void AnimatinOfferWallOpen()
    {
    }

    public void AnimatinOfferWallHide()
    {
    }

    public void OnMenuButtonClick()
    {
        // Disables input and covers the screen; the coroutine below times the transition in
        // unscaled time, so it still finishes while the time scale is zero.
        GameController.Instance.inputController.inputEnaled = false;
        ScreenTransition.Instance.Cover(0);
        StartCoroutine(ButtonReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
    }

    IEnumerator ButtonReturnToMainMenuAfter(float seconds)
    {
        var startTime = Time.unscaledTime;
        while (Time.unscaledTime < startTime + seconds)
        {
            yield return null;
        }

        GameController.Instance.ReturnToMainMenu();
        Plugin_Miririo.Event("Game", "Menu");
    }




    public void OnStartButtonClick()
    {
        GameGuiController.Instance.ShieldBack();
    }

    public void OnSelectItemWrong(int coinPrice)
    {
        // The sign of coinPrice is dropped, so both -30 and 30 report a difference of 30 to
        // NotEnoughCoinsPopup.
        int difference = Mathf.Abs(coinPrice);
        Hashtable data = new Hashtable();
        data.Add("difference", difference);
        data.Add("Something", "购买该护盾");
        data.Add("EnableBackground", true);

        MenuSystem.popupLayer.OpenPanel(coinPopup, data);
    }
}
