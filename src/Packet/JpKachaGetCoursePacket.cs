/*
 * Request message with no declared fields. An instance serializes to nothing beyond any extension
 * data it carries.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaGetCoursePacket")]
	public class JpKachaGetCoursePacket : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
