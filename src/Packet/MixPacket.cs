/*
 * Defines a protobuf-net message that pairs an ItemAmount at tag 1 with an integer type at tag 2.
 * Both fields are required, so each is written even when it holds its default value.
 */
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="MixPacket")]
	public class MixPacket : IExtensible
	{
		private ItemAmount _item;
		private int _type;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="item", DataFormat=DataFormat.Default)]
		public ItemAmount item
		{
			get
			{
				return this._item;
			}
			set
			{
				this._item = value;
			}
		}

		/// <summary>
		/// TwosComplement writes a plain varint rather than a zigzag one, so a negative type takes
		/// ten bytes on the wire.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="type", DataFormat=DataFormat.TwosComplement)]
		public int type
		{
			get
			{
				return this._type;
			}
			set
			{
				this._type = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
