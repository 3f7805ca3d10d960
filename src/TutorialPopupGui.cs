/*
 * Shows the instruction popup for a tutorial section. It pauses time while open, spawns the
 * section's animation and localized message, and notifies the calling controller when OK is
 * pressed.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialPopupGui : MenuPanel
{
	public const string TutorialSectionData = "tutorialSection";
	public const string CallbackData = "callback";
	
	public Transform animationSpawner;
	public Text messageText;
	
	private GameGuiController callbackController;
	
	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		
		// A time scale of 0 pauses the game while the popup is open; OnWillClose sets it back to
		// 1.
		Time.timeScale = 0;
		
		// The opening data must hold an int under TutorialSectionData; a missing entry makes this
		// unboxing cast fail.
		int tutorialSection = (int)data[TutorialSectionData];
		
		GameObject animationPrefab = Database.Instance.GetTutorialAnim(tutorialSection);
		GameObject animationObject = Instantiate(animationPrefab);
		animationObject.transform.SetParent(animationSpawner);
		animationObject.transform.localPosition = Vector3.zero;
		animationObject.transform.localScale = Vector3.one;
		
		string messageSmartKey = "Tutorial.Popup.Message." + tutorialSection;
		// On Amazon, the ".TV" variant of the message is used when that key exists; otherwise the
		// normal key is used.
		if (PlatformChecker.PlatformType == PlatformTypes.AMAZON
			&& LanguageManager.Instance.HasKey(messageSmartKey + ".TV"))
		{
			messageSmartKey += ".TV";
		}
		messageText.text = LanguageManager.Instance.GetTextValue(messageSmartKey);
		
		callbackController = data[CallbackData] as GameGuiController;
	}
	
	public override void OnWillClose()
	{
		base.OnWillClose();
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// The popup is closed before the controller is told.
	/// </summary>
	public void ButtonOkPressed()
	{
		menuSystem.popupLayer.CloseCurrent();
		callbackController.PopupClosed();
	}
}
