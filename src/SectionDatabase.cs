/*
 * Holds the stored section names for each difficulty. DailyChallengeBuilder picks from these lists
 * and loads the sections by name.
 */
using UnityEngine;

public class SectionDatabase : MonoBehaviour 
{
	public string[] easySections;
	public string[] mediumSections;
	public string[] hardSections;

	private static SectionDatabase instance;
	public static SectionDatabase Instance 
	{
		get
		{
			if (object.ReferenceEquals(instance, null)) {				
				instance = FindObjectOfType<SectionDatabase>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
