/*
 * Moves the ball along per-beat curves and plays its sprite animations. Action is called for each
 * beat and stores start and end coordinates plus an arc height; Update interpolates them by beat
 * progress t, adds the curve's arc and smooths the result. An action flagged as after the beat is
 * blended in over stepJumpLerpTime. Pending kill, pickup and checkpoint events fire in Update once
 * t passes their thresholds, and Increment must commit the target tile before the next Action
 * measures heights from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
	public BallCurves curvesPrefab;
	public SplashController splashPrefab;
	public float splashEndAnimationDistance = 100;
	public float splashEndAnimationTime = 10;
	public float stepJumpLerpTime = 0.15f;	//Time to lerp steping and jumping between each other. Looks nicer.
	public System.Action onBallBlink = () => { };

	/// <summary>
	/// Updated every Update: lineX is the smoothed x of the ball, lineY the straight-line height
	/// between start and end tiles, without arc or offset.
	/// </summary>
	[HideInInspector]
	public float lineX;

	[HideInInspector]
	public float lineY;

	/// <summary>
	/// currentPosition is the tile the ball stands on; nextPosition is the target set by Action and
	/// copied into currentPosition only by Increment.
	/// </summary>
	private Position currentPosition;
	private Position nextPosition;

	private BallCurves curves;
	private float beatLength;
	private float startTime;	
	/// <summary>
	/// Set by an after-beat Action; Update then blends the stepParams path into the jumpParams
	/// path.
	/// </summary>
	private bool stepJumpLerpNeeded;
	private float stepJumpLerpStartTime;

	private BallParams stepParams;
	private BallParams jumpParams;

	private Vector3 previousCoords;

	/// <summary>
	/// Pending kill: fires once t reaches killAtT, and while it is pending only actions starting at
	/// killAtIndex are accepted.
	/// </summary>
	private bool willBeKilled;
	private int killAtIndex;
	private float killAtT;

	/// <summary>
	/// Pending pickup and checkpoint each fire once t reaches their threshold, then are cleared.
	/// </summary>
	private TileData willPickUp;
	private float pickupAtT;

	private TileData willCheckpoint;
	private float checkpointAtT;

	private Image ballSprite;
	private Animator animator;
	private BallSpriteAnimation spriteAnimation;

	public bool WillBeKilled { get { return willBeKilled; } }

	private void Awake()
	{
		curves = Instantiate(curvesPrefab);
		curves.transform.parent = transform;
		ballSprite = GetComponentInChildren<Image>();
		animator = GetComponentInChildren<Animator>();
		spriteAnimation = GetComponentInChildren<BallSpriteAnimation>();
	}

	struct BallParams
	{
		public BallActionType currentAction;
		public float curveMultiplier;
		public Vector3 startCoords;
		public Vector3 endCoords;

		public override string ToString()
		{
			return string.Format("BallParams action: {0}, startCoords: {1}, endCoords {2}", currentAction, startCoords, endCoords);
		}
	}

	public void Initialize(CharacterId id, Position initialPosition)
	{
		currentPosition = initialPosition;
		nextPosition = initialPosition;

		stepParams.startCoords = new Vector3(
			ConfigDatabase.Instance.levelConfig.tileWidth * initialPosition.index,
			ConfigDatabase.Instance.levelConfig.tileHeight * initialPosition.height,
			0);

		stepParams.endCoords = stepParams.startCoords;
		previousCoords = stepParams.startCoords;
		lineX = stepParams.startCoords.x;
		lineY = stepParams.startCoords.y;




		CharacterConfig characterConfig = Database.Instance.GetBallPrefab(id);
		spriteAnimation.Initialize(characterConfig.spriteResourceName);


		// Blinks every 1 to 3 seconds for as long as the coroutine runs.
		StartCoroutine(BlinkCoroutine());
	}

	public void Appear()
	{
		animator.SetTrigger("appear");
	}

	private IEnumerator BlinkCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f,3f));
			onBallBlink();
			spriteAnimation.Blink();
		}
	}

	public Position GetPosition()
	{
		return currentPosition;
	}

	private void Update()
	{
		float tileHeight = ConfigDatabase.Instance.levelConfig.tileHeight;

		// Beat progress, clamped to 0..1: startTime 10, beatLength 0.5 and current time 10.2 give
		// t = 0.4.
		float t = Mathf.InverseLerp(startTime, startTime + beatLength, GameController.Instance.beatController.CurrentTime);

		float offset = GameController.Instance.ballController.restVerticalOffset;
		if (GameController.Instance.state == GameState.Playing)
		{
			offset = GameController.Instance.ballController.bouncingVerticalOffset;
		}

		BallMovement movement;

		movement = CalculateMovement(stepParams, t);

		// The curve value is in tiles, so it is scaled by tile height and added to the
		// straight-line height.
		Vector3 currentCoords = new Vector3(
			movement.lineX,
			movement.lineY + movement.curveY * tileHeight - offset,
			0);

		Vector3 resultCoords = currentCoords;

		if(stepJumpLerpNeeded)
		{
			BallMovement jumpMovement = CalculateMovement(jumpParams, t);

			Vector3 jumpCoords = new Vector3(
				jumpMovement.lineX,
				jumpMovement.lineY + jumpMovement.curveY * tileHeight - offset,
				0);

			// Runs 0 to 1 over stepJumpLerpTime from the frame the blend began, because
			// stepJumpLerpStartTime is refreshed every frame while no blend is needed.
			float lerp = Mathf.InverseLerp(stepJumpLerpStartTime, stepJumpLerpStartTime + stepJumpLerpTime, GameController.Instance.beatController.CurrentTime);
			// A near-zero blend time switches straight to the new path.
			if(stepJumpLerpTime <= 0.01f)
			{
				resultCoords = jumpCoords;
			}
			else
			{
				resultCoords = Lerp(currentCoords, jumpCoords, lerp);
			}
		}
		else
		{
			stepJumpLerpStartTime = GameController.Instance.beatController.CurrentTime;
			resultCoords = currentCoords;
		}



		// Shows the midpoint of last frame's target and this one's; previousCoords stores the
		// unsmoothed target, not the displayed position.
		transform.localPosition = Vector3.Lerp(previousCoords, resultCoords, 0.5f);
		previousCoords = resultCoords;

		lineX = transform.localPosition.x;
		// Taken from the step path even while a jump is being blended in.
		lineY = movement.lineY;

		if(willBeKilled && t >= killAtT)
		{
			GameController.Instance.KillBall();
		}

		if(willPickUp != null && t >= pickupAtT)
		{
			PickUpNow();
		}

		if(willCheckpoint != null && t >= checkpointAtT)
		{
			CheckpointNow();
		}
		if(GameController.Instance.state == GameState.Playing)
		{
			// Squashes the ball vertically over the beat by the bounce curve.
			transform.localScale = new Vector3(1f, curves.boingScaleCurve.Evaluate(t), 1f);
		}
	}

	private struct BallMovement
	{
		public float lineX;
		public float lineY;
		public float curveY;
	}

	/// <summary>
	/// Evaluates the action's curve at t for the arc height and lerps x and y linearly between the
	/// start and end coordinates.
	/// </summary>
	private BallMovement CalculateMovement(BallParams ballParams, float t)
	{
		BallMovement movement;
		movement.curveY = curves.GetCurve(ballParams.currentAction).Evaluate(t) * ballParams.curveMultiplier;
		movement.lineX = Mathf.Lerp(ballParams.startCoords.x, ballParams.endCoords.x, t);
		movement.lineY = Mathf.Lerp(ballParams.startCoords.y, ballParams.endCoords.y, t);

		return movement;
	}


	/// <summary>
	/// Handler for the splash's end event; the slide itself runs as a coroutine.
	/// </summary>
	private void endSplashAnimation(Image mainSplash)
	{
		StartCoroutine(StartSplashEndAnimation(mainSplash));
	}

	private Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return new Vector3(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t), Mathf.Lerp(from.z, to.z, t));
	}

	/// <summary>
	/// Waits a frame, stops the sprite animator, then slides the sprite and the splash's parent
	/// down by splashEndAnimationDistance over splashEndAnimationTime seconds, ending once t
	/// reaches 1.
	/// </summary>
	private IEnumerator StartSplashEndAnimation(Image main)
	{
		yield return null;
		ballSprite.GetComponent<Animator>().enabled = false;
		float startTime = Time.time;
		float endTime = startTime + splashEndAnimationTime;

		GameObject mainParent = main.transform.parent.gameObject;

		Vector3 ballStartPoz = ballSprite.transform.position;
		Vector3 ballEndPoz = ballStartPoz - Vector3.up * splashEndAnimationDistance;

		Vector3 mainStartPoz = mainParent.transform.position;
		Vector3 mainEndPoz = mainStartPoz - Vector3.up * splashEndAnimationDistance;

		while(true)
		{
			float t = Mathf.InverseLerp(startTime, endTime, Time.time);

			ballSprite.transform.position = Lerp(ballStartPoz, ballEndPoz, t);			
			mainParent.transform.position = Lerp(mainStartPoz, mainEndPoz, t);

			if(t >= 1)
			{				
				break;
			}
			yield return null;
		}
	}

	public void Action(BallActionType action, int startIndex, int targetIndex, int targetHeight, float beatTime, float beatLength, bool afterBeat)
	{
		// Runs before the kill check, so the ouch face shows even when the action is dropped.
		if(action != BallActionType.Step && GameController.Instance.state == GameState.Playing)
		{
			spriteAnimation.Ouch();
		}

		// While a kill is pending, actions from any other start tile are dropped so the ball keeps
		// the path that kills it.
		if(willBeKilled && killAtIndex != startIndex)
		{			
			return;
		}

		startTime = beatTime;		
		this.beatLength = beatLength;

		nextPosition.index = targetIndex;
		nextPosition.height = targetHeight;		


		// An after-beat action fills jumpParams and is blended in from the step path; otherwise it
		// replaces stepParams outright.
		if(afterBeat)
		{		
			jumpParams = CalculateParams(action, startIndex, targetHeight);
			stepJumpLerpNeeded = true;
		}
		else
		{
			stepParams = CalculateParams(action, startIndex, targetHeight);
			stepJumpLerpNeeded = false;					
		}		
	}

	private BallParams CalculateParams(BallActionType action, int startIndex, int targetHeight)
	{
		var result = new BallParams();
		result.currentAction = action;

		// Arc height grows with the height change: 1 for a difference of 0 or 1, up to 6 at 8 or
		// more; a difference of 4 gives 1 + 5 * 3/7 ≈ 3.14.
		result.curveMultiplier = Mathf.Lerp(1.0f, 6f, Mathf.InverseLerp(1, 8, Mathf.Abs(currentPosition.height - targetHeight)));
		if(action == BallActionType.SpringNow)
		{
			result.curveMultiplier = result.curveMultiplier * 0.4f;
		}

		// Start x comes from startIndex but height from currentPosition, so Increment must already
		// have run for the tile being left.
		result.startCoords = new Vector3(ConfigDatabase.Instance.levelConfig.tileWidth * startIndex,
			ConfigDatabase.Instance.levelConfig.tileHeight * currentPosition.height, 0);

		result.endCoords = new Vector3(ConfigDatabase.Instance.levelConfig.tileWidth * nextPosition.index,
			ConfigDatabase.Instance.levelConfig.tileHeight * nextPosition.height, 0);

		return result;
	}

	public void SetWillBeKilled(bool willBeKilled, int killAtIndex, float killAtT = 0f)
	{
		if(this.willBeKilled && this.killAtIndex != killAtIndex)
		{
			//prvni tile ktere to chce zabit vyhral
			return;
		}

		// A call with the same index can move the threshold or clear the pending kill by passing
		// false.
		this.willBeKilled = willBeKilled;
		this.killAtIndex = killAtIndex;
		this.killAtT = killAtT;
	}	

	public void Increment()
	{
		currentPosition.index = nextPosition.index;
		currentPosition.height = nextPosition.height;
	}

	public void StartPlaying()
	{
		animator.SetTrigger("play");
	}

	/// <summary>
	/// Disabling the component stops Update, so movement and pending events stop too.
	/// </summary>
	public void Kill()
	{
		enabled = false;
		transform.localScale = Vector3.one;
		ballSprite.transform.localScale = Vector3.one;

		SplashController splash = Instantiate(splashPrefab);
		splash.endAnimationEvent += endSplashAnimation;
		splash.transform.SetParent(ballSprite.transform);
		splash.transform.localPosition = Vector3.zero;

		// The splash gets a random rotation of 330 to 380 degrees so that no two deaths look
		// alike.
		float rotationAngle = UnityEngine.Random.Range(330f, 380f);

		splash.main.transform.Rotate(Vector3.back, rotationAngle);
		splash.small.transform.Rotate(Vector3.back, rotationAngle);

		// Moved up to the sprite's parent while keeping its world position, and made the first
		// sibling so it is drawn before the ball.
		splash.transform.SetParent(splash.transform.parent.parent, true);
		splash.transform.SetAsFirstSibling();

		spriteAnimation.Kill();

		animator.SetTrigger("kill");
	}

	public void Finish()
	{
		enabled = false;
		// Snaps to the exact coordinates of the current tile, dropping any arc or smoothing.
		transform.localPosition = new Vector3(
			ConfigDatabase.Instance.levelConfig.tileWidth * currentPosition.index,
			ConfigDatabase.Instance.levelConfig.tileHeight * currentPosition.height,
			0);
		transform.localScale = Vector3.one;
		ballSprite.transform.localScale = Vector3.one;
		ballSprite.transform.localRotation = Quaternion.identity;

		animator.SetTrigger("finish");
	}

	public void ShieldUsed()
	{
		// Restarts the Glow state from its beginning on layer 0.
		animator.Play("Glow", 0, 0);
	}

	private void PickUpNow()
	{
		GameController.Instance.PickUp(willPickUp);
		willPickUp = null;
	}

	public void SetWillPickUp(TileData tileData, float pickupAtT = 0f)
	{
		if(willPickUp != null)
		{
			//Pokud se tam objevi novy tile bez toho, ze by se pickup destand, mame pickupnout tenhle
			PickUpNow();
		}
		
		this.willPickUp = tileData;
		this.pickupAtT = pickupAtT;
	}

	private void CheckpointNow()
	{
		GameController.Instance.SaveCheckpoint(willCheckpoint);
		willCheckpoint = null;
	}
		
	public void SetWillCheckpoint(TileData tileData, float checkpointAtT = 0f)
	{
		if(willCheckpoint != null)
		{
			//Pokud se tam objevi novy checkpoint bez toho, ze by se checkpoint destal, mame ulozit tenhle
			CheckpointNow();
		}

		// A pending checkpoint is saved first; the new one then fires at checkpointAtT.
		this.willCheckpoint = tileData;
		this.checkpointAtT = checkpointAtT;
	}
}
