/*
 * Reply to the reward list request: a required errorCode, repeated ChartsRankReward entries, and a
 * required requiredContribution.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsGetActivityRewardListPacketRes")]
	public class ChartsGetActivityRewardListPacketRes : IExtensible
	{
		private int _errorCode;
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="errorCode")]
		public int errorCode
		{
			get
			{
				return this._errorCode;
			}
			set
			{
				this._errorCode = value;
			}
		}

		/// <summary>
		/// Getter-only over a readonly list set at construction, so deserialization adds into it;
		/// an empty reward list writes no field-2 bytes at all.
		/// </summary>
		private readonly List<ChartsRankReward> _rewards = new List<ChartsRankReward>();
		[ProtoMember(2, DataFormat=DataFormat.Default, Name="rewards")]
		public List<ChartsRankReward> rewards
		{
			get
			{
				return this._rewards;
			}
		}

		private int _requiredContribution;
		/// <summary>
		/// Sent once per reply, next to the list rather than inside each ChartsRankReward.
		/// </summary>
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="requiredContribution")]
		public int requiredContribution
		{
			get
			{
				return this._requiredContribution;
			}
			set
			{
				this._requiredContribution = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
