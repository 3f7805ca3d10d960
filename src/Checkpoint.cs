/*
 * The marker on a checkpoint tile (Database.checkpointPrefab); Activate plays its "activate"
 * animation when the ball saves the checkpoint there.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Animator animator;

	public void Activate()
	{
		animator.SetTrigger("activate");
	}
}
