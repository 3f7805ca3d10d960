/*
 * Plays one sound effect, named after its SoundType, either through the Android native player
 * (Android or Android TV with nativeSound set) or through the Unity AudioSource. Each public
 * override forwards type.ToString() to an internal id-taking method; that method calls the base
 * class first and then takes either the native path or the Unity path. The static helpers pass
 * straight to AndroidNativeAudioPlayer, with Sound as the default channel and no platform check.
 */
using UnityEngine;


public class NativeSoundSource : NativeAudioSource {
    public SoundType type;
    /// <summary>
    /// False by default, so playback goes through the Unity AudioSource until a caller sets it,
    /// even on Android.
    /// </summary>
    public bool nativeSound = false;
    /// <summary>
    /// Channel used for every native call; a subclass can change it.
    /// </summary>
    protected NativeAudioType nativeAudioType = NativeAudioType.Sound;

	public NativeSoundSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, SoundType? type) :base (audioSourcePrefab, script, parent) {
		if (type != null) {
			this.type = (SoundType)type;
		}

		// The name comes from the nullable argument, not this.type, so a null argument does not
		// give the enum default's name.
		this.audioSource.gameObject.name = type.ToString();
	}

	public static void Initialize(int soundNumber, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Initialize(soundNumber, audioType);
    }

    public static void Load(string id, string directory, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Load(id, directory, audioType);
    }

    public static void Load(string id, string path, string file, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Load(id, path, file, audioType);
    }

    public static bool IsLoaded(string id, NativeAudioType audioType = NativeAudioType.Sound) {
        // A native id greater than zero counts as loaded.
        return (AndroidNativeAudioPlayer.GetSoundIdByClipName(id, audioType) > 0);
    }

    public static void Unload(string id, NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.Unload(id, audioType);
    }

    public static void Unload(SoundType type, NativeAudioType audioType = NativeAudioType.Sound) {
        Unload(type.ToString(), audioType);
    }

    public static void UnloadAll(NativeAudioType audioType = NativeAudioType.Sound) {
        AndroidNativeAudioPlayer.UnLoadAll(audioType);
    }
    public override float GetPosition() {
		// Unscaled seconds since the inherited startTime; no native position is read.
		return Time.unscaledTime - startTime;
	}
	
	public override void SetVolume(float volume) {
		SetVolume(type.ToString(), volume);
	}

	public override void Play() {
		Play(type.ToString());
	}
	
	public override void Pause() {
		Pause(type.ToString());
	}
	
	public override void Resume() {
		Resume(type.ToString());
	}
	
	public override void StopAudio() {
		StopAudio(type.ToString());
	}

    public override void Release() {
        Release(type.ToString());
    }

    internal void SetVolume(string id, float volume) {
        base.SetVolume(volume);

        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (nativeSound) {
                // Sends audioSource.volume as it stands after base.SetVolume, not the raw
                // argument.
                AndroidNativeAudioPlayer.SetVolume(id, this.audioSource.volume, nativeAudioType);
            }
        }
    }

    internal void Play(string id) {
        base.Play();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && nativeSound) {
            // GetVolume supplies the level; the fourth argument is -1 when audioSource.loop is set
            // and 0 otherwise.
            AndroidNativeAudioPlayer.Play(id, GetVolume(), 1, this.audioSource.loop == true ? -1 : 0, audioSource.pitch, nativeAudioType);
        } else if(this.audioSource) {
            this.audioSource.Play();
        }
    }

    internal void Pause(string id) {
        base.Pause();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && nativeSound) {
            AndroidNativeAudioPlayer.Pause(id, nativeAudioType);
        } else if(this.audioSource) {
            this.audioSource.Pause();
        }
    }

    internal void Resume(string id) {
        base.Resume();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && nativeSound) {
            AndroidNativeAudioPlayer.Resume(id, nativeAudioType);
        } else if(this.audioSource) {
            this.audioSource.Play();
        }
    }

    internal void StopAudio(string id) {
        base.StopAudio();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && nativeSound) {
            // Mutes before stopping the native clip, as MuteCut does for music.
            Mute(true);
            AndroidNativeAudioPlayer.Stop(id, nativeAudioType);
        } else if(this.audioSource) {
            this.audioSource.Stop();
        }
    }

    internal void Release(string id) {
        base.Release();

        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (nativeSound) {
                AndroidNativeAudioPlayer.Unload(id, nativeAudioType);
            }
        }
    }

    public void Fade (bool fadeIn, float fadeTime, int exchangeRate) {
        // Runs the base fade on the Sound channel, whatever nativeAudioType holds.
        Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Sound);
    }
}
