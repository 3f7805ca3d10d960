/*
 * Keeps one scene-wide object that reads and edits the loaded save data: level and daily progress,
 * coins, unlocks, purchases, characters, music and settings. Init must run before any other
 * member, because nearly all of them go through saveDatabase or configDatabase. Most setters
 * change a field of saveDatabase.SaveData and then call saveDatabase.Save. The try counters and
 * coin pickups change memory only and are written by a later call that saves. Level unlocking is
 * chained: stars come from point thresholds in the config, and a pack opens once enough stars are
 * collected across all levels, or when it is purchased.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, set by Awake or found lazily by the Instance getter.
	/// </summary>
	private static SaveManager instance = null;
	public static SaveManager Instance {
		get {
			// ReferenceEquals bypasses Unity's overloaded null check, so a destroyed but still
			// referenced instance is returned as it is. Only a field that was never set triggers
			// the FindObjectOfType search.
			if (object.ReferenceEquals (instance, null)) {
				instance = FindObjectOfType<SaveManager>();
			}
			return instance;
		}
	}
    /// <summary>
    /// Starts as an empty lambda, so ReduceCoins can invoke it without a null check.
    /// </summary>
    public static Action onReduceCoinsEvent = () => { };
    /// <summary>
    /// Receives which volume channel changed; the volume setters raise it after storing the new
    /// value and before saving.
    /// </summary>
    public Action<NativeAudioType> onChangeVolumeEvent = ( a) => { };

	private SaveDatabase saveDatabase;
	private ConfigDatabase configDatabase;
	/// <summary>
	/// True from the start of Syncronize until its callback has finished.
	/// </summary>
	private bool syncronizing = false;
	public bool Syncronizing {
		get {
			return syncronizing;
		}
	}

	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Every call applies the rule again that granted free checkpoints also mark the remove-ads
	/// bonus as given, and saves when that happens.
	/// </summary>
	public void Init(SaveDatabase saveDatabase, ConfigDatabase configDatabase) {
		this.saveDatabase = saveDatabase;
		this.configDatabase = configDatabase;

		if (IsFreeCheckpointsGranted ()) {
			SetBonusRemoveAdsGiven (true);
		}
    }
    #region Sync with cloud

    /// <summary>
    /// On success it clears old daily progress and stamps the launch time; a failure skips both.
    /// The result callback runs while Syncronizing still reports true, because the flag is cleared
    /// only after the callback returns.
    /// </summary>
    public void Syncronize(Action<bool> result) {
		syncronizing = true;
		saveDatabase.Syncronize ((bool success) => {
			if (success) {
				DailyEventController.Instance.ClearOldDailyChallengeProgress();
				RegisterGameLaunch (DateTime.Now.ToBinary());
			}
			if (result != null) result(success);
			syncronizing = false;
		});
	}

	#endregion

	#region Get saved data from databse

	public SaveData.LevelProgressSave GetLevelProgress(int levelPack, int levelNumber) {
		return saveDatabase.SaveData.GetProgressForLevel (levelPack, levelNumber);
	}

	public SaveData.LevelProgressSave GetDailyChallengeProgress() {
		return saveDatabase.SaveData.DailyChallenge.progress;
	}

	public DailyChallengeDifficulty GetDailyChallengeDifficulty() {
		return saveDatabase.SaveData.DailyChallenge.difficulty;
	}

	public void SetDailyChallengeDifficulty(DailyChallengeDifficulty difficulty) {
		saveDatabase.SaveData.DailyChallenge.difficulty = difficulty;
		saveDatabase.Save ();
	}

	public int GetDailyChallengePercentage() {
		return saveDatabase.SaveData.DailyChallenge.percent;
	}

	public int GetDailyChallengeWinStreak() {
		return saveDatabase.SaveData.DailyChallenge.winStreak;
	}

	/// <summary>
	/// Each threshold adds one star on its own, so the result ranges from 0 to 3. Example: 150
	/// points with thresholds 100, 200 and 300 passes only the first check and gives 1 star.
	/// </summary>
	public int GetCollectedStarsForLevel(int levelPack, int levelNumber) {
		int collectedPoints = GetLevelProgress (levelPack, levelNumber).pointsCollected;

		int stars = 0;
		if (collectedPoints >= configDatabase.pointsConfig.easyPoints) stars++;
		if (collectedPoints >= configDatabase.pointsConfig.mediumPoints) stars++;
		if (collectedPoints >= configDatabase.pointsConfig.hardPoints) stars++;

		return stars;
	}

	/// <summary>
	/// Walks every level of every pack listed in Database.Instance, so the cost grows with the
	/// total level count. IsLevelPackUnlocked calls this on each check that is not settled by a
	/// purchase.
	/// </summary>
	public int GetTotalCollectedStars() {
		int stars = 0;
		for (int i = 0; i < Database.Instance.levelPacks.Length; i++) {
			for (int j = 0; j < Database.Instance.levelPacks[i].levelResources.Length; j++){
				stars += GetCollectedStarsForLevel (i, j);
			}
		}

		return stars;
	}
		
	/// <summary>
	/// The stored coin value goes through SwtichToReallyNumber before it is returned or used in
	/// arithmetic. Every change in this class converts the result back with SwtichToLockNumber
	/// before storing it.
	/// </summary>
	public int GetTotalCollectedCoins() {
        return coinpl.SwtichToReallyNumber(saveDatabase.SaveData.Player.coins);
	}

	public void AddCoinsOutsideOfStage(int amount) {
        saveDatabase.SaveData.Player.coins = coinpl.SwtichToLockNumber(coinpl.SwtichToReallyNumber(saveDatabase.SaveData.Player.coins) + amount);
		saveDatabase.Save ();
	}

    /// <summary>
    /// Saves before raising onReduceCoinsEvent, so listeners that read the total already see the
    /// reduced value.
    /// </summary>
    public void ReduceCoins(int amount)
    {
        saveDatabase.SaveData.Player.coins = coinpl.SwtichToLockNumber(coinpl.SwtichToReallyNumber(saveDatabase.SaveData.Player.coins) - amount);
        saveDatabase.Save();
        onReduceCoinsEvent();
    }

    /// <summary>
    /// Pack 0, level 0 is always open. Any later level in a pack needs at least one star on the
    /// level before it; for example, (2,3) opens once (2,2) has a star. The first level of every
    /// other pack follows the pack's unlock state.
    /// </summary>
    public bool IsLevelUnlcokked(int levelPack, int levelNumber) {
		if (levelPack == 0 && levelNumber == 0) {
			return true;
		} else if (levelNumber > 0) {
			return GetCollectedStarsForLevel (levelPack, levelNumber - 1) > 0;
		} else {
			return IsLevelPackUnlocked (levelPack);
		}
	}

	public bool IsLevelPackPurchased(int levelPack) {
		return saveDatabase.SaveData.PurchasedPacks.Contains (levelPack);
	}

	/// <summary>
	/// A purchase settles the check at once. Otherwise the pack index must lie inside the
	/// requirements array, and either the total stars reach its requirement or openAllLevel is set.
	/// An index outside that array stays locked unless it was purchased. This reads
	/// ConfigDatabase.Instance, not the configDatabase field.
	/// </summary>
	public bool IsLevelPackUnlocked(int levelPack) {
		if (saveDatabase.SaveData.PurchasedPacks.Contains (levelPack)) {
			return true;
		}

		return 0 <= levelPack && levelPack < ConfigDatabase.Instance.progressConfig.levelpackRequirements.Length &&
			(ConfigDatabase.Instance.progressConfig.levelpackRequirements [levelPack] <= GetTotalCollectedStars () || saveDatabase.SaveData.Player.openAllLevel);
	}

	/// <summary>
	/// The check keeps each pack in the list once; Save runs even when the pack was already there.
	/// </summary>
	public void PurchaseLevelPack(int levelPack) {
		if (!saveDatabase.SaveData.PurchasedPacks.Contains (levelPack)) {
			saveDatabase.SaveData.PurchasedPacks.Add (levelPack);
		}
		saveDatabase.Save ();
	}

	/// <summary>
	/// Negative pack or level indexes are ignored. The counter changes in memory only; this method
	/// does not call Save.
	/// </summary>
	public void IncrementNumberOfTries(int levelPackNumber, int levelNumber) {
		if (levelPackNumber < 0 || levelNumber < 0) return;
		SaveData.LevelProgressSave progress = saveDatabase.SaveData.GetProgressForLevel (levelPackNumber, levelNumber);
		progress.tries++;
	}

	/// <summary>
	/// Raises both the current attempt count and the lifetime count; neither is saved here.
	/// </summary>
	public void IncrementDailyTries() {
		saveDatabase.SaveData.DailyChallenge.progress.tries++;
		saveDatabase.SaveData.DailyChallenge.totalTries++;
	}

	public SaveData.TutorialProgressSave GetTutorialProgress(int tutorialSection) {
		return saveDatabase.SaveData.GetTutorialProgress (tutorialSection);
	}

	public void IncrementTutorialTries(int tutorialSeciton) {
		saveDatabase.SaveData.GetTutorialProgress (tutorialSeciton).tries++;
	}

	public void GameEnded(int levelPackNumber, int levelNumber, PlayStats playStats, bool success) {
		if (levelPackNumber < 0 || levelNumber < 0) return;

		SaveData.LevelProgressSave progress = saveDatabase.SaveData.GetProgressForLevel (levelPackNumber, levelNumber);
		// finished latches: once a run sets it to true, a later failed run never clears it.
		if (!progress.finished) {
			progress.finished = success;
		}

		// Counts every coin pickup over the range 0 to the tile grid's second dimension of the
		// level currently loaded in GameController. The pack and level arguments must therefore
		// describe that same level.
		LinkedList<TileData> coinList = GameController.Instance.levelController.level.data.ListPickups (0, GameController.Instance.levelController.level.data.tiles.GetLength (1), PickupType.Coin);
		int numberOfCoinsToCollect = coinList.Count;
		// Example: 5 coins in the level with 3 positions saved leaves 2, so allCoinsCollected is
		// set to false. The flag is recomputed at the end of every run.
		foreach (TileData coin in coinList) {
			if (progress.pickedUpCoins.Contains (new SaveData.PositionForSave (coin.position))) {
				numberOfCoinsToCollect--;
			}
		}
		if (numberOfCoinsToCollect <= 0) {
			progress.allCoinsCollected = true;
		} else {
			progress.allCoinsCollected = false;
		}

		// Keeps the best score: only a successful run with more points than the stored value
		// replaces it.
		if (success && progress.pointsCollected < playStats.NumberOfPointsCollected) {
			progress.pointsCollected = playStats.NumberOfPointsCollected;
		}
		saveDatabase.Save ();
	}

	public void DailyChallengeEnded(PlayStats playStats, bool success) {
		// The streak rises at most once for each day counted since the last win. A second win
		// while DaysSincePreviousTime still reports 0 changes nothing.
		if (success && DailyEventController.DaysSincePreviousTime(saveDatabase.SaveData.DailyChallenge.lastWinTime) > 0) {
			saveDatabase.SaveData.DailyChallenge.lastWinTime = DateTime.Now.ToBinary();
			saveDatabase.SaveData.DailyChallenge.winStreak++;
		} 
		saveDatabase.Save ();
	}

	public void TutorialEnded(int sectionNumber, PlayStats playStats, bool success) {
		SaveData.TutorialProgressSave progress = saveDatabase.SaveData.GetTutorialProgress (sectionNumber);
		if (!progress.finished) {
			progress.finished = success;
		}
		saveDatabase.Save ();
	}

	/// <summary>
	/// Negative indexes are ignored. Records the position and adds one coin through the
	/// stored-value round trip, without calling Save.
	/// </summary>
	public void CoinCollected(int levelPackNumber, int levelNumber, Position position) {
		if (levelPackNumber < 0 || levelNumber < 0) return;

		SaveData.LevelProgressSave progress = saveDatabase.SaveData.GetProgressForLevel (levelPackNumber, levelNumber);
		progress.pickedUpCoins.Add (new SaveData.PositionForSave(position));
        saveDatabase.SaveData.Player.coins = coinpl.SwtichToLockNumber(coinpl.SwtichToReallyNumber(saveDatabase.SaveData.Player.coins) + 1);
	}

	/// <summary>
	/// Builds a fresh PositionForSave, so Contains finds a match only when that type compares by
	/// value.
	/// </summary>
	public bool IsCoinCollected(int levelPackNumber, int levelNumber, Position position) {
		SaveData.LevelProgressSave progress = saveDatabase.SaveData.GetProgressForLevel (levelPackNumber, levelNumber);
		return progress.pickedUpCoins.Contains (new SaveData.PositionForSave(position));
	}

	/// <summary>
	/// Same as CoinCollected but against the daily challenge progress; also not saved here.
	/// </summary>
	public void DailyCoinCollected(Position position) {
		SaveData.LevelProgressSave progress = saveDatabase.SaveData.DailyChallenge.progress;
		progress.pickedUpCoins.Add (new SaveData.PositionForSave(position));
        saveDatabase.SaveData.Player.coins = coinpl.SwtichToLockNumber(coinpl.SwtichToReallyNumber(saveDatabase.SaveData.Player.coins) + 1);
    }

	public bool IsDailyCoinCollected(Position position) {
		SaveData.LevelProgressSave progress = saveDatabase.SaveData.DailyChallenge.progress;
		return progress.pickedUpCoins.Contains (new SaveData.PositionForSave(position));
	}

	/// <summary>
	/// Expects a DateTime.ToBinary value, which is what Syncronize passes.
	/// </summary>
	public void RegisterGameLaunch(long time) {
		saveDatabase.SaveData.DailyChallenge.lastLaunchTime = time;
		saveDatabase.Save ();
	}

	public long GetLastGameLaunchTime() {
		return saveDatabase.SaveData.DailyChallenge.lastLaunchTime;
	}

	// New day started
	public void ClearDailyChallengeProgress() {
		// Replaces the whole progress object, which drops picked coins, tries, death position and
		// lane records together.
		saveDatabase.SaveData.DailyChallenge.progress = new SaveData.LevelProgressSave ();
		saveDatabase.SaveData.DailyChallenge.percent = 0;
		saveDatabase.SaveData.DailyChallenge.difficulty = DailyChallengeDifficulty.Unselected;

		// The streak survives one day without a win. A win yesterday gives 1 and is kept; a win
		// two days ago gives 2 and resets the streak to 0.
		int daysSince = DailyEventController.DaysSincePreviousTime (saveDatabase.SaveData.DailyChallenge.lastWinTime);
		if (daysSince > 1) {
			saveDatabase.SaveData.DailyChallenge.winStreak = 0;
		}

		saveDatabase.Save ();
	}

	public void BallKilledOnDaily(Position position, int percent) {
		// Only a death further along than the stored one (a higher index) updates the percent, the
		// death position and the lane record. Example: stored index 40 and a death at 35 leaves
		// everything unchanged and skips the save.
		if (saveDatabase.SaveData.DailyChallenge.progress.lastDeathPosition.index < position.index) {
			saveDatabase.SaveData.DailyChallenge.percent = percent;
			saveDatabase.SaveData.DailyChallenge.progress.lastDeathPosition = new SaveData.PositionForSave (position);

			// The lane comes from the height and is cast to an int key. A record is replaced only
			// when that key already exists and the new index is greater; missing lanes are never
			// added.
			int lane = (int)LaneCalculator.GetDifficultyForHeight (position.height, ConfigDatabase.Instance.levelConfig);
			var recordsForLevel = GetDailyChallengeProgress ().recordsPerLane;
			if (recordsForLevel != null && recordsForLevel.ContainsKey (lane)) {
				if (recordsForLevel [lane].index < position.index) {
					recordsForLevel [lane] = position;
				}
			}
			saveDatabase.Save ();
		}
	}

	public void BallKilled(int levelPackNumber, int levelNumber, Position position) {
		SaveData.LevelProgressSave progress = saveDatabase.SaveData.GetProgressForLevel (levelPackNumber, levelNumber);
		// Unlike the daily version, this always overwrites lastDeathPosition, even with an earlier
		// position.
		progress.lastDeathPosition = new SaveData.PositionForSave (position);

		int lane = (int)LaneCalculator.GetDifficultyForHeight (position.height, ConfigDatabase.Instance.levelConfig);
		var recordsForLevel = GetLevelProgress (levelPackNumber, levelNumber).recordsPerLane;
		if (recordsForLevel != null && recordsForLevel.ContainsKey (lane)) {
			if (recordsForLevel [lane].index < position.index) {
				recordsForLevel [lane] = position;
			}
		}

		saveDatabase.Save ();
	}

	#endregion

	#region Reset

	public void ResetAllProgress() {
		// All resetting is delegated to saveDatabase; this class changes nothing else here.
		saveDatabase.CreateEmptySaveOnDisk ();
	}

	#endregion

	#region Language

	public void ChangeLanguage(string languageCode) {
		saveDatabase.SaveData.Settings.language = languageCode;
		saveDatabase.Save ();
	}

	public string GetLanguageCode(string defaultLanguage = "en") {
		string langCode = saveDatabase.SaveData.Settings.language;
		// Only an exact empty string falls back to defaultLanguage.
		if (langCode == string.Empty) return defaultLanguage;

		return saveDatabase.SaveData.Settings.language ;
	}

	#endregion

	#region Tutorial

	public bool IsTutorialCompleted() {
		return saveDatabase.SaveData.Player.tutorialCompleted;
	}

	public void RegisterTutorialCompleted() {
		saveDatabase.SaveData.Player.tutorialCompleted = true;
		saveDatabase.Save ();
	}

	/// <summary>
	/// Returns the first unfinished section in the range. Example: with first 1 and last 3, if 1 is
	/// finished and 2 is not, it returns 2. If every section is finished, it returns lastSection +
	/// 1, here 4.
	/// </summary>
	public int GetCurrentTutorialSection(int firstSection, int lastSection) {
		int section = firstSection;
		for (; section <= lastSection; section++) {
			SaveData.TutorialProgressSave progress = saveDatabase.SaveData.GetTutorialProgress (section);
			if (!progress.finished) break;
		}
		return section;
	}

	#endregion

	#region Characters

	public CharacterId GetUsedCharacter() {
		return saveDatabase.SaveData.Player.selectedCharacter;
	}

	public void SetUsedCharacter(CharacterId character) {
		saveDatabase.SaveData.Player.selectedCharacter = character;
		saveDatabase.Save ();
	}

	public bool HasOwnedCharacter(CharacterId character) {
		// Ball counts as owned without any saved entry, so GetAllOwnedCharacters lists it only
		// when it was stored.
		if (character == CharacterId.Ball) return true;

		foreach (var owned in saveDatabase.SaveData.OwnedCharacters) {
			if (owned.character == character) return true;
		}

		return false;
	}

	public void AddOwnedCharacter(CharacterId character) {
		// Ball is never appended, since the check already returns true for it; Save runs only when
		// something was added.
		if (!HasOwnedCharacter (character)) {
			saveDatabase.SaveData.OwnedCharacters.Add (new SaveData.CharacterSave (character));
			saveDatabase.Save ();
		}
	}

	public List<CharacterId> GetAllOwnedCharacters() {
		List<CharacterId> l = new List<CharacterId> ();

		foreach (var owned in saveDatabase.SaveData.OwnedCharacters) {
			l.Add (owned.character);
		}

		return l;
	}

	#endregion

	#region Music

	public List<MusicType> GetOwnedMusicList() {
		List<MusicType> l = new List<MusicType> ();
		foreach (var owned in saveDatabase.SaveData.OwnedMusicList) {
			l.Add (owned.type);
		}
		return l;
	}

	/// <summary>
	/// Appends without checking for duplicates, the same as SetOwnedMusic; HasMusic only needs one
	/// match.
	/// </summary>
	public void AddOwnedMusic(MusicType type) {
		saveDatabase.SaveData.OwnedMusicList.Add (new SaveData.MusicSave (type));
		saveDatabase.Save ();
	}

	public bool HasMusic(MusicType type) {
		foreach (var music in saveDatabase.SaveData.OwnedMusicList) {
			if (music.type == type) return true;
		}
		return false;
	}

	public void SetOwnedMusic(MusicType type) {
		saveDatabase.SaveData.OwnedMusicList.Add (new SaveData.MusicSave (type));
		saveDatabase.Save ();
	}

	#endregion

	#region Rate It Suppress

	public bool IsRateItSuppressed() {
		return saveDatabase.SaveData.Player.rateItSuppressed;
	}

	public void SetRateItSuppressed(bool suppressed) {
		saveDatabase.SaveData.Player.rateItSuppressed = suppressed;
		saveDatabase.Save ();
	}

	#endregion

	#region IAP
	public bool IsRemoveAdsPurchased() {
		return saveDatabase.SaveData.Player.removeAdsPurchased;
	}
		
	//Является ли пользователь купившим без рекламу
	public void SetRemoveAdsPurchased(bool purchased) {
		saveDatabase.SaveData.Player.removeAdsPurchased = purchased;
		saveDatabase.Save ();
	}

	public bool IsBonusRemoveAdsGiven() {
		return saveDatabase.SaveData.Player.removeAdsGiven;
	}

	public void SetBonusRemoveAdsGiven(bool purchased) {
		saveDatabase.SaveData.Player.removeAdsGiven = purchased;
		saveDatabase.Save ();
	}

	public bool IsFreeCheckpointsGranted() {
		// The same field is also written by SetFreePoints, and Init reads it to grant the
		// remove-ads bonus.
		return saveDatabase.SaveData.Player.freeCheckpointsPurchased;
	}

	public void SetFreeCheckpoints(bool granted) {
		saveDatabase.SaveData.Player.freeCheckpointsPurchased = granted;
		saveDatabase.Save ();
	}
	#endregion

	#region VoiceMaker settings
	public List<VoiceType> ExistsVoiceMakers{
		get{ 
			// A missing list is created and stored without calling Save. The getter returns the
			// live list, so a caller's edits change the save data but are written only on the next
			// Save.
			if (saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType == null) {
				saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType = new List<VoiceType> ();
			}

			return saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType;
		}set{ 
			saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType = value;
			saveDatabase.Save ();
		}
	}
    #endregion

    #region Sound / Music settings

    /// <summary>
    /// Each volume setter stores the value, notifies listeners with its channel, then saves.
    /// </summary>
    public float MasterVolume {
		get {
			return saveDatabase.SaveData.Settings.masterVolume;
		}
		set {
			saveDatabase.SaveData.Settings.masterVolume = value;
            onChangeVolumeEvent(NativeAudioType.Master);
            saveDatabase.Save ();
		}
	}

	public float MusicVolume {
		get {
			return saveDatabase.SaveData.Settings.musicVolume;
		}
		set {
			saveDatabase.SaveData.Settings.musicVolume = value;
            onChangeVolumeEvent(NativeAudioType.Music);
            saveDatabase.Save ();
		}
	}

	public float SoundVolume {
		get {
			return saveDatabase.SaveData.Settings.soundVolume;
		}
		set {
			saveDatabase.SaveData.Settings.soundVolume = value;
            onChangeVolumeEvent(NativeAudioType.Sound);
            saveDatabase.Save ();
		}
	}

	public bool TapIndicator {
		get {
			return saveDatabase.SaveData.Settings.tapIndicator;
		}
		set {
			saveDatabase.SaveData.Settings.tapIndicator = value;
			saveDatabase.Save ();
		}
	}

	public CloudSaveAutoSync AutoSync {
		get {
			return saveDatabase.SaveData.Settings.autoSync;
		}
		set {
			saveDatabase.SaveData.Settings.autoSync = value;
			saveDatabase.Save ();
		}
	}
    #endregion

    #region Quality settings
    public QualitySettingsData GetQualitySettings() {
		return saveDatabase.SaveData.qualitySettings;
	}

	public void SetQualitySettings(QualitySettingsData settings) {
		saveDatabase.SaveData.qualitySettings = settings ;
		saveDatabase.Save ();
	}

    #endregion

	public MusicType GetSelectedMusic(){
		return saveDatabase.SaveData.SelectedMusic.music;
	}

	public void SetSelectedMusic(MusicType music){
		saveDatabase.SaveData.SelectedMusic.music = music;
		saveDatabase.Save ();
	}
	/// <summary>
	/// Read by IsLevelPackUnlocked, where it opens only packs that have an entry in the
	/// requirements array.
	/// </summary>
	public void SetLeveAllOpen(bool granted) {
		saveDatabase.SaveData.Player.openAllLevel = granted;
		saveDatabase.Save ();
	}
	public void SetShieldForever(bool granted) {
		saveDatabase.SaveData.Player.shieldForever = granted;
		saveDatabase.Save ();
	}
	/// <summary>
	/// Writes the same field as SetFreeCheckpoints.
	/// </summary>
	public void SetFreePoints(bool granted) {
		saveDatabase.SaveData.Player.freeCheckpointsPurchased = granted;
		saveDatabase.Save ();
	}
	/// <summary>
	/// Records the product named by the key as "purchased" (the value the channel SDK's callbacks
	/// give) by granting it as the store does for a paid purchase (Plugin_Miririo.Granted).
	/// </summary>
	public void SetValuesAndKey(string key, string value) {
		Plugin_Miririo.Granted(key);
	}
}
