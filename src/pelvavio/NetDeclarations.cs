// Kept out of the build (README): the tail of EnumType.cs that needs protobuf-net, the ME.Net packet layer,
// Project.Net and AdMob types found nowhere; nothing in the game uses these declarations.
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
