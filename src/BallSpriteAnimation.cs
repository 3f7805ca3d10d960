/*
 * The ball's face, on its sprite. Initialize loads the character's sprite and its faces from
 * Resources: "<name>", "<name>_blink", "<name>_ouch" and "<name>_dead". Blink and Ouch show their
 * face for a moment; Kill makes the dead face the one the ball rests on (it still blinks).
 */
using UnityEngine;
using UnityEngine.UI;

public class BallSpriteAnimation : MonoBehaviour
{
	public Image image;
	public float blinkTime = 0.15f;
	public float ouchTime = 0.3f;

	private Sprite rest;
	private Sprite blink;
	private Sprite ouch;
	private Sprite dead;
	private float restTime;

	public void Initialize(string spriteResourceName)
	{
		rest = Resources.Load<Sprite>(spriteResourceName);
		blink = Resources.Load<Sprite>(spriteResourceName + "_blink");
		ouch = Resources.Load<Sprite>(spriteResourceName + "_ouch");
		dead = Resources.Load<Sprite>(spriteResourceName + "_dead");
	}

	public void Blink()
	{
		Show(blink, blinkTime);
	}

	public void Ouch()
	{
		Show(ouch, ouchTime);
	}

	public void Kill()
	{
		rest = dead;
		Show(rest, 0f);
	}

	private void Show(Sprite face, float seconds)
	{
		image.sprite = face;
		restTime = Time.time + seconds;
	}

	void Update()
	{
		if (Time.time >= restTime)
		{
			image.sprite = rest;
		}
	}
}
