/*
 * Defines a one-field protobuf-net message carrying a required 64-bit partnerId at tag 1. It is
 * written as a plain varint, so a negative id takes ten bytes, and unknown fields go to the
 * extension slot.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="ParacleteSectionUpPacket")]
	public class ParacleteSectionUpPacket : IExtensible
	{
		private long _partnerId;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="partnerId", DataFormat=DataFormat.TwosComplement)]
		public long partnerId
		{
			get
			{
				return this._partnerId;
			}
			set
			{
				this._partnerId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
