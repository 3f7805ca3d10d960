/*
 * Carries one day's challenge parameters from DailyEventController to DailyChallengeBuilder: the
 * seed, three difficulty weights that need not add up to one, the tile count to reach and the coin
 * count to keep.
 */
using UnityEngine;

public class DailyChallengeData 
{
	public int seed;
	public float easyWeight;
	public float mediumWeight;
	public float hardWeight;
	public int numberOfTiles;
	public int numberOfCoins;
	public DailyChallengeDifficulty difficulty;

	public DailyChallengeData(int seed, float easyWeight, float mediumWeight, float hardWeight, int numberOfTiles, int numberOfCoins, DailyChallengeDifficulty difficulty) 
	{
		this.seed = seed;
		this.easyWeight = easyWeight;
		this.mediumWeight = mediumWeight;
		this.hardWeight = hardWeight;
		this.numberOfTiles = numberOfTiles;
		this.numberOfCoins = numberOfCoins;
		this.difficulty = difficulty;
	}
}
