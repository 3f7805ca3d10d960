/*
 * Lets a player spend coins on a prize machine to win a random character. Opening the panel
 * updates the coin label and sets the machine to its enough-coins or not-enough-coins state. A
 * spin press either opens a popup showing the shortfall, or deducts the cost, saves the prize and
 * selects it at once. It then runs a coroutine that animates for three seconds, shows the prize
 * and waits three more seconds before re-checking coins and restoring the buttons. The prize is
 * kept in a field so the coroutine can show it after the save has already changed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SlotmachineGui : MenuPanel 
{		
	public StoreGui storeGui;
	public MenuPanel slotmachineCoinPopup;
	public Transform machineParent;

	public Machine machine;
	
	//Buttons & Game Objects
	public Button menuButton;
	public Button addCoinButton;
	public Text coinsText;
	
	/// <summary>
	/// Both events start as empty delegates, so they can be invoked without null checks even when
	/// nothing has subscribed.
	/// </summary>
	public static System.Action onVendingMachineRolling = delegate {};
	public static System.Action onVendingMachineEnd = delegate {};
	
	//Logic
	private CharacterId winnedCharacter;
	
	
	public override void OnOpened (Hashtable data)
	{
		base.OnOpened (data);
		RefreshCoins();
		InitMachine();			
		AnalyticsManager.LogEvent("SlotmachinePressed", "totalCoins", "" + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10));
	}
	
	private void RefreshCoins()
	{
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();		
	}
	
	
	private void InitMachine()
	{
		int coins = SaveManager.Instance.GetTotalCollectedCoins();
		int characterCost = ConfigDatabase.Instance.slotmachineConfig.characterCost;
		// Having exactly the cost counts as enough: 50 coins at a cost of 50 gives a difference of
		// 0, which is not below zero.
		int difference = coins - characterCost;
		
		if (difference < 0)
		{
			machine.SetNotEnoughCoins();
		}
		else
		{
			machine.SetEnoughCoins();
		}
	}
	
	private void AddRandomCharacter ()
	{		
		// The prize is saved before the animation starts, so it is owned even if the coroutine is
		// stopped before it shows the result.
		winnedCharacter = GetRandomCharacter();
		Logger.Log("Winned character: " + winnedCharacter.ToString());
		SaveManager.Instance.AddOwnedCharacter(winnedCharacter);
		SaveManager.Instance.SetUsedCharacter(winnedCharacter);
		AnalyticsManager.LogEvent("CharacterSpinned", "characterId", "" + winnedCharacter.ToString());
	}
	
	public void ButtonMoreCoinsPressed ()
	{
		Hashtable data = new Hashtable(1);
		MenuSystem.guiLayer.OpenPanel(storeGui, data);
	}
	
	public void ButtonSpinPressed ()
	{
		int coins = SaveManager.Instance.GetTotalCollectedCoins();
		int characterCost = ConfigDatabase.Instance.slotmachineConfig.characterCost;
		int difference = coins - characterCost;
		bool possible = (difference >= 0);
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("haveCoins", possible ? "true" : "false");
		parameters.Add("totalCoins", AnalyticsManager.RoundDown(coins, 10).ToString());
		AnalyticsManager.LogEvent("SpinPressed", parameters);

		if (difference < 0)
		{
			// For example, 30 coins at a cost of 50 gives a difference of -20, and the popup
			// receives 20.
			int absDifference = Mathf.Abs (difference);

			Hashtable data = new Hashtable ();
			data.Add ("difference", absDifference);
			MenuSystem.popupLayer.OpenPanel (slotmachineCoinPopup, data);
		}
		else
		{
			// The buttons stay hidden until Spin finishes, so no second spin can start during the
			// animation. The coins are deducted before RefreshCoins, so the label shows the new
			// balance.
			HideButtons();
			SaveManager.Instance.ReduceCoins(characterCost);
			AddRandomCharacter();
			RefreshCoins();
			StartCoroutine(Spin ());
			
			// Increment the GooglePlay spin event by the coins spent
			int coinsSpent = ConfigDatabase.Instance.slotmachineConfig.characterCost;
			PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CharacterSpinned.ToString(), coinsSpent);
		}
	}
	
	
	private IEnumerator Spin ()
	{
		onVendingMachineRolling ();
		machine.StartSpinning();
		
		yield return new WaitForSeconds(3f);
		
		machine.StopSpinning();
		onVendingMachineEnd ();
		machine.ShowResult(winnedCharacter);
		
		yield return new WaitForSeconds(3f);
		
		// The rate prompt appears only when the owned count is exactly two.
		if (SaveManager.Instance.GetAllOwnedCharacters().Count == 2 && !SaveManager.Instance.IsRateItSuppressed())
		{
			MenuSystem.ShowRateItDialog();
		}

		// Runs again because the deduction may have left fewer coins than the cost.
		InitMachine();
		ShowButtons();
		
		CheckForCollectEmAllAchievement();
	}
	
	
	private CharacterId GetRandomCharacter ()
	{		
		Database.CharacterEntry[] possibilities = Database.Instance.GetAllCharacters();
		List<CharacterId> allCharactersPossible = new List<CharacterId>();
		List<CharacterId> characterNotOwned = new List<CharacterId>();
		

		int i;
		for (i = 0; i < possibilities.Length; ++i) 
		{
			// King is never added to the pool, so it cannot be won here. The achievement check
			// below still requires King to be owned.
			if (possibilities[i].id != CharacterId.King)
			{
				allCharactersPossible.Add(possibilities[i].id);
				// Ball is owned without being in the owned list (SaveManager.HasOwnedCharacter).
				if (!SaveManager.Instance.HasOwnedCharacter(possibilities[i].id)) characterNotOwned.Add(possibilities[i].id);
			}			
		}
		List<CharacterId> owned = SaveManager.Instance.GetAllOwnedCharacters();
		
		foreach (CharacterId characterId in owned)
		{
			characterNotOwned.Remove(characterId);
		}
		
		// Unowned characters are preferred: with A, B and C in the pool and A owned, the result is
		// B or C. Once all are owned, any pooled character is picked again. Random.Range with ints
		// excludes the upper bound.
		if (characterNotOwned.Count > 0)
		{
			return characterNotOwned[Random.Range(0, characterNotOwned.Count)];
		}		
		else
		{
			return allCharactersPossible[Random.Range(0, allCharactersPossible.Count)];
		}

	}	

	
	private void HideButtons ()
	{
		menuButton.gameObject.SetActive(false);
		machine.spinButton.gameObject.SetActive(false);
		addCoinButton.gameObject.SetActive(false);
	}
	
	private void ShowButtons ()
	{
		menuButton.gameObject.SetActive(true);
		machine.spinButton.gameObject.SetActive(true);
		addCoinButton.gameObject.SetActive(true);
	}


	/* An achievement is triggered upon unlocking all the possiple characters,
	 * 		performed by the Slotmachine.
	*/
	private void CheckForCollectEmAllAchievement ()
	{
		Database.CharacterEntry[] possibilities = Database.Instance.GetAllCharacters();
		bool ownsEverything = true;
		// Stops at the first unowned entry. Because this runs after every spin, the unlock repeats
		// on each spin once everything is owned.
		foreach (Database.CharacterEntry ent in possibilities) {
			if (! SaveManager.Instance.HasOwnedCharacter(ent.id)) {
				ownsEverything = false;
				break;
			}
		}

		if (ownsEverything) {
			Logger.Log("Achievement Unlocked: Collect 'em all!");
			PluginManager.Instance.GamePlatform.UnlockAchievent (Achievements.CollectEmAll.ToString(), null);
			AnalyticsManager.CheckedLogEvent("Achievement_CollectEmAll", null);
		}
	}

}
