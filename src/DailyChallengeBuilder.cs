/*
 * Builds the daily challenge as one tile grid: a five-column warm-up, then stored sections picked
 * at random until a tile count is reached, then a five-column end. Coins are then thinned to a
 * target count. One System.Random, seeded from the challenge data, drives the difficulty picks,
 * section picks and coin shuffle, so the same seed and the same stored sections give the same
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyChallengeBuilder : MonoBehaviour 
{
	/// <summary>
	/// The sections of the last built challenge: each Build call starts the list anew.
	/// </summary>
	public List<GeneratedSection> generatedSections = new List<GeneratedSection>();

	private System.Random random;


	private static DailyChallengeBuilder instance;
	public static DailyChallengeBuilder Instance
	{
		get
		{
			if (object.ReferenceEquals(instance, null)) {
				instance = FindObjectOfType<DailyChallengeBuilder>();
			}
			return instance;
		}
	}

	public class GeneratedSection
	{
		public int fromIndex;
		public int toIndex;
		public string name;

		public GeneratedSection(int fromIndex, int toIndex, string name)
		{
			this.fromIndex = fromIndex;
			this.toIndex = toIndex;
			this.name = name;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public LevelData Build(DailyChallengeData data)
	{
		random = new System.Random(data.seed);
		generatedSections.Clear();
		LevelData currentData = CreateWarmup(5);
		int totalTilesCount = 0;
		while (totalTilesCount < data.numberOfTiles)
		{
			string[] difficultySections = GetNextDifficultySections(data.easyWeight, data.mediumWeight, data.hardWeight);
			string sectionName = GetRandomSection(difficultySections);
			LevelData nextData = LevelData.CreateFromSave(sectionName);
			// Each append adds one column fewer than the section holds, since AppendLevelData
			// drops the section's first column. The counter excludes the warm-up and end, and the
			// last section can overshoot numberOfTiles.
			totalTilesCount += nextData.tiles.GetLength(0) - 1;
			// fromIndex is the grid length before the append, and toIndex is that length plus the
			// full section length.
			generatedSections.Add(new GeneratedSection(currentData.tiles.GetLength(0), currentData.tiles.GetLength(0) + nextData.tiles.GetLength(0), sectionName));
			currentData = AppendLevelData(currentData, nextData);
		}
		// Only this final append keeps End tiles. End tiles inside the earlier sections were
		// already turned into Basic tiles.
		currentData = AppendLevelData(currentData, CreateEnd(5), true);
		ReduceCoins(currentData, data.numberOfCoins);
		Logger.Log(string.Format("Daily challange built, number of segments: {0}, number of tiles: {1}", generatedSections.Count, totalTilesCount));
		return currentData;
	}

	private void ReduceCoins(LevelData currentData, int coins)
	{
		//gather coins:
		List<Position> coinsOnLevel = new List<Position>();
		for (int i = 0; i < currentData.tiles.GetLength(0); i++)
		{
			for (int j = 0; j < currentData.tiles.GetLength(1); j++)
			{
				if (currentData.tiles[i, j].pickupData != null && currentData.tiles[i, j].pickupData.type == PickupType.Coin)
				{
					coinsOnLevel.Add(new Position(i, j));
				}
			}
		}
		Logger.Log(string.Format("Reducing {0} coins to {1}", coinsOnLevel.Count, coins));
		// The coin positions are shuffled with the seeded generator, and the first Count - coins
		// of them lose their pickup. With 40 coins and a target of 25, 15 are removed. If the
		// target is at or above the count, nothing changes.
		if (coins < coinsOnLevel.Count)
		{
			ListShuffler.Shuffle(coinsOnLevel, random);
			for (int removeIndex = 0; removeIndex < coinsOnLevel.Count - coins; removeIndex++)
			{
				currentData.tiles[coinsOnLevel[removeIndex].index, coinsOnLevel[removeIndex].height].pickupData = null;
			}
		}
	}

	private string[] GetNextDifficultySections(float easyWeight, float mediumWeight, float hardWeight)
	{
        // Turns the weights into cumulative thresholds. Weights 2, 1, 1 mean easy below 0.5,
        // medium below 0.75 and hard up to 1, so a draw of 0.6 picks the medium sections.
        float sum = easyWeight + mediumWeight + hardWeight;
        easyWeight /= sum;
        mediumWeight = easyWeight + (mediumWeight/sum);
        hardWeight = 1;
        float randomValue = RandomFloatRange.Next(random, 0f, 1f);
        if (0f <= randomValue && randomValue < easyWeight)
        {
            return SectionDatabase.Instance.easySections;
        }
        else if (easyWeight <= randomValue && randomValue < mediumWeight)
        {
            return SectionDatabase.Instance.mediumSections;
        }
        else if (mediumWeight <= randomValue && randomValue <= hardWeight)
        {
            return SectionDatabase.Instance.hardSections;
        }
        else
        {
            Logger.LogError("ASSERT: random value is out of bounds");
            return SectionDatabase.Instance.easySections;
        }
	}

	private LevelData CreateWarmup(int lenght)
	{
		LevelData result = new LevelData();
		// Row 0 is Empty and row 1 is Basic ground, with a Start tile on the first column.
		result.tiles = new TileData[lenght, 2];
		for (int i = 0; i < lenght; i++)
		{
			result.tiles[i, 0] = new TileData(i, 0, TileType.Empty, true);
			result.tiles[i, 1] = new TileData(i, 1, TileType.Basic, false);
		}
		result.tiles[0, 1] = new TileData(0, 1, TileType.Start, false);
		return result;
	}

	private LevelData CreateEnd(int lenght)
	{
		LevelData result = new LevelData();
		result.tiles = new TileData[lenght, 2];
		for (int i = 0; i < lenght; i++)
		{
			result.tiles[i, 0] = new TileData(i, 0, TileType.Empty, true);
			result.tiles[i, 1] = new TileData(i, 1, TileType.Basic, false);
		}
		result.tiles[lenght - 1, 1] = new TileData(lenght - 1, 1, TileType.End, false);
		return result;
	}

	private string GetRandomSection(string[] sections)
	{
		return sections[this.random.Next(0, sections.Length)];
	}

	private LevelData AppendLevelData(LevelData current, LevelData appendum, bool withEnd = false)
	{
		int lengh = current.tiles.GetLength(0);
		int height = current.tiles.GetLength(1);
		int lenghAppendum = appendum.tiles.GetLength(0);
		int heightAppendum = appendum.tiles.GetLength(1);
		// The appended section's column 0 is skipped, and the shorter grid is padded with Empty
		// tiles up to the taller height. A 5-column grid plus an 8-column section gives 12
		// columns, where columns 5 to 11 come from section columns 1 to 7.
		TileData[,] result = new TileData[lengh + lenghAppendum - 1, Mathf.Max(height, heightAppendum)];
		for (int i = 0; i < result.GetLength(0); i++)
		{
			for (int j = 0; j < result.GetLength(1); j++)
			{
				//origin
				if (i < lengh)
				{
					if (j >= height)
					{
						result[i, j] = new TileData(i, j, TileType.Empty, true);
					}
					else
					{
						result[i, j] = current.tiles[i, j];
					}
				}
				//append
				else
				{
					if (j >= heightAppendum)
					{
						result[i, j] = new TileData(i, j, TileType.Empty, true);
					}
					else
					{
						result[i, j] = appendum.tiles[i - lengh + 1, j];
					}
				}
				// Every tile's position is reset to its place in the combined grid.
				result[i, j].position = new Position(i, j);
				//end cannot be in the middle
				if (!withEnd && result[i,j].type == TileType.End)
				{
					result[i,j].type = TileType.Basic;
				}
			}
		}
		LevelData levelData = new LevelData();
		levelData.tiles = result;
		return levelData;
	}
}
