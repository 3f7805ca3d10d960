/*
 * When the ball is killed, places a red circle animation at the ball's on-screen spot as seen by
 * the background camera and plays it.
 */
using UnityEngine;

public class RedCircle : MonoBehaviour 
{
	public Camera backgroundCamera;
	public Animation redCircle;

	private void Awake()
	{
		// Hidden until the first kill shows it.
		redCircle.gameObject.SetActive(false);
	}

	void Start () 
	{
		GameController.Instance.onBallKilled += OnBallKilled;
	}

	void OnBallKilled()
	{
		Vector3 ballPosition = GameController.Instance.ballController.ball.transform.position;

		Vector3 screenPoint = GameController.Instance.cameraController.gameCamera.WorldToScreenPoint(ballPosition);

		Vector3 backgroundPosition = backgroundCamera.ScreenToWorldPoint(screenPoint);

		redCircle.transform.position = backgroundPosition;
		redCircle.gameObject.SetActive(true);
		redCircle.Play();
	}
}
