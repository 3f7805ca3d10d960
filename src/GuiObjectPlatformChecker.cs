/*
 * Decides in Awake whether a GUI object is shown and applies the result to activeObject when
 * assigned, or else to this GameObject. A free-checkpoints precondition can force it on or off
 * first, and the activating check wins. Otherwise it is shown when any enabled platform type
 * matches and no disabled type matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiObjectPlatformChecker : MonoBehaviour
{
	public enum PreConditionLogic
	{
		None,
		FreeCheckpointsGranted
	}
	
	public List<EnabledPlatformTypes> enabledPlatformTypes;
	public List<EnabledPlatformTypes> disabledPlatformTypes;
	
	public PreConditionLogic activatePreConditionLogic;
	public PreConditionLogic deactivatePreConditionLogic;
    
    public GameObject activeObject;

	[HideInInspector]
	public bool showGuiObject = true;
	
	#region Funktionen

	void Awake()
	{
		Initialize();
	}

	private void SetActive(bool active)
	{
		showGuiObject = active;
		
		if (activeObject != null)
		{
			activeObject.SetActive(active);
		}
		else
		{
            gameObject.SetActive(active);
		}
	}

	public void Initialize()
	{
		if (IsValidActivePrecondition())
		{
			SetActive(true);
			return;
		}
		
		if (IsValidDeactivePrecondition())
		{
			SetActive(false);
			return;
		}
		
		// With an empty enabled list, showGuiObject keeps its prior value, which is true on the
		// first run, so only the disabled list can hide the object.
		foreach (var platform in enabledPlatformTypes)
		{
			showGuiObject = EnabledPlatformType.ValidPlatform(platform);
			if (showGuiObject)
			{
				break;
			}
		}
		
		foreach (var platform in disabledPlatformTypes)
		{
			// Stops at the first matching disabled type, which leaves the result false.
			showGuiObject &= !EnabledPlatformType.ValidPlatform(platform);
			if (!showGuiObject)
			{
				break;
			}
		}
		
		SetActive(showGuiObject);
	}
	
	private bool IsValidActivePrecondition()
	{
		return activatePreConditionLogic == PreConditionLogic.FreeCheckpointsGranted && SaveManager.Instance.IsFreeCheckpointsGranted();
	}

	private bool IsValidDeactivePrecondition()
	{
		return deactivatePreConditionLogic == PreConditionLogic.FreeCheckpointsGranted && SaveManager.Instance.IsFreeCheckpointsGranted();
	}
	#endregion
}
