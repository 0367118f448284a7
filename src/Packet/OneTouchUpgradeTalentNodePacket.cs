/*
 * Defines a protobuf-net message that pairs a required 64-bit partnerId at tag 2's neighbour, tag
 * 1, with a repeated list of integer sequenceId values at tag 2.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Packet
{
	[Serializable, ProtoContract(Name="OneTouchUpgradeTalentNodePacket")]
	public class OneTouchUpgradeTalentNodePacket : IExtensible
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
		/// There is no setter, so the list exists from construction and senders fill it in place.
		/// An empty list puts nothing on the wire for tag 2.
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
