/*
 * A character of Database.characterEntries: the Resources name of its ball sprite, which the ball,
 * the character select and the slot machine load.
 */
using UnityEngine;

public class CharacterConfig : MonoBehaviour
{
	public string spriteResourceName;
}
