/*
 * The message popup MenuSystem.ShowPopupMessage opens: an icon, a message and up to as many buttons
 * as it has, each with its colour and text. A pressed button's number goes to the caller's
 * callback; the caller closes the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MenuPanel
{
    public enum IconType
    {
        Info,
        Alert,
        Message,
        Coins,
        Question
    }

    public class MessageData
    {
        public IconType icon;
        public string message;
        public int maxButtons;
        public Color[] buttonColors;
        public string[] buttonTexts;
        public System.Action<int> onButtonPressed;
    }

    public Text messageText;
    // One per IconType, in its order.
    public GameObject[] icons;
    public PopupButton[] buttons;

    MessageData messageData;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        messageData = (MessageData)data["messageData"];
        messageText.text = messageData.message;

        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].SetActive(i == (int)messageData.icon);
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            bool used = i < messageData.maxButtons;
            buttons[i].gameObject.SetActive(used);
            if (used)
            {
                Color color = messageData.buttonColors[i];
                buttons[i].Initialize(this, i);
                buttons[i].SetColor(color, new Color(color.r * 0.8f, color.g * 0.8f, color.b * 0.8f, color.a));
                buttons[i].SetText(messageData.buttonTexts[i]);
            }
        }
    }

    public void ButtonClicked(int number)
    {
        messageData.onButtonPressed(number);
    }
}
