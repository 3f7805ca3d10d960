/*
 * Sets a UI Text to show a number in a given colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingNumber : MonoBehaviour {

	public Text text;

	public void Initialize(int points, Color color)
	{
		text.color = color;
		text.text = points.ToString();
	}
}
