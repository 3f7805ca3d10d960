/*
 * Voice-line source built on the native sound code under the Voice category. The constructor
 * passes no sound type to the base, marks the instance as Voice and names its GameObject after the
 * voice type. The static helpers hide the base ones and forward with NativeAudioType.Voice. The
 * instance overrides call the base id-based operations with the voice type's name as id, the same
 * id NativeSourceManager uses when loading.
 */
using UnityEngine;

public class NativeVoiceSource : NativeSoundSource
{
    public VoiceType type;

    public NativeVoiceSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, VoiceType type) : base(audioSourcePrefab, script, parent, null)
    {
        // Set after the base constructor runs, so this wrapper uses the voice category's native
        // player.
        nativeAudioType = NativeAudioType.Voice;
        this.type = type;
        audioSource.gameObject.name = type.ToString();
    }

    #region Native

    new public static void Initialize(int soundNumber)
    {
        NativeSoundSource.Initialize(soundNumber, NativeAudioType.Voice);
    }

    new public static void Load(string id, string directory)
    {
        NativeSoundSource.Load(id, directory, NativeAudioType.Voice);
    }

    new public static void Load(string id, string path, string file)
    {
        // Takes the folder and the file name separately, the way
        // NativeSourceManager.Load(VoiceType) passes them.
        NativeSoundSource.Load(id, path, file, NativeAudioType.Voice);
    }

    new public static bool IsLoaded(string id)
    {
        return NativeSoundSource.IsLoaded(id, NativeAudioType.Voice);
    }

    public static void Unload(VoiceType type)
    {
        NativeSoundSource.Unload(type.ToString(), NativeAudioType.Voice);
    }

    new public static void UnloadAll()
    {
        NativeSoundSource.UnloadAll(NativeAudioType.Voice);
    }

    public override void SetVolume(float volume)
    {
        // Like every playback call below, this addresses the native voice by its type name.
        SetVolume(type.ToString(), volume);
    }

    /// <summary>
    /// Plays an audio.
    /// </summary>
    public override void Play()
    {
        Play(type.ToString());
    }

    /// <summary>
    /// Pauses an audio.
    /// </summary>
    public override void Pause()
    {
        Pause(type.ToString());
    }

    /// <summary>
    /// Resumes playback of an audio.
    /// </summary>
    public override void Resume()
    {

        Resume(type.ToString());
    }

    /// <summary>
    /// Stops an audio.
    /// </summary>
    public override void StopAudio()
    {
        StopAudio(type.ToString());
    }

    /// <summary>
    /// Releases an audio.
    /// </summary>
    public override void Release()
    {
        Release(type.ToString());
    }
    #endregion
}
