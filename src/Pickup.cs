/*
 * PickupData is the cloneable description of a pickup: its type and whether it has been collected.
 * Pickup is the scene object that shows it, hides its particle effect until collected, and swaps
 * its graphics for the particle effect in DoPickup.
 */
using UnityEngine;

public class PickupData : ICloneableClass
{
	public PickupType type;
	public bool isPickedUp;

	public PickupData(PickupType type)
	{
		this.type = type;
        this.isPickedUp = false;
	}

	/// <summary>
	/// Leaves type at its enum default and isPickedUp false.
	/// </summary>
	public PickupData()
	{
	}

	public PickupData CreateClone()
	{
		// Casts the copy made by Clone, which goes through ClassCloneCreator.
		return (PickupData)this.Clone();
	}

	public object Clone()
	{
		return ClassCloneCreator.Clone<PickupData>(this);
	}
}

public class Pickup : MonoBehaviour
{
	public GameObject pickupGraphics;
	public GameObject pickupParticle;
	public PickupData data;
    public Animator animator;

    void Awake()
    {
        this.pickupParticle.SetActive(false);
    }

    void Start()
    {
        // The animator is left as set in the scene when it is missing or no QualityManager exists.
        if (this.animator != null && QualityManager.Instance != null)
        {
            this.animator.enabled = QualityManager.Instance.GetQuality().animatePickups;
        }
    }

    public void DoPickup()
    {
		this.pickupParticle.SetActive(true);
        this.pickupGraphics.SetActive(false);
    }
}
