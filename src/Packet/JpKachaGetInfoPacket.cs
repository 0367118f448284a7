/*
 * Request carrying one required int version under tag 1, written even when zero.
 * JpKachaGetInfoPacketRes returns a version at the same tag.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaGetInfoPacket")]
	public class JpKachaGetInfoPacket : IExtensible
	{
		private int _version;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="version", DataFormat=DataFormat.TwosComplement)]
		public int version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
