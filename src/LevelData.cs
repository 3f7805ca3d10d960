/*
 * Holds a level as a grid of TileData indexed [index, height] and derives its runtime state.
 * Prepare sets each cell's isEmpty flag to mark where the surface lies after grow, shrink and
 * glass tiles, and records spring links, moving tiles, and the start and end positions.
 * CalculateTargetHeight then walks a column through those flags. Beat toggles moving tiles near
 * the ball every two beats, updates isEmpty for both cells they can occupy and reports each one
 * through movingTileMoved. Lookups outside the grid return a fresh Empty TileData instead of
 * failing.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData {

	public TileData[,] tiles;
	public Position startPosition;
	public HashSet<Position> endPositions;
	public Dictionary<Position, int> checkpointValues = new Dictionary<Position, int>();
	public System.Action<MovingTile> movingTileMoved = delegate { };

	/// <summary>
	/// Maps a spring's position to the SpringTarget position that FindSpringTarget found for it.
	/// </summary>
	private Dictionary<Position, Position> springLinks = new Dictionary<Position, Position>();
	private HashSet<MovingTile> movingTiles = new HashSet<MovingTile>();

	public TileData GetTile(Position position) {
		return GetTile(position.index, position.height);
	}

	public TileData GetTile(int index, int height) {
		if (0 <= index && index < tiles.GetLength(0) && 0 <= height && height < tiles.GetLength(1)) {
			return tiles[index, height];
		}
		// Out-of-range cells get a new Empty TileData on each call, so values written to it are
		// lost and never reach the grid.
		return new TileData(index, height, TileType.Empty, true);
	}

	public int GetCheckpointValue(Position position) {
		// -1 means there is no checkpoint at that position.
		int checkpointValue = -1;
		if (checkpointValues.ContainsKey(position)) {
			checkpointValue = checkpointValues[position];
		}
		return checkpointValue;
	}

	public bool GetTargetForSpring(Position position, out Position target) {
		return springLinks.TryGetValue(position, out target);
	}

	public void Prepare() {
		// Recreated on each call, so a repeated Prepare does not throw on duplicate spring keys or
		// keep stale moving tiles.
		springLinks = new Dictionary<Position, Position>();
		movingTiles = new HashSet<MovingTile>();
		endPositions = new HashSet<Position>();
		for (int i = 0; i < tiles.GetLength(0); i++) {
			// Each cell's isEmpty starts from its type and is then overridden in order. A Grow1 or
			// Grow2 one below, or a Grow2 two below, fills the cell, so a Grow2 at height 4 makes
			// heights 5 and 6 solid. Shrink cells, and the cell under a Shrink2, are emptied
			// afterwards, so shrink wins.
			for (int j = 0; j < tiles.GetLength(1); j++) {
				
				// set empty where necessary for beautify
				tiles[i, j].isEmpty = (tiles[i, j].type == TileType.Empty);

				// grow
				if (GetTile(i, (j-1)).type == TileType.Grow1 || GetTile(i, (j-1)).type == TileType.Grow2) {
					tiles[i, j].isEmpty = false;
				}
				if (GetTile(i, (j-2)).type == TileType.Grow2) {
					tiles[i, j].isEmpty = false;
				}

				// shrink
				if (tiles[i, j].type == TileType.Shrink1 || tiles[i, j].type == TileType.Shrink2) {
					tiles[i, j].isEmpty = true;
				}
				if (GetTile(i, (j+1)).type == TileType.Shrink2) {
					tiles[i, j].isEmpty = true;
				}

				// find target for spring tiles
				if (tiles[i, j].type == TileType.Spring) {
					FindSpringTarget(tiles[i, j]);
				}

				// add moving tile from right into list of moving tiles
				if (tiles[i, j].type == TileType.MovingFromRight) {
					movingTiles.Add(new MovingTile(tiles[i, j], MovingTile.State.Right));
				}

				// add moving tile from left into list of moving tiles
				if (tiles[i, j].type == TileType.MovingFromLeft) {
					movingTiles.Add(new MovingTile(tiles[i, j], MovingTile.State.Left));
				}

				// glass breaking tile
				if (tiles[i, j].type == TileType.GlassBreak) {
					if (ALLETOR.DebugMode.IsDebug) {
						// Glass cells count as solid only in debug mode; otherwise
						// CalculateTargetHeight treats them as empty.
						tiles[i, j].isEmpty = false;
					} else {
						tiles[i, j].isEmpty = true;
					}
				}
				
				// set start position
				if (tiles[i, j].type == TileType.Start) {
					// If several Start tiles exist, the last one visited wins.
					startPosition = tiles[i, j].position;
				}

				// set end positions
				if (tiles[i, j].type == TileType.End) {
					endPositions.Add(tiles[i, j].position);
				}

			}
		}
        Logger.Log("Preapre finished");

	}

	/// <summary>
	/// Only clears isPickedUp on pickups; isEmpty flags and moving-tile states keep their current
	/// values.
	/// </summary>
	public void Revert() {
		// pickups
		for (int i = 0; i < tiles.GetLength(0); i++) {
			for (int j = 0; j < tiles.GetLength(1); j++) {
				if (tiles[i, j].pickupData != null) {
					tiles[i, j].pickupData.isPickedUp = false;
				}
			}
		}
	}

	/// <summary>
	/// Counts across every index but only heights minHeightInclusive to maxHeightExclusive - 1;
	/// GetTile lets heights outside the grid be passed without an index error.
	/// </summary>
	public int CountPickups(int minHeightInclusive, int maxHeightExclusive, PickupType pickupType) {
		int count = 0;
		for (int i = 0; i < tiles.GetLength(0); i++) {
			for (int j = minHeightInclusive; j < maxHeightExclusive; j++) {
				if (GetTile(i, j).pickupData != null && GetTile(i, j).pickupData.type == pickupType) {
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Uses the same filter as CountPickups but returns the matching TileData objects.
	/// </summary>
	public LinkedList<TileData> ListPickups(int minHeightInclusive, int maxHeightExclusive, PickupType pickupType) {
		LinkedList<TileData> result = new LinkedList<TileData>();
		for (int i = 0; i < tiles.GetLength(0); i++) {
			for (int j = minHeightInclusive; j < maxHeightExclusive; j++) {
				if (GetTile(i, j).pickupData != null && GetTile(i, j).pickupData.type == pickupType) {
					result.AddLast(GetTile(i, j));
				}
			}
		}
		return result;
	}

	private void FindSpringTarget(TileData springTile) {
		int index = springTile.position.index + 1; //one row above the spring
		// Searches the next index from the spring's own height upward and links the first
		// SpringTarget; if there is none, GetTargetForSpring returns false for this spring.
		for (int height = springTile.position.height; height < tiles.GetLength(1); height++) {
			if (tiles[index, height].type == TileType.SpringTarget) {
				springLinks.Add(springTile.position, tiles[index, height].position);
				break;
			}
		}
	}

	/// <summary>
	/// Finds the surface height in a column. From an empty cell it walks down to the nearest solid
	/// cell, or -1 if there is none; from a solid cell it walks up and returns the last solid one.
	/// With solid heights 0 to 2, both height 1 and height 5 give 2.
	/// </summary>
	private int CalculateTargetHeight(int index, int height) {
		int targetHeight = 0;

		if (GetTile(index, height).isEmpty) {
			int i = height;
			for (; i >= 0; i--) {
				if (!GetTile(index, i).isEmpty) {
					break;
				}
			}
			targetHeight = i;
		} else {
			int i = height+1;
			for (; i < tiles.GetLength(1); i++) {
				if (GetTile(index, i).isEmpty) {
					break;
				}
			}
			targetHeight = i-1;
		}

		return targetHeight;
	}

	public void Beat(int beatIndex) {
		Position ballPosition = GameController.Instance.ballController.ball.GetPosition();
		// Only moving tiles from seven indices behind the ball to fifteen ahead, inclusive, are
		// updated; the others keep their last state and isEmpty values.
		int radius = 7; // behind the ball
        int distanceFromBehindEnd = 15; // ahead of the ball

		foreach (MovingTile movingTile in movingTiles) {
			if (movingTile.tile.position.index >= ballPosition.index - radius && movingTile.tile.position.index <= ballPosition.index + distanceFromBehindEnd) {
				DoMovingTile(movingTile, beatIndex);
			}
		}
	}

	private void DoMovingTile(MovingTile movingTile, int beatIndex) {
		// get state
		if (movingTile.tile.type == TileType.MovingFromRight) {
			// State changes only when beatIndex % 4 is 0 or 2, so it flips every two beats; e.g.
			// beat 6 puts MovingFromRight in Right. The event still fires on odd beats.
			if (beatIndex % 4 == 0) {
				movingTile.state = MovingTile.State.Left;
			}
			if (beatIndex % 4 == 2) {
				movingTile.state = MovingTile.State.Right;
			}
		}
		if (movingTile.tile.type == TileType.MovingFromLeft) {
			if (beatIndex % 4 == 0) {
				movingTile.state = MovingTile.State.Right;
			}
			if (beatIndex % 4 == 2) {
				movingTile.state = MovingTile.State.Left;
			}
		}
		
		// prepare data
		if (movingTile.tile.type == TileType.MovingFromRight) {
			// Exactly one of the two cells the tile moves between is solid: the home cell when the
			// tile is at home, otherwise the neighbour (index - 1 for MovingFromRight, index + 1
			// for MovingFromLeft).
			movingTile.tile.isEmpty = (movingTile.state == MovingTile.State.Left);
			GetTile(movingTile.tile.position.index - 1, movingTile.tile.position.height).isEmpty = (movingTile.state == MovingTile.State.Right);
		}
		if (movingTile.tile.type == TileType.MovingFromLeft) {
			movingTile.tile.isEmpty = (movingTile.state == MovingTile.State.Right);
			GetTile(movingTile.tile.position.index + 1, movingTile.tile.position.height).isEmpty = (movingTile.state == MovingTile.State.Left);
		}

		// call event to move the tile
		movingTileMoved(movingTile);
	}

	public int GetTargetHeightForTile(int index, int height) {
		return CalculateTargetHeight(index, height);
	}

	public int GetTargetHeightForTile(Position position) {
		return CalculateTargetHeight(position.index, position.height);
	}

	public static LevelData CreateFromArray(int[,] array) {

		int rowCount = array.GetLength(0);
		int columnCount = array.GetLength(1);

		// Array rows are heights listed top first and columns are indices, so the grid is
		// transposed to [index, height] and flipped; with 3 rows, array row 0 becomes height 2.
		TileData[,] tiles = new TileData[columnCount, rowCount];

		int i, j;
		for (j = 0; j < columnCount; j++) { // index
			for (i = 0; i < rowCount; i++) { // height
				tiles[j, rowCount-1-i] = new TileData(j, rowCount-1-i, (TileType)array[i, j], false);
			}
		}
		
		LevelData ret = new LevelData();
		ret.tiles = tiles;

		return ret;
	}
	
	public static LevelData CreateFromSave(string saveName) {
		SerializedLevelDataManager serializedLevelDataManager = new SerializedLevelDataManager();
		// Loads the named level file from the resources directory through
		// SerializedLevelDataManager.
		return serializedLevelDataManager.LoadLevelData(saveName, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.Level);
	}

}
