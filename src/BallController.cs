/*
 * The ball's rules. The ball crosses a column a beat on the BeatController clock, by the level data
 * and the jump button:
 * - Landing (EnteringBeat): the last action's target becomes the ball's tile (Ball.Increment). A new
 *   lane is the lane flip (LaneChangingIndex, onLaneChange); the tile's pickup and checkpoint are
 *   taken; an end tile finishes the game.
 * - Takeoff (Beat, after LevelController has moved the moving tiles): a spring under the ball throws
 *   it to its target (SpringNow) and a tube carries it on (Slide), whatever the player does. Else a
 *   press within Epsilon of the beat jumps: JumpUp onto a stair, otherwise JumpForward over the next
 *   column; without one the ball steps (Step, SpringNext onto a spring) onto the next column's top,
 *   dropping to the first tile below it (breaking glass on the way). A press up to Epsilon late
 *   turns the step just begun into the jump; an off-beat press does nothing.
 * - The ball dies halfway through the beat when its path meets a tile (a stair met without a jump, a
 *   ceiling over a jump, a wall too high), it lands on a spike or nothing lies below. A shield
 *   (IngameGui.Life) or DebugInvincible takes the other choice, jump or not, when that one lives.
 */
using UnityEngine;

public class BallController : MonoBehaviour, IBeatListener, IInputListener
{
	public float restVerticalOffset;
	public float bouncingVerticalOffset;

	[HideInInspector]
	public Ball ball;

	public System.Action<LaneType> onLaneChange = delegate { };
	public System.Action<LaneType, LaneType> onLaneChangeFromTo = delegate { };
	public System.Action<BallAction> onBallAction = delegate { };
	public System.Action<float> onGlassTileBreakEvent = delegate { };

	public bool DebugInvincible { get; set; }
	public int LaneChangingIndex { get; private set; } = -1;
	public float JumpTime { get; private set; }
	/// <summary>
	/// The time of the beat nearest to now.
	/// </summary>
	public float BeatTime { get { return Mathf.Round(Now / beatLength) * beatLength; } }
	public float Epsilon { get { return ConfigDatabase.Instance.jumpTreshold * beatLength; } }

	private Position startPosition;
	private float beatLength;
	private bool playing;
	private int beatIndex;
	private float beatTime;
	private int jumpBeat = -1;
	private bool canJumpLate;
	private Tile glass;

	private float Now { get { return GameController.Instance.beatController.CurrentTime; } }
	private LevelData Data { get { return GameController.Instance.levelController.level.data; } }

	public void Initialize(Position position)
	{
		GameController game = GameController.Instance;
		startPosition = position;
		ball = Instantiate(Database.Instance.ballPrefab);
		ball.transform.SetParent(transform);
		ball.transform.localScale = Vector3.one;
		ball.Initialize(SaveManager.Instance.GetUsedCharacter(), position);
		game.onBallKilled += ball.Kill;
		game.onBallFinished += ball.Finish;
		game.beatController.AddBeatListener(this);
		game.inputController.AddInputListener(this);
	}

	public int GetLane()
	{
		return LaneCalculator.GetLaneHeightForTileHeight(ball.GetPosition().height, ConfigDatabase.Instance.levelConfig);
	}

	public bool IsBallInStartPosition()
	{
		return ball.GetPosition() == startPosition;
	}

	public void Play(float beatLength)
	{
		this.beatLength = beatLength;
		playing = true;
		ball.StartPlaying();
	}

	public void Stop()
	{
		playing = false;
	}

	public void EnteringBeat(int beatIndex, float beatTime)
	{
		if (!playing)
		{
			return;
		}
		int lane = GetLane();
		ball.Increment();
		Position position = ball.GetPosition();
		if (GetLane() != lane)
		{
			LaneChangingIndex = beatIndex;
			onLaneChange(LaneOf(position));
		}
		TileData tile = Data.GetTile(position);
		if (tile.pickupData != null)
		{
			ball.SetWillPickUp(tile);
		}
		if (tile.type == TileType.Checkpoint)
		{
			ball.SetWillCheckpoint(tile);
		}
		if (Data.endPositions.Contains(position))
		{
			GameController.Instance.FinishGame();
		}
	}

	public void Beat(int beatIndex, float beatTime)
	{
		if (!playing)
		{
			return;
		}
		this.beatIndex = beatIndex;
		this.beatTime = beatTime;
		Take(jumpBeat == beatIndex, false);
	}

	public void LeavingBeat(int beatIndex, float beatTime) { }

	public void InputOccured(InputEventType inputType)
	{
		if (!playing || inputType != InputEventType.Jump)
		{
			return;
		}
		JumpTime = Now;
		int nearest = Mathf.RoundToInt(JumpTime / beatLength);
		if (Mathf.Abs(nearest * beatLength - JumpTime) >= Epsilon)
		{
			return;
		}
		if (nearest > beatIndex)
		{
			jumpBeat = nearest;
		}
		else if (nearest == beatIndex && canJumpLate)
		{
			Take(true, true);
		}
	}

	void Update()
	{
		if (glass != null && Now >= beatTime + Epsilon)
		{
			float delay = beatTime + beatLength / 2 - Now;
			glass.Break(delay);
			onGlassTileBreakEvent(delay);
			glass = null;
		}
	}

	private void Take(bool jump, bool afterBeat)
	{
		Position from = ball.GetPosition();
		BallActionType action, otherAction;
		Position target, otherTarget;
		bool dies = Plan(from, jump, out action, out target);
		if (dies && !Plan(from, !jump, out otherAction, out otherTarget) && (DebugInvincible || IngameGui.Life > 0))
		{
			if (!DebugInvincible)
			{
				IngameGui.Life--;
				GameController.Instance.onShieldUsed();
				ball.ShieldUsed();
			}
			dies = false;
			action = otherAction;
			target = otherTarget;
		}
		canJumpLate = !jump && (action == BallActionType.Step || action == BallActionType.SpringNext);

		if (LaneOf(target) != LaneOf(from))
		{
			onLaneChangeFromTo(LaneOf(from), LaneOf(target));
		}
		ball.Action(action, from.index, target.index, target.height, beatTime, beatLength, afterBeat);
		ball.SetWillBeKilled(dies && !DebugInvincible, from.index, 0.5f);
		onBallAction(new BallAction(action, beatIndex));

		// Pickups on the columns jumped across are taken as the ball passes over them.
		foreach (Position offset in BallActionHelper.GetOffsetForAction(action))
		{
			TileData passed = Data.GetTile(from.index + offset.index, from.height + offset.height - 1);
			if (offset.index > 0 && from.index + offset.index < target.index && passed.pickupData != null)
			{
				ball.SetWillPickUp(passed, (float)offset.index / (target.index - from.index));
			}
		}

		// Glass the ball drops through gives way (in Update) once no late press can still make it jump.
		glass = null;
		if (target.height < from.height && Data.GetTile(target.index, from.height).type == TileType.GlassBreak)
		{
			glass = GameController.Instance.levelController.level.GetTile(target.index, from.height);
		}
	}

	/// <summary>
	/// Gives the action the ball takes from a tile, jumping or not, and its target; true when it dies.
	/// </summary>
	private bool Plan(Position from, bool jump, out BallActionType action, out Position target)
	{
		LevelData data = Data;
		if (data.GetTile(from).type == TileType.Spring && data.GetTargetForSpring(from, out target))
		{
			action = BallActionType.SpringNow;
			return false;
		}
		action = Obstacle.IsTube(data, from) ? BallActionType.Slide : BallActionHelper.GetActionForTile(data, from);
		bool slide = action == BallActionType.Slide;
		if (!slide && jump)
		{
			action = action == BallActionType.JumpUp ? BallActionType.JumpUp : BallActionType.JumpForward;
		}
		else if (!slide && action != BallActionType.SpringNext)
		{
			action = BallActionType.Step;
		}
		target = from + BallActionHelper.GetTargetOffsetForAction(action);
		if (action == BallActionType.JumpUp)
		{
			target.height++;
		}
		target.height = data.GetTargetHeightForTile(target);

		bool dies = target.height < 0 || data.GetTile(target).type == TileType.Spike || (jump && !slide && Obstacle.IsCeilingSpike(data, from));
		foreach (Position offset in BallActionHelper.GetOffsetForAction(action))
		{
			dies |= !slide && !data.GetTile(from + offset).isEmpty;
		}
		return dies;
	}

	private LaneType LaneOf(Position position)
	{
		return LaneCalculator.GetDifficultyForHeight(position.height, ConfigDatabase.Instance.levelConfig);
	}
}
