/*
 * Hooks each Button's click to raise two static events. onClickEvent carries switchOtherPanel
 * unless onlySound is set, and onPlayClickSoundEvent carries soundType when tapSound is set. Every
 * instance that has run Awake listens to onClickEvent. A click with switchOtherPanel true
 * therefore disables all of those buttons after storing each one's interactable flag. A false
 * click or a closed MenuPanel restores the flag. On Windows Store, selection drives a
 * SelectedAnimation; elsewhere the selection is cleared one frame later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class ButtonController : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public bool switchOtherPanel;

    public bool onlySound;
    public SoundType soundType = SoundType.GUI_Tap;
    public bool tapSound = true;

    public static System.Action<SoundType> onPlayClickSoundEvent = (a) => { };
	public static System.Action<bool> onClickEvent = delegate(bool a) {};

    private Button button;
	public bool originalInteractable = true;

    private SelectedAnimation atvSelectedAnimation;

	private void Awake()
    {
	    button = gameObject.GetComponent<Button>();
	    atvSelectedAnimation = GetComponent<SelectedAnimation>();

	    if (button != null)
		{
		    button.onClick.AddListener(OnClick);
	    }

		onClickEvent += OnClicked;
		MenuPanel.OnClosedEvent += OnClosedPanel;
	}

	private void OnClicked(bool switchOtherPanel)
	{
		if (button != null)
		{
			if (switchOtherPanel == true)
			{
				originalInteractable = button.interactable;
				button.interactable = false;
			}
			 else
			{
				button.interactable = originalInteractable;
			}
		}
	}

	private void OnClick()
	{
		if (!onlySound)
		{
			onClickEvent(switchOtherPanel);
		}

        if (tapSound)
		{
			onPlayClickSoundEvent(soundType);
        }
	}

	private void OnClosedPanel()
	{
		if (button != null)
		{
			button.interactable = originalInteractable;
		}
	}

	private void OnDestroy()
	{
		// The events are static, so without unsubscribing they would keep calling this destroyed
		// component.
		onClickEvent -= OnClicked;
		MenuPanel.OnClosedEvent -= OnClosedPanel;
	}

    public void OnSelect(BaseEventData eventData)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.WindowsStore)
        {
            if(atvSelectedAnimation == null)
            {
                atvSelectedAnimation = this.gameObject.AddComponent<SelectedAnimation>();
            }

            atvSelectedAnimation.Activated();
        }
        else
        {
            StartCoroutine(DeselectButton());
        }
    }

    private IEnumerator DeselectButton()
    {
        // Waiting one frame lets the event system finish the selection before it is cleared.
        yield return null;

        EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.WindowsStore)
        {
            if (atvSelectedAnimation != null)
            {
                atvSelectedAnimation.Deactivated();
            }
        }
    }
}
