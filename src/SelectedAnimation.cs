/*
 * Pulses a selected UI element on Rokutv. It moves the element's direct children under a generated
 * Root child and scales Root along a curve loaded from Resources. A static field holds the one
 * active instance: Activated waits a frame, deactivates the previous instance and takes over, and
 * Deactivated restores the scale and moves the children back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class SelectedAnimation : MonoBehaviour {

	private static string rootObjectName = "Root";
	private bool selected = false;
	private float timer;
	private AnimationCurve curve;
	private GameObject rootGameObject;

	private static SelectedAnimation selectedAnimation;

	void Awake()
	{
		RectTransform childRectTransform = null;

		// With exactly one child, Root copies that child's anchored position. Otherwise Root stays
		// at zero.
		if (transform.childCount == 1)
		{
			childRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
		}

		rootGameObject = new GameObject(rootObjectName);
		rootGameObject.transform.parent = transform;
		rootGameObject.transform.localPosition = Vector3.zero;
		RectTransform rootRect = rootGameObject.AddComponent<RectTransform>();
		if (childRectTransform != null) {
			rootRect.anchoredPosition = childRectTransform.anchoredPosition;
		}

		AndroidTvAnimationCurve configuration = Resources.Load<AndroidTvAnimationCurve>("Android TV Animation Curve");
		if (configuration != null){
			curve = configuration.androidTvAnimationCurve;
		}
	}
	
	void Update ()
	{
		if (selected) {
			if (PlatformChecker.PlatformType == PlatformTypes.Rokutv) {
				float time = Time.unscaledTime - timer;
				// The curve value is added to 1 on x and y, so 0.1 gives a scale of 1.1. The timer
				// restarts after each second, so only the first second of the curve loops.
				Vector3 scale = Vector3.one + new Vector3(curve.Evaluate(time), curve.Evaluate(time), 1);
				scale.z = 1;
				rootGameObject.transform.localScale = scale;
				if (time >= 1.0f) {
					timer = Time.unscaledTime;
				}

				if (selectedAnimation != this) {
					Deactivated();
				}

			}
		}
	}

	private void SetParent(GameObject oldParent, GameObject newParent){
		foreach(Transform child in oldParent.GetComponentsInChildren<Transform>()){
			// GetComponentsInChildren returns the object itself and all its descendants, so this
			// check keeps only direct children and never moves Root. Local scale is restored after
			// each move.
			if (!child.name.Equals(rootObjectName) && child.parent == oldParent.transform) {
				Vector3 localScale = child.localScale;
				child.SetParent(newParent.transform);
				child.localScale = localScale;
			}
		}
	}

	public void Activated()
	{
		StartCoroutine(Active());
	}

	private IEnumerator Active()
	{
		yield return null;
		if (selectedAnimation != null) {
			selectedAnimation.Deactivated();
		}

		selectedAnimation = this;

		SetParent(gameObject, rootGameObject);

		timer = Time.unscaledTime;
		selected = true;
	}

	public void Deactivated()
	{
		selected = false;
		rootGameObject.transform.localScale = Vector3.one;

		SetParent(rootGameObject, gameObject);

		selectedAnimation = null;
	}

}
