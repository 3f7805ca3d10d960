/*
 * Connects a Level to the running game. BuildLevel either instantiates a new Level from data or
 * reuses a persistent one after Revert, then subscribes to GameController events and routes
 * LevelData's moving-tile callback to Level.MoveTile. On each beat it advances moving tiles, fires
 * grow, shrink and glass actions for special tiles just ahead of the ball, and lights the tile the
 * ball lands on. Ball death makes nearby tiles fall and hides the level, and game end removes the
 * handlers BuildLevel added. BuildLevel must run before any beat, since Beat reads level and
 * levelConfig.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour, IBeatListener {

	public Level levelPrefab;
	public System.Action<Tile> onJumpedOnTile = delegate { };
	public System.Action onGlassTileCrackEvent = delegate { };

	[HideInInspector] public Level level;

	private ConfigDatabase.LevelConfig levelConfig;
	/// <summary>
	/// Special tiles that already grew, shrank or cracked; each acts once until BuildLevel replaces
	/// the set.
	/// </summary>
	private HashSet<Tile> tilesThatDoneTheirAction = new HashSet<Tile>();

	public void BuildLevel(LevelData levelData) {
		levelConfig = ConfigDatabase.Instance.levelConfig;
		
		// in editor == false
		// create and prepare level instance
		level = Instantiate(levelPrefab, Vector3.zero, Quaternion.identity);
		level.isInEditor = false;
		level.transform.parent = transform;
		level.transform.localScale = Vector3.one;
		level.BuildLevel(levelData);

		// events
		GameController.Instance.onPickup += OnPickUp;
		GameController.Instance.onCheckpoint += OnCheckpoint;

		tilesThatDoneTheirAction = new HashSet<Tile>();
		// Assigned with = rather than +=, so this controller is the only receiver of moving-tile
		// updates from the data.
		level.data.movingTileMoved = OnMovingTileMoved;

		GameController.Instance.onBallKilled += OnBallKilled;
		GameController.Instance.onBallFinished += OnBallFinished;
		GameController.Instance.onInitialized += OnGameInitialized;
		GameController.Instance.onGameEnded += OnGameEnded;
	}

	public void BuildLevel(Level persistentLevel) {
		levelConfig = ConfigDatabase.Instance.levelConfig;

		level = persistentLevel;
		level.gameObject.SetActive(true);
		level.transform.SetParent(transform);
		level.transform.localScale = Vector3.one;
		// Revert resets the reused level's pickups, tiles and effects instead of rebuilding them.
		level.Revert();

		// events
		GameController.Instance.onPickup += OnPickUp;
		GameController.Instance.onCheckpoint += OnCheckpoint;
		
		tilesThatDoneTheirAction = new HashSet<Tile>();
		level.data.movingTileMoved = OnMovingTileMoved;

		GameController.Instance.onBallKilled += OnBallKilled;
		GameController.Instance.onBallFinished += OnBallFinished;
		GameController.Instance.onInitialized += OnGameInitialized;
		GameController.Instance.onGameEnded += OnGameEnded;
	}
	
	private void OnGameInitialized() {
		// Runs beat 0 once at game start, before any beat from the beat source arrives.
		Beat(0, 0f);
	}
	
	private void OnBallKilled() {
		StartCoroutine(DisableLevelAfter(0.9f));

		int lane = GameController.Instance.ballController.GetLane();
		int maxLane = lane + ConfigDatabase.Instance.levelConfig.tilesInOneLane;
		// Tiles from six indices behind the ball to ten ahead fall, at heights lane through lane +
		// tilesInOneLane; ball index 20 gives indices 14 to 30.
		int minIndex = GameController.Instance.ballController.ball.GetPosition().index - 6;
		int maxIndex = minIndex + 16;
		level.FallDown(minIndex, maxIndex, lane, maxLane);
	}

	private IEnumerator DisableLevelAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		level.gameObject.SetActive(false);
	}
	
	private void OnBallFinished() {
		level.SpawnEndShine(GameController.Instance.ballController.ball.GetPosition());
	}
	
	private void OnGameEnded(bool success) {
		// Removes every handler BuildLevel added; without this, a later BuildLevel would add each
		// handler a second time.
		GameController.Instance.onPickup -= OnPickUp;
		GameController.Instance.onCheckpoint -= OnCheckpoint;
		GameController.Instance.onBallKilled -= OnBallKilled;
		GameController.Instance.onBallFinished -= OnBallFinished;
		GameController.Instance.onInitialized -= OnGameInitialized;
		GameController.Instance.onGameEnded -= OnGameEnded;
	}

	private void OnMovingTileMoved(MovingTile movingTile) {
		// Offset is the tile's distance from its grid index: MovingFromLeft in Right state sits
		// one index right (+1), MovingFromRight in Left state one index left (-1), and the other
		// states sit at home (0).
		int offset = 0;
		if (movingTile.tile.type == TileType.MovingFromLeft && movingTile.state == MovingTile.State.Left) {
			offset = 0;
		}
		if (movingTile.tile.type == TileType.MovingFromLeft && movingTile.state == MovingTile.State.Right) {
			offset = 1;
		}
		if (movingTile.tile.type == TileType.MovingFromRight && movingTile.state == MovingTile.State.Left) {
			offset = -1;
		}
		if (movingTile.tile.type == TileType.MovingFromRight && movingTile.state == MovingTile.State.Right) {
			offset = 0;
		}
		level.MoveTile(movingTile.tile.position, offset);
	}

	private void OnPickUp(TileData tile) {
		StartCoroutine(OnPickupCoroutine(tile));
	}

	private IEnumerator OnPickupCoroutine(TileData tile) {
		// Waits one frame before showing the pickup on the tile.
		yield return null;
		level.PickUp(tile);
	}

	private void OnCheckpoint(TileData tile) {
		level.ActivateCheckpoint(tile);
	}

	public void Beat(int beatIndex, float beatTime) {
		// The data advances moving tiles first, which calls OnMovingTileMoved for each tile in
		// range.
		level.data.Beat(beatIndex);

		Position ballPosition = GameController.Instance.ballController.ball.GetPosition();
		int ballLane = GameController.Instance.ballController.GetLane();
		int maxLane = ballLane + ConfigDatabase.Instance.levelConfig.tilesInOneLane;

		// do the action for the tiles just ahead of the ball
		foreach (Tile tile in level.tilesWithSpecialActions) {
			// A tile acts when the ball is on its index or up to two indices before it, and the
			// tile's height lies in ballLane..ballLane + tilesInOneLane inclusive.
			if (tile.data.position.index-2 <= ballPosition.index && ballPosition.index <= tile.data.position.index
				&& ballLane <= tile.data.position.height && tile.data.position.height <= maxLane && !tilesThatDoneTheirAction.Contains(tile)) {

				float height = 0;
				switch (tile.data.type) {
					// Grow distance in world units, e.g. Shrink2 gives -2 * tileHeight.
					case TileType.Grow1: height = 1 * levelConfig.tileHeight; break;
					case TileType.Shrink1: height = -1 * levelConfig.tileHeight; break;
					case TileType.Grow2: height = 2 * levelConfig.tileHeight; break;
					case TileType.Shrink2: height = -2 * levelConfig.tileHeight; break;
				}

				if (tile.data.type == TileType.Grow1 || tile.data.type == TileType.Grow2 || tile.data.type == TileType.Shrink1 || tile.data.type == TileType.Shrink2) {
					tile.Grow(height);
				}

				if (tile.data.type == TileType.GlassBreak) {
					tile.Crack();
					// Glass tiles crack and raise onGlassTileCrackEvent for listeners.
					onGlassTileCrackEvent();
				}

				tilesThatDoneTheirAction.Add(tile);
			}
		}

		// on every beat except the one when the ball flips the lane
		if (beatIndex != GameController.Instance.ballController.LaneChangingIndex) {

			// jump on the tile the ball stands on
			Tile currentTile = level.GetTile(ballPosition);
			// This lighting is skipped on the beat the ball changes lane; the tile at the ball's
			// own position is lit first.
			if (currentTile != null)
				JumpedOnTile(currentTile);

			// jump on the grow tile the ball might stand on
			currentTile = level.GetTile(ballPosition.index, ballPosition.height - 1);
			// A grown tile's top is above its grid cell, so Grow1 is looked for one height under
			// the ball and Grow2 two under, while shrink tiles are looked for above. For example,
			// a Grow2 tile at height 3 is found when the ball reports height 5.
			if (currentTile != null && currentTile.data.type == TileType.Grow1)
				JumpedOnTile(currentTile);

			currentTile = level.GetTile(ballPosition.index, ballPosition.height - 2);
			if (currentTile != null && currentTile.data.type == TileType.Grow2)
				JumpedOnTile(currentTile);

			currentTile = level.GetTile(ballPosition.index, ballPosition.height + 1);
			if (currentTile != null && currentTile.data.type == TileType.Shrink1)
				JumpedOnTile(currentTile);

			currentTile = level.GetTile(ballPosition.index, ballPosition.height + 2);
			if (currentTile != null && currentTile.data.type == TileType.Shrink2)
				JumpedOnTile(currentTile);

		}
	}

	private void JumpedOnTile(Tile tile) {
		// Daily challenges colour by difficulty, with unknown values treated as Hard; other games
		// colour by the ball's lane.
		ColorType color = ColorType.TileEasy;
		if (GameController.Instance.IsDailyChallenge) {
			switch (GameController.Instance.dailyChallengeData.difficulty) {
				case DailyChallengeDifficulty.Easy: color = ColorType.TileEasy; break;
				case DailyChallengeDifficulty.Medium: color = ColorType.TileMedium; break;
				case DailyChallengeDifficulty.Hard: color = ColorType.TileHard; break;
				default: color = ColorType.TileHard; break;
			}
		} else {
			int lane = GameController.Instance.ballController.GetLane();
			color = LaneCalculator.GetColorForHeight(lane, levelConfig);
		}

		tile.Colorize(Database.Instance.GetColor(color));
		tile.Glow(true, Database.Instance.GetColor(color));
		tile.Boing();
		onJumpedOnTile(tile);
	}
	
	/// <summary>
	/// The remaining IBeatListener members are empty; this controller reacts only in Beat.
	/// </summary>
	public void Play(float beatLength) { }

	public void Stop() { }
	
	public void EnteringBeat(int beatIndex, float beatTime) {}

	public void LeavingBeat(int beatIndex, float beatTime) {}

}
