/*
 * The whole player save, serialized with FullSerializer under version tag "1". Each nested class
 * covers one area: settings, player flags, voices, music, stats, characters, per-level progress
 * keyed by LevelId, the daily challenge and tutorial sections. Every property getter creates its
 * field with defaults on first access, so fields left null after construction or deserialization
 * still read as usable objects. GetProgressForLevel and GetTutorialProgress add and return a fresh
 * entry on a miss, so later changes to that object land in the save. The short fsProperty keys are
 * the JSON names, and changing them stops existing saves from mapping onto these fields.
 */
using System.Collections.Generic;
using FullSerializer;
using SmartLocalization;
using ALLETOR;
using UnityEngine;

[fsObject("1")]
public class SaveData
{
    [fsObject]
    public class SettingsSave
    {
        public float masterVolume;
        public float musicVolume;
        public float soundVolume;
        public string language;

        public bool tapIndicator;

        public CloudSaveAutoSync autoSync;

        /// <summary>
        /// Volumes start at 1, the tap indicator is on, and the auto-sync choice is Undecided.
        /// </summary>
        public SettingsSave()
        {
            this.masterVolume = 1f;
            this.musicVolume = 1f;
            this.soundVolume = 1f;
            this.tapIndicator = true;
            this.language = string.Empty;
            this.autoSync = CloudSaveAutoSync.Undecided;
        }
    }

    [FullSerializer.fsObject]
    public class PlayerSave
    {
        public int coins;
        public bool tutorialCompleted;
        public CharacterId selectedCharacter;
        public bool rateItSuppressed;
        public bool removeAdsPurchased;
        public bool freeCheckpointsPurchased;

        public bool removeAdsGiven;
        public bool shieldForever;
        public bool openAllLevel;

        /// <summary>
        /// New players own the Blob character selected, have zero coins, and have every purchase or
        /// unlock flag off.
        /// </summary>
        public PlayerSave()
        {
            this.selectedCharacter = CharacterId.Blob;
            this.coins = 0;
            this.tutorialCompleted = false;
            this.rateItSuppressed = false;
            this.removeAdsPurchased = false;
            this.freeCheckpointsPurchased = false;

            this.removeAdsGiven = false;
            this.shieldForever = false;
            this.openAllLevel = false;
        }
    }

    [FullSerializer.fsObject]
    public class VoiceMakerSave
    {
        public List<VoiceType> existsVoiceType;

        public VoiceMakerSave()
        {
            // Inside the constructor the list is always null at this point, so a new list is
            // always created.
            if (this.existsVoiceType == null)
                this.existsVoiceType = new List<VoiceType>();
        }
    }

    [FullSerializer.fsObject]
    public class MusicSave
    {
        public MusicType type;

        /// <summary>
        /// This class has only a constructor that takes the music type, which is stored as given.
        /// </summary>
        public MusicSave(MusicType musicType)
        {
            this.type = musicType;
        }
    }

    [FullSerializer.fsObject]
    public class SelectedMusicSave
    {
        public MusicType music;

        public SelectedMusicSave()
        {
            // New saves select Ingame001.
            this.music = MusicType.Ingame001;
        }
    }

    [FullSerializer.fsObject]
    public class StatsSave
    {
        public int totalPoints;
        public int totalCoins;
        public int totalJumps;
    }

    [FullSerializer.fsObject]
    public class CharacterSave
    {
        public CharacterId character;

        public CharacterSave(CharacterId characterId)
        {
            this.character = characterId;
        }
    }

    [FullSerializer.fsObject]
    public struct PositionForSave
    {
        [FullSerializer.fsProperty("i")]
        public int index;
        [FullSerializer.fsProperty("h")]
        public int height;

        /// <summary>
        /// Chains to the int constructor, so a Position converts field for field. ToPosition
        /// reverses the conversion.
        /// </summary>
        public PositionForSave(Position position)
        : this(position.index, position.height)
        {
        }

        public PositionForSave(int index, int height)
        {
            this.index = index;
            this.height = height;
        }

        public Position ToPosition()
        {
            return new Position(this.index, this.height);
        }
    }

	[FullSerializer.fsObject]
	public class LevelProgressSave
    {
        [FullSerializer.fsProperty("f")]
        public bool finished;
        [FullSerializer.fsProperty("p")]
        public int pointsCollected;
        [FullSerializer.fsProperty("t")]
        public int tries;
        [FullSerializer.fsProperty("c")]
        public HashSet<PositionForSave> pickedUpCoins;
        [FullSerializer.fsProperty("d")]
        public PositionForSave lastDeathPosition;
        /// <summary>
        /// Per-lane record positions. The constructor seeds lanes 0, 1 and 2.
        /// </summary>
        [FullSerializer.fsProperty("r")]
        public Dictionary<int, Position> recordsPerLane;

        [FullSerializer.fsProperty("ac")]
        public bool allCoinsCollected;

        public LevelProgressSave()
        : this(false, 0, 0)
        {
        }

        /// <summary>
        /// All three lane records and the last death position start at (-1, -1), a coordinate no
        /// grid cell uses because indices start at 0. For example, new LevelProgressSave() gives
        /// finished false, 0 points, 0 tries and empty picked-up coins.
        /// </summary>
        public LevelProgressSave(bool finished, int pointsCollected, int tries)
        {
            this.finished = finished;
            this.pointsCollected = pointsCollected;
            this.tries = tries;
            this.allCoinsCollected = false;
            this.pickedUpCoins = new HashSet<PositionForSave>();
            this.recordsPerLane = new Dictionary<int, Position>();
            this.recordsPerLane.Add(0, new Position(-1,-1));
            this.recordsPerLane.Add(1, new Position(-1,-1));
            this.recordsPerLane.Add(2, new Position(-1,-1));
            this.lastDeathPosition = new PositionForSave(-1, -1);
        }
	}

    [FullSerializer.fsObject]
    public struct LevelId
    {
        [FullSerializer.fsProperty("p")]
        public int levelPack;
        [FullSerializer.fsProperty("n")]
        public int levelNumber;

        public LevelId(int levelPack, int levelNumber)
        {
            this.levelPack = levelPack;
            this.levelNumber = levelNumber;
        }
    }

    [FullSerializer.fsObject]
    public class DailyChallengeSave
    {
        public long lastLaunchTime;
        public LevelProgressSave progress;
        public int totalTries;
        public int percent;
        public int winStreak;
        public long lastWinTime;
        public DailyChallengeDifficulty difficulty;

        /// <summary>
        /// winStreak and lastWinTime are not assigned here and keep their default of 0. The
        /// difficulty starts as Unselected.
        /// </summary>
        public DailyChallengeSave()
        {
            this.totalTries = 0;
            this.lastLaunchTime = 0;
            this.percent = 0;
            this.difficulty = DailyChallengeDifficulty.Unselected;
            this.progress = new LevelProgressSave();
        }
    }

    [FullSerializer.fsObject]
    public class TutorialProgressSave
    {
        [FullSerializer.fsProperty("t")]
        public int tries;
        [FullSerializer.fsProperty("f")]
        public bool finished;

        /// <summary>
        /// A new tutorial section starts with 0 tries and not finished.
        /// </summary>
        public TutorialProgressSave()
        : this(0, false)
        {
        }

        public TutorialProgressSave(int tries, bool finished)
        {
            this.tries = tries;
            this.finished = finished;
        }
    }

    public SettingsSave settings;
    public QualitySettingsData qualitySettings;
    public PlayerSave player;
    public VoiceMakerSave voiceMakerSettingsSave;
    public List<MusicSave> ownedMusicList;
    public SelectedMusicSave selectedMusic;
    public StatsSave stats;
    public List<CharacterSave> ownedCharacters;
    public List<int> purchasedPacks;
    public Dictionary<LevelId, LevelProgressSave> progress;
    public DailyChallengeSave dailyChallenge;
    public Dictionary<int, TutorialProgressSave> tutorialProgress;

    public SettingsSave Settings
    {
        get
        {
            if(this.settings == null)
            {
                this.settings = new SettingsSave();
            }
            return this.settings;
        }
    }

    public PlayerSave Player
    {
        get
        {
            if(this.player == null)
            {
                this.player = new PlayerSave();
            }
            return this.player;
        }
    }

    public VoiceMakerSave VoiceMakerSettingsSave
    {
        get
        {
            if(this.voiceMakerSettingsSave == null)
            {
                this.voiceMakerSettingsSave = new VoiceMakerSave();
            }
            // The constructor's list creation does not cover a list set to null after
            // construction, so the getter repairs it here too.
            if(this.voiceMakerSettingsSave.existsVoiceType == null)
            {
                this.voiceMakerSettingsSave.existsVoiceType = new List<VoiceType>();
            }
            return this.voiceMakerSettingsSave;
        }
    }

    public List<MusicSave> OwnedMusicList
    {
        get
        {
            if(this.ownedMusicList == null)
            {
                this.ownedMusicList = new List<MusicSave>();
            }
            return this.ownedMusicList;
        }

    }

    public SelectedMusicSave SelectedMusic
    {
        get
        {
            if(this.selectedMusic == null)
            {
                this.selectedMusic = new SelectedMusicSave();
            }
            return this.selectedMusic;
        }
    }

    public StatsSave Stats
    {
        get
        {
            if(this.stats == null)
            {
                this.stats = new StatsSave();
            }
            return this.stats;
        }
    }

    public List<CharacterSave> OwnedCharacters
    {
        get
        {
            if(this.ownedCharacters == null)
            {
                this.ownedCharacters = new List<CharacterSave>();
                // A missing list is seeded with Blob, so the default character is always owned.
                this.ownedCharacters.Add( new CharacterSave(CharacterId.Blob) );
            }
            return this.ownedCharacters;
        }
    }

    public List<int> PurchasedPacks
    {
        get
        {
            if(this.purchasedPacks == null)
            {
                this.purchasedPacks = new List<int>();
            }
            return this.purchasedPacks;
        }
    }

    public Dictionary<LevelId, LevelProgressSave> Progress
    {
        get
        {
            if(this.progress == null)
            {
                this.progress = new Dictionary<LevelId, LevelProgressSave>();
            }
            return this.progress;
        }
    }

    public DailyChallengeSave DailyChallenge
    {
        get
        {
            if (this.dailyChallenge == null)
            {
                this.dailyChallenge = new DailyChallengeSave();
            }
            return this.dailyChallenge;
        }
    }

    public Dictionary<int, TutorialProgressSave> TutorialProgress
    {
        get
        {
            if(this.tutorialProgress == null)
            {
                this.tutorialProgress = new Dictionary<int, TutorialProgressSave>();
            }
            return this.tutorialProgress;
        }
    }

    public LevelProgressSave GetProgressForLevel(int levelPackNumber, int levelNumber)
    {
        LevelProgressSave progress = null;
        // On a miss, a default LevelProgressSave is stored under the id and returned. For example,
        // the first call for pack 1, level 3 adds LevelId(1, 3), and every later call returns that
        // same object.
        if(!this.Progress.TryGetValue(new LevelId(levelPackNumber, levelNumber), out progress))
        {
            progress = new LevelProgressSave();
            this.Progress.Add(new LevelId(levelPackNumber, levelNumber), progress);
        }
        return progress;
    }

    public TutorialProgressSave GetTutorialProgress(int tutorialSection)
    {
        TutorialProgressSave save = null;
        // Same create-on-miss pattern as GetProgressForLevel, keyed by tutorial section number.
        if(!this.TutorialProgress.TryGetValue(tutorialSection, out save))
        {
            save = new TutorialProgressSave();
            this.TutorialProgress.Add(tutorialSection, save);
        }
        return save;
    }

    public static SaveData CreateEmpty()
    {
        // All fields of a new SaveData are null, so each check below succeeds. Fields not filled
        // here are created later by their getters.
        SaveData saveData = new SaveData();
        if(saveData.player == null)
        {
            saveData.player = new PlayerSave();
        }
        if(saveData.progress == null)
        {
            saveData.progress = new Dictionary<LevelId, LevelProgressSave>();
        }
        if(saveData.settings == null)
        {
            saveData.settings = new SettingsSave();
        }
        if(saveData.stats == null)
        {
            saveData.stats = new StatsSave();
        }
        if(saveData.dailyChallenge == null)
        {
            saveData.dailyChallenge = new DailyChallengeSave();
            // Replaces the progress object the DailyChallengeSave constructor already made with
            // another fresh one.
            saveData.dailyChallenge.progress = new LevelProgressSave();
        }
        // Sets the volumes to 1 again, matching the SettingsSave defaults.
        saveData.settings.masterVolume = 1f;
        saveData.settings.musicVolume = 1f;
        saveData.settings.soundVolume = 1f;
        return saveData;
    }
}
