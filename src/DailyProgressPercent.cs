/*
 * Writes a rounded percentage into a UI text, either from a tile position within a level or from a
 * 0–1 fraction, and can recolor that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyProgressPercent : MonoBehaviour
{	
	#region Inspector
	
	public Text percentageText;

    public void SetProgress(int tileIndex, int levelLenght)
    {
		// For example, tile 37 of 120 gives 30.83, which is shown as 31%.
		int perc = Mathf.RoundToInt((float)tileIndex / (float)levelLenght * 100f);
        percentageText.text = perc + "%"; 
    }

	public void SetProgress(float progress)
	{
		int perc = Mathf.RoundToInt(progress * 100f);
		percentageText.text = perc + "%";
	}

    public void SetColor(Color color)
    {
		percentageText.color = color;
    }
    #endregion
}
