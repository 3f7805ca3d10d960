/*
 * Plays the Show or Hide animator state with a 0.1 s crossfade; hiding also stops the particle
 * effect.
 */
using UnityEngine;

/// <summary>
/// Makes the Button visible and invisible.
/// </summary>
public class IngameMenuButton : MonoBehaviour
{
    #region Inspector

	private const string ShowState = "Show";
	private const string HideState = "Hide";
	
    public Animator animator;
    public ParticleSystem particles;

    public void Show()
    {
		animator.CrossFade(ShowState, 0.1f);
    }

    public void Hide()
    {
		animator.CrossFade(HideState, 0.1f);

		// The particles field may be left unassigned in the Inspector.
		if (particles != null)
		{
        	particles.Stop();
		}
    }
    #endregion
}
