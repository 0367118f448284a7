/*
 * Defines a protobuf-net message whose only declared field is a required integer errorCode at tag
 * 1, so even a zero code is written. Any other incoming fields are kept in the extension slot.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="ParacleteSectionUpPacketRes")]
	public class ParacleteSectionUpPacketRes : IExtensible
	{
		private int _errorCode;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
		public int errorCode
		{
			get
			{
				return this._errorCode;
			}
			set
			{
				this._errorCode = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
