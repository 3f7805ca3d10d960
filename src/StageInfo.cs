/*
 * Fills three label texts for a normal stage, the daily challenge or a tutorial message, and hides
 * the panel through an animator trigger. The stage and tries labels use localized format strings.
 * Tries are shown as an ordinal built with the loaded culture's language code.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SmartLocalization;

public class StageInfo : MonoBehaviour
{
    #region Inspector
	
    public Text packNameText;
    public Text stageNumberText;
	public Text triesText;
    public Animator animator;

    // Awake: the panel may be shown first after the pre-game store, its texts already set (IngameGui).
    public void Awake()
    {
		packNameText.text = string.Empty;
		stageNumberText.text = string.Empty;
		triesText.text = string.Empty;
    }

    public void ShowForStage(int packNumber, int stageNumber, int triesNumber)
    {
		var languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
		// Pack names are keyed from 1, so packNumber 0 reads "Stagepack.1", the same key the
		// unlock popup uses.
		packNameText.text = LanguageManager.Instance.GetTextValue("Stagepack." + (packNumber + 1));
        stageNumberText.text = String.Format(LanguageManager.Instance.GetTextValue("StageInfo.Stage"), stageNumber);
        triesText.text = String.Format(LanguageManager.Instance.GetTextValue("StageInfo.Tries"),NumberToOrdinal.ToOrdinal(triesNumber,languageCode));
    }

    public void ShowForDaily(int triesNumber)
    {
		var languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
		
		// The daily challenge has no pack, so the pack line is cleared and the stage line carries
		// the challenge title.
		packNameText.text = String.Empty;
		stageNumberText.text = LanguageManager.Instance.GetTextValue("StageInfo.DailyChallenge");
        triesText.text = String.Format(LanguageManager.Instance.GetTextValue("StageInfo.Tries"), NumberToOrdinal.ToOrdinal(triesNumber, languageCode));
    }

    public void Hide()
    {
		try
		{
        	// If SetTrigger throws, the animator's GameObject is deactivated instead as a fallback
        	// hide.
        	animator.SetTrigger("hide");
        }
		catch (Exception)
		{
			animator.gameObject.SetActive(false);
		}
    }
	
	public void ShowForTutorial(string message)
	{
		packNameText.text = string.Empty;
		stageNumberText.text = message;
		triesText.text = string.Empty;
	}

	/// <summary>
	/// Clears all three texts, as Awake does.
	/// </summary>
	internal void ShowEmpty()
	{
		packNameText.text = string.Empty;
		stageNumberText.text = string.Empty;
		triesText.text = string.Empty;
	}
	#endregion
}
