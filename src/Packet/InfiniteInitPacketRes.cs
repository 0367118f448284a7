/*
 * Reply message combining a serverSerialId, an optional nested InfinitePlayerInfo, ticket counters
 * (ticketAmount, lastAddTicketTime, buyTimes) and a result code. Every scalar member is a required
 * varint written even at zero, and only playerInfo may be absent.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace Packet
{
	[Serializable, ProtoContract(Name="InfiniteInitPacketRes")]
	public class InfiniteInitPacketRes : IExtensible
	{
		private int _serverSerialId;
		private InfinitePlayerInfo _playerInfo;
		private int _ticketAmount;
		private long _lastAddTicketTime;
		private int _buyTimes;
		private int _result;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="serverSerialId", DataFormat=DataFormat.TwosComplement)]
		public int serverSerialId
		{
			get
			{
				return this._serverSerialId;
			}
			set
			{
				this._serverSerialId = value;
			}
		}
		
		/// <summary>
		/// Optional sub-message: when playerInfo is null, nothing is written for tag 2. A reader
		/// that finds no tag 2 leaves the property null, so callers must check it before use.
		/// </summary>
		[DefaultValue(null), ProtoMember(2, IsRequired=false, Name="playerInfo", DataFormat=DataFormat.Default)]
		public InfinitePlayerInfo playerInfo
		{
			get
			{
				return this._playerInfo;
			}
			set
			{
				this._playerInfo = value;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="ticketAmount", DataFormat=DataFormat.TwosComplement)]
		public int ticketAmount
		{
			get
			{
				return this._ticketAmount;
			}
			set
			{
				this._ticketAmount = value;
			}
		}
		
		[ProtoMember(4, IsRequired=true, Name="lastAddTicketTime", DataFormat=DataFormat.TwosComplement)]
		public long lastAddTicketTime
		{
			get
			{
				return this._lastAddTicketTime;
			}
			set
			{
				this._lastAddTicketTime = value;
			}
		}
		
		[ProtoMember(5, IsRequired=true, Name="buyTimes", DataFormat=DataFormat.TwosComplement)]
		public int buyTimes
		{
			get
			{
				return this._buyTimes;
			}
			set
			{
				this._buyTimes = value;
			}
		}
		
		[ProtoMember(6, IsRequired=true, Name="result", DataFormat=DataFormat.TwosComplement)]
		public int result
		{
			get
			{
				return this._result;
			}
			set
			{
				this._result = value;
			}
		}
		/// <summary>
		/// Fields read into this message that the contract does not declare land in extensionObject
		/// and are emitted again on serialization.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
