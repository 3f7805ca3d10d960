/*
 * Turns a platform back input into a click on the Button on the same object, but does nothing
 * while the waiting blocker is up. While a popup is open in the parent MenuPanel's menu system,
 * only controllers with priority Popup or higher react. With no popup open, any active one reacts.
 * A static timestamp shared by all instances lets at most one back click through per 0.4 seconds
 * of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonController : MonoBehaviour, IInputListener
{
    private const float delay = 0.4f;
    public BackPriority priority = BackPriority.Normal;

    private Button button;
    private MenuPanel panel;
    private static float lastClickTime;

    void Start()
    {
        InputController.Instance.AddInputListener(this);
        button = this.GetComponent<Button>();
        panel = this.GetComponentInParent<MenuPanel>();
    }

    public void InputOccured(InputEventType inputType)
    {
        if (WaitingBlocker.Instance.IsWaiting)
        {
            return;
        }

        bool exists = ExistsPopup();

        if (inputType == InputEventType.Back && button != null && this.gameObject.activeInHierarchy)
        {
            if ((exists && priority >= BackPriority.Popup) || !exists)
            {
                if (Time.unscaledTime >= lastClickTime + delay)
                {
                    // The timestamp advances even when the button is not interactable, so an
                    // ignored press still starts the 0.4 second wait.
                    lastClickTime = Time.unscaledTime;

                    if (button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                }
            }
        }
    }

    private bool ExistsPopup()
    {
        return this.panel.MenuSystem.popupLayer.CurrentlyOpen != null;
    }
}
