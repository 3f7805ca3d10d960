/*
 * Handles the buttons on a results-screen share panel. Two buttons pass ResultsGui.imagePath_s to
 * Plugin_Miririo.SharePNG, with different boolean arguments, and then log an analytics event. A
 * third button collapses the panel. The panel can also be closed from outside by setting the
 * static issharebuttonscript flag, which the next Update consumes. Closing always sets
 * ResultsGui.isshareclose so the results screen learns of it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using SmartLocalization.Editor;

public class sharebuttonscript : MonoBehaviour {

	/// <summary>
	/// The panel that is scaled shut; it must be assigned in the inspector.
	/// </summary>
	public GameObject sharepic;

	/// <summary>
	/// Static close request shared by every instance; the first instance whose Update runs clears
	/// it and does the closing.
	/// </summary>
	public static bool issharebuttonscript;
    /// <summary>
    /// Set true after the Sharefriend button shares; not read in this file.
    /// </summary>
    public static bool istimeline;

    // Use this for initialization
    void Start () {
		
	}

	// Update is called once per frame
	void Update () {
        if (issharebuttonscript)
        {
            // Cleared before animating so one request triggers one close.
            issharebuttonscript = false;
            // Scaling x and z to 0 over 0.5 seconds with easeInBack collapses the panel; y stays
            // 1.
            sharepic.ScaleTo(new Vector3(0, 1, 0), 0.5f, 0, EaseType.easeInBack);
            ResultsGui.isshareclose = true;
           
        }
    }
    //嵌入脚本，对应的button一定要有colliders
    public void OnMouseDown()
	{

        // The branch depends on the exact GameObject name, so renaming a button in the scene
        // silently disables it.
        if (this.gameObject.name == "Sharetimeline Button")
            {
                Plugin_Miririo plugin = new Plugin_Miririo();
                plugin.SharePNG(ResultsGui.imagePath_s, false);

            // Outside a daily challenge the category is Share; in a daily it is Daily, prefixed
            // Success_ when the state is FinishedSuccess and Fail_ otherwise.
            if (!MainMenuGui.isdaily)
            {
                Plugin_Miririo.Event("Share", "Friend");
            }
            else if (MainMenuGui.isdaily && GameController.Instance.state != GameState.FinishedSuccess)
            {
                Plugin_Miririo.Event("Daily", "Fail_Share_Friend");
            }
            else if (MainMenuGui.isdaily && GameController.Instance.state == GameState.FinishedSuccess)
            {
                Plugin_Miririo.Event("Daily", "Success_Share_Friend");
            }
        }
        else if (this.gameObject.name == "Sharefriend Button")
            {
                Plugin_Miririo plugin = new Plugin_Miririo();
                plugin.SharePNG(ResultsGui.imagePath_s, true);

            if (!MainMenuGui.isdaily)
            {
                Plugin_Miririo.Event("Share", "Timeline");
            }
            else if (MainMenuGui.isdaily && GameController.Instance.state != GameState.FinishedSuccess)
            {
                Plugin_Miririo.Event("Daily", "Fail_Share_Timeline");
            }
            else if (MainMenuGui.isdaily && GameController.Instance.state == GameState.FinishedSuccess)
            {
                Plugin_Miririo.Event("Daily", "Success_Share_Timeline");
            }
            
            istimeline = true;

        }
        else if (this.gameObject.name == "Shareclose Button")
            {
                // Same close as in Update, but done directly and also logged.
                sharepic.ScaleTo(new Vector3(0, 1, 0), 0.5f, 0, EaseType.easeInBack);
                ResultsGui.isshareclose = true;

                Plugin_Miririo.Event("Share", "Close");
            }
	}

}
