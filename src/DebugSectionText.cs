/*
 * Shows the index and name of the daily-challenge section that holds the ball. After the game
 * starts, each frame takes the first section whose range (fromIndex included, toIndex excluded)
 * contains the ball's index. If no section matches, the text stays unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSectionText : MonoBehaviour {

	public Text text;

	void Update () {
		if (GameController.Instance != null && GameController.Instance.state != GameState.Uninitialized)
		{
			if (GameController.Instance.IsDailyChallenge)
			{
				Position position = GameController.Instance.ballController.ball.GetPosition();
				for (int i = 0; i < DailyChallengeBuilder.Instance.generatedSections.Count; i++)
				{
					DailyChallengeBuilder.GeneratedSection generatedSection = DailyChallengeBuilder.Instance.generatedSections[i];
					if (generatedSection.fromIndex <= position.index && position.index < generatedSection.toIndex)
					{
						text.text = i + ": " + generatedSection.name;
						break;
					}
				}
			}
		}
	}
}
