/*
 * Fires animator triggers for a machine's entry and skip animations; StartMachineController reads
 * its drop duration.
 */
using UnityEngine;

public class StartMachine : MonoBehaviour {
	public Animator animator;
	public float dropAnimationTime;

	public void ComeInFull() {
		animator.SetTrigger ("comein_full");
	}

	public void ComeInEmpty() {
		animator.SetTrigger ("comein_empty");
	}

	public void SkipIntroAnim() {
		animator.SetTrigger ("skip");
	}
}
