/*
 * Flickers wave images at random while active, hiding the base image, and restores it on stop.
 * Update switches images every speed seconds, with the timer measured against Time.time.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoicemakerWaveAnimator : MonoBehaviour 
{
	public Image image = null;
	public Image[] waveImageList = null;
	public float speed = 0.1f;

	float timer = 0f;
	bool isActive  = false;
	int  index = 0;

	public void PlayAnimation()
	{
		image.gameObject.SetActive(false);
		timer = Time.time + speed;
		isActive = true;
	}

	public void StopAnimation()
	{
		isActive = false;
		foreach(Image waveImage in waveImageList)
		{
			waveImage.gameObject.SetActive(false);
		}
		image.gameObject.SetActive(true);
	}

	void Update () 
	{
		if(isActive)
		{
			if(timer < Time.time)
			{
				timer = Time.time + speed;
				for(int i = 0; i < waveImageList.Length; i++)
				{
					waveImageList[i].gameObject.SetActive(false);
				}
				int newIndex = 0;
				do
				{
					newIndex = UnityEngine.Random.Range(0, waveImageList.Length);
				}while(newIndex == index);
				// Shows the index picked on the previous tick, then stores the new pick for the
				// next one, so the image shown always changes.
				waveImageList[index].gameObject.SetActive(true);
				index = newIndex;
			}
		}
	}
}
