/*
 * The ball's motion curves (Ball.curvesPrefab) over the beat's progress 0..1: the bounce's vertical
 * scale, and per action the arc, in tiles, added to the straight path from tile to tile.
 */
using UnityEngine;

public class BallCurves : MonoBehaviour
{
	public AnimationCurve boingScaleCurve;
	public AnimationCurve stepCurve;
	public AnimationCurve jumpForwardCurve;
	public AnimationCurve jumpUpCurve;
	public AnimationCurve springNextCurve;
	public AnimationCurve springNowCurve;
	public AnimationCurve slideCurve;

	public AnimationCurve GetCurve(BallActionType action)
	{
		switch (action)
		{
			case BallActionType.JumpForward: return jumpForwardCurve;
			case BallActionType.JumpUp: return jumpUpCurve;
			case BallActionType.SpringNext: return springNextCurve;
			case BallActionType.SpringNow: return springNowCurve;
			case BallActionType.Slide: return slideCurve;
			default: return stepCurve;
		}
	}
}
