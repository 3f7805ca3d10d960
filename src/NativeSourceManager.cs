/*
 * Plays music, sound effects and voice lines by keeping a set of live source wrappers for each
 * category and passing loading and native playback to the static methods of NativeMusicSource,
 * NativeSoundSource and NativeVoiceSource. Code reaches the scene's single manager through
 * Instance. Awake must run before other calls, because it creates the sets and subscribes to
 * volume changes and music-cut events, and OnDestroy removes those subscriptions. Sound and voice
 * requests go through coroutines that share the playingSoundInThisFrame flag with music-cut
 * events, so their starts are spread over separate frames. Focus and pause callbacks pause music
 * once when the app leaves the foreground and resume it once on return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NativeSourceManager : MonoBehaviour
{
    private int exchangeRate;
    /// <summary>
    /// Gate shared by the sound, voice and music-cut coroutines. While it is true,
    /// PlaySoundEnumerator and PlayVoiceEnumerator keep waiting for the next end of frame before
    /// they start any audio.
    /// </summary>
    private bool playingSoundInThisFrame;
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy. Instance searches the scene whenever this is
    /// null.
    /// </summary>
    private static NativeSourceManager instance;
    [HideInInspector]
    public float musicFadeTime = 1f;
    /// <summary>
    /// Music wrappers added by GetFreeGIUAudioSource. Finished wrappers stay here until the next
    /// Play of the same music type destroys them.
    /// </summary>
    private HashSet<NativeMusicSource> musicSourceList;
    /// <summary>
    /// Sound wrappers. Every entry that is not playing is destroyed each time a new sound source is
    /// requested.
    /// </summary>
    private HashSet<NativeSoundSource> soundSourceList;
    private HashSet<NativeVoiceSource> voiceSourceList;
    /// <summary>
    /// Clips loaded by LoadWWW for non-native voice playback, keyed by voice type. PlayVoice
    /// assigns them to the Unity AudioSource.
    /// </summary>
    private Dictionary<VoiceType, AudioClip> voiceAudioDictionary;
    /// <summary>
    /// Static list of categories whose native player has been initialized, recreated in Awake.
    /// Initialize adds a category at most once, and UnloadAll or Release remove it so it can be
    /// initialized again.
    /// </summary>
    private static LinkedList<NativeAudioType> initializedSystemList;
    /// <summary>
    /// True only between the pause made on leaving the app and the resume on return. It stops the
    /// focus and pause callbacks, which can both fire for the same transition, from pausing or
    /// resuming twice.
    /// </summary>
    private bool appWentBackground;

    public static NativeSourceManager Instance
    {
        get
        {
            // ReferenceEquals checks the real reference and bypasses Unity's overloaded equality
            // for destroyed objects. The scene search therefore runs only when no instance is
            // assigned.
            if (object.ReferenceEquals(instance, null))
            {
                instance = FindObjectOfType<NativeSourceManager>();
            }
            return instance;
        }
    }

    #region Methods

    public void Release()
    {
        // UnloadAll also drops each category from the initialized list. The final Clear then
        // empties the list, including entries such as Master that have no unload case.
        UnloadAll(NativeAudioType.Music);
        UnloadAll(NativeAudioType.Sound);
        UnloadAll(NativeAudioType.Voice);
        initializedSystemList.Clear();
    }

    void OnChangeVolume(NativeAudioType type)
    {
        // A Master change takes both branches. Only sources that are playing and not directly
        // muted get the new level, so a directly muted source stays silent.
        if (type == NativeAudioType.Music || type == NativeAudioType.Master)
        {
            foreach (NativeMusicSource music in musicSourceList)
            {
                if (music.IsPlaying() && !music.IsDirectMute())
                {
                    music.SetVolume(NativeAudioSource.GetGameMusicVolume());
                }
            }
        }

        if (type == NativeAudioType.Sound || type == NativeAudioType.Master)
        {
            foreach (NativeSoundSource sound in soundSourceList)
            {
                if (sound.IsPlaying() && !sound.IsDirectMute())
                {
                    sound.SetVolume(NativeAudioSource.GetGameSoundVolume());
                }
            }

            // Voice sources follow the sound volume setting, not a setting of their own.
            foreach (NativeVoiceSource sound in voiceSourceList)
            {
                if (sound.IsPlaying() && !sound.IsDirectMute())
                {
                    sound.SetVolume(NativeAudioSource.GetGameSoundVolume());
                }
            }
        }
    }

    public void Initialize(int voiceNumber, NativeAudioType audioType)
    {
        // A repeated call for an already initialized category does nothing. The count from the
        // first call stays in effect until the category is unloaded.
        if (!initializedSystemList.Contains(audioType))
        {
            initializedSystemList.AddLast(audioType);

            // A category with no case here, such as Master, is still recorded as initialized.
            switch (audioType)
            {
                case NativeAudioType.Music:
                    NativeMusicSource.Initialize(voiceNumber);
                    break;
                case NativeAudioType.Sound:
                    NativeSoundSource.Initialize(voiceNumber, NativeAudioType.Sound);
                    break;
                case NativeAudioType.Voice:
                    NativeVoiceSource.Initialize(voiceNumber);
                    break;
            }
        }
    }

    public void UnloadAll(NativeAudioType audioType)
    {
        switch (audioType)
        {
            case NativeAudioType.Music:
                NativeMusicSource.UnloadAll();
                break;
            case NativeAudioType.Sound:
                NativeSoundSource.UnloadAll(NativeAudioType.Sound);
                break;
            case NativeAudioType.Voice:
                NativeVoiceSource.UnloadAll();
                break;
        }
        while (initializedSystemList.Remove(audioType));
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // All collections are created here. A call into this class before Awake would find null
        // sets.
        instance = this;
        // These two subscriptions are matched by the unsubscriptions in OnDestroy.
        SaveManager.Instance.onChangeVolumeEvent += OnChangeVolume;
        NativeMusicSource.onPlayMusicCutEvent += OnPlayMusicCut;
        initializedSystemList = new LinkedList<NativeAudioType>();
        musicSourceList = new HashSet<NativeMusicSource>();
        soundSourceList = new HashSet<NativeSoundSource>();
        voiceSourceList = new HashSet<NativeVoiceSource>();
        voiceAudioDictionary = new Dictionary<VoiceType, AudioClip>();
    }

    void OnApplicationFocus(bool focusGained)
    {
        if (focusGained)
        {
            // Resumes only after this class paused music on leaving and only while some music is
            // still paused. ResumeAllMusic delays the actual resume by three frames.
            if (appWentBackground && IsPausedMusic())
            {
                appWentBackground = false;
                ResumeAllMusic();
            }
            
        }
        else
        {
            //Ha nincs visszeruljuk az alkalmazásba, és játszik a zene, akkor pausoljuk
            if (!appWentBackground && IsPlayingMusic())
            {
                // Recording the pause makes the matching OnApplicationPause call skip a second
                // pause and allows the resume on return.
                appWentBackground = true;
                PauseAllMusic();
            }
        } 
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            //Ha nincs visszeruljuk az alkalmazásba, és játszik a zene, akkor pausoljuk
            if (!appWentBackground && IsPlayingMusic())
            {
                // Same guard as the focus-loss branch, so whichever callback arrives first
                // performs the pause.
                appWentBackground = true;
                PauseAllMusic();
            }
        }
        else
        {
            // Mirrors OnApplicationFocus: resumes only after a pause made by this class and only
            // if some music is paused.
            if (appWentBackground && IsPausedMusic())
            {
                appWentBackground = false;
                ResumeAllMusic();
            }
        }
    }

    void OnApplicationQuit()
    {
        Release();
    }

    void OnDestroy()
    {
        // Clearing the static reference lets Instance search again. The lines that follow stop
        // coroutines and music and detach the handlers added in Awake.
        instance = null;
        StopAllCoroutines();
        StopAllMusic();
        SaveManager.Instance.onChangeVolumeEvent -= OnChangeVolume;
        NativeMusicSource.onPlayMusicCutEvent -= OnPlayMusicCut;
    }
    #endregion

    #region Methods: Music

    public void Load(MusicType[] musicTypes, bool musicCuts)
    {
        foreach (MusicType musicType in musicTypes)
        {
            Load(musicType, musicCuts);
        }
    }

    public void Load(MusicType musicType, bool musicCuts, bool loadAllCuts = false)
    {
        // Music cuts load only on the two Android platform types and only when musicCuts is true.
        // In every other case the call does nothing.
        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            if (musicCuts)
            {
                AudioDatabase.MusicEntry entry = AudioDatabase.Instance.GetAudioData(musicType);
                // Runs once, for cut 1, unless loadAllCuts is true, in which case it continues
                // until i passes androidMusicCutsNumber. With 3 cuts and loadAllCuts set, it loads
                // cuts 01, 02 and 03; with 0 cuts it breaks before loading anything.
                for (int i = 1; i <= 1 || loadAllCuts; i++)
                {
                    if (i > entry.androidMusicCutsNumber)
                    {
                        break;
                    }
                    // Cut numbers are padded to two digits, so 7 becomes "07" and 12 stays "12".
                    string nameID = entry.androidMusicCutsPrefix + (i >= 10 ? string.Empty + i : "0" + i);
                    // The path is musicDirectory/<music type>/<prefix><number>.<extension>, while
                    // the id given to Load is only the file name.
                    string path = AudioDatabase.musicDirectory + "/" + musicType.ToString();
                    path += "/" + nameID + "." + entry.androidMusicCutsExtension.ToString();
                    NativeMusicSource.Load(nameID + "." + entry.androidMusicCutsExtension.ToString(), path, musicCuts);
                }
            }
        }
    }

    public void Play(MusicType type, int waitForEndOfFrame = 1, bool isMute = false, bool musicCuts= false)
    {
        // Creates a new wrapper after destroying idle wrappers of the same type. It returns null
        // only when the database has no entry for the type.
        NativeMusicSource nativeGiuAudioSource = GetFreeGIUAudioSource(type, musicCuts);
        if (nativeGiuAudioSource == null)
        {
            Logger.Log("Nincs audioSource: " + type.ToString());
            return;
        }

        nativeGiuAudioSource.waitForEndOfFrame = waitForEndOfFrame;

        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            if (musicCuts)
            {
                // beatPackValue is static on NativeMusicSource, so this assignment affects every
                // music source.
                NativeMusicSource.beatPackValue = 8;
                AudioDatabase.MusicEntry entry = AudioDatabase.Instance.GetAudioData(type);
                nativeGiuAudioSource.cutNumber = entry.androidMusicCutsNumber;
                // Builds a chain of MusicCuts from cut 1 to androidMusicCutsNumber, named the same
                // way Load names the files.
                MusicCuts actualMusicCut = nativeGiuAudioSource.actualMusicCut = new MusicCuts(entry.androidMusicCutsPrefix + "01." + entry.androidMusicCutsExtension.ToString(), 1);
                MusicCuts nextMusicCut = actualMusicCut;
                for (int i = 2; i <= entry.androidMusicCutsNumber; i++)
                {
                    nextMusicCut.nextMusicCuts = new MusicCuts(entry.androidMusicCutsPrefix + (i >= 10 ? string.Empty + i : "0" + i) + "." + entry.androidMusicCutsExtension.ToString(), i);
                    nextMusicCut = nextMusicCut.nextMusicCuts;
                }
                // Linking the last cut back to cut 1 closes the chain into a ring, so playback
                // loops. With a single cut, that cut points to itself.
                nextMusicCut.nextMusicCuts = actualMusicCut;
            }
        }
        // The start delay is one beat length from the BeatController when one exists, otherwise
        // zero.
        float scheduledTime = 0;
        if (BeatController.Instance != null)
        {
            scheduledTime = BeatController.Instance.Timeline.GetBeatLength();
        }

        // On devices whose model string contains this text, the delay is shortened by 0.125 and
        // also stored on the source. For example, a beat of 0.5 gives 0.375.
        if(SystemInfo.deviceModel.Contains("HUAWEI GRA"))
        {
            Logger.Log("HUAWEI GRA devices");
            scheduledTime -= 0.125f;
            nativeGiuAudioSource.scheduledTime = scheduledTime;
        }
        nativeGiuAudioSource.PlayScheduled(scheduledTime); 
        // Applied after scheduling, with isMute used as both the mute flag and the direct-mute
        // flag.
        nativeGiuAudioSource.Mute(isMute, isMute);
    }

    public void Mute(MusicType type, bool mute, bool isDirectMute = false)
    {
        // Affects only playing sources of the given type; paused ones keep their state.
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.IsPlaying() && music.type == type)
            {
                music.Mute(mute, isDirectMute);
            }
        }
    }

    public void FadeIn(MusicType type)
    {
        // Crossfade: every source of the requested type fades in, and one that is not playing is
        // only logged. Every other source that is playing and unmuted fades out.
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.type == type)
            {
                if (!music.IsPlaying()) { 
                    Logger.LogError("Nem megy a zene: " + type.ToString());
                }
                music.Fade(true, musicFadeTime, exchangeRate);
            }else
            if (music.IsPlaying() && !music.IsMuted())
            {
                music.Fade(false, musicFadeTime, exchangeRate);
            }
        }
    }

    public void Pause(MusicType type)
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            // Only playing sources are paused. Resume later matches sources by IsPaused.
            if (music.IsPlaying() && music.type == type)
            {
                music.Pause();
            }
        }
    }

    public void Resume(MusicType type)
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.IsPaused() && music.type == type)
            {
                music.Resume();
            }
        }
    }

    public void Stop(MusicType type)
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            // Paused sources of this type are left as they are, because only playing ones are
            // stopped.
            if (music.IsPlaying() && music.type == type)
            {
                music.StopAudio();
            }
        }
    }

    void OnPlayMusicCut()
    {
        // Holds back pending sound and voice starts for one frame when a music cut begins.
        StartCoroutine(WaitSoundEnumeratorEndOfFrame());
    }

    void PauseAllMusic()
    {
        NativeMusicSource.PauseAll();
    }

    void ResumeAllMusic()
    {
        StartCoroutine(ResumeAllMusicEnumerator());
    }

    IEnumerator ResumeAllMusicEnumerator()
    {
        // Three frame yields delay the native resume after the app returns.
        yield return null;
        yield return null;
        yield return null;
        NativeMusicSource.ResumeAll();
    }

    bool IsPlayingMusic()
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.IsPlaying())
            {
                return true;
            }
        }
        return false;
    }

    bool IsPausedMusic()
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.IsPaused())
            {
                return true;
            }
        }
        return false;
    }

    public void StopAllMusic()
    {
        // Guarded because OnDestroy calls this method, and the set exists only after Awake.
        if (musicSourceList != null)
        {
            foreach (NativeMusicSource music in musicSourceList)
            {
                if (music.IsPlaying())
                {
                    music.StopAudio();
                }
            }
        }
    }

    bool IsPlaying(MusicType type)
    {
        foreach (NativeMusicSource music in musicSourceList)
        {
            if (music.type == type && music.IsPlaying())
            {
                return true;
            }
        }
        return false;
    }

    NativeMusicSource GetFreeGIUAudioSource(MusicType type, bool musicCuts)
    {
        AudioDatabase.MusicEntry entryData = AudioDatabase.Instance.GetAudioData(type);
        if (entryData == null)
        {
            return null;
        }
        // Iterates over a copy so entries can be removed from the set inside the loop. Paused
        // wrappers of the type are kept so Resume can still reach them.
        foreach (NativeMusicSource music in new List<NativeMusicSource>(musicSourceList))
        {
            if (music.type == type && !music.IsPlaying() && !music.IsPaused())
            {
                musicSourceList.Remove(music);
                Destroy(music.audioSource.gameObject);
            }
        }
        NativeMusicSource soundSource = new NativeMusicSource(entryData.sourcePrefab, this, transform, type, musicCuts);
        musicSourceList.Add(soundSource);
        return soundSource;
    }
    #endregion

    #region Methods: Sound

    public void Load(SoundType[] soundTypes, bool nativeSound= true)
    {
        foreach (SoundType soundType in soundTypes)
        {
            Load(soundType, nativeSound);
        }
    }

    public void Load(SoundType type, bool nativeSound = true)
    {
        // Native sounds load only on Android and only once per type. The id is the type name, and
        // the file name is the prefab clip's name plus the entry's extension.
        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            if (nativeSound)
            {
                AudioDatabase.SoundEntry entry = AudioDatabase.Instance.GetAudioData(type);
                if (!NativeSoundSource.IsLoaded(type.ToString(), NativeAudioType.Sound))
                {
                    string path = AudioDatabase.soundDirectory;
                    path += "/" + entry.sourcePrefab.clip.name + "." + entry.extension.ToString();
                    NativeSoundSource.Load(type.ToString(), path, NativeAudioType.Sound);
                }
            }
        }
    }

    public bool IsPlaying(SoundType type)
    {
        foreach (NativeSoundSource sound in soundSourceList)
        {
            // A sound counts as playing only while its position is below 0.12. A repeat request
            // right after a start is dropped, but a later one starts another source.
            if (sound.type == type && sound.IsPlaying() && sound.GetPosition() < 0.12f)
            {
                return true;
            }
        }
        return false;
    }

    public void Play(SoundType? type, bool nativeSound = true, float pitch = 4f)
    {
        // Null types and sounds that have only just started are ignored.
        if (!type.HasValue || IsPlaying(type.Value))
        {
            return;
        }

        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            if (nativeSound)
            {
                // A sound that was not preloaded is logged and loaded on the spot before playback
                // is queued.
                if (!AndroidNativeAudioPlayer.IsLoaded(type.ToString(), NativeAudioType.Sound))
                {
                    Logger.LogError("Ez a hang nincs előre betöltve: " + type.ToString());
                    Load(type.Value);
                }
            }
        }

        // Playback runs in a coroutine so it waits for a frame in which no other start has
        // happened.
        StartCoroutine(PlaySoundEnumerator(new SoundObject(type.Value, nativeSound, pitch)));
    }

    IEnumerator WaitSoundEnumeratorEndOfFrame()
    {
        // Holds the shared gate for exactly one frame.
        playingSoundInThisFrame = true;
        yield return null;
        playingSoundInThisFrame = false;
    }

    IEnumerator PlaySoundEnumerator(SoundObject sound)
    {
        yield return new WaitForEndOfFrame();


        // Each waiting coroutine checks the gate at end of frame. The first to find it clear sets
        // it, plays, and clears it on the next frame, so queued sounds start in successive frames.
        while (playingSoundInThisFrame)
        {
            yield return new WaitForEndOfFrame();
        }

        playingSoundInThisFrame = true;

        PlaySound(sound);
        
        yield return null;

        playingSoundInThisFrame = false;
    }

    void PlaySound(SoundObject sound)
    {
        try
        {
            // Exceptions from creating the source or playing it are logged and do not break the
            // coroutine.
            NativeSoundSource soundSource = GetFreeGIUAudioSource(sound.type.Value);
            soundSource.nativeSound = sound.nativeSound;
            if (soundSource != null)
            {
                // Pitch 4 is the default and means the pitch is left unchanged; only values below
                // 4 are applied.
                if (sound.pitch < 4)
                {
                    soundSource.SetPitch(sound.pitch);
                }
                soundSource.Play();
            }
        }
        catch (Exception ex) {
            Logger.LogException(ex);
        }
    }

    public void Stop(SoundType type)
    {
        foreach (NativeSoundSource sound in soundSourceList)
        {
            // Stops every source of the type, whatever state it is in.
            if (sound.type == type)
            {
                sound.StopAudio();
            }
        }
    }

    NativeSoundSource GetFreeGIUAudioSource(SoundType type)
    {
        NativeSoundSource soundSource = null;
        AudioDatabase.SoundEntry entryData = AudioDatabase.Instance.GetAudioData(type);

        LinkedList<NativeSoundSource> freeSourceList = new LinkedList<NativeSoundSource>();
        // If IsPlaying throws for a source, that source is logged, not collected, and stays in the
        // set.
        foreach (NativeSoundSource source in soundSourceList)
        {
            try
            {
                if (!source.IsPlaying())
                {
                    freeSourceList.AddLast(source);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        if (freeSourceList != null && freeSourceList.Count > 0 && freeSourceList.First != null)
        {
            // Every idle source is removed and destroyed, whatever its sound type. Afterwards the
            // set holds only playing sources plus the new one.
            for (LinkedListNode<NativeSoundSource> source = freeSourceList.First; source != null; source = source.Next)
            {
                soundSourceList.Remove(source.Value);
                if (source.Value != null && source.Value.audioSource != null && source.Value.audioSource.gameObject != null)
                {
                    Destroy(source.Value.audioSource.gameObject);
                }
            }
        }

        soundSource = new NativeSoundSource(entryData.sourcePrefab, this, transform, type);
        soundSourceList.Add(soundSource);

        return soundSource;
    }
    #endregion

    #region Methods: Voice

    public bool IsLoaded(VoiceType type, bool nativeSound = true)
    {
        // Native voices are checked through the native player. Non-native voices count as loaded
        // once LoadWWW has stored their clip.
        if (nativeSound)
        {
            return NativeVoiceSource.IsLoaded(type.ToString());
        }
        else
        {
            return voiceAudioDictionary.ContainsKey(type);
        }
    }

    public void Load(VoiceType type, bool nativeSound = true)
    {
        // Native voices load from persistentDataPath/Voice/ with the file name <type>.<extension>.
        // Non-native requests, and every request off Android, load a clip through LoadWWW instead.
        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            AudioDatabase.VoiceEntry entry = AudioDatabase.Instance.GetAudioData(type);
            if (nativeSound)
            {
                if (!NativeVoiceSource.IsLoaded(type.ToString()))
                {
                    string file = type.ToString() + "." + entry.extension.ToString();
                    NativeVoiceSource.Load(type.ToString(), Application.persistentDataPath + "/Voice/", file);
                }
            }
            else
            {
                StartCoroutine(LoadWWW(type));
            }
        }
        else
        {
            StartCoroutine(LoadWWW(type));
        }
    }

    IEnumerator LoadWWW(VoiceType type)
    {
        AudioClip existsClip = null;
        // Checked again after the download because another LoadWWW for the same type may have
        // finished in the meantime, and Dictionary.Add throws on a duplicate key.
        if (!voiceAudioDictionary.TryGetValue(type, out existsClip))
        {
            AudioDatabase.VoiceEntry entry = AudioDatabase.Instance.GetAudioData(type);

            string file = type.ToString() + "." + entry.extension.ToString();
            // Reads the file as a local file URL.
            string path = "file:///" + Application.persistentDataPath + "/Voice/" + file;
            WWW www = new WWW(path);
            yield return www;

            // Requests a non-3D, streamed clip decoded as WAV, whatever the entry's extension is.
            AudioClip audioClip = www.GetAudioClip(false, true, AudioType.WAV);

            audioClip.name = type.ToString();

            if (!voiceAudioDictionary.TryGetValue(type, out existsClip))
            {
                voiceAudioDictionary.Add(type, audioClip);
            }
        }
    }

    public bool IsPlaying(VoiceType type)
    {
        foreach (NativeVoiceSource sound in voiceSourceList)
        {
            // Uses the same short-position window as the sound check, but Play(VoiceType) never
            // consults it.
            if (sound.type == type && sound.IsPlaying() && sound.GetPosition() < 0.12f)
            {
                return true;
            }
        }
        return false;
    }

    public void Play(VoiceType? type, bool nativeSound = true, float pitch = 4f)
    {
        // Unlike sounds, a voice that is already playing does not block a new request.
        if (!type.HasValue)
        {
            return;
        }

        VoiceType baseType = type.Value;
        if (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android)
        {
            if (nativeSound)
            {
                if (!NativeVoiceSource.IsLoaded(baseType.ToString()))
                {
                    Logger.LogError("Ez a hang nincs előre betöltve: " + type.ToString());
                    Load(baseType);
                }
            }
        }

        // The voice type is passed as a separate argument; the SoundObject carries only
        // nativeSound and pitch.
        StartCoroutine(PlayVoiceEnumerator(new SoundObject(null, nativeSound, pitch), baseType));
    }

    public void Stop(VoiceType type)
    {
        foreach (NativeVoiceSource sound in voiceSourceList)
        {
            if (sound.type == type)
            {
                sound.StopAudio();
            }
        }
    }

    IEnumerator PlayVoiceEnumerator(SoundObject sound, VoiceType type)
    {
        yield return new WaitForEndOfFrame();

        while (playingSoundInThisFrame)
        {
            yield return new WaitForEndOfFrame();
        }

        playingSoundInThisFrame = true;
        // Voice playback starts as a nested coroutine while the gate is held for one frame.
        StartCoroutine(PlayVoice(sound, type));

        yield return null;

        playingSoundInThisFrame = false;
    }
    
    IEnumerator PlayVoice(SoundObject sound, VoiceType type)
    {
        NativeVoiceSource soundSource = GetFreeGIUAudioSource(type);
        if (sound.pitch < 4)
        {
            soundSource.SetPitch(sound.pitch);
        }

        // Off Android the native flag is forced false, so the voice plays through the Unity
        // AudioSource.
        bool nativeSound = (PlatformChecker.PlatformType == PlatformTypes.AndroidNative || PlatformChecker.PlatformType == PlatformTypes.Android) ? sound.nativeSound : false;
        soundSource.nativeSound = nativeSound;
        AudioClip clip;
        // For non-native playback, the clip loaded by LoadWWW is assigned. If none has loaded yet,
        // the source keeps its prefab's clip.
        if (soundSource != null && !nativeSound && voiceAudioDictionary.TryGetValue(type, out clip))
        {
            if (soundSource.audioSource != null)
            {
                soundSource.audioSource.clip = voiceAudioDictionary[type];
            }
        }

        soundSource.Play();
        yield return null;
    }

    NativeVoiceSource GetFreeGIUAudioSource(VoiceType type)
    {
        NativeVoiceSource soundSource = null;
        AudioDatabase.VoiceEntry entryData = AudioDatabase.Instance.GetAudioData(type);

        LinkedList<NativeVoiceSource> freeSourceList = new LinkedList<NativeVoiceSource>();
        foreach (NativeVoiceSource source in voiceSourceList)
        {
            try
            {
                if (!source.IsPlaying())
                {
                    freeSourceList.AddLast(source);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        if (freeSourceList != null && freeSourceList.Count > 0 && freeSourceList.First != null)
        {
            for (LinkedListNode<NativeVoiceSource> source = freeSourceList.First; source != null; source = source.Next)
            {
                // Same cleanup as the sound version, but limited to voice sources.
                voiceSourceList.Remove(source.Value);
                if (source.Value != null && source.Value.audioSource != null && source.Value.audioSource.gameObject != null)
                {
                    Destroy(source.Value.audioSource.gameObject);
                }
            }
        }

        soundSource = new NativeVoiceSource(entryData.sourcePrefab, this, transform, type);
        voiceSourceList.Add(soundSource);

        return soundSource;
    }

    public void Unload(VoiceType type)
    {
        // Unloads the native voice by its type name, the same id used when it was loaded.
        NativeVoiceSource.Unload(type);
    }

    #endregion

    [Serializable]
    public class AudioContainer
    {
        public Audio.Extension extersion;
        public AudioSource audioSourcePrefab;

        public bool paused;

        public AudioContainer(AudioSource audioSourcePrefab, Audio.Extension extersion)
        {
            this.extersion = extersion;
            this.audioSourcePrefab = audioSourcePrefab;
        }
    }

    class SoundObject
    {
        /// <summary>
        /// Stays null for voice requests, which pass their type separately.
        /// </summary>
        public SoundType? type;

        public bool nativeSound;

        public float pitch;

        public SoundObject(SoundType? type, bool nativeSound, float pitch)
        {
            this.type = type;
            this.nativeSound = nativeSound;
            this.pitch = pitch;
        }
    }
}
