/*
 * Difficulty picker for the daily challenge. OnOpened shows the coin total and each difficulty's
 * "+N" reward from the config. All three buttons call BeginDailyChallenge, which saves the choice,
 * covers the screen and loads the challenge once the transition ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DifficutlySelectGui : MenuPanel {

	public Text coinsText;
	public Text easyCoins;
	public Text mediumCoins;
	public Text hardCoins;

	public override void OnOpened (Hashtable data) {
		base.OnOpened (data);
		RefreshCoins ();

		easyCoins.text = "+" + ConfigDatabase.Instance.dailyCoinsConfig.easyCoins;
		mediumCoins.text = "+" + ConfigDatabase.Instance.dailyCoinsConfig.mediumCoins;
		hardCoins.text = "+" + ConfigDatabase.Instance.dailyCoinsConfig.hardCoins;
	}

	public void ButtonEasySelected () {
		BeginDailyChallenge (DailyChallengeDifficulty.Easy);
	}

	public void ButtonMediumSelected () {
		BeginDailyChallenge (DailyChallengeDifficulty.Medium);
	}

	public void ButtonHardSelected () {
		BeginDailyChallenge (DailyChallengeDifficulty.Hard);
	}

	/// <summary>
	/// The difficulty is saved before today's data is fetched. The scene load waits transitionTime
	/// so the cover finishes first, and the analytics event name becomes e.g.
	/// "DailyDifficulty_Hard".
	/// </summary>
	private void BeginDailyChallenge (DailyChallengeDifficulty difficulty) {
		SaveManager.Instance.SetDailyChallengeDifficulty (difficulty);
		DailyChallengeData dailyChallengeDataForToday = DailyEventController.Instance.GetDailyChallengeDataForToday ();
		ScreenTransition.Instance.Cover (0);
		StartCoroutine (LoadLevelAfter (dailyChallengeDataForToday, ScreenTransition.Instance.transitionTime));
		AnalyticsManager.LogEvent ("DailyDifficulty_" + difficulty.ToString (), null);
	}
	
	private void RefreshCoins () {
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins () + "";
	}

	private IEnumerator LoadLevelAfter (DailyChallengeData dailyChallengeData, float seconds) {
		yield return new WaitForSeconds (seconds);
		Hashtable data = new Hashtable ();
		data["dailyChallenge"] = dailyChallengeData;
		// Scene 4 reads the challenge from the "dailyChallenge" key.
		SceneLoader.LoadLevel (SceneNames.Game, true, data);
	}
}
