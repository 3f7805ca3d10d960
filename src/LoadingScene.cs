/*
 * Accepts level data sent by SceneLoader, and ignores it.
 */
using System.Collections;
using UnityEngine;

public class LoadingScene : MonoBehaviour {
    public void OnLevelDataSet(Hashtable levelData) {}
}
