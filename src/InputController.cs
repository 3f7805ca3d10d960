/*
 * Polls Unity input each frame and turns the jump button into Jump, HoldDown and HoldUp events,
 * plus Back, sent to listeners in the order they were added. Awake sets the static instance and
 * loads the saved tap counts, and Start subscribes to game end, where the counts are reported once
 * they reach 200 and then saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour {
	public const string JumpButton = "jump";
	public const string BackButton = "back";

	static InputController instance;
	public static InputController Instance {
		get {
			return instance;
		}
	}

	bool previouslyHeldDown = false;

	const string LeftTapsKey = "LeftTaps";
	const string RightTapsKey = "RightTaps";

	int leftTaps = 0;
	int rightTaps = 0;

	public bool inputEnaled = true;

	LinkedList<IInputListener> inputListeners = new LinkedList<IInputListener>();

	public void AddInputListener(IInputListener listener) {
		inputListeners.AddLast(listener);
	}

	public void RemoveInputListener(IInputListener listener) {
		inputListeners.Remove(listener);
	}

	void Awake() {
		instance = this;
		leftTaps = PlayerPrefs.GetInt(LeftTapsKey, 0);
		rightTaps = PlayerPrefs.GetInt(RightTapsKey, 0);
	}

	void Start() {
		if (GameController.Instance != null) {
			GameController.Instance.onGameEnded += OnGameEnded;
		}
	}

	void Update() {
		if (Input.GetButtonDown(BackButton)) {
			// Back is sent before the inputEnaled check, so it reaches listeners even while input
			// is disabled.
			InputOccured(InputEventType.Back);
		}

		if (!inputEnaled)
			return;

		if (PlatformChecker.PlatformType == PlatformTypes.WebGL || 
			PlatformChecker.PlatformType == PlatformTypes.StandaloneWindows) {
			if (GameController.Instance != null) {
				if (GameController.Instance.state == GameState.Initialized ||
					GameController.Instance.state == GameState.BallAppeared) {
					Vector3 mousePos = Input.mousePosition;
					float rodSizeCoef = 0.424f;
					// For a screen 1000 px high, presses below 424 px and left of about 215 px
					// (424 × 0.507) are dropped before any jump or hold handling.
					float maxHeigt = Screen.height * rodSizeCoef;
					float widthHeightCoef = 0.507f;
					float maxWidth = maxHeigt * widthHeightCoef;
					if (mousePos.x < maxWidth && mousePos.y < maxHeigt)
						return;
				}
			}
		}

		if (Input.GetButtonDown(JumpButton)) {
			TapSideStatistics(Input.mousePosition);
			InputOccured(InputEventType.Jump);
		}

		var holdDown = Input.GetButton(JumpButton);
		// Comparing with last frame's state makes HoldDown fire only on the first held frame and
		// HoldUp only on the first released frame.
		if (!previouslyHeldDown) {
			if (holdDown) {
				InputOccured(InputEventType.HoldDown);
			}
		}

		if (previouslyHeldDown && !holdDown) {
			InputOccured(InputEventType.HoldUp);
		}

		previouslyHeldDown = holdDown;
	}

	void InputOccured(InputEventType type) {
		foreach (var listener in inputListeners) {
			listener.InputOccured(type);
		}
	}

	void OnGameEnded(bool success) {
		if (PlatformChecker.PlatformType == PlatformTypes.MacOSX)
			return;

		// Ties count as right. Below 200 taps the counts carry over to the next game, and on
		// MacOSX they are never saved.
		if (leftTaps + rightTaps >= 200) {
			if (leftTaps > rightTaps) {
				AnalyticsManager.CheckedLogEvent("TapSide_Left");
			} else {
				AnalyticsManager.CheckedLogEvent("TapSide_Right");
			}

			leftTaps = 0;
			rightTaps = 0;
		}

		PlayerPrefs.SetInt(LeftTapsKey, leftTaps);
		PlayerPrefs.SetInt(RightTapsKey, rightTaps);
		PlayerPrefs.Save();
	}

	void TapSideStatistics(Vector2 tapPoint) {
		// Integer division: with a width of 1001 the split is at 500, so x = 500.5 counts as
		// right.
		if (tapPoint.x < Screen.width / 2) {
			leftTaps++;
		} else {
			rightTaps++;
		}
	}
}
