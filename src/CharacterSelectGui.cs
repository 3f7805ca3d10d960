/*
 * Runs the character selection menu: a snapping list of SampleCharacter copies built from the
 * Database, a start machine animation that brings characters in and out, and buying or choosing a
 * character. Opening the panel clones the machine and plays the entry sequence, and scrolling is
 * enabled once dropStartAnimationTime passes. Closing plays an exit sequence before the next panel
 * opens. animationType records which sequence is running so SkipAnimation can jump to its end, and
 * selectedCharacter, set while scrolling, is the index the buy and select buttons act on. Coin
 * prices come from priceofcharacter by list index, and store prices from the microtransaction
 * plugin are shown when known.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterSelectGui : MenuPanel
{
    /// <summary>
    /// Begin while the opening sequence runs, End while the closing one runs, None when idle;
    /// Update shows the skip button in every state but None.
    /// </summary>
    private enum AnimationState
    {
        None,
        Begin,
        End
    }

    public Text characterNameText;
    public Text buyButtonText;
    public Text characterPriceText;
    public Image characterPriceImage;
    public Image removeAdsImage;
	public ScrollRect scrollRect;
	public SampleCharacter sampleCharacterPrefab;
    public ScrollRectSnap scrollRectSnapComponent;

    public CharacterSelectMachine sampleStartMashine;
    public Button skipAnimationButton;

    public Animator gridAnimator;

    public static System.Action onStartMachineCreateCharacter = () => { };
    public static System.Action onStartMachineDestroyCharacter = () => { };
    public static System.Action<CharacterId> onCreatedCharacter = (a) => { };
    public static System.Action onSkipAnimations = () => { };

    public List<Button> controlButtons;

    private Animator guiAnimator;

    /// <summary>
    /// Seconds of idle time left before ShowInsert fires; it is reset to 15 on open and on any key
    /// press.
    /// </summary>
    private float insertLastTime = 15f;

    /// <summary>
    /// Store prices keyed by product name, filled by LoadCharacterPrices; once it holds any entry,
    /// no further request is made.
    /// </summary>
    private Dictionary<string, string> characterPrices = new Dictionary<string, string>();

    private CharacterSelectMachine startMashine;
    private List<SampleCharacter> characterList;

    private AnimationState animationType;
    /// <summary>
    /// Index into characterList, which follows Database order, so the same index also reaches
    /// priceofcharacter.
    /// </summary>
    private int selectedCharacter;
    private bool selectedEffect;
    private bool isPricesDownloading;
    /// <summary>
    /// When set, the price callback starts a purchase for this character once prices arrive;
    /// InitiatePurchase clears it.
    /// </summary>
    private CharacterId? pendingPurchase;

    /// <summary>
    /// Coin price per list index in Database order; BuySelectedCharacter compares it with the saved
    /// coin total, and Scrolling shows it when no store price is known.
    /// </summary>
    public static int[] priceofcharacter=
    {
    0,
    100,
    100,
    100,
    100,
    500,
    500,
    500,
    500,
    500,
    500,
    500,
    500,
    500,
    500,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    1000,
    };

	public NotEnoughCoinsPopup slotmachineCoinPopup;
	private bool insertShow = false;

    private void Awake()
    {
        guiAnimator = GetComponent<Animator>();
    }

    private void Start()
	{
		// The sample machine stays hidden as a template; OnOpened shows a fresh clone each time.
		this.sampleStartMashine.gameObject.SetActive(false);

        scrollRectSnapComponent.StartScrollingEvent += StarScrolling;
        scrollRectSnapComponent.ScrollingEvent += Scrolling;
        scrollRectSnapComponent.EndScrollingEvent += EndScrolling;

        // Characters can only be built once the Database singleton exists, so the coroutine polls
        // for it.
        StartCoroutine(Initializer());
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

		this.selectedCharacter = GetUsedCharacterIndex();

        this.animationType = AnimationState.Begin;

        // Destroying the previous clone keeps one machine per opening.
        if (this.startMashine != null)
		{
			Destroy(this.startMashine.gameObject);
        }

		this.startMashine = Instantiate(this.sampleStartMashine);
		this.startMashine.transform.SetParent(this.sampleStartMashine.transform.parent);
		this.startMashine.transform.position = this.sampleStartMashine.transform.position;
		this.startMashine.name = "Start Machine";
		this.startMashine.gameObject.SetActive(true);
		// The name text is re-pointed to the new clone's first child Text, so Scrolling and
		// ActiveScrollBar write to the live machine.
		this.characterNameText = this.startMashine.GetComponentInChildren<Text>();
		this.startMashine.SetState(CharacterSelectMachine.MachineAnimationState.bejovetel);

		this.gridAnimator.SetTrigger("In");

		this.characterNameText.gameObject.SetActive(false);

		// Scrolling stays off until ActiveScrollBar turns it on after the entry animation.
		this.scrollRect.enabled = false;
        this.RefreshGUI();
		this.LoadCharacterPrices();
		this.CheckForCollectEmAllAchievement();

		AnalyticsManager.LogEvent("CharacterSelectPressed", null);


		// Opening restarts the idle countdown and allows the insert to fire again.
		insertShow=false;
		this.insertLastTime = 15;

	}

    private void OnSelected(CharacterId id)
    {
        // The id's position in Database order matches characterList, because LoadAllCharacter adds
        // characters in that order.
        int index = 0;
        foreach (Database.CharacterEntry character in Database.Instance.GetAllCharacters())
        {
            if (character.id == id)
            {
                break;
            }
            index++;
        }

        // The same deselect, snap, reselect steps as GoToUsedCharacter, so the old character loses
        // its highlight before the new one gets it.
        StarScrolling(scrollRectSnapComponent.Target);
        scrollRectSnapComponent.SetSelectedID(index);
        EndScrolling(scrollRectSnapComponent.Target);
        // Each control button's up navigation points at the chosen character so moving up returns
        // to it; left and right targets are kept.
        foreach (var b in this.controlButtons)
        {
            var nav = new Navigation
            {
                mode = Navigation.Mode.Explicit,
                selectOnRight = b.navigation.selectOnRight,
                selectOnLeft = b.navigation.selectOnLeft,
                selectOnUp = this.characterList[index].gameObject.GetComponent<Selectable>(),
            };
            b.navigation = nav;
        }
    }

    private void LoadCharacterPrices()
	{
		if (this.characterPrices.Count > 0)
		{
			return;
		}

		// One slot per character except Default, so the array is one shorter than the character
		// count; for example, 5 characters give 4 product names.
		var characterNames = new string[Database.Instance.GetAllCharacters().Length - 1];
		var i = 0;

		foreach (Database.CharacterEntry character in Database.Instance.GetAllCharacters())
		{
		    Logger.Log("Character: '" + character.id.ToString() + "'");

			if (character.id == CharacterId.Default)
		    {
		        continue;
		    }

		    characterNames[i] = character.id.ToString();
		    ++i;
		}

		this.isPricesDownloading = true;

        // The callback runs later, and prices added here are shown the next time Scrolling runs
        // for a character.
        PluginManager.Instance.Microtransactions.RequestProductData(characterNames, (productResult) =>
        {
            this.isPricesDownloading = false;

            if (productResult.success)
            {
                foreach (var product in productResult.result)
                {
                    var name = PluginManager.Instance.Microtransactions.GetProductName(product.ProductId);
                    var price = product.FormattedPrice;

                    // A duplicate product name keeps the first price.
                    if (!this.characterPrices.ContainsKey(name))
                    {
                        this.characterPrices.Add(name, price);
                    }
                }
            }

            // The pending purchase is started whether or not the price request succeeded.
            if (this.pendingPurchase != null)
            {
                this.InitiatePurchase(this.pendingPurchase.Value);
            }
        });
	}

    private void Update()
    {
        // The skip button is toggled only when its visibility disagrees with animationType.
        if (animationType == AnimationState.None && skipAnimationButton.gameObject.activeSelf)
        {
            skipAnimationButton.gameObject.SetActive(false);
        }
        else if (animationType != AnimationState.None && !skipAnimationButton.gameObject.activeSelf)
        {
            skipAnimationButton.gameObject.SetActive(true);
        }



		this.ShowInsert();
		// Any held key resets the idle timer, so the insert can fire again after another 15 idle
		// seconds.
		if(Input.anyKey)
		{
			this.insertLastTime = 15;
			this.insertShow = false;
		}
   
    }

	private void ShowInsert()
	{
		// Counts down in scaled time; at 60 fps about 900 frames without input bring 15 below
		// zero, and insertShow then limits it to one call.
		insertLastTime -= Time.deltaTime;
		
		if(this.insertShow == false && insertLastTime < 0
		   )
		{
			Plugin_Miririo.Instance.show_insert();
			this.insertShow = true;
		}
	}

	private IEnumerator Initializer()
    {
        // Polls each frame until Database.Instance exists, then builds the list once and stops.
        while (true)
        {
            if (Database.Instance != null && characterList == null)
            {
                LoadAllCharacter();
                // GoToUsedCharacter waits one frame before snapping to the used character.
                StartCoroutine(GoToUsedCharacter());
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Start scroll handler: removes the highlight from the character being scrolled away from.
    /// </summary>
    private void StarScrolling(int index)
    {
        characterList[index].Selected(false);
    }

    private void Scrolling(int index)
    {
        // Also records the index as the selection, so the buy and select buttons act on the
        // centred character.
        characterNameText.text = LanguageManager.Instance.GetTextValue("Character.Name." + characterList[index].id);
        selectedCharacter = index;

        if (SaveManager.Instance.HasOwnedCharacter(characterList[index].id))
        {
            buyButtonText.text = LanguageManager.Instance.GetTextValue("Characterselect.Button.Select");
            this.characterPriceImage.gameObject.SetActive(false);
            this.removeAdsImage.gameObject.SetActive(false);
        }
        else
        {
            buyButtonText.text = LanguageManager.Instance.GetTextValue("Characterselect.Button.Buy");
			// A store price for this id is shown first; otherwise the coin price at the same index
			// is shown. Both branches show the price image.
			if (this.characterPrices.ContainsKey(characterList[index].id.ToString()))
			{
				this.characterPriceImage.gameObject.SetActive(true);
				characterPriceText.text = this.characterPrices[characterList[index].id.ToString()];
			}
			else
			{
                this.characterPriceImage.gameObject.SetActive(true);
                characterPriceText.text = priceofcharacter[index].ToString();
            }
        }
    }

    private void EndScrolling(int index)
    {
        // selectedEffect is false while sequences run, so a snap during them gives no highlight.
        this.characterList[index].Selected(this.selectedEffect);
        this.Scrolling(index);
    }

    private IEnumerator GoToUsedCharacter()
	{
        yield return null;

        StarScrolling(scrollRectSnapComponent.Target);
        scrollRectSnapComponent.SetSelectedID(GetUsedCharacterIndex());
        EndScrolling(scrollRectSnapComponent.Target);
    }

    private void LoadAllCharacter()
    {
	    // Each AddCharacter call increments the snap component's screens, one per Database entry.
	    characterList = new List<SampleCharacter>();

        foreach (Database.CharacterEntry character in Database.Instance.GetAllCharacters())
        {
            AddCharacter(character.character.spriteResourceName, character.id);
        }

        scrollRectSnapComponent.enabled = true;
        // Hides the template after cloning so only the copies remain visible.
        sampleCharacterPrefab.gameObject.SetActive(false);
		
		this.RefreshGUI();
	}

    private void AddCharacter(string spriteName, CharacterId id)
    {
        SampleCharacter character = Instantiate(sampleCharacterPrefab);

        character.transform.SetParent(sampleCharacterPrefab.transform.parent);
        character.name = id.ToString();
        character.SetBallSprite(spriteName, id);
        // The cap colour reflects whether the character is owned and whether it is the one in use.
        character.SetCapColor(SaveManager.Instance.HasOwnedCharacter(id),
            SaveManager.Instance.GetUsedCharacter() == id);
        character.Selected(false);
        characterList.Add(character);

        // Only on Windows Store does selecting a character item move the snap to it.
        if (PlatformChecker.ValidPlatform(PlatformTypes.WindowsStore))
        {
            character.onSelected += OnSelected;
        }

        scrollRectSnapComponent.screens++;
    }

    /// <summary>
    /// Returns the used character's Database position, or the number of characters when none
    /// matches.
    /// </summary>
    private int GetUsedCharacterIndex()
    {
        int index = 0;
        foreach (Database.CharacterEntry character in Database.Instance.GetAllCharacters())
        {
            if (character.id == SaveManager.Instance.GetUsedCharacter())
            {
                return index;
            }

            index++;
        }

        return index;
    }

	/// <summary>
	/// A quick start stops every coroutine on this component, including a pending ActiveScrollBar
	/// or exit sequence, then restarts with no delay.
	/// </summary>
	private void RefreshGUI(bool quickStart = false)
	{
		if (quickStart)
		{
            StopAllCoroutines();
		}

		// The snap component is enabled only by LoadAllCharacter, so a refresh before the list
		// exists skips this; LoadAllCharacter then calls RefreshGUI again.
		if (scrollRectSnapComponent.enabled)
		{
            StartCoroutine(GoToUsedCharacter());
            Scrolling(scrollRectSnapComponent.Target);
        }

		onStartMachineCreateCharacter();

        this.startMashine.SetTrigger(CharacterSelectMachine.MachineAnimationTrigger.comein_full);

		this.RefreshCharacterColors(quickStart);
		// Scrolling turns on after the machine's drop time, or in the next frame on a quick start.
		this.StartCoroutine(this.ActiveScrollBar(!quickStart ? this.startMashine.dropStartAnimationTime : 0));
	}

	private void RefreshCharacterColors(bool quickStart)
	{
		if (this.characterList != null)
		{
			foreach (var character in this.characterList)
			{
				character.Initialize();

				// Only the selected character forwards onCreatedCharacter; the others get an empty
				// handler.
				if (this.characterList[this.selectedCharacter] == character)
				{
					character.onCreatedCharacter = onCreatedCharacter;
				}
				else
				{
					character.onCreatedCharacter = (a) =>
					{
					};
				}

				character.SetCapColor(SaveManager.Instance.HasOwnedCharacter(character.id),
					SaveManager.Instance.GetUsedCharacter() == character.id);
				// Uses the same delay as ActiveScrollBar so the characters arrive in step with the
				// machine.
				character.StartBeginAnimation(!quickStart ? this.startMashine.dropStartAnimationTime : 0);
			}
		}
	}

	/// <summary>
	/// Ends the Begin state. It re-enables scrolling and the name, highlights the selection, and
	/// sets selectedEffect so later snaps highlight too.
	/// </summary>
	private IEnumerator ActiveScrollBar(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		this.scrollRect.enabled = true;
        this.characterNameText.gameObject.SetActive(this.selectedEffect = true);
        this.characterList[this.selectedCharacter].Selected(true);
		this.animationType = AnimationState.None;

        if (PlatformChecker.ValidPlatform(PlatformTypes.WindowsStore))
        {
            // On Windows Store, focus goes to the used character's object so controller input
            // starts there.
            EventSystem.current.SetSelectedGameObject(this.characterList[GetUsedCharacterIndex()].gameObject);
        }
    }

    /// <summary>
    /// Exit sequence: after one frame the selected character's end animation starts, and one second
    /// later the machine empties. After dropEndAnimationTime minus 3 seconds, EndAnimation runs;
    /// for example, a drop time of 5 gives a 2 second wait.
    /// </summary>
    private IEnumerator StartEndAnimation(MenuPanel panel)
	{
        yield return null;

        StartCoroutine(GoToUsedCharacter());
        this.scrollRect.enabled = false;
		this.characterNameText.gameObject.SetActive(false);
		this.characterList[this.selectedCharacter].StartEndAnimation();

		yield return new WaitForSeconds(1);

		onStartMachineDestroyCharacter();
		this.startMashine.SetState(CharacterSelectMachine.MachineAnimationState.felszippant);
		this.startMashine.SetTrigger(CharacterSelectMachine.MachineAnimationTrigger.comein_empty);

		yield return new WaitForSeconds(this.startMashine.dropEndAnimationTime - 3);

		this.StartCoroutine(this.EndAnimation(panel));
	}

	/// <summary>
	/// Plays the GUI and grid exit, then after 0.4 seconds clears the state and opens the target
	/// panel through ButtonOpenScreen.
	/// </summary>
	private IEnumerator EndAnimation(MenuPanel panel)
	{

		this.characterList[this.selectedCharacter].Selected(this.selectedEffect = false);
		this.characterNameText.gameObject.SetActive(false);
		this.guiAnimator.SetBool("Open", false);
        this.gridAnimator.SetTrigger("Out");
		this.startMashine.SetState(CharacterSelectMachine.MachineAnimationState.kimenetel);

        yield return new WaitForSeconds(0.4f);

        this.animationType = AnimationState.None;

		this.ButtonOpenScreen(panel);
	}

	/// <summary>
	///     Ez akkor hívandó, ha kiválasztódott a karakter és nem kell vásárolni. Ekkor az 'End' animacióval visszük be.
	/// </summary>
	public void ButtonCheckedCharacterOpenScreenAndWaitAnimation(MenuPanel panel)
	{
		var character = this.characterList[this.selectedCharacter].id;

		if (SaveManager.Instance.HasOwnedCharacter(character))
		{
		    // Skipping first finishes an opening sequence still running; characters that are not
		    // owned do nothing here.
		    this.SkipAnimation(panel);

		    this.animationType = AnimationState.End;

		    this.StartCoroutine(this.StartEndAnimation(panel));
		}
	}

	public void ButtonOpenScreenAndWaitAnimation(MenuPanel panel)
	{
		this.SkipAnimation(panel);

		this.animationType = AnimationState.End;
		this.StartCoroutine(this.StartEndAnimation(panel));
	}

	public void BuySelectedCharacter()
	{
		var character = this.characterList[this.selectedCharacter].id;

		if (!SaveManager.Instance.HasOwnedCharacter(character))
		{
			Plugin_Miririo.Event("Role",this.scrollRectSnapComponent.Target.ToString());
			Plugin_Miririo.Event("Role","PressButton");

            AnalyticsManager.LogEvent("CharacterBuyPressed", "characterId", character.ToString());

			// The coin price is read at the snap component's Target index.
			int target=this.scrollRectSnapComponent.Target;
			if (priceofcharacter[target] <=SaveManager.Instance.GetTotalCollectedCoins())
			 {
			 	// Ownership, the used character and the remove-ads bonus are saved before the
			 	// coins are reduced.
			 	SaveManager.Instance.AddOwnedCharacter(character);
			 	SaveManager.Instance.SetUsedCharacter(character);
			 	SaveManager.Instance.SetBonusRemoveAdsGiven(true);
			 	Logger.Log("Purchase success!");
			 	AnalyticsManager.LogEvent("CharacterBuySucceeded", "characterId", character.ToString());
			 	this.RefreshGUI(true);
			 	this.CheckForCollectEmAllAchievement();
				SaveManager.Instance.ReduceCoins(priceofcharacter[(int)this.scrollRectSnapComponent.Target]);
				Plugin_Miririo.Event("Role", "Success" + this.scrollRectSnapComponent.Target.ToString());
				Plugin_Miririo.Event("Role", "Success");
				Plugin_Miririo.EventUseItem("coin",priceofcharacter[(int)this.scrollRectSnapComponent.Target].ToString(),"character:"+character.ToString(),coinpl.traslate(SaveManager.Instance.GetTotalCollectedCoins()));
			}
			else
			{
				// The absolute difference is the shortfall; for example, 60 coins against a price
				// of 100 gives 40, passed to the popup as difference.
				int misscoin= Mathf.Abs(SaveManager.Instance.GetTotalCollectedCoins() - priceofcharacter[(int)this.scrollRectSnapComponent.Target]);
				Hashtable data=new Hashtable();
				data.Add("difference",misscoin);
				
				data.Add("Something","购买该角色");
				this.MenuSystem.popupLayer.OpenPanel(this.slotmachineCoinPopup,data);
			}

		}
		// Ha már birtokolja, csak kiválasztjuk, de ilyenkor nem kell bezárni
		else
		{
			// An owned character just becomes the used one; the panel stays open and the caps
			// recolour without delay.
			SaveManager.Instance.SetUsedCharacter(character);
			this.RefreshCharacterColors(true);
			AnalyticsManager.LogEvent("CharacterSelected", "characterId", character.ToString());
		} 
	}

    /// <summary>
    /// Store purchase path: the waiting blocker stays up, which also blocks BackButtonController,
    /// until the plugin callback arrives. Success saves the same state as a coin purchase, without
    /// touching coins. Failure shows an alert, adds the store error to the text on iOS, and logs
    /// the id and error.
    /// </summary>
    private void InitiatePurchase(CharacterId characterId)
    {
        this.pendingPurchase = null;

        WaitingBlocker.Instance.ShowWaitingBlocker();
        
        PluginManager.Instance.Microtransactions.BuyProduct(characterId.ToString(), (buyResult) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (buyResult.success)
            {
                SaveManager.Instance.AddOwnedCharacter(characterId);
                SaveManager.Instance.SetUsedCharacter(characterId);
                SaveManager.Instance.SetBonusRemoveAdsGiven(true);

                Logger.Log("Purchase success!");

                AnalyticsManager.LogEvent("CharacterBuySucceeded", "characterId", characterId.ToString());
                this.RefreshGUI(true);
                this.CheckForCollectEmAllAchievement();
            }
            else
            {
                var textValue = LanguageManager.Instance.GetTextValue("Popup.Purchase.Failed");

                if (PlatformChecker.PlatformType == PlatformTypes.iOS)
                {
                    textValue += "\n" + buyResult.error;
                }

                this.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, textValue, 1, new Color[] { Color.green },
                new string[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") }, (button) =>
                {
                    this.MenuSystem.popupLayer.CloseCurrent();
                });

                var data = new Dictionary<string, string>();
                data.Add("characterId", characterId.ToString());
                data.Add("error", buyResult.error);

                AnalyticsManager.LogEvent("CharacterBuyFailed", data);
            }
        });
    }


    /// <summary>
    /// Only logs analytics, with the coin total passed through RoundDown with 10.
    /// </summary>
    public void ButtonGoToSlotMachine()
    {
        AnalyticsManager.LogEvent("SlotmachineCharactersPressed", "totalCoins", (AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10)).ToString());
    }

	/// <summary>
	/// Begin jumps to the end of the opening with a quick refresh and the machine's ures state. End
	/// stops all coroutines, runs EndAnimation at once and forces the character's end animation.
	/// Either way the state becomes None.
	/// </summary>
	public void SkipAnimation(MenuPanel panel)
	{
        onSkipAnimations();

        if (this.animationType == AnimationState.Begin)
		{
			this.RefreshGUI(true);
            this.gridAnimator.SetTrigger("In");
            this.startMashine.SetState(CharacterSelectMachine.MachineAnimationState.ures);
		}
		else if (this.animationType == AnimationState.End)
		{
			this.StopAllCoroutines();
			this.StartCoroutine(this.EndAnimation(panel));
            this.characterList[this.selectedCharacter].StartEndAnimation(true);
        }

		this.animationType = AnimationState.None;
	}

	/// <summary>
	/// Runs the exit directly, without the machine sequence and without changing animationType
	/// first.
	/// </summary>
	public void QuickEndButton(MenuPanel panel)
	{
		this.StartCoroutine(this.EndAnimation(panel));
	}

	/// <summary>
	/// The achievement unlocks only when every Database character, Default included, is owned.
	/// </summary>
	private void CheckForCollectEmAllAchievement()
	{
		var collectEmAll = true;

		foreach (var character in Database.Instance.GetAllCharacters())
		{
			if (!SaveManager.Instance.HasOwnedCharacter(character.id))
			{
				collectEmAll = false;
				break;
			}
		}

		if (collectEmAll)
		{
			Logger.Log("Achievement Unlocked: Collect 'em all!");

			PluginManager.Instance.GamePlatform.UnlockAchievent(Achievements.CollectEmAll.ToString(), null);
			AnalyticsManager.CheckedLogEvent("Achievement_CollectEmAll");
		}
	}
}
