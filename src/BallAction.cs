/*
 * Pairs a ball action with the index of the beat it happens on.
 */
using UnityEngine;

public struct BallAction
{
	public BallActionType action;
	public int beatIndex;

	public BallAction(BallActionType action, int beatIndex = 0)
	{
		this.action = action;
		this.beatIndex = beatIndex;
	}
}
