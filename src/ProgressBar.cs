/*
 * Shows points progress as "current/total" text and a slider. Each star image lights once progress
 * reaches its paired star slider's value, which SetStarValue sets as a 0–1 fraction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	#region Inspector

	public Text progressText;
	public Slider progressSlider;
	public Slider[] starSliders;
	public Image[] starFullImages;

	public Action<int> onLightUpStarsEvent = (int a) => { };

	public void SetTotalPointsProgresss(int current, int total, bool lightUpStars = true)
	{
		progressText.text = current + "/" + total;

		var totalProgress = Mathf.InverseLerp(0, total, current);
		progressSlider.value = totalProgress;

		for (int i = 0; i < starSliders.Length; i++)
		{
			// Only a star that turns on during this call raises onLightUpStarsEvent with its
			// index. For example, 45 of 60 is 0.75, which lights a star set at 0.5.
			if (lightUpStars && totalProgress >= starSliders[i].value)
			{
				if (!starFullImages[i].gameObject.activeSelf)
				{
					onLightUpStarsEvent (i);
				}
				starFullImages[i].gameObject.SetActive(true);
			}
			else
			{
				starFullImages[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetStarValue(int index, int count, int total)
	{
		var progress = Mathf.InverseLerp(0, total, count);
		starSliders[index].value = progress;
	}

	#endregion
}
