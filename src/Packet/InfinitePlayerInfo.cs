/*
 * Nested message carried in InfiniteInitPacketRes.playerInfo, holding rank, rankPoint, maxRound
 * and costTime under tags 1 to 4. Each is a required varint, so a zero value still goes on the
 * wire.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfinitePlayerInfo")]
	public class InfinitePlayerInfo : IExtensible
	{
		private int _rank;
		private int _rankPoint;
		private int _maxRound;
		private long _costTime;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="rank", DataFormat=DataFormat.TwosComplement)]
		public int rank
		{
			get
			{
				return this._rank;
			}
			set
			{
				this._rank = value;
			}
		}
		
		[ProtoMember(2, IsRequired=true, Name="rankPoint", DataFormat=DataFormat.TwosComplement)]
		public int rankPoint
		{
			get
			{
				return this._rankPoint;
			}
			set
			{
				this._rankPoint = value;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="maxRound", DataFormat=DataFormat.TwosComplement)]
		public int maxRound
		{
			get
			{
				return this._maxRound;
			}
			set
			{
				this._maxRound = value;
			}
		}
		
		/// <summary>
		/// costTime is a long written as a varint, so values up to 127 fit in one byte and each
		/// further 7 bits of magnitude add another byte.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="costTime", DataFormat=DataFormat.TwosComplement)]
		public long costTime
		{
			get
			{
				return this._costTime;
			}
			set
			{
				this._costTime = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
