/*
 * An options-menu entry that shows and hides itself through an Animator's "Appear" bool. On iOS it
 * reports its index to OptionsGui when selected, so Initialize must run before it can be selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Bamboo.Utils;

public class OptionItem : MonoBehaviour, ISelectHandler {

	private int index;

	private OptionsGui optionsGui;

	private int appearParameterHash;

	private Animator animator;

	private void Awake() {
		// The parameter hash is cached once, so Show and Hide do not hash the string on each call.
		appearParameterHash = Animator.StringToHash("Appear");
		animator = GetComponentInChildren<Animator>();
	}

	public void Initialize(OptionsGui optionsGui, int index) {
		this.optionsGui = optionsGui;
		this.index = index;
	}

	public void Show() {
		gameObject.SetActive(true);
		animator.SetBool(appearParameterHash, true);
		
	}

	public void Hide() {
		animator.SetBool(appearParameterHash, false);
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (PlatformChecker.PlatformType == PlatformTypes.IOS) 
		{
			optionsGui.ItemSelected(index);
		}
	}
	
}
