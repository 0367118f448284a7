/*
 * Declares no members, so an instance serializes to zero bytes unless unknown fields were kept in
 * its extension object.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashRefreshVerPacket")]
	public class CashRefreshVerPacket : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
