/*
 * Drives an Animator by enum name: SetState plays the state named after a MachineAnimationState
 * member, and SetTrigger sets the trigger named after a MachineAnimationTrigger member, so every
 * member must match an Animator name exactly.
 */
using UnityEngine;

public class CharacterSelectMachine : MonoBehaviour
{
	public Animator animator;
    public float dropStartAnimationTime;
	public float dropEndAnimationTime;

	public enum MachineAnimationState
	{
		kinnt,
		bejovetel,
		fortyogas,
		lecsoppen,
		ures,
		bejovetel_ures,
		felszippant,
		fortyogas_finish,
		kimenetel
	};

	public enum MachineAnimationTrigger
	{
		comein_full,
		comein_empty,
		skip,
		csopp
	};

	private void Awake()
	{
		this.SetTrigger(MachineAnimationTrigger.csopp);
	}

	public void SetState(MachineAnimationState state)
	{
		this.animator.Play(state.ToString());
	}

	public void SetTrigger(MachineAnimationTrigger trigger)
	{
		this.animator.SetTrigger(trigger.ToString());
	}
}
