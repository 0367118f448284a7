/*
 * Carries one good's double-times window as a protobuf-net message: a good id, a start and end
 * time, and a ratio. Each is a required varint field, numbered 1 to 4. The properties only store
 * and return their backing fields, so nothing ties startTime to EndTime or bounds DoubleRatio.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="CashGoodsDoubleTimes")]
	public class CashGoodsDoubleTimes : IExtensible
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

		private long _startTime;
		/// <summary>
		/// Longs are plain varints under TwosComplement, so a negative time costs ten bytes while a
		/// small positive one stays short.
		/// </summary>
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="startTime")]
		public long startTime
		{
			get
			{
				return this._startTime;
			}
			set
			{
				this._startTime = value;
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

		private int _DoubleRatio;
		[ProtoMember(4, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="DoubleRatio")]
		public int DoubleRatio
		{
			get
			{
				return this._DoubleRatio;
			}
			set
			{
				this._DoubleRatio = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
