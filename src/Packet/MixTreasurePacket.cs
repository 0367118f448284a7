/*
 * Defines a single-field protobuf-net message carrying a 64-bit treasureId at tag 1, encoded as a
 * plain varint. The field is always written because it is required, and unknown fields are kept in
 * the extension slot.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="MixTreasurePacket")]
	public class MixTreasurePacket : IExtensible
	{
		private long _treasureId;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="treasureId", DataFormat=DataFormat.TwosComplement)]
		public long treasureId
		{
			get
			{
				return this._treasureId;
			}
			set
			{
				this._treasureId = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
