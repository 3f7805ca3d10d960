/*
 * Popup announcing an unlocked level pack: it shows the pack name from the open data, then either
 * hides the star-related objects when the WithoutStarsData key is present, or counts the star
 * label up to the needed stars over one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PackUnlockedPopup : MenuPanel
{
    public const string NeededStarsData     = "neededStars";
    public const string LevelPackNameData   = "levelPackName";
    public const string WithoutStarsData    = "withoutStars";

    public Text starsText;
    public Text packNameText;

    public GameObject[] hideIfWithoutStars;

    #region MenuPanel

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        int neededStars = (int)data[NeededStarsData];
        string levelpackName = (string)data[LevelPackNameData];
        packNameText.text = levelpackName;

        // Only the presence of the key matters; its value is never read.
        if (data.ContainsKey(WithoutStarsData))
        {
            for (int i = 0; i < hideIfWithoutStars.Length; ++i)
            {
                hideIfWithoutStars[i].gameObject.SetActive(false);
            }
        }
        else
        {
            StartCoroutine(RollUpStarsCoroutine(neededStars, 1f));
        }
    }

    #endregion

    IEnumerator RollUpStarsCoroutine(int stars, float seconds)
    {
        // The delay per step is seconds divided by stars, e.g. 20 stars over 1 second waits 0.05 s
        // per step and shows 0/20 through 20/20, which is 21 updates.
        float delay = seconds / stars;
        int current = 0;

        while (current <= stars)
        {
            starsText.text = string.Format("{0}/{1}", current, stars);
            current++;
            yield return new WaitForSeconds(delay);
        }
    }
}
