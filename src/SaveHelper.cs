/*
 * Scores a save by its progress so two saves can be compared, and exposes the counts the score is
 * built from. The level counts walk every level of every pack listed in Database.Instance and read
 * the save's progress for each, stars come from comparing points with the three thresholds in
 * ConfigDatabase, and GetSaveFreshness weights these counts into one number. SaveDatabase uses
 * that number to choose between local, external and cloud copies.
 */
using UnityEngine;

public class SaveHelper
{
    /// <summary>
    /// Finished levels weigh most, then songs, characters, stars and tries; e.g. 3 finished levels,
    /// 1 song, 2 characters, 5 stars and 40 tries score 60000 + 8000 + 14000 + 22500 + 4400 =
    /// 108900.
    /// </summary>
    public static int GetSaveFreshness(SaveData save)
    {
        int freshness = 0;
        freshness += GetFinishedLevelsCount(save) * 20000;
        freshness += GetPurchasedSongsCount(save) * 8000;
        freshness += GetCollectedCharactersCount(save) * 7000;
        freshness += GetTotalCollectedStars(save) * 4500;
        freshness += GetTotalTriesCount(save) * 110;
        return freshness;
    }

    public static int GetTotalCollectedStars(SaveData save)
    {
        int starsCollected = 0;
        for (int levelPackNumber = 0; levelPackNumber < Database.Instance.levelPacks.Length; levelPackNumber++)
        {
            for (int levelNumber = 0; levelNumber < Database.Instance.levelPacks[levelPackNumber].levelResources.Length; levelNumber++)
            {
                starsCollected += GetCollectedStarsForLevel(save, levelPackNumber, levelNumber);
            }
        }

        Logger.Log("GetTotalCollectedStars: " + starsCollected);
        return starsCollected;
    }

    /// <summary>
    /// Each threshold reached adds one star, so a level yields 0 to 3; with thresholds 100, 200 and
    /// 300, 250 points give 2 stars. The checks are independent, so reaching one threshold counts
    /// even if a lower one is missed.
    /// </summary>
    private static int GetCollectedStarsForLevel(SaveData saveData, int levelPack, int levelNumber)
    {
        int points = saveData.GetProgressForLevel(levelPack, levelNumber).pointsCollected;
        int stars = 0;
        if(points >= ConfigDatabase.Instance.pointsConfig.easyPoints)
            stars++;

        if (points >= ConfigDatabase.Instance.pointsConfig.mediumPoints)
            stars++;

        if (points >= ConfigDatabase.Instance.pointsConfig.hardPoints)
            stars++;

        return stars;
    }

    public static int GetCollectedCharactersCount(SaveData saveData)
    {
        int charactersCollected = saveData.OwnedCharacters.Count;
        Logger.Log("GetCollectedCharactersCount: " + charactersCollected);
        return charactersCollected;
    }

    /// <summary>
    /// Daily challenge tries are added on top of the per-level tries, so they raise the freshness
    /// score as well.
    /// </summary>
    public static int GetTotalTriesCount(SaveData saveData)
    {
        int tries = 0;
        for (int levelPackNumber = 0; levelPackNumber < Database.Instance.levelPacks.Length; levelPackNumber++)
        {
            for (int levelNumber = 0; levelNumber < Database.Instance.levelPacks[levelPackNumber].levelResources.Length; levelNumber++)
            {
                tries += saveData.GetProgressForLevel(levelPackNumber, levelNumber).tries;
            }
        }
        tries += saveData.DailyChallenge.totalTries;
        Logger.Log("GetTotalTriesCount: " + tries);
        return tries;
    }

    public static int GetFinishedLevelsCount(SaveData saveData)
    {
        int finishedLevels = 0;
        for (int levelPackNumber = 0; levelPackNumber < Database.Instance.levelPacks.Length; levelPackNumber++)
        {
            for (int levelNumber = 0; levelNumber < Database.Instance.levelPacks[levelPackNumber].levelResources.Length; levelNumber++)
            {
                if (saveData.GetProgressForLevel(levelPackNumber, levelNumber).finished)
                    finishedLevels++;
            }
        }

        Logger.Log("GetFinishedLevelsCount: " + finishedLevels);
        return finishedLevels;
    }

    /// <summary>
    /// GetSaveFreshness does not use this value.
    /// </summary>
    public static int GetDailyChallengePercent(SaveData saveData)
    {
        int dailychallengePercent = saveData.DailyChallenge.percent;
        Logger.Log("GetDailyChallengePercent: " + dailychallengePercent);
        return dailychallengePercent;
    }

    /// <summary>
    /// GetSaveFreshness does not use coins.
    /// </summary>
    public static int GetCollectedCoins(SaveData saveData)
    {
        int collectedCoins = saveData.Player.coins;
        Logger.Log("GetCollectedCoins: " + collectedCoins);
        return collectedCoins;
    }

    public static int GetPurchasedSongsCount(SaveData saveData)
    {
        int purchasedSongs = saveData.OwnedMusicList.Count;
        Logger.Log("GetPurchasedSongsCount: " + purchasedSongs);
        return purchasedSongs;
    }
}
