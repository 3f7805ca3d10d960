/*
 * Debug-only options panel that hides itself outside debug mode and forwards resets and tutorial
 * skipping to SaveManager.
 */
using ALLETOR;
using UnityEngine;

public class DebugOptionsGui : MonoBehaviour {

	void Start () {
		gameObject.SetActive (DebugMode.IsDebug);
	}

	public void ButtonResetProgress () {
		SaveManager.Instance.ResetAllProgress ();
	}

	public void ButtonResetAchievements() {
	}

	public void ButtonSkipTutorial () {
		SaveManager.Instance.RegisterTutorialCompleted ();
	}

	public void ButtonShowCloudSaveUi () {
	}
}
