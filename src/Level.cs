/*
 * Turns a LevelData grid into tile GameObjects and keeps them in a dictionary keyed by Position,
 * which every later lookup, move, removal and effect goes through. BuildLevel creates a Tile for
 * each cell that has a prefab and is not Empty, and lets the data derive its runtime state. It
 * then colours the tiles, collects the grow, shrink and glass tiles that LevelController acts on
 * each beat, and merges vertical runs of cylinder sprites into one stretched sprite. Revert
 * returns the same objects to their starting look for a replay and destroys the end shine and
 * record markers spawned as children of tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public CanvasGroup endShinePrefab;
	public RecordMarker recordMarkerPrefab;

	[HideInInspector] public LevelData data;
	[HideInInspector] public bool isInEditor;
	/// <summary>
	/// Filled by Prepare with grow, shrink and glass-break tiles, so LevelController can scan this
	/// set on each beat instead of all tiles.
	/// </summary>
	[HideInInspector] public HashSet<Tile> tilesWithSpecialActions = new HashSet<Tile>();

	/// <summary>
	/// Holds only cells where CreateTile succeeded, so a missing key means an empty or prefab-less
	/// cell; Beautify relies on this to end a column.
	/// </summary>
	private Dictionary<Position, Tile> tiles = new Dictionary<Position, Tile>();
	private CanvasGroup endShine;

	/// <summary>
	/// Tracked so DestroyRecordMarkers, and through it Revert, can remove every spawned marker.
	/// </summary>
	private List<RecordMarker> recordMarkers = new List<RecordMarker>();

	public void BuildLevel(LevelData levelData) {
		// Capacity is the full grid size, e.g. 40 indices by 12 heights gives 480, though empty
		// cells never get an entry.
		tiles = new Dictionary<Position, Tile>(levelData.tiles.GetLength(0) * levelData.tiles.GetLength(1));
		data = levelData;

		// create tiles
		for (int i = 0; i < levelData.tiles.GetLength(0); i++) {
			for (int j = 0; j < levelData.tiles.GetLength(1); j++) {
				CreateTile(levelData.tiles[i, j]);
			}
		}

		// prepare
		data.Prepare();
		// Prepare recreates tilesWithSpecialActions, so a rebuild does not keep tiles from an
		// earlier grid.
		Prepare();
		// Runs last because chains are found by looking up neighbouring heights in the finished
		// dictionary.
		Beautify();
	}

	private void Prepare() {
		tilesWithSpecialActions = new HashSet<Tile>();

		foreach (Tile tile in tiles.Values) {
			// Every tile starts neutral and unlit; only End tiles are recoloured below, by the
			// lane colour of their height.
			tile.Colorize(Database.Instance.GetColor(ColorType.TileNeutral));
			tile.Glow(false);

			if (tile.data.type == TileType.Grow1 || tile.data.type == TileType.Grow2 || tile.data.type == TileType.Shrink1 || tile.data.type == TileType.Shrink2) {
				tilesWithSpecialActions.Add(tile);
			}
			if (tile.data.type == TileType.GlassBreak) {
				tilesWithSpecialActions.Add(tile);
			}

			if (tile.data.type == TileType.Spring) {
				Tile tileBelow = null;
				// Looks at the tile at the previous index and same height; a spring dot is added
				// only when that neighbour is a Basic tile.
				if (tiles.TryGetValue(new Position(tile.data.position.index - 1, tile.data.position.height), out tileBelow) && tileBelow.data.type == TileType.Basic) {
					Transform dot = Instantiate(Database.Instance.springDotPrefab);
					dot.SetParent(tileBelow.transform);
					dot.localPosition = Vector3.zero;
					dot.localScale = Vector3.one;
				}
			}

			if (tile.data.type == TileType.End) {
				ConfigDatabase.LevelConfig levelConfig = ConfigDatabase.Instance.levelConfig;
				ColorType color = LaneCalculator.GetColorForHeight(tile.data.position.height, levelConfig);
				tile.Colorize(Database.Instance.GetColor(color));
			}
		}
	}

	public void Beautify() {
		foreach (KeyValuePair<Position, Tile> kvp in tiles) {
			Beautify(kvp.Key, kvp.Value);
		}
	}

	private void Beautify(Position position, Tile currentTile) {
		ConfigDatabase.LevelConfig levelConfig = ConfigDatabase.Instance.levelConfig;
		// Defaults to single; only the top tile of a stretched chain, or a lone grow tile, changes
		// it below.
		currentTile.single = true;

		// Tiles without a cylinder sprite are left as they are. Only the top of a column starts a
		// chain: a tile with a cylinder tile directly above returns early unless it is a
		// separator, and its visibility is left to the chain built from above.
		if (currentTile.cylinderSprite == null) {
			return;
		}

		// skip this tile, if the one above it exists
		if (!currentTile.beautifySeparator && tiles.ContainsKey(new Position(position.index, position.height + 1)) && tiles[new Position(position.index, position.height + 1)].cylinderSprite != null) {
			return;
		}

		// get the chain
		LinkedList<Tile> chain = new LinkedList<Tile>();
		Position search = position;
		chain.AddLast(currentTile);
		while (true) {
			Tile lowerTile = null;

			// Walks down one height per step; a missing tile or a separator ends the chain, while
			// a tile without a cylinder sprite is passed over but not added.
			search.height = search.height - 1;
			if (!tiles.TryGetValue(search, out lowerTile)) {
				break;
			}
			if (lowerTile.beautifySeparator) {
				break;
			}
			if (lowerTile.cylinderSprite != null) {
				chain.AddLast(lowerTile);
			}
		}
		
		// stretch it
		if (chain.Count > 1) {
			Tile firstTile = chain.First.Value;
			// Height is (count - 1) * spriteHeight + smallHeight, so a chain of 3 gives the top
			// tile 2 * spriteHeight + smallHeight.
			firstTile.SetCylinderSize(new Vector2(levelConfig.spriteWidth, (chain.Count - 1) * levelConfig.spriteHeight + levelConfig.smallHeight));
			foreach (Tile t in chain) {
				if (t != firstTile) {
					// Lower tiles are deactivated and flagged, so FallDown and SpawnRecordMarker
					// skip them and act on the visible top tile.
					t.gameObject.SetActive(false);
					t.hiddenByBeautify = true;
				}
				else {
					t.gameObject.SetActive(true);
					t.hiddenByBeautify = false;
				}
			}
			// The top of a stretched chain is not single, except a shrink tile whose chain is
			// exactly 2 tall for Shrink1 or 3 tall for Shrink2.
			firstTile.single = false;

			// special cases
			if (firstTile.data.type == TileType.Shrink1 && chain.Count == 2) {
				firstTile.single = true;
			}
			if (firstTile.data.type == TileType.Shrink2 && chain.Count == 3) {
				firstTile.single = true;
			}
		}
		else {
			Tile t = chain.First.Value;
			t.gameObject.SetActive(true);
			t.hiddenByBeautify = false;
			// A lone tile gets the short smallHeight cylinder.
			t.SetCylinderSize(new Vector2(levelConfig.spriteWidth, levelConfig.smallHeight));

			// A lone Grow1 or Grow2 tile is still not single.
			if (t.data.type == TileType.Grow1 || t.data.type == TileType.Grow2) {
				t.single = false;
			}
		}
	}

	public void Revert() {
		// Stops the end-shine fade before the shine is destroyed, so the coroutine stops writing
		// its alpha.
		StopAllCoroutines();

		DestroyEndShine();
		DestroyRecordMarkers();

		// The data only resets pickups; each tile's look is reset by Tile.Revert, and End tiles
		// get their lane colour back as in Prepare.
		data.Revert();
		foreach (Tile tile in tiles.Values) {
			tile.Revert(isInEditor, ConfigDatabase.Instance.levelConfig.tilesInOneLane);

			if (tile.data.type == TileType.End) {
				ConfigDatabase.LevelConfig levelConfig = ConfigDatabase.Instance.levelConfig;
				ColorType color = LaneCalculator.GetColorForHeight(tile.data.position.height, levelConfig);
				tile.Colorize(Database.Instance.GetColor(color));
			}
		}
	}

	public Tile GetTile(Position position) {
		Tile tile = null;
		// Returns null when no tile exists at that position.
		tiles.TryGetValue(position, out tile);
		return tile;
	}

	public Tile GetTile(int index, int height) {
		return GetTile(new Position(index, height));
	}

	public List<Tile> GetTiles() {
		// Returns a new list, so callers can destroy or replace tiles while iterating it.
		List<Tile> result = new List<Tile>();
		foreach (Tile tile in tiles.Values) {
			result.Add(tile);
		}
		return result;
	}

	public void PickUp(TileData tileData) {
		Tile tile = null;
		// Positions without a tile are ignored, here and in ActivateCheckpoint.
		if (tiles.TryGetValue(tileData.position, out tile)) {
			tile.DoPickup();
		}
	}

	public void ActivateCheckpoint(TileData tileData) {
		Tile tile = null;
		if (tiles.TryGetValue(tileData.position, out tile)) {
			tile.ActivateCheckpoint();
		}
	}

	public Tile CreateTile(TileData data) {
		ConfigDatabase.LevelConfig levelConfig = ConfigDatabase.Instance.levelConfig;
		Tile prefab = Database.Instance.GetTilePrefab(data.type);

		// Returns null and adds nothing for Empty cells or for types without a prefab.
		if (prefab == null || data == null || data.type == TileType.Empty) {
			return null;
		}

		// destroy old tile if exists
		Tile tile = null;
		// Replaces any tile already at this position, which keeps one tile per position; Insert
		// relies on this when shifting tiles.
		if (tiles.TryGetValue(data.position, out tile)) {
			Destroy(tile.gameObject);
			tiles.Remove(data.position);
		}

		// get absolute position
		float x = data.position.index * levelConfig.tileWidth;
		// World position is index * tileWidth by height * tileHeight, so index 3 with tileWidth 2
		// sits at x = 6.
		float y = data.position.height * levelConfig.tileHeight;
		float z = 0;

		// instantiate the tile and create data copy
		Tile newTile = Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);
		tiles.Add(data.position, newTile);
		// The tile holds what CreateClone returns, and Insert later moves tiles by changing this
		// object's position.
		newTile.data = data.CreateClone();

		// the new tile parent is the level
		newTile.transform.SetParent(transform);
		newTile.transform.localScale = Vector3.one;

		// initialize
		newTile.Initialize(isInEditor, levelConfig.tilesInOneLane);

		return newTile;
	}

	/// <summary>
	/// Shifts every tile with index &gt;= fromIndex and height in minHeight..maxHeight one index
	/// right; with deInsert it shifts tiles from fromIndex + 1 one index left onto fromIndex.
	/// </summary>
	public void Insert(int fromIndex, int minHeight, int maxHeight, bool deInsert = false) {

		if (deInsert) {
			fromIndex += 1;
		}

		// Collected first because the dictionary cannot change while it is enumerated.
		LinkedList<TileData> tilesToMove = new LinkedList<TileData>();
		foreach (Tile tile in tiles.Values) {
			if (tile.data.position.index >= fromIndex && tile.data.position.height >= minHeight && tile.data.position.height <= maxHeight) {
				tilesToMove.AddLast(tile.data);
			}
		}

		// All old tiles are destroyed before any is recreated, so a later DestroyTileAtPosition
		// cannot remove a tile that was just moved into that position.
		foreach (TileData data in tilesToMove) {
			DestroyTileAtPosition(data.position);
			if (deInsert) {
				data.position.index -= 1;
			}
			else {
				data.position.index += 1;
			}
		}
		foreach (TileData data in tilesToMove) {
			CreateTile(data);
		}
	}

	public void DestroyAllTiles() {
		foreach (Tile tile in tiles.Values) {
			Destroy(tile.gameObject);
		}
		// Destroy takes effect at frame end, but the dictionary is emptied at once so lookups stop
		// finding the tiles.
		tiles.Clear();
	}

	public void DestroyTileAtPosition(Position position) {
		Tile tile = null;
		if (tiles.TryGetValue(position, out tile)) {
			Destroy(tile.gameObject);
			tiles.Remove(position);
		}
	}

	public void MoveTile(Position from, int offset) {
		Tile fromTile = GetTile(from);

		if (fromTile != null) {
			// The offset in indices becomes a world distance, e.g. -1 moves one tileWidth left.
			fromTile.MoveTo(ConfigDatabase.Instance.levelConfig.tileWidth * offset);
		}
		else {
			Logger.LogWarning("From tile is null: " + from.ToString());
		}
	}

	public void FallDown(int minIndex, int maxIndex, int minHeight, int maxHeight) {
		Tile tile = null;
		for (int i = minIndex; i <= maxIndex; i++) {
			for (int j = minHeight; j <= maxHeight; j++) {
				tile = GetTile(new Position(i, j));
				// Both ranges are inclusive; tiles hidden by Beautify are inactive and are
				// skipped.
				if (tile != null && tile.gameObject.activeInHierarchy) {
					tile.FallDown(0.2f);
				}
			}
		}
	}

	public void SpawnEndShine(Position position) {
		endShine = Instantiate(endShinePrefab);
		Tile tile = GetTile(position);
		if (tile != null) {
			endShine.transform.SetParent(tile.transform);
			// The shine goes first among the tile's children; if no tile is found it stays
			// unparented but still fades in.
			endShine.transform.SetAsFirstSibling();
			endShine.transform.localPosition = Vector3.zero;
			endShine.transform.localScale = Vector3.one;
		}
		StartCoroutine(FadeInEndShineCoroutine());
	}

	public void DestroyEndShine() {
		if (endShine != null) {
			Destroy(endShine.gameObject);
		}
	}

	public void SpawnRecordMarker(Position position) {
		Tile tile = null;
		Position search = new Position(position.index, position.height);
		// Checks heights position.height through position.height + 4 and stops at the first tile
		// not hidden by Beautify.
		while (search.height < position.height + 5) {
			if (tiles.TryGetValue(search, out tile) && tile.hiddenByBeautify == false) {
				break;
			}
			search.height += 1;
		}

		// A marker is spawned only when the last lookup of the search found a tile.
		if (tile != null) {
			RecordMarker marker = Instantiate(recordMarkerPrefab);
			recordMarkers.Add(marker);
			marker.transform.SetParent(tile.transform);
			// Unlike the end shine, the marker goes last among the tile's children.
			marker.transform.SetAsLastSibling();
			marker.transform.localPosition = Vector3.zero;
			marker.transform.localScale = Vector3.one;
		}
	}

	public void DestroyRecordMarkers() {
		foreach (RecordMarker marker in recordMarkers) {
			Destroy(marker.gameObject);
		}
		recordMarkers.Clear();
	}

	private IEnumerator FadeInEndShineCoroutine() {
		float startTime = Time.time;
		float endTime = startTime + 1.5f;

		endShine.alpha = 0;
		while (Time.time < endTime) {
			// Alpha rises linearly over 1.5 seconds, e.g. 0.75 seconds in gives 0.5.
			endShine.alpha = Mathf.InverseLerp(startTime, endTime, Time.time);
			yield return null;
		}
		// The loop exits before alpha reaches exactly 1, so it is set afterwards.
		endShine.alpha = 1;
		yield return null;
	}

}
