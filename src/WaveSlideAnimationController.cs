/*
 * Drives a slider from 0 to 1 across a time window and can reset it to full at any moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveSlideAnimationController : MonoBehaviour 
{
	public Slider slider = null;

	public void FullSlider()
	{
		// Cancels any running animation so that it cannot overwrite the value of 1.
		StopAllCoroutines();
		slider.value = 1f;
	}

	public void StartPlayAndRecordAnimation(float startTime, float timeLenght)
	{
		StartCoroutine(StartPlayAndRecordAnimationCoroutine(startTime, timeLenght));
	}

	IEnumerator StartPlayAndRecordAnimationCoroutine(float startTime, float timeLenght)
	{
		float t = 0f;
		slider.value = 0.1f;
		while( t < 1f)
		{
			// InverseLerp clamps the value: with a start of 10 and a length of 4, a time of 11
			// gives 0.25, and any time before 10 gives 0.
			t = Mathf.InverseLerp(startTime, startTime + timeLenght, Time.time);
			slider.value = Mathf.Lerp(0f, 1f, t);
			yield return null;
		}
	}
}
