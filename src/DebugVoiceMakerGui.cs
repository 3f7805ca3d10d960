/*
 * Hides this panel at start unless debug mode is on.
 */
using ALLETOR;
using UnityEngine;

public class DebugVoiceMakerGui : MonoBehaviour{

	void Start () {
		gameObject.SetActive (DebugMode.IsDebug);
	}
}
