/*
 * Tells the player how many coins they lack ("difference"), and for what when the caller says
 * ("Something"). From it the player goes to the store, or back (ButtonCloseCurrentPopup).
 * "EnableBackground" shows its own background behind it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughCoinsPopup : MenuPanel
{
    public const string DifferenceData = "difference";
    public const string SomethingData = "Something";
    public const string EnableBackgroundData = "EnableBackground";

    public Text messageText;
    public GameObject background;
    public StoreGui storePanel;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        int difference = (int)data[DifferenceData];
        string something = data.ContainsKey(SomethingData) ? (string)data[SomethingData] : string.Empty;
        messageText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.NotEnoughCoins.Message"), difference, something);

        background.SetActive(data.ContainsKey(EnableBackgroundData) && (bool)data[EnableBackgroundData]);
    }

    public void ButtonStorePressed()
    {
        menuSystem.popupLayer.CloseCurrent();
        menuSystem.guiLayer.OpenPanel(storePanel);
    }
}
