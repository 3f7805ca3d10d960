/*
 * Pairs a tile with one of two states, Left or Right.
 */
using UnityEngine;

public class MovingTile {
	public enum State { Left, Right }
	public TileData tile;
	public State state;

	public MovingTile(TileData tile, State state) {
		this.tile = tile;
		this.state = state;
	}
}
