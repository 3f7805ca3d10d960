/*
 * Sends VoicemakerController this button's actionType one frame after a click. A static clicked
 * flag shared by every instance is set before the first yield and held until 0.3 s after the
 * action. On Android a tap can reach OnClick through both onClick and OnPointerClick, and the flag
 * drops the second call. Non-interactable buttons are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VoicemakerButtonPressed : MonoBehaviour, IPointerClickHandler 
{
	public VoicemakerController voicemakerController;

	public VoicemakerController.ActionType actionType;

	private Button button;

	private static bool clicked;

	private void Awake()
	{
		button = GetComponent<Button>();
		if (PlatformChecker.PlatformType == PlatformTypes.ANDROID)
		{
			button.onClick.AddListener(OnClick);
		}
	}

	private IEnumerator Click()
	{
		clicked = true;
		yield return null;
		this.voicemakerController.ButtonPressed(this.actionType);
        yield return new WaitForSeconds(0.3f);
		clicked = false;
	}

	private void OnClick()
	{
		if (clicked)
		{
			return;
		}
		if (!this.button.interactable)
		{
			return;
		}
		StartCoroutine(Click());
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnClick();
	}
}
