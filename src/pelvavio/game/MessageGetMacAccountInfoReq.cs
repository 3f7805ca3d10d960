/*
 * Request message that protobuf-net and XmlSerializer can both serialise. It carries a kAccount
 * id, defaulting to its own message member, and a mac string. IExtensible keeps unrecognised
 * fields.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using UnityEngine;

namespace pelvavio.game
{
	[Serializable]
	[ProtoBuf.ProtoContract(Name="MessageGetMacAccountInfoReq")]
	[XmlTypeAttribute(TypeName="MessageGetMacAccountInfoReq")]
	public class MessageGetMacAccountInfoReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds fields read from the wire that have no member here, so they are written back on
		/// re-serialisation. GetExtensionObject creates it lazily when asked.
		/// </summary>
		private IExtension extensionObject;
		[UnityEngine.SerializeField]
		private global::kAccount _id = global::kAccount.kMessageAccount_GetMacAccountInfo_C;
		[UnityEngine.SerializeField]
		private string _mac = string.Empty;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
		/// <summary>
		/// Field 1 is the wire identity, and this number must not change. The DefaultValue equals
		/// the initial value, so protobuf-net omits the field while it is unchanged, and the
		/// receiver's own initialiser supplies it.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired=false, Name="id", DataFormat=ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(kAccount.kMessageAccount_GetMacAccountInfo_C)]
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
		/// Field 2, with an empty default, so an empty mac is not written.
		/// </summary>
		[ProtoBuf.ProtoMember(2, IsRequired=false, Name="mac", DataFormat=ProtoBuf.DataFormat.Default)]
		[XmlElement("mac", Order=2)]
		[DefaultValue("")]
		public string mac
		{
			get
			{
				return this._mac;
			}
			set
			{
				this._mac = value;
			}
		}
	}
}
