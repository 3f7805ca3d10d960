/*
 * Holds the game's tuning values, set in the inspector, on one scene object: level tile sizes,
 * point values, progress, tips, tutorials, coin rewards, store values, checkpoint costs and the
 * music list. Other code reads them through the static Instance, such as daily coin counts and the
 * tile sizes and point values used by floating numbers. Awake caches the instance and indexes the
 * music entries by type. Until Awake has run, GetMusic finds nothing and falls back to the first
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConfigDatabase : MonoBehaviour
{
	public int stagesInPack = 9;
	public float jumpTreshold = .33f;

	[Serializable]
	public class LevelConfig
	{
		public int tileWidth = 100;
		public int tileHeight = 90;
		public int tilesInOneLane = 8;
		public float spriteWidth = 100.0f;
		public float spriteHeight = 90.0f;
		public float smallHeight = 45.0f;
	}

	[Serializable]
	public class PointConfig
	{
		public int easyPoints = 10;
		public int mediumPoints = 30;
		public int hardPoints = 50;

		/// <summary>
		/// Returns the hard value on its own. It does not add up the three values.
		/// </summary>
		public int TotalPoints { get { return hardPoints; } }
	}

	[Serializable]
	public class ProgressConfig
	{
		public int[] levelpackRequirements;
	}

	[Serializable]
	public class TipsConfig
	{
		[Serializable]
		public class Entry
		{
			public string key;
			public int number;
		}

		public Entry stageFinished;
		public Entry dailyFinished;
		public Entry diedOnHard;
		public Entry diedElsewhere;
		public Entry diedOnDaily;
	}

	[Serializable]
	public class TutorialConfig
	{
		public int firstTutorial;
		public int lastTutorial;
	}

	[Serializable]
	public class SlotmachineConfig
	{
		public int characterCost;
	}

	[Serializable]
	public class CheckpointConfig
	{
		public int defaultCost;
		public int[] checkpointCosts;
	}

	[Serializable]
	public class DailyCoinsConfig
	{
		public int easyCoins;
		public int mediumCoins;
		public int hardCoins;
	}

	[Serializable]
	public class StoreCoinsConfig
	{
		public int shieldForever;
		public int coin1000;
		public int openAllMap;
		public int freePoint;
	}

	[Serializable]
	public class StoreCoinsPriceConfig
	{
		public int shieldForever;
		public int coin1000;
		public int openAllMap;
		public int freePoint;
	}

	[Serializable]
	public class MusicSelectEntry
	{
		public string musicName;
		public MusicType musicType;
		public MusicType sampleId;
		public string spriteResourceName;
		public int cost;
	}

	[Serializable]
	public class MusicSelectHint
	{
		public int number = 1;
		public HintController.State state;
	}

	public LevelConfig levelConfig;
	public PointConfig pointsConfig;
	public ProgressConfig progressConfig;
	public TipsConfig tipsConfig;
	public TutorialConfig tutorialConfig;
	public SlotmachineConfig slotmachineConfig;
	public CheckpointConfig checkpointConfig;
	public DailyCoinsConfig dailyCoinsConfig;
	public StoreCoinsConfig storeCoinsConfig;
	public StoreCoinsPriceConfig storeCoinsPriceConfig;
	public MusicSelectEntry[] musicSelectEntries;
	public MusicSelectHint[] musicSelectHints;
	/// <summary>
	/// Filled once in Awake from musicSelectEntries. When a type repeats, the first entry is kept.
	/// </summary>
	private Dictionary<MusicType, MusicSelectEntry> musics = new Dictionary<MusicType, MusicSelectEntry>();

	/// <summary>
	/// Uses value as an index into checkpointCosts and returns defaultCost for anything outside
	/// that range. With costs {10, 20, 30}, value 2 gives 30, while 3 or -1 gives defaultCost.
	/// </summary>
	public int GetCheckpointCostForValue(int value)
	{
		if (0 <= value && value < checkpointConfig.checkpointCosts.Length)
		{
			return checkpointConfig.checkpointCosts[value];
		}
		else 
		{
			return checkpointConfig.defaultCost;
		}
	}
	/// <summary>
	/// An unknown type falls back to the first music entry, so musicSelectEntries must not be
	/// empty.
	/// </summary>
	public MusicSelectEntry GetMusic(MusicType musicType) {
		MusicSelectEntry music = null;
		if (!musics.TryGetValue(musicType, out music)) {
			music = musicSelectEntries[0];
		}
		return music;
	}

	private static ConfigDatabase instance;
	public static ConfigDatabase Instance
	{
		get
		{
			// ReferenceEquals skips Unity's overloaded null check. The scene search runs only
			// while the field has never been set, and a cached object is returned even after it is
			// destroyed.
			if (object.ReferenceEquals(instance, null)) {
				instance = FindObjectOfType<ConfigDatabase>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		PopulateDictionaries();
	}

	private void PopulateDictionaries() {
		for (int i = 0; i < musicSelectEntries.Length; i++) {
			if (!musics.ContainsKey(musicSelectEntries[i].musicType)) {
				musics.Add(musicSelectEntries[i].musicType, musicSelectEntries[i]);
			}
		}
	}
}
