/*
 * Wraps a Unity AudioSource with its own play clock, kept in unscaled time through start, pause
 * and stop fields, and scales volume by the saved settings times the prefab's own volume. Playback
 * methods here only move this clock and its flags, and subclasses can override them. Fading is
 * tied to beats: Fade picks a target beat, a starter coroutine polls until playback reaches it,
 * then a fade coroutine steps the volume. Two static fields hold the newest fade-in and fade-out
 * sources, so a newer Fade call stops an older one still running.
 */
using System;
using UnityEngine;
using System.Collections;

public class NativeAudioSource : IBeatListener
{

	public AudioSource audioSource;
	public float defaultVolume;
	public bool activeFade;

	protected float startTime = 0, pausedTime = 0, startFadeTime = 0;
	protected bool paused = false, stopped = false, isDirectMute = false;
	protected MonoBehaviour monoBehaviourScript;

	private static NativeAudioSource nextFadeIn = null;
	private static NativeAudioSource nextFadeOut = null;
	public static Action onEndFadeIn = new Action(delegate () { });

	public NativeAudioSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent) {
		if (audioSourcePrefab) {
			var audioSource = UnityEngine.Object.Instantiate(audioSourcePrefab);
			this.audioSource = audioSource;
			this.defaultVolume = audioSource.volume;
			// Sound subclasses start at sound volume and the rest at music volume; defaultVolume
			// keeps the prefab's volume so SetVolume can scale by it later.
			audioSource.volume = (this is NativeSoundSource ? GetGameSoundVolume() : GetGameMusicVolume()) * defaultVolume;
			audioSource.transform.parent = parent;
		}
		monoBehaviourScript = script;
	}

	public static float GetGameMusicVolume() {
		return SaveManager.Instance.MusicVolume * SaveManager.Instance.MasterVolume;
	}

	public static float GetGameSoundVolume() {
		return SaveManager.Instance.SoundVolume * SaveManager.Instance.MasterVolume;
	}

	public virtual void Release() {
		StopAudio();
	}

	public virtual bool IsPaused() {
		return paused;
	}

	public virtual bool IsStopped() {
		return stopped;
	}

	public virtual bool IsPlaying() {
		if (this == null || audioSource == null) {
			return false;
		}
		// A looping source counts as playing unless paused or stopped. A non-looping one counts
		// while its clock is inside the clip: started at 10 s with a 3 s clip, it plays until 13
		// s. Otherwise the source's own isPlaying decides.
		return (IsLoop() && !IsPaused() && !IsStopped()) || (audioSource.clip != null && startTime + GetDuration() > Time.unscaledTime && !IsLoop()) || audioSource.isPlaying;
	}

	public virtual bool IsDirectMute() {
		return isDirectMute;
	}

	public virtual bool IsMuted() {
		return GetVolume() <= 0.01f;
	}

	public virtual float GetVolume() {
		return audioSource.volume;
	}

	public virtual float GetDuration() {
		return audioSource.clip.length;
	}

	public virtual float GetPosition() {
		return audioSource.time;
	}

	public virtual float GetSlipping() {
		// Reported position minus clock time since start: position 5.2 s after 5.0 s elapsed gives
		// 0.2, so the source runs ahead.
		return GetPosition() - (Time.unscaledTime - startTime);
	}

	public virtual void SetPosition(float time) {
		audioSource.time = time;
	}

	public virtual void SetVolume(float volume) {
		audioSource.volume = volume * defaultVolume;
	}

	public virtual void SetPitch(float pitch) {
		audioSource.pitch = pitch;
	}

	public virtual void PlayScheduled(float time) {
		// Puts startTime in the future, so elapsed clock time stays negative until then. The
		// stopped flag is left as it is.
		startTime = Time.unscaledTime + time;
		paused = false;
	}

	public virtual void Play() {
		if (IsPaused()) {
			Resume();
			return;
		}

		startTime = Time.unscaledTime;
		paused = false;
		stopped = false;
	}

	public virtual void Pause() {
		pausedTime = Time.unscaledTime;
		paused = true;
	}

	public virtual void Resume() {
		// Moves startTime forward by the paused span: started at 10, paused at 15, resumed at 20
		// gives 15, so elapsed time is 5 again.
		startTime = Time.unscaledTime - (pausedTime - startTime);
		paused = false;
	}

	public virtual void Mute(bool mute, bool isDirectMute = false) {
		// isDirectMute becomes true only when both mute and isDirectMute are true. Unmuting sets
		// music volume whatever the subclass.
		this.isDirectMute = isDirectMute ? mute : false;
		SetVolume(mute ? 0 : GetGameMusicVolume());
	}

	public virtual void StopAudio() {
		stopped = true;
		paused = false;
		startTime = 0;
	}

	public virtual void Play(float beatLength) { }
	public virtual void Stop() { }
	public virtual void Beat(int beatIndex, float beatTime) { }
	public virtual void EnteringBeat(int beatIndex, float beatTime) { }
	public virtual void LeavingBeat(int beatIndex, float beatTime) { }

	public bool IsAndroidAudio(bool musicCuts) {
		return ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts;
	}

	public bool IsLoop() {
		return audioSource.loop;
	}

	protected Coroutine StartCoroutine(IEnumerator enumerator) {
		return monoBehaviourScript.StartCoroutine(enumerator);
	}

	// Fading
	public void Fade(bool fadeIn, float fadeTime, int exchangeRate, NativeAudioType audioType) {
		float beats = BeatController.Instance.Timeline.GetBeatLength();
		// Rounds the position to a beat index and adds exchangeRate. With 0.5 s beats, position
		// 10.2 and exchangeRate 4, the target is beat 24 at 12 s. On an 11 s clip that is past the
		// end, so the target becomes beat 4.
		float nextBeat, rate = (int)Mathf.Round(GetPosition() / beats);
		if ((nextBeat = rate + exchangeRate) * beats >= GetDuration()) nextBeat = exchangeRate;

		if (fadeIn) {
			nextFadeIn = this;
		} else {
			nextFadeOut = this;
		}

		StartCoroutine(FadeStarterEnumerator(nextBeat, beats, fadeIn, fadeTime, audioSource.volume, audioType));
	}

	IEnumerator FadeStarterEnumerator(float nextRate, float oneRate, bool fadeIn, float fadeTime, float myVolume, NativeAudioType audioType) {
		yield return null;

		while (true) {
			// Polls every quarter beat until the rounded beat index reaches the target.
			int rate = Mathf.RoundToInt(GetPosition() / oneRate);

			if (rate >= nextRate) {
				var time = Time.unscaledTime;
				StartCoroutine(FadeEnumerator(fadeIn, myVolume, audioType == NativeAudioType.Music ? GetGameMusicVolume() : GetGameSoundVolume(), time, time + fadeTime));
				break;
			}

			yield return new WaitForSeconds(oneRate / 4);
		}
	}

	IEnumerator FadeEnumerator(bool fadeIn, float myVolume, float gameVolume, float startTime, float endTime) {
		yield return null;
		float step = 0;

		// step rises by 0.33 after each update, so the volume changes a few times during the fade,
		// not every frame.
		while (true) {
			float t = Mathf.InverseLerp(startTime, endTime, Time.unscaledTime);

			if (t < step && t < 1) {
				yield return null;
				continue;
			}
			Logger.Log("Music fade step:" + step);

			var volume = GetVolume();
			step = t + 0.33f;

			if ((fadeIn && volume < gameVolume * defaultVolume) || (!fadeIn && volume > 0)) {
				if (fadeIn) {
					if (nextFadeIn != this) break;
					SetVolume(Mathf.Lerp(myVolume, gameVolume, t));
				} else {
					if (nextFadeOut != this) break;
					SetVolume(Mathf.Lerp(myVolume, 0, t));
				}
				yield return null;

			} else {
				// The volume has reached its target. A fade-in that a later Fade call has replaced
				// mutes this source. Otherwise a fade-out ends muted, and a fade-in ends at full
				// game volume and then fires onEndFadeIn.
				if (fadeIn && nextFadeIn != this) {
					Mute(true, true);
					break;
				}
				Mute(!fadeIn, true);
				if (fadeIn) SetVolume(gameVolume);
				if (fadeIn) onEndFadeIn();
				break;
			}
		}
	}

	protected IEnumerator PlayScheduledAudioEnumerator(float time, bool musicCuts = false) {
		if (BeatController.Instance == null) {
			stopped = false;
		}

		// WaitForSeconds counts scaled time, unlike the unscaled play clock. Play runs only when a
		// BeatController exists and musicCuts is false.
		yield return new WaitForSeconds(time);
		if ((BeatController.Instance != null) && !musicCuts) {
			Play();
		}
	}

}
