/*
 * Indexes prefabs and values set in the inspector: tile prefabs by tile type, character configs by
 * id, pickup prefabs by pickup type, colours by colour type and tutorial animations by section
 * number. Awake caches the static Instance and fills the dictionaries from the arrays, keeping the
 * first entry when a key repeats. Each getter has a fallback for a missing key or a null value:
 * the first array entry for prefabs, configs and animations, and magenta for colours.
 */
using UnityEngine;
using System.Collections.Generic;

public class Database : MonoBehaviour
{

	[System.Serializable]
	public struct TileEntry
	{
		public string name;
		public TileType type;
		public Tile prefab;
	}
	public Database.TileEntry[] tilePrefabEntries;
	public Ball ballPrefab;

	[System.Serializable]
	public struct CharacterEntry
	{
		public CharacterId id;
		public CharacterConfig character;
	}
	public CharacterEntry[] characterEntries;

	public CharacterId[] iosBannedCharacters;
	public CharacterId[] androidBannedCharacters;

	[System.Serializable]
	public struct PickupEntry
	{
		public PickupType type;
		public Pickup prefab;
	}
	public PickupEntry[] pickupPrefabEntries;

	[System.Serializable]
	public class ColorEntry
	{
		public ColorType type;
		public Color color;
	}
	public ColorEntry[] colorEntries;

	public LevelPack[] levelPacks;
	public Transform springDotPrefab;

	[System.Serializable]
	public class TutorialAnimEntry
	{
		public int section;
		public GameObject anim;
	}
	public TutorialAnimEntry[] tutorialAnimEntries;

	public Checkpoint checkpointPrefab;

	private Dictionary<TileType, Tile> tilePrefabs =				new Dictionary<TileType, Tile>();
	private Dictionary<CharacterId, CharacterConfig> characterConfigs = new Dictionary<CharacterId, CharacterConfig>();
	private Dictionary<PickupType, Pickup> pickupPrefabs = 			new Dictionary<PickupType, Pickup>();
	private Dictionary<ColorType, Color> colors =					new Dictionary<ColorType, Color>();
	private Dictionary<int, GameObject> tutorialAnims =				new Dictionary<int, GameObject>();


	public Database.CharacterEntry[] GetAllCharacters() {
		List<CharacterId> bannedCharacters = new List<CharacterId>();

		// Android and Rokutv share the Android banned list, iOS uses its own list, and other
		// platforms ban nothing.
		if (PlatformChecker.PlatformType == PlatformTypes.IOS) {
			bannedCharacters = new List<CharacterId>(iosBannedCharacters);
		}

		if (PlatformChecker.PlatformType == PlatformTypes.Android || PlatformChecker.PlatformType == PlatformTypes.Rokutv) {
			bannedCharacters =  new List<CharacterId>(androidBannedCharacters);
		}

		// The result's size is the character count minus the length of the banned list. It is
		// filled in the original order, skipping banned ids.
		Database.CharacterEntry[] allAvailableCharacters = new Database.CharacterEntry[characterEntries.Length - bannedCharacters.Count];
		int characterArrayIterator = 0;
		for (int i = 0; i<characterEntries.Length; i++){
			if (!bannedCharacters.Contains(characterEntries[i].id)) {
				allAvailableCharacters[characterArrayIterator] = characterEntries[i];
				characterArrayIterator ++;
			}
		}

		return allAvailableCharacters;
	}

	private static Database instance;
	public static Database Instance
	{
		get
		{
			if (object.ReferenceEquals(instance, null)) {
				instance = FindObjectOfType<Database>();
			}
			return instance;
		}
	}

	public Tile GetTilePrefab(TileType type)
	{
		Tile result = null;
		tilePrefabs.TryGetValue(type, out result);
		// A missing type and a type mapped to a null prefab both land here, so tilePrefabEntries
		// must not be empty.
		if (result == null)
		{
			result = tilePrefabEntries[0].prefab;
		}
		return result;
	}

	public CharacterConfig GetBallPrefab(int id) {
		// Casts the number directly to CharacterId, so an int with no matching id reaches the
		// fallback in the other overload.
		return GetBallPrefab((CharacterId)id);
	}

	public CharacterConfig GetBallPrefab(CharacterId id)
	{
		CharacterConfig result = null;
		characterConfigs.TryGetValue(id, out result);
		if (result == null)
		{
			result = characterEntries[0].character;
		}
		return result;
	}

	public Pickup GetPickupPrefab(PickupType type)
	{
		Pickup result = null;
		pickupPrefabs.TryGetValue(type, out result);
		if (result == null)
		{
			result = pickupPrefabEntries[0].prefab;
		}
		return result;
	}

	public Color GetColor(ColorType type)
	{
		Color result;
		if (!colors.TryGetValue(type, out result))
		{
			// Colours have no null case, so only a missing key returns magenta.
			result = Color.magenta;
		}
		return result;
	}

	public GameObject GetTutorialAnim(int id)
	{
		GameObject result = null;
		tutorialAnims.TryGetValue(id, out result);
		if (result == null)
		{
			result = tutorialAnimEntries[0].anim;
		}
		return result;
	}

	void Awake()
	{
		instance = this;
		// Any lookup made before this runs sees empty dictionaries and returns the fallbacks.
		PopulateDictionaries();
	}

	private void PopulateDictionaries()
	{
		for (int i = 0; i < tilePrefabEntries.Length; i++)
		{
			if (!tilePrefabs.ContainsKey(tilePrefabEntries[i].type))
			{
				tilePrefabs.Add(tilePrefabEntries[i].type, tilePrefabEntries[i].prefab);
			}
		}
		for (int i = 0; i < characterEntries.Length; i++)
		{
			if (!characterConfigs.ContainsKey(characterEntries[i].id))
			{
				characterConfigs.Add(characterEntries[i].id, characterEntries[i].character);
			}
		}
		for (int i = 0; i < pickupPrefabEntries.Length; i++)
		{
			if (!pickupPrefabs.ContainsKey(pickupPrefabEntries[i].type))
			{
				pickupPrefabs.Add(pickupPrefabEntries[i].type, pickupPrefabEntries[i].prefab);
			}
		}
		for (int i = 0; i < colorEntries.Length; i++)
		{
			if (!colors.ContainsKey(colorEntries[i].type))
			{
				colors.Add(colorEntries[i].type, colorEntries[i].color);
			}
		}
		for (int i = 0; i < tutorialAnimEntries.Length; i++)
		{
			if (!tutorialAnims.ContainsKey(tutorialAnimEntries[i].section))
			{
				tutorialAnims.Add(tutorialAnimEntries[i].section, tutorialAnimEntries[i].anim);
			}
		}
	}
}
