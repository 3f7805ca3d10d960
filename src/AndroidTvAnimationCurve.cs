/*
 * Holds the curve that SelectedAnimation loads from Resources to pulse the selected button.
 */
using UnityEngine;

public class AndroidTvAnimationCurve : MonoBehaviour 
{
	public AnimationCurve androidTvAnimationCurve;
}
