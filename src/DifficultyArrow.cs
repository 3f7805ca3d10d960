/*
 * Shows a difficulty label, tints its text and every arrow image with one color, and replays the
 * animator's entrance. A repeat call within animationTime of the last show blends out first and
 * waits before switching the text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DifficultyArrow : MonoBehaviour
{
    #region Inspector
    
    public float animationTime;
    public Text difficultyText;
    public Image[] arrowImages;
    public Animator animator;
    private float showStartTime;
	private const string OutsideState = "Outside";
    private const string ComeInState = "ComeIn";

	public void ShowDifficulty(string text, Color color)
	{
		StartCoroutine(ShowDifficultyCoroutine(text, color));
	}

	private IEnumerator ShowDifficultyCoroutine(string text, Color color)
	{
		// A quick repeat gets a 0.1 s crossfade to Outside plus a 0.3 s wait. Otherwise the state
		// snaps to Outside and one frame passes before ComeIn starts.
		if (Time.time - showStartTime < animationTime)
		{
			animator.CrossFade(OutsideState, 0.1f, 0);
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			animator.CrossFade(OutsideState, 0, 0);
			yield return null;
		}
		
		showStartTime = Time.time;

		difficultyText.text = text;
		difficultyText.color = color;

		for (var i = 0; i < arrowImages.Length; i++)
		{
			arrowImages[i].color = color;
		}

		animator.CrossFade(ComeInState, 0, 0);
	}
    #endregion
}
