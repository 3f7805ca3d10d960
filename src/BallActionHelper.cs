/*
 * Static helpers that map a tile's obstacle to the ball action crossing it, give the target offset
 * for an action and list the relative positions each action covers.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallActionHelper
{
	/// <summary>
	/// Returns up to four relative positions; an action not listed in the switch gets an empty
	/// list.
	/// </summary>
	public static List<Position> GetOffsetForAction(BallActionType action)
	{
		List<Position> result = new List<Position>(4);

		switch (action)
		{
			case BallActionType.Step:
				result.Add(new Position(0, 1));
				result.Add(new Position(1, 1));
				break;
			case BallActionType.JumpForward:
				result.Add(new Position(0, 1));
				result.Add(new Position(1, 1));
				result.Add(new Position(1, 2));
				result.Add(new Position(2, 1));
				break;

			case BallActionType.JumpUp:
				result.Add(new Position(0, 1));
				result.Add(new Position(1, 2));
				break;

			case BallActionType.SpringNext:
				result.Add(new Position(0, 1));
				result.Add(new Position(1, 1));
				break;

			case BallActionType.SpringNow:
				result.Add(new Position(0, 1));
				break;

			case BallActionType.Slide:
				result.Add(new Position(1, 0));
				break;
		}

		return result;
	}

	public static Position GetTargetOffsetForAction(BallActionType action)
	{
		// Only JumpForward gets a target offset of (2, 0); every other action gets (1, 0).
		if (action == BallActionType.JumpForward)
		{
			return new Position(2, 0);
		}

		return new Position(1, 0);
	}

	public static BallActionType GetActionForTile(LevelData data, Position position)
	{
		// Checks run in order, so a tile matching several tests takes the first: stair, then
		// spike, spring and tube entrance; any other tile is a plain step.
		if (Obstacle.IsStair(data, position))
		{
			return BallActionType.JumpUp;
		}
		else if (Obstacle.IsSpike(data, position))
		{
			return BallActionType.JumpForward;
		}
		else if (Obstacle.IsSpring(data, position))
		{
			return BallActionType.SpringNext;
		}
		else if (Obstacle.IsTubeEntrance(data, position))
		{
			return BallActionType.Slide;
		}
		else
		{
			return BallActionType.Step;
		}
	}
}
