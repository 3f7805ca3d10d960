/*
 * Works out the current day for the daily challenge, with the day rolling over at
 * hourWhenDayChange instead of midnight, and turns that day into a DailyChallengeData. On Start it
 * clears saved daily progress if a day has passed since the last launch, then records this launch.
 * The day count seeds a System.Random that picks one Setting for the stored difficulty, and the
 * coin counts come from ConfigDatabase.
 */
using System;
using UnityEngine;



public class DailyEventController : MonoBehaviour
{
	[Serializable]
	public class Setting 
	{
		public float easyWeight;
		public float mediumWeight;
		public float hardWeight;
		public int numberOfTiles;
	}

	public static int hourWhenDayChange;
	public static bool debugAlwaysTomorrow;

	public float easyGlobalWeight;
	public Setting[] easySettings;

	public float mediumGlobalWeight;
	public Setting[] mediumSettings;

	public float hardGlobalWeight;
	public Setting[] hardSettings;


	private static DailyEventController instance;
	public  static DailyEventController Instance
	{
		get
		{
			if (object.ReferenceEquals(instance, null)) {
				instance = FindObjectOfType<DailyEventController>();
			}
			return instance;
		}
	}

	private static DateTime Now 
	{
		get
		{
			return DateTime.Now;
		}
	}


	void Awake()
	{
		// Unlike the other singletons here, Awake keeps an instance that is already set instead of
		// overwriting it.
		if (object.ReferenceEquals(instance, null)) {
			instance = this;
		}
	}

	void Start()
	{
		// Must run before RegisterGameLaunch, because that call overwrites the stored launch time
		// this comparison reads.
		ClearOldDailyChallengeProgress();
		SaveManager.Instance.RegisterGameLaunch(Now.ToBinary());
	}

	public void ClearOldDailyChallengeProgress()
	{
		int daysDifference = DaysSincePreviousTime(SaveManager.Instance.GetLastGameLaunchTime());
		Logger.Log("Days Since Previous Launch: " + daysDifference);
		if (daysDifference >= 1) 
		{
			SaveManager.Instance.ClearDailyChallengeProgress();
		}
	}

	public DailyChallengeData GetDailyChallengeDataForToday()
	{
		int seed = 0;
		// The seed is the number of whole days since year 1, counted from hourWhenDayChange, so it
		// goes up by one each day at that hour. With the hour set to 6, the time 05:59 still gives
		// the previous day's seed.
		DateTime baseDate = new DateTime(0);
		baseDate = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, hourWhenDayChange, 0, 0);
		TimeSpan span = Now - baseDate;
		seed = span.Days;
		Logger.Log("Seed: " + seed);
		System.Random random = new System.Random(seed);
		DailyChallengeDifficulty difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
		// The same seeded generator picks the Setting, so every launch on one day at one
		// difficulty gets the same setting.
		Setting setting = GetRandomSetting(random, difficulty);
		Logger.Log("Difficulty for today: " + difficulty.ToString());
		float easyWeight = setting.easyWeight;
		float mediumWeight = setting.mediumWeight;
		float hardWeight = setting.hardWeight;
		int numberOfTiles = setting.numberOfTiles;
		int numberOfCoins = 0;
		switch (difficulty)
		{
			case DailyChallengeDifficulty.Easy: 
				numberOfCoins = ConfigDatabase.Instance.dailyCoinsConfig.easyCoins;
				break;
			case DailyChallengeDifficulty.Medium: 
				numberOfCoins = ConfigDatabase.Instance.dailyCoinsConfig.mediumCoins;
				break;
			case DailyChallengeDifficulty.Hard: 
				numberOfCoins = ConfigDatabase.Instance.dailyCoinsConfig.hardCoins;
				break;
		}
		DailyChallengeData data = new DailyChallengeData(seed, easyWeight, mediumWeight, hardWeight, numberOfTiles, numberOfCoins, difficulty);
		Logger.Log(string.Format("Setting for today: easyWeight: {0}, mediumWeight: {1}, hardWeight: {2}, tiles: {3}, coins: {4}", easyWeight, mediumWeight, hardWeight, numberOfTiles, numberOfCoins));
		return data;
	}

	private Setting GetRandomSetting(System.Random random, DailyChallengeDifficulty difficulty)
	{
		Setting[] settings = easySettings;
		switch (difficulty)
		{
			case DailyChallengeDifficulty.Easy: settings = easySettings; break;
			case DailyChallengeDifficulty.Medium: settings = mediumSettings; break;
			case DailyChallengeDifficulty.Hard: settings = hardSettings; break;
		}
		int randomNumber = random.Next(settings.Length);
		return settings[randomNumber];
	}

	public string GetNextDayFormattedCountown()
	{
		DateTime now = Now;
		// Counts down to hourWhenDayChange on the next calendar day. At 22:30:15 with the hour set
		// to 0, the result is 01:29:45.
		DateTime tomorrow = new DateTime(now.Year, now.Month, now.Day, hourWhenDayChange, 0, 0);
		tomorrow = tomorrow.AddDays(1);
		TimeSpan span = tomorrow - now;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
	}

	public static int DaysSincePreviousTime(long previousTime)
	{
		if (debugAlwaysTomorrow)
		{
			return 1;
		}

		DateTime previousDateTime = DateTime.FromBinary(previousTime);
		// Moves the previous launch back to the last hourWhenDayChange at or before it, then counts
		// whole days elapsed. A launch at 23:00, with the hour set to 0 and the current time 01:00 the
		// next day, is 25 hours, so the result is 1.
		DateTime previousDateWithTimeSet = new DateTime(previousDateTime.Year, previousDateTime.Month, previousDateTime.Day, hourWhenDayChange, 0, 0);
		if (previousDateWithTimeSet > previousDateTime) previousDateWithTimeSet = previousDateWithTimeSet.AddDays(-1);
		return (Now - previousDateWithTimeSet).Days;
	}
}
