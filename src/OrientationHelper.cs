/*
 * One-shot MonoBehaviour that checks whether the screen is in portrait and, if so, forces
 * landscape. Callers use CreateGameObject, then CheckOrientation. The coroutine runs once and
 * destroys the object.
 */
using System.Collections;
using UnityEngine;

public class OrientationHelper :MonoBehaviour {
  public static OrientationHelper CreateGameObject() {
    GameObject orientationHelperGameObject = new GameObject("Orientation Helper");
    orientationHelperGameObject.AddComponent<OrientationHelper>();

    // Keeps the helper alive across scene loads so the coroutine can finish.
    DontDestroyOnLoad(orientationHelperGameObject.gameObject);
    return orientationHelperGameObject.GetComponent<OrientationHelper>();
  }

  public void CheckOrientation() {
    StartCoroutine(CheckOrientationCoroutine());
  }

  private IEnumerator CheckOrientationCoroutine() {
    // Waits one frame before reading the screen orientation.
    yield return null;

    Logger.Log("Current Orientation is: "+Screen.orientation+" width: "+Screen.width+", height: "+Screen.height);
    if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
      Logger.Log("Somehow we are in portrait mode!");
      Screen.autorotateToPortrait = false;
      Screen.autorotateToPortraitUpsideDown = false;
      Screen.autorotateToLandscapeLeft = true;
      Screen.autorotateToLandscapeRight = true;
      // Portrait autorotation is disabled first, so switching back to AutoRotation on the next
      // frame can only choose landscape left or right.
      Screen.orientation = ScreenOrientation.Landscape;

      yield return null;

      Screen.orientation = ScreenOrientation.AutoRotation;
    }

    // Runs in both branches, so the helper exists only for a single check.
    Destroy(this.gameObject);
  }
}
