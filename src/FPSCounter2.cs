/*
 * Shows the current frame rate and the lowest frame rate seen within each update interval, colored
 * red below 30, yellow below 60 and green otherwise. Each frame computes fps as 1 / deltaTime.
 * When the interval runs out, the minimum restarts at the current frame's value.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class FpsCounter2 : MonoBehaviour
{
    // How often the FPS counter turns over. Every second, by default.
    private float updateInterval = 1f;
public Text fpsText;
public Text minText;
 
    // The time left in the current period.
    private float timeLeft;
 
   private float minFps;
 
    void Start()
    {
timeLeft = updateInterval;
    // Starting at 120 means the first frame below 120 fps replaces it.
    minFps = 120;
    }
 
    void Update()
    {
        float deltaTime = UnityEngine.Time.deltaTime;
        // Based on a single frame: a deltaTime of 0.025 gives 40 fps, shown in yellow.
        float fps = 1.0f / deltaTime;

        // And also for the session long minimum.

        UpdateText("FPS:", fps, fpsText);

        if (fps < minFps)
        {
            minFps = fps;
        }

        UpdateText("min:", minFps, minText);
        
        timeLeft -= deltaTime;

        if (timeLeft <= 0f)
        {
            // Restarting here makes the min text cover roughly the last updateInterval seconds.
            minFps = fps;
            timeLeft = updateInterval;
        }
    }

    void UpdateText(string prefix, float fps, UnityEngine.UI.Text text)
    {
        text.text = string.Format("{0} {1:F2}", prefix, fps);

        if (fps < 30)
        {
            text.color = Color.red;
        }
        else if (fps < 60)
        {
            text.color = Color.yellow;
        }
        else
        {
            text.color = Color.green;
        }
    }
}
