/*
 * Request naming a kachaId, a type, a useItemId, a useCount and a version under tags 1 to 5. Each
 * is a required varint written even when zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="JpKachaPacket")]
	public class JpKachaPacket : IExtensible
	{
		private int _kachaId;
		private int _type;
		private long _useItemId;
		private int _useCount;
		private int _version;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="kachaId", DataFormat=DataFormat.TwosComplement)]
		public int kachaId
		{
			get
			{
				return this._kachaId;
			}
			set
			{
				this._kachaId = value;
			}
		}
		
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
		
		/// <summary>
		/// useItemId is a long, like the ids in JpKachaDetail.canUseTicket, while kachaId is an
		/// int, like JpKachaDetail.id.
		/// </summary>
		[ProtoMember(3, IsRequired=true, Name="useItemId", DataFormat=DataFormat.TwosComplement)]
		public long useItemId
		{
			get
			{
				return this._useItemId;
			}
			set
			{
				this._useItemId = value;
			}
		}
		
		[ProtoMember(4, IsRequired=true, Name="useCount", DataFormat=DataFormat.TwosComplement)]
		public int useCount
		{
			get
			{
				return this._useCount;
			}
			set
			{
				this._useCount = value;
			}
		}
		
		/// <summary>
		/// version sits at tag 5 here but at tag 1 in JpKachaGetInfoPacket. Tag numbers belong to
		/// each message, so the two never collide.
		/// </summary>
		[ProtoMember(5, IsRequired=true, Name="version", DataFormat=DataFormat.TwosComplement)]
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
