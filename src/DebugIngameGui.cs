/*
 * Debug in-game panel, active only in debug mode. Update labels the current stage, and the buttons
 * toggle invincibility, finish the game, finish with extra points or add coins.
 */
using ALLETOR;
using UnityEngine;
using UnityEngine.UI;

public class DebugIngameGui : MonoBehaviour {

	public Text invincibleButtonText;
	public Text stageInfoText;
	private NativeSourceManager player;
	private int oldBeat;
	void Start () {
		gameObject.SetActive (DebugMode.IsDebug);
		invincibleButtonText.text = "Invincible off";
	}

	void Update () {
		if (GameController.Instance != null && GameController.Instance.IsDailyChallenge && GameController.Instance.ballController != null && GameController.Instance.ballController.ball != null)
		{
			Position position = GameController.Instance.ballController.ball.GetPosition();
			// Unlike DebugSectionText there is no break, so if ranges overlap the last matching
			// section wins.
			foreach (DailyChallengeBuilder.GeneratedSection section in DailyChallengeBuilder.Instance.generatedSections)
			{
				if (section.fromIndex <= position.index && position.index < section.toIndex)
				{
					stageInfoText.text = section.name;
				}
			}
		}
		if (GameController.Instance != null && GameController.Instance.IsNormalStage && stageInfoText != null)
		{
			// Indices are shown 1-based, e.g. pack 0, level 2 reads "1-3". This runs after the
			// section lookup, so on a normal stage it overwrites that label.
			stageInfoText.text = ((GameController.Instance.stageData.levelPackNumber + 1) + "-") + (GameController.Instance.stageData.levelNumber + 1);
		}
	}

	public void OnChacngeInputField () {
	}

	public void ButtonInvinciblePressed () {
		GameController.Instance.ballController.DebugInvincible = !GameController.Instance.ballController.DebugInvincible;
		if (GameController.Instance.ballController.DebugInvincible)
		{
			invincibleButtonText.text = "Invincible on";
		}
		else
		{
			invincibleButtonText.text = "Invincible off";
		}
	}

	public void ButtonCompletePressed ()
	{
		GameController.Instance.FinishGame ();
	}

	public void ButtonCompleteWithPointsPressed (int points) {
		// Each appended entry counts as one collected point, so FinishGame sees the total raised
		// by points; zero or a negative count adds nothing.
		for (int i = 0; i < points; i++)
		{
			GameController.Instance.PlayStats.pointsCollected.AddLast (new Position (0, 0));
		}
		GameController.Instance.FinishGame ();
	}

	public void ButtonAddCoinsPressed () {
		// Always adds 100 coins per press.
		SaveManager.Instance.AddCoinsOutsideOfStage (100);
	}
}
