/*
 * Keeps the EventSystem's current selection sensible as GUI panels, popups, the waiting blocker
 * and app focus come and go, and offers localized popup dialogs. Awake hooks the open and
 * will-close events of both panel layers, and Start hooks the waiting blocker and picks an input
 * module. Each interruption clears the selection and stores what was selected in its own field. On
 * Android the stored object, or the opened panel's InitiallySelected, is selected again; other
 * platforms are left with no selection. Dialogs are built by ShowPopupMessage and shown on the
 * popup layer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class MenuSystem : MonoBehaviour 
{
    public MessagePopup messgePopupPrefab;
    public PanelManager guiLayer;
    public PanelManager popupLayer;

    /// <summary>
    /// Each field holds the selection saved when its kind of interruption began, so a popup during
    /// a blocker or a focus loss during a popup doesn't overwrite another saved value.
    /// </summary>
    private GameObject selectedBeforeWaitingBlocker;
    private GameObject selectedBeforeFocusLost;
    private GameObject selectedBeforePopup;

    

    private void Awake()
    {
        guiLayer.Init(this);
        guiLayer.panelOpened += GuiPanelOpened;
        guiLayer.panelWillClose += GuiPanelWillClose;

        popupLayer.Init(this);
        popupLayer.panelOpened += PopupPanelOpened;
        popupLayer.panelWillClose += PopupPanelWillClose;
    }

    private void Start()
    {
        WaitingBlocker.Instance.onWaitingBlockerShow += OnWaitingBlockerShow;
        WaitingBlocker.Instance.onWaitingBlockerHide += OnWaitingBlockerHide;

        popupLayer.InitPopupLayer();
        SetupInputModules();
    }

    /// <summary>
    /// Android uses the StandaloneInputModule, which needs allowActivationOnMobileDevice to run on
    /// a device, and turns the TouchInputModule off; every other platform does the reverse. It runs
    /// again each time focus returns.
    /// </summary>
    private void SetupInputModules()
    {
        StandaloneInputModule standaloneInputModule = EventSystem.current.GetComponent<StandaloneInputModule>();
        TouchInputModule touchInputModule = EventSystem.current.GetComponent<TouchInputModule>();

        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
        {
            touchInputModule.DeactivateModule();

            standaloneInputModule.allowActivationOnMobileDevice = true;
            standaloneInputModule.ActivateModule();
        }
        else
        {
            touchInputModule.ActivateModule();
            standaloneInputModule.allowActivationOnMobileDevice = false;
            standaloneInputModule.DeactivateModule();
        }
    }

    private void OnWaitingBlockerShow()
    {
        // Nothing stays selected while the blocker is up; the previous object is kept for
        // OnWaitingBlockerHide.
        selectedBeforeWaitingBlocker = EventSystem.current.currentSelectedGameObject;
        EventSystem.current.SetSelectedGameObject(null);
    }

    private void OnWaitingBlockerHide()
    {
        // Only Android restores the saved object; elsewhere the selection stays null after the
        // blocker hides.
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
        {
            EventSystem.current.SetSelectedGameObject(selectedBeforeWaitingBlocker);
        }
    }

    private void GuiPanelOpened(MenuPanel panel)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
        {
            EventSystem.current.SetSelectedGameObject(panel.InitiallySelected);
        }
    }

    private void GuiPanelWillClose(MenuPanel panel)
    {
        // Cleared on every platform so no control of the closing panel stays selected;
        // GuiPanelOpened picks the next one on Android.
        EventSystem.current.SetSelectedGameObject(null);
    }

    private void PopupPanelOpened(MenuPanel panel)
    {
        // Saved on every platform but only used on Android when the popup closes.
        selectedBeforePopup = EventSystem.current.currentSelectedGameObject;

        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
        {
            EventSystem.current.SetSelectedGameObject(panel.InitiallySelected);
        }
    }

    private void PopupPanelWillClose(MenuPanel panel)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
        {
            // Clearing first makes the restore a real change of selection, so selection events
            // fire again even if the saved object is still the current one.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(selectedBeforePopup);
            // As a second chance, if nothing is selected 0.8 s later, or the selected object is
            // inactive in the hierarchy, the saved object is selected again.
            StartCoroutine(CheckForDisappearedSelection(selectedBeforePopup, 0.8f));
        }
    }

    IEnumerator CheckForDisappearedSelection(GameObject shouldSelected, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(shouldSelected);
        }
    }

    /// <summary>
    /// Losing focus saves and clears the selection; regaining it re-applies the input modules and,
    /// on Android only, restores the saved object.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        Logger.Log("Menusystem OnApplicationFocus: " + focus);
        Logger.Log("CurrentlySelected: " + EventSystem.current.currentSelectedGameObject);

        if (!focus)
        {
            selectedBeforeFocusLost = EventSystem.current.currentSelectedGameObject;
            EventSystem.current.SetSelectedGameObject(null);
            Logger.Log("Focus Lost, saved selected: " + selectedBeforeFocusLost);
        }
        else
        {
            SetupInputModules();

            if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
            {
                EventSystem.current.SetSelectedGameObject(selectedBeforeFocusLost);
            }
            Logger.Log("Focus Gained, restore selected: " + selectedBeforeFocusLost);
        }
    }

    public void ShowPopupMessage(MessagePopup.IconType icon, string message, int maxButtons, Color[] ButtonColors, string[] buttonTexts, System.Action<int> onButtonPressed)
    {
        // The popup gets all its settings as one MessageData stored in a Hashtable under the key
        // messageData; the shown callers pass color and text arrays with maxButtons entries each.
        Hashtable data = new Hashtable();
        MessagePopup.MessageData messageData = new MessagePopup.MessageData();
        messageData.icon = icon;
        messageData.message = message;
        messageData.maxButtons = maxButtons;
        messageData.buttonColors = ButtonColors;
        messageData.buttonTexts = buttonTexts;
        messageData.onButtonPressed = onButtonPressed;

        data["messageData"] = messageData;
        popupLayer.OpenPanel(messgePopupPrefab, data);
    }

    public void ShowNoConnectionDialog()
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.NoInternet.Message");
        string ok = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        
        // The button index is ignored; the single OK button just closes the current popup.
        ShowPopupMessage(MessagePopup.IconType.Alert, message, 1, new Color[1] { Color.green }, new string[1] { ok }, (button) =>
        {
            popupLayer.CloseCurrent();
        });
    }

    public void ShowRateItDialog()
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Rate.Message");
        string rate = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Rate.RateNow");
        string later = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Rate.RemindLater");
        string noThanks = SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Rate.DontAsk");
        // Store page opened by the first button.
        string ratingLInk = "https://play.google.com/store/apps/details?id=com.example.game";
        ShowPopupMessage(MessagePopup.IconType.Message, message, 3, new Color[]
        {
                Color.green,
                Color.yellow,
                Color.red
        }, new string[]
        {
                rate, later, noThanks
        }, (index) =>
        {
            // The index follows the button arrays: 0 suppresses future prompts, closes, then opens
            // the store page; 1 clears suppression; 2 suppresses. Any other index only closes the
            // popup.
            switch (index)
            {
                case 0:
                    SaveManager.Instance.SetRateItSuppressed(true);
                    popupLayer.CloseCurrent();
                    Application.OpenURL(ratingLInk);
                    break;
                case 1:
                    SaveManager.Instance.SetRateItSuppressed(false);
                    popupLayer.CloseCurrent();
                    break;
                case 2:
                    SaveManager.Instance.SetRateItSuppressed(true);
                    popupLayer.CloseCurrent();
                    break;
                default:
                    popupLayer.CloseCurrent();
                    break;
            }
        });
    }
}
