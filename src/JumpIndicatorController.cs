/*
 * Spawns short-lived localized "perfect" or "miss" labels at a tile position in the level grid,
 * parented under one controller reached through a static accessor. Awake registers the instance
 * and Start caches both localized strings. SpawnJumpIndicator then instantiates the matching
 * prefab, sets its text and places it in grid coordinates local to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class JumpIndicator : MonoBehaviour {
    public Text text;
}

public class JumpIndicatorController : MonoBehaviour {
    public JumpIndicator perfectJumpPrefab;
    public JumpIndicator missJumpPrefab;

    private string perfectText;
    private string missText;

    private static JumpIndicatorController instance;
    
    public static JumpIndicatorController Instance {
        get {
            // ReferenceEquals bypasses Unity's overloaded null check, so only an unassigned field
            // triggers the scene search; a destroyed controller would still be returned.
            if(object.ReferenceEquals(instance, null)) {
                instance = FindObjectOfType<JumpIndicatorController>();
            }

            return instance;
        }
    }

    void Awake() {
        instance = this;
    }

    void Start() {
        perfectText = LanguageManager.Instance.GetTextValue("Tutorial.Indicator.Perfect");
        missText = LanguageManager.Instance.GetTextValue("Tutorial.Indicator.Miss");
    }

    public void SpawnJumpIndicator(Position position, bool perfect) {
        // Centers the indicator on its column: index 3 with tileWidth 2 gives 3*2 + 1 = 7.
        float worldWidth = position.index * ConfigDatabase.Instance.levelConfig.tileWidth + ConfigDatabase.Instance.levelConfig.tileWidth/2f;
        float worldHeight = position.height * ConfigDatabase.Instance.levelConfig.tileHeight;

        JumpIndicator indicator = null;  
        if(perfect) {
            indicator = Instantiate(perfectJumpPrefab);
        } 
        else {
            indicator = Instantiate(missJumpPrefab);
        }
        
        // The strings are cached in Start, so spawning before Start runs assigns null text.
        indicator.text.text = perfect ? perfectText: missText;
        // Parenting first makes the local position and unit scale below relative to the
        // controller.
        indicator.transform.SetParent(this.transform);
        indicator.transform.localPosition = new Vector3(worldWidth, worldHeight, 0);
        indicator.transform.localScale = Vector3.one;
        Destroy(indicator.gameObject, 2.5f);
    }
}
