/*
 * Loads a scene by index, optionally passing through the Loading scene first, and delivers an
 * optional Hashtable to every object in the target scene. LoadLevel creates a persistent carrier
 * object holding the target, the data and a localized loading string and font. OnLevelWasLoaded on
 * that object drives the rest. When the Loading scene arrives, a coroutine shows the text,
 * collects memory, clears the loading flag and loads the target. When the target arrives with the
 * flag clear, each GameObject is sent OnLevelDataSet, and the carrier destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {

    const int loadingScene = (int)Scenes.Loading;
    Hashtable levelData;
    bool withLoadingScreen;
    int levelToLoad;
    string loadingString;
    Font loadingFont;

    public static void LoadLevel(int levelToLoad) {
        LoadLevel(levelToLoad, true, null);
    }

    public static void LoadLevel(int levelToLoad, bool withLoadingScreen) {
        LoadLevel(levelToLoad, withLoadingScreen, null);
    }

    public static void LoadLevel(int levelToLoad, Hashtable levelData) {
        LoadLevel(levelToLoad, true, levelData);
    }

    public static void LoadLevel(int levelToLoad, bool withLoadingScreen, Hashtable levelData) {
        GameObject loadingObject = new GameObject("Level Loader "+levelToLoad, typeof(SceneLoader));
        // Without this, the carrier would be destroyed by the scene change and never see
        // OnLevelWasLoaded.
        DontDestroyOnLoad(loadingObject);
        SceneLoader loader = loadingObject.GetComponent<SceneLoader>();
        loader.levelToLoad = levelToLoad;
        loader.levelData = levelData;
        loader.withLoadingScreen = withLoadingScreen;
        loader.loadingString = SmartLocalization.LanguageManager.Instance.GetTextValue("Loading.Loading");
        loader.loadingFont = FontManager.Instance.GetFont(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        if (withLoadingScreen) {
            Application.LoadLevel(loadingScene);
        }
        else {
            Application.LoadLevel(levelToLoad);
        }

    }

    void OnLevelWasLoaded(int level) {
        // The flag is cleared by the coroutine, so the target scene's arrival takes the else
        // branch.
        if (withLoadingScreen) {
            StartCoroutine(LoadOnLoadingScene());
        }
        else {
            foreach (GameObject gameObject in GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[]) {
                if (levelData != null) {
                    gameObject.SendMessage("OnLevelDataSet", levelData, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Refers to the carrier's own object, not the loop variable, which is out of scope
            // here.
            GameObject.Destroy(gameObject);
        }
    }

    IEnumerator LoadOnLoadingScene () {
		// Only the first Text component found gets the localized font and string.
		Text loadingText = GameObject.FindObjectOfType<Text>();
        if (loadingText != null) {
            loadingText.font = loadingFont;
            loadingText.text = loadingString;
        }
        
		// Two yielded frames give the Loading scene time to be drawn before the blocking cleanup
		// below.
		yield return null;

        yield return null;

        GC.Collect();

        Resources.UnloadUnusedAssets();
        
        GC.Collect();   

        // Clearing the flag before loading keeps the next OnLevelWasLoaded from restarting this
        // coroutine. That call dispatches the level data instead.
        withLoadingScreen = false;
        Application.LoadLevel(levelToLoad);

    }
}
