/*
 * Carries a battleId, rankPoint, round, remineTime and battleResult as one protobuf-net message,
 * each under a fixed field tag from 1 to 5. Every member is marked IsRequired, so protobuf-net
 * writes it even when it holds zero.
 */
using ProtoBuf;
using System;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfiniteHalfBattleResultPacket")]
	public class InfiniteHalfBattleResultPacket : IExtensible
	{
		private long _battleId;
		private int _rankPoint;
		private int _round;
		private long _remineTime;
		private int _battleResult;
		private IExtension extensionObject;
		
		/// <summary>
		/// TwosComplement writes plain varints without zigzag encoding: a battleId of 300 takes two
		/// bytes, but any negative value takes ten.
		/// </summary>
		[ProtoMember(1, IsRequired=true, Name="battleId", DataFormat=DataFormat.TwosComplement)]
		public long battleId
		{
			get
			{
				return this._battleId;
			}
			set
			{
				this._battleId = value;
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
		
		[ProtoMember(3, IsRequired=true, Name="round", DataFormat=DataFormat.TwosComplement)]
		public int round
		{
			get
			{
				return this._round;
			}
			set
			{
				this._round = value;
			}
		}
		
		[ProtoMember(4, IsRequired=true, Name="remineTime", DataFormat=DataFormat.TwosComplement)]
		public long remineTime
		{
			get
			{
				return this._remineTime;
			}
			set
			{
				this._remineTime = value;
			}
		}
		
		[ProtoMember(5, IsRequired=true, Name="battleResult", DataFormat=DataFormat.TwosComplement)]
		public int battleResult
		{
			get
			{
				return this._battleResult;
			}
			set
			{
				this._battleResult = value;
			}
		}
		/// <summary>
		/// Hands protobuf-net the lazily created store for fields this contract does not declare,
		/// so they can be kept and written back out.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
