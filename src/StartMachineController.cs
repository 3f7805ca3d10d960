/*
 * Spawns animated machines at the level's start and end positions, and plays an empty-machine
 * entry wherever the ball finishes. Initialize must run first: it creates the start machine that
 * DropAnimationTime and the drop calls use, and it subscribes to GameController's ball-finished
 * event.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartMachineController : MonoBehaviour {
	public StartMachine machinePrefab;

	private StartMachine startMachine;
	/// <summary>
	/// Keyed by end position, so the ball's finishing position can look up its machine directly.
	/// </summary>
	private Dictionary<Position, StartMachine> endMachines = new Dictionary<Position, StartMachine>();

	public float DropAnimationTime {
		get { 
			return startMachine.dropAnimationTime;
		}
	}

	public void Initialize() {
		float x = GameController.Instance.levelController.level.data.startPosition.index;
		int y = GameController.Instance.levelController.level.data.startPosition.height;
		startMachine = SpawnMachine (x, y);

		foreach (var endPosition in GameController.Instance.levelController.level.data.endPositions) {
			StartMachine endMachine = SpawnMachine (endPosition.index, endPosition.height);
			// Add throws if two end positions are equal.
			endMachines.Add (endPosition, endMachine);
		}

		GameController.Instance.onBallFinished += OnBallFinished;
	}

	public void DropDownBall(bool skipIntroAnim) {
		startMachine.ComeInFull ();
		if (skipIntroAnim) {
			SkipIntroAnim ();
		}
	}

	public void SkipIntroAnim() {
		startMachine.SkipIntroAnim ();
	}

	/// <summary>
	/// A finish at a position with no prepared machine spawns one on the spot; that machine is not
	/// added to the dictionary.
	/// </summary>
	private void OnBallFinished() {
		StartMachine endMachine = null;
		if (endMachines.TryGetValue (GameController.Instance.ballController.ball.GetPosition (), out endMachine)) {
			endMachine.ComeInEmpty ();
		} else {
			endMachine = SpawnMachine (GameController.Instance.ballController.ball.GetPosition ().index, GameController.Instance.ballController.ball.GetPosition ().height);
			endMachine.ComeInEmpty ();
		}
	}

	/// <summary>
	/// Tile coordinates become world coordinates. Example: index 3 with tile width 2 gives x 6; z
	/// is always 0.
	/// </summary>
	private StartMachine SpawnMachine(float rootIndex, int rootHeight) {
		StartMachine machine = Instantiate (machinePrefab);
		machine.transform.SetParent (transform);
		machine.transform.localScale = Vector3.one;
		float width = ConfigDatabase.Instance.levelConfig.tileWidth;
		float height = ConfigDatabase.Instance.levelConfig.tileHeight;

		float x = rootIndex * width;
		float y = rootHeight * height;

		machine.transform.position = new Vector3 (x, y, 0);

		return machine;
	}
}
