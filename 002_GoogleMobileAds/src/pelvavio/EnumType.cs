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
}
/// <summary>
/// Values are explicit and not contiguous (0, 8, 11 and the negatives -1 and -100), so the members
/// can't be walked as a range or combined as bit flags; compare them by equality.
/// </summary>
public enum EnabledPlatformTypes
{
    ALL = -1,
    EDITOR = 0,
    IOS = 8,
    ANDROID = 11,
    ANDROID_TV = -100,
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
}
/// <summary>
/// Explicit values 0 to 18 leave no gaps, so a stored tile number casts straight back, and any
/// number above 18 is not a defined member. Empty at 0 is what a freshly allocated TileType array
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
namespace pelvavio {
	
	/// <summary>
	/// The XmlType and ProtoContract names both equal SS, so XML and protobuf output use the same
	/// type name as the C# enum.
	/// </summary>
	[global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "SS")]
	[global::ProtoBuf.ProtoContract(Name = "SS")]
	public enum SS {

		/// <summary>
		/// Each ProtoEnum Value equals the member's C# value, so protobuf writes 4353 for this
		/// member; keeping the two numbers equal keeps the wire value and the int cast the same.
		/// </summary>
		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageSS_GetSSInfo_C")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageSS_GetSSInfo_C", Value = 4353)]
		kMessageSS_GetSSInfo_C = 4353,

		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageSS_SSNoti_S")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageSS_SSNoti_S", Value = 4354)]
		kMessageSS_SSNoti_S = 4354,
	}
}
namespace pelvavio.game {
	
	/// <summary>
	/// Uses the same numbers 4353 and 4354 as SS. The two are separate enum types, so the same
	/// number means a different member depending on which enum it is read as.
	/// </summary>
	[global::System.Xml.Serialization.XmlTypeAttribute(TypeName = "kAccount")]
	[global::ProtoBuf.ProtoContract(Name = "kAccount")]
	public enum kAccount {

		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageAccount_GetMacAccountInfo_C")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageAccount_GetMacAccountInfo_C", Value = 4353)]
		kMessageAccount_GetMacAccountInfo_C = 4353,

		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageAccount_MacAccountInfoNoti_S")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageAccount_MacAccountInfoNoti_S", Value = 4354)]
		kMessageAccount_MacAccountInfoNoti_S = 4354,

		/// <summary>
		/// Values go up by one, to 4355 and then 4356; a new member would take 4357 in both its C#
		/// value and its ProtoEnum Value.
		/// </summary>
		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageAccount_UploadScore_C")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageAccount_UploadScore_C", Value = 4355)]
		kMessageAccount_UploadScore_C = 4355,

		[global::System.Xml.Serialization.XmlEnumAttribute("kMessageAccount_UploadScoreNoti_S")]
		[global::ProtoBuf.ProtoEnum(Name = "kMessageAccount_UploadScoreNoti_S", Value = 4356)]
		kMessageAccount_UploadScoreNoti_S = 4356,
	}
}
namespace FullSerializer
{
    /// <summary>
    /// Chooses which members FullSerializer writes: OptIn takes only members marked for it, OptOut
    /// takes all but those excluded, and Default follows the library's own rules.
    /// </summary>
    public enum fsMemberSerialization
    {
        OptIn,
        OptOut,
        Default
    };
}// fsMemberSerialization;
namespace ME.Net
{
    /// <summary>
    /// 解包器接口
    /// </summary>
    public interface IPacketizer
    {
        ///<summary>
        ///清空缓冲区内容
        ///</summary>
        void Clear();
        ///<summary>
        ///将明文流拆接成包
        ///</summary>
        ///<param name="inData">输入的数据</param>
        ///<param name="inDataOffset">输入的数据偏移</param>
        ///<param name="inDataLenAll">输入的数据内容长度</param>
        ///<return>是否续接</return>
        int InputBytes(byte[] inData, int inDataOffset, int inDataLenAll);
        ///<summary>
        ///弹出包，如果没有会返回null
        ///</summary>
        StreamPacket Pop();
    };
    /// <summary>
    /// Closing is 0, so a default SocketState field reads as Closing, not Closed.
    /// </summary>
    public enum SocketState
    {
        // 正在关闭中
        Closing,
        // 关闭
        Closed,
        // 正在连接中
        Connecting,
        // 已连接
        Connected,
        // 正常通信中
        Running
    };
}
namespace ME.Net.Serialization
{
    /// <summary>
    /// Adds a ushort id to ISerializer. ISetup.GetSCPacket looks serializers up by that same
    /// ushort, so ids must differ for the lookup to pick a single serializer.
    /// </summary>
    public interface IPacketSerializer : ISerializer
    {
        /// <summary>
        /// ID
        /// </summary>
        ushort id
        {
            get;
        }

        /// <summary>
        /// 当收到消息的时候
        /// </summary>
        void OnMessageReceived(object inst);

        /// <summary>
        /// 消息打印
        /// </summary>
        void OnMessagePrint(object inst, System.IO.TextWriter writer);
    }
    /// <summary>
    /// Import hands the serializer the ISetup, whose Get returns a serializer for any Type.
    /// Serialize writes an object to a StreamWriter, and Deserialize reads one back from a
    /// StreamReader.
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// 导入设置
        /// </summary>
        void Import(ISetup setup);
        /// <summary>
        /// 序列化
        /// </summary>
        void Serialize(object obj, StreamWriter stream);
        /// <summary>
        /// 反序列化
        /// </summary>
        object Deserialize(StreamReader stream);
    }
    /// <summary>
    /// 通讯层序列化接口
    /// </summary>
    public interface ISetup
    {
        /// <summary>
        /// 返回一个CS请求消息的序列化器
        /// </summary>
        IPacketSerializer GetCSPacket(System.Type type);
        /// <summary>
        /// 返回一个SC请求消息的序列化器
        /// </summary>
        IPacketSerializer GetSCPacket(ushort id);
        /// <summary>
        /// 获取一个序列化器
        /// </summary>
        ISerializer Get(System.Type type);
        /// <summary>
        /// 序列化一个对象，不包含包大小
        /// </summary>
        void Serialize(System.Object obj, StreamWriter w);
    }
}
namespace ProtoBuf
{
    using System;

    /// <summary>
    /// Indicates the encoding used to represent an object in protobuf.
    /// </summary>
    [Serializable]
    public enum DataFormat
    {
        /// <summary>
        /// Variable-length encoding (zigzag)
        /// </summary>
        Default,
        /// <summary>
        /// When applied to an integer, indicates that zigzag variant encoding should be used instead of the normal (twos-complement) variant
        /// </summary>
        ZigZag,
        /// <summary>
        /// Use a fixed-size encoding (not compatible with FIXED_SIZE)
        /// </summary>
        TwosComplement,
        /// <summary>
        /// Use a fixed-size encoding (not compatible with TWOS_COMPLEMENT)
        /// </summary>
        FixedSize,
        /// <summary>
        /// When applied to a sub-message, indicates that "group" tokens should be used instead of "length prefix" to encode the payload (not compatible with FIXED_SIZE)
        /// </summary>
        Group
    }
    /// <summary>
    /// Indicates that a type supports protocol-buffer extensions.
    /// </summary>
    public interface IExtensible
    {
        /// <summary>
        /// With createIfMissing false, the call may return null when the object holds no extension
        /// data; with true, it asks for an instance to be created.
        /// </summary>
        IExtension GetExtensionObject(bool createIfMissing);
    }
    /// <summary>
    /// Extensible data
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Retreive the length of the current segment
        /// </summary>      
        int GetLength();
        /// <summary>
        /// Start appending new data at the *start* of the stream
        /// </summary>
        /// <returns>The prior data in the stream</returns>
        System.IO.Stream BeginAppend();
        /// <summary>
        /// Stop appending new data; may optionally append modified data (and may resize the stream).
        /// </summary>        
        void EndAppend(System.IO.Stream stream, bool commit);
        /// <summary>
        /// Request the data for reading; the stream should not be closed. When done, call EndQuery.
        /// </summary>        
        System.IO.Stream BeginQuery();
        /// <summary>
        /// Release the extension object; if the stream was disposed, it should return null, else it is re-usable.
        /// </summary>
        void EndQuery(System.IO.Stream stream);
    }
    /// <summary>
    /// Indicates whether a proto-contract has any implicit fields
    /// </summary>
    public enum ImplicitFields
    {
        /// <summary>
        /// No fields are serialized implicitly - all fields require [ProtoMember]
        /// </summary>
        None,
        /// <summary>
        /// All public fields (and automatic properties) are serialized
        /// </summary>
        AllPublic,
        /// <summary>
        /// All fields (and automatic properties) are serialized
        /// </summary>
        AllFields,
    }
    // these would be better on ProtoReader, but need to work with
    // type-formatter syntax
    public enum PrefixStyle
    {
        /// <summary>
        /// No length prefix is incorporated; fields must know their own expected length
        /// </summary>
        None,
        /// <summary>
        /// A base-128 ("varint") length prefix is incorporated
        /// </summary>
        Base128,
        /// <summary>
        /// A fixed-length (32-bit) little-endian unsigned length prefix is incorporated
        /// </summary>
        Fixed32,
        /// <summary>
        /// A fixed-length (32-bit) big-endian unsigned length prefix is incorporated
        /// </summary>
        Fixed32BigEndian,
    }
    /// <summary>
    /// Days through Ticks are consecutive from 0 to 5, while MinMax sits apart at 0xf, which is 15.
    /// </summary>
    internal enum TimeSpanScale
    {
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Days (d)
        /// </summary>
        Days = 0x0,
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Hours (h)
        /// </summary>
        Hours = 0x1,
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Minutes (m)
        /// </summary>
        Minutes = 0x2,
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Seconds (s)
        /// </summary>
        Seconds = 0x3,
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Milliseconds (ms)
        /// </summary>
        Milliseconds = 0x4,
        /// <summary>
        /// Indicates that a TimeSpan should be treated as Ticks (10^-7 s = 100ns)
        /// </summary>
        Ticks = 0x5,
        /// <summary>
        /// Indicates that a TimeSpan has an un-defined significance
        /// </summary>
        MinMax = 0xf
    }
}
namespace ProtoBuf.Meta 
{
    /// <summary>
    /// Both delegates follow the sender-plus-args event pattern, carrying LockContentedEventArgs
    /// and TypeFormatEventArgs as their payloads.
    /// </summary>
    public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);
    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}
namespace ProtoBuf.Serializers { 
    /// <summary>
    /// Extends IProtoSerializer with construction and lifecycle hooks. HasCallbacks reports whether
    /// Callback has work for a given CallbackType, and CanCreateInstance guards CreateInstance,
    /// which builds the object from a ProtoReader.
    /// </summary>
    internal interface IProtoTypeSerializer : IProtoSerializer {
        bool HasCallbacks(ProtoBuf.Meta.TypeModel.CallbackType callbackType);
        bool CanCreateInstance();
        object CreateInstance(ProtoReader source);
        void Callback(object value, ProtoBuf.Meta.TypeModel.CallbackType callbackType, SerializationContext context);
    }
    /// <summary>
    /// Exposes the IProtoSerializer that sits behind the proxy, reached through the Serializer
    /// property.
    /// </summary>
    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
namespace Project.Net {
    /// <summary>
    /// 包对象处理函数
    /// </summary>
    public delegate void PacketObjectHandler(System.Object inst, int sessionID, TCPConnectionAsync tcp);
}
namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A banner is created by CreateBannerView from an ad unit id, a size and a position. LoadAd
    /// then fills it from an AdRequest, Show and Hide toggle its visibility, and DestroyBannerView
    /// releases it.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize
                                   adSize, GoogleMobileAds.Api.AdPosition position);
        /// <summary>
        /// Loads an ad.
        /// </summary>
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }
    /// <summary>
    /// This interface defines the methods that must be implemented to listen for InApp Purchases.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// This method fires when an in app purchase finishes.
        /// </summary>
        void FireOnInAppPurchaseFinished(GoogleMobileAds.Api.IInAppPurchaseResult result);
        /// <summary>
        /// This method returns whether the given product id is a valid purchase and acknowledged.
        /// </summary>
        ///
        /// <param name="sku">The Product Id.</param>
        /// <returns>The is valid purchase.</returns>
        bool FireIsValidPurchase(string sku);
    }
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
