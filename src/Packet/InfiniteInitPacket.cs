/*
 * Request message with one int state under tag 1, written as a plain varint and sent even when
 * zero because it is marked IsRequired.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfiniteInitPacket")]
	public class InfiniteInitPacket : IExtensible
	{
		private int _state;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="state", DataFormat=DataFormat.TwosComplement)]
		public int state
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
