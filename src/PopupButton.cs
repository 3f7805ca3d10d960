/*
 * Button inside a MessagePopup that reports its own index to the popup on both pointer clicks and
 * submit events, once Initialize has stored the popup and index. It also sets its own colors and
 * label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopupButton : MonoBehaviour, ISubmitHandler, IPointerClickHandler
{
    public Button button;
    public Text text;
    public Image ring;

    MessagePopup parentPopup;
    int buttonNumber;


    /// <summary>
    /// Must be called before any click, or parentPopup is still null when ButtonClicked runs.
    /// </summary>
    public void Initialize(MessagePopup popop, int number)
    {
        parentPopup = popop;
        buttonNumber = number;
    }

    /// <summary>
    /// Starts from Unity's default color block so the other states keep their defaults;
    /// pressedColor also sets the highlight state and the ring tint.
    /// </summary>
    public void SetColor(Color normalColor, Color pressedColor)
    {
        var colors = ColorBlock.defaultColorBlock;
        colors.normalColor = normalColor;
        colors.highlightedColor = pressedColor;
        colors.pressedColor = pressedColor;
        button.colors = colors;
        ring.color = pressedColor;
    }

    public void SetText(string text)
    {
        this.text.text = text;
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ButtonClicked();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ButtonClicked();
    }

    void ButtonClicked()
    {
        parentPopup.ButtonClicked(buttonNumber);
    }
}
