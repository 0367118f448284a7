/*
 * Request naming a bingosId and a times count, both required varints under tags 1 and 2.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfinitePurifyPacket")]
	public class InfinitePurifyPacket : IExtensible
	{
		private int _bingosId;
		private int _times;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="bingosId", DataFormat=DataFormat.TwosComplement)]
		public int bingosId
		{
			get
			{
				return this._bingosId;
			}
			set
			{
				this._bingosId = value;
			}
		}
		
		/// <summary>
		/// times is sent even when zero. A negative value would be encoded as a ten-byte varint
		/// because TwosComplement does not apply zigzag.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="times", DataFormat=DataFormat.TwosComplement)]
		public int times
		{
			get
			{
				return this._times;
			}
			set
			{
				this._times = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
