/*
 * Shown when the next stage pack is not in the game yet: says more stages are coming and shows
 * the stars collected against the stars that pack would need.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ComingSoonPopup : MenuPanel
{
    public Text message;
    public Text starsText;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        int stars = (int)data[PackLockedPopup.starsData];
        int collectedStars = (int)data[PackLockedPopup.collectedStarsData];

        message.text = SmartLocalization.LanguageManager.Instance.GetTextValue("StageSelect.ComingSoonPopup.Message");
        starsText.text = string.Format("{0}/{1}", collectedStars, stars);
    }
}
