/*
 * The splash left where the ball dies (Ball.splashPrefab): a main and a small blot. Once its
 * animation has played (animationTime) it raises endAnimationEvent with the main blot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
	public Image main;
	public Image small;
	public float animationTime = 0.5f;
	public System.Action<Image> endAnimationEvent = delegate { };

	void Start()
	{
		Invoke("EndAnimation", animationTime);
	}

	void EndAnimation()
	{
		endAnimationEvent(main);
	}
}
