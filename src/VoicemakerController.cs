/*
 * Records, saves, plays back and deletes one short voice clip per voice type, and keeps the
 * buttons, hints and animations in step with that work. Button presses go through ButtonPressed.
 * It starts the record or play coroutines, and each of those finishes by sending Stop back into
 * ButtonPressed. Stop ends the microphone and the audio, saves a fresh recording and plays it
 * back, and unlocks the buttons. The shared state field decides whether Play or Record starts new
 * work or acts as Stop. SaveManager's ExistsVoiceMakers list is kept in line with the WAV files
 * under persistentDataPath/Voice/, and RefreshGUI colours every button from that list.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Logger = Tools.Logger;
using System;
using SmartLocalization;

public class VoicemakerController : MonoBehaviour
{
	public enum State
	{
		NullClip,
		Recording,
		Playing,
		Stopped,
		Deleted,
		Wait
	}

	public enum ActionType
	{
		None,
		Play,
		Stop,
		Record,
		Delete
	}
	
	public const float	           minPitchValue = 0.5f;
	public const float             maxPitchValue = 3f;
    /// <summary>
    /// Starts as an empty handler, so Save can invoke it even when nothing has subscribed.
    /// </summary>
    public static Action<VoiceType> onSavedVoice = (a) => { };

	private string            path = string.Empty;
	private string        fileName = string.Empty;
	/// <summary>
	/// Seconds of recording. It is replaced by the entry's clipSize whenever a voice type is
	/// selected.
	/// </summary>
	private float            clipSize = 5f;
	private float             silence = 0.015f;
	private float            volumeUp = 3;

	public VoiceType       voiceType = VoiceType.Salute;
	public AudioSource        audioSource = null;
	public MusicSelectGui     guiController = null;
	public Text                     nameText = null;
	public Image removeButtonBaseImage;

	public VoiceMakerChangeButtonIcon recordIcons = null;
	public VoiceMakerChangeButtonIcon   playIcons = null;

	public VoicemakerWaveAnimator waveAnimator = null;

	public WaveSlideAnimationController slideAnimationController = null;

	public HintController hintController = null;

	public Button                     playButton = null;
	public ButtonController     playButtonController = null;
	public Button                   removeButton = null;
	public ButtonController   removeButtonController = null;
	public Button                   recordButton = null;
	public ButtonController   recordButtonController = null;

	public Image recordTopImage;
	public Image   playTopImage;
	public Image removeTopImage;
	public Image[] exitsVoiceImage = null;

	/// <summary>
	/// Fallback timer. Every action except Stop restarts it, and after twice the clip length it
	/// forces Stop.
	/// </summary>
	private   Coroutine autoCheckButtonsCouroutine = null;
	private   AudioClip audioClip = null;
	public    VoicemakerTypeSelectorPressed[] selectorButtons = null;
	private   State                 state = State.NullClip;
	private	  int				  buttonIndex = 0;
	[HideInInspector]public	int	   recordNumber = 0;
	/// <summary>
	/// Voice types saved since this component was last enabled. OnEnable starts it empty again.
	/// </summary>
	[HideInInspector]public HashSet<VoiceType> overrideVoices;

	public InputField debugVolumeInputField = null;
	public InputField debugSilenceValueInputField = null;

	private void Awake()
	{
		debugVolumeInputField.text        = volumeUp.ToString();
		debugSilenceValueInputField.text  = silence.ToString();
		// The handler goes on a static event, so OnDestroy must remove it or the event keeps
		// calling a destroyed controller.
		MusicSelectGui.onOpenedMusicSelectGUI += OnOpened;
	}

	private void OnDestroy()
	{
		MusicSelectGui.onOpenedMusicSelectGUI -= OnOpened;
	}
	void OnEnable()
	{
		recordNumber = 0;
		overrideVoices = new HashSet<VoiceType>();
	}

	void OnOpened()
	{
		CkeckVoiceFiles();
	}

	void StartAutoCheckButtons()
	{
		if(autoCheckButtonsCouroutine != null)
		{
			StopCoroutine(autoCheckButtonsCouroutine);
		}
		autoCheckButtonsCouroutine = StartCoroutine(AutoCheckButtons());
	}

	IEnumerator AutoCheckButtons()
	{
		// With a clip size of 5, Stop is forced after 10 seconds if playback or recording has not
		// ended it first.
		yield return new WaitForSeconds(AudioDatabase.Instance.GetAudioData(voiceType).clipSize * 2);
		ButtonPressed(ActionType.Stop);
	}
	IEnumerator PlayVoice()
	{
		AudioDatabase.VoiceEntry   entry = null;
		WWW   www = null;
		try
		{
			entry = AudioDatabase.Instance.GetAudioData(voiceType);
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}

		// Because of this yield, when Stop starts playback right after a recording, the lock and
		// the Playing state arrive one frame later, after Stop has unlocked the buttons and set
		// Stopped.
		yield return null;

		try
		{
			LockButtons(true, ActionType.Play);
			state = State.Playing;
			www = new WWW("file:///" + path + fileName);
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
		if(www != null)
		{
			yield return www;
		}
		try
		{
			audioClip = www.GetAudioClip(false, false, AudioType.WAV);
			audioSource.clip = audioClip;
			// The pitch is drawn at random from the entry's range on each playback. A higher pitch
			// shortens playback: a 2-second clip at pitch 2 lasts 1 second, which is the length
			// the slider and the wait below use.
			audioSource.pitch = UnityEngine.Random.Range(entry.minPitch, entry.maxPitch);
			slideAnimationController.StartPlayAndRecordAnimation(Time.time, (audioClip.length * (1f / audioSource.pitch)));
			audioSource.Play();
			www.Dispose();
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}

		// Sends Stop once playback ends. Stop's StopAllCoroutines then also ends this coroutine.
		yield return new WaitForSeconds(audioClip.length * (1f / audioSource.pitch));
		ButtonPressed(ActionType.Stop);
	}

	IEnumerator RecordVoice()
	{
		yield return null;
		try
		{
			recordNumber++;
			LockButtons(true, ActionType.Record);
			audioSource.pitch = 1f;
			state = State.Recording;

			hintController.ChangeState(HintController.State.RecordVoice, true);
			// RefreshGUI ends with FullSlider, which stops the slider coroutines, so it must run
			// before the slide animation starts on the next line.
			RefreshGUI(true);
			// The slider runs inside the recording window: for a 5-second clip it moves from 0.3 s
			// to 4.7 s.
			slideAnimationController.StartPlayAndRecordAnimation(Time.time + 0.3f, clipSize - 0.6f);
			// Uses the default device with a non-looping buffer of (int)clipSize + 2 seconds at
			// 48000 Hz, which is 7 seconds for a 5-second clip. The wait below stops it at
			// clipSize.
			audioClip = Microphone.Start(null, false, (int)clipSize + 2, 48000);
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
		yield return new WaitForSeconds(clipSize);
		ButtonPressed(ActionType.Stop);
	}

	/// <summary>
	/// Play locks the record button and switches the play icon. Any other action locks the play
	/// button and switches the record icon. The remove button and the selectors are locked either
	/// way. Callers unlock with both Play and Record so that both buttons come back.
	/// </summary>
	void LockButtons(bool locked, ActionType action)
	{
		bool isPlay = (action == ActionType.Play);
		try
		{
			removeButton.interactable = removeButtonController.originalInteractable = !locked;
			removeTopImage.color = Database.Instance.GetColor(((locked) ? ColorType.ButtonVoiceMakerGray:ColorType.ButtonVoiceMakerRed));
			for(int i = 0; i < selectorButtons.Length; i++)
			{
				if(locked)
				{
					selectorButtons[i].topImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGray);
				}
				else
				{
					// Matches the selector's own buttonIndex field, not its position in the array.
					if(buttonIndex == selectorButtons[i].buttonIndex)
					{
						selectorButtons[i].topImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGreen);
					}
					else
					{
						selectorButtons[i].topImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);
					}
				}
				selectorButtons[i].button.interactable = !locked;
				selectorButtons[i].buttonController.originalInteractable = !locked;
			}
			if(isPlay)
			{
				recordButton.interactable = !locked;
				recordButtonController.originalInteractable = !locked;
				playIcons.ChangeIcon((locked) ? 1:0);
			}
			else
			{
				playButton.interactable = !locked;
				playButtonController.originalInteractable = !locked;
				recordIcons.ChangeIcon((locked) ? 1:0);
			}
			if(locked)
			{
				waveAnimator.PlayAnimation();
				if(isPlay)
				{
					recordTopImage.color = Database.Instance.GetColor(ColorType.ButtonInactive);

				}
				else
				{
					playTopImage.color = Database.Instance.GetColor(ColorType.ButtonInactive);
				}
			}
			else
			{
				slideAnimationController.FullSlider();
				waveAnimator.StopAnimation();
				recordIcons.ChangeIcon(0);
				playIcons.ChangeIcon(0);
				if(isPlay)
				{
					recordTopImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);					
				}
				else
				{
					playTopImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);
				}
				// Runs last, so the enabled state that depends on the file wins: with no saved
				// clip, play and remove end up disabled again.
				RefreshGUI(false);
			}
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}

	void Delete()
	{
		try
		{
			LockButtons(false, ActionType.Play);
			LockButtons(false, ActionType.Record);
			ButtonPressed(ActionType.Stop);
			state = State.Deleted;
			audioClip = null;
			if(ExitsVoice(voiceType))
			{
				// Remove returns true while a match is still there, so the empty loop removes
				// every duplicate entry for this type.
				while(SaveManager.Instance.ExistsVoiceMakers.Remove(voiceType))
				{

				}
			}
			File.Delete(path + fileName);
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
		// Outside the try, so the buttons are refreshed even if deleting the file throws.
		RefreshGUI();
	}

    void Save()
	{
		try
		{
			
			// The last argument is 2 when the voice type's name contains "Jump" and 4 otherwise.
			SavWav.Save(fileName, audioClip, path, (!voiceType.ToString().Contains("Jump") ? 4:2));
			if(!overrideVoices.Contains(voiceType))
			{
				overrideVoices.Add(voiceType);
			}
			SaveConfig();
			RefreshGUI();
            onSavedVoice(voiceType);
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}

	/// <summary>
	/// Runs when the music-select screen opens. For every VoiceType it removes list entries that
	/// have no file and adds entries for files that are not listed.
	/// </summary>
	void CkeckVoiceFiles()
	{
		try
		{
			if(SaveManager.Instance == null)
			{
				return;
			}
			
			var fileDirPath = Application.persistentDataPath + "/Voice/";
			
			foreach (VoiceType voiceType in Enum.GetValues (typeof(VoiceType))) 
			{
				string fileName = voiceType.ToString() + ".wav";
				if(!File.Exists(fileDirPath + fileName) && ExitsVoice(voiceType))
				{
					while(SaveManager.Instance.ExistsVoiceMakers.Remove(voiceType))
					{
						
					}
				}
				else if(File.Exists(fileDirPath + fileName) && !ExitsVoice(voiceType))
				{
					SaveManager.Instance.ExistsVoiceMakers.Add(voiceType);
				}
			}
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}
	bool ExitsVoice(VoiceType type)
	{
		// False when SaveManager or its list is absent. Callers then treat the voice as not
		// recorded.
		return SaveManager.Instance != null && SaveManager.Instance.ExistsVoiceMakers != null && SaveManager.Instance.ExistsVoiceMakers.Contains(type);
	}
	/// <summary>
	/// Adds the current voice type to ExistsVoiceMakers once its WAV exists on disk. Nothing is
	/// added if the write did not produce a file.
	/// </summary>
	void SaveConfig()
	{
		try
		{

			if(!File.Exists(path + fileName))
			{
				return;
			}
			bool saved = false;

			foreach(VoiceType voiceType in SaveManager.Instance.ExistsVoiceMakers)
			{
				if(voiceType == this.voiceType)
				{
					saved = true;
					break;
				}
			}
			if(!saved)
			{
				SaveManager.Instance.ExistsVoiceMakers.Add(this.voiceType);
			}
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}

	/// <summary>
	/// With overrideExists true, as during recording, the indicator images are shown as if a clip
	/// exists. The play and remove buttons and the hint are left to LockButtons.
	/// </summary>
	public void RefreshGUI(bool overrideExists = false)
	{
		try
		{
			for(int i = 0; i < selectorButtons.Length; i++)
			{
				if(ExitsVoice(selectorButtons[i].voiceType))
				{
					selectorButtons[i].baseImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGreen);
					// The tap sound is turned off on selectors that already have a clip, which
					// play automatically when chosen.
					selectorButtons[i].buttonController.tapSound = false;
				}
				else
				{
					selectorButtons[i].baseImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGray);
					selectorButtons[i].buttonController.tapSound = true;
				}
			}

			if(ExitsVoice(voiceType) || overrideExists)
			{
				if(!overrideExists)
				{
					removeButtonBaseImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerRed);
					playButton.interactable = playButtonController.originalInteractable = true;
					removeButton.interactable = removeButtonController.originalInteractable = true;
					playTopImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);
					removeTopImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);
					hintController.ChangeState(HintController.State.SelectExistsVoice, true);
				}

				foreach(Image item in exitsVoiceImage)
				{
					item.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGreen);
				}
			}
			else
			{
				if(!overrideExists)
				{
					removeButtonBaseImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGray);
					playButton.interactable = playButtonController.originalInteractable = false;
					removeButton.interactable = removeButtonController.originalInteractable = false;
					playTopImage.color = Database.Instance.GetColor(ColorType.ButtonInactive);
					removeTopImage.color = Database.Instance.GetColor(ColorType.ButtonInactive);
					hintController.ChangeState(HintController.State.SelectEmptyVoice, true);
				}

				foreach(Image item in exitsVoiceImage)
				{
					item.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGray);
				}
			}
			slideAnimationController.FullSlider();
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}
    public void ButtonPressed(ActionType actionType)
    {
		try
		{
			// Every action first stops the sample music, so it never overlaps a voice clip.
			guiController.StopSampleMusic();
			

			if(actionType != ActionType.Stop)
			{
				StartAutoCheckButtons();
			}

			switch(actionType)
			{
			case ActionType.Play:
				// While playing or recording, pressing Play acts as Stop instead of starting a
				// second playback.
				if(state == State.Playing || state == State.Recording)
				{
					ButtonPressed(ActionType.Stop);
					return;
				}
				StartCoroutine(PlayVoice());
				break;
			case ActionType.Stop:
				try
				{
					if(audioSource.clip != null)
					{
						audioSource.Stop();
					}
					if(Microphone.IsRecording(null))
					{
						Microphone.End(null);
					}
					// This also cancels the fallback timer and any play or record coroutine, which
					// must end before playback of a new recording starts below.
					StopAllCoroutines();

					// Only a recording is saved and then played back at once. Stopping playback
					// only unlocks the buttons.
					if(state == State.Recording)
					{
						Save();
						StartCoroutine(PlayVoice());
					}
					LockButtons(false, ActionType.Play);
					LockButtons(false, ActionType.Record);
					state = State.Stopped;
				}
				catch(Exception e)
				{
					Logger.LogError(e);
				}
				break;
			case ActionType.Record:
				if(state == State.Playing || state == State.Recording)
				{
					ButtonPressed(ActionType.Stop);
					return;
				}
				StartCoroutine(RecordVoice());
				break;
			case ActionType.Delete:
				// Stop runs first so that the microphone and audio are released before the file is
				// deleted.
				ButtonPressed(ActionType.Stop);
				Delete();
				break;
			}
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
	}

	public void ButtonChangeVoicemakerTypePressed(VoiceType voiceType, int buttonIndex)
	{
		try
		{
			var entry = AudioDatabase.Instance.GetAudioData(voiceType);
			nameText.text = LanguageManager.Instance.GetTextValue("MusicSelect.VoicemakerName." + entry.name.ToString()); 
			this.voiceType = voiceType;
			this.buttonIndex = buttonIndex;
			fileName = voiceType.ToString() + ".wav";
			// fileName and path are set only here, so Play, Record, Save and Delete need a voice
			// type selected first.
			path = Application.persistentDataPath + "/Voice/";
			audioSource.pitch = 1;
			clipSize = entry.clipSize;
			for(int i = 0; i < selectorButtons.Length; i++)
			{
				if(i == buttonIndex)
				{
					// Highlights by array position, unlike LockButtons, which compares each
					// selector's buttonIndex field.
					selectorButtons [i].topImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerGreen);
				}
				else
				{
					selectorButtons [i].topImage.color = Database.Instance.GetColor(ColorType.ButtonVoiceMakerWhite);
				}
			}
			RefreshGUI();
			// Choosing a type that already has a clip plays it straight away, but only while the
			// object is active, because coroutines cannot start otherwise.
			if(ExitsVoice(voiceType) && gameObject.activeInHierarchy)
			{
				ButtonPressed(ActionType.Play);
			}
		}
		catch(Exception e)
		{
			Logger.LogError(e);
		}
    }
	public void OnValueChangeInput1()
	{
		try
		{
		}
		catch(Exception e)
		{
			Logger.LogException(e);
		}
	}
	
	public void OnValueChangeInput2()
	{
		try
		{
		}
		catch(Exception e)
		{
			Logger.LogException(e);
		}
	}
}
