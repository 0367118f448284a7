/*
 * Describes one owned cash good as a protobuf-net message with three required varint fields,
 * goodId, type and EndTime, numbered 1 to 3.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashGoodsOwned")]
	public class CashGoodsOwned : IExtensible
	{
		private int _goodId;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="goodId")]
		public int goodId
		{
			get
			{
				return this._goodId;
			}
			set
			{
				this._goodId = value;
			}
		}

		private int _type;
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="type")]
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

		private long _EndTime;
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="EndTime")]
		public long EndTime
		{
			get
			{
				return this._EndTime;
			}
			set
			{
				this._EndTime = value;
			}
		}

		/// <summary>
		/// Holds any fields read from the wire that match no member, so they are kept and written
		/// back out when the object is serialized again; it is created only when GetExtensionObject
		/// is called with createIfMissing true.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
