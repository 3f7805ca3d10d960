/*
 * Holds audio settings per type in three serialized arrays and finds an entry by its type, reached
 * through one static instance. Awake sets that instance, and the getter searches the scene only
 * while it is still null. Lookups scan linearly and return the first matching entry, or null when
 * none matches; sound and voice misses also log an error.
 */
using UnityEngine;

public class AudioDatabase : MonoBehaviour
{
	private static AudioDatabase instance;
	public static AudioDatabase Instance
    {
		get
        {
			// ReferenceEquals skips Unity's overloaded null check, so a destroyed instance still
			// counts as set and the scene is not searched again.
			if (ReferenceEquals(instance, null))
				instance = GameObject.FindObjectOfType<AudioDatabase>();

			return instance;
		}
	}

	//android dir list
	public static string musicDirectory = "Music";
	public static string soundDirectory = "Sound";
	public static string voiceDirectory = "Voice";

	public MusicEntry[] musicEntrties;
	public SoundEntry[] soundEntrties;
	public VoiceEntry[] voiceEntrties;

	/// <summary>
	/// Overwrites any instance the getter found earlier, so the most recently awakened component is
	/// the one used.
	/// </summary>
	void Awake()
    {
		instance = this;
	}

	public MusicEntry GetAudioData(MusicType type)
    {
		// A missing music type returns null silently, unlike the sound and voice lookups below.
		foreach (MusicEntry entry in musicEntrties)
        {
			if (entry.type == type)
				return entry;
		}

		return null;
	}

	public SoundEntry GetAudioData(SoundType type)
    {
		foreach (SoundEntry entry in soundEntrties)
        {
			if (entry.type == type)
				return entry;
		}

		Logger.LogError("Hiányzó adat (type:" + type + ")");
		return null;
	}

	public VoiceEntry GetAudioData(VoiceType type)
    {
		foreach (VoiceEntry entry in voiceEntrties)
        {
			if (entry.type == type)
				return entry;
		}

		Logger.LogError("Hiányzó adat (type:" + type + ")");
		return null;
	}

	[System.Serializable]
	public class MusicEntry
    {
		public MusicType type;

		//pc settings
		public Audio.Extension extension;

		//android settings
		public Audio.Extension androidMusicCutsExtension;
		public string androidMusicCutsPrefix;
		public int androidMusicCutsNumber;

		public AudioSource sourcePrefab;
	}

	[System.Serializable]
	public class SoundEntry
    {
		public SoundType type;

		//pc settings
		public Audio.Extension extension;

		public AudioSource sourcePrefab;
	}

	[System.Serializable]
	public class VoiceEntry
    {
		public VoiceType type;
        public VoiceName name;
		public SoundType eqvivalentSoundType;
		public Audio.Extension extension;

		public AudioSource sourcePrefab;

		[Range(0f, 5f)]
		public float clipSize;

		[Range(0.5f, 3f)]
		public float minPitch;
		[Range(0.5f, 3f)]
		public float maxPitch;
	}
}
