/*
 * On Rokutv only, clears the ButtonController's switchOtherPanel flag when
 * deselectedSwitchOtherPanelInAtv is set. On other platforms it does nothing.
 */
using UnityEngine;

public class AtvButtonControllerConfiguration : MonoBehaviour 
{
	public bool deselectedSwitchOtherPanelInAtv;
	private ButtonController buttonController;

	void Awake()
	{
		if (PlatformChecker.PlatformType != PlatformTypes.Rokutv) {
			return;
		}

		buttonController = GetComponent<ButtonController>();
		if (deselectedSwitchOtherPanelInAtv && buttonController.switchOtherPanel) {
			buttonController.switchOtherPanel = false;
		}
	}
}
