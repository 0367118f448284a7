/*
 * Empty request message with no members, so only its type is sent, plus any unknown fields held in
 * its extension object.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsGetActivityPacket")]
	public class ChartsGetActivityPacket : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
