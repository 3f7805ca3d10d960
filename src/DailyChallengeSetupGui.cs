/*
 * Edits and launches a custom daily challenge. Start restores the seed, tile, coin and three
 * slider settings from PlayerPrefs. CalculateValues turns the sliders into easy, medium and hard
 * shares and shows them. ButtonGo saves the settings, parses the fields and loads scene 4 with the
 * resulting DailyChallengeData.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeSetupGui : MonoBehaviour {

	public InputField seedInputField;
	public InputField tilesInputField;
	public InputField coinsInputField;

	public Slider easySlider;
	public Slider mediumSlider;
	public Slider hardSlider;

	public Text easyText;
	public Text mediumText;
	public Text hardText;

	private float easyValue;
	private float mediumValue;
	private float hardValue;

	void Start () {
		// Shares are computed from the sliders' current values, before the saved values below are
		// applied.
		CalculateValues ();

		seedInputField.text = PlayerPrefs.GetString (Plugin_Miririo.Instance.playerPrefsAdd("seedInputFieldText"), "0");
		tilesInputField.text = PlayerPrefs.GetString (Plugin_Miririo.Instance.playerPrefsAdd("tilesInputFieldText"), "1");
		coinsInputField.text = PlayerPrefs.GetString (Plugin_Miririo.Instance.playerPrefsAdd("coinsInputFieldText"), "100");
		easySlider.value = PlayerPrefs.GetFloat (Plugin_Miririo.Instance.playerPrefsAdd("easySliderValue"), 1f);
		mediumSlider.value = PlayerPrefs.GetFloat (Plugin_Miririo.Instance.playerPrefsAdd("mediumSliderValue"), 1f);
		hardSlider.value = PlayerPrefs.GetFloat (Plugin_Miririo.Instance.playerPrefsAdd("hardSliderValue"), 1f);
	}

	/// <summary>
	/// Each slider becomes its share of the total: 1, 1 and 2 give 0.25, 0.25 and 0.50, shown with
	/// two decimals by "F". If all three are zero, the divisions yield NaN.
	/// </summary>
	private void CalculateValues () {
		float summ = easySlider.value + mediumSlider.value + hardSlider.value;

		easyValue = easySlider.value / summ;
		mediumValue = mediumSlider.value / summ;
		hardValue = hardSlider.value / summ;

		easyText.text = easyValue.ToString ("F");
		mediumText.text = mediumValue.ToString ("F");
		hardText.text = hardValue.ToString ("F");
	}

	public void SliderValueChanged () {
		CalculateValues ();
	}

	public void ButtonGo ()
	{
		// Settings are stored before parsing, so they persist even if a field isn't a valid
		// integer and Convert.ToInt32 throws.
		PlayerPrefs.SetString (Plugin_Miririo.Instance.playerPrefsAdd("seedInputFieldText"), seedInputField.text);
		PlayerPrefs.SetString (Plugin_Miririo.Instance.playerPrefsAdd("tilesInputFieldText"), tilesInputField.text);
		PlayerPrefs.SetString (Plugin_Miririo.Instance.playerPrefsAdd("coinsInputFieldText"), coinsInputField.text);
		PlayerPrefs.SetFloat (Plugin_Miririo.Instance.playerPrefsAdd("easySliderValue"), easySlider.value);
		PlayerPrefs.SetFloat (Plugin_Miririo.Instance.playerPrefsAdd("mediumSliderValue"), mediumSlider.value);
		PlayerPrefs.SetFloat (Plugin_Miririo.Instance.playerPrefsAdd("hardSliderValue"), hardSlider.value);
		Hashtable data = new Hashtable ();
		int seed = Convert.ToInt32 (seedInputField.text);
		int tiles = Convert.ToInt32 (tilesInputField.text);
		int coins = Convert.ToInt32 (coinsInputField.text);
		// Difficulty is always Medium here, and the shares come from the last CalculateValues
		// call.
		DailyChallengeData dailyChallengeData = new DailyChallengeData (seed, easyValue, mediumValue, hardValue, tiles, coins, DailyChallengeDifficulty.Medium);
		data["dailyChallenge"] = dailyChallengeData;
		// The loaded scene reads the challenge from the "dailyChallenge" key.
		SceneLoader.LoadLevel (SceneNames.Game, true, data);
	}
}
