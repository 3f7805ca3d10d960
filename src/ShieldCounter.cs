/*
 * Listens for GameController's shield-used event, then plays the break sound and spawns a random
 * break effect under this object, drawn behind its siblings. It subscribes in Awake and
 * unsubscribes in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShieldCounter : MonoBehaviour
{
    private ParticleSystem particle;
    private Animator animator;
    public Image shieldImage;
    public Text shieldText;
	public List<ShieldBreak> shieldBreakPrefab = new List<ShieldBreak>();
	private void Awake()
	{
		GameController.Instance.onShieldUsed += OnShieldUsed;
	}
	
	void OnShieldUsed()
	{
        FindObjectOfType<AudioEvents>().player.Play(SoundType.Shield_break);

        // Integer Range excludes Count, so every prefab index can be picked, and the list must not
        // be empty.
        int randomIndex = Mathf.RoundToInt(UnityEngine.Random.Range(0, shieldBreakPrefab.Count));
        ShieldBreak shieldBreak = Instantiate(shieldBreakPrefab[randomIndex]);
        shieldBreak.transform.SetParent(this.transform, false);
        shieldBreak.transform.SetAsFirstSibling();
    }

	void OnDestroy()
	{
		GameController.Instance.onShieldUsed -= OnShieldUsed;
    }
}
