/*
 * Empty request message: it declares no fields, so it serializes to zero bytes apart from any
 * stored extension data.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfinitePurifyInitPacket")]
	public class InfinitePurifyInitPacket : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
