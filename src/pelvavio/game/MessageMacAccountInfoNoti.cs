/*
 * Message that protobuf-net and XmlSerializer can both serialise, carrying a kAccount id that
 * defaults to its own message member plus charid and score integers. IExtensible keeps
 * unrecognised fields.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using UnityEngine;

namespace pelvavio.game
{
	[Serializable]
	[ProtoBuf.ProtoContract(Name="MessageMacAccountInfoNoti")]
	[XmlTypeAttribute(TypeName="MessageMacAccountInfoNoti")]
	public class MessageMacAccountInfoNoti : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// SerializeField lets Unity's own serialiser store these private backing fields. This is
		/// separate from the protobuf and XML attributes on the properties.
		/// </summary>
		[UnityEngine.SerializeField]
		private int _charid;
		[UnityEngine.SerializeField]
		private int _score;
		private IExtension extensionObject;
		[UnityEngine.SerializeField]
		private global::kAccount _id = global::kAccount.kMessageAccount_MacAccountInfoNoti_S;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
		/// <summary>
		/// Field 1, omitted on the wire while it equals the default set by the initialiser.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(kAccount.kMessageAccount_MacAccountInfoNoti_S)]
		[XmlElement("id", Order=1)]
		public global::kAccount id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		/// <summary>
		/// Field 2 uses TwosComplement, which is a plain varint, so a negative charid takes ten
		/// bytes. Zero is the default and is not written.
		/// </summary>
		[ProtoBuf.ProtoMember(2, IsRequired=false, Name="charid", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		[XmlElement("charid", Order=2)]
		public int charid
		{
			get
			{
				return this._charid;
			}
			set
			{
				this._charid = value;
			}
		}
		/// <summary>
		/// Field 3, encoded like charid. A score of zero is omitted, and the receiver reads it back
		/// as zero.
		/// </summary>
		[ProtoBuf.ProtoMember(3, IsRequired=false, Name="score", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		[XmlElement("score", Order=3)]
		public int score
		{
			get
			{
				return this._score;
			}
			set
			{
				this._score = value;
			}
		}
	}
}
