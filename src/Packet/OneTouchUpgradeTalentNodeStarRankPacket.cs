/*
 * Defines a protobuf-net message with a required 64-bit partnerId at tag 1 and a repeated integer
 * sequenceId list at tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchUpgradeTalentNodeStarRankPacket")]
	public class OneTouchUpgradeTalentNodeStarRankPacket : IExtensible
	{
		private long _partnerId;
		private readonly List<int> _sequenceId = new List<int>();
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="partnerId", DataFormat=DataFormat.TwosComplement)]
		public long partnerId
		{
			get
			{
				return this._partnerId;
			}
			set
			{
				this._partnerId = value;
			}
		}

		/// <summary>
		/// IsPacked is not set, so each element is written as its own tagged plain varint rather
		/// than in one packed block.
		/// </summary>
		[ProtoMember(2, Name="sequenceId", DataFormat=DataFormat.TwosComplement)]
		public List<int> sequenceId
		{
			get
			{
				return this._sequenceId;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
