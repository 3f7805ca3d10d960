/*
 * A voice-type selector button: when it is clicked and interactable, it sends its voice type and
 * index to the controller. The button and ButtonController fall back to components on the same
 * object. On iOS, OnClick is hooked to the button's onClick event instead of the pointer-click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Bamboo.Utils;

public class VoicemakerTypeSelectorPressed : MonoBehaviour, IPointerClickHandler
{
    public VoicemakerController voicemakerController = null;
	public VoiceType voiceType;
	public int buttonIndex;
    public Button button = null;
	public ButtonController buttonController;
	public Image baseImage = null;
	public Image topImage = null;
	

	private void Awake()
	{
		if(button == null)
		{
			button = GetComponent<Button>();
		}

		if(buttonController == null)
		{
			buttonController = GetComponent<ButtonController>();
		}

		if(PlatformChecker.PlatformType == PlatformTypes.IOS)
		{
			button.onClick.AddListener(OnClick);
		}
	}

	void OnClick()
	{
		// The controller locks the selectors while recording or playing. This check makes clicks
		// on them do nothing during that time.
		if(button.interactable)
		{
			voicemakerController.ButtonChangeVoicemakerTypePressed(voiceType, buttonIndex);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(PlatformChecker.PlatformType != PlatformTypes.IOS)
		{
			OnClick();
		}
	}
}
