/*
 * Records each press on this object as short or long, where long means held more than 0.4 seconds.
 * When the latest presses end with the 12-entry pattern, it marks the tutorial completed and loads
 * the main menu with the initialStart flag set. Earlier presses do not matter, because only the
 * tail of the history is compared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SuperSecret : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    const float longTreshold = 0.4f;

    float downStartedTime;

    List<bool> presses;

    List<bool> skipPattern;

    public SuperSecret()
    {
        presses = new List<bool>();
        // In the pattern, true means a long press and false a short one.
        List<bool> pattern = new List<bool>();
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(false);
        pattern.Add(true);
        pattern.Add(true);
        pattern.Add(false);
        skipPattern = pattern;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Down");
        downStartedTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("Up " + (Time.time - downStartedTime));
        // The comparison is strict, so a press of exactly 0.4 seconds counts as short.
        presses.Add((Time.time - downStartedTime > longTreshold));
        Check();
    }

    private void Check()
    {
        if (IsTailing(presses, skipPattern))
        {
            // Skip tutorial
            SaveManager.Instance.RegisterTutorialCompleted();

            // Show MainMenu
            Hashtable data = new Hashtable();
            data["initialStart"] = true;
            SceneLoader.LoadLevel((int)Scenes.MainMenu, false, data);
        }
    }

    /// <summary>
    /// Compares from the end: with 15 presses and a 12-entry pattern, i=1 checks presses[14]
    /// against pattern[11], and the last step checks presses[3] against pattern[0]. Fewer presses
    /// than the pattern returns false.
    /// </summary>
    private bool IsTailing(List<bool> presses, List<bool> skipPattern)
    {
        int size = presses.Count;
        int sizeOfSkip = skipPattern.Count;
        if (size < sizeOfSkip)
        {
            return false;
        }
        for (int i = 1; i <= skipPattern.Count; i++)
        {
            if (skipPattern[sizeOfSkip - i] != presses[size - i])
            {
                return false;
            }
        }
        return true;
    }
}
