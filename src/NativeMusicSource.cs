/*
 * Plays a music track either through the Unity AudioSource or, on Android and Android TV with
 * musicCuts enabled, as a linked chain of short native clips (MusicCuts), one clip per pack of
 * beatPackValue beats. BeatController calls Beat on every beat. At each pack boundary the source
 * moves actualMusicCut along the chain, plays that clip through AndroidNativeAudioPlayer and
 * preloads the following clip with the Load coroutine. When scheduledTime is non-zero, PrevBeat
 * prepares the switch one beat early and StartNextBeat delays it. The static PauseAll and
 * ResumeAll methods reach every constructed instance through static events.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// One node of a singly linked chain of native clips: id names the clip to load and play, and beat
/// is its 1-based pack number, which GetPosition and Beat compare against beatIndex /
/// beatPackValue.
/// </summary>
public class MusicCuts {
	public string id;
	public int beat;
	public MusicCuts nextMusicCuts;

	public MusicCuts(string id, int beat) {
		this.id = id;
		this.beat = beat;
	}
}

public class NativeMusicSource : NativeAudioSource {
    /// <summary>
    /// Static, so every instance shares it; it is the number of game beats one cut lasts and the
    /// divisor in every pack calculation.
    /// </summary>
    public static int beatPackValue = 8;
    /// <summary>
    /// Upper bound on the pack number: Beat and PrevBeat advance unconditionally once the pack
    /// passes it, and GetDuration multiplies by it.
    /// </summary>
    public int cutNumber = 2;

    public MusicType type;

    private bool musicCuts = true;

    /// <summary>
    /// Number of frames PlayMusic waits before the native play call; Load waits this plus 5 frames.
    /// </summary>
    public int waitForEndOfFrame;

    /// <summary>
    /// Any value other than zero (tolerance 0.00001) routes Beat through PrevBeat, and
    /// StartNextBeat waits this many seconds before switching.
    /// </summary>
    public float scheduledTime;

    public static int soundNumber = 0;

    public MusicCuts actualMusicCut;

    public static System.Action onPlayMusicCutEvent = () => { };
    private static System.Action onPauseAllEvent = () => { };
    private static System.Action onResumeAllEvent = () => { };

    /// <summary>
    /// Lets the first StartNextBeat call play even if IsPlaying is false; it is cleared after that
    /// first play.
    /// </summary>
    private bool firstPlay = true;

    public NativeMusicSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, MusicType type, bool musicCuts) :base (audioSourcePrefab, script, parent) {
        this.type = type;
        this.musicCuts = musicCuts;
        this.audioSource.gameObject.name = type.ToString();
        this.stopped = true;

        // Registration is what makes BeatController call Beat; without an instance the cut chain
        // never advances.
        if (BeatController.Instance != null) {
            BeatController.Instance.AddBeatListener(this);

            if (actualMusicCut != null) {
                StartCoroutine(this.Load(actualMusicCut.id));
            }
        }

        // Lets the static PauseAll and ResumeAll reach this instance; the finalizer removes these
        // handlers.
        onResumeAllEvent += OnResume;
        onPauseAllEvent += OnPause;
    }

    ~NativeMusicSource() {
        onResumeAllEvent -= OnResume;
        onPauseAllEvent -= OnPause;
    }

    /// <summary>
    /// Silences the current native clip without stopping it; StopAudio calls this before Stop.
    /// </summary>
    public void MuteCut() {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts && actualMusicCut != null) {
                AndroidNativeAudioPlayer.SetVolume(actualMusicCut.id, 0, NativeAudioType.Music);
            }
        }
    }

    public static void Initialize(int soundNumber) {
        NativeMusicSource.soundNumber = soundNumber;

        AndroidNativeAudioPlayer.Initialize(soundNumber, NativeAudioType.Music);
    }

    /// <summary>
    /// Does nothing off Android or when musicCuts is false; the instance coroutine Load builds the
    /// directory and calls this.
    /// </summary>
    public static void Load(string id, string directory, bool musicCuts) {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts) {
                AndroidNativeAudioPlayer.Load(id, directory, NativeAudioType.Music);
            }
        }
    }

    public static void Load(string id, string path, string file, bool musicCuts) {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts) {
                AndroidNativeAudioPlayer.Load(id, path, file, NativeAudioType.Music);
            }
        }
    }

    public static void UnloadAll() {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            AndroidNativeAudioPlayer.UnLoadAll(NativeAudioType.Music);
        }
    }

    /// <summary>
    /// A native id greater than zero counts as loaded; the log line runs on every platform before
    /// the platform check.
    /// </summary>
    public static bool IsLoaded(string id, bool musicCuts) {
        Logger.Log("IsLoaded music nativeId: " + AndroidNativeAudioPlayer.GetSoundIdByClipName(id, NativeAudioType.Music));
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts) {
                return (AndroidNativeAudioPlayer.GetSoundIdByClipName(id, NativeAudioType.Music) > 0);
            }
        }

        return false;
    }

    /// <summary>
    /// On the native path only the current cut gets the volume, so a cut switched in later takes
    /// its level from GetVolume in PlayMusic.
    /// </summary>
    public override void SetVolume(float volume) {
		base.SetVolume(volume);

        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts && actualMusicCut != null) {
                AndroidNativeAudioPlayer.SetVolume(actualMusicCut.id, volume, NativeAudioType.Music);
            }
        }
	}

	public override float GetDuration() {
		if (IsAndroidAudio(musicCuts)) {
			// With beatPackValue 8 and cutNumber 2 this gives 0.33898306 * 8 * 2 = 5.42372896
			// seconds.
			return 0.33898306f * beatPackValue * cutNumber;
		}

		return base.GetDuration();
	}

	public override float GetPosition() {
		if (IsAndroidAudio(musicCuts)) {
			// Whole packs already played plus time in the current one: for cut beat 3 that is 2 *
			// 2.71186448 = 5.42372896 plus the unscaled seconds since startTime.
			return (actualMusicCut.beat - 1) * GetMusicCutDuration() + (Time.unscaledTime - startTime);
		}

		return base.GetPosition();
	}

	/// <summary>
	/// On the native path a missing clip is only logged, and play still goes ahead after the frame
	/// delay in PlayMusic.
	/// </summary>
	public override void Play() {
        base.Play();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts) {
            if (!IsLoaded(actualMusicCut.id, true)) {
                Logger.LogError("Nem töltődött be:" + actualMusicCut.id);
            }

            StartCoroutine(PlayMusic());

            Logger.Log("Play music cut id: " + actualMusicCut.id);
        }
        else if (this.audioSource) {
            this.audioSource.Play();
        }
    }

    /// <summary>
    /// The clip is started only if IsPlaying still reports true after the delay, so a stop or pause
    /// during those frames skips it; listeners of onPlayMusicCutEvent run after each native start.
    /// </summary>
    private IEnumerator PlayMusic() {
        int i;
        for (i = 0; i < waitForEndOfFrame; i++) {
            yield return null;
        }

        if (IsPlaying()) {
            AndroidNativeAudioPlayer.Play(actualMusicCut.id, GetVolume(), 1, 0, audioSource.pitch, NativeAudioType.Music);

            if (onPlayMusicCutEvent != null) {
                onPlayMusicCutEvent();
            }
        }
    }

    /// <summary>
    /// time is a delay in seconds; the Unity path adds it to AudioSettings.dspTime, the native path
    /// hands it to PlayScheduledAudioEnumerator.
    /// </summary>
    public override void PlayScheduled(float time) {
        base.PlayScheduled(time);

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts) {
            StartCoroutine(PlayScheduledAudioEnumerator(time, musicCuts));
        }
        else {
            this.audioSource.PlayScheduled(AudioSettings.dspTime + time);
        }
    }

	public override void Pause() {
        base.Pause();

		if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts) {
            AndroidNativeAudioPlayer.Pause(actualMusicCut.id, NativeAudioType.Music);
		} 
		else if(this.audioSource) {
			this.audioSource.Pause();
		}
	}

	public override void Resume() {
		base.Resume();

		if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts) {
            AndroidNativeAudioPlayer.Resume(actualMusicCut.id, NativeAudioType.Music);
		} 
		else if(this.audioSource) {
			this.audioSource.Play();
		}
	}

	/// <summary>
	/// One cut in seconds: 0.33898306 * 8 = 2.71186448 with the default beatPackValue.
	/// </summary>
	public float GetMusicCutDuration() {
		return 0.33898306f * beatPackValue;
	}

	/// <summary>
	/// Only the base state changes here; the native pause is done once for the whole Music channel
	/// by PauseAll.
	/// </summary>
	public void OnPause () {
		base.Pause();
	}

	public void OnResume () {
		base.Resume();
	}

    /// <summary>
    /// Pauses the native Music channel first, then tells each subscribed instance to update its
    /// base state.
    /// </summary>
    public static void PauseAll() {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            AndroidNativeAudioPlayer.PauseAll(NativeAudioType.Music);
        }

        if (onPauseAllEvent != null) {
            onPauseAllEvent();
        }
    }

    public static void ResumeAll() {
        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            AndroidNativeAudioPlayer.ResumeAll(NativeAudioType.Music);
        }

        if (onResumeAllEvent != null) {
            onResumeAllEvent();
        }
    }

	public override void StopAudio() {
        base.StopAudio();

        if (((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) && musicCuts) {
            MuteCut();
            AndroidNativeAudioPlayer.Stop(actualMusicCut.id, NativeAudioType.Music);
        } else if (this.audioSource) {
            this.audioSource.Stop();
        }
    }

	/// <summary>
	/// Unloads only the clip of the current cut; preloaded later cuts stay loaded until UnloadAll.
	/// </summary>
	public override void Release() {
		base.Release();

		if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
			if (musicCuts) {
                AndroidNativeAudioPlayer.Unload(actualMusicCut.id, NativeAudioType.Music);
			}
		}
	}

	/// <summary>
	/// base.EnteringBeat runs on every platform; the cut logic below runs only on Android with
	/// musicCuts.
	/// </summary>
	public override void Beat(int beatIndex, float beatTime) {
		base.EnteringBeat(beatIndex, beatTime);

        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
            if (musicCuts) {
                if(Mathf.Abs(scheduledTime) > 0.00001f) {
                    PrevBeat(beatIndex);
                    Logger.Log ("MusicSource [scheduledTime:" + scheduledTime + "]");
                    Logger.Log ("MusicSource P8");
                    return;
                }
                // From here pack boundaries are beats 1, 9, 17, ... with beatPackValue 8, since
                // (beatIndex - 1) % 8 must be 0.
                Logger.Log ("MusicSource Nem P8");

	            // Ha nem egy szünet, és a P8 akkor minden true, tehát van akkor egy szünet
                if (!stopped && !paused && (beatIndex - 1) % beatPackValue == 0) {
	            	Logger.Log ("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
	            	// Következő a szünet és az üteme megvan
                    if (actualMusicCut.nextMusicCuts.beat == (beatIndex - 1) / beatPackValue + 1 || cutNumber < (beatIndex - 1) / beatPackValue + 1) {
                        StopMusicCut();
	            		actualMusicCut = actualMusicCut.nextMusicCuts;
                        Logger.Log ("MusicSource [Next]");
	            	} 
	            	// Nem követketzik következő szünet vagy üteme nem határozott meg
	            	else {
	            		// Caps the search of the chain at about 300 steps; if it runs out,
	            		// actualMusicCut stays unchanged.
	            		int i = 300;
	            		MusicCuts cuts = actualMusicCut.nextMusicCuts;

	            		while(true) {
	            			if (i-- < 0) {
                                StopMusicCut();
                                Logger.Log ("MusicSource [BUG]");
	            				break;
	            			}

		            		// The search compares against beatIndex / beatPackValue (9 / 8 = 1 at
		            		// beat 9), not the pack number used above.
		            		if (cuts.nextMusicCuts.beat == beatIndex / beatPackValue) {
                                StopMusicCut();
	            				actualMusicCut = cuts.nextMusicCuts;
	            				break;
	            			}

	            			cuts = cuts.nextMusicCuts;
	            		}

                        Logger.Log ("MusicSource [Elcsúszott]");
                        Logger.Log ("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
	            	}

	            	// Plays the chosen cut and preloads its successor so it is ready at the next
	            	// boundary.
	            	Play();
	            	StartCoroutine(Load(this.actualMusicCut.nextMusicCuts.id));
	            } else if (beatIndex == 1) {
                    // Első Beat
	            	Play();
	            	// Beat 1 reaches this branch only when the source is stopped or paused, since
	            	// an active source at beat 1 already passed the boundary test; the cut is
	            	// played without advancing.
	            	StartCoroutine(Load(this.actualMusicCut.nextMusicCuts.id));
	            }
            }
        }
    }

	/// <summary>
	/// Runs one beat before each boundary (beats 8, 16, ...) and schedules the switch through
	/// StartNextBeat instead of switching at once.
	/// </summary>
	public void PrevBeat(int beatIndex) {
        // Ha nem egy szünet, és a P8 akkor minden true, tehát van akkor egy szünet
		if (!stopped && !paused && beatIndex % beatPackValue == 0) {
			Logger.Log ("MusicSource PrevBeat [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
			
			// At beat 8 the coming pack is 8 / 8 + 1 = 2.
			if (actualMusicCut.nextMusicCuts.beat == (beatIndex) / beatPackValue + 1) {
				StartCoroutine(StartNextBeat(true));
			} else if (cutNumber < (beatIndex) / beatPackValue + 1) {
				StartCoroutine(StartNextBeat(true));
			} else {
				int i = 300;
				MusicCuts cuts = actualMusicCut.nextMusicCuts;
				
				while(true) {
					if (i-- < 0) {
						StartCoroutine(StartNextBeat(false, cuts));
						break;
					}
					
					// A match makes StartNextBeat move to cuts.nextMusicCuts; when the cap runs
					// out it is called without advancing.
					if (cuts.nextMusicCuts.beat == (beatIndex) / beatPackValue) {
						StartCoroutine(StartNextBeat(true, cuts));
						break;
					}
					
					cuts = cuts.nextMusicCuts;
				}
				
				Logger.Log ("MusicSource [Elcsúszott]");
				Logger.Log ("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
			}
		} else if(beatIndex == 0) {
			// Beat 0 starts the current cut without advancing, relying on firstPlay when nothing
			// is playing yet.
			StartCoroutine(StartNextBeat(false));
		}
	}

	/// <summary>
	/// Waits scheduledTime seconds, optionally moves actualMusicCut (to its successor, or to cut's
	/// successor when a search result is given), then plays and preloads.
	/// </summary>
	private IEnumerator StartNextBeat(bool nextCut = true, MusicCuts cut = null) {
		yield return new WaitForSeconds(scheduledTime);
		
		StopMusicCut();
		
		if (nextCut) {
			
			if (cut == null) {
				actualMusicCut = actualMusicCut.nextMusicCuts;
			} else {
				actualMusicCut = cut.nextMusicCuts;
			}

			Logger.Log ("MusicSource [Next]");
		}

		// if music keep on playing or its first time start, invoke next musiccut
		if (IsPlaying() || firstPlay) {
	    	Play();
			firstPlay = false;
	    	StartCoroutine(Load(this.actualMusicCut.nextMusicCuts.id));
	    }
	}

    private void StopMusicCut() {
    }

	/// <summary>
	/// Uses the Music native channel; the four-argument overload belongs to the base class.
	/// </summary>
	public void Fade (bool fadeIn, float fadeTime, int exchangeRate) {
		Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Music);
	}

	/// <summary>
	/// Waits waitForEndOfFrame + 5 frames so the load comes after the PlayMusic start, then loads
	/// the clip only if it is not loaded yet.
	/// </summary>
	private IEnumerator Load(string id) {
        int i;
		for (i = 0; i < waitForEndOfFrame + 5; i++) {
			yield return null;
		}

        if ((PlatformChecker.PlatformType == PlatformTypes.Android) || (PlatformChecker.PlatformType == PlatformTypes.ANDROID_TV)) {
			if (musicCuts) {
				// Clips sit under AudioDatabase.musicDirectory / music type name / cut id.
				string directory = AudioDatabase.musicDirectory + "/" + type.ToString();
                directory += "/" + id;

                if (!IsLoaded(id, musicCuts)) {
                    Load(id, directory, musicCuts);
                }
            }
        }
	}
}
