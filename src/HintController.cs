/*
 * Rotates localized hints in a label for a given state. ChangeState takes the hint count
 * configured for that state, fetches each line by a key built from the state name and index, and
 * shows the first. Update then shows the next one every speed seconds, wrapping around, but only
 * when switchOn was passed and there are two or more hints. A state with no configured hints logs
 * an error and leaves the label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintController : MonoBehaviour 
{
	public Text hintText;

	private State state;
	private string[] hints;
	private bool switchOn;
	private float speed = 4.0f;
	private float timer;
	private int index;

	public enum State
	{
		None = 0,
		Default,
		SelectOwnedMusic,
		SelectLockedMusic,
		SelectEmptyVoice,
		SelectExistsVoice,
		RecordVoice
	}
	
	private void Update()
	{
		if (timer < Time.time && switchOn)
		{
			timer = Time.time + speed;
			hintText.text = hints[index++];

			if (index >= hints.Length)
				index = 0;
		}
	}

	public void ChangeState(State newState, bool switchOn = true)
	{
		state = newState;
		this.switchOn = switchOn;
		hints = new string[0];
		
		foreach (ConfigDatabase.MusicSelectHint hint in ConfigDatabase.Instance.musicSelectHints)
		{
			if (hint.state == state)
			{
				hints = new string[hint.number];
				for (int i = 0; i < hint.number; i++)
				{
					hints[i] = SmartLocalization.LanguageManager.Instance.GetTextValue("MusicSelect.Voicemaker.Hint." + state + "." + i);
				}
				break;
			}
		}

		if (hints.Length <= 1)
		{
			this.switchOn = false;
		}

		if (hints.Length < 1)
		{
			Logger.LogError("Hiányzó tipp: " + state);
			return;
		}

		hintText.text = hints[0];
		timer = Time.time + speed;
		index = 1;
	}
}
