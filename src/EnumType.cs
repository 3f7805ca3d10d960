global using Difficulties = DailyChallengeDifficulty;
/// <summary>
/// Fixes the game's shared vocabulary as enums and interfaces, with no behavior of its own. Many
/// enums carry explicit numbers, so those numbers, not the order of declaration, are what an int
/// cast or a serialized form sees. The other enums count up from zero in declaration order, so
/// inserting a member shifts every later value. The network contracts describe one path: an
/// IPacketizer cuts incoming bytes into StreamPacket objects, and an ISetup returns an
/// IPacketSerializer for an outgoing Type or an incoming ushort id. That serializer reads or writes
/// the object and handles it on receipt. The remaining interfaces are callbacks for ads, beats,
/// input and purchases.
/// </summary>
public enum PermissionType
{
    RECORD_AUDIO = 1,
}
/// <summary>
/// Values run 0 to 6 in declaration order, so Playing is 3 and Paused is 6; a comparison of states
/// by number depends on this order.
/// </summary>
public enum GameState
{
    Uninitialized,
    Initialized,
    BallAppeared,
    Playing,
    FinishedSuccess,
    FinishedFailed,
    Paused,
    // The same state under the names CameraController and BackgroundShaderController use.
    None = Uninitialized,
    MainMenu = Uninitialized,
}
/// <summary>
/// Values are explicit and not contiguous (0, 2, 8, 11 and the negatives -1 and -100), so the members
/// can't be walked as a range or combined as bit flags; compare them by equality.
/// </summary>
public enum EnabledPlatformTypes
{
    ALL = -1,
    EDITOR = 0,
    IOS = 8,
    ANDROID = 11,
    ANDROID_TV = -100,
    // RuntimePlatform.WindowsPlayer, as the other members follow RuntimePlatform's numbers.
    WINDOWS = 2,
}
public enum MusicSelectState
{
    Hidden,
    Selecting
}
/// <summary>
/// Jump001 to Jump004 are contiguous from 40, so Jump001 + n for n from 0 to 3 gives the nth
/// variant; n = 2 gives 42, which is Jump003.
/// </summary>
public enum VoiceType
{
    // The voice maker's type before a voice button is chosen (VoicemakerController); no clip of its own.
    Salute = 0,
    BallKilled = 1,
    BallBorn = 2,
    Jump001 = 40,
    Jump002 = 41,
    Jump003 = 42,
    Jump004 = 43,
}
/// <summary>
/// Shares member names with VoiceType but not values: BallKilled is 0 here and 1 there, so
/// converting between the two enums through int picks the wrong member.
/// </summary>
public enum VoiceName
{
    BallKilled = 0,
    BallBorn = 1,
    BallLaneChange = 2,
    BallJump = 101,
}
/// <summary>
/// Only Jump is numbered; HoldDown, HoldUp and Back follow as 1, 2 and 3.
/// </summary>
public enum InputEventType
{
    Jump = 0,
    HoldDown,
    HoldUp,
    Back,
    // A press and a release under the names TutorialController and GameController use.
    ButtonDown = Jump,
    TapUp = HoldUp,
}
public enum LaneType
{
    Easy,
    Medium,
    Hard,
    Bonus,
}
/// <summary>
/// Implicit values 0 to 7 follow declaration order, so Ingame is 4; inserting a scene renumbers
/// every scene after it.
/// </summary>
public enum Scenes
{
    SplashSences,
    Init,
    MainMenu,
    Loading,
    Ingame,
    EditorMenu,
    TerrainEditor,
    RandomMenu,
    // Ingame under the name MainMenuGui uses.
    Game = Ingame,
}
/// <summary>
/// The Scenes build indices as the ints SceneLoader takes (GameController).
/// </summary>
public static class SceneNames
{
    public const int Game = (int)Scenes.Ingame, MainMenu = (int)Scenes.MainMenu, Editor = (int)Scenes.TerrainEditor, Daily = (int)Scenes.RandomMenu;
}
/// <summary>
/// Explicit values 0 to 19 leave no gaps, so a stored tile number casts straight back, and any
/// number above 19 is not a defined member. Empty at 0 is what a freshly allocated TileType array
/// holds.
/// </summary>
public enum TileType
{
    Empty = 0,
    Basic = 1,
    Start = 2,
    End = 3,
    Spike = 4,
    CeilingSpike = 5,
    Spring = 6,
    SpringTarget = 7,
    MovingFromRight = 8,
    MovingFromLeft = 9,
    Grow1 = 10,
    Shrink1 = 11,
    Grow2 = 12,
    Shrink2 = 13,
    GlassBreak = 14,
    GlassSafe = 15,
    Checkpoint = 16,
    TubeEntrance = 17,
    Tube = 18,
    Trigger = 19,
}
/// <summary>
/// Values are grouped with gaps (1, 11–12, 20–33 and 913–918), so neighbouring members are not
/// always neighbouring numbers; Ingame011 is 24, directly after Ingame003 at 23.
/// </summary>
public enum MusicType
{
    Menu001 = 1,
    Tutorial100 = 11,
    Tutorial140 = 12,
    IngameBeat = 20,
    Ingame001 = 21,
    Ingame002 = 22,
    Ingame003 = 23,
    Ingame011 = 24,
    Ingame012 = 25,
    Ingame013 = 26,
    Ingame021 = 27,
    Ingame022 = 28,
    Ingame023 = 29,
    Ingame031 = 30,
    Ingame041 = 31,
    Ingame042 = 32,
    Ingame043 = 33,
    SampleBeat = 913,
    Sample00 = 914,
    Sample01 = 915,
    Sample02 = 916,
    Sample03 = 917,
    Sample04 = 918,
}
/// <summary>
/// None at 0 is the value an unassigned SoundType field holds. Each group starts at a fixed number,
/// with a gap after 11, so the in-game sounds begin at 61.
/// </summary>
public enum SoundType
{
    // System
    None = 0,

    // UI
    Button001 = 1,

    // Advert
    GUI_Tap = 2,

    // Common
    GUI_Reveal = 3,
    GUI_Blink_01 = 4,

    // Results
    ResultsStars_01 = 5,
    ResultsStars_02 = 6,
    ResultsStars_03 = 7,
    Game_VendingMachine_Rolling = 8,
    Game_VendingMachine_Loose = 9,
    Game_VendingMachine_Win = 10,
    Shield_break = 11,


    // Ingame
    SuccessEnd = 61,
    Game_Die_01 = 62,
    Game_BigJump_01 = 63,
    Game_PickUp_Coin_01 = 64,
    Game_Pickup_Star_01 = 65,
    Game_StartAnim_01 = 66,
    Game_EndAnim_01 = 67,
    Game_Bubbles_01 = 68,
    Game_Blob_Reveal_01 = 69,
    Game_Glass_Platform_01 = 70,
    Game_Glass_Platform_Smash_01 = 71,
    Game_Jumped_Up = 72,
    Game_Coins = 73,
    Game_Checkpoint = 74,

    // Jump sounds (higher 2 digits specifiy main tone, lower 2 digits for alternative random octave pitched sounds)
    // Codings: (A)-(D)_(C=1,D=2,E=3,F=4,G=5,A=6,H=7,C=8)_(1=first(random)type,2=repetitous similar type)
    JumpOver01 = 101, // C
    JumpOver02 = 102, // D
    JumpOver03 = 103, // E
    JumpOver04 = 104, // F
    JumpOver05 = 105, // G
    JumpOver06 = 106, // A
    JumpOver07 = 107, // H
    JumpOver08 = 108, // C
    JumpOver09 = 109, // D
    JumpOver10 = 110, // E
    JumpOver11 = 111, // F
    JumpOver12 = 112, // G / A

    /// <summary>
    /// The JumpUp run continues directly from JumpOver12, so 113 to 124 hold four letter groups of
    /// three each. For example, JumpUpB02 is 113 + 3 + 1 = 117.
    /// </summary>
    JumpUpA01 = 113, // A
    JumpUpA02 = 114, // H
    JumpUpA03 = 115, // C
    JumpUpB01 = 116, // D
    JumpUpB02 = 117, // E
    JumpUpB03 = 118, // F
    JumpUpC01 = 119, // G
    JumpUpC02 = 120, // A
    JumpUpC03 = 121, // H
    JumpUpD01 = 122, // C
    JumpUpD02 = 123, // D
    JumpUpD03 = 124, // E

    // None under the name AudioEvents uses.
    Default = None,
}
public enum LoopType
{
	loop,
	pingPong
}
public enum SoundPlayMode
{
    Normal,
    Random,
    PingPong,
}
public enum PickupType
{
    Point = 0,
    Coin = 1,
    // The star pickup (a Point) under the name AudioEvents uses.
    Star = Point,
}
/// <summary>
/// Stage01 to Stage27 take values 0 to 26, so stage number n maps to (Leaderboards)(n - 1); for
/// example, Stage10 is 9.
/// </summary>
public enum Leaderboards
{
    Stage01,
    Stage02,
    Stage03,
    Stage04,
    Stage05,
    Stage06,
    Stage07,
    Stage08,
    Stage09,
    Stage10,
    Stage11,
    Stage12,
    Stage13,
    Stage14,
    Stage15,
    Stage16,
    Stage17,
    Stage18,
    Stage19,
    Stage20,
    Stage21,
    Stage22,
    Stage23,
    Stage24,
    Stage25,
    Stage26,
    Stage27,
}// Leaderboards;
/// <summary>
/// Values are implicit, 0 to 4, so a product's number is its position here; reordering the list
/// changes the number each product has.
/// </summary>
public enum Products {
    FreeCheckpoints,
    Exchange,
    shieldForever,
    smallCoin1000,
    OpenAllMap,
}
/// <summary>
/// ToString returns these member names exactly as written, so renaming a member changes its text.
/// </summary>
public enum GooglePlayEvents {
    DailyChallengeReward,
    DoubleCoinSucceeded,
    OfferWallCompleted,
    CoinsPurchased,
    CharacterSpinned,
    CheckpointUsed,
    SongPurchased,
    InterstitialAppeared,
    RewardedVideoWatched,
    Tutorial1Succeeded,
    Tutorial2Succeeded,
    Tutorial3Succeeded,
    Tutorial4Succeeded,
    StageSucceeded,
    StageFailed,
    DailyChallengeSucceeded,
    DailyChallengeFailed,
    StarsEarned,
}
/// <summary>
/// nil sits last at 4, so it is not the default: an unassigned preGameStore field holds shield1,
/// which is 0.
/// </summary>
public enum preGameStore
{
    shield1,
    shield2,
    shield3,
    shield3Forever,
    nil,
}
public enum NativeAudioType {
  Music = 0,
  Sound = 1,
  Voice = 2,
  Master = 3
};
/// <summary>
/// Custom is 0, so a default QualityPreset is Custom rather than Low.
/// </summary>
public enum QualityPreset
{
    Custom = 0,
    Low = 1,
    High = 2,
}
/// <summary>
/// The balls. Names double as product names and are saved; Database casts an int to it, so the
/// order stays. Default is an entry like the others, which only the price request skips.
/// </summary>
public enum CharacterId
{
    Default,
    Ball,
    Blob,
    King,
    Amigo,
    Beat,
    Cap,
    Cool,
    Cyclops,
    Dana,
    DarkBoy,
    Devil,
    Elvis,
    Global,
    Kitt,
    Magic,
    Marilyn,
    Minion,
    Nachos,
    Octogon,
    Octopus,
    Droid,
    Saturn,
    Smurf,
    Sponge,
    Star,
    T1000,
    Zoe,
    Thunderbolt,
    Sweet,
    Cat,
    LittleGirl,
    Panda,
    Owl,
    Ett,
    Fox,
}
/// <summary>
/// The keys of Database's colour table.
/// </summary>
public enum ColorType
{
    TileEasy,
    TileMedium,
    TileHard,
    TileBonus,
    TileNeutral,
    FloatingNumberNormal,
    FloatingNumberStar,
    ButtonGreen,
    ButtonGray,
    ButtonYellow,
    ButtonInactive,
    ButtonVoiceMakerGray,
    ButtonVoiceMakerRed,
    ButtonVoiceMakerGreen,
    ButtonVoiceMakerWhite,
    TextVoiceMakerOrange,
}
/// <summary>
/// Unselected (also named None, and the type Difficulties, by MainMenuGui) until the player picks
/// the day's difficulty.
/// </summary>
public enum DailyChallengeDifficulty
{
    Unselected,
    Easy,
    Medium,
    Hard,
    None = Unselected,
}
public enum CloudSaveAutoSync
{
    Undecided,
    On,
    Off,
}
/// <summary>
/// Names are the keys the game platform registers its achievement ids under.
/// </summary>
public enum Achievements
{
    TrialAndError,
    AllShiny,
    TheHiddenLevel,
    ChallengeAccepted,
    EasyAsAPie,
    YouAreNotPrepared,
    ThePathOfGlass,
    PileOfGold,
    EveryNookAndCranny,
    CollectEmAll,
    ThreeTimesTheCharm,
    IDontGiveUp,
    AlmostHadIt,
    MissedSomething,
}
/// <summary>
/// Ordered: a back button of Popup priority or higher acts while a popup is open.
/// </summary>
public enum BackPriority
{
    Normal,
    Popup,
}
/// <summary>
/// What the ball does to cross to the next tile; Reveal is a character's appearance.
/// </summary>
public enum BallActionType
{
    Step,
    JumpForward,
    JumpUp,
    SpringNext,
    SpringNow,
    Slide,
    Reveal,
}
/// <summary>
/// The stages of the first pack (level numbers count from 0) that open a tutorial popup.
/// </summary>
public enum TutorialLevelNumbers
{
    BeforeStartGate = 0,
    AfterStartGate = 1,
}
/// <summary>
/// The tutorial popup sections those stages show, after the tutorial stages' own sections 1 to 4.
/// </summary>
public enum TutorialSectionNumber
{
    BeforeStartGate = 5,
    AfterStartGate = 6,
}
/// <summary>
/// Every callback parameter defaults to null, so an implementation must check each one before
/// invoking it. LoadRewardVideo reports a bool, ShowRewardVideo an
/// AdvertManager.VideoFinishedResult and RefreshCoinRewards an int. LaunchOfferWall and
/// LaunchInterstitial return their bool at once instead of through a callback.
/// </summary>
public interface IAdManager
{
    void Initialize();
    void LoadRewardVideo(System.Action<bool> result = null);
    bool IsRewardVideoLoaded();
    void ShowRewardVideo(System.Action<AdvertManager.VideoFinishedResult> result = null);
    bool LaunchOfferWall(string currencyName);
    void RefreshCoinRewards(System.Action<int> result = null);
    bool LaunchInterstitial();
}
public interface IPluginSetup {
	void Setup(PluginManager pluginManager );
}
/// <summary>
/// Play passes the beat length once. The three per-beat methods each pass the beat index with its
/// time, so a listener can react to the same beat on entering it, on the beat itself and on leaving
/// it.
/// </summary>
public interface IBeatListener {
	void Play( float beatLength );
	void Stop();
	void Beat( int beatIndex, float beatTime );
	void EnteringBeat( int beatIndex, float beatTime );
	void LeavingBeat( int beatIndex, float beatTime );
}
/// <summary>
/// One method receives every kind of input, told apart by InputEventType rather than by separate
/// callbacks.
/// </summary>
public interface IInputListener
{
    void InputOccured(InputEventType inputType);
}
/// <summary>
/// Clone returns System.Object, so callers must cast the result back to the concrete type.
/// </summary>
public interface ICloneableClass
{
    System.Object Clone();
}
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This class defines genders for targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// This constant is for an unknown Gender.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// This constant is for Male targeting.
        /// </summary>
        Male = 1,
        /// <summary>
        /// This constant is for Female targeting.
        /// </summary>
        Female = 2,
    }
    /// <summary>
    /// Constants used to represent positions of Banners on a screen.
    /// </summary>
    public enum AdPosition {
    /// <summary>
    /// This value is used for a Banner centerd at the top of the screen.
    /// </summary>
    Top = 0,
    /// <summary>
    /// This value is used for a Banner centerd at the bottom of the screen.
    /// </summary>
    Bottom = 1,
    /// <summary>
    /// This value is used for a Banner located at the top left of the screen.
    /// </summary>
    TopLeft = 2,
    /// <summary>
    /// This value is used for a Banner located at the top right of the screen.
    /// </summary>
    TopRight = 3,
    /// <summary>
    /// This value is for the Banner on the bottom left of the screen.
    /// </summary>
    BottomLeft = 4,
    /// <summary>
    /// This value is for the Banner on the bottom right of the screen.
    /// </summary>
    BottomRight = 5,
    };// AdPosition
    /// <summary>
    /// Interface to implement IAP with an external purchase system.
    /// Developers create a purchase result container instance which implements
    /// the interface IInAppPurchaseResult from the object passed to the callback in
    /// IInAppPurchaseHandler.OnInAppPurchaseFinished(IInAppPurchaseResult result);
    /// Developers are then required to call result.finishPurchase();
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// This method fires when an in app purchase finishes.
        /// </summary>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        /// <summary>
        /// This method returns whether the given product id is a valid purchase.
        /// </summary>
        bool IsValidPurchase(string sku);
        /// <summary>
        /// Gets the android public key.
        /// </summary>
        ///
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
    /// <summary>
    /// This class represents an in app purchase result container.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Call this method to signal that the purchase has been handled.
        /// Clients should call finishPurchase() to complete a purchase.
        /// </summary>
        void FinishPurchase();
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        ///
        /// <value>The product identifier.</value>
        string ProductId { get; }
    }
}// GoogleMobileAds.Api;
