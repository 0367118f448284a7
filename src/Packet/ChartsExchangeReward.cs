/*
 * Describes one reward that can be exchanged in a chart: the reward pack, the contribution it
 * costs, and how many times it has been and may be exchanged. All four are required fields,
 * numbered 1 to 4.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[Serializable, ProtoContract(Name="ChartsExchangeReward")]
	public class ChartsExchangeReward : IExtensible
	{
		private Pack _reward;
		/// <summary>
		/// A nested Pack message, written length-prefixed under DataFormat.Default.
		/// </summary>
		[ProtoMember(1, IsRequired=true, DataFormat=DataFormat.Default, Name="reward")]
		public Pack reward
		{
			get
			{
				return this._reward;
			}
			set
			{
				this._reward = value;
			}
		}

		private int _requiredContribution;
		[ProtoMember(2, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="requiredContribution")]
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

		private int _alreadyExchangeTimes;
		/// <summary>
		/// Nothing here ties alreadyExchangeTimes to maxExchangeTimes; a count above the maximum is
		/// carried exactly as sent.
		/// </summary>
		[ProtoMember(3, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="alreadyExchangeTimes")]
		public int alreadyExchangeTimes
		{
			get
			{
				return this._alreadyExchangeTimes;
			}
			set
			{
				this._alreadyExchangeTimes = value;
			}
		}

		private int _maxExchangeTimes;
		[ProtoMember(4, IsRequired=true, DataFormat=DataFormat.TwosComplement, Name="maxExchangeTimes")]
		public int maxExchangeTimes
		{
			get
			{
				return this._maxExchangeTimes;
			}
			set
			{
				this._maxExchangeTimes = value;
			}
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
