/*
 * Empty message with no fields of its own; its only payload is whatever unknown fields its
 * extension object has kept.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashVerCheckPacket")]
	public class CashVerCheckPacket : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
