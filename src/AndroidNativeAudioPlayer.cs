using System.Collections.Generic;

/// <summary>
/// Play snd files and mp3, wavs from the Android native audio pool. Good for cheap sfx.
///
/// Note: always release/unload when done.
/// </summary>
public static class AndroidNativeAudioPlayer
{
    private const int maxMusicCut = 150;
    private const int maxSoundNumber = 50;
    private const int maxVoiceNumber = 8;
    private static Dictionary<string, int> soundIDs = new Dictionary<string, int>(maxSoundNumber);
    private static Dictionary<int, int> soundStreamIDs = new Dictionary<int, int>(maxSoundNumber);
    private static Dictionary<string, int> musicIDs = new Dictionary<string, int>(maxMusicCut);
    private static Dictionary<int, int> musicStreamIDs = new Dictionary<int, int>(maxMusicCut);
    private static Dictionary<string, int> voiceIDs = new Dictionary<string, int>(maxMusicCut);
    private static Dictionary<int, int> voiceStreamIDs = new Dictionary<int, int>(maxMusicCut);

    private static LinkedList<NativeAudioType> initializedAudioList = new LinkedList<NativeAudioType>();

    /// <summary>
    /// Returns the dictionary with sound clips keys for given audio type.
    /// </summary>
    private static Dictionary<string, int> GetIDs(NativeAudioType audioType)
    {
        switch (audioType)
        {
            case NativeAudioType.Music: return musicIDs;
            case NativeAudioType.Sound: return soundIDs;
            case NativeAudioType.Voice: return voiceIDs;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the dictionary with the playback IDs for given audio type.
    /// </summary>
    private static Dictionary<int, int> GetStreamIDs(NativeAudioType audioType)
    {
        switch (audioType)
        {
            case NativeAudioType.Music: return musicStreamIDs;
            case NativeAudioType.Sound: return soundStreamIDs;
            case NativeAudioType.Voice: return voiceStreamIDs;
            default:
                return null;
        }
    }

    /// <summary>
    /// Create an sound pool with maximum sound number and audio type.
    /// </summary>
    public static void Initialize(int soundNumber, NativeAudioType audioType)
    {
        if (initializedAudioList.Contains(audioType))
        {
            return;
        }

        initializedAudioList.AddLast(audioType);
        AndroidNativeAudio.makePool(soundNumber, audioType);
    }

    /// <summary>
    /// Loads a sound for playback
    /// </summary>
    /// <param name="ID">name for the sound clip</param>
    /// <param name="path">persistent data path to sound location</param>
    /// <param name="audioType">clip audio type</param>
    public static void Load(string ID, string path, NativeAudioType audioType)
    {
        if (!GetIDs(audioType).ContainsKey(ID))
        {
            int soundID = AndroidNativeAudio.load(path, audioType);
            GetIDs(audioType).Add(ID, soundID);
        }
    }

    public static void Load(string ID, string path, string file, NativeAudioType audioType)
    {
        if (!GetIDs(audioType).ContainsKey(ID))
        {
            int soundID = AndroidNativeAudio.load(path, file, audioType);
            GetIDs(audioType).Add(ID, soundID);
        }
    }

    /// <summary>
    /// Check if an clip is loaded.
    /// </summary>
    /// <param name="ID">clip name</param>
    /// <param name="audioType">audio type</param>
    /// <returns>true if given clip is loaded</returns>
    public static bool IsLoaded(string ID, NativeAudioType audioType)
    {
        return GetIDs(audioType).ContainsKey(ID);
    }

    /// <summary>
    /// Unload all loaded sounds in the pool for given audio type.
    /// </summary>
    /// <param name="audioType">sound audio type</param>
    public static void UnLoadAll(NativeAudioType audioType)
    {
        // Unload all sound
        foreach(int ID in GetIDs(audioType).Values)
        {
            AndroidNativeAudio.unload(ID, audioType);
        }

        GetStreamIDs(audioType).Clear();
        GetIDs(audioType).Clear();

        // Release the sound pool
        AndroidNativeAudio.releasePool(audioType);

        initializedAudioList.Remove(audioType);
    }

    #region Play, Stop, Pause, Resume, ResumeAll, SetVolume
    /// <summary>
    /// Play sound clip from specified audio type..
    /// </summary>
    /// <param name="ID">clip name</param>
    /// <param name="volume">relative volume</param>
    /// <param name="priority">priority</param>
    /// <param name="loop">number of times to loop (0 = no loop)</param>
    /// <param name="rate">playback speed</param>
    /// <param name="audioType">clip audio type</param>
    public static void Play(string ID, float volume = 1.0f, int priority = 1, int loop = 0, float rate = 1.0f, NativeAudioType audioType = NativeAudioType.Sound)
    {
        if (rate > 2.0f)
        {
            rate = 2.0f;
        }
        else if (rate < 0.5f)
        {
            rate = 0.5f;
        }

        int soundID = GetSoundIdByClipName(ID, audioType);

        if (soundID == 0)
        {
            return;
        }

        int streamId = AndroidNativeAudio.play(soundID, volume, volume, priority, loop, rate, audioType);

        if (!GetStreamIDs(audioType).ContainsKey(soundID))
        {
            GetStreamIDs(audioType).Add(soundID, streamId);
        }
        else
        {
            GetStreamIDs(audioType)[soundID] = streamId;
        }
    }

    /// <summary>
    /// Stop playing given sound.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">clip audio type</param>
    public static void Stop(string ID, NativeAudioType audioType)
    {
        int streamID = GetStreamIdByClipName(ID, audioType);

        if (streamID != 0)
        {
            AndroidNativeAudio.stop(streamID, audioType);
        }
    }

    /// <summary>
    /// Pause playing a sound.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">clip audio type</param>
    public static void Pause(string ID, NativeAudioType audioType)
    {
        int streamID = GetStreamIdByClipName(ID, audioType);

        if (streamID != 0)
        {
            AndroidNativeAudio.pause(streamID, audioType);
        }
    }

    /// <summary>
    /// Resumes a paused sound.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">clip audio type</param>
    public static void Resume(string ID, NativeAudioType audioType)
    {
        int streamID = GetStreamIdByClipName(ID, audioType);

        if (streamID != 0)
        {
            AndroidNativeAudio.resume(streamID, audioType);
        }
    }

    /// <summary>
    /// Resumes all paused sounds.
    /// </summary>
    /// <param name="audioType">clip audio type</param>
    public static void ResumeAll(NativeAudioType audioType)
    {
        AndroidNativeAudio.resumeAll(audioType);
    }

    /// <summary>
    /// Pause all sounds for given audio type.
    /// </summary>
    /// <param name="audioType">sound audio type</param>
    public static void PauseAll(NativeAudioType audioType)
    {
        AndroidNativeAudio.pauseAll(audioType);
    }

    /// <summary>
    /// Sets the volume of a sound.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="value">volume</param>
    /// <param name="audioType">clip audio type</param>
    public static void SetVolume(string ID, float value, NativeAudioType audioType)
    {
        int streamID = GetStreamIdByClipName(ID, audioType);

        if (streamID != 0)
        {
            AndroidNativeAudio.setVolume(streamID, value, -1f, audioType);
        }
    }

    /// <summary>
    /// Unload a sound belong to given audio type.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">sound audio type</param>
    public static void Unload(string ID, NativeAudioType audioType)
    {
        int soundID = GetSoundIdByClipName(ID, audioType);

        if (soundID != 0)
        {
            AndroidNativeAudio.unload(soundID, audioType);
            GetStreamIDs(audioType).Remove(GetSoundIdByClipName(ID, audioType));
            GetIDs(audioType).Remove(ID);
        }
    }
    #endregion

    #region AndroidNativeAudioInternalInterface
    /// <summary>
    /// Get the sound ID by sound clip name, creating a new one if the clip has none.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">sound audio type</param>
    /// <returns>sound ID</returns>
    internal static int CreateSoundIdByClipName(string ID, NativeAudioType audioType)
    {
        int soundID = 0;

        if (GetIDs(audioType).TryGetValue(ID, out soundID))
        {
            return soundID;
        }

        for (int i = 1; ; i++)
        {
            if (!GetIDs(audioType).ContainsValue(i))
            {
                GetIDs(audioType).Add(ID, i);
                return i;
            }
        }
    }

    /// <summary>
    /// Get the playback stream ID of the sound by sound clip name.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">sound audio type</param>
    /// <returns>sound ID</returns>
    internal static int GetStreamIdByClipName(string ID, NativeAudioType audioType)
    {
        return GetStreamIdBySoundId(GetSoundIdByClipName(ID, audioType), audioType);
    }

    /// <summary>
    /// Get the sound ID by sound clip name.
    /// </summary>
    /// <param name="ID">sound name</param>
    /// <param name="audioType">sound audio type</param>
    /// <returns>sound ID</returns>
    internal static int GetSoundIdByClipName(string ID, NativeAudioType audioType)
    {
        int soundID = 0;

        if (GetIDs(audioType).TryGetValue(ID, out soundID))
        {
            return soundID;
        }

        return 0;
    }

    /// <summary>
    /// Get the playback stream ID of the sound by sound id.
    /// </summary>
    /// <param name="soundId">soundId ID</param>
    /// <param name="audioType">sound audio type</param>
    /// <returns>sound ID</returns>
    private static int GetStreamIdBySoundId(int soundId, NativeAudioType audioType)
    {
        int streamId = 0;

        if (GetStreamIDs(audioType).TryGetValue(soundId, out streamId))
        {
            return streamId;
        }

        return 0;
    }
    #endregion
}
